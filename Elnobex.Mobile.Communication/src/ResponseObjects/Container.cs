/*
 * Plain data holder for a container's identifier, type, parent container identifier and its item
 * list.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class Container
    {
        /// <summary>
        /// Starts Items as an empty list, so it isn't null unless a caller sets it to null.
        /// </summary>
        public Container()
        {
            Items = new List<Item>();
        }

        public string ContainerId { get; set; }

        public string Type { get; set; }

        public string ParentContainerId { get; set; }

        public List<Item> Items { get; set; }
    }
}

/*
 * One container in an order body, identified by id and type, with its items.
 */
using System;
using System.Collections.Generic;

namespace Elnobex.Mobile.Communication.RequestObjects
{
    public class ContainerEntity
    {
        public string ContainerId { get; set; }
        public string Type { get; set; }
        public List<ItemEntity> Items { get; set; }
    }
}

using System;
using Realms;

namespace Elnobex.SmartFlow.Data.Legacy
{
    /// <summary>
    /// The connection a Realm host system had before service connections replaced it.
    /// </summary>
    [Obsolete("Replaced by ServiceConnection")]
    public class Connection : RealmObject
    {
        [Preserve]
        public bool IsActive { get; set; }

        [Preserve]
        public string BaseAPIURI { get; set; }
    }
}

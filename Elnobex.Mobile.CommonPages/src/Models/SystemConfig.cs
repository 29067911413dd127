/*
 * Stores a system configuration in Realm: a configuration version with name/value properties, and
 * a capabilities version with capability strings wrapped as RealmString objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Data.Realm;
using Realms;

namespace Elnobex.Mobile.CommonPages.Models
{
    [ExcludeFromCodeCoverage]
    [Obsolete("SystemConnection has moved to Couchbase")]
    public class SystemConfig : RealmObject
    {
        [Preserve]
        public string ConfigVersion { get; set; }

        /// <summary>
        /// Realm supplies this list, so entries are added to it rather than assigned.
        /// </summary>
        [Preserve]
        public IList<Property> Configuration { get; }

        [Preserve]
        public string CapabilitiesVersion { get; set; }

        public RealmList<RealmString> Capabilities { get; }

        /// <summary>
        /// Each name/value pair is stored as its own Realm object and linked from Configuration.
        /// </summary>
        public class Property : RealmObject
        {
            [Preserve]
            public string PropertyName { get; set; }

            [Preserve]
            public string PropertyValue { get; set; }
        }
    }
}

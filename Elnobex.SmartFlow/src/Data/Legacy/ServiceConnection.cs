/*
 * Holds one service connection's settings as Realm stores them: name, environment, active flag,
 * API base address, sign-on settings and the replication address.
 */
using System;
using Realms;

namespace Elnobex.SmartFlow.Data.Legacy
{
    /// <summary>
    /// The service connection as Realm stored it before it moved to Couchbase.
    /// </summary>
    [Obsolete("Moved to Couchbase")]
    public class ServiceConnection : RealmObject
    {
        /// <summary>
        /// Reuses the default environment of the current ServiceConnection type, so both types read
        /// the same value.
        /// </summary>
        public static readonly ServiceConnectionEnvironment DefaultEnvironment = Data.ServiceConnection.DefaultEnvironment;

        [Preserve]
        public string Name { get; set; }

        /// <summary>
        /// Realm keeps only the int; Environment casts it both ways.
        /// </summary>
        [Preserve]
        public int EnvironmentId { get; set; }

        /// <summary>
        /// Ignored keeps Realm from mapping this property, so its value lives only in
        /// EnvironmentId.
        /// </summary>
        [Ignored]
        public ServiceConnectionEnvironment Environment
        {
            // An int with no matching enum member still casts without error and comes back as that
            // raw number.
            get => (ServiceConnectionEnvironment)EnvironmentId;
            set => EnvironmentId = (int)value;
        }

        [Preserve]
        public bool IsActive { get; set; }

        [Preserve]
        public string BaseAPIURI { get; set; }

        [Preserve]
        public string SSOBaseURI { get; set; }

        [Preserve]
        public string SSOClientId { get; set; }

        [Preserve]
        public string SSOSecret { get; set; }

        [Preserve]
        public string SSOScopes { get; set; }

        [Preserve]
        public string SSORedirectURILoggedIn { get; set; }

        [Preserve]
        public string SSORedirectURILoggedOut { get; set; }

        [Preserve]
        public string ReplicationUri { get; set; }
    }
}

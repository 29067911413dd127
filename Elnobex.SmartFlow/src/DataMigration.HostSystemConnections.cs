/*
 * Realm schema migration step for databases older than MigrateHostSystemConnectionsVersion. It
 * gives each legacy service connection an environment value based on its name and drops
 * connections whose names match none. It then picks one connection as the default and points every
 * host system at it. Old and new realm collections are read by index in parallel, so item i in the
 * old realm is taken to be the same object as item i in the new realm. A missing or empty
 * collection ends the step silently, while finding no default connection throws
 * DataMigrationException.
 */
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Exceptions;
using Realms;
using System;
using System.Diagnostics;
using System.Linq;
using HostSystem = Elnobex.SmartFlow.Data.Legacy.HostSystem;
using ServiceConnection = Elnobex.SmartFlow.Data.Legacy.ServiceConnection;

namespace Elnobex.SmartFlow
{
	public static partial class DataMigration
	{
		[Obsolete("ServiceConnection has moved to Couchbase")]
		private static void MigrateHostSystemConnections(ulong oldSchemaVersion, Migration migration, ILogger logger)
		{
			// Schemas already at or past this version were migrated before, so nothing is done.
			if (oldSchemaVersion >= MigrateHostSystemConnectionsVersion)
			{
				return;
			}
			logger.LogMessage(LogLevel.Debug, $"{nameof(DataMigration)} - Migrating {nameof(ServiceConnection)}");

			var hostSystemsOldRealm = RealmGetAll(migration.OldRealm, nameof(HostSystem));
			if (hostSystemsOldRealm == null || !hostSystemsOldRealm.Any())
			{
				return;
			}

			var hostSystemsNewRealm = migration.NewRealm.All<HostSystem>();
			if (hostSystemsNewRealm == null)
			{
				return;
			}

			var serviceConnectionsOldRealm = RealmGetAll(migration.OldRealm, nameof(ServiceConnection));
			if (serviceConnectionsOldRealm == null || !serviceConnectionsOldRealm.Any())
			{
				return;
			}

			var serviceConnectionsNewRealm = migration.NewRealm.All<ServiceConnection>();
			if (serviceConnectionsNewRealm == null)
			{
				return;
			}

			// v2.0.25120.8 removed the defaults connection so the host systems will need to be re-targeted
			// This method of populating the new connection type is agnostic of the old identity and will ensure that it is always populated correctly.

			ServiceConnection defaultServiceConnection = null;

			var serviceConnectionsToRemove = new System.Collections.Generic.List<ServiceConnection>();

			var serviceConnectionsOldRealmCount = serviceConnectionsOldRealm.Count();

			logger.LogMessage(LogLevel.Debug, $@"{nameof(DataMigration)} - Migrating {
				serviceConnectionsOldRealmCount} {nameof(ServiceConnection)}s");
			// The loop pairs the old dynamic object and the new typed object by position, which
			// relies on both collections having the same order and count.
			for (var i = 0; i < serviceConnectionsOldRealmCount; i++)
			{
				var item = serviceConnectionsOldRealm.ElementAt(i);
				var serviceConnection = serviceConnectionsNewRealm.ElementAt(i);

				if (item.Name == Strings.OAT)
				{
					serviceConnection.Environment = Data.ServiceConnectionEnvironment.Oat;
				}
				else if (item.Name == Strings.UAT)
				{
					serviceConnection.Environment = Data.ServiceConnectionEnvironment.Cert;
				}
				else if (item.Name == Strings.Production)
				{
					serviceConnection.Environment = Data.ServiceConnectionEnvironment.Live;
				}
				else if (item.Name == Strings.OAT_SSO_WebView)
				{
					serviceConnection.Environment = Data.ServiceConnectionEnvironment.OatSso;
				}
				else if (item.Name == Strings.CERT_SSO_WebView)
				{
					serviceConnection.Environment = Data.ServiceConnectionEnvironment.CertSso;
				}
				else if (item.Name == Strings.Production_SSO_WebView)
				{
					serviceConnection.Environment = Data.ServiceConnectionEnvironment.LiveSso;
				}
				else
				{
					// Connections with unrecognised names are collected and removed after the
					// loop, so removing them cannot disturb the index pairing while the loop is
					// still running.
					serviceConnectionsToRemove.Add(serviceConnection);
					continue;
				}

				// The first connection whose environment equals DefaultEnvironment is a fallback.
				// Any connection that was active in the old realm then overrides it, so the last
				// active one in order wins.
				if (defaultServiceConnection is null && serviceConnection.Environment == ServiceConnection.DefaultEnvironment)
				{
					defaultServiceConnection = serviceConnection;
				}

				if (item.IsActive)
				{
					defaultServiceConnection = serviceConnection;
				}
			}

			// This point is reached only when no connection was active and none mapped to
			// DefaultEnvironment. Throwing aborts the whole migration.
			if (defaultServiceConnection is null)
			{
				throw new DataMigrationException("Unable to find active service connection.");
			}

			foreach (var serviceConnectionToRemove in serviceConnectionsToRemove)
			{
				migration.NewRealm.Remove(serviceConnectionToRemove);
			}

			var defaultAssigned = false;
			var hostSystemCount = hostSystemsOldRealm.Count();
			for (var i = 0; i < hostSystemCount; i++)
			{
				var item = hostSystemsOldRealm.ElementAt(i);
				var hostSystem = hostSystemsNewRealm.ElementAt(i);
				// Every host system is retargeted to the chosen default, whatever connection it
				// had before.
				hostSystem.ServiceConnection = defaultServiceConnection;
				// Only the first host system whose old connection was active is marked active.
				// Each such system also has its new connection's IsActive flag cleared.
				if (item.Connection.IsActive)
				{
					if (!defaultAssigned)
					{
						hostSystem.IsActive = true;
						defaultAssigned = true;
					}

					hostSystem.Connection.IsActive = false;
				}
			}

			logger.LogMessage(LogLevel.Debug, $"{nameof(DataMigration)} - Migration of ServiceConnection was successful");
		}
	}
}

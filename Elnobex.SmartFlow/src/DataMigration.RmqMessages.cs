/*
 * Copies stored queue messages out of the Realm "RMQMessage" class into the queue service during a
 * Realm schema migration, then deletes those Realm objects. The migration reads and deletes
 * through two name-based helpers, both of which log any exception and carry on. A separate helper
 * turns a dynamic list of wrapper objects into a plain string list.
 */
#region header

using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService;
using Elnobex.Mobile.RMQService.Core;
using Realms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using Xamarin.Essentials;

#endregion

namespace Elnobex.SmartFlow
{
    public static partial class DataMigration
    {
        private const string Tag = nameof(DataMigration);

        [Obsolete("RMQ has moved to Couchbase")]
        [SuppressMessage("ReSharper", "RedundantAssignment")]
        [SuppressMessage("ReSharper", "UseObjectOrCollectionInitializer")]
        private static void MigrateRmqMessagesToCouchbase(ulong oldSchemaVersion, Migration migration, ILogger logger)
        {
            // Runs only when upgrading from a schema older than the migration's threshold version;
            // a database already at or past it is left as is.
            if (oldSchemaVersion >= MigrateRmqMessagesToCouchbaseVersion)
            {
                return;
            }

            logger.LogMessage(LogLevel.Debug, $"{Tag} - Migrating RmqMessages to couchbase");
            // Reads from the new Realm as dynamic objects, so each property below is resolved at
            // runtime by name.
            var rmqMessageModels = RealmGetAll(migration.NewRealm, "RMQMessage");
            
            // The helper returns an empty queryable rather than null on failure, so a failed read
            // also ends the migration here.
            if (rmqMessageModels == null || !rmqMessageModels.Any())
            {
                return;
            }
            logger.LogMessage(LogLevel.Debug, $"{Tag} - Migrating {rmqMessageModels.Count()} RmqMessages to couchbase");
            // Resolved only when there are messages to move: the migration runs while the app is
            // being built, before the queue's HTTP client is bound.
            var rmqService = IoC.ServiceLocator.Resolve<IRmqService>();
            foreach (var modelObj in rmqMessageModels)
            {
                var rmqMessage = new RmqMessage()
                {
                    Id = modelObj.Id,
                    GroupId = modelObj.GroupId,
                    Url = modelObj.Url,
                    Content = modelObj.Content,
                    DateTimeOffset = modelObj.DateTimeOffset,
                    Method = modelObj.Method,
                    Priority = modelObj.Priority,
                    RespectOrder = modelObj.RespectOrder,
                    SuccessValidatorClassName = modelObj.SuccessValidatorClassName,
                    EventName = modelObj.EventName
                };
                // Messages are queued one at a time; an exception here skips the removal below, so
                // the Realm rows stay in place.
                rmqService.QueueMessage(rmqMessage);
            }
            // Deletion happens only after every message has been queued.
            RealmRemoveAll(migration.NewRealm, "RMQMessage");
            logger.LogMessage(LogLevel.Debug, $"{Tag} - Migration of RmqMessages was successful");
        }

        /// <summary>
        /// A null input gives an empty list; otherwise each element's Value is copied in order.
        /// </summary>
        private static System.Collections.Generic.List<string> MigrateRealmString2ListToStringList(dynamic realmString2List)
        {
            var result = new System.Collections.Generic.List<string>();
            if (realmString2List == null)
            {
                return result;
            }
            foreach (var value in realmString2List)
            {
                result.Add(value.Value);
            }
            return result;
        }

        #region DataAccess

        /// <summary>
        /// On any exception the error is logged and an empty in-memory queryable is returned
        /// instead of rethrowing.
        /// </summary>
        private static IQueryable<dynamic> RealmGetAll(this Realm realm, string className)
        {
            try
            {
                return realm.All(className);
            }
            catch (Exception exception)
            {
                IoC.ServiceLocator.Resolve<ILogger>().LogException(LogLevel.Error, exception);
            }
            return new List<dynamic>().AsQueryable();
        }

        /// <summary>
        /// Errors are logged and not rethrown, so the caller always goes on to its success log.
        /// </summary>
        private static void RealmRemoveAll(Realm realm, string className)
        {
            try
            {
                realm.RemoveAll(className);
            }
            catch (Exception exception)
            {
                IoC.ServiceLocator.Resolve<ILogger>().LogException(LogLevel.Error, exception);
            }
        }

        #endregion
    }
}

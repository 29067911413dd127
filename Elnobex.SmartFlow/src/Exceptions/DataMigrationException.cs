/*
 * Reports a failed data migration and can carry both the schema version found and the version
 * being migrated to. Both versions survive runtime serialization: GetObjectData writes them under
 * fixed entry names and the protected constructor reads them back under the same names, so those
 * two sets of names must stay identical.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Elnobex.SmartFlow.Exceptions
{
    [Serializable]
    public class DataMigrationException : Exception
    {
        /// <summary>
        /// Stays 0 when a constructor without version arguments is used, so a 0 here cannot be told
        /// apart from a real version 0.
        /// </summary>
        public ulong ExistingSchemaVersion { get; set; } 

        public ulong TargetSchemaVersion { get; set; }

        public DataMigrationException()
        {
        }

        public DataMigrationException(string message) : base(message)
        {
        }

        public DataMigrationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public DataMigrationException(string message,  ulong existingSchemaVersion, ulong targetSchemaVersion) : base(message)
        {
            ExistingSchemaVersion = existingSchemaVersion;
            TargetSchemaVersion = targetSchemaVersion;
        }

        public DataMigrationException(string message, Exception innerException, ulong existingSchemaVersion, ulong targetSchemaVersion) : base(message, innerException)
        {
            ExistingSchemaVersion = existingSchemaVersion;
            TargetSchemaVersion = targetSchemaVersion;
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected DataMigrationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // GetUInt64 throws if the named entry is absent, so serialized data written without
            // these entries cannot be read back.
            ExistingSchemaVersion = info.GetUInt64("ExistingSchemaVersion"); 

            TargetSchemaVersion = info.GetUInt64("TargetSchemaVersion");
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ExistingSchemaVersion", ExistingSchemaVersion);
            info.AddValue("TargetSchemaVersion", TargetSchemaVersion);
            // The base call adds the message, inner exception and other standard fields after the
            // two versions.
            base.GetObjectData(info, context);
        }
    }
}

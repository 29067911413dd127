// Stand-in for Realm .NET: the small public types around Realm and RealmObject (configuration,
// migration, transaction, lists, counters, thread-safe references, attributes, schema, exceptions).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;

namespace Realms
{
	public class RealmConfiguration
	{
		public delegate void MigrationCallbackDelegate(Migration migration, ulong oldSchemaVersion);

		byte[] _encryptionKey;

		/// <summary>The app's own files folder, where Xamarin keeps the Personal folder.</summary>
		public static string DefaultDirectory
		{
			get
			{
				var personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				return string.IsNullOrEmpty(personal) ? Directory.GetCurrentDirectory() : personal;
			}
		}

		public static RealmConfiguration DefaultConfiguration { get; set; } = new RealmConfiguration();

		/// <summary>A relative path (or a bare file name) is taken inside DefaultDirectory.</summary>
		public RealmConfiguration(string optionalPath = null)
		{
			DatabasePath = Path.Combine(DefaultDirectory, optionalPath ?? "default.realm");
		}

		public string DatabasePath { get; }

		public ulong SchemaVersion { get; set; }

		/// <summary>Called when the file was written with a lower SchemaVersion.</summary>
		public MigrationCallbackDelegate MigrationCallback { get; set; }

		/// <summary>Start from an empty file instead of migrating when the SchemaVersion went up.</summary>
		public bool ShouldDeleteIfMigrationNeeded { get; set; }

		/// <summary>Checked for its length; the file itself is kept as plain JSON.</summary>
		public byte[] EncryptionKey
		{
			get => _encryptionKey;
			set
			{
				if (value != null && value.Length != 64)
					throw new FormatException("EncryptionKey must be 64 bytes");
				_encryptionKey = value;
			}
		}
	}

	public class Migration
	{
		internal Migration(Realm oldRealm, Realm newRealm)
		{
			OldRealm = oldRealm;
			NewRealm = newRealm;
		}

		/// <summary>The data as the old schema wrote it, read by class name as dynamic objects.</summary>
		public Realm OldRealm { get; }

		/// <summary>The realm being opened, to be brought up to the new schema.</summary>
		public Realm NewRealm { get; }
	}

	public class Transaction : IDisposable
	{
		Realm _realm;

		internal Transaction(Realm realm)
		{
			_realm = realm;
		}

		public void Commit()
		{
			_realm?.EndWrite(true);
			_realm = null;
		}

		public void Rollback()
		{
			_realm?.EndWrite(false);
			_realm = null;
		}

		/// <summary>Rolls back what was not committed.</summary>
		public void Dispose() => Rollback();
	}

	/// <summary>A list property of a managed object; items added to it join the realm.</summary>
	public class RealmList<T> : Collection<T>
	{
		readonly Realm _realm;

		internal RealmList(Realm realm)
		{
			_realm = realm;
		}

		protected override void InsertItem(int index, T item)
		{
			if (item is RealmObject realmObject && _realm != null && realmObject.Realm != _realm)
				_realm.Add(realmObject);
			base.InsertItem(index, item);
		}

		protected override void SetItem(int index, T item)
		{
			if (item is RealmObject realmObject && _realm != null && realmObject.Realm != _realm)
				_realm.Add(realmObject);
			base.SetItem(index, item);
		}
	}

	/// <summary>An integer property that Realm stores as a counter.</summary>
	public struct RealmInteger<T> where T : struct, IComparable<T>, IFormattable
	{
		readonly T _value;

		internal RealmInteger(T value)
		{
			_value = value;
		}

		public static implicit operator T(RealmInteger<T> integer) => integer._value;

		public static implicit operator RealmInteger<T>(T value) => new RealmInteger<T>(value);

		public override string ToString() => _value.ToString();
	}

	public abstract class ThreadSafeReference
	{
		internal long ObjectId;

		public static Object<T> Create<T>(T value) where T : RealmObject => new Object<T>(value);

		/// <summary>Hands a managed object to another thread's realm, which finds it again by its id.</summary>
		public sealed class Object<T> : ThreadSafeReference where T : RealmObject
		{
			internal Object(T value)
			{
				if (value == null || !value.IsManaged)
					throw new Exceptions.RealmException("Only a managed object can be handed to another thread.");
				ObjectId = value.ObjectId;
			}
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers;
		public bool Conditional;

		public PreserveAttribute()
		{
		}

		public PreserveAttribute(bool allMembers, bool conditional)
		{
			AllMembers = allMembers;
			Conditional = conditional;
		}
	}

	/// <summary>The property is not stored.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class IgnoredAttribute : Attribute
	{
	}

	/// <summary>The property identifies the object: Find looks it up, Add with update replaces by it.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class PrimaryKeyAttribute : Attribute
	{
	}
}

namespace Realms.Weaving
{
	/// <summary>What the weaver generates beside each woven class.</summary>
	public interface IRealmObjectHelper
	{
		RealmObject CreateInstance();

		/// <summary>Copies the unmanaged field values into a newly managed object.</summary>
		void CopyToRealm(RealmObject instance, bool update, bool skipDefaults);

		bool TryGetPrimaryKeyValue(RealmObject instance, out object value);
	}

	/// <summary>Marks a class whose properties the weaver has rewritten, with its helper.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class WovenAttribute : Attribute
	{
		public WovenAttribute(Type helperType)
		{
			HelperType = helperType;
		}

		public Type HelperType { get; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class WovenPropertyAttribute : Attribute
	{
	}

	/// <summary>TypeInfo for IReflectableType, so data binding sees the woven properties.</summary>
	public static class TypeInfoHelper
	{
		public static TypeInfo GetInfo<T>() where T : RealmObject => DataBinding.TypeInfoCache.Get(typeof(T));
	}
}

namespace Realms.DataBinding
{
	internal static class TypeInfoCache
	{
		static readonly Dictionary<Type, TypeInfo> Infos = new Dictionary<Type, TypeInfo>();

		internal static TypeInfo Get(Type type)
		{
			lock (Infos)
			{
				if (!Infos.TryGetValue(type, out var info))
					Infos[type] = info = type.GetTypeInfo();
				return info;
			}
		}
	}
}

namespace Realms.Schema
{
	public class RealmSchema
	{
		internal static readonly List<Type> DefaultTypes = new List<Type>();

		/// <summary>Classes to know by name when a realm meets them.</summary>
		public static void AddDefaultTypes(IEnumerable<Type> types)
		{
			lock (DefaultTypes)
				DefaultTypes.AddRange(types);
		}
	}
}

namespace Realms.Exceptions
{
	public class RealmException : Exception
	{
		public RealmException(string message) : base(message)
		{
		}
	}

	/// <summary>Thrown when a removed object is read or written.</summary>
	public class RealmInvalidObjectException : RealmException
	{
		public RealmInvalidObjectException(string message) : base(message)
		{
		}
	}

	public class RealmDuplicatePrimaryKeyValueException : RealmException
	{
		public RealmDuplicatePrimaryKeyValueException(string message) : base(message)
		{
		}
	}
}

// Stand-in for Realm .NET's RealmObject: the base class of stored objects. A woven class (one with
// [Woven]) keeps its values here once managed, through the Get.../Set...Value accessors its woven
// properties call; a plain class keeps them in its own auto-property fields.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Realms.Exceptions;

namespace Realms
{
	public class RealmObject : INotifyPropertyChanged
	{
		Realm _realm;
		bool _removed;
		internal long ObjectId;
		internal Dictionary<string, object> Values;

		public event PropertyChangedEventHandler PropertyChanged;

		public Realm Realm => _realm;

		public bool IsManaged => _realm != null;

		/// <summary>False once the object has been removed from its realm.</summary>
		public bool IsValid => !_removed;

		internal void Attach(Realm realm, long objectId)
		{
			_realm = realm;
			ObjectId = objectId;
			_removed = false;
		}

		/// <summary>
		/// Only removal clears IsValid in this stub; disposing the realm leaves its objects valid,
		/// while Realm .NET reports objects of a closed realm as no longer valid.
		/// </summary>
		internal void MarkRemoved() => _removed = true;

		protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
		{
			OnPropertyChanged(propertyName);
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected string GetStringValue(string propertyName) => GetValue<string>(propertyName);

		protected void SetStringValue(string propertyName, string value) => SetValue(propertyName, value);

		protected bool GetBooleanValue(string propertyName) => GetValue<bool>(propertyName);

		protected void SetBooleanValue(string propertyName, bool value) => SetValue(propertyName, value);

		protected bool? GetNullableBooleanValue(string propertyName) => GetValue<bool?>(propertyName);

		protected void SetNullableBooleanValue(string propertyName, bool? value) => SetValue(propertyName, value);

		protected char GetCharValue(string propertyName) => GetValue<char>(propertyName);

		protected void SetCharValue(string propertyName, char value) => SetValue(propertyName, value);

		protected double? GetNullableDoubleValue(string propertyName) => GetValue<double?>(propertyName);

		protected void SetNullableDoubleValue(string propertyName, double? value) => SetValue(propertyName, value);

		protected RealmInteger<T> GetRealmIntegerValue<T>(string propertyName)
			where T : struct, IComparable<T>, IFormattable
		{
			return GetValue<T>(propertyName);
		}

		protected void SetRealmIntegerValue<T>(string propertyName, RealmInteger<T> value)
			where T : struct, IComparable<T>, IFormattable
		{
			SetValue(propertyName, (T)value);
		}

		protected T GetObjectValue<T>(string propertyName) where T : RealmObject => GetValue<T>(propertyName);

		protected void SetObjectValue<T>(string propertyName, T value) where T : RealmObject
		{
			// Linking an unmanaged object adds it to this object's realm, as Realm does.
			if (value != null && value.Realm != _realm)
				_realm.Add(value);
			SetValue(propertyName, value);
		}

		protected IList<T> GetListValue<T>(string propertyName)
		{
			var list = GetValue<IList<T>>(propertyName);
			if (list == null)
			{
				list = new RealmList<T>(_realm);
				Values[propertyName] = list;
			}
			return list;
		}

		T GetValue<T>(string propertyName)
		{
			ThrowIfRemoved();
			if (!Values.TryGetValue(propertyName, out var value) || value == null)
				return default(T);
			if (value is Newtonsoft.Json.Linq.JToken token)
			{
				value = _realm.FromToken(token, typeof(T));
				Values[propertyName] = value;
			}
			return (T)value;
		}

		void SetValue(string propertyName, object value)
		{
			// Setters check only for removal in this stub; Realm .NET also throws when a managed
			// object is changed outside a write transaction.
			ThrowIfRemoved();
			Values[propertyName] = value;
			RaisePropertyChanged(propertyName);
		}

		void ThrowIfRemoved()
		{
			if (_removed)
				throw new RealmInvalidObjectException($"This {GetType().Name} has been removed from the realm.");
		}
	}
}

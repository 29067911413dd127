/*
 * A Realm-persisted vehicle profile kept only for compatibility, as the Obsolete attribute says.
 * Each property reads and writes its private backing field while the object is unmanaged, raising
 * PropertyChanged. Once the object is managed, the property goes to the Realm store instead. The
 * response constructor fills the properties through those setters. The nested helper creates empty
 * instances and, in `CopyToRealm`, pushes the backing-field values back through the setters; it
 * reports no primary key.
 */
using System.Reflection;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using Realms;
using Realms.Weaving;

// ReSharper disable All
namespace Elnobex.SmartFlow.Data.SmartFlow
{
	using Realms;
	/// <summary>
	/// Object representing a vehicle profile.
	/// May also be known as a trailer profile.
	/// </summary>
	[System.Obsolete("Replaced by Elnobex.SmartFlow.Data.Tmc.VehicleProfile")]
	[Preserve(true, false)]
	[Woven(typeof(RealmHelper))]
	public class VehicleProfile : RealmObject, IReflectableType
	{
		/// <summary>
		/// These fields hold values only while the object is unmanaged; once it is managed, the
		/// getters read the store and the fields are no longer consulted.
		/// </summary>
		private string _name;
		private bool? _isTrailer;
		private double? _maxAxleLoadInKg;
		private double? _weightInKg;
		private double? _maxLadenWeightInKg;
		private string _payloadUom;
		private double? _payloadValue;
		private bool _isSecureDoors;
		private double? _heightInMetres;
		private double? _widthInMetres;
		private double? _lengthInMetres;
	
		/// <summary>
		/// The name of the profile.
		/// </summary>
		[WovenProperty]
		[Preserve]
		public string Name {
			get {
				// `IsManaged` decides the source: the store by property name, or the local field.
				return this.IsManaged ? this.GetStringValue("Name") : this._name;
			}
			set {
				if (!this.IsManaged) {
					this._name = value;
					// PropertyChanged is raised here only in the unmanaged branch; the managed
					// branch just writes the store.
					this.RaisePropertyChanged("Name");
				} else {
					this.SetStringValue("Name", value);
				}
			}
		}
	
		/// <summary>
		/// Defines if a vehicle is a trailer.
		/// Has no impact on the haulier legislation engine.
		/// </summary>
		[WovenProperty]
		[Preserve]
		public bool? IsTrailer {
			get {
				return this.IsManaged ? this.GetNullableBooleanValue("IsTrailer") : this._isTrailer;
			}
			set {
				if (!this.IsManaged) {
					this._isTrailer = value;
					this.RaisePropertyChanged("IsTrailer");
				} else {
					this.SetNullableBooleanValue("IsTrailer", value);
				}
			}
		}
	
		/// <summary>
		/// The maximum load per axle (in kg).
		/// </summary>
		[WovenProperty]
		[Preserve]
		public double? MaxAxleLoadInKg {
			get {
				return this.IsManaged ? this.GetNullableDoubleValue("MaxAxleLoadInKg") : this._maxAxleLoadInKg;
			}
			set {
				if (!this.IsManaged) {
					this._maxAxleLoadInKg = value;
					this.RaisePropertyChanged("MaxAxleLoadInKg");
				} else {
					this.SetNullableDoubleValue("MaxAxleLoadInKg", value);
				}
			}
		}
	
		/// <summary>
		/// The unladen weight of the vehicle (in kg).
		/// </summary>
		[WovenProperty]
		[Preserve]
		public double? WeightInKg {
			get {
				return this.IsManaged ? this.GetNullableDoubleValue("WeightInKg") : this._weightInKg;
			}
			set {
				if (!this.IsManaged) {
					this._weightInKg = value;
					this.RaisePropertyChanged("WeightInKg");
				} else {
					this.SetNullableDoubleValue("WeightInKg", value);
				}
			}
		}
	
		/// <summary>
		/// The maximum total weight of the vehicle + load (in kg).
		/// </summary>
		[WovenProperty]
		[Preserve]
		public double? MaxLadenWeightInKg {
			get {
				return this.IsManaged ? this.GetNullableDoubleValue("MaxLadenWeightInKg") : this._maxLadenWeightInKg;
			}
			set {
				if (!this.IsManaged) {
					this._maxLadenWeightInKg = value;
					this.RaisePropertyChanged("MaxLadenWeightInKg");
				} else {
					this.SetNullableDoubleValue("MaxLadenWeightInKg", value);
				}
			}
		}
	
		/// <summary>
		/// The unit of measure for the payload (weight). E.g. kilograms, tonnes.
		/// </summary>
		[WovenProperty]
		[Preserve]
		public string PayloadUom {
			get {
				return this.IsManaged ? this.GetStringValue("PayloadUom") : this._payloadUom;
			}
			set {
				if (!this.IsManaged) {
					this._payloadUom = value;
					this.RaisePropertyChanged("PayloadUom");
				} else {
					this.SetStringValue("PayloadUom", value);
				}
			}
		}
	
		/// <summary>
		/// The maximum payload (weight) the vehicle can carry.
		/// </summary>
		[WovenProperty]
		[Preserve]
		public double? PayloadValue {
			get {
				return this.IsManaged ? this.GetNullableDoubleValue("PayloadValue") : this._payloadValue;
			}
			set {
				if (!this.IsManaged) {
					this._payloadValue = value;
					this.RaisePropertyChanged("PayloadValue");
				} else {
					this.SetNullableDoubleValue("PayloadValue", value);
				}
			}
		}
	
		/// <summary>
		/// Defines if the vehicle has secure doors.
		/// </summary>
		[WovenProperty]
		[Preserve]
		public bool IsSecureDoors {
			get {
				return this.IsManaged ? this.GetBooleanValue("IsSecureDoors") : this._isSecureDoors;
			}
			set {
				if (!this.IsManaged) {
					this._isSecureDoors = value;
					this.RaisePropertyChanged("IsSecureDoors");
				} else {
					this.SetBooleanValue("IsSecureDoors", value);
				}
			}
		}
	
		[WovenProperty]
		[Preserve]
		public double? HeightInMetres {
			get {
				return this.IsManaged ? this.GetNullableDoubleValue("HeightInMetres") : this._heightInMetres;
			}
			set {
				if (!this.IsManaged) {
					this._heightInMetres = value;
					this.RaisePropertyChanged("HeightInMetres");
				} else {
					this.SetNullableDoubleValue("HeightInMetres", value);
				}
			}
		}
	
		/// <summary>
		/// The width of the vehicle (in metres).
		/// </summary>
		[WovenProperty]
		[Preserve]
		public double? WidthInMetres {
			get {
				return this.IsManaged ? this.GetNullableDoubleValue("WidthInMetres") : this._widthInMetres;
			}
			set {
				if (!this.IsManaged) {
					this._widthInMetres = value;
					this.RaisePropertyChanged("WidthInMetres");
				} else {
					this.SetNullableDoubleValue("WidthInMetres", value);
				}
			}
		}
	
		/// <summary>
		/// The length of the vehicle (in metres).
		/// </summary>
		[WovenProperty]
		[Preserve]
		public double? LengthInMetres {
			get {
				return this.IsManaged ? this.GetNullableDoubleValue("LengthInMetres") : this._lengthInMetres;
			}
			set {
				if (!this.IsManaged) {
					this._lengthInMetres = value;
					this.RaisePropertyChanged("LengthInMetres");
				} else {
					this.SetNullableDoubleValue("LengthInMetres", value);
				}
			}
		}
		
		/// <inheritdoc />
		[Preserve]
		public VehicleProfile() {
		}
		
		/// <summary>
		/// Constructor used to instantiate <see cref="VehicleProfile"/> from the response object.
		/// </summary>
		/// <param name="profile">Vehicle profile from the response</param>
		public VehicleProfile(Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.VehicleProfile profile) {
			// With a null profile, every property keeps its default: null for the nullable values
			// and false for `IsSecureDoors`.
			if (profile == null) {
				return;
			}

			Name = profile.Name;
			IsTrailer = profile.IsTrailer;
			MaxAxleLoadInKg = profile.MaxAxleLoadInKg;
			WeightInKg = profile.WeightInKg;
			MaxLadenWeightInKg = profile.MaxLadenWeightInKg;
			PayloadUom = profile.PayloadUom;
			PayloadValue = profile.PayloadValue;
			// The stored property is a non-nullable bool, so a missing value in the response is
			// recorded as false.
			IsSecureDoors = profile.IsSecureDoors ?? false;
			HeightInMetres = profile.HeightInMetres;
			WidthInMetres = profile.WidthInMetres;
			LengthInMetres = profile.LengthInMetres;
		}
		
		public TypeInfo GetTypeInfo()
		{
			// Type information comes from the shared helper for this type rather than from the
			// runtime type.
			return TypeInfoHelper.GetInfo<VehicleProfile>();
		}

		/// <summary>
		/// The `Woven` attribute points Realm at this helper for creating instances and copying
		/// values.
		/// </summary>
		private class RealmHelper : IRealmObjectHelper
		{
			public RealmObject CreateInstance()
			{
				// The new instance is unmanaged, so its properties use the backing fields until it
				// is added to a realm.
				return new VehicleProfile();
			}

			[Preserve]
			public void CopyToRealm(RealmObject instance, bool update, bool skipDefaults)
			{
				// Each backing field is reassigned through its property setter, which writes it to
				// the store when the instance is managed.
				var typedInstance = (VehicleProfile)instance;
				// With `skipDefaults` set, only the two strings (when null) and `IsSecureDoors`
				// (when false) are skipped. The nullable doubles and `IsTrailer` are always
				// written, so a null there still overwrites the stored value.
				if (!skipDefaults || typedInstance._name != default(string)) {
					typedInstance.Name = typedInstance._name;
				}
				typedInstance.IsTrailer = typedInstance._isTrailer;
				typedInstance.MaxAxleLoadInKg = typedInstance._maxAxleLoadInKg;
				typedInstance.WeightInKg = typedInstance._weightInKg;
				typedInstance.MaxLadenWeightInKg = typedInstance._maxLadenWeightInKg;
				if (!skipDefaults || typedInstance._payloadUom != default(string)) {
					typedInstance.PayloadUom = typedInstance._payloadUom;
				}
				typedInstance.PayloadValue = typedInstance._payloadValue;
				if (!skipDefaults || typedInstance._isSecureDoors != default(bool)) {
					typedInstance.IsSecureDoors = typedInstance._isSecureDoors;
				}
				typedInstance.HeightInMetres = typedInstance._heightInMetres;
				typedInstance.WidthInMetres = typedInstance._widthInMetres;
				typedInstance.LengthInMetres = typedInstance._lengthInMetres;
			}

			[Preserve]
			public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
			{
				// The type has no primary key, so Realm gets no key value and false.
				value = null;
				return false;
			}

			[Preserve]
			public RealmHelper()
			{
			}
		}
	}
}

/*
 * Defines a task definition record that can exist either as a plain in-memory object or as a row
 * in a Realm database. Each persisted property checks IsManaged: an unmanaged instance reads and
 * writes its private backing field and raises a change notification, while a managed one goes
 * through the Realm accessors keyed by the property's name. One constructor builds the record from
 * a service response object, creating a TaskLocation for each phase and an ActivityDefinition for
 * each activity. When the object is added to a Realm, the nested helper copies the backing-field
 * values into storage, adding linked locations and activities to the Realm first.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Realms;
using Realms.Weaving;
namespace Elnobex.SmartFlow.Data.SmartFlow
{
	/// <summary>
	/// Marked obsolete; the Woven attribute names the nested RealmHelper as the type Realm uses to
	/// create instances and copy them into storage.
	/// </summary>
	[Preserve(AllMembers = true)]
	[Obsolete("Moved to Couchbase")]
	[Woven(typeof(RealmHelper))]
	public class TaskDefinition : RealmObject, IReflectableType
	{
		/// <summary>
		/// Backing fields hold values only while the object is unmanaged; once it is managed the
		/// properties stop reading them, but CopyToRealm reads them once to fill the stored row.
		/// </summary>
		private char _timeClassification;
		/// <summary>
		/// Each of the nine location fields links to a separate TaskLocation object instead of
		/// holding its values inline.
		/// </summary>
		private TaskLocation _startOfShift;
		private TaskLocation _onShiftNonJourney;
		private TaskLocation _startOfJourney;
		private TaskLocation _betweenSites;
		private TaskLocation _onSite;
		private TaskLocation _endOfJourney;
		private TaskLocation _endOfShift;
		private TaskLocation _startOfVehicleUsage;
		private TaskLocation _onConsignment;
		private bool _recordAgainstVehicle;
		private bool _vehicleCheck;
		private byte _captureSignature;
		private bool _includeInOnSiteSummary;
		private short _vehicleCheckExpiryTimeInHours;
		private bool _vehicleCheckDriverDependant;
		private int _id;
		private string _name;
		/// <summary>
		/// Caches the list handed out by Activities: a plain List while unmanaged, or the
		/// Realm-backed list if first read while managed.
		/// </summary>
		private IList<ActivityDefinition> _activities;
		private bool _combineActivities;

		[Preserve]
		[WovenProperty]
		public char TimeClassification
		{
			// Same pattern as every scalar getter here: a managed instance looks up the stored
			// value by the property's name instead of using the field.
			get
			{
				if (IsManaged)
				{
					return GetCharValue(nameof(TimeClassification));
				}
				return _timeClassification;
			}
			// While unmanaged the setter stores to the field and raises PropertyChanged itself;
			// the managed branch raises no notification here.
			set
			{
				if (!IsManaged)
				{
					_timeClassification = value;
					RaisePropertyChanged(nameof(TimeClassification));
					return;
				}
				SetCharValue(nameof(TimeClassification), value);
			}
		}

		[Preserve]
		[WovenProperty]
		public TaskLocation StartOfShift
		{
			get
			{
				if (IsManaged)
				{
					return GetObjectValue<TaskLocation>(nameof(StartOfShift));
				}
				return _startOfShift;
			}
			set
			{
				if (!IsManaged)
				{
					_startOfShift = value;
					RaisePropertyChanged(nameof(StartOfShift));
					return;
				}
				SetObjectValue(nameof(StartOfShift), value);
			}
		}

		[Preserve]
		[WovenProperty]
		public TaskLocation OnShiftNonJourney
		{
			get
			{
				if (IsManaged)
				{
					return GetObjectValue<TaskLocation>(nameof(OnShiftNonJourney));
				}
				return _onShiftNonJourney;
			}
			set
			{
				if (!IsManaged)
				{
					_onShiftNonJourney = value;
					RaisePropertyChanged(nameof(OnShiftNonJourney));
					return;
				}
				SetObjectValue(nameof(OnShiftNonJourney), value);
			}
		}

		[Preserve]
		[WovenProperty]
		public TaskLocation StartOfJourney
		{
			get
			{
				if (IsManaged)
				{
					return GetObjectValue<TaskLocation>(nameof(StartOfJourney));
				}
				return _startOfJourney;
			}
			set
			{
				if (!IsManaged)
				{
					_startOfJourney = value;
					RaisePropertyChanged(nameof(StartOfJourney));
					return;
				}
				SetObjectValue(nameof(StartOfJourney), value);
			}
		}

		[Preserve]
		[WovenProperty]
		public TaskLocation BetweenSites
		{
			get
			{
				if (IsManaged)
				{
					return GetObjectValue<TaskLocation>(nameof(BetweenSites));
				}
				return _betweenSites;
			}
			set
			{
				if (!IsManaged)
				{
					_betweenSites = value;
					RaisePropertyChanged(nameof(BetweenSites));
					return;
				}
				SetObjectValue(nameof(BetweenSites), value);
			}
		}

		[Preserve]
		[WovenProperty]
		public TaskLocation OnSite
		{
			get
			{
				if (IsManaged)
				{
					return GetObjectValue<TaskLocation>(nameof(OnSite));
				}
				return _onSite;
			}
			set
			{
				if (!IsManaged)
				{
					_onSite = value;
					RaisePropertyChanged(nameof(OnSite));
					return;
				}
				SetObjectValue(nameof(OnSite), value);
			}
		}

		[Preserve]
		[WovenProperty]
		public TaskLocation EndOfJourney
		{
			get
			{
				if (IsManaged)
				{
					return GetObjectValue<TaskLocation>(nameof(EndOfJourney));
				}
				return _endOfJourney;
			}
			set
			{
				if (!IsManaged)
				{
					_endOfJourney = value;
					RaisePropertyChanged(nameof(EndOfJourney));
					return;
				}
				SetObjectValue(nameof(EndOfJourney), value);
			}
		}

		[Preserve]
		[WovenProperty]
		public TaskLocation EndOfShift
		{
			get
			{
				if (IsManaged)
				{
					return GetObjectValue<TaskLocation>(nameof(EndOfShift));
				}
				return _endOfShift;
			}
			set
			{
				if (!IsManaged)
				{
					_endOfShift = value;
					RaisePropertyChanged(nameof(EndOfShift));
					return;
				}
				SetObjectValue(nameof(EndOfShift), value);
			}
		}

		[Preserve]
		[WovenProperty]
		public TaskLocation StartOfVehicleUsage
		{
			get
			{
				if (IsManaged)
				{
					return GetObjectValue<TaskLocation>(nameof(StartOfVehicleUsage));
				}
				return _startOfVehicleUsage;
			}
			set
			{
				if (!IsManaged)
				{
					_startOfVehicleUsage = value;
					RaisePropertyChanged(nameof(StartOfVehicleUsage));
					return;
				}
				SetObjectValue(nameof(StartOfVehicleUsage), value);
			}
		}

		[Preserve]
		[WovenProperty]
		public TaskLocation OnConsignment
		{
			get
			{
				if (IsManaged)
				{
					return GetObjectValue<TaskLocation>(nameof(OnConsignment));
				}
				return _onConsignment;
			}
			set
			{
				if (!IsManaged)
				{
					_onConsignment = value;
					RaisePropertyChanged(nameof(OnConsignment));
					return;
				}
				SetObjectValue(nameof(OnConsignment), value);
			}
		}

		[Preserve]
		[WovenProperty]
		public bool RecordAgainstVehicle
		{
			get
			{
				if (IsManaged)
				{
					return GetBooleanValue(nameof(RecordAgainstVehicle));
				}
				return _recordAgainstVehicle;
			}
			set
			{
				if (!IsManaged)
				{
					_recordAgainstVehicle = value;
					RaisePropertyChanged(nameof(RecordAgainstVehicle));
					return;
				}
				SetBooleanValue(nameof(RecordAgainstVehicle), value);
			}
		}

		[Preserve]
		[WovenProperty]
		public bool VehicleCheck
		{
			get
			{
				if (IsManaged)
				{
					return GetBooleanValue(nameof(VehicleCheck));
				}
				return _vehicleCheck;
			}
			set
			{
				if (!IsManaged)
				{
					_vehicleCheck = value;
					RaisePropertyChanged(nameof(VehicleCheck));
					return;
				}
				SetBooleanValue(nameof(VehicleCheck), value);
			}
		}

		[Preserve]
		[WovenProperty]
		public byte CaptureSignature
		{
			get
			{
				if (IsManaged)
				{
					// Small integer properties are read through RealmInteger<T> and cast back; Id
					// and VehicleCheckExpiryTimeInHours follow the same route with int and short.
					return (byte)GetRealmIntegerValue<byte>(nameof(CaptureSignature));
				}
				return _captureSignature;
			}
			set
			{
				if (!IsManaged)
				{
					_captureSignature = value;
					RaisePropertyChanged(nameof(CaptureSignature));
					return;
				}
				SetRealmIntegerValue(nameof(CaptureSignature), (RealmInteger<byte>)value);
			}
		}

		[Preserve]
		[WovenProperty]
		public bool IncludeInOnSiteSummary
		{
			get
			{
				if (IsManaged)
				{
					return GetBooleanValue(nameof(IncludeInOnSiteSummary));
				}
				return _includeInOnSiteSummary;
			}
			set
			{
				if (!IsManaged)
				{
					_includeInOnSiteSummary = value;
					RaisePropertyChanged(nameof(IncludeInOnSiteSummary));
					return;
				}
				SetBooleanValue(nameof(IncludeInOnSiteSummary), value);
			}
		}

		[Preserve]
		[WovenProperty]
		public short VehicleCheckExpiryTimeInHours
		{
			get
			{
				if (IsManaged)
				{
					return (short)GetRealmIntegerValue<short>(nameof(VehicleCheckExpiryTimeInHours));
				}
				return _vehicleCheckExpiryTimeInHours;
			}
			set
			{
				if (!IsManaged)
				{
					_vehicleCheckExpiryTimeInHours = value;
					RaisePropertyChanged(nameof(VehicleCheckExpiryTimeInHours));
					return;
				}
				SetRealmIntegerValue(nameof(VehicleCheckExpiryTimeInHours), (RealmInteger<short>)value);
			}
		}

		[Preserve]
		[WovenProperty]
		public bool VehicleCheckDriverDependant
		{
			get
			{
				if (IsManaged)
				{
					return GetBooleanValue(nameof(VehicleCheckDriverDependant));
				}
				return _vehicleCheckDriverDependant;
			}
			set
			{
				if (!IsManaged)
				{
					_vehicleCheckDriverDependant = value;
					RaisePropertyChanged(nameof(VehicleCheckDriverDependant));
					return;
				}
				SetBooleanValue(nameof(VehicleCheckDriverDependant), value);
			}
		}

		[Preserve]
		[WovenProperty]
		public int Id
		{
			get
			{
				if (IsManaged)
				{
					return (int)GetRealmIntegerValue<int>(nameof(Id));
				}
				return _id;
			}
			set
			{
				if (!IsManaged)
				{
					_id = value;
					RaisePropertyChanged(nameof(Id));
					return;
				}
				SetRealmIntegerValue(nameof(Id), (RealmInteger<int>)value);
			}
		}

		[Preserve]
		[WovenProperty]
		public string Name
		{
			get
			{
				if (IsManaged)
				{
					return GetStringValue(nameof(Name));
				}
				return _name;
			}
			set
			{
				if (!IsManaged)
				{
					_name = value;
					RaisePropertyChanged(nameof(Name));
					return;
				}
				SetStringValue(nameof(Name), value);
			}
		}

		/// <summary>
		/// Read-only: callers change the contents with Add, Clear and similar calls rather than
		/// replacing the list.
		/// </summary>
		[Preserve]
		[WovenProperty]
		public IList<ActivityDefinition> Activities
		{
			get
			{
				// The list is resolved once and cached, so an instance read while unmanaged keeps
				// returning its plain list after becoming managed until CopyToRealm clears the
				// cache.
				if (_activities == null)
				{
					if (IsManaged)
					{
						_activities = GetListValue<ActivityDefinition>(nameof(Activities));
					}
					else
					{
						// Unmanaged instances get an empty list here, so activities can be added
						// before the object is stored.
						_activities = new List<ActivityDefinition>();
					}
				}
				return _activities;
			}
		}

		[Preserve]
		[WovenProperty]
		public bool CombineActivities
		{
			get
			{
				if (IsManaged)
				{
					return GetBooleanValue(nameof(CombineActivities));
				}
				return _combineActivities;
			}
			set
			{
				if (!IsManaged)
				{
					_combineActivities = value;
					RaisePropertyChanged(nameof(CombineActivities));
					return;
				}
				SetBooleanValue(nameof(CombineActivities), value);
			}
		}

		[Preserve]
		public TaskDefinition()
		{
		}

		/// <summary>
		/// Copies a service response object field by field; a null argument leaves every property
		/// at its default and Activities empty.
		/// </summary>
		public TaskDefinition(Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.TaskDefinition taskDefinition)
		{
			if (taskDefinition == null)
			{
				return;
			}

			TimeClassification = taskDefinition.TimeClassification;
			// Each phase always gets a TaskLocation, even when the source phase is null, because
			// the TaskLocation constructor accepts null and then keeps its defaults.
			StartOfShift = new TaskLocation(taskDefinition.StartOfShift);
			OnShiftNonJourney = new TaskLocation(taskDefinition.OnShiftNonJourney);
			StartOfJourney = new TaskLocation(taskDefinition.StartOfJourney);
			BetweenSites = new TaskLocation(taskDefinition.BetweenSites);
			OnSite = new TaskLocation(taskDefinition.OnSite);
			EndOfJourney = new TaskLocation(taskDefinition.EndOfJourney);
			EndOfShift = new TaskLocation(taskDefinition.EndOfShift);
			StartOfVehicleUsage = new TaskLocation(taskDefinition.StartOfVehicleUsage);
			OnConsignment = new TaskLocation(taskDefinition.OnConsignment);
			RecordAgainstVehicle = taskDefinition.RecordAgainstVehicle;
			VehicleCheck = taskDefinition.VehicleCheck;
			CaptureSignature = taskDefinition.CaptureSignature;
			IncludeInOnSiteSummary = taskDefinition.IncludeInOnSiteSummary;
			VehicleCheckExpiryTimeInHours = taskDefinition.VehicleCheckExpiryTimeInHours;
			VehicleCheckDriverDependant = taskDefinition.VehicleCheckDriverDependant;
			Id = taskDefinition.Id;
			Name = taskDefinition.Name;
			CombineActivities = taskDefinition.CombineActivities;
			// Activities are appended to the lazily created list; a null source collection leaves
			// it empty.
			if (taskDefinition.Activities != null)
			{
				foreach (var activity in taskDefinition.Activities)
				{
					Activities.Add(new ActivityDefinition(activity));
				}
			}
		}

		/// <summary>
		/// Supplies reflection type information for IReflectableType through TypeInfoHelper.
		/// </summary>
		public TypeInfo GetTypeInfo()
		{
			return TypeInfoHelper.GetInfo<TaskDefinition>();
		}

		/// <summary>
		/// Realm calls this helper to instantiate TaskDefinition objects, copy an added instance's
		/// field values into storage, and ask for a primary key.
		/// </summary>
		private class RealmHelper : IRealmObjectHelper
		{
			[Preserve]
			public RealmHelper()
			{
			}

			public RealmObject CreateInstance()
			{
				return new TaskDefinition();
			}

			/// <summary>
			/// Runs against an instance that is already managed, so each property assignment writes
			/// to Realm while the private fields still hold the values set before the add. With
			/// skipDefaults true, scalar values equal to their type default ('\0', false, 0 or
			/// null) are not written.
			/// </summary>
			[Preserve]
			public void CopyToRealm(RealmObject instance, bool update, bool skipDefaults)
			{
				var typedInstance = (TaskDefinition)instance;
				// Example: with skipDefaults true and _timeClassification equal to '\0', nothing
				// is written; with skipDefaults false the '\0' is written explicitly.
				if (!skipDefaults || typedInstance._timeClassification != '\0')
				{
					typedInstance.TimeClassification = typedInstance._timeClassification;
				}
				// Each linked location is added to the same Realm before the link is set, passing
				// the caller's update flag through.
				if (typedInstance._startOfShift != null)
				{
					typedInstance.Realm.Add(typedInstance._startOfShift, update);
				}
				// Links are assigned with no skipDefaults check, so a null field writes a null
				// link.
				typedInstance.StartOfShift = typedInstance._startOfShift;
				if (typedInstance._onShiftNonJourney != null)
				{
					typedInstance.Realm.Add(typedInstance._onShiftNonJourney, update);
				}
				typedInstance.OnShiftNonJourney = typedInstance._onShiftNonJourney;
				if (typedInstance._startOfJourney != null)
				{
					typedInstance.Realm.Add(typedInstance._startOfJourney, update);
				}
				typedInstance.StartOfJourney = typedInstance._startOfJourney;
				if (typedInstance._betweenSites != null)
				{
					typedInstance.Realm.Add(typedInstance._betweenSites, update);
				}
				typedInstance.BetweenSites = typedInstance._betweenSites;
				if (typedInstance._onSite != null)
				{
					typedInstance.Realm.Add(typedInstance._onSite, update);
				}
				typedInstance.OnSite = typedInstance._onSite;
				if (typedInstance._endOfJourney != null)
				{
					typedInstance.Realm.Add(typedInstance._endOfJourney, update);
				}
				typedInstance.EndOfJourney = typedInstance._endOfJourney;
				if (typedInstance._endOfShift != null)
				{
					typedInstance.Realm.Add(typedInstance._endOfShift, update);
				}
				typedInstance.EndOfShift = typedInstance._endOfShift;
				if (typedInstance._startOfVehicleUsage != null)
				{
					typedInstance.Realm.Add(typedInstance._startOfVehicleUsage, update);
				}
				typedInstance.StartOfVehicleUsage = typedInstance._startOfVehicleUsage;
				if (typedInstance._onConsignment != null)
				{
					typedInstance.Realm.Add(typedInstance._onConsignment, update);
				}
				typedInstance.OnConsignment = typedInstance._onConsignment;
				// With skipDefaults set, booleans are written only when true, since false is their
				// default.
				if (!skipDefaults || typedInstance._recordAgainstVehicle)
				{
					typedInstance.RecordAgainstVehicle = typedInstance._recordAgainstVehicle;
				}
				if (!skipDefaults || typedInstance._vehicleCheck)
				{
					typedInstance.VehicleCheck = typedInstance._vehicleCheck;
				}
				if (!skipDefaults || typedInstance._captureSignature != 0)
				{
					typedInstance.CaptureSignature = typedInstance._captureSignature;
				}
				if (!skipDefaults || typedInstance._includeInOnSiteSummary)
				{
					typedInstance.IncludeInOnSiteSummary = typedInstance._includeInOnSiteSummary;
				}
				if (!skipDefaults || typedInstance._vehicleCheckExpiryTimeInHours != 0)
				{
					typedInstance.VehicleCheckExpiryTimeInHours = typedInstance._vehicleCheckExpiryTimeInHours;
				}
				if (!skipDefaults || typedInstance._vehicleCheckDriverDependant)
				{
					typedInstance.VehicleCheckDriverDependant = typedInstance._vehicleCheckDriverDependant;
				}
				if (!skipDefaults || typedInstance._id != 0)
				{
					typedInstance.Id = typedInstance._id;
				}
				if (!skipDefaults || typedInstance._name != null)
				{
					typedInstance.Name = typedInstance._name;
				}
				// Activities are copied when defaults are not skipped or when a list was created
				// before the add.
				if (!skipDefaults || typedInstance._activities != null)
				{
					var value = typedInstance._activities;
					// Clearing the cache makes the next Activities read fetch the Realm-backed
					// list instead of returning the plain list now held in value.
					typedInstance._activities = null;
					// Only a full copy empties the stored list first; with skipDefaults true, the
					// items are appended to whatever the stored list already holds.
					if (!skipDefaults)
					{
						typedInstance.Activities.Clear();
					}

					if (value != null)
					{
						for (var i = 0; i < value.Count; ++i)
						{
							// Each activity is added to the Realm before being appended, using the
							// same update flag as the locations.
							typedInstance.Realm.Add(value[i], update);
							typedInstance.Activities.Add(value[i]);
						}
					}
				}
				if (!skipDefaults || typedInstance._combineActivities)
				{
					typedInstance.CombineActivities = typedInstance._combineActivities;
				}
			}

			/// <summary>
			/// Returns false with a null value, so no primary key is reported for this type.
			/// </summary>
			[Preserve]
			public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
			{
				value = default;
				return false;
			}
		}
	}
}

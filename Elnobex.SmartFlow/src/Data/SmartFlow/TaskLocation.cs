/*
 * Stores a task location's completion and sequence, either in memory or in a Realm, with the same
 * managed/unmanaged property switch as TaskDefinition. Completion is persisted as its enum name in
 * CompletionAsString, and the ignored Completion property converts between that string and
 * CompletionType.
 */
using System;
using System.Reflection;
using Realms;
using Realms.Weaving;
namespace Elnobex.SmartFlow.Data.SmartFlow
{
	[Preserve(AllMembers = true)]
	[Obsolete("Moved to Couchbase")]
	[Woven(typeof(RealmHelper))]
	public class TaskLocation : RealmObject, IReflectableType
	{
		private string _completionAsString;
		private short _sequence;

		[Preserve]
		[WovenProperty]
		public string CompletionAsString
		{
			get
			{
				if (IsManaged)
				{
					return GetStringValue(nameof(CompletionAsString));
				}
				return _completionAsString;
			}
			// Private so the string is only set through Completion, the response constructor or
			// the nested copy helper.
			private set
			{
				if (!IsManaged)
				{
					_completionAsString = value;
					RaisePropertyChanged(nameof(CompletionAsString));
					return;
				}
				SetStringValue(nameof(CompletionAsString), value);
			}
		}


        [Ignored]
        public CompletionType Completion
		{
			// Parsing is case-sensitive; a null or unrecognised string yields the default
			// CompletionType rather than an error.
			get => GetCompletionType(CompletionAsString);
            // Stores the enum's name; a value with no defined name is stored as its number text.
            set => CompletionAsString = value.ToString();
        }

		[Preserve]
		[WovenProperty]
		public short Sequence
		{
			get
			{
				if (IsManaged)
				{
					return (short)GetRealmIntegerValue<short>(nameof(Sequence));
				}
				return _sequence;
			}
			set
			{
				if (!IsManaged)
				{
					_sequence = value;
					RaisePropertyChanged(nameof(Sequence));
					return;
				}
				SetRealmIntegerValue(nameof(Sequence), (RealmInteger<short>)value);
			}
		}

		[Preserve]
		public TaskLocation()
		{
		}

		public TaskLocation(Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.TaskLocation taskLocation)
		{
			if (taskLocation == null)
			{
				return;
			}

			// Maps the source completion across enum types by its string form, so a name missing
			// from CompletionType becomes the default value.
			Completion = GetCompletionType(taskLocation.Completion.ToString());
			Sequence = taskLocation.Sequence;
		}


        private CompletionType GetCompletionType(string stringValue)
        {
	        Enum.TryParse(stringValue, false, out CompletionType completionType);

	        return completionType;

		}

		public TypeInfo GetTypeInfo()
		{
			return TypeInfoHelper.GetInfo<TaskLocation>();
		}

		private class RealmHelper : IRealmObjectHelper
		{
			[Preserve]
			public RealmHelper()
			{
			}

			public RealmObject CreateInstance()
			{
				return new TaskLocation();
			}

			[Preserve]
			public void CopyToRealm(RealmObject instance, bool update, bool skipDefaults)
			{
				var typedInstance = (TaskLocation)instance;
				// As in TaskDefinition, skipDefaults leaves a null string or zero sequence
				// unwritten.
				if (!skipDefaults || typedInstance._completionAsString != null)
				{
					typedInstance.CompletionAsString = typedInstance._completionAsString;
				}
				if (!skipDefaults || typedInstance._sequence != 0)
				{
					typedInstance.Sequence = typedInstance._sequence;
				}
			}

			[Preserve]
			public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
			{
				value = default;
				return false;
			}
		}
	}

}

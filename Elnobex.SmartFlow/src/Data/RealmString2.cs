/*
 * RealmString2 keeps one string in a private field until the object is managed; after that, reads
 * and writes go through the realm under the name "Value". The nested helper, linked to the class
 * by the Woven attribute, creates instances, copies the field into the realm through the property
 * setter, and reports that the type has no primary key.
 */
namespace Elnobex.SmartFlow.Data
{
    using Realms;
    using System.Reflection;
    using Realms.Weaving;

    /// <summary>
    /// Realm object with a single string property and no primary key.
    /// </summary>
    [Woven(typeof(RealmString2.RealmHelper))]
    [Preserve(AllMembers = true)]
    public class RealmString2 : RealmObject, IReflectableType
    {
        /// <summary>
        /// Only the unmanaged path reads or writes this field, and it keeps its last unmanaged
        /// value after management.
        /// </summary>
        private string _value;

        [Preserve]
        [WovenProperty]
        public string Value
        {
            get
            {
                // While managed, the value is read from and written to the realm, and _value is
                // ignored.
                if (this.IsManaged) return this.GetStringValue("Value");
                return this._value;
            }
            set
            {
                if (!this.IsManaged)
                {
                    // When unmanaged, PropertyChanged is raised here by hand.
                    this._value = value;
                    this.RaisePropertyChanged("Value");
                }
                else
                {
                    SetStringValue("Value", value);
                }
            }
        }

        [Preserve]
        public RealmString2()
        {
        }

        public TypeInfo GetTypeInfo()
        {
            return TypeInfoHelper.GetInfo<RealmString2>();
        }

        private class RealmHelper : IRealmObjectHelper
        {
            [Preserve]
            public RealmHelper()
            {
            }

            public RealmObject CreateInstance()
            {
                return new RealmString2();
            }

            [Preserve]
            public void CopyToRealm(RealmObject instance, bool update, bool skipDefaults)
            {
                var typedInstance = (RealmString2)instance;
                // With skipDefaults set, a null field is not written, so the realm keeps its own
                // default; otherwise null is copied as well.
                if (!skipDefaults || typedInstance._value != null)
                {
                    // This goes through the setter, so it reaches the realm only if IsManaged is
                    // already true; otherwise it only reassigns the field and raises
                    // PropertyChanged.
                    typedInstance.Value = typedInstance._value;
                }

            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                value = null;
                // Returning false with a null value signals that this type has no primary key.
                return false;
            }
        }
    }
}

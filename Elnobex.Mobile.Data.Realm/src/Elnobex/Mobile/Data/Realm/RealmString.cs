/*
 * Defines a Realm-stored object that holds one string. Until the object is added to a Realm, Value
 * lives in a private field. Once the object is managed, Value reads and writes the stored column
 * directly. The nested helper lets Realm create instances and copies the field into the database
 * when the object is added.
 */
using System.Reflection;
using Realms;
using Realms.Weaving;

namespace Elnobex.Mobile.Data.Realm
{
    [Preserve(true, false)]
    [Woven(typeof(RealmHelper))]
    public class RealmString : RealmObject, IReflectableType
    {
        private string _value;

        [WovenProperty, Preserve]
        public string Value
        {
            get
            {
                // IsManaged selects the source: the stored column when managed, the private field
                // otherwise.
                return IsManaged ? GetStringValue("Value") : _value;
            }
            set
            {
                // PropertyChanged is raised here only for unmanaged objects; managed changes go
                // through SetStringValue.
                if (!IsManaged)
                {
                    _value = value;
                    RaisePropertyChanged("Value");
                }
                else
                {
                    SetStringValue("Value", value);
                }
            }
        }

        [Preserve]
        public RealmString()
        {
        }
        public TypeInfo GetTypeInfo()
        {
            return TypeInfoHelper.GetInfo<RealmString>();
        }

        private class RealmHelper : IRealmObjectHelper
        {
            public RealmObject CreateInstance() =>
                new RealmString();
            [Preserve]
            public void CopyToRealm(RealmObject instance, bool update, bool skipDefaults)
            {
                var typedInstance = (RealmString)instance;
                // With skipDefaults set, a null field is not copied. The object is managed by this
                // point, so the assignment writes through SetStringValue.
                if (!skipDefaults || typedInstance._value != null)
                {
                    typedInstance.Value = typedInstance._value;
                }
            }
            [Preserve]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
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

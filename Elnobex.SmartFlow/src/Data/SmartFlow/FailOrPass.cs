/*
 * Stores a fail-or-pass setting in Realm, with five values copied from the service response
 * FailOrPass; the type is marked obsolete. Each property reads and writes Realm storage once the
 * object is managed and otherwise uses its private backing field, raising PropertyChanged only on
 * unmanaged writes. The nested RealmHelper lets Realm create instances and copy an unmanaged
 * object's backing fields into storage. It also reports that the type has no primary key.
 */
using System;
using System.Reflection;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using Realms;
using Realms.Weaving;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    [Obsolete("Moved to Couchbase")]
    [Woven(typeof(RealmHelper))]
    [Preserve( AllMembers = true)]
    public class FailOrPass : RealmObject, IReflectableType
    {
        /// <summary>
        /// These fields hold the values only while the object is unmanaged; once it is managed, the
        /// properties bypass them.
        /// </summary>
        private bool visible;
        private bool allowNa;
        private string clauseGroupForFailure;
        private string clauseGroupForPass;
        private bool passCritical;

        [Preserve]
        public FailOrPass()
        {
        }

        /// <summary>
        /// A null response leaves all five values at false or null.
        /// </summary>
        public FailOrPass(TMCRWSRequestMeta.Core.ResponseObjects.FailOrPass failOrPass)
        {
            if (failOrPass is null)
            {
                return;
            }

            this.Visible = failOrPass.Visible;
            this.AllowNa = failOrPass.AllowNa;
            this.ClauseGroupForFailure = failOrPass.ClauseGroupForFailure;
            this.ClauseGroupForPass = failOrPass.ClauseGroupForPass;
            this.PassCritical = failOrPass.PassCritical;
        }

        /// <summary>
        /// A managed instance reads and writes through Realm's boolean accessors; an unmanaged one
        /// uses the field. The other four properties follow the same split.
        /// </summary>
        [WovenProperty]
        [Preserve]
        public bool Visible
        {
            get { return IsManaged ? GetBooleanValue(nameof(Visible)) : this.visible; }
            set
            {
                if (!IsManaged)
                {
                    this.visible = value;
                    RaisePropertyChanged(nameof(Visible));
                }
                else
                {
                    SetBooleanValue(nameof(Visible), value);
                }
            }
        }

        [WovenProperty]
        [Preserve]
        public bool AllowNa
        {
            get { return IsManaged ? GetBooleanValue(nameof(AllowNa)) : this.allowNa; }
            set
            {
                if (!IsManaged)
                {
                    this.allowNa = value;
                    RaisePropertyChanged(nameof(AllowNa));
                }
                else
                {
                    SetBooleanValue(nameof(AllowNa), value);
                }
            }
        }

        [WovenProperty]
        [Preserve]
        public string ClauseGroupForFailure
        {
            get
            {
                return IsManaged ? GetStringValue(nameof(ClauseGroupForFailure)) : this.clauseGroupForFailure;
            }
            set
            {
                if (!IsManaged)
                {
                    this.clauseGroupForFailure = value;
                    RaisePropertyChanged(nameof(ClauseGroupForFailure));
                }
                else
                {
                    SetStringValue(nameof(ClauseGroupForFailure), value);
                }
            }
        }

        [WovenProperty]
        [Preserve]
        public string ClauseGroupForPass
        {
            get
            {
                return IsManaged ? GetStringValue(nameof(ClauseGroupForPass)) : this.clauseGroupForPass;
            }
            set
            {
                if (!IsManaged)
                {
                    this.clauseGroupForPass = value;
                    RaisePropertyChanged(nameof(ClauseGroupForPass));
                }
                else
                {
                    SetStringValue(nameof(ClauseGroupForPass), value);
                }
            }
        }

        [WovenProperty]
        [Preserve]
        public bool PassCritical
        {
            get { return IsManaged ? GetBooleanValue(nameof(PassCritical)) : this.passCritical; }
            set
            {
                if (!IsManaged)
                {
                    this.passCritical = value;
                    RaisePropertyChanged(nameof(PassCritical));
                }
                else
                {
                    SetBooleanValue(nameof(PassCritical), value);
                }
            }
        }


        /// <summary>
        /// Supplies type information from TypeInfoHelper to satisfy IReflectableType.
        /// </summary>
        public TypeInfo GetTypeInfo() => TypeInfoHelper.GetInfo<FailOrPass>();

        private class RealmHelper : IRealmObjectHelper
        {
            [Preserve]
            public RealmHelper()
            {
            }

            /// <summary>
            /// Gives Realm a new unmanaged instance.
            /// </summary>
            public RealmObject CreateInstance()
            {
                return new FailOrPass();
            }

            [Preserve]
            public void CopyToRealm(RealmObject instance, bool update, bool skipDefaults)
            {
                // Each backing field is written back through its property, which stores it in
                // Realm when the instance is managed. With skipDefaults, fields still at false or
                // null are skipped; without it, all five are written.
                var target = (FailOrPass) instance;
#pragma warning disable 168
                if (!skipDefaults || target.visible != false)
                {
                    target.Visible = target.visible;
                }

                if (!skipDefaults || target.allowNa != false)
                {
                    target.AllowNa = target.allowNa;
                }

                if (!skipDefaults || target.clauseGroupForFailure != null)
                {
                    target.ClauseGroupForFailure = target.clauseGroupForFailure;
                }

                if (!skipDefaults || target.clauseGroupForPass != null)
                {
                    target.ClauseGroupForPass = target.clauseGroupForPass;
                }

                if (!skipDefaults || target.passCritical != false)
                {
                    target.PassCritical = target.passCritical;
                }
#pragma warning restore 168
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                // Always reports no primary key, leaving value null.
                value = null;
                return false;
            }
        }
    }
}

/*
 * Implemented by the app so that StateSaver and StateRestorer can store and restore its single
 * state object.
 */
using System;
using Realms;

namespace Elnobex.Mobile.Data.Realm
{
    public interface IPersistableApp
    {
        void SetDefaultPage();
        Type GetStateType();
        bool RestoreState(RealmObject state);
        RealmObject GetState();
    }
}

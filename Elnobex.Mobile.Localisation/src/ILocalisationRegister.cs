/*
 * Declares how resource types are registered, with or without a key, and how every registration is
 * cleared.
 */
using System;
using System.Resources;

namespace Elnobex.Mobile.Localisation
{
    public interface ILocalisationRegister
    {
        void RegisterResource(Type resourceType);

        void RegisterResource(string key, Type resourceType);

        void ClearResources();
    }
}

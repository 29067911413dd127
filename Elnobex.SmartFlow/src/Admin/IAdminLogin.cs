/*
 * Contract for an admin login that reports success through an event.
 */
using System;

namespace Elnobex.SmartFlow.Admin
{
    public interface IAdminLogin
    {
        event EventHandler LoginSuccessEvent;
    }
}

/*
 * Confirmation modes with explicit values; Exception is 0, so it is the default.
 */
using System;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public enum ConfirmationMode
    {
        Exception = 0,
        Positive = 1,
        None = 2
    }
}

/*
 * Sets free-form text as disabled, required or optional, with fixed values 0, 1 and 2.
 */
namespace Elnobex.Mobile.Payment.Model
{
    public enum FreeFormText
    {
        Disabled = 0,
        Required = 1,
        Optional = 2
    }
}

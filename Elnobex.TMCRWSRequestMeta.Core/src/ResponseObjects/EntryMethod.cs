/*
 * Kinds of input used to enter a value, with explicit codes 0 to 7; None is 0 and the default.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    public enum EntryMethod
    {
        None = 0,
        Text = 1,
        Number = 2,
        DropDownList = 3,
        MultilineTextEntry = 4,
        ImageCapture = 5,
        YesNoSelection = 6,
        TextAndNumber = 7
    }
}

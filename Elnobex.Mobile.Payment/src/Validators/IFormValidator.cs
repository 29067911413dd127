/*
 * Checks loosely typed form values given as params and returns whether they pass.
 */
namespace Elnobex.Mobile.Payment.Validators
{
    public interface IFormValidator
    {
        bool Validate(params object[] formData);
    }
}

/*
 * Covariant factory contract: Create builds and returns a T.
 */
namespace Elnobex.Mobile.Payment.Factories
{
    public interface IFactory<out T>
    {
        T Create();
    }
}

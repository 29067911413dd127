/*
 * Base type for image transformation definitions, identified by a key.
 */
namespace Elnobex.Mobile.Core.Templates.Svg
{
    public class TransformationDefinition
    {
        public string Key { get; set; }
    }
}

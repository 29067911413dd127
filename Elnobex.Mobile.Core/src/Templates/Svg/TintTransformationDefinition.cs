/*
 * Settings for a tint transformation: a solid-colour flag and a hex colour, each with a binding
 * path.
 */
namespace Elnobex.Mobile.Core.Templates.Svg
{
    public class TintTransformationDefinition : TransformationDefinition
    {
        public bool EnableSolidColor { get; set; }

        public string EnableSolidColorBindingPath { get; set; }

        public string HexColor { get; set; }

        public string HexColorBindingPath { get; set; }
    }
}

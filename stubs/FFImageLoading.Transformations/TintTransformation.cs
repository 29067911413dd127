// Stand-in for FFImageLoading.Transformations: the tint applied to an image.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class TintTransformation : ITransformation
    {
        public bool EnableSolidColor { get; set; }

        public string HexColor { get; set; }

        public string Key => $"TintTransformation,{HexColor},{EnableSolidColor}";
    }
}

// Stand-in for FFImageLoading.Svg.Forms: the SVG image view and the SVG data resolver.
using FFImageLoading.Forms;
using FFImageLoading.Work;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}

namespace FFImageLoading.Svg.Platform
{
    /// <summary>
    /// This only keeps its sizes; FFImageLoading's resolver also renders the SVG data.
    /// </summary>
    public class SvgDataResolver : IDataResolver
    {
        public SvgDataResolver(int vectorWidth, int vectorHeight, bool useDipUnits)
        {
            VectorWidth = vectorWidth;
            VectorHeight = vectorHeight;
            UseDipUnits = useDipUnits;
        }

        public int VectorWidth { get; }

        public int VectorHeight { get; }

        public bool UseDipUnits { get; }
    }
}

/*
 * Signature with an int Width and Height and an array of strokes, each holding two int arrays
 * named X and Y.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class Signature
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public Stroke[] Strokes { get; set; }

        /// <summary>
        /// Nested type, referred to from outside as Signature.Stroke.
        /// </summary>
        public class Stroke
        {
            public int[] X { get; set; }
            public int[] Y { get; set; }
        }
    }
}

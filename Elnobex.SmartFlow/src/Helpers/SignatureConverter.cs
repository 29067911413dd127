/*
 * Converts a drawn signature, given as strokes of Xamarin.Forms points, into a TMC Signature with
 * integer X and Y arrays per stroke and a width and height that fit the drawing. A null input
 * yields a Signature with an empty stroke array and default size.
 */
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Helpers
{
    public class SignatureConverter : ISignatureConverter
    {
        public Signature ConvertToTMCSignature(IEnumerable<IEnumerable<Point>> commonSignature)
        {
            var convertedStrokes = new List<Signature.Stroke>();
            var signature = new Signature();

            if (commonSignature != null)
            {
                //Convert strokes to X and Y arrays required for TMC signature
                foreach (var stroke in commonSignature)
                {
                    // Count() walks the stroke once to size the arrays, and the loop below walks
                    // it a second time to fill them.
                    var strokeLength = stroke.Count();

                    var sigXValues = new int[strokeLength];
                    var sigYValues = new int[strokeLength];

                    var index = 0;

                    foreach (Point point in stroke)
                    {
                        // The cast truncates toward zero, so 12.9 becomes 12.
                        sigXValues[index] = (int)point.X;
                        sigYValues[index] = (int)point.Y;
                        index++;
                    }

                    convertedStrokes.Add(new Signature.Stroke() { X = sigXValues, Y = sigYValues });
                }

                if (convertedStrokes.Any())
                {
                    // The size is the largest coordinate over all strokes plus ten percent,
                    // truncated: a maximum X of 205 gives 225.5, so Width is 225. The same applies
                    // to Y for Height.
                    signature.Width = (int)(convertedStrokes.SelectMany(point => point.X).Max() * 1.1);
                    signature.Height = (int)(convertedStrokes.SelectMany(point => point.Y).Max() * 1.1);
                }
            }

            signature.Strokes = convertedStrokes.ToArray();

            return signature;
        }
    }
}

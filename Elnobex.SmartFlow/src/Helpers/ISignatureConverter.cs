/*
 * Declares converting a signature captured as strokes of Xamarin.Forms points into the Signature
 * request object.
 */
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Helpers
{
    public interface ISignatureConverter
    {
        Signature ConvertToTMCSignature(IEnumerable<IEnumerable<Point>> commonSignature);
    }
}

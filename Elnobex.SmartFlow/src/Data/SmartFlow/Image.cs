/*
 * Carries an image as an optional blob id and data, and copies both into the matching request
 * object.
 */
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public class Image
    {
        public int? BlobId { get; set; }
        public string Data { get; set; }

        public PodPocClauseImage GetRequestObject() => new PodPocClauseImage()
        {
            BlobId = BlobId,
            Data = Data
        };
    }
}

/*
 * Image entry with a nullable blob ID and a Data string.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class PodPocClauseImage
    {
        public int? BlobId { get; set; }
        public string Data { get; set; }
    }
}

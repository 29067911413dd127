namespace Elnobex.SmartFlow.Data.SmartFlow
{
    /// <summary>
    /// The clause the driver recorded against a site visit or a consignment; the image is base64.
    /// </summary>
    public class Clause
    {
        public string Code { get; set; }
        public string SubCode { get; set; }
        public string Comments { get; set; }
        public string Image { get; set; }

        public TMCRWSRequestMeta.Core.RequestObjects.Clause GetRequestObject()
            => new TMCRWSRequestMeta.Core.RequestObjects.Clause
            {
                Code = Code,
                SubCode = SubCode,
                Comments = Comments,
                Image = Image
            };
    }
}

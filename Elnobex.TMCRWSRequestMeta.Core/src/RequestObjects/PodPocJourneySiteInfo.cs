/*
 * Four independent string slots, Info1 to Info4, each null unless set.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class PodPocJourneySiteInfo
    {
        public string Info1 { get; set; }
        public string Info2 { get; set; }
        public string Info3 { get; set; }
        public string Info4 { get; set; }
    }
}

/*
 * Three independent trailer seal strings, each null unless set.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class TrailerSeals
    {
        public string TrailerSeal1 { get; set; }
        public string TrailerSeal2 { get; set; }
        public string TrailerSeal3 { get; set; }
    }
}

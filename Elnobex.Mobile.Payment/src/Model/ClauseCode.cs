/*
 * A selectable clause with a code, a description and a free-text requirement. A blank prompt reads
 * back as null, and a blank description displays as an empty string.
 */
namespace Elnobex.Mobile.Payment.Model
{
    public class ClauseCode
    {
        private string _textPrompt;

        public string Code { get; set; }
        public string Description { get; set; }
        public FreeFormText TextRequired { get; set; }

        public string TextPrompt
        {
            get
            {
                // A prompt of only spaces, such as "  ", is stored but returned as null, so
                // readers can treat it as absent.
                if (string.IsNullOrWhiteSpace(_textPrompt) == false)
                {
                    return _textPrompt;
                }
                else
                {
                    return null;
                }
                
            }
            set
            {
                _textPrompt = value;
            }
        }

        public override string ToString()
        {
            return (string.IsNullOrWhiteSpace(Description) == false) ? Description : "";
        }
    }

}

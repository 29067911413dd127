/*
 * Decides whether an under/over payment clause form is complete, either through a direct call or
 * as a multi-value binding converter. Both entry points read the clause from position 0 and the
 * reason from position 1. A missing or wrongly typed value becomes null. The form is valid only
 * when a clause is chosen and, if that clause requires free text, the reason is not blank.
 * ConvertBack returns null, so the binding works one way only.
 */
using Elnobex.Mobile.Payment.Model;
using Xamarin.Forms;
using System;
using System.Globalization;
using System.Linq;

namespace Elnobex.Mobile.Payment.Validators
{
    public class UnderOverPaymentClauseFormValidator : IMultiValueConverter, IFormValidator
    {
        public bool Validate(params object[] formData)
        {
            ClauseCode clause = formData.ElementAtOrDefault(0) as ClauseCode;
            string clauseReason = formData.ElementAtOrDefault(1) as string;
            return Validate(clause, clauseReason);
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ClauseCode clause = values.ElementAtOrDefault(0) as ClauseCode;
            string clauseReason = values.ElementAtOrDefault(1) as string;
            return Validate(clause, clauseReason);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        private bool Validate(ClauseCode clauseCode, string clauseReason)
        {
            if (clauseCode != null)
            {
                // Example: a clause whose TextRequired is Required with reason "  " gives false,
                // and the same clause with reason "short" gives true.
                return clauseCode?.TextRequired != FreeFormText.Required || !string.IsNullOrWhiteSpace(clauseReason);
            }
            return false;
        }
    }
}

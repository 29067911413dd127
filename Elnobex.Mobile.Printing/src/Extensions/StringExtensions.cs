/*
 * Splits text into lines of at most maxLength characters for printing, breaking at spaces where it
 * can and cutting a word only when a chunk holds no space.
 */
using System;
using System.Collections.Generic;

namespace Elnobex.Mobile.Printing.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Convert a string to multiple lines, each with a maximum length, breaking at spaces
        ///  </summary>
        /// <param name="str">String to convert</param>
        /// <param name="maxLength">Maximum length per line</param>
        /// <returns>Array of strings</returns>
        public static string[] ConvertToMultiline(this string str, int maxLength)
        {
            if (maxLength < 1)
            {
                throw new ArgumentException("Value must be greater than zero.", nameof(maxLength));
            }

            // return empty string for empty/null input rather than an empty list
            if (string.IsNullOrWhiteSpace(str))
            {
                return new[] { string.Empty };
            }

            var lines = new List<string>();

            var sourceStr = str.TrimEnd();

            while (sourceStr.Length > 0)
            {
                int characterCount;

                if (sourceStr.Length <= maxLength)
                {
                    characterCount = sourceStr.Length;
                }
                else
                {
                    var characterBeforeMaxLength = sourceStr.Substring(maxLength - 1, 1);
                    var characterAfterMaxLength = sourceStr.Substring(maxLength, 1);

                    // If the cut at maxLength lands on or just before a space, the full width is
                    // taken. For example, "the quick brown fox" with width 10 has a space at index
                    // 9, so it gives "the quick" and then "brown fox".
                    if (characterBeforeMaxLength == " " || characterAfterMaxLength == " ")
                    {
                        characterCount = maxLength;
                    }
                    else
                    {
                        // Otherwise the line breaks at the last space within the first maxLength
                        // characters. If there is none, the word is cut hard at maxLength.
                        characterCount = sourceStr.Substring(0, maxLength).LastIndexOf(" ");
                        if (characterCount == -1)
                        {
                            characterCount = maxLength;
                        }
                    }
                }

                lines.Add(sourceStr.Substring(0, characterCount).TrimEnd());
                // TrimStart drops the spaces at the break so that the next line starts with a
                // word.
                sourceStr = sourceStr.Substring(characterCount).TrimStart();
            }

            return lines.ToArray();
        }
    }

}

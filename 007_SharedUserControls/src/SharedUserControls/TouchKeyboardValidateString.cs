/*
 * A WPF validation rule for text typed on the touch keyboard, using TouchKeyboard's shared length
 * limit and pattern. A null, non-string or empty value passes. Text longer than a positive
 * MaxFieldLength fails with a length message. Otherwise the text passes only if it matches
 * FieldValidationRegExp.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace SharedUserControls
{
    public class TouchKeyboardValidateString : ValidationRule
    {
        public override ValidationResult Validate(Object value, CultureInfo cultureInfo)
        {
            string input = value as string;
            // The fallthrough for null, non-string or empty input returns a passing result; its
            // message is carried but IsValid is true.
            if (input != null && input.Length > 0)
            {
                // A MaxFieldLength of 0 or less turns the length check off. With a limit of 10,
                // eleven characters fail here before the pattern is tried.
                if ((TouchKeyboard.MaxFieldLength > 0) && (input.Length > TouchKeyboard.MaxFieldLength))
                {
                    string errorMessage = string.Format( "Too long (maximum {0} chars)", TouchKeyboard.MaxFieldLength);
                    return new ValidationResult(false, errorMessage);
                }
                else if ((input.Length < 1) || Regex.IsMatch(input, TouchKeyboard.FieldValidationRegExp))
                {
                    return new ValidationResult(true, null);
                }
                else
                {
                    string error = "Invalid name";
                    return new ValidationResult(false, error);
                }
            }

            return new ValidationResult(true, "str not set");
        }
    }
}

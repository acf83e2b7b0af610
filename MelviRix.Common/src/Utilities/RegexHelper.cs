/*
 * Checks and masks user input with regular expressions: email format, six-digit PINs, digit-only
 * or numeric text and symbol-only text, plus masking of emails and phone numbers.
 */
using System;
using System.Text.RegularExpressions;

namespace MelviRix.Common.Utilities
{
    public class RegexHelper
    {
        /// <summary>
        /// A null email makes IsMatch throw, and the catch turns that into false.
        /// </summary>
        public bool isValidEmail(string email)
        {
            try
            {
                Regex regex = new Regex(@"^[a-zA-Z0-9]+((([._-][^\/<>()[\].,;:\s@""\\]+)*)|("".+""\\/))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z0-9](?:[a-zA-Z0-9]|-(?!-))*\.)+[a-zA-Z]{2,}))$");
                bool match = regex.IsMatch(email);
                return regex.IsMatch(email);
            }
            catch (Exception ex)
            {
                if (ex.ToString() != "")
                {
                    //no action needed
                }
                return false;
            }
        }
        public string EmailMask(string Email)
        {
            string matched = Regex.Replace(Email, @"(?<=[\w]{0})[\w-\._\+%]*(?=[\w]{3}@)", email => new String('*', email.Length));
            return matched;
        }
        public string PhoneNumberMask(string PhoneNumber)
        {
            // Everything except the last four word characters is starred, so "0123456789" becomes
            // "******6789".
            string matched = Regex.Replace(PhoneNumber, @"(?<=[\w]{0})[\w-\._\+%]*(?=[\w]{4})", phone => new String('*', phone.Length));
            return matched;
        }
        public bool HasSpecialCharacters(string input)
        {
            // Inside the brackets each symbol, the pipe included, is literal, so only text made
            // wholly of these symbols matches: "#$%" gives true and "a#" gives false. Null or
            // blank input also gives true.
            string format = "^[\\`|\\~|\\!|\\@|\\#|\\$|\\%|\\^|\\&|\\*|\\(|\\)|\\+|\\=|\\[|\\{|\\]|\\}|\\||\\|'|\\<|\\,|\\.|\\>|\\?|\\/|\\\"|\\;|\\:]*$";
            Regex rgx = new Regex(format);

            if (string.IsNullOrWhiteSpace(input) || rgx.IsMatch(input))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Needs digits only and exactly six characters, so "012345" passes and "12345" fails.
        /// </summary>
        public bool isPinNumber(string pin)
        {
            Regex regex = new Regex(@"^[0-9]*$");
            if (regex.IsMatch(pin) && checkLengthPin(pin))
            {
                return true;
            }
            return false;
        }

        bool checkLengthPin(string pin)
        {
            int length = 6;

            if (pin.Length == length)
                return true;

            return false;
        }

        /// <summary>
        /// The star lets an empty string count as a number too.
        /// </summary>
        public bool isNumber(string num)
        {
            Regex regex = new Regex(@"^[0-9]*$");
            if (regex.IsMatch(num))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Text with a space gives false. Otherwise the value must parse and be above zero, so "0",
        /// "-3", null and unparseable text all give false.
        /// </summary>
        public bool IsNumericDouble(string num)
        {
            if (StringExtensionsHelper.ContainsAnyCase(num, ' '))
            {
                return false;
            }

            double retNum;

            double.TryParse(num, out retNum);

            return retNum > 0;
        }

        /// <summary>
        /// Unlike isNumber, the string must be non-empty here, and \d also accepts non-ASCII
        /// decimal digits.
        /// </summary>
        public bool IsNumericInt(string num)
        {
            if (num == null)
            {
                return false;
            }

            if (StringExtensionsHelper.ContainsAnyCase(num, ' '))
            {
                return false;
            }

            return Regex.IsMatch(num, @"^\d+$");
        }
    }
}

/*
 * Input checks that return true or false: SSID length by nationality, email, integer and decimal
 * text, user IDs, and mobile numbers that may start with one plus sign. Pattern checks go to a
 * RegexHelper created once per instance, and ValidateSSID uses a fixed table of SSIDModel rows
 * built on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.Common.Common.Models;
using MelviRix.Common.Utilities;

namespace MelviRix.Common.CommonServices
{
    public class ValidateService : IValidateService
    {
        RegexHelper regexHelper;
        public ValidateService()
        {
            regexHelper = new RegexHelper();
        }
        public bool ValidateSSID(string Nationality, string SSID)
        {
            // logic here for SSID validation
            List<SSIDModel> SSIDSamples = new List<SSIDModel>
            {
                new SSIDModel { Nationality = "Norway", MaxLength = 11 },
                new SSIDModel { Nationality = "Philippines", MaxLength = 10 }
            };

            // Nationality must match exactly, case included. For Philippines a 10-character SSID
            // passes and a 9-character one fails; a nationality not in the table passes any SSID.
            // Only length is checked, not the characters.
            if (SSIDSamples.Any(x => x.Nationality == Nationality))
            {
                int pass = new int();
                pass = SSIDSamples.Where(x => x.Nationality == Nationality).Select(x => x.MaxLength).FirstOrDefault();
                return SSID.Length.Equals(pass);
            }
            else
            {
                return true;
            }

        }

        public bool ValidateEmail(String email)
        {
            if (!regexHelper.isValidEmail(email))
            {
                return false;
            }

            return true;
        }

        public bool ValidateIsNumeric(string number)
        {
            return regexHelper.IsNumericInt(number);
        }

        public bool ValidateIsNumericDouble(string number)
        {
            return regexHelper.IsNumericDouble(number);
        }

        public bool ValidateMobileNumberOrUserID(string mobile)
        {
            bool isNumeric = false;
            if (mobile.ContainsAnyCase('+'))
            {
                // Example: "+12345" has one plus and is longer than 1, so the leading plus is
                // trimmed and "12345" is tested; "++1" has two pluses and "+" alone has length 1,
                // so both are false. A single plus in the middle is not removed by TrimStart and
                // reaches isNumber unchanged.
                int count = mobile.ToCharArray().Count(c => c == '+');
                int val = 1;
                if (count <= val && mobile.Length > val)
                {
                    mobile = mobile.TrimStart('+');
                    isNumeric = regexHelper.isNumber(mobile) ? true : false;
                }
                else
                {
                    isNumeric = false;
                }
            }
            else
            {
                // With no plus, the whole string is tested as a number.
                isNumeric = regexHelper.isNumber(mobile) ? true : false;
            }
            return isNumeric;
        }

        public bool ValidateUserID(String userID)
        {
            if (!regexHelper.isNumber(userID))
            {
                return false;
            }

            return true;
        }
    }
}

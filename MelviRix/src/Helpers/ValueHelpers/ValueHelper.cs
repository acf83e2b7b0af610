using System;
using System.Globalization;
using System.Linq;

namespace MelviRix.Helpers.ValueHelpers
{
    /// <summary>
    /// Checks on entered values: the PIN rules (not consecutive, not repetitive, not the
    /// birthdate) and the password rules (at least 6 characters, 1 digit and 1 special character)
    /// that the screens list to the user, and the Yes/No labels.
    /// </summary>
    public class ValueHelper : IValueHelper
    {
        private const int PasswordMinimumLength = 6;

        private readonly IMessageHelper _messageHelper;

        public ValueHelper(IMessageHelper messageHelper)
        {
            _messageHelper = messageHelper;
        }

        public bool IsStringEmpty(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public bool IsValidPassword(string password)
        {
            if (string.IsNullOrEmpty(password) || password.Length < PasswordMinimumLength)
                return false;

            return password.Any(char.IsDigit) && password.Any(c => !char.IsLetterOrDigit(c));
        }

        public string IsYesOrNo(bool value)
        {
            // VALUE_HELPER_LABEL_001 is "Yes" and VALUE_HELPER_LABEL_002 is "No".
            return _messageHelper.GetMessage(value ? "VALUE_HELPER_LABEL_001" : "VALUE_HELPER_LABEL_002");
        }

        public string IsYesOrNoNullable(bool? value)
        {
            return value.HasValue ? IsYesOrNo(value.Value) : string.Empty;
        }

        public bool IsBoolNullOrDefault(bool? value)
        {
            return !value.HasValue || value.Value == default(bool);
        }

        public bool IsNullOrDefault(double? value)
        {
            return !value.HasValue || value.Value == default(double);
        }

        /// <summary>
        /// True when every digit is one more than the one before it (e.g. 123456).
        /// </summary>
        public bool IsNumberConsecutive(string number)
        {
            if (string.IsNullOrEmpty(number) || !number.All(char.IsDigit))
                return false;

            for (int i = 1; i < number.Length; i++)
            {
                if (number[i] - number[i - 1] != 1)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True when every digit is the same (e.g. 111111).
        /// </summary>
        public bool IsNumberConsecutiveSame(string number)
        {
            if (string.IsNullOrEmpty(number))
                return false;

            return number.All(c => c == number[0]);
        }

        /// <summary>
        /// True when the PIN is the birthdate written as ddmmyy or mmddyy.
        /// </summary>
        public bool IsPinNumberUserBirthDate(string pin, DateTime? birthDate)
        {
            if (string.IsNullOrEmpty(pin) || !birthDate.HasValue)
                return false;

            var date = birthDate.Value;
            return pin == date.ToString("ddMMyy", CultureInfo.InvariantCulture) || pin == date.ToString("MMddyy", CultureInfo.InvariantCulture);
        }
    }
}

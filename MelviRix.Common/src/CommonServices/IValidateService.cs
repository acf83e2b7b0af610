/*
 * Declares validators returning bool for email, user IDs, mobile numbers, numeric text, and an
 * SSID checked against a nationality.
 */
namespace MelviRix.Common.CommonServices
{
    public interface IValidateService
    {
        bool ValidateEmail(string email);
        bool ValidateUserID(string userID);
        bool ValidateMobileNumberOrUserID(string mobile);
        bool ValidateIsNumericDouble(string number);
        bool ValidateIsNumeric(string number);
        bool ValidateSSID(string Nationality, string SSID);
    }
}

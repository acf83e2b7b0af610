/*
 * Contract for small value checks on strings, passwords, nullable booleans and doubles, yes/no
 * text, and number patterns, including comparing a PIN against a nullable birth date.
 */
using System;

namespace MelviRix.Helpers.ValueHelpers
{
    public interface IValueHelper
    {
        bool IsStringEmpty(string value);
        bool IsValidPassword(string password);
        string IsYesOrNo(bool value);
        string IsYesOrNoNullable(bool? value);
        bool IsBoolNullOrDefault(bool? value);
        bool IsNullOrDefault(double? value);
        bool IsNumberConsecutive(string number);
        bool IsNumberConsecutiveSame(string number);
        bool IsPinNumberUserBirthDate(string pin, DateTime? birthDate);
    }
}

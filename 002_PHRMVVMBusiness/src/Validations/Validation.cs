/*
 * Defines validation rules for form input, each implementing IValidationRule<T> with Check, which
 * returns true when the value is acceptable, a ValidationMessage set from localized resources in
 * the constructor, and UpdateMessage. Most rules let null or empty input pass; the ones that
 * reject empty text are IsEmptyValidationRule, IsMobileRule, IsContainOneLetter and
 * IsMinLengthNumberRule with a positive length, while IsNullValidationRule rejects a null business
 * unit. IsConfirmPassword and IsMobileWithCodeRule read properties that must be set before Check
 * runs. Only IsEmptyValidationRule and IsMobileRule let UpdateMessage replace the message.
 */
using PHR_MVVM.Business.Models;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace PHR_MVVM.Business.Validations
{
    public class ContainsEmojis : IValidationRule<string>
    {
        string validationMessage;
        public ContainsEmojis()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.SpecialCharErrorMessage;
        }
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// Null or empty passes. \p{Cs} matches UTF-16 surrogate code units, which encode every
        /// character outside the Basic Multilingual Plane; most emoji live there, but so do other
        /// supplementary characters, while symbols inside the plane such as U+263A are not matched.
        /// </summary>
        public bool Check(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            // Define a regex pattern to match emoji characters
            string emojiPattern = @"\p{Cs}";

            // Check if the value contains any emoji characters
            bool containsEmojis = Regex.IsMatch(value, emojiPattern);

            // Return the result of the emoji check
            return !containsEmojis;
        }

        public void UpdateMessage(string msg)
        {
            return;
        }
    }
    public class ContainsNumbers : IValidationRule<string>
    {
        string validationMessage;
        public ContainsNumbers()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.NumberErrorMsg;
        }
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// Null or empty passes. char.IsDigit accepts any Unicode decimal digit, so an Arabic-Indic
        /// '٣' fails the check just as '3' does.
        /// </summary>
        public bool Check(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            // Check if any character in the input value is a number.
            bool containsNumbers = value.Any(c => char.IsDigit(c));

            // Return the result of the check for numbers
            return !containsNumbers;
        }

        public void UpdateMessage(string msg)
        {
        }
    }

    public class IsConfirmPassword : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }
        public string Password { get; set; }
        /// <summary>
        /// Password must be assigned first. Comparison is ordinal and case-sensitive: with Password
        /// "Abc!1", "abc!1" fails; if both are null the check passes.
        /// </summary>
        public bool Check(string value)
        {
            return value == Password;
        }

        public void UpdateMessage(string msg)
        {
        }

        public IsConfirmPassword()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.ConfirmPassword;
        }
    }

    public class IsContainOneLetter : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// Passes when either full set is present: an ASCII digit, a listed special character and a
        /// Latin letter, or an Arabic letter, a listed special character and an Arabic-Indic digit.
        /// "abc1!" passes, "abc1" fails for lack of a special character, and "abc١!" fails since
        /// neither set is complete. Null passes, but an empty string fails.
        /// </summary>
        public bool Check(string value)
        {
            Regex r = new Regex("[0-9]+");
            Regex alphaUpper = new Regex("[A-Z]+");
            Regex alphaLower = new Regex("[a-z]+");
            // Space, apostrophe, double quote, backslash, backtick and tilde are outside this set,
            // so "abc1~" does not meet the special-character test.
            Regex specialChr = new Regex(@"[!@#$%^&*()_+=\[{\]};:<>|./?,-]");
            Regex arabicChar = new Regex("[ء-ي]+"); // Arabic letters
            Regex numberArabitChar = new Regex("[٠-٩]+"); // number arabit letters

            if (value != null)
            {
                bool results = r.IsMatch(value.ToString())
                && specialChr.IsMatch(value.ToString())
                && (alphaLower.IsMatch(value.ToString()) || alphaUpper.IsMatch(value.ToString()));

                bool results2 = arabicChar.IsMatch(value) && specialChr.IsMatch(value) && numberArabitChar.IsMatch(value);
                return results || results2;
            }
            else { return true; }
        }

        public void UpdateMessage(string msg)
        {
        }

        public IsContainOneLetter()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.PasswordRequired;
        }
    }
    public class IsContainSpecialCharRule : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// Passes only when no character from the set appears: "John Smith" passes because space is
        /// not in the set, "O'Neil" fails on the apostrophe. Double quote and backslash are outside
        /// the set too.
        /// </summary>
        public bool Check(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }
            Regex specialChr = new Regex(@"^(?=.*[!#$%&'()*+,-./:;<=>?@[\]^_`{|}~]).*$");
            return !specialChr.IsMatch(value);

        }

        public void UpdateMessage(string msg)
        {
        }

        public IsContainSpecialCharRule()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.SpecialCharErrorMessage;
        }
    }

    public class IsEmailRule : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// Null or empty passes. The Arabic block test runs first because \w in .NET also matches
        /// Arabic letters, which would otherwise get through the address pattern below.
        /// </summary>
        public bool Check(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                //if email contains arabic characters
                Regex arabicChar = new Regex(@"[\u0600-\u06FF]|[\u0750-\u077F]|[\uFB50-\uFC3F]|[\uFE70-\uFEFC]");
                if (arabicChar.IsMatch(value.ToString()))
                {
                    return false;
                }




                Regex r = new Regex(@"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$");
                return r.IsMatch(value.ToString());
            }
            return true;

        }

        public void UpdateMessage(string msg)
        {
        }

        public IsEmailRule()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.EmailRequired + ", example@ex.com";
        }
    }

    public class IsEmptyValidationRule : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// Fails on null, empty and whitespace-only text such as "   "; anything with a visible
        /// character passes.
        /// </summary>
        public bool Check(string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        public void UpdateMessage(string msg)
        {
            ValidationMessage = msg;
        }

        public IsEmptyValidationRule()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.Required;
        }
    }

    public class IsMaxLength150CharRule : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// Null passes; 150 characters pass and 151 fail.
        /// </summary>
        public bool Check(string value)
        {
            if (value == null || value.Length <= 150)
            {
                return true;
            }
            return false;
        }

        public void UpdateMessage(string msg)
        {
        }

        public IsMaxLength150CharRule()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.InstructionsMaxCharacterError;
        }
    }
    public class IsMaxLength15NumberRule : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// Counts characters of any kind, not digits. For null, value?.Length is null and the
        /// lifted comparison is false, so null passes; 16 characters fail.
        /// </summary>
        public bool Check(string value)
        {
            if (value?.Length > 15)
            {
                return false;
            }
            return true;
        }

        public void UpdateMessage(string msg)
        {
        }

        public IsMaxLength15NumberRule()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.MaxNumberError15;
        }
    }
    public class IsMaxLength30CharRule : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// Null passes; 30 characters pass and 31 fail.
        /// </summary>
        public bool Check(string value)
        {
            if (value != null)
            {

                if (value.Length <= 30)
                {
                    return true;
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        public void UpdateMessage(string msg)
        {
        }

        public IsMaxLength30CharRule()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.PasswordRequired;
        }
    }

    public class IsMaxLength50CharRule : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// Null passes; 50 characters pass and 51 fail.
        /// </summary>
        public bool Check(string value)
        {
            if (value == null || value.Length <= 50)
            {
                return true;
            }
            return false;
        }

        public void UpdateMessage(string msg)
        {
        }

        public IsMaxLength50CharRule()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.MedicationMaxCharacterError;
        }
    }
    public class IsMaxLengthNumberRule : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        int Length { get; set; }
        /// <summary>
        /// Null or empty passes. With Length 10, "1234567890" passes and "12345678901" fails; with
        /// Length 0 any non-empty value fails.
        /// </summary>
        public bool Check(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            if (value.Length <= Length)
            {
                return true;
            }
            return false;
        }

        public void UpdateMessage(string msg)
        {
        }

        public IsMaxLengthNumberRule(int length)
        {
            Length = length;
            ValidationMessage = string.Format(CustomActions.Common.Translation.Resx.Resource.MaxLength, length);
        }
    }

    public class IsMinLengthNumberRule : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        int Length { get; set; }
        /// <summary>
        /// Null passes, but an empty string does not when Length is above zero: with Length 8, ""
        /// fails, "1234567" fails and "12345678" passes.
        /// </summary>
        public bool Check(string value)
        {
            if (value != null)
            {
                if (value.Length >= Length)
                {
                    return true;
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        public void UpdateMessage(string msg)
        {
        }

        public IsMinLengthNumberRule(int length)
        {
            Length = length;
            ValidationMessage = string.Format(CustomActions.Common.Translation.Resx.Resource.MinLength, length);
        }
    }

    public class IsMobileRule : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// Null or empty fails, so this rule also requires a value. Otherwise only ASCII digits are
        /// allowed: "0501234567" passes, "+966501" fails on the plus sign. Length is not checked.
        /// </summary>
        public bool Check(string value)
        {
            Regex r = new Regex(@"^([0-9]*)$");
            if (value == null || string.IsNullOrEmpty(value))
            {
                return false;
            }
            else
            {
                return r.IsMatch(value);
            }

        }

        public void UpdateMessage(string msg)
        {
            ValidationMessage = msg;
        }

        public IsMobileRule()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.MobileRequired;
        }
    }

    public class IsMobileWithCodeRule : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// _countryCode must be set before Check; each Check call overwrites _mobile with the value
        /// being tested.
        /// </summary>
        public string _countryCode { get; set; }
        public string _mobile { get; set; }

        public bool Check(string value)
        {
            _mobile = value;
            // The code is compared exactly, so only "+020" or "+2" take this branch; a code such
            // as "+20" skips both branches and passes.
            if (_countryCode == "+020" || _countryCode == "+2")
            {
                if (!string.IsNullOrEmpty(_mobile))
                {
                    // Without a leading 0 the number must be 1 plus nine digits (10 in all); with
                    // a leading 0 it must be 01 plus nine digits (11). "1012345678" and
                    // "01012345678" pass, "0101234567" fails.
                    Regex r = new Regex(@"^(1)[0-9]{9}$");
                    if (_mobile[0] == '0')
                    {
                        r = new Regex(@"^(01)[0-9]{9}$");
                    }

                    if (!r.IsMatch(_mobile))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            //KSA
            else if (_countryCode == "+966")
            {
                if (!string.IsNullOrEmpty(_mobile))
                {
                    // Rejects numbers not starting with 05 or 5, those starting with 052 or 52,
                    // 05-numbers outside 10 to 14 characters and 5-numbers outside 9 to 13.
                    // "0512345678" passes, "0521234567" fails, "51234567" fails at 8 characters.
                    // Characters are not checked for being digits here.
                    if ((!_mobile.ToString().StartsWith("05") && !_mobile.ToString().StartsWith("5"))
                   || _mobile.ToString().StartsWith("052") || _mobile.ToString().StartsWith("52")
                   || (_mobile.ToString().StartsWith("05") && (_mobile.ToString().Length < 10 || _mobile.ToString().Length > 14))
                   || (_mobile.ToString().StartsWith("5") && (_mobile.ToString().Length < 9 || _mobile.ToString().Length > 13)))
                    {
                        return false;
                    }
                    return true;
                }
            }
            // An empty mobile under either code, or any other country code, passes.
            return true;
        }

        public void UpdateMessage(string msg)
        {
        }

        public IsMobileWithCodeRule()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.ErrorNumbersOnly;
        }
    }

    public class IsNationalIDRule : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// Null and empty pass. Allows ASCII letters, digits, underscore, whitespace and hyphen:
        /// "AB-123 45" passes, "123/45" fails.
        /// </summary>
        public bool Check(string value)
        {
            Regex r = new Regex(@"^([0-9a-zA-Z_\s\-]*)$");
            return value == null || r.IsMatch(value.ToString());
        }

        public void UpdateMessage(string msg)
        {
        }

        public IsNationalIDRule()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.ErrorOccupationformat;
        }
    }
    public class IsNullValidationRule : IValidationRule<BusinessUnitModel>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// Passes for any non-null BusinessUnitModel whatever its fields hold; only null fails.
        /// </summary>
        public bool Check(BusinessUnitModel value)
        {
            return value != null;
        }

        public void UpdateMessage(string msg)
        {
        }

        public IsNullValidationRule()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.Required;
        }
    }

    public class IsValidPasswordRule : IValidationRule<string>
    {
        string validationMessage;
        public string ValidationMessage
        {
            get { return validationMessage; }
            private set { validationMessage = value; }
        }

        /// <summary>
        /// Null or empty passes. Otherwise at least one character from the set must appear: "abc!"
        /// passes, "abc1" fails. Same pattern as IsContainSpecialCharRule with the opposite
        /// outcome.
        /// </summary>
        public bool Check(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            Regex specialChr = new Regex(@"^(?=.*[!#$%&'()*+,-./:;<=>?@[\]^_`{|}~]).*$");
            return specialChr.IsMatch(value.ToString());
        }

        public void UpdateMessage(string msg)
        {
        }

        public IsValidPasswordRule()
        {
            ValidationMessage = CustomActions.Common.Translation.Resx.Resource.PasswordRequired;
        }
    }
}

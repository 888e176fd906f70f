/*
 * Static extension helpers that turn term keys into display text through I2's LocalizationManager,
 * falling back to the key itself when no translation exists. Most public methods build a format
 * term and fill positional {0} or named {NAME} placeholders, with parameters either looked up as
 * terms themselves or inserted as given. Numbers are formatted with invariant culture before
 * insertion, so separators come from the format term rather than the device locale. Female
 * variants are tried first when requested.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System.Globalization;

namespace I2.Loc
{
    /// <summary>
    /// Localisation helpers on top of I2: terms with parameters, money, percentages, dates and measurements.
    /// </summary>
    public static class LocUtils
    {
        /// <summary>
        /// Appended to a term key to look up its female variant, e.g. Key becomes Key_Female.
        /// </summary>
        const string FEMALE_SUFFIX = "_Female";

        /// <summary>
        /// English names used only as parts of term keys, not as displayed text.
        /// </summary>
        static readonly string[] g_MonthNames = { "January", "February", "March", "April", "May", "June",
                                                  "July", "August", "September", "October", "November", "December" };

        /// <summary>
        /// Empty or null input returns empty; otherwise the female key is tried first, then the
        /// plain key, and a missing translation returns the key unchanged.
        /// </summary>
        public static string GetTranslationWithDefault(this string term, bool isFemale = false)
        {
            if (string.IsNullOrEmpty(term))
            {
                return string.Empty;
            }

            // term is passed by ref, so HasFemaleVersion can change the key used both for the
            // female lookup and for the fallback below.
            if (isFemale && FemaleLines.HasFemaleVersion(ref term))
            {
                string femaleTranslation = LocalizationManager.GetTermTranslation(term + FEMALE_SUFFIX);
                if (femaleTranslation != null)
                {
                    return femaleTranslation;
                }
            }

            string translation = LocalizationManager.GetTermTranslation(term);
            return translation ?? term;
        }

        public static void SetTranslatedStringOnUI(this TextMeshProUGUI ui, string termOrText, bool alreadyTranslated = false, bool gender = false, bool forceCentralAlignment = true)
        {
            if (ui != null)
            {
                // Callers pass term keys as well as finished text with alreadyTranslated set, so a known term is
                // always translated and any other text shows as it is
                ui.text = GetTranslationWithDefault(termOrText, gender);
            }
        }

        /// <summary>
        /// The overloads differ only in translate: this one looks each parameter up as a term, the
        /// Untranslated ones insert it as given.
        /// </summary>
        public static string GetTermTranslationWithParameters(string term, List<string> parameters, bool isFemale = false)
        {
            return FillParameters(GetTranslationWithDefault(term, isFemale), parameters, true);
        }

        public static string GetTermTranslationWithUntranslatedParameters(string term, List<string> parameters, bool isFemale = false)
        {
            return FillParameters(GetTranslationWithDefault(term, isFemale), parameters, false);
        }

        public static string GetTermTranslationWithParameters(string term, List<Pair<string, string>> namedParameters, bool isFemale = false)
        {
            return FillNamedParameters(GetTranslationWithDefault(term, isFemale), namedParameters, true);
        }

        public static string GetTermTranslationWithUntranslatedParameters(string term, List<Pair<string, string>> namedParameters, bool isFemale = false)
        {
            return FillNamedParameters(GetTranslationWithDefault(term, isFemale), namedParameters, false);
        }

        static string FillParameters(string text, List<string> parameters, bool translate)
        {
            if (parameters != null)
            {
                for (int i = 0; i < parameters.Count; ++i)
                {
                    // Parameters replace {0}, {1} and so on by their index; a null untranslated
                    // parameter becomes empty text.
                    string value = translate ? GetTranslationWithDefault(parameters[i]) : (parameters[i] ?? string.Empty);
                    text = text.Replace("{" + i + "}", value);
                }
            }
            return text;
        }

        static string FillNamedParameters(string text, List<Pair<string, string>> namedParameters, bool translate)
        {
            if (namedParameters != null)
            {
                for (int i = 0; i < namedParameters.Count; ++i)
                {
                    Pair<string, string> param = namedParameters[i];
                    string value = translate ? GetTranslationWithDefault(param.Second) : (param.Second ?? string.Empty);
                    // Keys already in braces are replaced literally; a bare key NAME replaces both
                    // {[NAME]} and {NAME}.
                    if (param.First.StartsWith("{"))
                    {
                        text = text.Replace(param.First, value);
                    }
                    else
                    {
                        text = text.Replace("{[" + param.First + "]}", value).Replace("{" + param.First + "}", value);
                    }
                }
            }
            return text;
        }

        static string GetNumberString(int value)
        {
            // N0 with invariant culture gives a thousands comma and no decimals, e.g. 12345
            // becomes 12,345.
            return value.ToString("N0", CultureInfo.InvariantCulture);
        }

        public static string GetCostString(this int amount)
        {
            // The absolute value is formatted and the minus goes before the whole currency text,
            // so -1500 gives a minus followed by the format filled with 1,500.
            string money = GetTermTranslationWithUntranslatedParameters("CurrencyFormat", new List<string> { GetNumberString(System.Math.Abs(amount)) });
            return (amount < 0) ? "-" + money : money;
        }

        public static string GetNCurrencySymbols(int n)
        {
            string symbol = GetTranslationWithDefault("CurrencySymbol");
            string symbols = string.Empty;
            // n of zero or less returns empty text; n of 3 repeats the symbol three times.
            for (int i = 0; i < n; ++i)
            {
                symbols += symbol;
            }
            return symbols;
        }

        public static string GetPercentageString(int percent)
        {
            return GetTermTranslationWithUntranslatedParameters("Percentage", new List<string> { percent.ToString(CultureInfo.InvariantCulture) });
        }

        public static string GetPercentageStringFromZeroToOne(float v)
        {
            // Scales 0..1 to a whole percent, e.g. 0.456 gives 46.
            return GetPercentageString(Mathf.RoundToInt(v * 100.0f));
        }

        public static string GetPercentageStringToOneDPFromZeroToOne(float v)
        {
            // Keeps one decimal, e.g. 0.4567 gives 45.7.
            return GetTermTranslationWithUntranslatedParameters("Percentage", new List<string> { (v * 100.0f).ToString("0.0", CultureInfo.InvariantCulture) });
        }

        public static string GetSignedPercentageStringFromZeroToOne(float v)
        {
            int percent = Mathf.RoundToInt(v * 100.0f);
            // Only positive values get a plus; negative ones already carry a minus from ToString,
            // and 0 has no sign.
            return (percent > 0 ? "+" : string.Empty) + GetPercentageString(percent);
        }

        public static string ConvertMonthsToMonthsAndYears(int months)
        {
            // Whole years and leftover months, e.g. 14 gives 1 and 2: OneYear followed by the
            // months format with 2; 12 gives only the years text, and 0 gives the months format
            // with 0.
            int years = months / 12;
            int remainingMonths = months % 12;

            string yearsString = (years == 1) ? GetTranslationWithDefault("OneYear")
                : GetTermTranslationWithUntranslatedParameters("YearsFormat", new List<string> { years.ToString() });
            string monthsString = (remainingMonths == 1) ? GetTranslationWithDefault("OneMonth")
                : GetTermTranslationWithUntranslatedParameters("MonthsFormat", new List<string> { remainingMonths.ToString() });

            if (years == 0)
            {
                return monthsString;
            }
            if (remainingMonths == 0)
            {
                return yearsString;
            }
            return yearsString + " " + monthsString;
        }

        // monthIndex runs from 1 (January) to 12 (December)
        public static string GetMonthString(int monthIndex, bool shortForm = false)
        {
            // The index wraps into 0..11, so 13 gives January and 0 gives December before the
            // Months/ or MonthsShort/ prefix is added.
            string month = g_MonthNames[((monthIndex - 1) % 12 + 12) % 12];
            return GetTranslationWithDefault((shortForm ? "MonthsShort/" : "Months/") + month);
        }

        public static string GetHeightInFeetAndInches(int totalInches)
        {
            // Splits inches into feet and remainder, e.g. 70 gives 5 and 10.
            return GetTermTranslationWithUntranslatedParameters("FeetAndInchesFormat", new List<string> { (totalInches / 12).ToString(), (totalInches % 12).ToString() });
        }

        public static string GetLocationString(this string location)
        {
            if (string.IsNullOrEmpty(location))
            {
                return string.Empty;
            }
            // Location names are looked up under the Locations/ prefix and fall back to the raw
            // name.
            string translation = LocalizationManager.GetTermTranslation("Locations/" + location);
            return translation ?? location;
        }

        public static string GetFighterRecord(this Fighter fighter)
        {
            if (fighter == null)
            {
                return string.Empty;	// an unknown (local league) opponent
            }
            FightRecord record = fighter.Record;
            // Fills wins, losses and draws in that order; no contests are not included.
            return GetTermTranslationWithUntranslatedParameters("FighterRecordFormat",
                new List<string> { record.Wins.ToString(), record.Losses.ToString(), record.Draws.ToString() });
        }
    }
}

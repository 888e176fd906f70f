// Stands in for I2.Loc.LocalizationManager: English only, terms read from Resources/I2/English.txt
// (one `Term=Text` per line, `#` starts a comment line, `\n` in a text is a line break).
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, string> g_Terms;

        public static string CurrentLanguage
        {
            get { return "English"; }
            set { }
        }

        public static string CurrentLanguageCode
        {
            get { return "en"; }
        }

        static Dictionary<string, string> Terms
        {
            get
            {
                if (g_Terms == null)
                {
                    g_Terms = new Dictionary<string, string>();
                    TextAsset file = Resources.Load("I2/English") as TextAsset;
                    if (file != null)
                    {
                        foreach (string rawLine in file.text.Split('\n'))
                        {
                            string line = rawLine.TrimEnd('\r');
                            int eq = line.IndexOf('=');
                            if (line.TrimStart().StartsWith("#") || eq <= 0)
                            {
                                continue;
                            }
                            g_Terms[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
                        }
                    }
                }
                return g_Terms;
            }
        }

        // The English text of a term, or null when the term file does not have it.
        public static string GetTermTranslation(string term)
        {
            if (string.IsNullOrEmpty(term))
            {
                return null;
            }
            return Terms.TryGetValue(term, out string text) ? text : null;
        }

        public static string GetTranslation(string term)
        {
            return GetTermTranslation(term);
        }

        public static bool HasTerm(string term)
        {
            return term != null && Terms.ContainsKey(term);
        }

        internal static void ResetState()
        {
            g_Terms = null;
        }
    }
}

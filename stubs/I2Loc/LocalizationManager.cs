// Stand-in for I2 Localization (I2.Loc.LocalizationManager): keeps the current language and a small term table.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        // term -> (language -> text)
        private static readonly Dictionary<string, Dictionary<string, string>> _terms = new Dictionary<string, Dictionary<string, string>>();
        private static string _currentLanguage = "English (United States)";

        /// <summary>Setting it stores the choice under PlayerPrefs "I2 Language", as the library does.</summary>
        public static string CurrentLanguage
        {
            get { return _currentLanguage; }
            set
            {
                _currentLanguage = value;
                PlayerPrefs.SetString("I2 Language", value);
            }
        }

        /// <summary>Stand-in only: adds or replaces the text of a term in one language.</summary>
        public static void AddTerm(string term, string language, string text)
        {
            Dictionary<string, string> texts;
            if (!_terms.TryGetValue(term, out texts))
            {
                texts = new Dictionary<string, string>();
                _terms[term] = texts;
            }
            texts[language] = text;
        }

        /// <summary>Text of the term in the current language; an unknown term or language gives the term itself.</summary>
        public static string GetTranslation(string term)
        {
            Dictionary<string, string> texts;
            string text;
            if (term != null && _terms.TryGetValue(term, out texts) && texts.TryGetValue(_currentLanguage, out text))
                return text;
            return term;
        }
    }
}

// Stand-in for I2 Localization (I2.Loc.LocalizationManager): keeps the current language (in PlayerPrefs "I2 Language",
// as the library does) and looks terms up in the term table that Resources/I2Languages holds (see TermTable).
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static TermTable _table;
        private static string _currentLanguage;

        private static TermTable Table
        {
            get
            {
                if (_table == null) _table = Resources.Load<TermTable>("I2Languages") ?? new TermTable();
                return _table;
            }
        }

        /// <summary>The saved choice, else the table's first language. Setting it stores the choice.</summary>
        public static string CurrentLanguage
        {
            get
            {
                if (_currentLanguage == null)
                    _currentLanguage = PlayerPrefs.GetString("I2 Language", Table.Languages.Length > 0 ? Table.Languages[0] : "");
                return _currentLanguage;
            }
            set
            {
                _currentLanguage = value;
                PlayerPrefs.SetString("I2 Language", value);
            }
        }

        /// <summary>Text of the term in the current language; an unknown term or language gives the term itself.</summary>
        public static string GetTranslation(string term)
        {
            return Table.Find(term, CurrentLanguage) ?? term;
        }
    }
}

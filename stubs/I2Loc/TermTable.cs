// Stand-in for I2 Localization's language source: a table of terms, one text per language, loaded from
// Resources/I2Languages.json ({"type":"I2.Loc.TermTable","fields":{"Languages":[...],"Terms":[{"Term":"..","Texts":[..]}]}},
// Texts in the order of Languages).
using System;
using UnityEngine;

namespace I2.Loc
{
    public class TermTable : ScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public string Term;
            public string[] Texts;
        }

        public string[] Languages = new string[0];
        public Entry[] Terms = new Entry[0];

        /// <summary>The term's text in the language, or null when either is not in the table.</summary>
        public string Find(string term, string language)
        {
            int index = Array.IndexOf(Languages, language);
            if (term == null || index < 0) return null;
            foreach (var entry in Terms)
                if (entry.Term == term && entry.Texts != null && index < entry.Texts.Length) return entry.Texts[index];
            return null;
        }
    }
}

// Stand-in helper (no Unity counterpart): the name-to-value table behind Animator parameters and Material properties, kept as a list so Instantiate gives the copy its own table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    internal class ValueTable
    {
        [Serializable]
        private class Entry
        {
            public string name;
            public object value;
        }

        private List<Entry> _entries = new List<Entry>();

        public T Get<T>(string name, T fallback)
        {
            var e = _entries.Find(x => x.name == name);
            return e != null && e.value is T ? (T)e.value : fallback;
        }

        public void Set(string name, object value)
        {
            var e = _entries.Find(x => x.name == name);
            if (e == null) _entries.Add(new Entry { name = name, value = value });
            else e.value = value;
        }

        public void CopyFrom(ValueTable other)
        {
            foreach (var e in other._entries) Set(e.name, e.value);
        }
    }
}

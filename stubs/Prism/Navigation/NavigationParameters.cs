// Stand-in for Prism.Navigation.NavigationParameters, NavigationMode and KnownNavigationParameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Navigation
{
    /// <summary>The values handed from one page to the next, by key, in the order they were added.</summary>
    public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public NavigationParameters()
        {
        }

        /// <summary>Reads a query such as "x=1&amp;y=two" (with or without a leading '?'); values stay strings.</summary>
        public NavigationParameters(string query)
        {
            if (string.IsNullOrEmpty(query)) return;
            foreach (var pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var at = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(at < 0 ? pair : pair.Substring(0, at));
                var value = at < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(at + 1).Replace('+', ' '));
                Add(key, value);
            }
        }

        /// <summary>The value under the key, or null when there is none.</summary>
        public object this[string key]
        {
            get
            {
                foreach (var entry in _entries)
                    if (entry.Key == key) return entry.Value;
                return null;
            }
        }

        public void Add(string key, object value)
        {
            _entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        internal void Set(string key, object value)
        {
            _entries.RemoveAll(e => e.Key == key);
            Add(key, value);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum NavigationMode
    {
        Back,
        New,
    }

    public static class KnownNavigationParameters
    {
        /// <summary>The key under which every navigation hands over its NavigationMode.</summary>
        public const string NavigationMode = "__NavigationMode";
    }
}

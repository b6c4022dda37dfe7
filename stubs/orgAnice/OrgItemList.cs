// Stand-in for the orgAnice host (not rebuilt): the collections of fields, properties and licences.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace orgAnice
{
    /// <summary>
    /// Named items, found by position or by name (case-insensitive) as orgAnice's collections are.
    /// </summary>
    public class OrgItemList<T> : IEnumerable
    {
        private readonly List<KeyValuePair<string, T>> _items = new List<KeyValuePair<string, T>>();

        public int Count
        {
            get { return _items.Count; }
        }

        public T this[object index]
        {
            get
            {
                int position = Find(index);
                if (position < 0)
                {
                    throw new COMException("Das Element '" + index + "' ist nicht vorhanden.");
                }
                return _items[position].Value;
            }
        }

        public void Add(string name, T item)
        {
            _items.Add(new KeyValuePair<string, T>(name, item));
        }

        public bool IsItem(object index)
        {
            return Find(index) >= 0;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.Select(item => item.Value).GetEnumerator();
        }

        private int Find(object index)
        {
            if (index is int)
            {
                int position = (int)index;
                return position < _items.Count ? position : -1;
            }
            return _items.FindIndex(item => string.Equals(item.Key, Convert.ToString(index), StringComparison.OrdinalIgnoreCase));
        }
    }
}

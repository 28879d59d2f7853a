/*
 * Extends Dictionary so that adding, replacing, removing and clearing entries raise
 * CollectionChanged, and changes to the entry count also raise PropertyChanged for "Count",
 * letting bound views follow the contents. The mutating members hide the base ones with new rather
 * than overriding them, so the events fire only when calls go through an
 * ObservableDictionary-typed reference; calls made through a Dictionary or IDictionary reference
 * change the data without any notification. The constructors simply forward to the matching
 * Dictionary constructors.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Groundwork.Core
{
    /// <summary>
    /// Represents a dynamic data collection that provides notifications when items get added, removed, updated or when the whole list is refreshed..
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        #region Constructors

        public ObservableDictionary() { }

        public ObservableDictionary(int capacity) : base(capacity) { }

        public ObservableDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }

        public ObservableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary) { }

        public ObservableDictionary(int capacity, IEqualityComparer<TKey> comparer) : base(capacity, comparer) { }

        public ObservableDictionary(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer) : base(dictionary, comparer) { }
        #endregion

        #region Events Handlers

        /// <summary>
        /// Occurs when an item is added, removed, or when the whole list is refreshed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Methods

        /// <summary>
        /// Unlike Dictionary.Add, a duplicate key is ignored without an exception and without
        /// raising any event.
        /// </summary>
        public new void Add(TKey key, TValue value)
        {
            if (!base.ContainsKey(key))
            {
                var keyValuePair = new KeyValuePair<TKey, TValue>(key, value);
                base.Add(key, value);
                // The index is the key's position in the current key enumeration order, taken
                // after insertion, so the first key added to an empty dictionary reports index 0.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, keyValuePair, Keys.ToList().IndexOf(key)));
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            }
        }

        public new bool Remove(TKey key)
        {
            TValue value;
            if (base.TryGetValue(key, out value))
            {
                var keyValuePair = new KeyValuePair<TKey, TValue>(key, this[key]);
                var result = base.Remove(key);
                // Keys is read after the removal, when the key is no longer present, so IndexOf
                // gives -1 here.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, keyValuePair, Keys.ToList().IndexOf(key)));
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                return result;
            }

            return false;
        }

        /// <summary>
        /// Reset and the Count notification are raised even when the dictionary was already empty.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
        }

        #endregion

        #region Indexer

        public new TValue this[TKey key]
        {
            get
            { return base[key]; }
            set
            {
                TValue oldValue;
                // When the key is absent, oldValue stays default; exists then chooses between a
                // Replace event carrying both the old and new pairs, and an Add event followed by
                // a Count notification.
                var exists = base.TryGetValue(key, out oldValue);
                var existingKeyValue = new KeyValuePair<TKey, TValue>(key, oldValue);                
                base[key] = value;
                var newKeyValue = new KeyValuePair<TKey, TValue>(key, value);

                if (exists)
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newKeyValue, existingKeyValue, Keys.ToList().IndexOf(key)));
                else
                {
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newKeyValue, Keys.ToList().IndexOf(key)));
                    OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                }
            }
        }

        #endregion

        #region Event Invocation

        /// <summary>
        /// Invokes the CollectionChanged event with NotifyCollectionChangedEventArgs
        /// </summary>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Handlers run synchronously on the thread that made the change, after the underlying
            // dictionary has already been updated.
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }

        /// <summary>
        /// Invokes the PropertyChanged event with PropertyChangedEventArgs
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using Rentetor.Tools.Extensions;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Rentetor.Tools
{
    /// <summary>
    /// Dictionary visible and serializable in the Unity Inspector.
    /// Due to the inner workings of the Unity serialization system, this base version will not be serializable
    /// and only represents the other data structures you can inherit from.
    /// </summary>
    /// <typeparam name="TKey">The type of the keys</typeparam>
    /// <typeparam name="TValue">The type of the values</typeparam>
    /// <typeparam name="TPair">The serialized type of the pairs, must implement <see cref="IPair{TKey,TValue}"/> just so you can write a proper constructor for them</typeparam>
    [Serializable]
    public abstract partial class SerializedDictionaryBase<TKey, TValue, TPair>
        : Dictionary<TKey, TValue>, ISerializationCallbackReceiver where TPair : IPair<TKey, TValue>
    {
        /// <summary>
        /// Serialized mirror of the dictionary contents; it can be null after deserialization, so
        /// go through Pairs instead of reading it directly.
        /// </summary>
        [SerializeField]
        private List<TPair> _pairs;
        /// <summary>
        /// Never serialized, so it is false after every load.
        /// </summary>
        [NonSerialized]
        private bool _requestPull;
        
        /// <summary>
        /// Create an instance of <typeparamref name="TPair"/> from the given key and value parameters.
        /// This is usually just calling your preferred constructor.
        /// </summary>
        /// <param name="key">The key</param>
        /// <param name="value">The value</param>
        /// <returns>The newly created <typeparamref name="TPair"/></returns>
        protected abstract TPair ConstructPair(TKey key, TValue value);

        /// <summary>
        /// Lazily creates the list so callers never see null; IsInSync reads the field directly and
        /// treats null as an empty list.
        /// </summary>
        internal List<TPair> Pairs
        {
            get
            {
                if (_pairs is null)
                    _pairs = new List<TPair>();
                return _pairs;
            }
        }
        
        #region Constructors
        /// <summary>
        /// Constructs an empty <see cref="SerializedDictionaryBase{TKey,TValue,TPair}"/>
        /// </summary>
        public SerializedDictionaryBase() { }

        /// <summary>
        /// Constructs a copy of the given dictionary, associated with the default equality comparer
        /// </summary>
        /// <param name="dictionary">The source dictionary</param>
        public SerializedDictionaryBase(IDictionary<TKey, TValue> dictionary) : base(dictionary) { }

        /// <summary>
        /// Constructs an empty dictionary with the given comparer
        /// </summary>
        /// <param name="comparer">The equality comparer</param>
        public SerializedDictionaryBase(IEqualityComparer<TKey> comparer) : base(comparer) { }

        /// <summary>
        /// Constructs a dictionary with an initial capacity for the default equality comparer
        /// </summary>
        /// <param name="capacity">The initial capacity</param>
        public SerializedDictionaryBase(int capacity) : base(capacity) { }

        /// <summary>
        /// Constructs a copy of the given dictionary, associated with the given equality comparer
        /// </summary>
        /// <param name="dictionary">The source dictionary</param>
        /// <param name="comparer">The equality comparer</param>
        public SerializedDictionaryBase(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer)
            : base(dictionary, comparer) { }

        /// <summary>
        /// Constructs a dictionary with an initial capacity and the given equality comparer
        /// </summary>
        /// <param name="capacity">The initial capacity</param>
        /// <param name="comparer">The equality comparer</param>
        public SerializedDictionaryBase(int capacity, IEqualityComparer<TKey> comparer) : base(capacity, comparer) { }

        /// <summary>
        /// Constructs a dictionary using the given tuples, and using the given comparer
        /// </summary>
        /// <param name="enumerable">The enumerable of tuples</param>
        /// <param name="comparer">The equality comparer</param>
        public SerializedDictionaryBase(IEnumerable<(TKey, TValue)> enumerable, IEqualityComparer<TKey> comparer)
            : base(comparer)
        {
            // A null or empty source leaves the dictionary empty instead of throwing. A duplicate
            // key throws from Add.
            if (enumerable.IsNullOrEmpty())
                return;
            
            foreach ((TKey k, TValue v) in enumerable)
                Add(k, v);
        }

        /// <summary>
        /// Constructs a dictionary using the given tuples, and the default equality comparer
        /// </summary>
        /// <param name="enumerable">The enumerable of tuples</param>
        public SerializedDictionaryBase(IEnumerable<(TKey, TValue)> enumerable)
        {
            // Same rule as the comparer overload: null or empty input gives an empty dictionary,
            // and duplicate keys throw.
            if (enumerable.IsNullOrEmpty())
                return;
            
            foreach ((TKey k, TValue v) in enumerable)
                Add(k, v);
        }
        #endregion
        
        #region Serialization
        /// <summary>
        /// Method called right after the dictionary is deserialized.
        /// This method checks if the data in the list of pairs and the actual data in the
        /// dictionary is in sync. If not we push the data from the dictionary to the list, then pull it back.
        /// You should not have to call this method yourself although you technically can.
        /// </summary>
        /// <param name="sender">The source of the deserialization event</param>
        public override void OnDeserialization(object sender)
        {
            // The base call restores the dictionary entries first, so the sync check compares
            // against the loaded data.
            base.OnDeserialization(sender);
            
            if (IsInSync())
                return;

            // Push before pull: dictionary entries are written into the list first, so the pull
            // that follows keeps them rather than replacing them with the list alone.
            PushToList();
            PullFromList();
        }
        
        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            if (IsInSync())
                return;

            // A pending pull runs first; if the list is invalid, the push is skipped so the list
            // in the inspector keeps its invalid entries for the user to correct.
            if (_requestPull && !PullFromList())
                return;
            
            _requestPull = false;
            PushToList();
        }


        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            // After Unity writes the list, the list is the source, so only a pull is done here.
            if (IsInSync())
                return;

            PullFromList();
        }

        internal void PushToList()
        {
            string errorMsg = string.Empty;
            InfoMessageType? errorType = InfoMessageType.None;

            var list = Pairs;
            // An invalid list is patched rather than rebuilt: existing keys are overwritten in
            // place and missing ones appended, so invalid entries stay in the list.
            if (!ValidateList(list, ref errorMsg, ref errorType))
            {
                foreach (KeyValuePair<TKey, TValue> kvp in this)
                {
                    if (TryGetIndex(list, kvp.Key, out int index))
                        list[index] = ConstructPair(kvp.Key, kvp.Value);
                    else
                        list.Add(ConstructPair(kvp.Key, kvp.Value));
                }
                
                return;
            }
            
            // A valid list is rebuilt entirely from the dictionary, in dictionary enumeration
            // order.
            list.Clear();
            foreach (KeyValuePair<TKey, TValue> kvp in this)
                list.Add(ConstructPair(kvp.Key, kvp.Value));
        }

        internal bool PullFromList()
        {
            string errorMsg = string.Empty;
            InfoMessageType? errorType = InfoMessageType.None;

            var list = Pairs;
            
            // On an invalid list the error is logged and the usable entries are still loaded; for
            // duplicate keys the later entry wins, e.g. [(a,1),(a,2)] gives a=2.
            if (!ValidateList(list, ref errorMsg, ref errorType))
            {
                Debug.LogError(errorMsg);
                Clear();
                
                foreach (var kvp in list)
                {
                    // Null keys are skipped because the dictionary indexer throws on a null key.
                    if (!(kvp.Key is null))
                        this[kvp.Key] = kvp.Value;
                }
                
                // False tells OnBeforeSerialize not to overwrite the list with a push.
                return false;
            }
            
            Clear();
            foreach (var kvp in list)
                this[kvp.Key] = kvp.Value;

            return true;
        }

        internal bool IsInSync()
        {
            // A null list counts as empty, so a null list and an empty dictionary are in sync.
            int listCount = _pairs?.Count ?? 0;

            if (listCount != Count) 
                return false;

            // Both are empty here, so no entries need checking.
            if (listCount == 0) 
                return true;

            var seen = new HashSet<TKey>(Comparer);
            foreach (var kvp in _pairs)
            {
                // A null key can never be in the dictionary, so its presence means out of sync.
                if (kvp.Key is null)
                    return false;
                
                // Equal counts plus every list key found once with an equal value proves sync; a
                // key that stands twice in the list leaves some dictionary key uncovered.
                if (!seen.Add(kvp.Key) || !TryGetValue(kvp.Key, out var value))
                    return false;

                if (!value.SafeEquals(kvp.Value))
                    return false;
            }

            return true;
        }
        #endregion
    }
}

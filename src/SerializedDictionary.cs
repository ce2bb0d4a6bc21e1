using System;
using System.Collections.Generic;

namespace Rentetor.Tools
{
    /// <summary>
    /// Serializable dictionary with a custom pair type
    /// </summary>
    /// <typeparam name="TKey">The key type</typeparam>
    /// <typeparam name="TValue">The value type</typeparam>
    /// <typeparam name="TPair">The serialized pair type</typeparam>
    [Serializable]
    public class SerializedDictionary<TKey, TValue, TPair> : SerializedDictionaryBase<TKey, TValue, TPair>
        where TPair : Pair<TKey, TValue>, new()
    {
        #region Constructors
        /// <summary>
        /// Constructs an empty <see cref="SerializedDictionary{TKey,TValue,TPair}"/>
        /// </summary>
        public SerializedDictionary() { }

        /// <summary>
        /// Constructs a copy of the given dictionary, associated with the default equality comparer
        /// </summary>
        /// <param name="dictionary">The source dictionary</param>
        public SerializedDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary) { }

        /// <summary>
        /// Constructs an empty dictionary with the given comparer
        /// </summary>
        /// <param name="comparer">The equality comparer</param>
        public SerializedDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }

        /// <summary>
        /// Constructs a dictionary with an initial capacity for the default equality comparer
        /// </summary>
        /// <param name="capacity">The initial capacity</param>
        public SerializedDictionary(int capacity) : base(capacity) { }

        /// <summary>
        /// Constructs a copy of the given dictionary, associated with the given equality comparer
        /// </summary>
        /// <param name="dictionary">The source dictionary</param>
        /// <param name="comparer">The equality comparer</param>
        public SerializedDictionary(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer)
            : base(dictionary, comparer) { }

        /// <summary>
        /// Constructs a dictionary with an initial capacity and the given equality comparer
        /// </summary>
        /// <param name="capacity">The initial capacity</param>
        /// <param name="comparer">The equality comparer</param>
        public SerializedDictionary(int capacity, IEqualityComparer<TKey> comparer) : base(capacity, comparer) { }

        /// <summary>
        /// Constructs a dictionary using the given tuples, and using the given comparer
        /// </summary>
        /// <param name="enumerable">The enumerable of tuples</param>
        /// <param name="comparer">The equality comparer</param>
        public SerializedDictionary(IEnumerable<(TKey, TValue)> enumerable, IEqualityComparer<TKey> comparer) :
            base(enumerable, comparer) { }

        /// <summary>
        /// Constructs a dictionary using the given tuples, and the default equality comparer
        /// </summary>
        /// <param name="enumerable">The enumerable of tuples</param>
        public SerializedDictionary(IEnumerable<(TKey, TValue)> enumerable) : base(enumerable) { }
        #endregion

        /// <inheritdoc/>
        protected override TPair ConstructPair(TKey key, TValue value)
        {
            // The new() constraint allows a default instance whose key and value are then set
            // through the Pair properties.
            return new TPair { Key = key, Value = value };
        }
    }

    /// <summary>
    /// A serializable dictionary where the serialized pair class directly implements <see cref="IPair{TKey,TValue}"/>
    /// and contains the key-value pair. This allows you to inherit from this dictionary and
    /// control the behaviour and looks by directly inheriting from <see cref="Pair{TKey,TValue}"/>
    /// and pass it as the type parameter <typeparamref name="TValue"/>.
    /// </summary>
    /// <typeparam name="TKey">The type of the key</typeparam>
    /// <typeparam name="TValue">The type of the value</typeparam>
    [Serializable]
    public class SerializedDictionary<TKey, TValue> : SerializedDictionaryBase<TKey, TValue, TValue>
        where TValue : IPair<TKey, TValue>
    {
        #region Constructors
        /// <summary>
        /// Constructs an empty <see cref="SerializedDictionary{TKey,TValue}"/>
        /// </summary>
        public SerializedDictionary() { }

        /// <summary>
        /// Constructs a copy of the given dictionary, associated with the default equality comparer
        /// </summary>
        /// <param name="dictionary">The source dictionary</param>
        public SerializedDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary) { }
        /// <summary>
        /// These overloads only forward to the base constructors and follow the same rules as the
        /// documented ones above.
        /// </summary>
        public SerializedDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }
        public SerializedDictionary(int capacity) : base(capacity) { }
        public SerializedDictionary(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer)
            : base(dictionary, comparer) { }
        public SerializedDictionary(int capacity, IEqualityComparer<TKey> comparer) : base(capacity, comparer) { }
        public SerializedDictionary(IEnumerable<(TKey, TValue)> enumerable, IEqualityComparer<TKey> comparer) :
            base(enumerable, comparer) { }
        public SerializedDictionary(IEnumerable<(TKey, TValue)> enumerable) : base(enumerable) { }
        #endregion

        /// <inheritdoc/>
        protected override TValue ConstructPair(TKey key, TValue value) => value;
    }
}

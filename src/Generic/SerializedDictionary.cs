using System;
using System.Collections.Generic;

namespace Rentetor.Tools.Generic
{
    /// <summary>
    /// A non abstract, and therefore instantiable, implementation of <see cref="SerializedDictionaryBase{TKey,TValue,TPair}"/>
    /// that uses <see cref="SPair{TKey,TValue}"/> for its serialized pair implementation.
    /// </summary>
    /// <typeparam name="TKey">The type of the key</typeparam>
    /// <typeparam name="TValue">The type of the value</typeparam>
    [Serializable]
    public class SerializedDictionary<TKey, TValue> : SerializedDictionaryBase<TKey, TValue, SPair<TKey, TValue>>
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
        /// Constructs a dictionary using the given tuples, and the default equality comparer
        /// </summary>
        /// <param name="enumerable">The enumerable of tuples</param>
        public SerializedDictionary(IEnumerable<(TKey, TValue)> enumerable) : base(enumerable) { }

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
        #endregion

        /// <inheritdoc/>
        protected override SPair<TKey, TValue> ConstructPair(TKey key, TValue value) =>
            new SPair<TKey, TValue> { Key = key, Value = value };
    }
}

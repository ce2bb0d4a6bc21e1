using System;
using UnityEngine;

namespace Rentetor.Tools
{
    /// <summary>
    /// Serializable class containing a key-value pair. Inherit from it to change how the pairs look,
    /// and pass the derived class to <see cref="SerializedDictionary{TKey,TValue,TPair}"/>.
    /// </summary>
    /// <typeparam name="TKey">The type of the key</typeparam>
    /// <typeparam name="TValue">The type of the value</typeparam>
    [Serializable]
    public class Pair<TKey, TValue> : IPair<TKey, TValue>
    {
        /// <summary>
        /// Unity serializes these private fields; the public properties only wrap them so the
        /// inspector and code edit the same storage.
        /// </summary>
        [SerializeField]
        private TKey _key;
        [SerializeField]
        private TValue _value;

        /// <summary>
        /// Actual key property
        /// </summary>
        public TKey Key { get => _key; set => _key = value; }
        /// <summary>
        /// Actual value property
        /// </summary>
        public TValue Value { get => _value; set => _value = value; }
    }
}

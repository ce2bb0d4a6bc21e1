using System;
using UnityEngine;

namespace Rentetor.Tools
{
    /// <summary>
    /// Serializable struct containing a key-value pair.
    /// </summary>
    /// <typeparam name="TKey">The type of the key</typeparam>
    /// <typeparam name="TValue">The type of the value</typeparam>
    [Serializable]
    public struct SPair<TKey, TValue> : IPair<TKey, TValue>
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
        /// Explicit implementations satisfy the read-only interface while the public properties
        /// below also allow setting.
        /// </summary>
        TKey IPair<TKey, TValue>.Key => _key;
        TValue IPair<TKey, TValue>.Value => _value;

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

using System.Collections.Generic;
using Sirenix.OdinInspector;

namespace Rentetor.Tools
{
    public abstract partial class SerializedDictionaryBase<TKey, TValue, TPair>
    {
        /// <summary>
        /// Called by the inspector when the user edits the list of pairs: the next OnBeforeSerialize
        /// pulls the list into the dictionary before it pushes.
        /// </summary>
        internal void RequestPull() => _requestPull = true;

        /// <summary>
        /// Validates the list of pairs, in the form of Odin's ValidateInput: a list is invalid when a key
        /// is null or stands twice under the dictionary's comparer.
        /// </summary>
        /// <param name="list">The list of pairs</param>
        /// <param name="errorMsg">Set to the message that names the problem, when the list is invalid</param>
        /// <param name="errorType">Set to <see cref="InfoMessageType.Error"/>, when the list is invalid</param>
        /// <returns>Whether the list is valid</returns>
        internal bool ValidateList(List<TPair> list, ref string errorMsg, ref InfoMessageType? errorType)
        {
            for (int i = 0; i < list.Count; i++)
            {
                TKey key = list[i].Key;
                if (key is null)
                {
                    errorMsg = $"The key at index {i} is null";
                    errorType = InfoMessageType.Error;
                    return false;
                }

                // Every key before this one is non-null here, and the first equal key is found first.
                if (TryGetIndex(list, key, out int first) && first < i)
                {
                    errorMsg = $"The key {key} at index {i} already stands at index {first}";
                    errorType = InfoMessageType.Error;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Finds the index of the first pair whose key equals the given key under the dictionary's comparer.
        /// </summary>
        /// <param name="list">The list of pairs</param>
        /// <param name="key">The key</param>
        /// <param name="index">The index found, or -1</param>
        /// <returns>Whether a pair holds the key</returns>
        private bool TryGetIndex(List<TPair> list, TKey key, out int index)
        {
            for (index = 0; index < list.Count; index++)
            {
                if (Comparer.Equals(list[index].Key, key))
                    return true;
            }

            index = -1;
            return false;
        }
    }
}

namespace Rentetor.Tools
{
    /// <summary>
    /// Interface representing a simple key-value pair
    /// </summary>
    /// <typeparam name="TKey">The type of the key</typeparam>
    /// <typeparam name="TValue">The type of the value</typeparam>
    public interface IPair<TKey, TValue>
    {
        /// <summary>
        /// Gets the key of this pair
        /// </summary>
        TKey Key { get; }
        /// <summary>
        /// Gets the value of this pair
        /// </summary>
        TValue Value { get; }
    }
}

using System.Collections.Generic;
using System.Linq;

namespace Rentetor.Tools.Extensions
{
    /// <summary>
    /// Extensions for enumerables
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Whether the enumerable is null or holds no items
        /// </summary>
        /// <param name="enumerable">The enumerable</param>
        /// <typeparam name="T">The type of the items</typeparam>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable) => enumerable is null || !enumerable.Any();
    }
}

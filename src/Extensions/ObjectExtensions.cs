using System.Collections.Generic;

namespace Rentetor.Tools.Extensions
{
    /// <summary>
    /// Extensions for values of any type
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Whether two values are equal, without throwing on null; two nulls are equal
        /// </summary>
        /// <param name="value">The first value</param>
        /// <param name="other">The second value</param>
        /// <typeparam name="T">The type of the values</typeparam>
        public static bool SafeEquals<T>(this T value, T other) => EqualityComparer<T>.Default.Equals(value, other);
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace EnterpriseDT.Net.FtpServer.Utility
{
    /// <summary>
    /// Encapsulates LINQ extensions methods.
    /// </summary>
    public static class LinqEx
    {
        #region Public Static Methods

        /// <summary>
        /// Splits an array into equal sizes. The last element may be smaller
        /// than <paramref name="size"/> but has least one element.
        /// </summary>
        /// <typeparam name="T">Array or list type</typeparam>
        /// <param name="source">Element to split</param>
        /// <param name="size">Size of the chunks</param>
        /// <returns>Chunks of <paramref name="source"/> holding
        /// <paramref name="size"/> elements each</returns>
        public static IEnumerable<T[]> Batch<T>(this IEnumerable<T> source, int size)
        {
            T[] chunk = null;
            var i = 0;
            foreach (var element in source)
            {
                chunk = chunk ?? new T[size];
                // add the element
                chunk[i++] = element;
                if (i == size)
                {
                    // we have a filled bucket
                    yield return chunk;
                    chunk = null;
                    i = 0;
                }
            }
            // return the last bucket with all remaining elements
            if (chunk != null && (i > 0))
            {
                yield return chunk.Take(i).ToArray();
            }
        }

        /// <summary>
        /// Converts a sequence of characters (between 0 and 255) to a sequence
        /// of bits. The bits are in groups of <paramref name="n"/>.
        /// </summary>
        /// <typeparam name="T">Type of the <paramref name="bytes"/> argument</typeparam>
        /// <param name="bytes">Sequence of bytes to convert</param>
        /// <param name="n">Number of least significant bits to read of each
        /// element</param>
        /// <returns>Bits read from the bytes</returns>
        public static IEnumerable<bool> GetBits<T>(this IEnumerable<T> bytes, int n) where T : IConvertible
        {
            foreach (var b in bytes)
            {
                var u = b.ToInt32(null);
                for (var k = n - 1; k >= 0; k--)
                {
                    yield return (u & (1 << k)) != 0;
                }
            }
        }

        /// <summary>
        /// Returns all elements as a string.
        /// </summary>
        /// <typeparam name="T">Type of the <paramref name="chars"/> argument</typeparam>
        /// <param name="chars">Chars to combine into a single string</param>
        /// <returns>String with all elements concatenated</returns>
        public static string GetString<T>(this IEnumerable<T> chars)
        {
            return string.Join("", chars.Select(c => c.ToString()));
        }
        #endregion
    }
}

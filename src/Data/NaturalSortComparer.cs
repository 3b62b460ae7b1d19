/*
 * Compares strings so that runs of digits are ordered by numeric value, putting file2 before
 * file10. Each string has its spaces removed and is split into alternating text and digit chunks,
 * and the split is cached per instance in lookupTable so repeated comparisons of the same string
 * reuse it. The first pair of chunks that differ decides the result; if none differ, the number of
 * chunks decides.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TaldaTor.Shared.Data
{
    public sealed class NaturalSortComparer : IComparer<string>
    {
        /// <summary>
        /// The capturing group makes Regex.Split keep the digit runs as their own elements, e.g.
        /// a12b splits into a, 12 and b.
        /// </summary>
        private const string pattern = @"([0-9]+)";
        /// <summary>
        /// Grows by one entry for every distinct string this instance has compared, and is never
        /// cleared.
        /// </summary>
        private readonly Dictionary<string, string[]> lookupTable = new Dictionary<string, string[]>();

        public int Compare(string x, string y)
        {
            var nCompare = 0;

            // Null sorts before any string, and two nulls are equal.
            if (x == null && y == null)
                nCompare = 0;
            else if (x == null)
                nCompare = -1;
            else if (y == null)
                nCompare = 1;
            else
            {
                string[] xArray;
                if (!lookupTable.TryGetValue(x, out xArray))
                {
                    xArray = Regex.Split(x.Replace(" ", string.Empty), pattern);
                    lookupTable.Add(x, xArray);
                }

                string[] yArray;
                if (!lookupTable.TryGetValue(y, out yArray))
                {
                    yArray = Regex.Split(y.Replace(" ", string.Empty), pattern);
                    lookupTable.Add(y, yArray);
                }

                // Only the chunk positions that both arrays share are compared.
                for (int i = 0; i < xArray.Length && i < yArray.Length; i++)
                {
                    if (xArray[i] != yArray[i])
                    {
                        // A pair can differ as text yet be numerically equal, e.g. 007 and 7,
                        // which yields 0 and leaves the decision to the length check below, so
                        // a007 and a7 compare equal.
                        nCompare = CompareChunks(xArray[i], yArray[i]);
                        break;
                    }
                }
                // With equal shared chunks the string with more chunks sorts first: a splits into
                // one chunk and a1 into three (a, 1 and a trailing empty string), so a sorts after
                // a1.
                if (nCompare == 0)
                {
                    if (yArray.Length > xArray.Length)
                        nCompare = 1;
                    else if (xArray.Length > yArray.Length)
                        nCompare = -1;
                }
            }
            return nCompare;
        }

        int IComparer<string>.Compare(string x, string y) => Compare(x, y);

        /// <summary>
        /// Chunks compare numerically only when both parse as long; otherwise they fall back to
        /// string.CompareTo, which also covers digit runs too long for a long.
        /// </summary>
        private static int CompareChunks(string chunk1, string chunk2)
        {
            long value1;
            if (!long.TryParse(chunk1, out value1))
                //chunk1 is not a int value, compare as string values
                return chunk1.CompareTo(chunk2);

            long value2;
            return !long.TryParse(chunk2, out value2) ? chunk1.CompareTo(chunk2) : value1.CompareTo(value2);
        }
    }
}

/*
 * Orders strings so that runs of digits compare by numeric value and other runs compare as text,
 * putting "a2" before "a10". Spaces are removed from both strings first. Both strings are then
 * split into alternating digit and non-digit runs, the runs are compared pair by pair, and the
 * first pair that differs decides the result. A null sorts before any non-null string, and two
 * nulls tie.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

namespace TaldaTor.Shared.Data
{
    public sealed class AlphaNumericComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            int result = 0;

            if (x == null)
            {
                if (y == null)
                {
                    result = 0;
                }
                else
                {
                    result = -1;
                }
            }
            else
            {
                if (y == null)
                {
                    result = 1;
                }
                else
                {
                    int index1 = 0;
                    int index2 = 0;
                    // Spaces are dropped before anything else, so "a 1" and "a1" compare equal,
                    // including in the length check at the end.
                    x = x.Replace(" ", string.Empty);
                    y = y.Replace(" ", string.Empty);

                    while ((index1 < x.Length) && (index2 < y.Length))
                    {
                        // Sized to the whole string so that even a run covering all of it fits.
                        char[] array1 = new char[x.Length];
                        char letter = x[index1];
                        int count = 0;

                        // Takes characters while their digit-ness matches the run's first
                        // character, which leaves index1 on the first character of the next run.
                        do
                        {
                            array1[count++] = letter;
                            index1++;

                            if (index1 >= x.Length)
                                break;

                            letter = x[index1];
                        }
                        while (char.IsDigit(letter) == char.IsDigit(array1[0]));

                        char[] array2 = new char[y.Length];
                        count = 0;
                        letter = y[index2];

                        do
                        {
                            array2[count++] = letter;
                            index2++;

                            if (index2 >= y.Length)
                                break;

                            letter = y[index2];
                        }
                        while (char.IsDigit(letter) == char.IsDigit(array2[0]));

                        string str1 = new string(array1);
                        string str2 = new string(array2);
                        // Example: "a10" against "a2" ties on "a", then 10 against 2 gives a
                        // positive result.
                        if (char.IsDigit(array1[0]) && char.IsDigit(array2[0]))
                        {
                            // Digit runs compare as numbers of any length, so "007" and "7" tie here.
                            result = BigInteger.Parse(str1).CompareTo(BigInteger.Parse(str2));
                        }
                        else
                        {
                            // A digit run against a letter run also lands here and compares as
                            // strings.
                            result = str1.CompareTo(str2);
                        }

                        if (result != 0)
                        {
                            break;
                        }
                    }
                }
            }

            // When every compared run ties, the shorter string comes first: "a1" against "a1b"
            // gives 2 - 3 = -1, and "007" against "7" gives 3 - 1 = 2.
            if ((result == 0) && (x != null) && (y != null))
            {
                result = x.Length - y.Length;
            }

            return result;
        }
    }
}

/*
 * Orders strings naturally for sorting. Compare forwards to the static CompareStrings, which walks
 * both strings with separate indexes, comparing digit runs by value and other characters one pair
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>
    /// Orders strings as people read them: runs of digits compare by their number ("Wall 2" before
    /// "Wall 10"), other characters compare without regard to case.
    /// </summary>
    public class NaturalOrderStringComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return CompareStrings(x, y);
        }

        public static int CompareStrings(string x, string y)
        {
            // Null sorts before any string, and two nulls are equal.
            if (x == null || y == null)
            {
                return x == null ? (y == null ? 0 : -1) : 1;
            }
            int i = 0;
            int j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int startX = i;
                    int startY = j;
                    while (i < x.Length && char.IsDigit(x[i])) i++;
                    while (j < y.Length && char.IsDigit(y[j])) j++;
                    // Leading zeros are dropped so that length orders the numbers: "2" is below
                    // "10", while "007" and "7" tie and the walk goes on.
                    string numberX = x.Substring(startX, i - startX).TrimStart('0');
                    string numberY = y.Substring(startY, j - startY).TrimStart('0');
                    if (numberX.Length != numberY.Length)
                    {
                        return numberX.Length < numberY.Length ? -1 : 1;
                    }
                    int digits = string.CompareOrdinal(numberX, numberY);
                    if (digits != 0)
                    {
                        return digits < 0 ? -1 : 1;
                    }
                }
                else
                {
                    // A digit facing a non-digit also lands here.
                    int result = string.Compare(x[i].ToString(), y[j].ToString(), true, CultureInfo.CurrentCulture);
                    if (result != 0)
                    {
                        return result;
                    }
                    i++;
                    j++;
                }
            }
            // When one string ends, the one with more left is greater, so "a" comes before "a1".
            // Equal amounts left, as in "a01" and "a1", give 0.
            return (x.Length - i).CompareTo(y.Length - j);
        }
    }
}

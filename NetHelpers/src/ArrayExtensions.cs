/*
 * Copies length elements of data, starting at index, into a new array of exactly that length.
 */
using System;

namespace NetHelpers
{
    public static class ArrayExtensions
    {
        public static T[] CreateNewSubArray<T>(this T[] data, int index, int length)
        {
            T[] result = new T[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }
    }
}

// Stand-in for Wintellect Power Collections' Pair<TFirst, TSecond> (the library is not served by a package registry).
using System;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    /// <summary>Two values held together; equal when both values are equal.</summary>
    [Serializable]
    public struct Pair<TFirst, TSecond>
    {
        public TFirst First;
        public TSecond Second;

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Pair<TFirst, TSecond>))
                return false;
            var other = (Pair<TFirst, TSecond>)obj;
            return EqualityComparer<TFirst>.Default.Equals(First, other.First) && EqualityComparer<TSecond>.Default.Equals(Second, other.Second);
        }

        public override int GetHashCode()
        {
            return (First == null ? 0 : First.GetHashCode()) * 397 ^ (Second == null ? 0 : Second.GetHashCode());
        }

        public static bool operator ==(Pair<TFirst, TSecond> a, Pair<TFirst, TSecond> b) { return a.Equals(b); }
        public static bool operator !=(Pair<TFirst, TSecond> a, Pair<TFirst, TSecond> b) { return !a.Equals(b); }

        public override string ToString()
        {
            return "First: " + First + ", Second: " + Second;
        }
    }
}

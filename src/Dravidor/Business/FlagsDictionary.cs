/*
 * Builds sorted maps from enum values to display names, keyed by an integral type T, together with
 * an optional list of exclusive flags. AddRange walks every value that Enum.GetValues reports for
 * E and adds each non-zero one through AddEnumValueAndFriendlyName. The overload with exclusive
 * flags then stores those flags converted to T. Each factory method creates one of the four
 * concrete dictionaries and fills it this way in a single call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dravidor.Business
{
    [Serializable]
    public class FlagsDictionary<T> : SortedDictionary<T, string>, IFlagsDictionary
        where T : struct, IComparable, IConvertible
    {
        public T[] ExclusiveFlags { get; set; }
        public void AddEnumValueAndFriendlyName<E>(E enumValue, Func<E, string> getFriendlyName)
           where E : struct, IConvertible
        {
            // Zero values are skipped; negative ones, such as an all-bits member, are kept.
            if (enumValue.Equals(default(E)))
                return;
            string friendlyName = getFriendlyName(enumValue);
            // The (T)(object) cast unboxes the enum, which succeeds only when T is the enum's
            // underlying type; a byte-based enum in an IntFlagsDictionary throws
            // InvalidCastException. The base Add throws ArgumentException if the key already
            // exists, for example when two enum members share one value.
            base.Add((T)(object)enumValue, friendlyName);
        }

        public void AddRange<E>(Func<E, string> getFriendlyName) where E : struct, IConvertible
        {
            foreach (E enumValue in Enum.GetValues(typeof(E)))
                AddEnumValueAndFriendlyName<E>(enumValue, getFriendlyName);
        }

        public void AddRange<E>(Func<E, string> getFriendlyName, params E[] exclusiveFlags) where E : struct, IConvertible
        {
            this.AddRange<E>(getFriendlyName);
            var exFlags = new List<T>();
            foreach (E enumValue in exclusiveFlags)
            {
                exFlags.Add((T)(object)enumValue);
            }

            // ExclusiveFlags is replaced on every call, not merged. The exclusive values are not
            // checked against the keys, so a zero value skipped during AddRange can still appear
            // in this list.
            this.ExclusiveFlags = exFlags.ToArray();
        }
    }

    [Serializable]
    public class ByteFlagsDictionary : FlagsDictionary<Byte>
    {
    }

    [Serializable]
    public class ShortFlagsDictionary : FlagsDictionary<short>
    {
    }


    [Serializable]
    public class IntFlagsDictionary : FlagsDictionary<int> { }


    [Serializable]
    public class LongFlagsDictionary : FlagsDictionary<long> { }




    public static class FlagsDictionaryFactory
    {
        public static ByteFlagsDictionary NewByteFlagsDictionary<T>(Func<T, string> getFriendlyName, params T[] exclusiveFlags) where T : struct, IConvertible
        {
            var dictionary = new ByteFlagsDictionary();
            dictionary.AddRange<T>(getFriendlyName, exclusiveFlags);
            return dictionary;
        }

        public static ShortFlagsDictionary NewShortFlagsDictionary<T>(Func<T, string> getFriendlyName, params T[] exclusiveFlags) where T : struct, IConvertible
        {
            var dictionary = new ShortFlagsDictionary();
            dictionary.AddRange<T>(getFriendlyName, exclusiveFlags);
            return dictionary;
        }

        public static IntFlagsDictionary NewIntFlagsDictionary<T>(Func<T, string> getFriendlyName, params T[] exclusiveFlags) where T : struct, IConvertible
        {
            var dictionary = new IntFlagsDictionary();
            dictionary.AddRange<T>(getFriendlyName, exclusiveFlags);
            return dictionary;
        }


        public static LongFlagsDictionary NewLongFlagsDictionary<T>(Func<T, string> getFriendlyName,params T[] exclusiveFlags) where T : struct, IConvertible
        {
            var dictionary = new LongFlagsDictionary();
            dictionary.AddRange<T>(getFriendlyName, exclusiveFlags);
            return dictionary;
        }
    }

}

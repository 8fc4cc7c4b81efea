/*
 * LINQ-style helpers that split one fraction across a list of values. GetWeightedValues builds
 * running start offsets with Scan, pairs each offset with its own value through Zip, scales both
 * by the total, and then turns each pair into how much of that value's share lies below the given
 * fraction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SoltaRia.Controls.Rating
{
    internal static class EnumerableFunctions
    {
        /// <summary>
        /// The initial value is yielded first, so n items give n+1 results. For [2, 1, 1] with a
        /// start of 0, the results are 0, 2, 3 and 4.
        /// </summary>
        public static IEnumerable<R> Scan<T, R> (this IEnumerable<T> that, Func<R, T, R> func, R initialValue)
        {
            R acc = initialValue;
            yield return acc;
            foreach (T item in that)
            {
                acc = func (acc, item);
                yield return acc;
            }
        }

        public static IEnumerable<R> Zip<T0, T1, R>(IEnumerable<T0> enumerable0, IEnumerable<T1> enumerable1, Func<T0, T1, R> func)
        {
            var enumerator0 = enumerable0.GetEnumerator ();
            var enumerator1 = enumerable1.GetEnumerator ();

            // Enumeration stops when either sequence ends. In GetWeightedValues this drops Scan's
            // last, full total.
            while (enumerator0.MoveNext() && enumerator1.MoveNext ())
                yield return func (enumerator0.Current, enumerator1.Current);
        }

        public static int? IndexOf<T>(this IEnumerable<T> that, T item)
        {
            var enumerator = that.GetEnumerator();
            int count = 0;
            while (enumerator.MoveNext())
            {
                // Items are matched by reference, so an equal but distinct value is not found.
                // When nothing matches, the method returns null.
                if (ReferenceEquals(enumerator.Current, item))
                    return count;
                count++;
            }
            return null;
        }

        public static IEnumerable<double> GetWeightedValues(this IEnumerable<double> values, double percent)
        {
            var total = values.Sum ();

            // A zero total would cause a divide by zero below, so every value is given a weight of
            // 0.
            if (total == 0)
                return values.Select (_ => 0.0);

            // Each pair holds a value's start offset and its size as fractions of the total. For
            // [2, 1, 1] the pairs are (0, 0.5), (0.5, 0.25) and (0.75, 0.25).
            return values
                .Scan ((acc, current) => acc + current, 0.0)
                .Zip (values, (acc, current) => KeyValuePair.Create (acc, current))
                .Select (tuple => KeyValuePair.Create(tuple.Key / total, tuple.Value / total))
                .Select (tuple =>
                    {

                        var first = tuple.Key;
                        var second = tuple.Value;

                        // A share ending at or below percent gives 1, one starting at or above it
                        // gives 0, and the share that percent falls in gives the part of it that is
                        // covered. For [1,1,1] and 0.5 the results are 1, 0.5, 0.
                        if (percent > first && first + second> percent)
                            return (percent - first) / second;
                        if (percent <= first )
                            return 0;
                        return 1.0;
                    });

        }
    }

    public static class KeyValuePair
    {
        /// <summary>
        /// Lets the key and value types be inferred from the arguments.
        /// </summary>
        public static System.Collections.Generic.KeyValuePair<TKey, TValue> Create<TKey, TValue>(TKey key, TValue value)
        {
            return new System.Collections.Generic.KeyValuePair<TKey, TValue>(key, value);
        } 
    }

}

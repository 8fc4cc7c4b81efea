using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace SoltaRia.GooPatient
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Truncates to maxlenght characters: "abcdef" with 3 gives "abc". Null, empty and
        /// whitespace-only strings come back unchanged, whatever their length.
        /// </summary>
        public static string ValidateString(this string s, int maxlenght)
        {
            if (!string.IsNullOrWhiteSpace(s))
            {
                return s.Length > maxlenght ? s.Substring(0, maxlenght) : s;
            }
            else
            {
                return s;
            }
        }


        /// <summary>
        /// Gets a page of data from the IEnumerable collection.
        /// </summary>
        /// <typeparam name="T">The list type.</typeparam>
        /// <param name="source">The collection to page through.</param>
        /// <param name="page">The current page.</param>
        /// <param name="recordsPerPage">The number of records per page.</param>
        /// <param name="totalPages">An OUT variable containing the total number of pages.</param>
        /// <returns>A collection of IEnumerable.</returns>
        public static IEnumerable<T> GetPage<T>(this IEnumerable<T> source, int page, int recordsPerPage, out double totalPages)
        {
            if (recordsPerPage <= 0)
            {
                throw new ArgumentOutOfRangeException("recordsPerPage", recordsPerPage, string.Format("recordsPerPage must have a value greater than zero.  The value you provided was {0}", recordsPerPage));
            }

            // Pages are 1-based. A page below 1 gives a negative skip, which Skip treats as 0, so
            // the first page is returned.
            var skip = (page - 1) * recordsPerPage;
            // 25 items at 10 per page give 2.5, rounded up to 3 pages, and page 3 holds 5 items.
            // The source is counted here and enumerated again when the result is read.
            var pages = (double)source.Count() / recordsPerPage;
            totalPages = System.Math.Ceiling(pages);
            
            
            return source.Skip(skip).Take(recordsPerPage);
        }

        /// <summary>
        /// Gets the next item in the list
        /// </summary>
        /// <typeparam name="T"> type</typeparam>
        /// <param name="list">IEnumerable</param>
        /// <param name="current">current item</param>
        /// <returns>next item</returns>
        public static T GetNext<T>(this IEnumerable<T> list, T current)
        {
            // Returns default when current is last or absent, and on any exception, including a
            // null element calling Equals.
            try
            {
                return list.SkipWhile(x => !x.Equals(current)).Skip(1).First();
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Gets the previous item in the list
        /// </summary>
        /// <typeparam name="T">type</typeparam>
        /// <param name="list">IEnumerable</param>
        /// <param name="current">current item</param>
        /// <returns>previous item</returns>
        public static T GetPrevious<T> (this IEnumerable<T> list, T current)
        {
            try
            {
                // Takes the items before the first match. Current at the front or absent, or an
                // empty list, gives default.
                return list.Contains(current) ? list.TakeWhile(x => !x.Equals(current)).Last() : default(T);
            }
            catch
            {
                return default(T);
            }
        }

        internal static IList ToObjectList(this IEnumerable source)
        {
            // Copies into a new list, so later changes to the source are not reflected.
            var list = new List<object>();
            foreach (var item in source)
            {
                list.Add(item);
            }
            return list;
        }


        /// <summary>
        /// returns the first index
        /// </summary>
        /// <param name="source">IEnumerable</param>
        /// <param name="item">obj</param>
        /// <returns></returns>
        internal static int IndexOf(this IEnumerable source, object item)
        {
            // An IList uses its own IndexOf. Other sequences compare with static Equals, which
            // tolerates nulls. Returns -1 when absent.
            var list = source as IList;
            if (list != null)
            {
                return list.IndexOf(item);
            }
            var count = 0;
            foreach (var i in source)
            {
                if (Equals(i, item))
                {
                    return count;
                }
                count++;
            }
            return -1;
        }
    }
}

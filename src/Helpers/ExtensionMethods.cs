/*
 * Cuts a string to at most maxlenght characters; null, empty or short strings come back unchanged.
 */
namespace SoltaRia.GooPatient.Helpers
{
    public static class ExtensionMethods
    {
        public static string ValidateString(this string s, int maxlenght)
        {
            if (!string.IsNullOrEmpty(s) && s.Length > maxlenght)
                return s.Substring(0, maxlenght);
            return s;

        }

    }
}

/*
 * Names the two ways a list is filtered: by search text or by tag.
 */
namespace SoltaRia.GooPatient.Common
{
    public enum FilterMode
    {
        Search,
        Tag
    }
}

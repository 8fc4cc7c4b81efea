/*
 * Enumerates the three precision settings a rating can use: Item, Half and Exact.
 */
namespace SoltaRia.Controls
{
    public enum RatingPrecision
    {
        Item,
        Half,
        Exact
    }
}

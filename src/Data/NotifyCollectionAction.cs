/*
 * Lists the kinds of collection change: add, remove, replace, move and reset.
 */
namespace SoltaRia.GooPatient.Data
{
    enum NotifyCollectionAction
    {
        Add,
        Remove,
        Replace,
        Move,
        Reset
    }
}

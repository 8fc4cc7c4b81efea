/*
 * Holds one collection change: the action, the index where it starts, and the affected items.
 */
using System.Collections.Generic;

namespace SoltaRia.GooPatient.Data
{
    struct NotifyCollectionState
    {
        public NotifyCollectionAction Operation { get; set; }
        public int StartIndex { get; set; }
        public System.Collections.IEnumerable UpdateItems { get; set; }
    }
}

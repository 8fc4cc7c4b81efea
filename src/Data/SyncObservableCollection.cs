using System.Collections.ObjectModel;

namespace SoltaRia.GooPatient.Data
{
    /// <summary>
    /// A view over an Entity Framework Local collection: adding or removing here adds to or removes from the context.
    /// </summary>
    public class SyncObservableCollection<T> : Collection<T>
    {
        public SyncObservableCollection(ObservableCollection<T> local) : base(local)
        {
        }
    }
}

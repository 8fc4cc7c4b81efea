/*
 * Reverts the tracked changes of one entity. Modified values are copied back from the originals
 * and marked Unchanged. An Added entity is detached, so it is not inserted. A Deleted entity
 * returns to Unchanged. Unchanged and Detached entries are left as they are.
 */
using System.Data.Entity;

namespace CSEFUndoChanges
{
    public static class UndoChangesHelper
    {
        public static void UndoDbEntity(DbContext context, object entity)
        {
            var entry = context.Entry(entity);
            switch (entry.State)
            {
                case EntityState.Modified:
                    entry.CurrentValues.SetValues(entry.OriginalValues);
                    entry.State = EntityState.Unchanged;
                    break;
                case EntityState.Added:
                    entry.State = EntityState.Detached;
                    break;
                case EntityState.Deleted:
                    entry.State = EntityState.Unchanged;
                    break;
            }
        }
    }
}

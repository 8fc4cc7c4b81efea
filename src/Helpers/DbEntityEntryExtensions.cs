/*
 * Extension methods on EF entity entries. IsValid and Validate run EF's validation and report
 * either the overall result or the first error message for one property, which is null when that
 * property is valid. CheckIfPropertiesChanged puts a Modified entry back to Unchanged when every
 * current value equals its original, so a name edited from "A" to "B" and back to "A" stops
 * counting as a change.
 */
using System.Collections;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace SoltaRia.GooPatient.Controllers
{
    public static class DbEntityEntryExtensions
    {
        public static bool IsValid<T>(this DbEntityEntry<T> entry) where T : class
        {
            return entry.GetValidationResult().IsValid;
        }

        public static void CheckIfPropertiesChanged<T>(this DbEntityEntry<T> entry) where T : class
        {
            if (entry.State == EntityState.Modified && entry.OriginalValues.PropertyNames.All(p =>
                StructuralComparisons.StructuralEqualityComparer.Equals(entry.OriginalValues[p], entry.CurrentValues[p])))
            {
                entry.State = EntityState.Unchanged;
            }
        }

        public static string Validate<T>(this DbEntityEntry<T> entry, string propertyName) where T : class
        {
            return entry.GetValidationResult().ValidationErrors.FirstOrDefault(e => e.PropertyName == propertyName)?.ErrorMessage;
        }
    }
}

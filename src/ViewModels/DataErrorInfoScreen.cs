/*
 * Binds a model item to its Entity Framework change-tracking entry and reports validation to WPF
 * through IDataErrorInfo. The constructor has Caliburn's IoC fill the imported EntityController.
 * From it come Context, then Entry for ModelItem, then IsValid, each null-safe. HasChanges
 * combines tracker state with validity, and the indexer routes per-column checks to Entry.
 */
using SoltaRia.GooPatient.Controllers;
using Caliburn.Micro;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace SoltaRia.GooPatient.ViewModels
{
    public abstract class DataErrorInfoScreen<T> : Screen, IDataErrorInfo where T : class
    {
        protected DataErrorInfoScreen(T modelItem)
        {
            // Must run before Context is read: it injects EntityController, and without it
            // Context, Entry and IsValid stay null.
            IoC.BuildUp(this);
            ModelItem = modelItem;
        }

        public T ModelItem { get; set; }

        [Import]
        public IEntityController EntityController { get; set; }

        public DbContext Context
        {
            get { return EntityController?.GooPatientContext; }
        }

        public DbEntityEntry<T> Entry
        {
            get { return Context?.Entry(ModelItem); }
        }

        public bool? IsValid
        {
            get { return Entry?.IsValid(); }
        }

        /// <summary>
        /// Dereferences Entry and Context directly, so EntityController must be set. Gives true
        /// only for a changed or detached item whose entry is valid; an unchanged or invalid item
        /// gives false.
        /// </summary>
        public virtual bool HasChanges()
        {
            // in theory, if the ObjectState.Modified was changed manually,
            // we can not know if the holding objects have actually changed,
            // so we need to check manually
            if (Entry.State == EntityState.Modified)
            {
                Entry.CheckIfPropertiesChanged();
            }

            var hasChanges = Context.ChangeTracker.HasChanges();

            // A detached item counts as changed whatever the change tracker reports.
            if (Entry.State == EntityState.Detached)
            {
                hasChanges = true;
            }

            if (hasChanges)
            {
                if (IsValid != null)
                {
                    return IsValid.Value;
                }
            }

            return false;
        }

        public string Error
        {
            get { return "Please check inputted data."; }
        }

        public string this[string columnName]
        {
            get { return Validate(columnName); }
        }

        public string Validate(string columnName)
        {
            return Entry.Validate(columnName);
        }
    }
}

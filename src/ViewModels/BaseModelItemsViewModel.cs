/*
 * Shows and edits one kind of profile entity as a list. The constructor copies the profile's
 * collection into Items for the view and keeps the collection itself in ProfileItems; adding and
 * removing change both together. Add and Edit open an edit dialog resolved from IoC, and a
 * confirmed dialog saves through the entity controller. Changing SelectedItem re-evaluates both
 * commands and the CanRemove guard.
 */
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Data;
using SoltaRia.GooPatient.Domain;
using Caliburn.Micro;
using MahApps.Metro.SimpleChildWindow;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace SoltaRia.GooPatient.ViewModels
{
    public class BaseModelItemsViewModel<T> : Caliburn.Micro.Screen where T : Caliburn.Micro.PropertyChangedBase, new()
    {
        private T selectedItem;

        public ContinuousCollection<T> Items { get; } = new ContinuousCollection<T>();

        public List<T> SelectedItems { get; } = new List<T>();

        public BaseModelItemsViewModel(Profile profile, ICollection<T> items)
        {
            Profile = profile;
            ProfileItems = items;

            foreach (T t in items)
            {
                this.Items.Add(t);
            }

            this.RemoveCommand = new DelegateCommand(Remove, CanRemove2);
            this.EditCommand = new DelegateCommand(Edit, CanEdit);

        }

        public Profile Profile { get; set; }

        public ICollection<T> ProfileItems { get; set; }

        public T SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            set
            {
                this.selectedItem = value;
                this.NotifyOfPropertyChange("SelectedItem");
                // The buttons re-query CanRemove2 and CanEdit only after invalidation, so without
                // these calls their enabled state would not follow the selection.
                this.RemoveCommand.InvalidateCanExecute();
                this.EditCommand.InvalidateCanExecute();
                this.NotifyOfPropertyChange(() => this.CanRemove);
            }
        }

        public DelegateCommand RemoveCommand { get; set; }

        public DelegateCommand EditCommand { get; set; }

        public async void Add(object o)
        {
            // A new T goes to the dialog with isNew true, so it joins the lists only if the dialog
            // is confirmed.
            await this.ShowCatalogView(new T(), true);
        }

        public void Edit(object o)
        {
            this.Edit();
        }

        public bool CanEdit(object o)
        {
            return (this.SelectedItem != null);
        }

        public async void Edit()
        {
            if (this.SelectedItem != null)
            {
                await this.ShowCatalogView(this.SelectedItem, false);
            }
        }

        public void Remove()
        {
            this.Remove(null);
        }

        /// <summary>
        /// Marks the entity for deletion in the context and drops it from both lists; nothing is
        /// saved here, so the deletion persists only on a later Save.
        /// </summary>
        public void Remove(object o)
        {
            // SelectedItem is read anew on each line, so all three calls hit the same entity only
            // while it stays unchanged; Items, the list the view shows, is updated last.
            if (this.SelectedItem != null)
            {
                IoC.Get<IEntityController>().GooPatientContext.DeleteObject(this.SelectedItem);
                this.ProfileItems.Remove(this.SelectedItem);
                this.Items.Remove(this.SelectedItem);
            }
        }

        public bool CanRemove
        {
            get { return this.SelectedItem != null; }
        }

        public bool CanRemove2(object o)
        {
            return this.SelectedItem != null;
        }

        protected virtual async Task<bool> ShowCatalogView(T modelItem, bool isNew)
        {
            bool result = false;
            // The edit view model comes from IoC for the closed generic type, so each T needs a
            // registered editor.
            var vm = IoC.Get<BaseEditModelItemViewModel<T>>();
            vm.ModelItem = modelItem;
            // The handler runs when the dialog starts closing; only a confirmed close adds a new
            // item to both lists, saves the context and refreshes the item so bound rows show
            // edited values.
            vm.ViewClosing += (o, e) =>
                {
                    if (vm.DialogResult)
                    {
                        if (isNew)
                        {
                            this.Items.Add(modelItem);
                            this.ProfileItems.Add(modelItem);
                        }
                        result = true;

                        IoC.Get<IEntityController>().Save();
                        modelItem.Refresh();
                    }
                };

            await vm.Show();
            // result is true only if the closing handler has already seen DialogResult true by the
            // time Show completes.
            return result;
        }   
    }
}

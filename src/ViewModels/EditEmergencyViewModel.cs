/*
 * Edit screen for an Emergency entry whose Name, Relation, Phone and Notes write straight through
 * to ModelItem. After each set only CanOK is re-raised, so bindings refresh the confirm state
 * while the edited property itself raises no change.
 */
using SoltaRia.GooPatient.Domain;
using System.Windows;

namespace SoltaRia.GooPatient.ViewModels
{
    public class EditEmergencyViewModel : BaseEditModelItemViewModel<Emergency>
    {
        public EditEmergencyViewModel(Emergency item) : base(item)
        { }

        public string Name
        {
            get { return ModelItem.Name; }
            set
            {
                ModelItem.Name = value;
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        public string Relation
        {
            get { return ModelItem.Relation; }
            set
            {
                ModelItem.Relation = value;
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        /// <summary>
        /// Stored as typed; this class applies no format check.
        /// </summary>
        public string Phone
        {
            get { return ModelItem.Phone; }
            set
            {
                ModelItem.Phone = value;
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        public string Notes
        {
            get { return ModelItem.Notes; }
            set
            {
                ModelItem.Notes = value;
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        /// <summary>
        /// The cast yields null when the attached view is not a ChildWindow.
        /// </summary>
        public override MahApps.Metro.SimpleChildWindow.ChildWindow View
        {
            get { return GetView() as MahApps.Metro.SimpleChildWindow.ChildWindow; }
        }
    }
}

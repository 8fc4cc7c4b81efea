/*
 * Edit screen for a domain Procedure whose Name, Date and Notes write straight through to
 * ModelItem. Each setter re-raises CanOK only, so the confirm state follows every edit.
 */
using SoltaRia.GooPatient.Domain;
using System;
using System.Windows;

namespace SoltaRia.GooPatient.ViewModels
{
    /// <summary>
    /// Domain.Procedure is qualified explicitly to name the domain type.
    /// </summary>
    public class EditProcedureViewModel : BaseEditModelItemViewModel<Domain.Procedure>
    {
        public EditProcedureViewModel(Domain.Procedure item) : base(item)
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

        public DateTime? Date
        {
            get { return ModelItem.Date; }
            set
            {
                ModelItem.Date = value;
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

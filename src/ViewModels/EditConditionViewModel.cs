/*
 * Edit screen for a domain Condition. Name, Start, End and Notes write straight through to
 * ModelItem, and each setter re-raises CanOK so the confirm button is re-evaluated after every
 * edit. Condition is aliased to the domain type for this file.
 */
using SoltaRia.GooPatient.Domain;
using Condition = SoltaRia.GooPatient.Domain.Condition;
using System;
using System.Windows;

namespace SoltaRia.GooPatient.ViewModels
{
    public class EditConditionViewModel : BaseEditModelItemViewModel<Condition>
    {
        public EditConditionViewModel(Condition condition) : base(condition)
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

        public DateTime? Start
        {
            get { return ModelItem.Start; }
            set
            {
                ModelItem.Start = value;
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        /// <summary>
        /// Set independently of Start; this class does not compare the two dates.
        /// </summary>
        public DateTime? End
        {
            get { return ModelItem.End; }
            set
            {
                ModelItem.End = value;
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

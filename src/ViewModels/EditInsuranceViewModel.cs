/*
 * Edit screen for an Insurance record. Type, Company, PolicyId, Phone, ExpirationDate and Notes
 * each write straight through to ModelItem. After every set, only CanOK is re-raised, so the
 * dialog's confirm button is re-evaluated against the current values while the edited property
 * raises no change of its own.
 */
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Resources;
using System;
using System.Windows;

namespace SoltaRia.GooPatient.ViewModels
{
    public class EditInsuranceViewModel : BaseEditModelItemViewModel<Insurance>
    {
        public EditInsuranceViewModel(Insurance item) : base(item)
        { }

        public string Type
        {
            get { return ModelItem.Type; }
            set
            {
                ModelItem.Type = value;
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        public string Company
        {
            get { return ModelItem.Company; }
            set
            {
                ModelItem.Company = value;
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        public string PolicyId
        {
            get { return ModelItem.PolicyId; }
            set
            {
                ModelItem.PolicyId = value;
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        public string Phone
        {
            get { return ModelItem.Phone; }
            set
            {
                ModelItem.Phone = value;
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        /// <summary>
        /// Nullable, so clearing the picker stores null on the model.
        /// </summary>
        public DateTime? ExpirationDate
        {
            get { return ModelItem.ExpirationDate; }
            set
            {
                ModelItem.ExpirationDate = value;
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

/*
 * Edit screen for a Medication whose Name, Dosage, Start and Notes write straight through to
 * ModelItem, with CanOK re-raised after each set. Unlike its sibling edit screens it does not
 * override View, so the base class's View applies.
 */
using SoltaRia.GooPatient.Domain;
using System;
using System.Windows;

namespace SoltaRia.GooPatient.ViewModels
{
    public class EditMedicationViewModel : BaseEditModelItemViewModel<Medication>
    {
        /// <summary>
        /// The parameter shadows the ModelItem property here; base receives the parameter.
        /// </summary>
        public EditMedicationViewModel(Medication ModelItem) : base(ModelItem)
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

        public string Dosage
        {
            get { return ModelItem.Dosage; }
            set
            {
                ModelItem.Dosage = value;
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

        public string Notes
        {
            get { return ModelItem.Notes; }
            set
            {
                ModelItem.Notes = value;
                NotifyOfPropertyChange(() => CanOK);
            }
        }
    }
}

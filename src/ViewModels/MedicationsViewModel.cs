/*
 * Lists a profile's Medication entries; the profile and its collection go straight to the generic
 * base, which supplies all commands and dialogs.
 */
using System.Collections.Generic;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Domain;

namespace SoltaRia.GooPatient.ViewModels
{
    public class MedicationsViewModel : BaseModelItemsViewModel<Medication>
    {
        public MedicationsViewModel(Profile profile, ICollection<Medication> conditions) : base(profile, conditions)
        {
           
        }
    }
}

/*
 * Lists a profile's Immunization entries; the constructor only forwards the profile and collection
 * to the generic base.
 */
using System.Collections.Generic;
using SoltaRia.GooPatient.Domain;

namespace SoltaRia.GooPatient.ViewModels
{
    public class ImmunizationsViewModel : BaseModelItemsViewModel<Immunization>
    {
        public ImmunizationsViewModel(Profile profile, ICollection<Immunization> conditions) : base(profile, conditions)
        {
           
        }
    }
}

/*
 * Lists a profile's Allergie entries by passing the profile and its collection straight to the
 * shared list view model.
 */
using System.Collections.Generic;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Domain;

namespace SoltaRia.GooPatient.ViewModels
{
    public class AllergiesViewModel : BaseModelItemsViewModel<Allergie>
    {


        public AllergiesViewModel(Profile profile, ICollection<Allergie> conditions) : base(profile, conditions)
        {
 

            
        }
    }
}

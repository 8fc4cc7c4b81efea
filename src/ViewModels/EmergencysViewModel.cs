/*
 * Lists a profile's Emergency entries by handing the profile and collection unchanged to the
 * generic list base.
 */
using System.Collections.Generic;
using SoltaRia.GooPatient.Domain;

namespace SoltaRia.GooPatient.ViewModels
{
    public class EmergencysViewModel : BaseModelItemsViewModel<Emergency>
    {
        public EmergencysViewModel(Profile profile, ICollection<Emergency> conditions) : base(profile, conditions)
        {
           
        }
    }
}

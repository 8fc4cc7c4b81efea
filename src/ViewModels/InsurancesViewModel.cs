/*
 * Lists a profile's Insurance entries, inheriting all list, add, edit and remove behaviour from
 * the base.
 */
using System.Collections.Generic;
using SoltaRia.GooPatient.Domain;

namespace SoltaRia.GooPatient.ViewModels
{
    public class InsurancesViewModel : BaseModelItemsViewModel<Insurance>
    {
      public InsurancesViewModel(Profile profile, ICollection<Insurance> conditions) : base(profile, conditions)
      {
         
      }
    }
}

/*
 * Lists a profile's Condition entries; every list and edit behaviour comes from the generic base.
 */
using System.Collections.Generic;
using SoltaRia.GooPatient.Domain;

namespace SoltaRia.GooPatient.ViewModels
{
    public class ConditionsViewModel : BaseModelItemsViewModel<Condition>
    {
      public ConditionsViewModel(Profile profile, ICollection<Condition> conditions) : base(profile, conditions)
      {
      }
    }
}

/*
 * Lists a profile's Procedure entries; the constructor forwards the profile and collection
 * unchanged, so add, edit and remove come from the generic base.
 */
using System.Collections.Generic;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Domain;

namespace SoltaRia.GooPatient.ViewModels
{
    public class ProceduresViewModel : BaseModelItemsViewModel<Procedure>
    {

 
        public ProceduresViewModel(Profile profile, ICollection<Procedure> conditions) : base(profile, conditions)
        {


            
        }
        
    }
}

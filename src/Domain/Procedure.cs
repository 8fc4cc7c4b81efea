/*
 * Entity for one medical procedure of a profile, stored in the Procedures table. Each new instance
 * gets a fresh Guid key, and Name is required with at most 100 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Caliburn.Micro;

namespace SoltaRia.GooPatient.Domain
{
    [Table("Procedures")]
    public class Procedure : PropertyChangedBase
    {
        public Procedure()
        {
            ProcedureId = Guid.NewGuid();
        }

        public Guid ProcedureId { get; set; }

        public Guid ProfileId { get; set; }

        [Required]
        [StringLength(100)]
        public string Name { get; set; }

        public DateTime? Date { get; set; }

        public string Notes { get; set; }

        public virtual Profile Profile { get; set; }
    }
}

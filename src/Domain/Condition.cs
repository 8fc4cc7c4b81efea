/*
 * Entity for one medical condition of a profile, stored in the Conditions table. Each new instance
 * gets a fresh Guid key, Name is required with at most 100 characters, and the start and end dates
 * are optional.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Caliburn.Micro;

namespace SoltaRia.GooPatient.Domain
{
    [Table("Conditions")]
    public class Condition : PropertyChangedBase
    {
        public Condition()
        {
            ConditionId = Guid.NewGuid();
        }

        public Guid ConditionId { get; set; }

        public Guid ProfileId { get; set; }

        [Required]
        [StringLength(100)]
        public string Name { get; set; }

        public DateTime? Start { get; set; }

        public DateTime? End { get; set; }

        public string Notes { get; set; }

        public virtual Profile Profile { get; set; }
    }
}

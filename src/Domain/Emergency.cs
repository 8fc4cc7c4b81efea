/*
 * Entity for an emergency contact of a profile, stored in the Emergencys table. Each new instance
 * gets a fresh Guid key, and Name is required with at most 100 characters, while relation, phone
 * and notes are optional.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Caliburn.Micro;

namespace SoltaRia.GooPatient.Domain
{
    [Table("Emergencys")]
    public class Emergency : PropertyChangedBase
    {
        public Emergency()
        {
            EmergencyId = Guid.NewGuid();
        }

        public Guid EmergencyId { get; set; }

        public Guid ProfileId { get; set; }

        [Required]
        [StringLength(100)]
        public string Name { get; set; }

        public string Relation { get; set; }

        public string Phone { get; set; }

        public string Notes { get; set; }

        public virtual Profile Profile { get; set; }
    }
}

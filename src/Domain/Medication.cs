/*
 * Entity for one medication of a profile, stored in the Medications table. Each new instance gets
 * a fresh Guid key, Name is required with at most 100 characters, and dosage, start date and notes
 * are optional.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Caliburn.Micro;

namespace SoltaRia.GooPatient.Domain
{
    [Table("Medications")]
    public class Medication : PropertyChangedBase
    {
        public Medication()
        {
            MedicationId = Guid.NewGuid();
        }

        public Guid MedicationId { get; set; }

        public Guid ProfileId { get; set; }

        [Required]
        [StringLength(100)]
        public string Name { get; set; }

        public string Dosage { get; set; }

        public DateTime? Start { get; set; }

        public string Notes { get; set; }

        public virtual Profile Profile { get; set; }
    }
}

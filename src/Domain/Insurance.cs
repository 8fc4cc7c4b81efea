/*
 * Entity for an insurance policy of a profile, stored in the Insurances table. Each new instance
 * gets a fresh Guid key, and Company is required with at most 100 characters. Type, policy id,
 * phone, expiration date, notes and IsHighLite are optional or default.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Caliburn.Micro;

namespace SoltaRia.GooPatient.Domain
{
    [Table("Insurances")]
    public class Insurance : PropertyChangedBase
    {
        public Insurance()
        {
            InsuranceId = Guid.NewGuid();
        }

        public Guid InsuranceId { get; set; }

        public Guid ProfileId { get; set; }

        public string Type { get; set; }

        [Required]
        [StringLength(100)]
        public string Company { get; set; }

        public string PolicyId { get; set; }

        public string Phone { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public string Notes { get; set; }

        public bool IsHighLite { get; set; }

        public virtual Profile Profile { get; set; }
    }
}

/*
 * Entity for a tag belonging to one profile, stored in the Tags table. Name is required with at
 * most 50 characters, and HashName puts "#" in front of it. The Journals collection starts empty
 * and maps to the JournalTags join table set up in the context. IsMonth and MonthNumber are not
 * stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Caliburn.Micro;

namespace SoltaRia.GooPatient.Domain
{
    [Table("Tags")]
    public class Tag : PropertyChangedBase
    {
        public Tag()
        {
            TagId = Guid.NewGuid();
            Journals = new HashSet<Journal>();
        }

        public Guid TagId { get; set; }

        public Guid ProfileId { get; set; }

        [Required]
        [StringLength(50)]
        public string Name { get; set; }

        public short Category { get; set; }

        public DateTime? Date { get; set; }

        public string HashName => "#" + Name;

        [NotMapped]
        public bool IsMonth { get; set; }

        [NotMapped]
        public int MonthNumber { get; set; }

        public virtual Profile Profile { get; set; }

        public virtual ICollection<Journal> Journals { get; set; }
    }
}

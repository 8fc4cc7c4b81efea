/*
 * Entity for a file path attached to a journal entry, stored in the Files table. Each new instance
 * gets a fresh Guid key, and Path is required.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Caliburn.Micro;

namespace SoltaRia.GooPatient.Domain
{
    [Table("Files")]
    public class File : PropertyChangedBase
    {
        public File()
        {
            FileId = Guid.NewGuid();
        }

        public Guid FileId { get; set; }

        public Guid JournalId { get; set; }

        [Required]
        public string Path { get; set; }

        public virtual Journal Journal { get; set; }
    }
}

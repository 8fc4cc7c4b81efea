/*
 * Root entity for one person's health record, stored in the Profiles table. It holds personal
 * data, an image as bytes, a salt string and two layout values. It owns journal entries and the
 * lists of conditions, medications, procedures, immunizations, allergies, emergency contacts and
 * insurances, each linked back through ProfileId. ProfileName is required with at most 50
 * characters, and FullName may have at most 100.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Caliburn.Micro;

namespace SoltaRia.GooPatient.Domain
{
    [Table("Profiles")]
    public class Profile : PropertyChangedBase
    {
        public Profile()
        {
            // A new profile gets a fresh Guid key, a splitter width of 250 and name sorting on.
            ProfileId = Guid.NewGuid();
            GridSplitterWidth = 250;
            IsNameSort = true;
            // Every child collection starts empty, so records can be added before EF loads or
            // attaches the profile. Journals is typed as ObservableCollection, while the others
            // are exposed as ICollection.
            Journals = new ObservableCollection<Journal>();
            Conditions = new ObservableCollection<Condition>();
            Medications = new ObservableCollection<Medication>();
            Procedures = new ObservableCollection<Procedure>();
            Immunizations = new ObservableCollection<Immunization>();
            Allergies = new ObservableCollection<Allergie>();
            Emergencys = new ObservableCollection<Emergency>();
            Insurances = new ObservableCollection<Insurance>();
        }

        public Guid ProfileId { get; set; }

        [Required]
        [StringLength(50)]
        public string ProfileName { get; set; }

        [StringLength(100)]
        public string FullName { get; set; }

        public bool? Sex { get; set; }

        public bool? Rh { get; set; }

        public short? BloodType { get; set; }

        public short? Race { get; set; }

        public DateTime? DOB { get; set; }

        public byte[] Image { get; set; }

        public string Salt { get; set; }

        public double GridSplitterWidth { get; set; }

        public bool IsNameSort { get; set; }

        /// <summary>
        /// This is null when ProfileName is null, and otherwise ProfileName in upper case under the
        /// current culture.
        /// </summary>
        public string ProfileNameUpper => ProfileName?.ToUpper();

        public virtual ObservableCollection<Journal> Journals { get; set; }

        public virtual ICollection<Condition> Conditions { get; set; }

        public virtual ICollection<Medication> Medications { get; set; }

        public virtual ICollection<Procedure> Procedures { get; set; }

        public virtual ICollection<Immunization> Immunizations { get; set; }

        public virtual ICollection<Allergie> Allergies { get; set; }

        public virtual ICollection<Emergency> Emergencys { get; set; }

        public virtual ICollection<Insurance> Insurances { get; set; }
    }
}

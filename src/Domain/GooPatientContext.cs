/*
 * Entity Framework 6 context over a SQLite file, with sets for profiles, journal entries, tags,
 * files and the per-profile medical records. GooPatientConfiguration, attached through
 * DbConfigurationType, registers the SQLite ADO.NET and EF6 provider factories and services in
 * code. Database initialization is switched off, so the tables must already exist in the file.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Objects;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace SoltaRia.GooPatient.Domain
{
    [DbConfigurationType(typeof(GooPatientConfiguration))]
    public class GooPatientContext : DbContext
    {
        static GooPatientContext()
        {
            // A null initializer stops EF from creating or checking the schema on first use.
            Database.SetInitializer<GooPatientContext>(null);
        }

        /// <summary>
        /// BinaryGUID=False stores Guid keys as text, and Foreign Keys=True turns on SQLite's
        /// per-connection foreign key enforcement. Passing true makes the context dispose the
        /// connection.
        /// </summary>
        public GooPatientContext(string path)
            : base(new SQLiteConnection("Data Source=" + path + ";BinaryGUID=False;Foreign Keys=True"), true)
        {
        }

        public DbSet<Profile> Profiles { get; set; }

        public DbSet<Journal> JournalHealth { get; set; }

        public DbSet<Tag> Tags { get; set; }

        public DbSet<File> Files { get; set; }

        public DbSet<Allergie> Allergies { get; set; }

        public DbSet<Condition> Conditions { get; set; }

        public DbSet<Medication> Medications { get; set; }

        public DbSet<Immunization> Immunizations { get; set; }

        public DbSet<Insurance> Insurances { get; set; }

        public DbSet<Emergency> Emergencys { get; set; }

        public DbSet<Procedure> Procedures { get; set; }

        public bool HasChanges => ChangeTracker.HasChanges();

        public void DeleteObject(object entity)
        {
            // Detached entities are ignored. GetObjectType maps a lazy-loading proxy type back to
            // its entity type, so Set returns the matching DbSet.
            if (Entry(entity).State != EntityState.Detached)
            {
                Set(ObjectContext.GetObjectType(entity.GetType())).Remove(entity);
            }
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The Journal–Tag many-to-many relation uses the JournalTags join table, keyed by
            // JournalId and TagId.
            modelBuilder.Entity<Journal>().HasMany(j => j.Tags).WithMany(t => t.Journals)
                .Map(m => m.ToTable("JournalTags").MapLeftKey("JournalId").MapRightKey("TagId"));
        }
    }

    public class GooPatientConfiguration : DbConfiguration
    {
        public GooPatientConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
        }
    }
}

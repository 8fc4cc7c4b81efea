/*
 * Holds a GooPatientContext assigned from outside and exposes the local caches of its entity sets
 * as lazily created SyncObservableCollection wrappers. Load drops the cached wrappers, then loads
 * each set into the context with automatic change detection off and turns it back on at the end.
 * Entities must be assigned before Load is called, since Load dereferences it; while it is unset
 * the collection properties return null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.Composition;
using System.Data.Entity;
using SoltaRia.GooPatient.Data;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Applications.Services;

namespace SoltaRia.GooPatient.Services
{
    [Export(typeof(IEntityService))]
    public class EntityService : IEntityService
    {
        #region Class Members

        GooPatientContext entities;
        /// <summary>
        /// Wrappers cached by the properties below; Load resets them to null.
        /// </summary>
        Collection<Profile> profile;
        Collection<Tag> tags;
        Collection<File> files;
        Collection<Journal> journalHealth;

        #endregion

        #region IDataService Members

        public GooPatientContext Entities
        {
            get
            {
                return entities;
            }
            set
            {
                entities = value;
            }
        }

        public void Load()
        {
            // Switching off automatic change detection avoids repeated change scans while many
            // entities are loaded.
            Entities.Configuration.AutoDetectChangesEnabled = false;

            // Resetting the wrappers makes the next property access wrap the Local view of
            // whatever context Entities holds now.
            profile = null;
            tags = null;
            files = null;
            journalHealth = null;
            
            entities.Profiles.Load();
            // Journals are loaded with their Tags and Files; the Files set is not loaded on its
            // own, so its Local view holds the files that come in this way.
            entities.JournalHealth.Include("Tags").Include("Files").Load();
            entities.Tags.Load();
            entities.Allergies.Load();
            entities.Conditions.Load();
            entities.Medications.Load();
            entities.Immunizations.Load();
            entities.Insurances.Load();
            entities.Emergencys.Load();
            entities.Procedures.Load();

            Entities.Configuration.AutoDetectChangesEnabled = true;
        }

        public Collection<Profile> Profiles
        {
            get
            {
                // Created on first access after Load and reused until the next Load.
                if (profile == null && entities != null)
                {
                    profile = new SyncObservableCollection<Profile>(
                        entities.Profiles.Local);
                }
                return profile;
            }
        }

        public Collection<Tag> Tags
        {
            get
            {
                if (tags == null && entities != null)
                {
                    tags = new SyncObservableCollection<Tag>(
                        entities.Tags.Local);
                }
                return tags;
            }
        }

        public Collection<File> Files
        {
            get
            {
                if (files == null && entities != null)
                {
                    files = new SyncObservableCollection<File>(
                        entities.Files.Local);
                }
                return files;
            }
        }

        /// <summary>
        /// The filter runs lazily over the in-memory Tags collection, so tags added later still
        /// appear when the result is enumerated.
        /// </summary>
        public IEnumerable<Tag> GetProfileTags(Guid profileId)
        {
            return Tags.Where(t => t.ProfileId.Equals(profileId));
        }

        public Collection<Journal> JournalHealth
        {
            get
            {
                if (journalHealth == null && entities != null)
                {
                    journalHealth = new SyncObservableCollection<Journal>(
                        entities.JournalHealth.Local);
                }
                return journalHealth;
            }
        }

        #endregion

    }
}

/*
 * Contract for a service that holds a database context, exposes its profile, tag, file and journal
 * collections, loads them, and finds the tags of one profile.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SoltaRia.GooPatient.Domain;

namespace SoltaRia.GooPatient.Applications.Services
{
    public interface IEntityService
    {
        GooPatientContext Entities { get; set; }

        Collection<Profile> Profiles { get; }

        Collection<Tag> Tags { get; }

        Collection<File> Files { get; }

        Collection<Journal> JournalHealth { get; }

        void Load();

        IEnumerable<Tag> GetProfileTags(Guid profileId);
    }
}

/*
 * Tests ProfilesViewModel on the program's container: loading the profiles, keeping the list in
 * step with published ProfileMessages, creating a profile through its editor, choosing where Open
 * goes, and deleting a profile with all its records. Load resolves the singleton list from IoC and
 * waits for its load to end, so it must run after Program.Open has built the container.
 */
using System.Linq;
using System.Threading;
using Caliburn.Micro;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Properties;
using SoltaRia.GooPatient.ViewModels;
using Xunit;

namespace SoltaRia.GooPatient.Tests
{
    // Jobs 2, 4, 6 and 7: the profiles list, creating, opening and removing a profile.
    public class ProfilesTests
    {
        private static ProfilesViewModel Load()
        {
            var profiles = IoC.Get<ProfilesViewModel>();
            profiles.LoadDataBase();
            // Polls IsBusy for up to 30 seconds; if it never clears, SpinUntil returns false and
            // the assert fails with this message.
            Assert.True(SpinWait.SpinUntil(() => !profiles.IsBusy, 30000), "the database did not load");
            return profiles;
        }

        [SkippableFact]
        public void OpeningTheDatabaseListsItsProfilesAndTheListFollowsTheMessages()
        {
            // With load false, Open leaves the controller unloaded, so LoadDataBase below is what
            // reads the profiles.
            Program.Open(db => db.Profiles.Add(new Profile { ProfileName = "Anna" }), load: false);
            var profiles = Load();
            var anna = Assert.Single(profiles.Profiles);
            Assert.Equal("Anna", anna.ProfileName);

            var events = IoC.Get<IEventAggregator>();
            var ben = new ProfileViewModel(new Profile { ProfileName = "Ben" });
            // Adding Ben and removing Anna through the aggregator leaves only Ben, the very object
            // sent.
            events.PublishOnUIThread(new ProfileMessage(Messages.AddProfile, ben));
            events.PublishOnUIThread(new ProfileMessage(Messages.RemoveProfile, anna));
            Assert.Same(ben, Assert.Single(profiles.Profiles));
        }

        [SkippableFact]
        public void CreatingAProfileStoresItAndListsIt()
        {
            Program.Open();
            var profiles = Load();
            var recorder = new Recorder();
            // Create does not list anything itself; it publishes CreateProfile carrying a new
            // ProfileViewModel for the editor.
            profiles.Create();
            var created = Assert.IsType<ProfileMessage>(Assert.Single(recorder.Messages));
            Assert.Equal(Messages.CreateProfile, created.Messages);

            var editor = new EditProfileViewModel(created.Profile) { IsNew = true, FullName = "Anna Berg" };
            // Save stores and lists the profile before its last step fails on the missing dialog,
            // which UpToTheDialog lets pass.
            Program.UpToTheDialog(editor.Save);

            Assert.Equal("Anna", Assert.Single(profiles.Profiles).ProfileName);
            using (var db = Program.Stored())
            {
                var stored = Assert.Single(db.Profiles);
                Assert.Equal(("Anna", "Anna Berg"), (stored.ProfileName, stored.FullName));
            }
        }

        [Fact]
        public void OpenGoesToTheViewUsedLast()
        {
            Program.Container();
            var recorder = new Recorder();
            var profiles = IoC.Get<ProfilesViewModel>();
            var item = new ProfileViewModel(new Profile());
            // Clears the recorded messages, runs the action and returns the kinds of
            // ProfileMessage it sent, comma-separated, with ? for one about another profile; an
            // empty string means none was sent.
            string Opened(System.Action open)
            {
                recorder.Messages.Clear();
                open();
                return string.Join(",", recorder.Messages.Cast<ProfileMessage>().Select(m => m.Profile == item ? m.Messages.ToString() : "?"));
            }

            // LastOpenedView is a stored setting that the calls below change, so finally puts it
            // back.
            var saved = Settings.Default.LastOpenedView;
            try
            {
                // With no profile selected, Open sends nothing.
                Assert.Equal("", Opened(profiles.Open));
                Assert.Equal("OpenJournal", Opened(item.OpenJournal));
                profiles.SelectedProfile = item;
                // The last view opened is remembered: after OpenJournal both Open calls go to the
                // journal, after OpenProfile both go to the profile, and with the setting at 2
                // they send nothing.
                Assert.Equal("OpenJournal,OpenJournal", Opened(() => { profiles.Open(); item.Open(); }));
                Assert.Equal("OpenProfile", Opened(item.OpenProfile));
                Assert.Equal("OpenProfile,OpenProfile", Opened(() => { profiles.Open(); item.Open(); }));
                Settings.Default.LastOpenedView = 2;
                Assert.Equal("", Opened(() => { profiles.Open(); item.Open(); }));
            }
            finally
            {
                Settings.Default.LastOpenedView = saved;
            }
        }

        [SkippableFact]
        public void DeletingAProfileRemovesItsRecords()
        {
            var controller = Program.Open(db =>
            {
                var profile = new Profile { ProfileName = "Anna", Conditions = { new Condition { Name = "Flu" } } };
                var journal = new Journal { Profile = profile, Tags = { new Tag { Name = "fever", Profile = profile } } };
                journal.Files.Add(new Domain.File { Path = "a.jpg" });
                db.JournalHealth.Add(journal);
                db.Tags.Add(new Tag { Name = "unused", Profile = profile });
            });
            // Only the profile is deleted; the save must take its condition, journal, both tags
            // (used or not), file and journal-tag links with it.
            controller.GooPatientContext.DeleteObject(controller.EntityService.Profiles.Single());
            Assert.True(controller.Save());
            using (var db = Program.Stored())
            {
                Assert.Empty(db.Profiles);
                Assert.Empty(db.Conditions);
                Assert.Empty(db.JournalHealth);
                Assert.Empty(db.Tags);
                Assert.Empty(db.Files);
                // The journal-tag links are counted with plain SQL on the JournalTags table.
                Assert.Equal(0, db.Database.SqlQuery<int>("select count(*) from JournalTags").Single());
            }
        }
    }
}

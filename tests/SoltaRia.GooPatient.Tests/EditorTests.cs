/*
 * Tests the profile editor, the conditions list and the condition edit dialog on the program's own
 * view models. Every test but the age test first builds the container, through Program.Open when
 * it needs data or Program.Container when only IoC is used, because the view models find their
 * services through IoC. Seeded stores one profile with two conditions and hands back the instance
 * the controller loaded, so changes made through the view models are the ones its Save writes;
 * Program.Stored then reads the file back through another context.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Resources;
using SoltaRia.GooPatient.ViewModels;
using Xunit;

namespace SoltaRia.GooPatient.Tests
{
    // Jobs 5 and 8: the profile editor and the medical lists with their edit dialogs.
    public class EditorTests
    {
        /// <summary>
        /// The seed goes in through its own context; what comes back is the copy loaded by
        /// Program.Open's controller, not the seeded object.
        /// </summary>
        private static Profile Seeded()
        {
            var controller = Program.Open(db => db.Profiles.Add(new Profile
            {
                ProfileName = "Anna",
                Conditions = { new Condition { Name = "Flu", Notes = "mild" }, new Condition { Name = "Asthma" } }
            }));
            return controller.EntityService.Profiles.Single();
        }

        [SkippableFact]
        public void TheShortNameComesFromTheFullNameOnlyWhileEmptyAndSaveNeedsIt()
        {
            Program.Open();
            var editor = new EditProfileViewModel(new ProfileViewModel(new Profile()));
            Assert.False(editor.CanSave);
            // The indexer gives a property's validation error: some text while ProfileName is
            // empty, null once it is set.
            Assert.NotNull(editor["ProfileName"]);
            // A one-word full name leaves ProfileName empty; with two words the first fills it, so
            // "Anna Berg" gives "Anna".
            editor.FullName = "Anna";
            Assert.Null(editor.ProfileName);
            editor.FullName = "Anna Berg";
            Assert.Equal("Anna", editor.ProfileName);
            Assert.True(editor.CanSave);
            Assert.Null(editor["ProfileName"]);
            // Once ProfileName has a value, later full names leave it alone.
            editor.FullName = "Maria Berg";
            Assert.Equal("Anna", editor.ProfileName);
        }

        [Fact]
        public void RhAndSexMapToTheSelectors()
        {
            Program.Container();
            var editor = new EditProfileViewModel(new ProfileViewModel(new Profile()));
            // A new profile shows Rh -1 and neither sex. Rh 0 maps to true, 1 to false and -1 to
            // null; Male sets Sex true, Female sets it false, and each clears the other.
            Assert.Equal((-1, false, false), (editor.Rh, editor.Male, editor.Female));
            editor.Rh = 1;
            Assert.Equal((false, 1), (editor.Profile.Rh, editor.Rh));
            editor.Rh = 0;
            Assert.Equal((true, 0), (editor.Profile.Rh, editor.Rh));
            editor.Rh = -1;
            Assert.Equal(((bool?)null, -1), (editor.Profile.Rh, editor.Rh));
            editor.Male = true;
            Assert.Equal((true, true, false), (editor.Profile.Sex, editor.Male, editor.Female));
            editor.Female = true;
            Assert.Equal((false, false, true), (editor.Profile.Sex, editor.Male, editor.Female));
        }

        // Job 18: the printed age counts whole years (the report itself needs WPF).
        [Fact]
        public void ThePrintedAgeCountsOnlyBirthdaysThatHaveComeRound()
        {
            // The constructor is skipped and the compiler-generated backing field of the Profile
            // auto-property is set by reflection, so Age can be read with no other setup.
            var report = (PrintViewModel)RuntimeHelpers.GetUninitializedObject(typeof(PrintViewModel));
            var profile = new Profile();
            typeof(PrintViewModel).GetField("<Profile>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(report, profile);
            profile.DOB = DateTime.Today.AddYears(-30);
            Assert.Equal(string.Format(Strings.AgeColon, 30), report.Age);
            // Thirty years ago plus one day: the thirtieth birthday is a day away, so the age is
            // 29.
            profile.DOB = DateTime.Today.AddYears(-30).AddDays(1);
            Assert.Equal(string.Format(Strings.AgeColon, 29), report.Age);
        }

        [SkippableFact]
        public void SavingAnInvalidEntityReportsTheErrorAndReturnsFalse()
        {
            var controller = Program.Open();
            // The recorder subscribes before Save, so it catches the one ErrorMessage the failed
            // save publishes.
            var recorder = new Recorder();
            controller.EntityService.Profiles.Add(new Profile());
            Assert.False(controller.Save());
            var error = Assert.IsType<ErrorMessage>(Assert.Single(recorder.Messages));
            Assert.Equal(Messages.ShowErorr, error.Messages);
            Assert.False(string.IsNullOrEmpty(error.Error));
        }

        [SkippableFact]
        public void RemovingAnEntryAndSavingDeletesIt()
        {
            var profile = Seeded();
            var list = new ConditionsViewModel(profile, profile.Conditions);
            // With nothing selected, Remove is unavailable.
            Assert.False(list.CanRemove);
            list.SelectedItem = list.Items.Single(c => c.Name == "Flu");
            list.Remove();
            Assert.Equal("Asthma", Assert.Single(list.Items).Name);
            // This is the controller Seeded loaded through, so its Save writes the removal.
            Assert.True(IoC.Get<Controllers.IEntityController>().Save());
            // A new context reads the file, showing the row is gone from the database and not only
            // from the list.
            using (var db = Program.Stored())
            {
                Assert.Equal("Asthma", db.Conditions.Single().Name);
            }

            // A new profile's entry is not stored yet: it leaves the profile's list, and nothing else.
            var created = new Profile { ProfileName = "Ben", Conditions = { new Condition { Name = "Cold" } } };
            var newList = new ConditionsViewModel(created, created.Conditions) { SelectedItem = created.Conditions.Single() };
            newList.Remove();
            Assert.Empty(created.Conditions);
        }

        [SkippableFact]
        public void OKNeedsAValidRealChangeAndCancelRestoresTheStoredValues()
        {
            var profile = Seeded();
            var flu = profile.Conditions.Single(c => c.Name == "Flu");
            // Each lookup builds a new editor, registered in Program.Container as
            // EditConditionViewModel.
            var editor = (EditConditionViewModel)IoC.Get<BaseEditModelItemViewModel<Condition>>();
            editor.ModelItem = flu;
            // OK needs values that are valid and differ from the stored ones: renaming back to
            // "Flu" turns it off and leaves the entry Unchanged, and an empty name is refused.
            Assert.False(editor.CanOK);
            editor.Name = "Influenza";
            Assert.True(editor.CanOK);
            editor.Name = "Flu";
            Assert.False(editor.CanOK);
            Assert.Equal(EntityState.Unchanged, editor.Entry.State);
            editor.Name = "";
            Assert.False(editor.CanOK);
            editor.Name = "Influenza";
            editor.Notes = "bad";
            // Cancel puts back the stored Name and Notes and returns the entry to Unchanged.
            editor.CancelEdit();
            Assert.Equal(("Flu", "mild"), (flu.Name, flu.Notes));
            Assert.Equal(EntityState.Unchanged, editor.Entry.State);

            // For a condition that is not stored, one valid name is enough to enable OK.
            editor.ModelItem = new Condition();
            Assert.False(editor.CanOK);
            editor.Name = "Cough";
            Assert.True(editor.CanOK);
        }
    }
}

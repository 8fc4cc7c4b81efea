/*
 * Tests journal tagging: SaveTag's name normalising and tag reuse, the private SaveTags that
 * stores a journal's text with tag ids, the marked-up TextTag, and ContinuousCollection's
 * AddRange. Seeded stores two profiles, each with a journal carrying one tag plus an unused
 * "Cough" tag, and returns the named profile as the entity service loaded it, so SaveTag searches
 * the tags that service holds. The last two tests need neither database nor container.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Caliburn.Micro;
using SoltaRia.GooPatient.Applications.Services;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Data;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.ViewModels;
using Xunit;

namespace SoltaRia.GooPatient.Tests
{
    // Jobs 9, 10 and 12: the journal's tags, its stored text and the search marks.
    public class JournalTests
    {
        private static Profile Seeded(string name)
        {
            Program.Open(db =>
            {
                foreach (var (owner, tag) in new[] { ("Anna", "Back_Pain"), ("Ben", "fever") })
                {
                    var profile = new Profile { ProfileName = owner };
                    db.JournalHealth.Add(new Journal { Profile = profile, Tags = { new Tag { Name = tag, Profile = profile } } });
                    db.Tags.Add(new Tag { Name = "Cough", Profile = profile });
                }
            });
            return IoC.Get<IEntityService>().Profiles.Single(p => p.ProfileName == name);
        }

        [SkippableFact]
        public void SaveTagNormalisesTheNameAndReusesTheProfilesTagWhateverItsCase()
        {
            var anna = Seeded("Anna");
            var tags = IoC.Get<IEntityService>().Tags;
            // "back pain!" becomes back_pain, which matches Anna's stored "Back_Pain" regardless
            // of case, so that very instance comes back.
            Assert.Same(tags.Single(t => t.Name == "Back_Pain"), JournalHealthViewModel.SaveTag("back pain!", anna));
            // A tag that no entry uses is loaded too, and reused.
            Assert.Same(tags.Single(t => t.Name == "Cough" && t.ProfileId == anna.ProfileId), JournalHealthViewModel.SaveTag("COUGH", anna));
            // Only Ben has a "fever" tag, so Anna gets a new one with category 0 that is not yet
            // among the service's tags.
            var fever = JournalHealthViewModel.SaveTag("fever", anna);
            Assert.DoesNotContain(fever, tags);
            Assert.Equal((anna.ProfileId, "fever", (short)0), (fever.ProfileId, fever.Name, fever.Category));
            // The overload with a category: "head ache?" becomes "head_ache", category 2.
            var headache = JournalHealthViewModel.SaveTag("head ache?", 2, anna);
            Assert.Equal(("head_ache", (short)2), (headache.Name, headache.Category));
        }

        [SkippableFact]
        public void AJournalsTagsAreSavedWithItAndItsTextKeepsTheirIds()
        {
            var anna = Seeded("Anna");
            var journal = new Journal { Profile = anna, ProfileId = anna.ProfileId };
            IoC.Get<IEntityService>().JournalHealth.Add(journal);
            // The constructor is skipped; the private profile field is all SaveTags needs here.
            var journalView = (JournalHealthViewModel)RuntimeHelpers.GetUninitializedObject(typeof(JournalHealthViewModel));
            typeof(JournalHealthViewModel).GetField("profile", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(journalView, anna);
            typeof(JournalHealthViewModel).GetMethod("SaveTags", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(journalView, new object[] { journal, "#fever after #feverish and #back_pain" });
            Assert.True(IoC.Get<IEntityController>().Save());

            // After saving, each #name in the text holds # and the tag's id instead; "#back_pain"
            // went to the stored "Back_Pain", and GetRealText turns ids back into names in the
            // tags' own case.
            var ids = new[] { "fever", "feverish", "Back_Pain" }.Select(n => journal.Tags.Single(t => t.Name == n).TagId).ToList();
            Assert.Equal($"#{ids[0]} after #{ids[1]} and #{ids[2]}", journal.Text);
            Assert.Equal("#fever after #feverish and #Back_Pain", Journal.GetRealText(journal.Text, journal.Tags));
            using (var db = Program.Stored())
            {
                var stored = db.JournalHealth.Include("Tags").Single(j => j.JournalId == journal.JournalId);
                Assert.Equal(journal.Text, stored.Text);
                Assert.Equal(ids.OrderBy(i => i), stored.Tags.Select(t => t.TagId).OrderBy(i => i));
                // Four seeded tags plus the new fever and feverish for Anna; Back_Pain was reused,
                // not duplicated.
                Assert.Equal(6, db.Tags.Count());
            }
        }

        [Fact]
        public void TextTagLinksTheTagsAndMarksTheSearch()
        {
            var fever = new Tag { Name = "fever" };
            var unknown = Guid.NewGuid();
            var journal = new Journal { Text = $"Fever: #{fever.TagId}\n#{unknown} feverish", Tags = { fever }, SearchText = "fev" };
            // Trace: "fev" is wrapped in <s> wherever it occurs, in any case, keeping the text's
            // own letters; the known id becomes an <a> with its guid and a "#fever" tooltip and
            // shows #fever; the newline becomes <LineBreak/>; the id with no tag stays as plain
            // #id.
            Assert.Equal($"<s>Fev</s>er: <a>guid:{fever.TagId};tooltip:#fever;#<s>fev</s>er</a><LineBreak/>#{unknown} <s>fev</s>erish", journal.TextTag);
        }

        [Fact]
        public async Task AddRangeFromAWorkerThreadRaisesOneNotice()
        {
            var items = new ContinuousCollection<int>();
            var notices = 0;
            items.CollectionChanged += (o, e) => notices++;
            // Three items added from a thread-pool thread raise one CollectionChanged and the
            // empty array raises none, so one notice and three items.
            await Task.Run(() => items.AddRange(new[] { 1, 2, 3 }));
            items.AddRange(new int[0]);
            Assert.Equal((1, 3), (notices, items.Count));
        }
    }
}

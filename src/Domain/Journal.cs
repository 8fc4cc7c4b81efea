/*
 * Entity for one health journal entry of a profile. Its text can hold tag references, written as
 * "#" followed by a tag's Guid. TextTag turns the text into markup, where each known reference
 * becomes an <a> element, each hit of SearchText is wrapped in <s>, and line breaks become
 * <LineBreak/>. The static helpers pull "#word" tag words out of text and swap Guid references
 * back to "#Name".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Caliburn.Micro;

namespace SoltaRia.GooPatient.Domain
{
    [Table("JournalHealth")]
    public class Journal : PropertyChangedBase
    {
        /// <summary>
        /// This matches "#" followed by a Guid in 8-4-4-4-12 hex form, and group 1 captures the
        /// Guid.
        /// </summary>
        private const string TagReference = @"#([0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12})";

        public Journal()
        {
            // Start defaults to the creation time. The navigation collections start empty, so tags
            // and files can be added before EF attaches the entity.
            JournalId = Guid.NewGuid();
            Start = DateTime.Now;
            Tags = new HashSet<Tag>();
            Files = new ObservableCollection<File>();
        }

        public Guid JournalId { get; set; }

        public Guid ProfileId { get; set; }

        public string Text { get; set; }

        public DateTime? Start { get; set; }

        public DateTime? End { get; set; }

        public short? HealthLevel { get; set; }

        public virtual Profile Profile { get; set; }

        public virtual ICollection<Tag> Tags { get; set; }

        public virtual ObservableCollection<File> Files { get; set; }

        [NotMapped]
        public double RealHealthLevel
        {
            // A null level reads as 0. The setter truncates, so 3.7 is stored as 3.
            get { return HealthLevel ?? 0; }
            set { HealthLevel = (short)value; }
        }

        [NotMapped]
        public string SearchText { get; set; }

        /// <summary>
        /// This gives only Start when End is null or equal to Start, and "Start - End" in short
        /// date format otherwise.
        /// </summary>
        public string DatePeriod => End.HasValue && End != Start ? $"{Start:d} - {End:d}" : $"{Start:d}";

        public string TextTag
        {
            get
            {
                if (Text == null)
                {
                    return null;
                }
                var builder = new StringBuilder();
                var last = 0;
                foreach (Match m in Regex.Matches(Text, TagReference))
                {
                    // Text between references is kept with search hits marked.
                    builder.Append(Mark(Text.Substring(last, m.Index - last)));
                    // Guid.Parse cannot fail here because the regex has already checked the
                    // format. A reference whose Guid matches none of this entry's Tags stays as
                    // raw text.
                    var tag = Tags.FirstOrDefault(t => t.TagId == Guid.Parse(m.Groups[1].Value));
                    builder.Append(tag == null ? m.Value : $"<a>guid:{tag.TagId};tooltip:{tag.HashName};{Mark(tag.HashName)}</a>");
                    last = m.Index + m.Length;
                }
                builder.Append(Mark(Text.Substring(last)));
                return builder.Replace("\r\n", "<LineBreak/>").Replace("\n", "<LineBreak/>").ToString();
            }
        }

        private string Mark(string text)
        {
            // The search text is escaped, so it matches literally and ignoring case, and each hit
            // keeps its own casing inside <s>.
            return string.IsNullOrEmpty(SearchText) ? text
                : Regex.Replace(text, Regex.Escape(SearchText), m => $"<s>{m.Value}</s>", RegexOptions.IgnoreCase);
        }

        public static IEnumerable<string> GetTagsWords(string text)
        {
            // Words are made distinct ignoring case, keeping the first spelling, and ordered
            // longest first. "#Head #head #headache" gives "headache", "Head".
            return Regex.Matches(text ?? string.Empty, @"#(\w+)").Cast<Match>().Select(m => m.Groups[1].Value)
                .Distinct(StringComparer.OrdinalIgnoreCase).OrderByDescending(w => w.Length).ToList();
        }

        public static string GetRealText(string text, IEnumerable<Tag> tags)
        {
            // An unmatched Guid is written back as "#" plus the Guid text. Null text returns null.
            return text == null ? null : Regex.Replace(text, TagReference,
                m => "#" + (tags.FirstOrDefault(t => t.TagId == Guid.Parse(m.Groups[1].Value))?.Name ?? m.Groups[1].Value));
        }
    }
}

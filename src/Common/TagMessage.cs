/*
 * Pairs a Messages value with a tag, given either as an identifier object or as a Tag entity. Each
 * constructor sets only one of TagGuid and Tag and leaves the other null.
 */
namespace SoltaRia.GooPatient.Common
{
    using Domain;

    public class TagMessage
    {
        public TagMessage(Messages messages, object tagGuid)
        {
            Messages = messages;
            TagGuid = tagGuid;
        }

        public TagMessage(Messages messages, Tag tag)
        {
            Messages = messages;
            Tag = tag;
        }

        public object TagGuid { get; set; }

        public Tag Tag { get; set; }

        public Messages Messages { get; set; }
    }
}

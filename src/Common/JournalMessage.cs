/*
 * Pairs a Messages value with the JournalViewModel it concerns, as a message payload with settable
 * properties.
 */
namespace SoltaRia.GooPatient.Common
{
    using ViewModels;

    public class JournalMessage
    {
        public JournalMessage(Messages messages, JournalViewModel journal)
        {
            Messages = messages;
            Journal = journal;
        }

        public JournalViewModel Journal { get; set; }

        public Messages Messages { get; set; }
    }
}

/*
 * Pairs a Messages value with the FileViewModel it concerns, as a message payload with settable
 * properties.
 */
namespace SoltaRia.GooPatient.Common
{
    using ViewModels;

    public class FileMessage
    {
        public FileMessage(Messages messages, FileViewModel file)
        {
            Messages = messages;
            File = file;
        }

        public FileViewModel File { get; set; }

        public Messages Messages { get; set; }
    }
}

/*
 * Carries an error text and a dialog title, tagged with a Messages value, as a message payload;
 * the title defaults to a generic apology.
 */
namespace SoltaRia.GooPatient.Common
{
    public class ErrorMessage
    {
        public ErrorMessage(Messages messages, string error, string title = "Oops! Something went wrong")
        {
            Messages = messages;
            Error = error;
            Title = title;
        }

        public string Title { get; set; }

        public string Error { get; set; }

        public Messages Messages { get; set; }
    }
}

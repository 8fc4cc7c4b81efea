/*
 * Pairs a Messages value with the ProfileViewModel it concerns, as a message payload with settable
 * properties.
 */
namespace SoltaRia.GooPatient.Common
{
    using ViewModels;


    public class ProfileMessage
    {
        public ProfileMessage(Messages messages, ProfileViewModel profile)
        {
            Messages = messages;
            Profile = profile;
        }

        public ProfileViewModel Profile { get; set; }

        public Messages Messages { get; set; }
    }
}

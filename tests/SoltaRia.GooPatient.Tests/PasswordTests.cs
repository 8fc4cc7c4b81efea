using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Helpers;
using Xunit;

namespace SoltaRia.GooPatient.Tests
{
    // Job 3 and the password option of job 19.
    public class PasswordTests
    {
        [SkippableFact]
        public void TheDatabaseOpensWithItsPasswordOrTheEmailHash()
        {
            var controller = Program.Open();
            Assert.True(EntityController.CheckDataBase(""));

            controller.SetPassword("secret", "anna@example.com");
            Assert.True(EntityController.CheckDataBase("secret"));
            Assert.False(EntityController.CheckDataBase("Secret"));
            Assert.False(EntityController.CheckDataBase(""));
            Assert.True(EntityController.CheckDataBase(Password.CalculateMD5Hash("anna@example.com")));
            Assert.False(EntityController.CheckDataBase(Password.CalculateMD5Hash("ben@example.com")));

            controller.SetPassword("", "anna@example.com");
            Assert.True(EntityController.CheckDataBase(""));
        }
    }
}

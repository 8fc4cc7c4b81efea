/*
 * Tests the database password: CheckDataBase tells whether the current file opens with a given
 * key, and SetPassword changes the key of the controller's database. Each test works on its own
 * fresh copy from Program.Open.
 */
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Helpers;
using SoltaRia.GooPatient.Properties;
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
            // The shipped copy has no password, so the empty one opens it.
            Assert.True(EntityController.CheckDataBase(""));

            // Afterwards the exact password opens the file (case matters), and so does the MD5
            // hash of the email given with it; another email's hash does not.
            Assert.True(controller.SetPassword("secret", "anna@example.com"));
            Assert.True(EntityController.CheckDataBase("secret"));
            Assert.False(EntityController.CheckDataBase("Secret"));
            Assert.False(EntityController.CheckDataBase(""));
            Assert.True(EntityController.CheckDataBase(Password.CalculateMD5Hash("anna@example.com")));
            Assert.False(EntityController.CheckDataBase(Password.CalculateMD5Hash("ben@example.com")));

            // An empty password removes the key again.
            controller.SetPassword("", "anna@example.com");
            Assert.True(EntityController.CheckDataBase(""));
        }

        [SkippableFact]
        public void AFileThatCannotBeReadOpensForNoPasswordAndTakesNone()
        {
            var controller = Program.Open();
            var recorder = new Recorder();
            // A file of plain text fails every check, and SetPassword publishes a single
            // ErrorMessage instead of throwing.
            System.IO.File.WriteAllText(Settings.Default.DataBasePath, "not a database");
            Assert.False(EntityController.CheckDataBase(""));
            Assert.False(EntityController.CheckDataBase("secret"));
            Assert.False(controller.SetPassword("secret", "anna@example.com"));
            Assert.IsType<ErrorMessage>(Assert.Single(recorder.Messages));

            // No file chosen yet (the first start): loading goes on and picks the default database.
            Settings.Default.DataBasePath = "";
            Assert.True(EntityController.CheckDataBase(""));
        }
    }
}

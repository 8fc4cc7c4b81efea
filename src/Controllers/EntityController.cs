/*
 * Owns the Entity Framework context for the application's SQLite database, along with the password
 * record kept in its Login table. Initialize resolves and saves the database path, replaces any
 * earlier context, and hands the new one to the IEntityService from the IoC container; Save and
 * Shutdown then work on that context. Password checks and changes bypass the context and use raw
 * SQLite connections, reading the stored hash, salt and email through Security. Failures in saving
 * or setting a password are published as ErrorMessage on the UI thread instead of being thrown.
 */
namespace SoltaRia.GooPatient.Controllers
{
    using Applications.Services;
    using Caliburn.Micro;
    using Common;
    using Domain;
    using Helpers;
    using Resources;
    using System;
    using System.ComponentModel.Composition;
    using System.Data.Entity.Core;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using SQLite = System.Data.SQLite;

    [Export(typeof(IEntityController))]
    public class EntityController : IEntityController
    {
        private const string ResourcesDirectoryName = "Resources";

        public GooPatientContext GooPatientContext { get; set; }

        public IEntityService EntityService { get; set; }

        public bool HasChanges
        {
            get
            {
                // False when Initialize has not yet created a context.
                return GooPatientContext?.HasChanges ?? false;
            }
        }

        public void Initialize()
        {
            // An empty setting falls back to the user's Pictures folder for files, and to
            // GooPatient\goopatient.sqlite under the roaming application data folder for the
            // database.
            if(string.IsNullOrEmpty(Properties.Settings.Default.FilesPath))
                Properties.Settings.Default.FilesPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

            if(string.IsNullOrEmpty(Properties.Settings.Default.DataBasePath))
                Properties.Settings.Default.DataBasePath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GooPatient", "goopatient.sqlite");

            // If the configured file is missing, the path is switched to goopatient.sqlite beside
            // the running executable, without checking that this file exists either. Whichever
            // path results is saved into the settings.
            if(!System.IO.File.Exists(Properties.Settings.Default.DataBasePath))
                Properties.Settings.Default.DataBasePath = Path.GetDirectoryName(
                    Process.GetCurrentProcess().MainModule.FileName) + @"\goopatient.sqlite";

            Properties.Settings.Default.Save();

            // Calling Initialize again disposes the previous context, so any unsaved changes in it
            // are lost.
            GooPatientContext?.Dispose();
            EntityService = null;

            // The new context is built from the saved path and then assigned to the service's
            // Entities, replacing the disposed one.
            GooPatientContext = new GooPatientContext(Properties.Settings.Default.DataBasePath);
            GooPatientContext.Configuration.AutoDetectChangesEnabled = true;
            GooPatientContext.Configuration.ProxyCreationEnabled = true;
            GooPatientContext.Configuration.LazyLoadingEnabled = true;

            EntityService = IoC.Get<IEntityService>();
            EntityService.Entities = GooPatientContext;
        }

        public void Query()
        {
            string query = string.Format("select * from journalhealth;");

            SQLite.SQLiteConnection conn = null;
            try
            {
                using(conn = new SQLite.SQLiteConnection(@"Data Source=" + Properties.Settings.Default.DataBasePath))
                {
                    conn.Open();

                    using(var command = new SQLite.SQLiteCommand(query, conn))
                    {
                        var reader = command.ExecuteReader();
                        while(reader.Read())
                        {
                            reader.GetValue(3);
                        }
                    }

                    conn.Close();
                }
            }
            catch(Exception)
            { }
        }

        /// <summary>
        /// Returns true whenever no stored password hash was read. That includes a read failure
        /// when the file did not exist beforehand. Otherwise it defers to CheckPassword.
        /// </summary>
        public static bool CheckDataBase(string password)
        {
            // A database file that is there but cannot be read is not taken as unprotected. A missing
            // one is left to Initialize, which falls back to the default file.
            var exists = System.IO.File.Exists(Properties.Settings.Default.DataBasePath);
            var security = new Security();
            if(security.Failed && exists)
                return false;
            if(string.IsNullOrEmpty(security.Dbpass))
                return true;

            return CheckPassword(password, security.Dbpass, security.Salt, security.Dbemail);
        }

        /// <summary>
        /// Empty input always fails. The input is first verified against the stored hash and salt.
        /// Failing that, a 32-character input is also accepted when its upper-cased form equals
        /// Password.CalculateMD5Hash of the stored email, which needs a stored email.
        /// </summary>
        private static bool CheckPassword(string checkpassword, string password, string salt, string email)
        {
            if(string.IsNullOrEmpty(checkpassword))
                return false;

            var pass = new Password(salt, password);
            if(pass.Verify(checkpassword.ToCharArray()))
                return true;

            if(checkpassword.Length == 32 && !string.IsNullOrEmpty(email))
            {
                string emailHash = Password.CalculateMD5Hash(email);
                if(checkpassword.ToUpper() == emailHash)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false without touching the database when email is empty. An empty password
        /// stores an empty hash and salt, which CheckDataBase then treats as no password at all.
        /// </summary>
        public bool SetPassword(string password, string email)
        {
            // Read before the write, so that its Dbemail tells whether a Login row already exists
            // and which email identifies it.
            var security = new Security();
            if(string.IsNullOrEmpty(email))
                return false;

            string pass = string.Empty;
            string salt = string.Empty;
            if(!string.IsNullOrEmpty(password))
            {
                var passwd = new Password(password.ToCharArray());
                pass = passwd.Hash;
                salt = passwd.Salt;
            }

            string queryInsert = "INSERT INTO login(Password, Email, Salt) VALUES(@password, @email, @salt);";
            string queryUpdate = "UPDATE Login SET Email=@email, Password=@password, Salt=@salt WHERE Email=@oldEmail;";

            SQLite.SQLiteConnection conn = null;
            try
            {
                using(conn = new SQLite.SQLiteConnection(@"Data Source=" + Properties.Settings.Default.DataBasePath))
                {
                    conn.Open();

                    // No stored email means there is no row to update, so a new row is inserted.
                    // Otherwise, rows carrying the old email get the new email, hash and salt.
                    if(string.IsNullOrEmpty(security.Dbemail))
                    { 
                        using(var command = new SQLite.SQLiteCommand(queryInsert, conn))
                        {
                            command.Parameters.AddWithValue("@password", pass);
                            command.Parameters.AddWithValue("@email", email);
                            command.Parameters.AddWithValue("@salt", salt);
                            command.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        using(var command = new SQLite.SQLiteCommand(queryUpdate, conn))
                        {
                            command.Parameters.AddWithValue("@password", pass);
                            command.Parameters.AddWithValue("@email", email);
                            command.Parameters.AddWithValue("@salt", salt);
                            command.Parameters.AddWithValue("@oldEmail", security.Dbemail);
                            command.ExecuteNonQuery();
                        }
                    }
                    conn.Close();
                }
                return true;
            }
            catch(Exception ex)
            {
                // Any failure, including an unreadable database, is reported on the UI thread and
                // turns into a false result.
                IoC.Get<IEventAggregator>().PublishOnUIThread(new ErrorMessage(Messages.ShowErorr, ex.Message, "Oops! Something went wrong"));
                return false;
            }
        }

        /// <summary>
        /// Unsaved changes in the context are not written before it is disposed.
        /// </summary>
        public void Shutdown()
        {
            GooPatientContext?.Dispose();
        }

        /// <summary>
        /// Returns true only when SaveChanges completes. Validation errors and update errors get
        /// their own formatted texts, the latter using the inner exception's message. Any other
        /// exception, including a NullReferenceException before Initialize, is shown with its own
        /// message.
        /// </summary>
        public bool Save()
        {
            var result = false;

            try
            {
                GooPatientContext.SaveChanges();
                result = true;
            }
            catch(System.ComponentModel.DataAnnotations.ValidationException ex)
            {
                IoC.Get<IEventAggregator>().PublishOnUIThread(new ErrorMessage(Messages.ShowErorr,
                    string.Format(CultureInfo.CurrentCulture, Strings.SaveErrorInvalidEntities, ex.Message), "Oops! Something went wrong"));
            }
            catch(UpdateException e)
            {
                IoC.Get<IEventAggregator>().PublishOnUIThread(new ErrorMessage(Messages.ShowErorr,
                    string.Format(CultureInfo.CurrentCulture, Strings.SaveErrorInvalidFields, e.InnerException?.Message),
                    "Oops! Something went wrong"));
            }
            catch(Exception ex)
            {
                IoC.Get<IEventAggregator>().PublishOnUIThread(new ErrorMessage(Messages.ShowErorr, ex.Message, "Oops! Something went wrong"));
            }

            return result;
        }
    }

    /// <summary>
    /// Loads the stored login record when constructed. Columns are read by position as hash, email
    /// and salt. If the table holds several rows, each non-null column keeps the value from the
    /// last row that has one.
    /// </summary>
    public class Security
    {
        public string Dbpass = string.Empty;
        public string Dbemail = string.Empty;
        public string Salt = string.Empty;
        /// <summary>
        /// Set when opening the database or reading Login throws. The fields then keep their
        /// defaults, or whatever was read before the failure.
        /// </summary>
        public bool Failed;

        public Security()
        {
            try
            {
                using(SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(@"Data Source=" + Properties.Settings.Default.DataBasePath))
                {
                    conn.Open();
                    using(SQLite.SQLiteCommand command = new SQLite.SQLiteCommand("select * from Login", conn))
                    using(SQLite.SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while(reader.Read())
                        {
                            if(!reader.IsDBNull(0))
                                Dbpass = reader.GetString(0);
                            if(!reader.IsDBNull(1))
                                Dbemail = reader.GetString(1);
                            if(!reader.IsDBNull(2))
                                Salt = reader.GetString(2);
                        }
                    }
                    conn.Close();
                }
            }
            catch(Exception)
            {
                Failed = true;
            }
        }
    }
}

// Strongly typed access to the Strings resources (Strings.resx and its satellites).
namespace SoltaRia.GooPatient.Resources
{
    using System.Globalization;
    using System.Resources;

    public class Strings
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        public static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("SoltaRia.GooPatient.Resources.Strings", typeof(Strings).Assembly));

        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string Add => ResourceManager.GetString("Add", resourceCulture);
        public static string AgeColon => ResourceManager.GetString("AgeColon", resourceCulture);
        public static string Allergies => ResourceManager.GetString("Allergies", resourceCulture);
        public static string Allergy => ResourceManager.GetString("Allergy", resourceCulture);
        public static string AllRecords => ResourceManager.GetString("AllRecords", resourceCulture);
        public static string Analyses => ResourceManager.GetString("Analyses", resourceCulture);
        public static string Asian => ResourceManager.GetString("Asian", resourceCulture);
        public static string AttachFile => ResourceManager.GetString("AttachFile", resourceCulture);
        public static string Backup => ResourceManager.GetString("Backup", resourceCulture);
        public static string BirthDate => ResourceManager.GetString("BirthDate", resourceCulture);
        public static string Black => ResourceManager.GetString("Black", resourceCulture);
        public static string BloodType => ResourceManager.GetString("BloodType", resourceCulture);
        public static string BloodTypeColon => ResourceManager.GetString("BloodTypeColon", resourceCulture);
        public static string BodyOutlines => ResourceManager.GetString("BodyOutlines", resourceCulture);
        public static string Browse => ResourceManager.GetString("Browse", resourceCulture);
        public static string BuyNow => ResourceManager.GetString("BuyNow", resourceCulture);
        public static string BuyNowText => ResourceManager.GetString("BuyNowText", resourceCulture);
        public static string Calendar => ResourceManager.GetString("Calendar", resourceCulture);
        public static string Cancel => ResourceManager.GetString("Cancel", resourceCulture);
        public static string CaptureImage => ResourceManager.GetString("CaptureImage", resourceCulture);
        public static string Category => ResourceManager.GetString("Category", resourceCulture);
        public static string ChangePassword => ResourceManager.GetString("ChangePassword", resourceCulture);
        public static string Clear => ResourceManager.GetString("Clear", resourceCulture);
        public static string Close => ResourceManager.GetString("Close", resourceCulture);
        public static string Colors => ResourceManager.GetString("Colors", resourceCulture);
        public static string Company => ResourceManager.GetString("Company", resourceCulture);
        public static string Condition => ResourceManager.GetString("Condition", resourceCulture);
        public static string Conditions => ResourceManager.GetString("Conditions", resourceCulture);
        public static string CreateProfile => ResourceManager.GetString("CreateProfile", resourceCulture);
        public static string CreateTag => ResourceManager.GetString("CreateTag", resourceCulture);
        public static string Dark => ResourceManager.GetString("Dark", resourceCulture);
        public static string DatabaseFile => ResourceManager.GetString("DatabaseFile", resourceCulture);
        public static string Date => ResourceManager.GetString("Date", resourceCulture);
        public static string DateEnded => ResourceManager.GetString("DateEnded", resourceCulture);
        public static string DateStarted => ResourceManager.GetString("DateStarted", resourceCulture);
        public static string Delete => ResourceManager.GetString("Delete", resourceCulture);
        public static string DeleteProfile => ResourceManager.GetString("DeleteProfile", resourceCulture);
        public static string DeleteProfileMessage => ResourceManager.GetString("DeleteProfileMessage", resourceCulture);
        public static string DeleteRecordMessage => ResourceManager.GetString("DeleteRecordMessage", resourceCulture);
        public static string DOBColon => ResourceManager.GetString("DOBColon", resourceCulture);
        public static string Doctors => ResourceManager.GetString("Doctors", resourceCulture);
        public static string Dosage => ResourceManager.GetString("Dosage", resourceCulture);
        public static string Edit => ResourceManager.GetString("Edit", resourceCulture);
        public static string EditTagCommandText => ResourceManager.GetString("EditTagCommandText", resourceCulture);
        public static string EmailAddress => ResourceManager.GetString("EmailAddress", resourceCulture);
        public static string EmergencyContact => ResourceManager.GetString("EmergencyContact", resourceCulture);
        public static string EmergencyContacts => ResourceManager.GetString("EmergencyContacts", resourceCulture);
        public static string EndDate => ResourceManager.GetString("EndDate", resourceCulture);
        public static string ExpirationDate => ResourceManager.GetString("ExpirationDate", resourceCulture);
        public static string Female => ResourceManager.GetString("Female", resourceCulture);
        public static string Files => ResourceManager.GetString("Files", resourceCulture);
        public static string FilesFolder => ResourceManager.GetString("FilesFolder", resourceCulture);
        public static string FlipHorizontal => ResourceManager.GetString("FlipHorizontal", resourceCulture);
        public static string FlipVertical => ResourceManager.GetString("FlipVertical", resourceCulture);
        public static string FullName => ResourceManager.GetString("FullName", resourceCulture);
        public static string HealthCard => ResourceManager.GetString("HealthCard", resourceCulture);
        public static string HealthJournal => ResourceManager.GetString("HealthJournal", resourceCulture);
        public static string HealthJournalWithTag => ResourceManager.GetString("HealthJournalWithTag", resourceCulture);
        public static string HealthReport => ResourceManager.GetString("HealthReport", resourceCulture);
        public static string Highlighter => ResourceManager.GetString("Highlighter", resourceCulture);
        public static string Immunization => ResourceManager.GetString("Immunization", resourceCulture);
        public static string Immunizations => ResourceManager.GetString("Immunizations", resourceCulture);
        public static string Indian => ResourceManager.GetString("Indian", resourceCulture);
        public static string InsertTag => ResourceManager.GetString("InsertTag", resourceCulture);
        public static string InsurancePolicy => ResourceManager.GetString("InsurancePolicy", resourceCulture);
        public static string Insurances => ResourceManager.GetString("Insurances", resourceCulture);
        public static string InsuranceType => ResourceManager.GetString("InsuranceType", resourceCulture);
        public static string Language => ResourceManager.GetString("Language", resourceCulture);
        public static string Latino => ResourceManager.GetString("Latino", resourceCulture);
        public static string Light => ResourceManager.GetString("Light", resourceCulture);
        public static string LoadingText => ResourceManager.GetString("LoadingText", resourceCulture);
        public static string Male => ResourceManager.GetString("Male", resourceCulture);
        public static string Medication => ResourceManager.GetString("Medication", resourceCulture);
        public static string Medications => ResourceManager.GetString("Medications", resourceCulture);
        public static string Name => ResourceManager.GetString("Name", resourceCulture);
        public static string Notes => ResourceManager.GetString("Notes", resourceCulture);
        public static string Ok => ResourceManager.GetString("Ok", resourceCulture);
        public static string Open => ResourceManager.GetString("Open", resourceCulture);
        public static string Options => ResourceManager.GetString("Options", resourceCulture);
        public static string Paint => ResourceManager.GetString("Paint", resourceCulture);
        public static string Palette => ResourceManager.GetString("Palette", resourceCulture);
        public static string Password => ResourceManager.GetString("Password", resourceCulture);
        public static string PasswordEmailWindowText => ResourceManager.GetString("PasswordEmailWindowText", resourceCulture);
        public static string PasswordForgetText => ResourceManager.GetString("PasswordForgetText", resourceCulture);
        public static string PasswordSet => ResourceManager.GetString("PasswordSet", resourceCulture);
        public static string PasswordWindowText => ResourceManager.GetString("PasswordWindowText", resourceCulture);
        public static string Phone => ResourceManager.GetString("Phone", resourceCulture);
        public static string PleaseTryAgain => ResourceManager.GetString("PleaseTryAgain", resourceCulture);
        public static string PolicyNumber => ResourceManager.GetString("PolicyNumber", resourceCulture);
        public static string Print => ResourceManager.GetString("Print", resourceCulture);
        public static string PrintWindowTitle => ResourceManager.GetString("PrintWindowTitle", resourceCulture);
        public static string Problems => ResourceManager.GetString("Problems", resourceCulture);
        public static string Procedure => ResourceManager.GetString("Procedure", resourceCulture);
        public static string Procedures => ResourceManager.GetString("Procedures", resourceCulture);
        public static string Profiles => ResourceManager.GetString("Profiles", resourceCulture);
        public static string Race => ResourceManager.GetString("Race", resourceCulture);
        public static string RaceColon => ResourceManager.GetString("RaceColon", resourceCulture);
        public static string Rating => ResourceManager.GetString("Rating", resourceCulture);
        public static string Records => ResourceManager.GetString("Records", resourceCulture);
        public static string Relation => ResourceManager.GetString("Relation", resourceCulture);
        public static string Remove => ResourceManager.GetString("Remove", resourceCulture);
        public static string Reset => ResourceManager.GetString("Reset", resourceCulture);
        public static string ResetFilter => ResourceManager.GetString("ResetFilter", resourceCulture);
        public static string RestartProgramMessage => ResourceManager.GetString("RestartProgramMessage", resourceCulture);
        public static string Rh => ResourceManager.GetString("Rh", resourceCulture);
        public static string RhNegative => ResourceManager.GetString("RhNegative", resourceCulture);
        public static string RhPositive => ResourceManager.GetString("RhPositive", resourceCulture);
        public static string RotateLeft => ResourceManager.GetString("RotateLeft", resourceCulture);
        public static string RotateRight => ResourceManager.GetString("RotateRight", resourceCulture);
        public static string RoundPen => ResourceManager.GetString("RoundPen", resourceCulture);
        public static string SaveErrorInvalidEntities => ResourceManager.GetString("SaveErrorInvalidEntities", resourceCulture);
        public static string SaveErrorInvalidFields => ResourceManager.GetString("SaveErrorInvalidFields", resourceCulture);
        public static string SearchHint => ResourceManager.GetString("SearchHint", resourceCulture);
        public static string SelectReport => ResourceManager.GetString("SelectReport", resourceCulture);
        public static string Sex => ResourceManager.GetString("Sex", resourceCulture);
        public static string SexColon => ResourceManager.GetString("SexColon", resourceCulture);
        public static string ShortName => ResourceManager.GetString("ShortName", resourceCulture);
        public static string SortByName => ResourceManager.GetString("SortByName", resourceCulture);
        public static string SquarePen => ResourceManager.GetString("SquarePen", resourceCulture);
        public static string StartDate => ResourceManager.GetString("StartDate", resourceCulture);
        public static string Symptoms => ResourceManager.GetString("Symptoms", resourceCulture);
        public static string TagAlreadyExistsMessage => ResourceManager.GetString("TagAlreadyExistsMessage", resourceCulture);
        public static string TagCommandText => ResourceManager.GetString("TagCommandText", resourceCulture);
        public static string TagExistsMessage => ResourceManager.GetString("TagExistsMessage", resourceCulture);
        public static string TagExistsTitle => ResourceManager.GetString("TagExistsTitle", resourceCulture);
        public static string TagInUse => ResourceManager.GetString("TagInUse", resourceCulture);
        public static string TagName => ResourceManager.GetString("TagName", resourceCulture);
        public static string Tags => ResourceManager.GetString("Tags", resourceCulture);
        public static string Text => ResourceManager.GetString("Text", resourceCulture);
        public static string Theme => ResourceManager.GetString("Theme", resourceCulture);
        public static string Trackers => ResourceManager.GetString("Trackers", resourceCulture);
        public static string Triggers => ResourceManager.GetString("Triggers", resourceCulture);
        public static string UnexpectedMessage => ResourceManager.GetString("UnexpectedMessage", resourceCulture);
        public static string White => ResourceManager.GetString("White", resourceCulture);
        public static string WrongPassword => ResourceManager.GetString("WrongPassword", resourceCulture);
    }
}

/*
 * Enumerates message identifiers for actions on profiles, journals, tags and files, and for
 * database loading, views and errors.
 */
namespace SoltaRia.GooPatient.Common
{
    public enum Messages
    {
        AddProfile,
        CreateProfile,
        DeleteJournal,
        DeleteTag,
        EditJournal,
        EditTag,
        LoadDataBase,
        OpenJournal,
        OpenProfile,
        RemoveFile,
        RemoveProfile,
        SetTagFilter,
        ShowErorr,
        ShowProfilesView
    }
}

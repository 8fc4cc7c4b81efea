/*
 * Dialog for picking a tag to insert into a journal. The constructor loads the profile's tags
 * through IEntityService and wires InsrtTag, which stores the chosen tag in SelectedTag and
 * confirms. CVS lazily wraps those tags in a name-sorted view with Filter attached. Name and
 * SelectedCategory refresh that view, and AddTag saves Name as a new tag and selects it.
 */
using SoltaRia.GooPatient.Applications.Services;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Domain;
using Caliburn.Micro;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;

namespace SoltaRia.GooPatient.ViewModels
{
    public class InsertTagViewModel : ChildDialogScreen
    {
        private readonly Journal journal;

        public InsertTagViewModel(Journal journal)
        {
            this.journal = journal;

            Tags = IoC.Get<IEntityService>().GetProfileTags(journal.ProfileId);
            // Enabled only when a tag is passed as the command parameter.
            InsrtTag = new DelegateCommand(InsrtTagMethod, CanInsertTag);
        }

        private bool CanInsertTag(object obj)
        {
            return obj != null;
        }

        /// <summary>
        /// SelectedTag is set before OK so the result is in place when the dialog closes.
        /// </summary>
        private void InsrtTagMethod(object obj)
        {
            SelectedTag = obj as Tag;
            OK();
        }

        public ICommand InsrtTag { get; set; }
        private CollectionViewSource cvs;
        public CollectionViewSource CVS
        {
            get
            {
                // Built on first read. TagsView re-enters this getter, but cvs is already assigned
                // by then, so it returns the same instance instead of recursing.
                if (cvs == null)
                {
                    cvs = new CollectionViewSource
                    {
                        Source = Tags
                    };
                    cvs.SortDescriptions.Clear();
                    cvs.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
                    TagsView.Filter = Filter;
                    NotifyOfPropertyChange("TagsView");
                }
                return cvs;
            }
            set
            {
                cvs = value;
            }
        }

        public ICollectionView TagsView
        {
            get { return CVS.View; }
        }

        public IEnumerable<Tag> Tags { get; }

        int selectedCategory;
        /// <summary>
        /// Zero means no category filter; any other value keeps only tags of that category.
        /// </summary>
        public int SelectedCategory
        {
            get { return selectedCategory; }
            set
            {
                selectedCategory = value;
                NotifyOfPropertyChange("SelectedCategory");
                TagsView.Refresh();
            }
        }

        Tag selectedTag;
        public Tag SelectedTag
        {
            get { return selectedTag; }
            set
            {
                selectedTag = value;
                NotifyOfPropertyChange("SelectedTag");
            }
        }

        private string name;
        /// <summary>
        /// Doubles as the filter prefix and the text saved by AddTag, so typing narrows the list.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                NotifyOfPropertyChange("Name");
                TagsView.Refresh();
            }
        }

        public void AddTag()
        {
            // An empty name or one starting with '#' is ignored. Clearing Name afterwards also
            // refreshes the view to show all tags again.
            if (!string.IsNullOrEmpty(Name) && !Name.StartsWith("#"))
            {
                var newTag = JournalHealthViewModel.SaveTag(Name, journal.Profile);
                Name = string.Empty;
                SelectedTag = newTag;
            }
        }

        /// <summary>
        /// Name matching is a case-insensitive prefix test, and a tag with an empty name always
        /// passes it. Example: Name "he", tag "Headache" in category 2: with SelectedCategory 2 or
        /// 0 it shows, with 3 it is hidden.
        /// </summary>
        private bool Filter(object tag)
        {
            var t = tag as Tag;

            var result = true;
            if (!string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(t.Name))
            {
                result = t.Name.ToLower().StartsWith(Name.ToLower());
            }
            if (SelectedCategory == 0)
                return result;
            return t.Category == SelectedCategory && result;
        }
    }
}

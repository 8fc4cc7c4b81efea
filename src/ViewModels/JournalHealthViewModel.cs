/*
 * Shows one profile's health journal entries and its tags, and lets the user filter, sort, add,
 * edit and delete them through dialogs. The constructor subscribes to the event aggregator, fills
 * the imported services, builds the commands and wraps Items and Tags in CollectionViewSources
 * whose filters read this view model's state. Data loads when a view is attached: the journal view
 * loads journals, and the tags view loads tags and month tags. Setting SelectedTag or SearchText
 * records which filter mode applies and refreshes the journal view, so only the most recent kind
 * of filter is active. Changes are saved through EntityController, and JournalMessage and
 * TagMessage events are routed to the same methods the commands use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using SoltaRia.GooPatient.Applications.Services;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Converters;
using SoltaRia.GooPatient.Data;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Helpers;
using SoltaRia.GooPatient.Report;
using SoltaRia.GooPatient.Resources;
using SoltaRia.GooPatient.Views;
using Caliburn.Micro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignThemes.Wpf;
using File = SoltaRia.GooPatient.Domain.File;

namespace SoltaRia.GooPatient.ViewModels
{
    /// <summary>
    /// Receives JournalMessage and TagMessage through the event aggregator it subscribes to in the
    /// constructor; Close unsubscribes it.
    /// </summary>
    public class JournalHealthViewModel : Screen, 
        IHandle<JournalMessage>, IHandle<TagMessage>
    {
        /// <summary>
        /// The profile whose journals and tags are shown; set once in the constructor and used to
        /// scope tag lookups and new journals.
        /// </summary>
        private readonly Profile profile;
        /// <summary>
        /// Backing field for Tags. The constructor reads Tags when building cvsTags, so the field
        /// is non-null afterwards, which SetTagFilterMethod relies on when it reads the field
        /// directly.
        /// </summary>
        private ContinuousCollection<Tag> tags;
        private ContinuousCollection<JournalViewModel> selectedItems;
        private CollectionViewSource cvs;
        private JournalViewModel selectedItem;
        private CollectionViewSource cvsTags;
        /// <summary>
        /// Tag category shown in the tags view: 0 or -1 show all of the profile's tags, 9 shows
        /// month tags sorted by month, and any other value matches Tag.Category.
        /// </summary>
        private int selectedCategory;
        private Tag selectedTag;
        private string searchText;
        /// <summary>
        /// The journal filter that Filter applies; it holds the enum's default until ApplyFilter
        /// sets it. Only one mode is active at a time, so a search replaces a tag filter and vice
        /// versa.
        /// </summary>
        private FilterMode mode ;
        /// <summary>
        /// Filled by IoC.BuildUp in the constructor, not by the caller.
        /// </summary>
        [Import]
        public IEntityService EntityService { get; set; }

        [Import]
        public IEntityController EntityController { get; set; }

        /// <summary>
        /// Viewmodel constructor
        /// </summary>
        public JournalHealthViewModel(Profile profile)
        {
            // The null-conditional call skips subscribing when the lookup yields null.
            var ea = IoC.Get<IEventAggregator>();
            // Subscribe to the event aggregator
            ea?.Subscribe(this);
            this.profile = profile;
            // BuildUp fills the [Import] properties, and it must run before any load or command
            // touches EntityService or EntityController.
            IoC.BuildUp(this);

            SetCategoryTag = new DelegateCommand(SetCategoryTagMethod);
            SetTag = new DelegateCommand(SetTagMethod);
            // CanSetTagFilter and CanOpenFile always return true, so these commands are always
            // enabled.
            SetTagFilter = new DelegateCommand(SetTagFilterMethod, CanSetTagFilter);
            OpenFile = new DelegateCommand(OpenFileMethod, CanOpenFile);

            EditProfile = new DelegateCommand(EditProfileMethod, CanEditProfile);
            EditTag = new DelegateCommand(EditTagMethod, CanEditTag);
            DeleteTag = new DelegateCommand(DeleteTagMethod, CanDeleteTag);

            // Has no CanExecute, so the command is always enabled; DeleteMethod checks its
            // parameter itself.
            DeleteCommand = new DelegateCommand(DeleteMethod);
            // cvsTags is built over Tags before SetTagsSort runs, because SetTagsSort and the
            // filter both work on cvsTags.View.
            cvsTags = new CollectionViewSource {Source = Tags};

            // SelectedCategory is still 0 here, so the initial sort is by Name or Date, depending
            // on the profile's IsNameSort.
            SetTagsSort();
            cvsTags.View.Filter = TagsFilter;

            Items = new ContinuousCollection<JournalViewModel>();
            // Refreshes RecordsCount whenever journals are added or removed; OnDeactivate detaches
            // this handler.
            Items.CollectionChanged += Items_CollectionChanged;

            CVS = new CollectionViewSource {Source = Items};
            // Lists the newest journals first, by their Start property.
            CVS.SortDescriptions.Add(new SortDescription("Start", ListSortDirection.Descending));
            // JournalsView is CVS.View, so the filter can only be set after CVS is assigned.
            JournalsView.Filter = Filter;
        }

        /// <summary>
        /// The same view model is bound to two views. When a JournalHealthView loads, journals
        /// load. When a TagsView (created by PaneContent) loads, tags load. Loading runs each time
        /// such a view is loaded and adds to the existing collections.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            if (view is JournalHealthView)
            {
                LoadJournals();
            }
            if (view is TagsView)
            {
                LoadTags();
            }
            base.OnViewLoaded(view);
        }

        protected override void OnDeactivate(bool close)
        {
            // Detaches the handler added in the constructor; Items keeps its contents.
            Items.CollectionChanged -= Items_CollectionChanged;
            base.OnDeactivate(close);
        }

        private void LoadJournals()
        {
            // The service lookup runs on a worker thread and Wait blocks the caller until it
            // finishes. What it found is added here, on the caller's thread, which the worker could
            // not reach while Wait blocks it. Journals already in profile.Journals are then added
            // as well.
            JournalViewModel[] found = { };
            Task.Factory.StartNew(() =>
            {
                // The query runs only when no journal in the service set belongs to this profile's
                // name. Otherwise found stays empty, and only profile.Journals supply items.
                if (EntityService.JournalHealth.Any(p => p.Profile.ProfileName == profile.ProfileName) == false)
                {
                    // Include eagerly loads each journal's profile, tags and files, so the journal
                    // view models have them without further queries.
                    var journals = EntityService.Entities.JournalHealth.Where(p => p.Profile.ProfileName == profile.ProfileName)
                        .Include(j => j.Profile)
                        .Include(t => t.Tags)
                        .Include(f => f.Files).ToArray();
                    // Writing to the captured local is visible to the caller after Wait returns,
                    // because Wait blocks until the task has completed.
                    found = journals.Select(j => new JournalViewModel(j)).ToArray();
                }
            }).Wait();
            Items.AddRange(found);
            Items.AddRange(profile.Journals.Select(j => new JournalViewModel(j)));
        }

        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // RecordsCount is computed from Items.Count and has no backing field, so a change
            // notification is all it needs.
            NotifyOfPropertyChange(() => RecordsCount);
        }

        private void LoadTags()
        {
            // Runs on a thread-pool thread without being awaited, so Tags fill in after LoadTags
            // has returned.
            Task.Run(() =>
            {
                Tags.AddRange(EntityService.Tags);
                // The guard tests DateTimeFormatInfo.CurrentInfo, while the names themselves are
                // read from AppBootstrapper.Culture.
                if (DateTimeFormatInfo.CurrentInfo != null)
                {
                    var months = AppBootstrapper.Culture.DateTimeFormat.MonthNames;
                    // MonthNames can include an empty trailing entry, which is skipped.
                    // MonthNumber is the name's index plus one, so the first name gets 1 and the
                    // twelfth gets 12.
                    foreach (var m in months.Where(m => !string.IsNullOrEmpty(m)))
                    {
                        // Month tags are built here without a ProfileId. TagsFilter shows them
                        // under category 9 whatever their profile.
                        Tags.Add(new Tag()
                        {
                            Name = m, IsMonth = true, MonthNumber = months.IndexOf(m) + 1
                        });
                    }
                }
            });

        }

        public ContinuousCollection<Tag> Tags
        {
            // Created on first read; the constructor's first read happens when it builds cvsTags.
            get { return tags ?? (tags = new ContinuousCollection<Tag>()); }
            set { tags = value; }
        }

        public ICommand EditCommand { get; set; }
        public ICommand DeleteCommand { get; set; }

        private bool CanEditTag(object obj)
        {
            // Enabled when the command parameter is a Tag or, failing that, when a tag is
            // selected.
            return (obj as Tag ?? SelectedTag) != null;
        }

        private void SetTagMethod(object obj)
        {
            // A parameter that is not a Tag becomes null, which clears SelectedTag and with it the
            // tag filter.
            Tag newtag = obj as Tag;
            SelectedTag = newtag;
        }

        private void SetCategoryTagMethod(object obj)
        {
            // The parameter's text must parse as an integer; for example "9" selects the calendar.
            // A non-numeric parameter throws a FormatException.
            int category = int.Parse(obj.ToString());
            SelectedCategory = category;
        }


        /// <summary>
        /// Each read creates a new TagsView and binds it to this view model. Once that view is
        /// loaded, OnViewLoaded sees a TagsView and loads tags.
        /// </summary>
        public UserControl PaneContent
        {
            get
            {
                var view = new TagsView();
                ViewModelBinder.Bind(this, view, null);
                return view;
            }
        }

        public ICommand SetCategoryTag { get; set; }

        public ICommand SetTag { get; set; }

        /// <summary>
        /// Journal Observable collection 
        /// </summary>
        public ContinuousCollection<JournalViewModel> Items { get; set; }

        public CollectionViewSource CVS
        {
            get { return cvs; }
            set
            {
                cvs = value;
            }
        }


        /// <summary>
        /// Null-conditional, so it returns null until CVS is assigned in the constructor.
        /// </summary>
        public ICollectionView JournalsView => CVS?.View;
        
        /// <summary>
        /// With 12 journals this gives "12 " followed by the localized Strings.Records text.
        /// </summary>
        public string RecordsCount => $"{Items.Count} {Strings.Records}";

        /// <summary>
        /// Re-runs Filter on every journal and re-sorts the view; called after any change to the
        /// filter inputs.
        /// </summary>
        internal void RefreshView()
        {
            JournalsView?.Refresh();
        }
        
        /// <summary>
        /// Selected journals
        /// </summary>
        public ContinuousCollection<JournalViewModel> SelectedItems => selectedItems ?? (selectedItems = new ContinuousCollection<JournalViewModel>())
            ;

        /// <summary>
        /// Selected journal in listview
        /// </summary>
        public JournalViewModel SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                NotifyOfPropertyChange("SelectedItem");
            }
        }

        public DelegateCommand EditProfile { get; set; }
        public DelegateCommand DeleteProfile { get; set; }
         
        /// <summary>
        /// Clearing SelectedTag also refreshes through ApplyFilter and sets the mode to Tag. With
        /// no tag selected, Filter then lets every journal through, even if SearchText still holds
        /// text.
        /// </summary>
        public void ResetFilter()
        {
            GetView(null);
            SelectedTag = null;
            RefreshView();
        }

        private void EditProfileMethod(object obj)
        {
            
        }

        /// <summary>
        /// Enabled whenever a profile was passed to the constructor.
        /// </summary>
        private bool CanEditProfile(object obj)
        {
            return profile != null;
        }

        public Profile Profile => profile;

        /// <summary>
        /// Accepts any object whose text is a Guid, such as the TagGuid of a TagMessage. A
        /// parameter that does not parse leaves SelectedTag unchanged, and an id with no matching
        /// tag sets it to null.
        /// </summary>
        private void SetTagFilterMethod(object tag)
        {
            Guid guid;
            if (Guid.TryParse(tag.ToString(), out guid))
            {
                SelectedTag = tags.FirstOrDefault(t => t.TagId.Equals(guid));
            }
        }

        private bool CanSetTagFilter(object tag)
        {
            return true;
        }

        /// <summary>
        /// Resolves the tag to edit and opens TagViewModel as a dialog. Only when the dialog closes
        /// with DialogResult true does it save, refresh the tags view and notify every listed
        /// journal that uses the tag.
        /// </summary>
        public async void EditTagMethod(object obj)
        {
            Guid guid;
            var selected = obj as Tag ?? SelectedTag;

            Tag editable = null;
            // This profile's tags from the service; they are passed to the dialog along with the
            // tag being edited.
            var tgs = EntityService.Tags.Where(t => t.ProfileId.Equals(profile.ProfileId));
            // When the selected tag's text is a Guid, the tag is looked up again among the
            // profile's service tags by that id. Otherwise the given object itself is edited. A
            // parsed id with no match returns without opening a dialog.
            if (selected != null && Guid.TryParse(selected.ToString(), out guid))
            {
                editable = tgs.FirstOrDefault(t => t.TagId.Equals(guid));
            }
            else
            {
                editable = selected;
            }

            if (editable == null)
            {
                return;
            }

            var vm = new TagViewModel(editable,tgs);
            // Saving happens in this closing handler, not after the awaited Show.
            vm.ViewClosingFinished += (o, e) =>
            {
                if (vm.DialogResult)
                {
                    EntityController.Save();
                    editable.Refresh();
                    RefreshTagsView();
                    // Journals that carry the tag raise a TextTag change, so their displayed text
                    // is re-read after the edit.
                    var journals = Items.Where(i => editable.Journals.Contains(i.Journal));
                    foreach (var journal in journals)
                    {
                        journal.NotifyOfPropertyChange("TextTag");
                    }
                }
            };
            await vm.Show();
        }

        /// <summary>
        /// A tag with no journals is removed from Tags, deleted from the context and saved. A tag
        /// still used by any journal is kept, and a dialog shows Strings.TagInUse as both its title
        /// and its message.
        /// </summary>
        private async void DeleteTagMethod(object obj)
        {
            var selected = obj as Tag ?? SelectedTag;
            if (selected.Journals.Any() == false)
            {
                Tags.Remove(selected);
                EntityController.GooPatientContext.DeleteObject(selected);
                EntityController.Save();
            }
            else 
            {
               
                var metroWindow = Application.Current.MainWindow as MetroWindow;
                // The resource dictionary applies the application's theme file to the Metro
                // dialog.
                var dialogSettings = new MetroDialogSettings()
                {
                    CustomResourceDictionary = new ResourceDictionary()
                    {
                        Source = new Uri("pack://application:,,,/Themes/MaterialDesignThemeDialog.xaml")
                    }
                };
                await metroWindow.ShowMessageAsync(Strings.TagInUse, Strings.TagInUse,
                    MessageDialogStyle.Affirmative, dialogSettings);
            }
        }

        public bool CanDeleteTag(object obj)
        {
            return (obj as Tag ?? SelectedTag) != null;
        }
         
        /// <summary>
        /// The width is stored on the profile. The getter builds a pixel GridLength from it, and
        /// the setter keeps only the numeric Value, dropping the unit type.
        /// </summary>
        public GridLength ColumnTagWidth
        {
            get
            {
                return new GridLength(Profile.GridSplitterWidth);
            }
            set { Profile.GridSplitterWidth = value.Value; }
        }

        /// <summary>
        /// Stored on the profile; a change re-sorts the tags view at once.
        /// </summary>
        public bool IsNameSort
        {
            get { return Profile.IsNameSort;}
            set
            {
                Profile.IsNameSort = value;
                SetTagsSort();
                NotifyOfPropertyChange("IsNameSort");
            }
        }

        /// <summary>
        /// Category 9 sorts by MonthNumber; any other category sorts by Name or Date. IsNameSort
        /// true gives ascending order and false gives descending. For example, category 9 with
        /// IsNameSort false lists month 12 first, and other categories with false list the most
        /// recent Date first.
        /// </summary>
        private void SetTagsSort()
        {
            if (SelectedCategory == 9)
            {
                cvsTags.View.SortDescriptions.Clear();
                cvsTags.View.SortDescriptions.Add(new SortDescription("MonthNumber",IsNameSort ? ListSortDirection.Ascending : ListSortDirection.Descending));
                return;
            }
            cvsTags.View.SortDescriptions.Clear();
            cvsTags.View.SortDescriptions.Add(new SortDescription(IsNameSort ? "Name" : "Date",IsNameSort ? ListSortDirection.Ascending : ListSortDirection.Descending));
        }

        public CollectionViewSource CVSTags => cvsTags;

        /// <summary>
        /// Non-tags never pass. Under category 9, month tags pass. For example, with category 3 a
        /// tag of this profile with Category 3 passes, while one with Category 2 or from another
        /// profile does not.
        /// </summary>
        private bool TagsFilter(object obj)
        {
            var tag = (obj as Tag);
            if (tag == null)
            {
                return false;
            }
            if (tag.IsMonth && SelectedCategory == 9)
            {
                return true;
            }
            // 0 and -1 both show every tag of the profile, whatever its category.
            if (SelectedCategory == 0 || SelectedCategory == -1)
            {
                return tag.ProfileId.Equals(Profile.ProfileId);
            }
            return tag.ProfileId.Equals(Profile.ProfileId) && tag.Category == SelectedCategory;
        }

        public ICollectionView TagsView => CVSTags.View;
        /// <summary>
        /// Does nothing when cvsTags or its view is null.
        /// </summary>
        internal void RefreshTagsView()
        {
            CVSTags?.View?.Refresh();
        }
         

        /// <summary>
        /// Sort descriptions are reset for the new category before the refresh.
        /// SelectedCategoryText has no backing field, so it is notified here.
        /// </summary>
        public int SelectedCategory
        {
            get { return selectedCategory; }
            set
            {
                selectedCategory = value;
                NotifyOfPropertyChange("SelectedCategory");
                NotifyOfPropertyChange("SelectedCategoryText");
                SetTagsSort();
                CVSTags.View.Refresh();
            }
        }
         

        /// <summary>
        /// Labels for categories 0 to 9; any other value, including -1, gives an empty string. The
        /// empty setter accepts and discards writes.
        /// </summary>
        public string SelectedCategoryText
        {
            get
            {
                switch (SelectedCategory)
                {
                    case 0:
                        return Strings.AllRecords;
                    case 1:
                        return Strings.Problems;
                    case 2:
                        return Strings.Symptoms;
                    case 3:
                        return Strings.Triggers;
                    case 4:
                        return Strings.Medications;
                    case 5:
                        return Strings.Procedures;
                    case 6:
                        return Strings.Analyses;
                    case 7:
                        return Strings.Trackers;
                    case 8:
                        return Strings.Doctors;
                    case 9:
                        return Strings.Calendar;
                    default:
                        return string.Empty;
                }                
            }
            set {}
        }

        public ICommand CloseProfile { get; set; }
        public ICommand AddTag { get; set; }

        public ICommand OpenFile { get; set; }

        /// <summary>
        /// A parameter that is not a File is passed on as null.
        /// </summary>
        private void OpenFileMethod(object file)
        {
            FileHelper.OpenFileMethod(file as File); 
        }

        private bool CanOpenFile(object file)
        {
            return true;
        } 

        public DelegateCommand EditTag { get; set; }
        public DelegateCommand DeleteTag { get; set; }

        public DelegateCommand SetTagFilter { get; set; }
        public DelegateCommand ResetTagFilter { get; set; }

        /// <summary>
        /// Switches the journal filter to tag mode and refreshes it, then notifies IsFiltered,
        /// which is derived from SelectedTag.
        /// </summary>
        public Tag SelectedTag
        {
            get { return selectedTag; }
            set
            {
                selectedTag = value;
                NotifyOfPropertyChange("SelectedTag");
                ApplyFilter(FilterMode.Tag);
                NotifyOfPropertyChange(() => IsFiltered);
            }
        }
         
        /// <summary>
        /// Reading reports whether a tag is selected. Writing any value, true or false, resets the
        /// filter.
        /// </summary>
        public bool IsFiltered
        {
            get { return SelectedTag != null; }
            set
            {
                ResetFilter();
                NotifyOfPropertyChange("IsFiltered");
            }
        }
         
        /// <summary>
        /// Each change switches to search mode and refreshes the journal view, replacing any tag
        /// filter while search mode holds.
        /// </summary>
        public string SearchText
        {
            get { return searchText; }
            set
            {
                searchText = value;
                NotifyOfPropertyChange("SearchText");
                ApplyFilter(FilterMode.Search);
            }
        }

        private void ApplyFilter(FilterMode filtermode)
        {
            mode = filtermode;
            RefreshView();
        }

        /// <summary>
        /// Runs once per journal on each refresh. In search mode, a non-empty query shorter than 3
        /// characters, such as "ab", shows every journal, and so does an empty query. Any other
        /// query is a case-insensitive substring test on TextTag. In tag mode, no tag shows every
        /// journal, a month tag tests Start and End, and other tags test membership in the
        /// journal's Tags.
        /// </summary>
        public bool Filter(object journal)
        {
            var t = journal as JournalViewModel;
            var j = t?.Journal;
            if (j != null)
                switch (mode)
                {
                    case FilterMode.Search:
                        if (!string.IsNullOrEmpty(SearchText) && SearchText.Length < 3)
                        {
                            return true;
                        }
                        // The query is stored on the journal before matching. TextTag is then
                        // notified for the empty query and for every match.
                        j.SearchText = SearchText;
                        if (string.IsNullOrEmpty(SearchText))
                        {
                            t.NotifyOfPropertyChange("TextTag"); 
                            return true;
                        }
                        // A null TextTag gives a null result, which counts as no match.
                        var result = j.TextTag?.ToLower().Contains(SearchText.ToLower());
                        if (result == true)
                        {
                            t.NotifyOfPropertyChange("TextTag"); 
                        }
                        return result == true;
                    case FilterMode.Tag:
                        if (SelectedTag == null)
                        {
                            return true;
                        }
                        if (SelectedTag.IsMonth)
                        {
                            // Only the month is compared, not the year: a tag with MonthNumber 3
                            // matches a journal that starts or ends in any March.
                            var start = j.Start.HasValue && j.Start.Value.Month == SelectedTag.MonthNumber;
                            var end = j.End.HasValue && j.End.Value.Month == SelectedTag.MonthNumber;
                            return start || end;
                        }
                        return j.Tags.Contains(SelectedTag);
                    default:
                        break;
                }
            // Reached for items that are not journal view models and for any mode not handled
            // above.
            return false;
        }

        /// <summary>
        /// The new journal starts with empty tag and file sets. When a tag is selected, its text is
        /// preset to that tag's HashName.
        /// </summary>
        public async void Add()
        {
            var journal = new Journal();
            journal.ProfileId = profile.ProfileId;
            journal.Profile = profile;
            journal.Tags = new HashSet<Tag>();
            journal.Files = new ObservableCollection<File>();
            if (SelectedTag != null)
            {
                journal.Text = SelectedTag.HashName;
            }
            var vm = new EditJournalViewModel(journal);
            // The new journal is added to the service set only if its id is not already there,
            // which also adds it to the profile. It is then added to the list, and saved through
            // SaveJournalRecord.
            vm.ViewClosingFinished += (o,e) =>
            {
                if (vm.DialogResult)
                {
                    var list = EntityService.JournalHealth;
                    if (list != null)
                    {
                        if (!list.Any(j => j.JournalId.Equals(journal.JournalId)))
                        {
                            list.Add(journal);
                        }
                    }
                    Items.Add(new JournalViewModel(journal));
                    SaveJournalRecord(journal, vm);
                    RefreshView();
                }
            };
            await vm.Show();
        }

        public async void EditMethod(JournalViewModel journalViewModel)
        {
            // Cancelling the dialog skips saving. After a confirmed close, the journal is saved
            // and its view model is refreshed.
            var vm = new EditJournalViewModel(journalViewModel.Journal);
            vm.ViewClosingFinished += (o, e) =>
            {
                if (vm.DialogResult)
                {
                    SaveJournalRecord(journalViewModel.Journal, vm);
                    journalViewModel.Refresh();
                }
            };
            await vm.Show();

        }

        /// <summary>
        /// Tags are rebuilt from the dialog text first, and every tag on the journal gets the
        /// current time as Date, which moves it when tags are sorted by Date. Files are then synced
        /// with the dialog's list: new ones are added, and ones no longer listed are removed and
        /// deleted from the context. A single Save commits everything.
        /// </summary>
        private void SaveJournalRecord(Journal journal, EditJournalViewModel vm)
        {
            SaveTags(journal, vm.Text);
            foreach (var tag in journal.Tags)
            {
                tag.Date = DateTime.Now;
            }

            foreach (var file in (vm.Files.Select(f => f.File)).Except(journal.Files))
            {
                journal.Files.Add(file);
            }
           
            // ToList takes a snapshot, because journal.Files changes inside the loop.
            foreach (var file in journal.Files.Except(vm.Files.Select(f => f.File)).ToList())
            {
                journal.Files.Remove(file);
                IoC.Get<IEntityController>().GooPatientContext.DeleteObject(file);
            }
            EntityController.Save();
        }
         
        /// <summary>
        /// Asks for confirmation first. Only on Affirmative, with a JournalViewModel parameter, is
        /// the journal removed from Items, its files and then the journal itself deleted from the
        /// context, and the result saved.
        /// </summary>
        public async void DeleteMethod(object obj)
        {
            var journal = obj as JournalViewModel; 
            var metroWindow = Application.Current.MainWindow as MetroWindow;
            var dialogSettings = new MetroDialogSettings()
            {
                CustomResourceDictionary = new ResourceDictionary()
                {
                    Source = new Uri("pack://application:,,,/Themes/MaterialDesignThemeDialog.xaml")
                }
            };
            var result = await metroWindow.ShowMessageAsync(Strings.Delete, Strings.DeleteRecordMessage, MessageDialogStyle.AffirmativeAndNegative, dialogSettings);
            if (result == MessageDialogResult.Affirmative && journal != null)
            {
                Items.Remove(journal); 
                // ToArray copies the file list before its entries are deleted from the context.
                foreach (var file in journal.Journal.Files.ToArray())
                {
                    EntityController.GooPatientContext.DeleteObject(file);
                }
                EntityController.GooPatientContext.DeleteObject(journal.Journal);
                EntityController.Save();
            }
        }      

        /// <summary>
        /// Deletes every selected journal after a single confirmation, with one Save at the end.
        /// Nothing happens when the selection is empty.
        /// </summary>
        public async void Delete()
        {
            var metroWindow = Application.Current.MainWindow as MetroWindow;
            var dialogSettings = new MetroDialogSettings()
            {
                CustomResourceDictionary = new ResourceDictionary()
                {
                    Source = new Uri("pack://application:,,,/Themes/MaterialDesignThemeDialog.xaml")
                }
            };
            var result = await metroWindow.ShowMessageAsync(Strings.Delete, Strings.DeleteRecordMessage, MessageDialogStyle.AffirmativeAndNegative, dialogSettings);
            if (result == MessageDialogResult.Affirmative && SelectedItems.Any())
            {
                // The selection is copied with ToArray, so the loop works on a fixed list.
                foreach (var selected in SelectedItems.ToArray())
                {
                    Items.Remove(selected);
                    foreach (var file in selected.Journal.Files.ToArray())
                    {
                        EntityController.GooPatientContext.DeleteObject(file); 
                    }
                    EntityController.GooPatientContext.DeleteObject(selected.Journal);
                }
                EntityController.Save();
            }
        }

        /// <summary>
        /// Replaces each tag word in the text with # followed by the tag's id. For example, in
        /// "fever #Cold" the word "Cold" matches "#Cold" in any letter case. The lookahead stops it
        /// from matching inside "#Colder". The journal's tags are cleared first, so the result
        /// holds only tags still present in the text. Tags not yet in Tags are added to it.
        /// </summary>
        private void SaveTags(Journal journal, string newtext)
        {
            journal.Tags.Clear();
            var builder = new StringBuilder(newtext);
            foreach (var word in Journal.GetTagsWords(newtext))
            {
                var t = SaveTag(word, profile);
                if (t != null)
                {
                    journal.Tags.Add(t);
                    var text = Regex.Replace(builder.ToString(), $@"#{word}(?!\w)", $"#{t.TagId}", RegexOptions.IgnoreCase);
                    builder = new StringBuilder(text);
                    if (!Tags.Contains(t))
                    {
                        Tags.Add(t);
                    }
                }
            }
            journal.Text = builder.ToString();
        }

        /// <summary>
        /// Overload for tags with no category; -1 leaves Category unset.
        /// </summary>
        public static Tag SaveTag(string word, Profile profile)
        {
            return SaveTag(word, (short) -1, profile);
        }

        /// <summary>
        /// Spaces become underscores, the name passes through ValidateString with 50, and only
        /// letters, digits and underscores are kept. For example, "sore throat!" gives
        /// "sore_throat" when ValidateString keeps it as is. An existing tag of the profile with
        /// that name, compared ignoring case, is returned. Otherwise a new Tag is made, with the
        /// category set only when it is 0 or more.
        /// </summary>
        public static Tag SaveTag(string word, short category, Profile profile)
        {
            var tagname = word;
            tagname = tagname.Replace(" ", "_").ValidateString(50);
            var chars = tagname.ToCharArray();
            chars = Array.FindAll(chars, c => (char.IsLetterOrDigit(c) || c == '_'));
            tagname = new string(chars);
            var t = IoC.Get<IEntityService>().Tags.FirstOrDefault(tg => tg.ProfileId.Equals(profile.ProfileId) && string.Compare(tg.Name, tagname, StringComparison.OrdinalIgnoreCase) == 0);
            if (t != null)
            {
                return t;
            }
            t = new Tag();
            if (category > -1)
            {
                t.Category = category;
            }
            t.ProfileId = profile.ProfileId;
            t.Name = tagname.ValidateString(50);
            IoC.Get<IEntityController>().Save();
            return t;
        }


        /// <summary>
        /// Passes the journals in JournalsView, filtered and sorted, together with the selected tag
        /// to a print window. The query is deferred, so it reads the view when PrintViewModel
        /// enumerates it.
        /// </summary>
        public void Print()
        {
            var w  = IoC.Get<IWindowManager>();
            var j = new JournalReport();
            var vm = new PrintViewModel(profile, j)
            {
                Journals = (from JournalViewModel jrn in JournalsView select jrn.Journal) ,
                Tag = SelectedTag
            };
            w.ShowWindow(vm);
        }

        /// <summary>
        /// Unsubscribes first so that no further messages arrive, saves pending changes, then
        /// publishes ShowProfilesView on the UI thread.
        /// </summary>
        public void Close()
        {
            IoC.Get<IEventAggregator>().Unsubscribe(this);
            EntityController.Save();
            IoC.Get<IEventAggregator>().PublishOnUIThread(Messages.ShowProfilesView);
        }

        #region Handle messages

        /// <summary>
        /// Handles journal messages (Edit, Delete)
        /// </summary>
        public void Handle(JournalMessage message)
        {
            // Both cases call async void methods without waiting, so Handle returns while their
            // dialogs are still open.
            switch (message.Messages)
            {
                case Messages.EditJournal:
                    EditMethod(message.Journal);
                    break;
                case Messages.DeleteJournal:
                    DeleteMethod(message.Journal);
                    break;
            }
        }

        public void Handle(TagMessage message)
        {
            // SetTagFilter passes TagGuid on as given. EditTag casts TagGuid to string and
            // compares it with each tag's id text, so it must hold a string in that case.
            // DeleteTag only removes the tag from Tags, without any change to the database.
            // AddProfile is ignored.
            switch (message.Messages)
            {
                case Messages.SetTagFilter:
                    SetTagFilterMethod(message.TagGuid);
                    break;
                case Messages.EditTag:
                    {
                        var editable = Tags.FirstOrDefault(t => t.TagId.ToString() == (string)message.TagGuid);
                        EditTagMethod(editable);
                    }
                    break;
                case Messages.DeleteTag:
                    Tags.Remove(message.Tag);
                    break;
                case Messages.AddProfile:
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Going through the property sets search mode, so clearing the search also drops any tag
        /// filter and shows every journal.
        /// </summary>
        public void ClearTextSearch()
        {
            SearchText = string.Empty;
        }
    }
}

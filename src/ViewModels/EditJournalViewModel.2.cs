using SoltaRia.GooPatient.Applications.Services;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Data;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Helpers;
using SoltaRia.GooPatient.Properties;
using SoltaRia.GooPatient.Resources;
using SoltaRia.GooPatient.Views;
using Caliburn.Micro;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace SoltaRia.GooPatient.ViewModels 
{
    /// <summary>
    /// Dialog for editing one journal entry: text, rating, tag lookup and attached files.
    /// Subscribes to the event aggregator so it can drop files when a RemoveFile message arrives.
    /// </summary>
    public class EditJournalViewModel : ChildDialogScreen, IHandle<FileMessage> 
    {
        private string tagFilter;
        private Tag selectedTag;
        private readonly CollectionViewSource cvs;
        private string text;
        private FileViewModel selectedFile;

        public EditJournalViewModel(Journal journal) 
        {
            // The null-conditional lets construction go ahead with no aggregator registered, but
            // then RemoveFile messages never reach this dialog.
            IoC.Get<IEventAggregator>()?.Subscribe(this);
            Journal = journal;
            // The editor works on a converted copy of the stored text, so edits to Text are not
            // written back to Journal.Text here.
            text = Journal.GetRealText(journal.Text, IoC.Get<IEntityService>().Tags);
            cvs = new CollectionViewSource {Source = IoC.Get<IEntityService>().GetProfileTags(journal.ProfileId)};
            cvs.SortDescriptions.Clear();
            cvs.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            // TagsFilter shows nothing while TagFilter is empty, so the tag list starts out empty.
            TagsView.Filter = TagsFilter;
            Files = new ContinuousCollection<FileViewModel>();
            // Files is a separate collection seeded from the journal; adding or removing here does
            // not change journal.Files.
            Files.AddRange(journal.Files.Select(f => new FileViewModel(f)));
        }

        public ContinuousCollection<FileViewModel> Files { get; set; }

        public string TagFilter 
        {
            get { return tagFilter; }
            set 
            {
                tagFilter = value;
                NotifyOfPropertyChange("TagFilter");
                // Clearing the filter skips the refresh, so the view keeps its last filtered
                // contents and SelectedTag keeps its last match.
                if (TagsView != null && !string.IsNullOrEmpty(value)) 
                {
                    // Selection runs before Refresh, so it searches the view as filtered by the
                    // previous value; typing "ab" after "a" still finds a match, but after the
                    // filter changes to an unrelated prefix the previous view may hold no match
                    // and SelectedTag becomes null.
                    SelectedTag = TagsView.Cast<Tag>().FirstOrDefault(t => t.Name.ToLower().StartsWith(value.ToLower()));
                    TagsView.Refresh();
                }
            }
        }

        public Tag SelectedTag 
        {
            get { return selectedTag; }
            set 
            {
                selectedTag = value;
                NotifyOfPropertyChange("SelectedTag");
            }
        }

        /// <summary>
        /// Case-insensitive prefix match on the tag name, e.g. filter "he" accepts "Headache".
        /// Rejects everything when the filter is null or empty, and anything that is not a Tag.
        /// </summary>
        public bool TagsFilter(object tag) 
        {
            var t = tag as Tag;
            return !string.IsNullOrEmpty(TagFilter) && t != null && t.Name.ToLower().StartsWith(TagFilter.ToLower());
        }

        public ICollectionView TagsView 
        {
            get { return cvs?.View; }
        }

        public Journal Journal { get; set; }

        public string Text 
        {
            get { return text; }
            set 
            {
                text = value;
                NotifyOfPropertyChange("Text");
            }
        }

        public double RealHealthLevel 
        {
            get { return Journal.RealHealthLevel; }
            set 
            {
                Journal.RealHealthLevel = value;
                NotifyOfPropertyChange("RealHealthLevel");
            }
        }

        /// <summary>
        /// Sets the rating to 0 through the property setter so the change notification fires.
        /// </summary>
        public void ResetRating() 
        {
            RealHealthLevel = 0;
        }

        /// <summary>
        /// A profile with no sex stored reads as false.
        /// </summary>
        public bool Sex 
        {
            get 
            {
                if(Journal.Profile.Sex != null)
                    return Journal.Profile.Sex.Value;
                return false;
            }
        }

        public FileViewModel SelectedFile 
        {
            get { return selectedFile; }
            set 
            {
                selectedFile = value;
                NotifyOfPropertyChange("SelectedFile");
            }
        }

        /// <summary>
        /// The tag is inserted only after the dialog has finished closing and only when it was
        /// confirmed with a tag chosen.
        /// </summary>
        public async void InsertTag() 
        {
            var vm = new InsertTagViewModel(Journal);

            vm.ViewClosingFinished += delegate 
            {
                if(vm.DialogResult && vm.SelectedTag != null)
                    (GetView() as EditJournalView)?.InsertTagMethod(vm.SelectedTag.HashName);
            };

           await vm.Show();
        }

        public bool CanInsertTag => true;

        public void AttachFile() 
        {
            string filter = "All Files|*.*;";
            var dlg = new OpenFileDialog {Filter = filter};
           
            bool? result = dlg.ShowDialog();
            if(result.HasValue && result.Value)
            {
                try 
                {
                    SaveFile(dlg.FileName);
                } 
                catch(Exception ex) 
                {
                    ShellViewModel.ShowError(ex.Message);
                }
            }
        }

        /// <summary>
        /// Records only the path; nothing is copied or opened here, so later use depends on the
        /// file still being at that path.
        /// </summary>
        private void SaveFile(string filepath) 
        {
            var file = new Domain.File();
            file.Path = filepath;
            Files.Add(new FileViewModel(file));

        }

        public void OpenFile()
        {
            // SelectedFile must not be null; CanOpenFile guards this through Caliburn's Can
            // convention.
            FileHelper.OpenFileMethod(SelectedFile.File);
        }

        public bool CanOpenFile => SelectedFile != null;

        public async void CaptureImage() 
        {
            var vm = IoC.Get<WebCameraViewModel>();

            vm.ViewClosingFinished += delegate 
            {
                if(vm.DialogResult && vm.Image != null) 
                {
                    // A new GUID name per capture avoids overwriting earlier photos in the files
                    // folder.
                    var filepath = Path.Combine(Settings.Default.FilesPath, Guid.NewGuid() + ".jpg");
                    // The photo is attached only when the save reports success and the file really
                    // exists on disk.
                    if(vm.Image != null && ImageHelper.SaveImageToDisk(vm.Image, filepath, ".jpg") && !string.IsNullOrEmpty(filepath) && System.IO.File.Exists(filepath))    
                    {
                        SaveFile(filepath);
                    }
                }
            };

            await vm.Show();
        }

        public async void Paint() 
        {

            var vm = IoC.Get<PaintViewModel>();

            vm.ViewClosingFinished += delegate 
            {
                if(vm.DialogResult) 
                {
                   // ImageFilePath is attached as given once the dialog is confirmed; it is not
                   // checked for existence here.
                   SaveFile(vm.ImageFilePath);
                }
            };
            
            await vm.Show();
        }

        public void Handle(FileMessage message) 
        {
            switch(message.Messages) 
            {
                case Messages.RemoveFile:
                    Files.Remove(message.File);
                    break;
            }
        }
    }
}

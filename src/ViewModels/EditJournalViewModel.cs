/*
 * Edits one journal entry in a child dialog. The entry's text is shown with tags resolved through
 * the entity service. The profile's tags sit in a name-sorted list that narrows as the user types,
 * and attachments are held as file view models. Files can come from an open-file dialog, a webcam
 * capture saved as a JPEG under the configured files path, or a paint dialog, and all three routes
 * end in SaveFile. Removal arrives separately as a FileMessage through the event aggregator.
 * Rating changes go straight onto the Journal object, while edited text stays in a local field.
 */
namespace SoltaRia.GooPatient.ViewModels
{
    using Caliburn.Micro;
    using Domain;
    using System.Linq;
    using Common;
    using Data;
    using System.Data.Entity;

    using System.Windows.Data;
    using System.ComponentModel;
    using System;
    using System.IO;
    using System.Windows;
    using Applications.Services;
    using Helpers;
    using Properties;
    using Controllers;

    public class EditJournalViewModel : ChildDialogScreen, IHandle<FileMessage>
    {
        string tagFilter;
        Tag selectedTag;
        readonly CollectionViewSource cvs;
        string text;
        FileViewModel selectedFile;

        public EditJournalViewModel(Journal journal)
        {
            // Subscribing routes FileMessage events to Handle. The null-conditional skips
            // subscription when no aggregator is registered.
            IoC.Get<IEventAggregator>()?.Subscribe(this);
            Journal = journal;
            // Text starts from the GetRealText conversion over all tags, not from the raw stored
            // text. The Text setter never writes back to Journal.
            text = Journal.GetRealText(journal.Text, IoC.Get<IEntityService>().Tags);
            // The source holds only tags of the journal's profile. The name sort here is what
            // makes TagFilter pick the alphabetically first match.
            cvs = new CollectionViewSource { Source = IoC.Get<IEntityService>().GetProfileTags(journal.ProfileId) };
            cvs.SortDescriptions.Clear();
            cvs.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            // TagsView reads cvs.View, so the filter can only be attached once the source is in
            // place.
            TagsView.Filter = TagsFilter;
            Files = new ContinuousCollection<FileViewModel>();
            // Each existing journal file is wrapped once. Later adds and removes change Files
            // only, not journal.Files.
            Files.AddRange(journal.Files.Select(f=> new FileViewModel(f)));
        }
               
        public ContinuousCollection<FileViewModel> Files { get; set; }

        //Tag filter
        public string TagFilter
        {
            get { return tagFilter; }
            set
            {
                tagFilter = value;
                NotifyOfPropertyChange("TagFilter");

                if (TagsView != null && !string.IsNullOrEmpty(value))
                {
                    // The view is filtered by the new text first. Then the first tag in it whose
                    // name starts with the typed text, ignoring case, is picked. For example, "he"
                    // selects "Headache" ahead of "Heart" because the view is sorted by name.
                    // SelectedTag becomes null when no tag matches.
                    TagsView.Refresh();
                    SelectedTag=TagsView.Cast<Tag>().FirstOrDefault(t => t.Name.ToLower().StartsWith(value.ToLower()));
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
        /// An empty filter hides every tag, so the list stays blank until the user types. Otherwise
        /// a tag passes when its lowercased name starts with the lowercased filter; for example,
        /// "HEA" keeps "heart".
        /// </summary>
        public bool TagsFilter(object tag)
        {
            var dTag = tag as Tag;
            return !string.IsNullOrEmpty(TagFilter) && dTag != null && dTag.Name.ToLower().StartsWith(TagFilter.ToLower());
        }
        public ICollectionView TagsView
        {
            get { return cvs?.View; }
        }

        //Entities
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
            set {
                // The value is stored on the Journal itself, not in a field of this view model.
                Journal.RealHealthLevel = value;
                NotifyOfPropertyChange("RealHealthLevel");
            }
        }
        public void ResetRating()
        {
            // Going through the property makes the change notification fire.
            RealHealthLevel = 0;
        }
        public bool Sex
        {
            get
            {
               // An unset sex on the profile reads as false.
               return Journal.Profile.Sex.HasValue ? Journal.Profile.Sex.Value : false;
            }
        }

        //Files logic
        public FileViewModel SelectedFile
        {
            get { return selectedFile; }
            set
            {
                selectedFile = value;
                NotifyOfPropertyChange("SelectedFile");
                // CanOpenFile is derived from SelectedFile, so it is notified too and the OpenFile
                // guard refreshes.
                NotifyOfPropertyChange("CanOpenFile");
            }
        }
        public async void InsertTag()
        {
            InsertTagViewModel vm = new InsertTagViewModel(Journal);
            // Runs after the tag dialog closes. Only a confirmed dialog with a chosen tag inserts
            // that tag's HashName into the editor, and nothing happens if the view is not an
            // EditJournalView.
            vm.ViewClosingFinished += (o, e) =>
            {
                if (vm.DialogResult)
                {
                    if (vm.SelectedTag != null)
                    {
                        var view = GetView() as Views.EditJournalView;
                        view?.InsertTagMethod(vm.SelectedTag.HashName);
                    }
                }
            };
            await vm.Show();
        }
        public bool CanInsertTag
        {
            get { return true; }
        }
        public void AttachFile()
        {
            // Configure open file dialog box
            var dlg = new Microsoft.Win32.OpenFileDialog();
            string filter = "All Files|*.*;";
            dlg.Filter = filter;
            // Show open file dialog box
            var result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                try
                {
                    // Failures are shown through ShellViewModel.ShowError instead of being thrown
                    // to the caller.
                    SaveFile(dlg.FileName);
                }
                catch (Exception ex)
                {
                    ShellViewModel.ShowError(ex.Message);
                }
            }
        }
        void SaveFile(string filepath)
        {
            // Only a Domain.File carrying the path is created and listed. Nothing is copied or
            // written to disk here.
            var fl = new Domain.File();
            fl.Path = filepath;
            Files.Add(new FileViewModel(fl));
        }
        public void OpenFile()
        {
            // Caliburn's CanOpenFile guard keeps this from running while SelectedFile is null.
            FileHelper.OpenFileMethod(SelectedFile.File);
        }
        public bool CanOpenFile
        {
            get { return SelectedFile != null; }
        }

        //Images....
        public async void CaptureImage()
        {
            WebCameraViewModel vm = IoC.Get<WebCameraViewModel>();
            vm.ViewClosingFinished += (o, e) =>
            {
                if (vm.DialogResult && vm.Image != null)
                {
                    // A fresh GUID name gives every capture its own file, such as
                    // "<FilesPath>\<guid>.jpg".
                    var path = System.IO.Path.Combine(Settings.Default.FilesPath, Guid.NewGuid().ToString() + ".jpg");
                    if (vm.Image != null && ImageHelper.SaveImageToDisk(vm.Image, path, ".jpg"))
                    {
                        // The capture is attached only if saving reported success and the file
                        // exists on disk.
                        if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
                        {
                            SaveFile(path);
                        }
                    }

                }
            };
            await vm.Show();
        }
        public async void Paint()
        {
            var vm = IoC.Get<PaintViewModel>();
            vm.ViewClosingFinished += (o, e) =>
            {
                if (vm.DialogResult)
                {
                    // The paint dialog's file path is attached as is whenever that dialog is
                    // confirmed.
                    SaveFile(vm.ImageFilePath);
                }
            };
            await vm.Show();
        }

        public void Handle(FileMessage message)
        {
            if (message.Messages == Messages.RemoveFile)
            {
                // Removes the exact FileViewModel carried by the message; other message kinds are
                // ignored.
                Files.Remove(message.File);
            }
        }

    }
}

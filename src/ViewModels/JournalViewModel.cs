/*
 * Wraps one Journal for display, passing its health level, tag, dates, period and the profile's
 * sex through as read-only properties for binding. User actions arrive through commands built in
 * the constructor. Edit, delete, tag edit and tag filter each publish a message on the UI thread
 * through the event aggregator taken from IoC, while opening a file goes straight to FileHelper.
 * Refresh reloads the file list and then notifies all bound properties.
 */
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Helpers;
using Caliburn.Micro;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace SoltaRia.GooPatient.ViewModels 
{
    public class JournalViewModel : Screen
    {
        private ObservableCollection<Domain.File> files;

        public JournalViewModel(Journal journal) 
        {
            Journal = journal;
            EditCommand = new DelegateCommand(EditMethod);
            DeleteCommand = new DelegateCommand(DeleteMethod);
            SetTagFilter = new DelegateCommand(SetTagFilterMethod);
            EditTag = new DelegateCommand(EditTagMethod);
            OpenFile = new DelegateCommand(OpenFileMethod);
            // Assigning through the setter raises a change notification, and the view model then
            // holds the collection Journal.Files returns.
            Files = Journal.Files;
        }

        public ICommand OpenFile { get; set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand EditCommand { get; set; }
        public ICommand SetTagFilter { get; set; }
        public ICommand EditTag { get; set; }

        public Journal Journal { get; set; }

        public short? HealthLevel 
        {
            get { return Journal.HealthLevel; } 
        }

        public string TextTag 
        {
            get { return Journal.TextTag; }
        }

        public DateTime? Start
        {
            get { return Journal.Start; }
        }

        public DateTime? End 
        {
            get { return Journal.End; }
        }

        public string DatePeriod 
        {
            get { return Journal.DatePeriod; }
        }

        public bool Sex 
        {
            get 
            {
                // A profile with no sex value reads as false, but Journal.Profile itself must not
                // be null or this throws.
                if(Journal.Profile.Sex != null)
                    return Journal.Profile.Sex.Value;
                return false;
            }
        }

        public double RealHealthLevel 
        {
            get { return Journal.RealHealthLevel; }
        }

        public ObservableCollection<Domain.File> Files 
        {
            get { return files; }
            set 
            {
                files = value;
                NotifyOfPropertyChange("Files");
            }
        }

        public void Edit() 
        {
            // The Journal argument is ignored by EditMethod, whose message carries this view model
            // instead.
            EditMethod(Journal);
        }

        public void EditMethod(object obj) 
        {
            IoC.Get<IEventAggregator>().PublishOnUIThread(new JournalMessage(Messages.EditJournal, this));
        }

        private void DeleteMethod(object obj) 
        {
            IoC.Get<IEventAggregator>().PublishOnUIThread(new JournalMessage(Messages.DeleteJournal, this));
        }

        private void EditTagMethod(object obj) 
        {
            // The command parameter goes into the message unchanged, so its type depends on what
            // the view binds.
            IoC.Get<IEventAggregator>().PublishOnUIThread(new TagMessage(Messages.EditTag, obj));
        }

        public void SetTagFilterMethod(object obj) 
        {
            IoC.Get<IEventAggregator>().PublishOnUIThread(new TagMessage(Messages.SetTagFilter, obj));
        }

        private void OpenFileMethod(object obj) 
        {
            // The as cast yields null when the parameter is not a Domain.File.
            FileHelper.OpenFileMethod(obj as Domain.File);
        }

        public override void Refresh()
        {
            // Setting null first makes bindings see a new value even when Journal.Files returns
            // the same collection instance.
            Files = null;
            Files = Journal.Files;
            base.Refresh();
        }
    }
}

using System;
using System.Collections.Specialized;
using Caliburn.Micro;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Data;
using SoltaRia.GooPatient.Domain;
using System.ComponentModel.Composition;
using MahApps.Metro.Controls.Dialogs;
using System.Windows;
using MahApps.Metro.Controls;
using SoltaRia.GooPatient.Resources;

namespace SoltaRia.GooPatient.ViewModels
{
    /// <summary>
    /// List item for one profile; it opens the editor or the journal and handles deletion.
    /// </summary>
    public class ProfileViewModel : Screen
    {
        public ProfileViewModel(Profile profile)
        {
            Profile = profile;
            // Keeps JournalsCount current; the handler is detached in OnDeactivate so the profile
            // does not hold this view model.
            Profile.Journals.CollectionChanged += Journals_CollectionChanged;
        }

        void Journals_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => JournalsCount);
        }

        protected override void OnDeactivate(bool close)
        {
            Profile.Journals.CollectionChanged -= Journals_CollectionChanged;
            base.OnDeactivate(close);
        }

        public Profile Profile { get; private set; }

        public void OpenProfile()
        {
            // Remembered so Open returns to the same view next time.
            Properties.Settings.Default.LastOpenedView = 0;
            // This triggers the editview to be made visible:
            IoC.Get<IEventAggregator>().PublishOnUIThread(new ProfileMessage(Messages.OpenProfile, this));
        }

        public void OpenJournal()
        {
            Properties.Settings.Default.LastOpenedView = 1;
            // This triggers the journalsview to be made visible:
            IoC.Get<IEventAggregator>().PublishOnUIThread(new ProfileMessage(Messages.OpenJournal, this));
        }

        public void Open()
        {
            // Values other than 0 or 1 publish nothing.
            switch (Properties.Settings.Default.LastOpenedView)
            {
                case 0:
                    IoC.Get<IEventAggregator>().PublishOnUIThread(new ProfileMessage(Messages.OpenProfile, this));
                    break;

                case 1:
                    IoC.Get<IEventAggregator>().PublishOnUIThread(new ProfileMessage(Messages.OpenJournal, this));
                    break;
            }
        }

        public async void Remove()
        {
            // Checking with an empty password shows whether the database is protected; only a
            // protected one asks for the password.
            if (!EntityController.CheckDataBase(string.Empty))
            {
                LoginDialogData data = await ShellViewModel.RequestPassword();
                // A null result means the password dialog was cancelled.
                if (data == null) return;
                if (EntityController.CheckDataBase(data.Password))
                {
                    RemoveProfile();
                }
                else
                {
                    IoC.Get<IEventAggregator>().PublishOnUIThread(new ErrorMessage(
                        Messages.ShowErorr, Strings.PleaseTryAgain, Strings.WrongPassword));
                }
            }
            else
            {
                RemoveProfile();
            }
        }

        async void RemoveProfile()
        {
            var window = Application.Current.MainWindow as MetroWindow;
            var mySettings = new MetroDialogSettings
            {
                CustomResourceDictionary = new ResourceDictionary { Source = new Uri("pack://application:,,,/Themes/MaterialDesignThemeDialog.xaml") }
            };

            var result = await DialogManager.ShowMessageAsync(window, Strings.DeleteProfile,
                    string.Format(Strings.DeleteProfileMessage, Profile.ProfileName),
                    MessageDialogStyle.AffirmativeAndNegative, mySettings);

            // The profile is removed from the list only after the delete has been saved.
            if (result == MessageDialogResult.Affirmative)
            {
                // The user confirmed, so let us remove the profile.
                IoC.Get<IEntityController>().GooPatientContext.DeleteObject(Profile);
                // Save the changes to the database
                if (IoC.Get<IEntityController>().Save())
                {
                    IoC.Get<IEventAggregator>().PublishOnUIThread(new ProfileMessage(Messages.RemoveProfile, this));
                }
            }
        }

        public string ProfileName
        {
            get
            {
                return Profile.ProfileName;
            }
        }

        public string ProfileNameUpper
        {
            get
            {
                return Profile.ProfileNameUpper;
            }
        }

        public int JournalsCount
        {
            get
            {
                return Profile.Journals.Count;
            }
        }
    }
}

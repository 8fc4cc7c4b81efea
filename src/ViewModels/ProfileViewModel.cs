/*
 * Wraps one Profile for the profiles list, keeping its journal count current and sending open and
 * remove requests through the event aggregator. The journal subscription made in the constructor
 * is dropped on deactivation. The two open actions record which view was chosen, and Open replays
 * that choice. Remove checks the database password, asking for one if needed, then confirms with
 * the user before deleting and saving.
 */
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Properties;
using SoltaRia.GooPatient.Resources;
using Caliburn.Micro;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Specialized;
using System.Windows;

namespace SoltaRia.GooPatient.ViewModels
{
    public class ProfileViewModel : Screen
    {
        public ProfileViewModel(Profile profile)
        {
            this.Profile = profile;
            // Unsubscribed in OnDeactivate, so JournalsCount stops updating after the screen is
            // deactivated.
            this.Profile.Journals.CollectionChanged += Journals_CollectionChanged;
        }

        void Journals_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.NotifyOfPropertyChange(() => this.JournalsCount);
        }

        protected override void OnDeactivate(bool close)
        {
            this.Profile.Journals.CollectionChanged -= Journals_CollectionChanged;
            base.OnDeactivate(close);
        }

        public Profile Profile { get; private set; }

        public void OpenProfile()
        {
            // Stored as 0 for profile and 1 for journal, and read back by Open.
            Settings.Default.LastOpenedView = 0;
            IoC.Get<IEventAggregator>().PublishOnUIThread(new ProfileMessage(Messages.OpenProfile, this));
        }

        public void OpenJournal()
        {
            Settings.Default.LastOpenedView = 1;
            IoC.Get<IEventAggregator>().PublishOnUIThread(new ProfileMessage(Messages.OpenJournal, this));
        }

        public void Open()
        {
            // Any stored value other than 0 or 1 publishes nothing.
            switch (Settings.Default.LastOpenedView)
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
            // When the first check passes, the profile is removed without any password prompt.
            if (EntityController.CheckDataBase(string.Empty))
            {
                RemoveProfile();
            }
            else
            {
                LoginDialogData password = await ShellViewModel.RequestPassword();
                // A null result means the prompt was dismissed, so nothing is removed and no error
                // is shown.
                if (password == null)
                {
                    return;
                }
                if (EntityController.CheckDataBase(password.Password))
                {
                    RemoveProfile();
                }
                else
                {
                    // A wrong password only publishes an error message. The user must start Remove
                    // again to retry.
                    IoC.Get<IEventAggregator>().PublishOnUIThread(new ErrorMessage(Messages.ShowErorr, Strings.PleaseTryAgain, Strings.WrongPassword));
                }
            }
        }

        private async void RemoveProfile()
        {
            var metroWindow = (Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow);
            var mySettings = new MetroDialogSettings()
            {
                CustomResourceDictionary = new ResourceDictionary() { Source = new Uri("pack://application:,,,/Themes/MaterialDesignThemeDialog.xaml") }
            };
            var result = await DialogManager.ShowMessageAsync(
                metroWindow,
                Strings.DeleteProfile,
                string.Format(Strings.DeleteProfileMessage, this.Profile.ProfileName),
                MessageDialogStyle.AffirmativeAndNegative,
                mySettings);
            // Only an explicit affirmative answer deletes the profile.
            if (result == MessageDialogResult.Affirmative)
            {
                IoC.Get<IEntityController>().GooPatientContext.DeleteObject(this.Profile);
                // RemoveProfile is published only after a successful save, so listeners drop the
                // profile only once it is gone from storage.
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
                return this.Profile.ProfileName;
            }
        }

        public string ProfileNameUpper
        {
            get
            {
                return this.Profile.ProfileNameUpper;
            }
        }

        public int JournalsCount
        {
            get
            {
                // Read live from the collection, so the count is current whenever the change
                // handler raises the notice.
                return this.Profile.Journals.Count;
            }
        }
    }
}

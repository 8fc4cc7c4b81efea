/*
 * Lists stored profiles and lets the user open or create one. LoadDataBase shows an empty
 * collection at once, initialises the entity controller and loads data on a worker task, then
 * fills the collection with one view model per profile while IsBusy covers the wait. Opening and
 * creating work by publishing a ProfileMessage on the event aggregator. The same message type,
 * received through Handle, adds entries to the list or removes them.
 */
namespace SoltaRia.GooPatient.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows;

    using SoltaRia.GooPatient.Common;
    using SoltaRia.GooPatient.Controllers;
    using SoltaRia.GooPatient.Data;
    using SoltaRia.GooPatient.Domain;
    using SoltaRia.GooPatient.Properties;
    using SoltaRia.GooPatient.Resources;

    using Caliburn.Micro;

    public class ProfilesViewModel : Screen, IHandle<ProfileMessage>
    {
        #region Fields

        private ProfileViewModel selectedProfile;

        private bool isBusy;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Subscribing lets Handle receive ProfileMessage; with a null aggregator the list never
        /// hears of added or removed profiles.
        /// </summary>
        public ProfilesViewModel(IEventAggregator eventAggregator)
        {
            if (eventAggregator != null)
            {
                eventAggregator.Subscribe(this);
            }
        }

        #endregion Constructors and Destructors

        #region Public Properties

        public bool IsFree => ShellViewModel.IsFree;

        public void LoadDataBase()
        {
            var controller = IoC.Get<IEntityController>(null);
            this.IsBusy = true;
            // A fresh collection replaces any earlier one and is announced before loading, so the
            // view shows an empty list rather than the previous profiles.
            this.Profiles = new ContinuousCollection<ProfileViewModel>();
            this.NotifyOfPropertyChange("Profiles");
            Task.Run(
                () =>
                    {
                        // Errors are caught inside the task, so it completes normally and the
                        // continuation still runs, reading whatever profiles the service holds.
                        try
                        {
                            controller.Initialize();
                            controller.EntityService.Load();
                        }
                        catch (Exception ex)
                        {
                            ShellViewModel.ShowError(ex.Message);
                        }
                    }).ContinueWith(result =>
                        {
                            foreach (Profile profile in controller.EntityService.Profiles)
                            {
                                this.Profiles.Add(new ProfileViewModel(profile));
                            }

                            // Cleared only after every loaded profile has been added.
                            this.IsBusy = false;
                        });
        }

        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }

            set
            {
                if (value == this.isBusy)
                {
                    return;
                }

                this.isBusy = value;
                this.NotifyOfPropertyChange("IsBusy");
            }
        }

        public ContinuousCollection<ProfileViewModel> Profiles { get; set; }

        public ProfileViewModel SelectedProfile
        {
            get
            {
                return this.selectedProfile;
            }

            set
            {
                this.selectedProfile = value;
                this.NotifyOfPropertyChange("SelectedProfile");
            }
        }

        #endregion Public Properties

        #region Public Methods

        public void Open()
        {
            if (this.SelectedProfile != null)
            {
                // The saved LastOpenedView decides the target: 0 opens the profile, 1 opens its
                // journal, and any other value does nothing.
                switch (Settings.Default.LastOpenedView)
                {
                    case 0:
                        IoC.Get<IEventAggregator>().PublishOnUIThread(new ProfileMessage(Messages.OpenProfile, this.SelectedProfile));
                        break;
                    case 1:
                        IoC.Get<IEventAggregator>().PublishOnUIThread(new ProfileMessage(Messages.OpenJournal, this.SelectedProfile));
                        break;
                }
            }
        }

        public void Create()
        {
            // The new profile is not added to Profiles here; only a later AddProfile message puts
            // it in the list.
            var model = new ProfileViewModel(new Profile { Salt = "Not Set" });
            IoC.Get<IEventAggregator>().PublishOnUIThread(new ProfileMessage(Messages.CreateProfile, model));
        }

        public void Handle(ProfileMessage message)
        {
            switch (message.Messages)
            {
                case Messages.RemoveProfile:

                    // Remove and Add act on the ProfileViewModel instance the message carries;
                    // other message kinds are ignored.
                    this.Profiles.Remove(message.Profile);

                    break;
                case Messages.AddProfile:

                    this.Profiles.Add(message.Profile);
                    break;
            }
        }

        #endregion Public Methods
    }
}

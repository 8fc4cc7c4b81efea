/*
 * Hosts one active screen at a time and turns event-aggregator messages into screen switches and
 * MahApps dialogs. Construction subscribes to the aggregator, resolves the options view model,
 * then runs the database check. If the check fails, a password screen is activated whose OK
 * handler either loads the data or shows an error. Loading resolves the profiles view model, fills
 * it and swaps it in as the active screen. The static helpers can be called without an instance
 * and show their dialogs over the application's main window with a shared theme dictionary.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Helpers;
using SoltaRia.GooPatient.Properties;
using SoltaRia.GooPatient.Resources;
using SoltaRia.GooPatient.ViewModels;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignThemes.Wpf;


namespace SoltaRia.GooPatient
{
    public class ShellViewModel : Conductor<IScreen>.Collection.OneActive,
        IShell,
        IHandle<Messages>,
        IHandle<ProfileMessage>,
        IHandle<ErrorMessage>
    {
        private string busyMessage;
        private bool isBusy;

        #region Constructors

        /// <summary>
        /// Subscription is skipped for a null aggregator, and then none of the Handle methods are
        /// ever reached. VerifyProfile runs inside the constructor, so the first screen is chosen
        /// before the shell is activated.
        /// </summary>
        public ShellViewModel(IEventAggregator eventAggregator)
        {
            if (eventAggregator != null)
                eventAggregator.Subscribe(this);
            OptionsViewModel = IoC.Get<OptionsViewModel>();
            VerifyProfile();
        }

        #endregion

        #region Properties

        public static bool IsFree { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Settings are saved on every deactivation, including a close, before the base conductor
        /// deactivates its children.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            Settings.Default.Save();
            base.OnDeactivate(close);
        }

        #endregion

        #region Public Properties

        public string Title
        {
            // Builds the product name, the word Family and the version, separated by spaces.
            get { return String.Format("{0} Family {1}", ApplicationInfo.ProductName, ApplicationInfo.Version); }
        }

        public string BusyMessage
        {
            get { return busyMessage; }
            set
            {
                busyMessage = value;
                NotifyOfPropertyChange(() => BusyMessage);
            }
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                NotifyOfPropertyChange(() => IsBusy);
            }
        }

        #endregion

        public OptionsViewModel OptionsViewModel { get; set; }
        public ProfilesViewModel ProfilesViewModel { get; set; }

        #region Private Functions

        /// <summary>
        /// Прочитать данные карты
        /// </summary>
        private void LoadDataBase()
        {
            IsBusy = true;
            BusyMessage = Strings.LoadingText;
            // The profiles view model is resolved from the container on every load, so
            // ShowProfilesView activates whichever instance was resolved last.
            ProfilesViewModel = IoC.Get<ProfilesViewModel>();
            ProfilesViewModel.LoadDataBase();
            ShowProfilesView();
            IsBusy = false;
        }


        private void VerifyProfile()
        {
            // Only a false result from the check with an empty string leads to the password
            // screen; any true result loads the data at once.
            if (!EntityController.CheckDataBase(string.Empty))
            {
                var model = new PasswordViewModel();
                // On a false result only an error dialog is shown; nothing here deactivates the
                // password screen, so it stays active for another try.
                model.OKHandler += result =>
                {
                    if (result)
                    {
                        LoadDataBase();
                    }
                    else
                    {
                        ShowError(Strings.PleaseTryAgain, Strings.WrongPassword);
                    }
                };
                ActivateItem(model);
            }
            else
            {
                LoadDataBase();
            }
        }

        public void ShowProfilesView()
        {
            // The current screen is closed, not just deactivated, and ActiveItem is cleared before
            // the profiles screen is activated in its place.
            DeactivateItem(ActiveItem, true);
            ActiveItem = null;
            ActivateItem(ProfilesViewModel);
        }

        public void Handle(ProfileMessage message)
        {
            switch (message.Messages)
            {
                case Messages.OpenProfile:
                    ShowProfile(message.Profile);
                    break;
                case Messages.CreateProfile:
                    ShowProfile(message.Profile, true);
                    break;
                case Messages.OpenJournal:
                    // The journal is built from the model wrapped inside the profile view model,
                    // and the current screen is closed before the journal is activated.
                    var model = new JournalHealthViewModel(message.Profile.Profile);
                    DeactivateItem(ActiveItem, true);
                    ActivateItem(model);
                    break;
            }
        }

        /// <summary>
        /// As async void, any exception from Show cannot be awaited or caught by the message
        /// handler that calls it. CreateProfile passes true so the editor is marked as new.
        /// </summary>
        private async void ShowProfile(ProfileViewModel profile, bool isNew = false)
        {
            var model = new EditProfileViewModel(profile);
            model.IsNew = isNew;
            model.ViewClosingFinished += (o, e) => { var a = model.DialogResult; };
            await model.Show();
        }


        #endregion

        #region Handlers

        /// <summary>
        /// Обработка ошибок
        /// </summary>
        /// <param name="message">Сообщение</param>
        public void Handle(ErrorMessage message)
        {
            // Only the ShowErorr kind is acted on; every other kind of ErrorMessage is ignored.
            if (message.Messages == Messages.ShowErorr)
                 ShowError(message.Error, message.Title);
        }

        public static async void ShowBuyNow()
        {
            var vm = IoC.Get<BuyNowViewModel>();
            vm.ViewClosingFinished += (o, e) => { var a = vm.DialogResult; };
            await vm.Show();
        }

        public static async void ShowError(string exception, string title = null)
        {
            // Only null falls back to the default title; an empty string is kept as it is.
            if (title == null)
            {
                title = Strings.UnexpectedMessage;
            }

            // The dialog is marshalled to the UI thread, so message handlers running on other
            // threads can call this safely.
            await Execute.OnUIThreadAsync(async () =>
            {
                var window = Application.Current.MainWindow as MetroWindow;

                var settings = new MetroDialogSettings
                {
                    CustomResourceDictionary = new ResourceDictionary
                    {
                        Source = new Uri(@"pack://application:,,,/Themes/MaterialDesignThemeDialog.xaml")
                    }
                };
                await DialogManager.ShowMessageAsync(window, title, exception, MessageDialogStyle.Affirmative, settings);
            });
        }

        public static async Task<LoginDialogData> RequestPassword()
        {
            var window = Application.Current.MainWindow as MetroWindow;
            // The username field is hidden, so in practice the dialog asks only for a password;
            // the title and message are passed as empty strings.
            LoginDialogSettings settings = new LoginDialogSettings
            {
                ShouldHideUsername = true,
                AffirmativeButtonText = Strings.Ok,
                DefaultButtonFocus = MessageDialogResult.Affirmative,
                NegativeButtonText = Strings.Cancel,
                NegativeButtonVisibility = Visibility.Visible,
                PasswordWatermark = Strings.PasswordWindowText,
                CustomResourceDictionary = new ResourceDictionary
                {
                    Source = new Uri(@"pack://application:,,,/Themes/MaterialDesignThemeDialog.xaml")
                }
            };

            return await DialogManager.ShowLoginAsync(window, string.Empty, string.Empty, settings);
        }

        /// <summary>
        /// Обработка сообщений
        /// </summary>
        /// <param name="message">Сообщение</param>
        public void Handle(Messages message)
        {
            switch (message)
            {
                case Messages.ShowProfilesView:
                    ShowProfilesView();
                    break;
                case Messages.LoadDataBase:
                    LoadDataBase();
                    break;
                default:
                    // Any value other than these two, such as one meant for the ProfileMessage or
                    // ErrorMessage handlers, throws when it is published as a bare Messages value.
                    throw new ArgumentOutOfRangeException("message", message, null);
            }
        }
        #endregion
    }
}

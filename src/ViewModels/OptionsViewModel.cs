/*
 * Backs the options screen. It covers the light or dark base theme, a Material Design swatch
 * persisted by name in Settings.Default, a fixed language list with flag images, a command that
 * opens links, and database actions. Every theme change goes through ModifyTheme, which reads the
 * current theme from PaletteHelper, applies one change and writes it back. Browse points the
 * settings at another SQLite file and checks it first with an empty password, then with one the
 * user enters. It reports the result on the event aggregator as LoadDataBase or an error message.
 * Sync copies the current database file elsewhere, and ChangePassword checks the old password
 * before storing a new password and e-mail.
 */
using SoltaRia.GooPatient.Applications;
using SoltaRia.GooPatient.Applications.Services;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Properties;
using SoltaRia.GooPatient.Helpers;
using Caliburn.Micro;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Windows;
using MaterialDesignThemes.Wpf;
using MaterialDesignColors;
using MaterialDesignColors.Recommended;
using System.Windows.Input;
using SoltaRia.GooPatient.Common;
using Microsoft.Win32;
using System;
using System.IO;
using Messages=SoltaRia.GooPatient.Common.Messages;

namespace SoltaRia.GooPatient.ViewModels
 {
    public class OptionsViewModel : Screen
    {
        /// <summary>
        /// The command parameter must be a bool, true meaning dark; any other type fails at the
        /// cast. This only changes the live theme and writes no setting.
        /// </summary>
        public ICommand ToggleBaseCommand { get; } = new DelegateCommand(o => ApplyBase((bool)o));

        /// <summary>
        /// The parameter's text is handed to the shell, so a URL opens in the default handler. Any
        /// failure is shown as an error message rather than thrown.
        /// </summary>
        public ICommand Navigate { get; } = new DelegateCommand(o => {
            try
            {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(o.ToString()) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                ShellViewModel.ShowError(ex.Message);
            }
        });
       
        /// <summary>
        /// Each entry looks up its flag image in the application resources when it is built, so
        /// those resources must be loaded before this view model is created.
        /// </summary>
        public Langauge[] Languages { get; set; }= new Langauge[]
            {
                new Langauge("English","ukflag"),
                new Langauge("Русский","rusflag"),
                new Langauge("Français","frflag"),
                new Langauge("Español","esflag"),
                new Langauge("Nederlands","nlflag"),
                new Langauge("Italiano","itflag"),
                new Langauge("Polski","plflag"),
                new Langauge("Türk","trflag"),
                new Langauge("Hrvatski","hrflag"),
                new Langauge("Čeština","csflag"),
                new Langauge("Deutsch","deflag"),
                new Langauge("Indonesia","idflag"),



            };
        


        public OptionsViewModel()
        {

            // SelectedSwatch and OnViewLoaded both find a swatch in this list by matching its Name
            // to Settings.Default.PaletteName.
            Swatches = new SwatchesProvider().Swatches;
        }

        protected override void OnViewLoaded(object view)
        {
            // The setting stores "light", while ApplyBase takes "dark", hence the negation.
            ApplyBase(!Settings.Default.IsLightPalette);
            // On load only the primary colour is restored from the saved swatch; the accent is set
            // only through SelectedSwatch.
            ApplyPrimary(Swatches.FirstOrDefault(s => s.Name == Settings.Default.PaletteName));
            base.OnViewLoaded(view);
        }

        public IEnumerable<Swatch> Swatches { get; }

        private static void ApplyBase(bool isDark)
        {
            ModifyTheme(theme => theme.SetBaseTheme(isDark ? Theme.Dark : Theme.Light));
        }

        private static void ApplyPrimary(Swatch swatch)
        {
           ModifyTheme(theme => theme.SetPrimaryColor(swatch.ExemplarHue.Color));
           
        }

        private static void ApplyAccent(Swatch swatch)
        {
            ModifyTheme(theme => theme.SetSecondaryColor(swatch.AccentExemplarHue.Color));
            
        }

        /// <summary>
        /// Each call creates its own PaletteHelper and does a full read-modify-write of the current
        /// theme. The action runs against the theme read here, so a null action simply writes the
        /// theme back unchanged.
        /// </summary>
        private static void ModifyTheme(Action<ITheme> modificationAction)
        {
            var paletteHelper = new PaletteHelper();
            ITheme theme = paletteHelper.GetTheme();

            modificationAction?.Invoke(theme);

            paletteHelper.SetTheme(theme);
        }

        public Swatch SelectedSwatch
        {
            // No backing field is kept: the getter searches the swatches by the saved name each
            // time.
            get { return Swatches.FirstOrDefault(s => s.Name == Settings.Default.PaletteName); } 
            set
            {
                // A null selection leaves both the saved palette and the theme untouched.
                if (value == null) return;
                Settings.Default.PaletteName = value.Name;
                NotifyOfPropertyChange("SelectedSwatch");
                ApplyPrimary(value);
                // Primary and accent colours both come from the same swatch.
                ApplyAccent(value);                
            }

        }



        public bool IsDbChanged { get; set; }


        //DataBase settings
        public async void Browse()
        {
             OpenFileDialog dlg = new OpenFileDialog();            
            dlg.Filter = "GooPatient database|*.sqlite;";
            // Show open file dialog box
            var result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                try
                {
                    // The flag and the new path are stored before any check. They therefore stay
                    // set even when the password check fails or the prompt is cancelled.
                    IsDbChanged = true;
                    Settings.Default.DataBasePath = dlg.FileName;
                    // A database that opens with an empty password loads at once; otherwise the
                    // user is asked for one.
                    if (EntityController.CheckDataBase(string.Empty) == false)
                    {
                        var data = await ShellViewModel.RequestPassword();

                        // A cancelled prompt ends quietly, with no message published.
                        if (data == null)
                        {
                            return;
                        }
                        // Only the entered password is tried. A mismatch publishes the
                        // wrong-password error instead of loading.
                        if (EntityController.CheckDataBase(data.Password))
                        {
                            IoC.Get<IEventAggregator>().PublishOnUIThread(Messages.LoadDataBase);
                            
                        }
                        else
                        {
                            IoC.Get<IEventAggregator>().PublishOnUIThread(new ErrorMessage(Messages.ShowErorr, Resources.Strings.PleaseTryAgain, Resources.Strings.WrongPassword));
                            
                        }
                        
                    }
                    else
                    {
                        IoC.Get<IEventAggregator>().PublishOnUIThread(Messages.LoadDataBase);

                        
                    }
                }
                catch (Exception ex)
                {
                    ShellViewModel.ShowError(ex.Message);
                }
            }
        }
        public void Sync()
        {
            try
            {
                // Configure open file dialog box


                string filter = "GooPatient database|*.sqlite;";
                // Only the current file name is proposed; the user picks the folder.
                string fileName = Path.GetFileName(Settings.Default.DataBasePath);
                var dlg = new SaveFileDialog { Filter = filter, FileName = fileName };


                // Show open file dialog box
                var result = dlg.ShowDialog();

                // Process open file dialog box results
                if (result == true)
                {
                    // Passing true overwrites any file already at the chosen destination.
                    File.Copy(Settings.Default.DataBasePath, dlg.FileName, true);
                }
            }
            catch(Exception ex)
            {
                ShellViewModel.ShowError(ex.Message);
            }
        }
        public async void ChangePassword()
        {
            Security sec = new Security();
            string oldPassword = string.Empty;
            // The old password is requested only when Security holds a stored Dbpass; otherwise
            // the empty string is checked.
            if (!string.IsNullOrEmpty(sec.Dbpass))
            {
                var inResult = await ShellViewModel.RequestPassword();
                if (inResult == null)
                {
                    return;
                }
                oldPassword = inResult.Password;
            }
            // A wrong old password produces the same wrong-password error that Browse publishes.
            if (EntityController.CheckDataBase(oldPassword))
            {
                Security security = new Security();
                var mainWindow = Application.Current.MainWindow as MetroWindow;
               
                // The username box is prefilled with the stored e-mail address and serves as the
                // e-mail field.
                var settings = new LoginDialogSettings
                {
                    EnablePasswordPreview= true,
                    InitialUsername = security.Dbemail,
                    UsernameWatermark = Resources.Strings.EmailAddress,
                    AffirmativeButtonText = Resources.Strings.Ok,
                    DefaultButtonFocus = MessageDialogResult.Affirmative,
                    NegativeButtonText = Resources.Strings.Cancel,
                    NegativeButtonVisibility = Visibility.Visible,
                    PasswordWatermark = Resources.Strings.Password,
                    CustomResourceDictionary = new ResourceDictionary()
                    {
                        Source = new Uri("pack://application:,,,/Themes/MaterialDesignThemeDialog.xaml")
                    }
                };

                // The prompt text is the e-mail and password instructions, followed by the
                // forgotten-password hint in parentheses on its own line.
                string infoText = Resources.Strings.PasswordEmailWindowText + Environment.NewLine + "(" + Resources.Strings.PasswordForgetText + ")" + Environment.NewLine;
                var result = await DialogManager.ShowLoginAsync(mainWindow, string.Empty, infoText, settings);
                // A null result means the dialog was cancelled, and the password is left
                // unchanged.
                // The new password and the e-mail address are stored together; a failed store
                // shows no confirmation.
                if (result != null && IoC.Get<IEntityController>().SetPassword(result.Password, result.Username))
                {
                    var setting = new MetroDialogSettings()
                    {
                        CustomResourceDictionary = new ResourceDictionary()
                        {
                            Source = new Uri("pack://application:,,,/Themes/MaterialDesignThemeDialog.xaml")
                        }
                    };
                    // A confirmation is shown only after SetPassword reports success.
                    await
                        DialogManager.ShowMessageAsync(mainWindow, Resources.Strings.ChangePassword,
                            Resources.Strings.PasswordSet, MessageDialogStyle.Affirmative, setting);
                }
            }
            else
            {
                IoC.Get<IEventAggregator>().PublishOnUIThread(new ErrorMessage(Messages.ShowErorr, Resources.Strings.PleaseTryAgain, Resources.Strings.WrongPassword));
            }

        }


    }

    public class Langauge
    {
        /// <summary>
        /// FindResource throws when the key is missing. Flag is left null only when the resource
        /// exists but is not a BitmapSource.
        /// </summary>
        public Langauge(string name, string flag)
        {
            Name = name;
            Flag = Application.Current.FindResource(flag) as System.Windows.Media.Imaging.BitmapSource;
        }


        public string Name { get; set; }
        public System.Windows.Media.ImageSource Flag { get; set; }

    }
}

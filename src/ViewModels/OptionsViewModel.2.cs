using SoltaRia.GooPatient.Applications.Services;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Properties;
using SoltaRia.GooPatient.Resources;
using Caliburn.Micro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignColors;
using MaterialDesignThemes.Wpf;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace SoltaRia.GooPatient.ViewModels
{
    /// <summary>
    /// Settings screen for theme, language, database file location, backup copy and database
    /// password.
    /// </summary>
    public class OptionsViewModel : Screen
    {
        /// <summary>
        /// The command parameter must be a bool, or the unboxing cast throws.
        /// </summary>
        public ICommand ToggleBaseCommand { get; } = new DelegateCommand(o => ApplyBase((bool)o));

        public ICommand Navigate { get; } = new DelegateCommand(o =>
        {
            try
            {
                // The parameter is passed straight to the shell, so it opens with the program the
                // system associates with it; failures surface as an error message.
                System.Diagnostics.Process.Start(o.ToString());
            }
            catch (Exception ex)
            {
                ShellViewModel.ShowError(ex.Message);
            }
        });

        public Langauge[] Languages { get; set; } = { new Langauge("English", "ukflag"),
                                                      new Langauge("Русский", "rusflag"),
                                                      new Langauge("Français", "frflag"),
                                                      new Langauge("Español", "esflag"),
                                                      new Langauge("Nederlands", "nlflag"),
                                                      new Langauge("Italiano", "itflag"),
                                                      new Langauge("Polski", "plflag"),
                                                      new Langauge("Türk", "trflag"),
                                                      new Langauge("Hrvatski", "hrflag"),
                                                      new Langauge("Čeština", "csflag"),
                                                      new Langauge("Deutsch", "deflag"),
                                                      new Langauge("Indonesia", "idflag")};

        public OptionsViewModel() 
        {
            Swatches = new SwatchesProvider().Swatches;
        }

        protected override void OnViewLoaded(object view)
        {
            // Applies the stored theme when the view loads. ApplyAccent is not called here, only
            // when a swatch is picked.
            ApplyBase(Settings.Default.IsLightPalette);
            // With no matching stored name this passes null to ReplacePrimaryColor.
            ApplyPrimary(Swatches.FirstOrDefault(s => s.Name == Settings.Default.PaletteName));
            base.OnViewLoaded(view);
        }

        public IEnumerable<Swatch> Swatches { get; }

        private static void ApplyBase(bool isDark)
        {
            new PaletteHelper().SetLightDark(isDark);
        }

        private static void ApplyPrimary(Swatch swatch)
        {
            new PaletteHelper().ReplacePrimaryColor(swatch);
        }

        public Swatch SelectedSwatch
        {
            // Reads from settings on each get, so the selection always reflects the stored name
            // and is null when nothing matches.
            get { return Swatches.FirstOrDefault(s => s.Name == Settings.Default.PaletteName); }
            set
            {
                // A null selection is ignored, so the stored palette cannot be cleared from here.
                if (value != null)
                {
                    Settings.Default.PaletteName = value.Name;
                    NotifyOfPropertyChange("SelectedSwatch");
                    ApplyPrimary(value);
                    ApplyAccent(value);
                }
            }
        }

        private static void ApplyAccent(Swatch swatch)
        {
            new PaletteHelper().ReplaceAccentColor(swatch);
        }

        public bool IsDbChanged { get; set; }

        public async void Browse()
        {
            string filter = "GooPatient database|*.sqlite;";
            var dlg = new OpenFileDialog { Filter = filter };

            bool? result = dlg.ShowDialog();
            if (result.HasValue && result.Value)
            {
                try
                {
                    // The flag and the path are set before the open check, so a failed check or a
                    // cancelled password prompt still leaves the new path in settings.
                    IsDbChanged = true;
                    Settings.Default.DataBasePath = dlg.FileName;

                    // An empty password is tried first, so unprotected databases open without a
                    // prompt.
                    if (!EntityController.CheckDataBase(string.Empty))
                    {
                        var vm = await ShellViewModel.RequestPassword();
                        if (vm is null) return;
                        if (EntityController.CheckDataBase(vm.Password))
                            IoC.Get<IEventAggregator>().PublishOnUIThread(Messages.LoadDataBase);
                        else
                            IoC.Get<IEventAggregator>().PublishOnUIThread(new ErrorMessage(Messages.ShowErorr,
                                Strings.PleaseTryAgain,
                                Strings.WrongPassword ));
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
                string filter = "GooPatient database|*.sqlite;";
                string filename = Path.GetFileName(Settings.Default.DataBasePath);

                var dlg = new SaveFileDialog { Filter = filter, FileName = filename };

                bool? result = dlg.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    // Copy does not overwrite, so choosing an existing file fails and ends up in
                    // the error message.
                    File.Copy(Settings.Default.DataBasePath, dlg.FileName);
                }
            }
            catch (Exception ex)
            {
                ShellViewModel.ShowError(ex.Message);
            }
        }

        public async void ChangePassword()
        {
            var sec = new Security();

            string pass = string.Empty;
            // A password is requested only when one is stored; otherwise an empty one is checked.
            if (!string.IsNullOrEmpty(sec.Dbpass))
            {
                var loginData = await ShellViewModel.RequestPassword();
                if (loginData is null) return;
                pass = loginData.Password;
            }

            if (EntityController.CheckDataBase(pass))
            {
                // A fresh Security instance, read after the check, provides the current recovery
                // e-mail.
                var sec2 = new Security();
                var mainWindow = Application.Current.MainWindow as MetroWindow;
                var settings = new LoginDialogSettings()
                {
                    EnablePasswordPreview = true,
                    InitialUsername = sec2.Dbemail,
                    UsernameWatermark = Strings.EmailAddress,
                    AffirmativeButtonText = Strings.Ok,
                    DefaultButtonFocus = MessageDialogResult.Affirmative,
                    NegativeButtonText = Strings.Cancel,
                    NegativeButtonVisibility = Visibility.Visible,
                    PasswordWatermark = Strings.Password,
                    CustomResourceDictionary = new ResourceDictionary 
                    {
                        Source = new Uri("pack://application:,,,/Themes/MaterialDesignThemeDialog.xaml")
                    }
                };

                var text = $"{Strings.PasswordEmailWindowText}{Environment.NewLine}{string.Format("({0})", Strings.PasswordForgetText)}{Environment.NewLine}";

                // A null result means the user cancelled, so nothing is changed.
                var lm = await DialogManager.ShowLoginAsync(mainWindow, string.Empty, text, settings);

                if (lm != null)
                {
                    // The username field holds the recovery e-mail.
                    IoC.Get<IEntityController>().SetPassword(lm.Password, lm.Username);
                    var set = new MetroDialogSettings
                    {
                        CustomResourceDictionary = new ResourceDictionary
                        {
                            Source = new Uri("pack://application:,,,/Themes/MaterialDesignThemeDialog.xaml")
                        }
                    };
                    await DialogManager.ShowMessageAsync(mainWindow, Strings.ChangePassword, Strings.PasswordSet, MessageDialogStyle.Affirmative, set);
                }
            }
            else
            {
                IoC.Get<IEventAggregator>().PublishOnUIThread(new ErrorMessage(Messages.ShowErorr, Strings.PleaseTryAgain,
                                Strings.WrongPassword));
            }
        }
    }

    /// <summary>
    /// Language choice for the options list. The flag is looked up by resource key at construction,
    /// so Application.Current must exist then. A missing key makes FindResource throw; a resource
    /// that is not a BitmapSource gives a null Flag.
    /// </summary>
    public class Langauge
    {
        public Langauge(string name, string flag)
        {
            Name = name;
            Flag = Application.Current.FindResource(flag) as System.Windows.Media.Imaging.BitmapSource;
        }


        public string Name { get; set; }
        public System.Windows.Media.ImageSource Flag { get; set; }

    }

}

/*
 * Starts the WPF application on Caliburn.Micro. The constructor shows a splash, upgrades saved
 * settings and calls Initialize, which runs Configure. Configure extends the action trigger parser
 * with key and gesture triggers, registers services, view models, views and reports in one
 * SimpleContainer, applies the saved language and closes the splash. GetInstance, GetAllInstances
 * and BuildUp send the framework's lookups to that container, and OnStartup opens the shell as the
 * main window. Changing the language setting later only shows a message asking for a restart.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Interactivity;
using SoltaRia.GooPatient.Applications.Services;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Domain;
using Condition = SoltaRia.GooPatient.Domain.Condition;
using SoltaRia.GooPatient.Properties;
using SoltaRia.GooPatient.Report;
using SoltaRia.GooPatient.Services;
using SoltaRia.GooPatient.ViewModels;
using SoltaRia.GooPatient.Views;
using Caliburn.Micro;
using KeyTrigger = Caliburn.Micro.KeyBinding.Input.KeyTrigger;
using MyApplicationResources = SoltaRia.GooPatient.Resources.Strings;
using System;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Globalization;
using System.Configuration;
using Input = System.Windows.Input;
using Markup = System.Windows.Markup;
using MultiKeyGesture = Caliburn.Micro.KeyBinding.Input.MultiKeyGesture;
using MultiKeyGestureConverter = Caliburn.Micro.KeyBinding.Input.MultiKeyGestureConverter;

namespace SoltaRia.GooPatient
{
    public class AppBootstrapper : BootstrapperBase
    {
        /// <summary>
        /// Created in Configure. The three lookup overrides use it, so they work only after
        /// Initialize has run.
        /// </summary>
        private SimpleContainer container;
        private SplashScreen splash;

        /// <summary>
        /// The splash is shown with auto-close off and stays up until Configure closes it.
        /// Initialize runs Configure, so the splash must exist first, and the settings are
        /// upgraded before it so Configure reads the user's language.
        /// </summary>
        public AppBootstrapper():base(true)
        {
            splash = new SplashScreen("/Images/splash_family.png");
            splash.Show(false);
            InitializeSettings();
            Initialize ();
            // Together with OnStartup, closing the shell window ends the application.
            Application.ShutdownMode = ShutdownMode.OnMainWindowClose;
        }

        private static void InitializeSettings ()
        {
            // The flag is saved as true after the first upgrade, so later starts skip Upgrade and
            // keep the current values.
            if (Settings.Default.IsUpgradedSettings) return;
            Settings.Default.Upgrade();
            Settings.Default.IsUpgradedSettings = true;
            Settings.Default.Save();
        }

        protected override void Configure()
        {
            // The previous parser is kept so that any trigger text not handled here still goes
            // through it.
            var originalCreateTrigger = Parser.CreateTrigger;
            
            Parser.CreateTrigger = (target, triggerText) =>
            {
                // return convention default if no triggertext 
                if (triggerText == null)
                    return ConventionManager.GetElementConvention(target.GetType()).CreateTrigger();
                // Brackets are removed and the text is split on whitespace. For "[Key Enter]" this
                // gives ["Key", "Enter"], and the key name is parsed without regard to case.
                var triggerDetail = triggerText
                    .Replace("[", String.Empty)
                    .Replace("]", String.Empty)
                    .Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

                if (triggerDetail[0] == "Key")
                {
                    var key = (Input.Key)Enum.Parse(typeof(Input.Key), triggerDetail[1], true);

                    return new KeyTrigger { Key = key };
                }
                
                // Only the first key of the first key sequence is kept. For "[Gesture Ctrl+S]"
                // this makes a trigger with the Ctrl modifier and the S key.
                if (triggerDetail[0] == "Gesture")
                {
                    var converter = new MultiKeyGestureConverter();
                    var gestures = (MultiKeyGesture)converter.ConvertFrom(triggerDetail[1]);

                    return new KeyTrigger
                    {
                        Modifiers = gestures.KeySequences[0].Modifiers,
                        Key = gestures.KeySequences[0].Keys[0]
                    };
                }

                // Any other text, such as an event trigger, falls back to the parser saved above.
                return originalCreateTrigger(target, triggerText);
            };

            container = new SimpleContainer();

            // Singletons return one shared instance for the whole run. PerRequest types are built
            // new on every resolve, so per-request view models keep no state between openings.
            container.Singleton<IWindowManager, WindowManager>();
            container.Singleton<IEventAggregator, EventAggregator>();
            container.PerRequest<IShell, ShellViewModel>();
            container.Singleton<IEntityController, EntityController>();
            container.Singleton<SoltaRia.GooPatient.Applications.Services.IEntityService, EntityService>();
            container.Singleton<ProfilesViewModel>();
            container.PerRequest<WebCameraViewModel>();
            container.PerRequest<PaintViewModel>();
            container.PerRequest<JournalViewModel>();
            container.Singleton<OptionsViewModel>();
            container.Singleton<BuyNowViewModel>();
            container.PerRequest<EditJournalView>();


            container.PerRequest<CardReport>();
            container.PerRequest<JournalReport>();
            container.PerRequest<ProfileReport>();

            //edit model item viewmodel
            container.RegisterPerRequest(typeof(BaseEditModelItemViewModel<Condition>), null, typeof(EditConditionViewModel));
            // Asking the container for the generic base type gives a new matching edit view model.
            // For example, BaseEditModelItemViewModel<Medication> resolves to
            // EditMedicationViewModel.
            container.RegisterPerRequest(typeof (BaseEditModelItemViewModel<Medication>), null, typeof (EditMedicationViewModel));
            container.RegisterPerRequest(typeof(BaseEditModelItemViewModel<Procedure>), null, typeof(EditProcedureViewModel));
            container.RegisterPerRequest(typeof(BaseEditModelItemViewModel<Immunization>), null, typeof(EditImmunizationViewModel));
            container.RegisterPerRequest(typeof(BaseEditModelItemViewModel<Allergie>), null, typeof(EditAllergieViewModel));
            container.RegisterPerRequest(typeof(BaseEditModelItemViewModel<Insurance>), null, typeof(EditInsuranceViewModel));
            container.RegisterPerRequest(typeof(BaseEditModelItemViewModel<Emergency>), null, typeof(EditEmergencyViewModel));

            container.PerRequest<SoltaRia.GooPatient.Views.TagsView>();

            // The handler is attached after SelectLanguage, so loading the language at startup
            // shows no restart message.
            SelectLanguage ();
            Settings.Default.SettingChanging += DefaultSettingChanging;

            // The splash has auto-close turned off, so this call is what hides it. It fades out
            // over one second.
            if (splash != null) splash.Close(TimeSpan.FromSeconds(1));
        }

        private void DefaultSettingChanging(object sender, SettingChangingEventArgs e)
        {
            // Other settings are ignored. The change itself goes ahead; the message asks for a
            // restart because the resource culture is only set once, in Configure.
            if (e.SettingName != "SelectedLanguage") return;
            var window = Application.Current.MainWindow as MetroWindow;
            var settings = new MetroDialogSettings()
            {
                CustomResourceDictionary = new ResourceDictionary
                {
                    Source = new Uri("pack://application:,,,/Themes/MaterialDesignThemeDialog.xaml"),
                },
            };

            // The returned task is not awaited, so the dialog stays open while the setting change
            // continues.
            window.ShowMessageAsync(string.Empty,
                MyApplicationResources.RestartProgramMessage,
                MessageDialogStyle.Affirmative, settings);

        }

        
        /// <summary>
        /// Set by SelectLanguage and given to the string resources. It holds the chosen language,
        /// not the thread culture.
        /// </summary>
        public static CultureInfo Culture
        {
            get; set;
        }

        private static void SelectLanguage()
        {
            // Value 0 and any value without a case leave the invariant culture in place, so the
            // resources use their neutral strings. For example, 3 selects "es" and 12 falls back
            // to invariant.
            Culture = new CultureInfo(string.Empty);
            switch (Settings.Default.SelectedLanguage)
            {
                case 1:
                    Culture = new CultureInfo("ru");
                    break;

                case 2:
                    Culture = new CultureInfo("fr");
                    break;

                case 3:
                    Culture = new CultureInfo("es");
                    break;

                case 4:
                    Culture = new CultureInfo("nl");
                    break;

                case 5:
                    Culture = new CultureInfo("it");
                    break;

                case 6:
                    Culture = new CultureInfo("pl");
                    break;

                case 7:
                    Culture = new CultureInfo("tr");
                    break;

                case 8:
                    Culture = new CultureInfo("hr");
                    break;

                case 9:
                    Culture = new CultureInfo("cs");
                    break;

                case 10:
                    Culture = new CultureInfo("de");
                    break;

                case 11:
                    Culture = new CultureInfo("id");
                    break;

                case 0:
                    break;
                default:
                    Culture = new CultureInfo(string.Empty);
                    break;
            }

            // Thread cultures and WPF's default element language come from the installed OS UI
            // culture, not from the selected language. Only the resource strings follow Culture.
            var culture = CultureInfo.InstalledUICulture;
            var ci = Markup.XmlLanguage.GetLanguage(culture.ToString());
            // WPF lets metadata for a type be overridden only once, so this method must run only
            // once per process.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof (FrameworkElement),
                new FrameworkPropertyMetadata(ci));
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            MyApplicationResources.Culture = Culture;
        }

       

        protected override object GetInstance(Type service, string key)
        {
            var instance = container.GetInstance(service, key);
            if (instance != null)
                return instance;

            // A missing service is reported here as an exception instead of being returned as
            // null.
            throw new InvalidOperationException("Could not locate any instances.");
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            return container.GetAllInstances(service);
        }

        protected override void BuildUp(object instance)
        {
            container.BuildUp(instance);
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            // IShell is registered per request, so this builds a new ShellViewModel and shows its
            // view as the main window.
            DisplayRootViewFor<IShell>();
        }
    }

}

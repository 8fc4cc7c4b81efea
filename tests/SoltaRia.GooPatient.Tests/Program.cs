/*
 * Sets the test run up like the program: Container registers the services in a Caliburn.Micro
 * SimpleContainer and points IoC at it, and Open gives each test its own database file, copied
 * from the shipped one into a temporary folder, seeded through a separate context and opened by a
 * newly resolved controller. Stored opens another context on the current file for checks, and
 * Recorder collects messages published during a test. Settings.Default and IoC are shared global
 * state, so tests in this assembly run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Caliburn.Micro;
using SoltaRia.GooPatient.Applications.Services;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Properties;
using SoltaRia.GooPatient.Services;
using SoltaRia.GooPatient.ViewModels;
using Xunit;
using Condition = SoltaRia.GooPatient.Domain.Condition;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SoltaRia.GooPatient.Tests
{
    // The program's container as AppBootstrapper.Configure registers it (no views), over a copy of the shipped empty database.
    public static class Program
    {
        /// <summary>
        /// One folder per test process; every Open puts a new Guid-named file in it, and FilesPath
        /// points there too.
        /// </summary>
        private static readonly string Folder = Directory.CreateTempSubdirectory("goopatient-").FullName;

        static Program()
        {
            // Removes the folder with all its database files when the process exits.
            AppDomain.CurrentDomain.ProcessExit += (o, e) => Directory.Delete(Folder, true);
        }

        public static void Container()
        {
            // A new container each call, so the singletons below start fresh and IoC no longer
            // returns instances from an earlier container.
            var container = new SimpleContainer();
            container.Singleton<IEventAggregator, EventAggregator>();
            container.Singleton<IEntityController, EntityController>();
            container.Singleton<IEntityService, EntityService>();
            container.Singleton<ProfilesViewModel>();
            // Per request: each lookup of an edit base type builds a new editor of the matching
            // class.
            container.RegisterPerRequest(typeof(BaseEditModelItemViewModel<Condition>), null, typeof(EditConditionViewModel));
            container.RegisterPerRequest(typeof(BaseEditModelItemViewModel<Medication>), null, typeof(EditMedicationViewModel));
            container.RegisterPerRequest(typeof(BaseEditModelItemViewModel<Procedure>), null, typeof(EditProcedureViewModel));
            container.RegisterPerRequest(typeof(BaseEditModelItemViewModel<Immunization>), null, typeof(EditImmunizationViewModel));
            container.RegisterPerRequest(typeof(BaseEditModelItemViewModel<Allergie>), null, typeof(EditAllergieViewModel));
            container.RegisterPerRequest(typeof(BaseEditModelItemViewModel<Insurance>), null, typeof(EditInsuranceViewModel));
            container.RegisterPerRequest(typeof(BaseEditModelItemViewModel<Emergency>), null, typeof(EditEmergencyViewModel));
            // A null result becomes an exception, so a missing registration fails at the lookup.
            IoC.GetInstance = (service, key) => container.GetInstance(service, key) ?? throw new InvalidOperationException("Could not locate any instances.");
            IoC.GetAllInstances = container.GetAllInstances;
            IoC.BuildUp = container.BuildUp;
        }

        // A fresh copy of the empty database with the seed stored through a first context, opened as the program opens it.
        public static IEntityController Open(Action<GooPatientContext> seed = null, bool load = true)
        {
            // On any other architecture the test is reported as skipped rather than failed.
            Skip.IfNot(RuntimeInformation.ProcessArchitecture == Architecture.X64, "SQLite's native library is served for x64 only");
            Settings.Default.DataBasePath = Path.Combine(Folder, Guid.NewGuid() + ".sqlite");
            Settings.Default.FilesPath = Folder;
            System.IO.File.Copy(Path.Combine(AppContext.BaseDirectory, "goopatient.sqlite"), Settings.Default.DataBasePath);
            if (seed != null)
            {
                // The seed is saved and its context disposed before the controller is resolved, so
                // the controller finds it as stored data.
                using (var context = Stored())
                {
                    seed(context);
                    context.SaveChanges();
                }
            }
            Container();
            var controller = IoC.Get<IEntityController>();
            // Initialize runs before Load; with load false both are left to the test.
            if (load)
            {
                controller.Initialize();
                controller.EntityService.Load();
            }
            return controller;
        }

        public static GooPatientContext Stored()
        {
            return new GooPatientContext(Settings.Default.DataBasePath);
        }

        // Runs an action whose last step closes its dialog, which needs WPF (absent here).
        public static void UpToTheDialog(Action action)
        {
            // Only a missing assembly whose name starts with Presentation is swallowed; any other
            // exception still fails the test.
            try
            {
                action();
            }
            catch (FileNotFoundException e) when (e.FileName.StartsWith("Presentation"))
            {
            }
        }
    }

    public class Recorder : IHandle<ProfileMessage>, IHandle<ErrorMessage>
    {
        public List<object> Messages { get; } = new List<object>();

        public Recorder()
        {
            // Subscribes to the aggregator IoC holds now, so a Recorder must be made after the
            // container is built and sees only later messages.
            IoC.Get<IEventAggregator>().Subscribe(this);
        }

        public void Handle(ProfileMessage message) => Messages.Add(message);

        public void Handle(ErrorMessage message) => Messages.Add(message);
    }
}

/*
 * Builds a printable health report for one profile. A report control supplied by the caller binds
 * to this model, whose properties turn the profile's fields into labelled text, visibility flags
 * and filtered lists. When the view loads, the report's FlowDocument is written into an XPS file
 * under the user's application data folder and shown in the view's document viewer. The XPS
 * document stays open while the preview is up and is closed when the screen closes. Tag and
 * Journals are set by the caller after construction and are picked up when the document is
 * written.
 */
namespace SoltaRia.GooPatient.ViewModels
{
    using SoltaRia.GooPatient.Domain;
    using Condition = SoltaRia.GooPatient.Domain.Condition;
    using SoltaRia.GooPatient.Resources;
    using SoltaRia.GooPatient.Views;

    using Caliburn.Micro;

    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Threading;
    using System.Windows;
    using System;
    using System.IO.Packaging;
    using System.IO;
    using System.Windows.Xps.Packaging;
    using System.Windows.Xps.Serialization;
    using System.Windows.Xps;
    using System.Collections.Generic;
    using System.Linq;
    using SoltaRia.GooPatient.Controllers;
    using SoltaRia.GooPatient.Report;

    public class PrintViewModel : Screen
    {
        #region Fields

        /// <summary>
        /// The report control; it must contain a FlowDocument named fdoc for anything to be
        /// written.
        /// </summary>
        private UserControl reporty;

        private XpsDocument xpsDocument;
       
        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Binding the report here lets its bindings resolve before the view loads; LoadDocument
        /// binds it again once Tag and Journals are set.
        /// </summary>
        public PrintViewModel(Profile profile, UserControl reportview)
        {
            this.Profile = profile;
            Report = reportview;
            Report.DataContext = this;

        }

        #endregion Constructors and Destructors

        #region Methods

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            LoadDocument();
            
        }

        /// <summary>
        /// The viewer reads the document's pages as they are shown, so it is closed only with the
        /// preview, whether or not it was written in full.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            if (close)
            {
                xpsDocument?.Close();
            }
            base.OnDeactivate(close);
        }

        private void LoadDocument()
        {

            try
            {
                // One fixed file per user, so each preview replaces the last; the old file is
                // deleted first so the package is written from empty rather than opened with its
                // previous contents.
                string fileName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GooPatient", "fdoc.xps");
                var directoryName = Path.GetDirectoryName(fileName);

                if (System.IO.File.Exists(fileName))
                {
                    System.IO.File.Delete(fileName);
                }

                // Covers the first run, when the GooPatient folder does not exist yet.
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }

                // Null when the report has no element named fdoc or that element is not a
                // FlowDocument; then nothing is written.
                IDocumentPaginatorSource documentPaginatorSource = Report.FindName("fdoc") as FlowDocument;
                // Journals and Tag are set after the constructor, so the report's bindings read
                // this model again before the document is written.
                Report.DataContext = null;
                Report.DataContext = this;

                // Kept in the field rather than disposed here because the viewer reads pages from
                // it; OnDeactivate closes it.
                xpsDocument = new XpsDocument(fileName, FileAccess.ReadWrite);
                var xpsWriter = XpsDocument.CreateXpsDocumentWriter(xpsDocument);

                if (documentPaginatorSource != null)
                {
                    // The paginator lays the flow document out as fixed pages, which the writer
                    // stores in the package.
                    xpsWriter.Write(documentPaginatorSource.DocumentPaginator);
                }

                if (DocumentViewer !=null)
                {
                    DocumentViewer.Document = xpsDocument.GetFixedDocumentSequence();
                }

                // Waits up to one second for the dispatcher to run queued work of higher priority,
                // such as layout and rendering, before the viewer is refreshed.
                Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.SystemIdle,
                new DispatcherOperationCallback(delegate { return null; }), TimeSpan.FromSeconds(1));
                (this.GetView() as PrintView)?.InvalidateVisual();


                // Layout is forced on the viewer and the document is then assigned again, so the
                // viewer reads it a second time after layout has run.
                DocumentViewer.InvalidateArrange();
                DocumentViewer.InvalidateMeasure();
                DocumentViewer.InvalidateVisual();
                DocumentViewer.UpdateLayout();

                if (DocumentViewer != null)
                {
                    DocumentViewer.Document = xpsDocument.GetFixedDocumentSequence();
                }
            }
            catch (Exception ex)
            {
                // Any failure in creating, writing or showing the file is reported by its message
                // only, and the screen stays open.
                ShellViewModel.ShowError(ex.Message);
            }
        }
        public DocumentViewer DocumentViewer
        {
            get
            {
                return (GetView() as PrintView)?.docViewer;
            }
        }

        /// <summary>
        /// When set, the journal title is formatted with its HashName.
        /// </summary>
        public Tag Tag { get; set; }
        public IEnumerable<Journal> Journals { get; set; }

        public string JournalReportTitle
        {
            get
            {
                if (Tag != null)
                    return string.Format(Strings.HealthJournalWithTag, Tag.HashName);
                return Strings.HealthJournal;
            }
        }

        /// <summary>
        /// Set once in the constructor; every report property below reads from it, so it must not
        /// be null.
        /// </summary>
        public Profile Profile { get; }

        #endregion Methods

        #region Public Properties

        public UserControl Report
        {
            get
            {
                return this.reporty;
            }

            set
            {
                this.reporty = value;
                this.NotifyOfPropertyChange("Report");
            }
        }

        /// <summary>
        /// Each Is flag pairs with a text or list property so the report can hide a section whose
        /// data is absent.
        /// </summary>
        public bool IsAge
        {
            get
            {
                return this.Profile.DOB.HasValue;
            }
        }

        public string Age
        {
            get
            {
                if (this.Profile.DOB.HasValue)
                {
                    // Whole years: one less until this year's birthday comes round.
                    var age = DateTime.Today.Year - this.Profile.DOB.Value.Year;
                    // Born in June and previewed in March, 24 calendar years apart: today minus 24
                    // years is a March earlier than the June birth date, so 23 is shown.
                    return string.Format(Strings.AgeColon, this.Profile.DOB.Value.Date > DateTime.Today.AddYears(-age) ? age - 1 : age);
                }

                return string.Empty;
            }
        }

        public string DOB
        {
            get
            {
                if (!this.Profile.DOB.HasValue)
                {
                    return string.Empty;
                }

                // ToShortDateString uses the current culture's date pattern.
                return string.Format(Strings.DOBColon, this.Profile.DOB.Value.ToShortDateString());
            }
        }

        public bool IsSex
        {
            get
            {
                return this.Profile.Sex.HasValue;
            }
        }

        public string Sex
        {
            get
            {
                if (!this.Profile.Sex.HasValue)
                {
                    return string.Empty;
                }

                // True is shown as Male and false as Female.
                return string.Format(Strings.SexColon, this.Profile.Sex.Value ? Strings.Male : Strings.Female);
            }
        }

        public bool IsRace
        {
            get
            {
                return this.Profile.Race.HasValue;
            }
        }

        public string Race
        {
            get
            {
                if (this.Profile.Race.HasValue)
                {
                    // Stored codes 0 to 4 map to the five labels; any other code gives empty text.
                    switch (this.Profile.Race)
                    {
                        case 0:
                            return string.Format(Strings.RaceColon, Strings.Asian);
                        case 1:
                            return string.Format(Strings.RaceColon, Strings.Black);
                        case 2:
                            return string.Format(Strings.RaceColon, Strings.Latino);
                        case 3:
                            return string.Format(Strings.RaceColon, Strings.Indian);
                        case 4:
                            return string.Format(Strings.RaceColon, Strings.White);
                        default:

                            return string.Empty;
                    }
                }

                return string.Empty;
            }
        }

        public bool IsBloodType
        {
            get
            {
                return this.Profile.BloodType.HasValue;
            }
        }

        public string BloodType
        {
            get
            {
                if (this.Profile.BloodType.HasValue)
                {
                    // Both group and Rh must be present; a group with no Rh gives empty text.
                    if (this.Profile.Rh.HasValue)
                    {
                        switch (this.Profile.BloodType)
                        {
                            case 0:
                                // Argument {1} is the label and {0} the sign, so code 2 with Rh
                                // true reads as the label, a space and "AB+".
                                return string.Format("{1} A{0}", this.Profile.Rh.Value ? "+" : "-", Strings.BloodTypeColon);
                            case 1:
                                return string.Format("{1} B{0}", this.Profile.Rh.Value ? "+" : "-", Strings.BloodTypeColon);
                            case 2:
                                return string.Format("{1} AB{0}", this.Profile.Rh.Value ? "+" : "-", Strings.BloodTypeColon);
                            case 3:
                                return string.Format("{1} O{0}", this.Profile.Rh.Value ? "+" : "-", Strings.BloodTypeColon);
                        }
                    }
                }

                return string.Empty;
            }
        }

        public bool IsEmergencys
        {
            get
            {
                return this.Profile.Emergencys.Any();
            }
        }

        public IEnumerable<Emergency> Emergencys
        {
            get
            {
                return this.Profile.Emergencys;
            }
        }

        public bool IsInsurances
        {
            get
            {
                // Highlighted insurances are left out of both the flag and the list, so the
                // section shows only when a non-highlighted one exists.
                return this.Profile.Insurances.Any(i => !i.IsHighLite);
            }
        }

        public IEnumerable<Insurance> Insurances
        {
            get
            {
                // Where is deferred, so the filter runs again each time the report enumerates the
                // list.
                return this.Profile.Insurances.Where(i => !i.IsHighLite);
            }
        }

        public bool IsMedication
        {
            get
            {
                return this.Profile.Medications.Any();
            }
        }

        public IEnumerable<Medication> Medications
        {
            get
            {
                return this.Profile.Medications;
            }
        }

        public bool IsConditions
        {
            get
            {
                return this.Profile.Conditions.Any();
            }
        }

        public IEnumerable<Condition> Conditions
        {
            get
            {
                return this.Profile.Conditions;
            }
        }

        public bool IsProcedures
        {
            get
            {
                return this.Profile.Procedures.Any();
            }
        }

        public IEnumerable<Procedure> Procedures
        {
            get
            {
                return this.Profile.Procedures;
            }
        }

        public IEnumerable<Allergie> Allergies
        {
            get
            {
                return this.Profile.Allergies;
            }
        }

        public bool IsImmunizations
        {
            get
            {
                return this.Profile.Immunizations.Any();
            }
        }

        public IEnumerable<Immunization> Immunizations
        {
            get
            {
                return this.Profile.Immunizations;
            }
        }

        public string ConditionsLine
        {
            get
            {
                string result = string.Empty;
                // Only ongoing conditions, those with no End, are joined: A ongoing, B ended and C
                // ongoing give "A, C".
                foreach (Condition condition in this.Profile.Conditions.Where(c => !c.End.HasValue))
                {
                    result = string.IsNullOrEmpty(result) ? condition.Name : string.Format("{0}, {1}", result, condition.Name);
                }

                return result;
            }
        }

        public bool IsConditionsLine
        {
            get
            {
                // Uses the same no-End filter as ConditionsLine, so the flag and the line cover
                // the same conditions.
                return this.Profile.Conditions.Any(c => !c.End.HasValue);
            }
        }

        public bool IsAllergies
        {
            get
            {
                return this.Profile.Allergies.Any();
            }
        }

        public string AllergiesLine
        {
            get
            {
                string result = string.Empty;
                foreach (Allergie allergie in this.Profile.Allergies)
                {
                    // The first name starts the text and each later one is appended after ", ";
                    // with no allergies the result is empty.
                    result = string.IsNullOrEmpty(result) ? allergie.Name : string.Format("{0}, {1}", result, allergie.Name);
                }

                return result;
            }
        }

        #endregion Public Properties
    }
}

/*
 * Edits one Profile, exposing its fields to the view and raising change notices on some of them.
 * The seven collection view-models are built once in the constructor over that same Profile, so
 * their edits land on the object that Save persists. A photo can come from the web camera dialog
 * or from a file; either way it goes through the Image property. Save must run last: it adds a new
 * profile, saves, and refreshes the ProfileViewModel the editor was opened from. Print opens a
 * selection dialog, then a print dialog.
 */
using SoltaRia.GooPatient.Applications.Services;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Helpers;
using SoltaRia.GooPatient.Properties;
using SoltaRia.GooPatient.Report;
using SoltaRia.GooPatient.Resources;
using Caliburn.Micro;
using Microsoft.Win32;
using System;
using System.Text.RegularExpressions;

namespace SoltaRia.GooPatient.ViewModels
{
    /// <summary>
    /// CanSave reads the inherited IsValid, so each setter that can change validity re-raises
    /// CanSave after storing its value.
    /// </summary>
    public class EditProfileViewModel : BaseEditModelItemViewModel<Profile>, System.ComponentModel.IDataErrorInfo
    {
        private readonly ProfileViewModel profileViewModel;

        /// <summary>
        /// The profile is handed to the base as ModelItem, and the source view-model is kept only
        /// so Save can call Refresh on it.
        /// </summary>
        public EditProfileViewModel(ProfileViewModel profileViewModel)
            : base(profileViewModel.Profile)
        {
            this.profileViewModel = profileViewModel;
            this.ConditionsView = new ConditionsViewModel(this.Profile, this.Profile.Conditions);
            this.MedicationsView = new MedicationsViewModel(this.Profile, this.Profile.Medications);
            this.ProceduresView = new ProceduresViewModel(this.Profile, this.Profile.Procedures);
            this.ImmunizationsView = new ImmunizationsViewModel(this.Profile, this.Profile.Immunizations);
            this.AllergiesView = new AllergiesViewModel(this.Profile, this.Profile.Allergies);
            this.EmergencysView = new EmergencysViewModel(this.Profile, this.Profile.Emergencys);
            this.InsurencesView = new InsurancesViewModel(this.Profile, this.Profile.Insurances);
        }

        public Profile Profile
        {
            get { return this.ModelItem; }
        }

        public string ProfileName
        {
            get
            {
                return this.Profile.ProfileName;
            }
            set
            {
                this.Profile.ProfileName = value;
                this.NotifyOfPropertyChange("ProfileName");
                // Raised after the value is stored so a bound Save button re-reads IsValid with
                // the new name.
                this.NotifyOfPropertyChange(() => this.CanSave);
            }
        }

        public string FullName
        {
            get
            {
                return this.Profile.FullName;
            }
            set
            {
                this.Profile.FullName = value;
                this.NotifyOfPropertyChange("FullName");
                // The pattern matches a leading word followed by a space, so "Anna Smith" gives
                // "Anna " and then "Anna". A single word with no space does not match. An existing
                // ProfileName is never overwritten.
                if (!string.IsNullOrEmpty(this.FullName))
                {
                    Regex regex = new Regex(@"^\w+ ");
                    Match match = regex.Match(this.FullName);
                    if (match.Success
                        && string.IsNullOrEmpty(this.ProfileName))
                    {
                        // Goes through the ProfileName setter so its change notices are raised
                        // too.
                        this.ProfileName = match.Value.Trim();
                    }
                }
                this.NotifyOfPropertyChange(() => this.CanSave);
            }
        }

        public bool Male
        {
            get
            {
                // Sex is nullable: true is male and false is female. While it is null, both Male
                // and Female read false.
                return this.Profile.Sex == true;
            }
            set
            {
                this.Profile.Sex = value;
            }
        }

        public bool Female
        {
            get
            {
                return this.Profile.Sex == false;
            }
            set
            {
                // Setting Female to false stores true, which makes the profile male rather than
                // clearing the sex.
                this.Profile.Sex = !value;
            }
        }

        /// <summary>
        /// 0 - +
        /// 1 - -
        /// -1 - unknown
        /// </summary>
        public int Rh
        {
            get
            {
                // Reading back: null gives -1, false gives 1 and true gives 0, matching the
                // summary codes.
                if (this.Profile.Rh == null)
                {
                    return -1;
                }
                else
                {
                    return this.Profile.Rh == false ? 1 : 0;
                }
            }
            set
            {
                // 0 stores true (positive), -1 (unknown) stores null and any other value false.
                this.Profile.Rh = value == -1 ? (bool?)null : value == 0;
            }
        }

        public byte[] Image
        {
            get
            {
                return this.Profile.Image;
            }
            set
            {
                this.Profile.Image = value;
                this.NotifyOfPropertyChange("Image");
            }
        }

        public Screen ConditionsView { get; set; }
        public Screen MedicationsView { get; set; }
        public Screen ProceduresView { get; set; }
        public Screen ImmunizationsView { get; set; }
        public Screen AllergiesView { get; set; }
        public Screen EmergencysView { get; set; }
        public Screen InsurencesView { get; set; }

        /// <summary>
        /// The close handler is attached before Show so the result is caught when the dialog
        /// closes. Only a confirmed dialog with a non-null image updates the photo, which is stored
        /// as JPEG bytes.
        /// </summary>
        public async void WebCameraImage()
        {
            WebCameraViewModel vm = IoC.Get<WebCameraViewModel>();
            vm.ViewClosingFinished += (o, e) =>
            {
                if (vm.DialogResult && vm.Image != null)
                {
                    this.Image = ImageHelper.ConvertImageToByteArray(vm.Image, ImageFormat.Jpeg);
                }
            };
            await vm.Show();
        }

        public bool CanWebCameraImage
        {
            get
            {
                return true;
            }
        }

        public bool IsNew { get; set; }

        public void SelectImage()
        {
            string filter = "JPG-JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|BMP - Windows Bitmap (*.bmp)|*.bmp|PNG - Portable Network Graphics (*.png)|*.png|TIF-TIFF (*.tif)|*.tif|GIF - CompuServe GIF (*.gif)|*.gif";
            var dlg = new OpenFileDialog();
            dlg.Filter = filter;
            if (dlg.ShowDialog() == true)
            {
                try
                {
                    // The file bytes are stored as they are, in whichever of the filtered formats
                    // was chosen.
                    this.Image = System.IO.File.ReadAllBytes(dlg.FileName);
                }
                catch (Exception ex)
                {
                    // If the read fails, the message is shown and Image keeps its earlier value.
                    ShellViewModel.ShowError(ex.Message);
                }
            }
        }

        public bool CanSave
        {
            get
            {
                return this.IsValid == true;
            }
        }

        public void Save()
        {
            // A new profile joins the entity set and the AddProfile message is sent before saving,
            // so listeners get a fresh ProfileViewModel over this same object.
            if (IsNew)
            {
                IoC.Get<IEntityService>().Entities.Profiles.Add(this.Profile);
                IoC.Get<IEventAggregator>().PublishOnUIThread(new ProfileMessage(Messages.AddProfile, new ProfileViewModel(this.Profile)));
            }
            // The refresh and the switch back to the profiles view happen only when the save
            // reports success.
            if (IoC.Get<IEntityController>().Save())
            {
                profileViewModel.Refresh();
                IoC.Get<IEventAggregator>().PublishOnUIThread(Messages.ShowProfilesView);
            }
            // Reached whether or not the save succeeded, so the editor closes either way.
            this.OK();
        }

        public async void Print()
        {
            var vm = new SelectPrintProfileViewModel();
            vm.ViewClosingFinished += (o, e) =>
            {
                if (vm.DialogResult)
                {
                    // IsCardReport in the user settings picks which report control is resolved.
                    // Both are passed to PrintViewModel as a UserControl.
                    var report = Settings.Default.IsCardReport ?
                        IoC.Get<CardReport>() as System.Windows.Controls.UserControl :
                        IoC.Get<ProfileReport>() as System.Windows.Controls.UserControl;
                    var printvm = new PrintViewModel(Profile, report);
                    IoC.Get<IWindowManager>().ShowDialog(printvm);
                }
            };
            await vm.Show();
        }
    }
}

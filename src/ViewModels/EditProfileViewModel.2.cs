using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using SoltaRia.GooPatient.Applications.Services;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Report;
using Caliburn.Micro;
using Microsoft.Win32;

namespace SoltaRia.GooPatient.ViewModels
{
    /// <summary>
    /// Editor for one profile's fields and its sub-lists; it edits the same Profile object the
    /// ProfileViewModel wraps, so changes show there before Save.
    /// </summary>
    public class EditProfileViewModel : BaseEditModelItemViewModel<Profile>, IDataErrorInfo
    {
        readonly ProfileViewModel profileViewModel;

        public EditProfileViewModel(ProfileViewModel profileViewModel)
            : base(profileViewModel.Profile)
        {
            this.profileViewModel = profileViewModel;

            // Each sub-view gets the owning profile plus its own collection, so items added there
            // attach to this profile.
            ConditionsView = new ConditionsViewModel(Profile, Profile.Conditions);
            MedicationsView = new MedicationsViewModel(Profile, Profile.Medications);
            ProceduresView = new ProceduresViewModel(Profile, Profile.Procedures);
            ImmunizationsView = new ImmunizationsViewModel(Profile, Profile.Immunizations);
            AllergiesView = new AllergiesViewModel(Profile, Profile.Allergies);
            EmergencysView = new EmergencysViewModel(Profile, Profile.Emergencys);
            InsurencesView = new InsurancesViewModel(Profile, Profile.Insurances);
        }

        public Profile Profile
        {
            get
            {
                return ModelItem;
            }
        }

        public string ProfileName
        {
            get
            {
                return Profile.ProfileName;
            }
            set
            {
                Profile.ProfileName = value;
                NotifyOfPropertyChange(() => ProfileName);
                // ProfileName takes part in validation, so CanSave must be re-queried on every
                // change.
                NotifyOfPropertyChange(() => CanSave);
            }
        }

        public string FullName
        {
            get
            {
                return Profile.FullName;
            }
            set
            {
                Profile.FullName = value;
                NotifyOfPropertyChange(() => FullName);
                if (!string.IsNullOrEmpty(FullName))
                {
                    // Matches the leading word only when a space follows it, e.g. "Anna Berg"
                    // gives "Anna"; a single word such as "Anna" gives no match.
                    Regex regex = new Regex(@"^\w+ ");
                    var result = regex.Match(FullName);
                    // A nickname already entered is never overwritten.
                    if (result.Success && string.IsNullOrEmpty(ProfileName))
                    {
                        ProfileName = result.Value.Trim();
                    }
                }

                NotifyOfPropertyChange(() => CanSave);
            }
        }

        public bool Male
        {
            get
            {
                // Sex is nullable: true is male, false is female, null leaves both radio buttons
                // unchecked.
                return Profile.Sex == true;
            }
            set
            {
                Profile.Sex = value;
            }
        }

        public bool Female
        {
            get
            {
                return Profile.Sex == false;
            }
            set
            {
                // Unchecking Female also sets Sex to true; this relies on the view only sending
                // true for the checked button.
                Profile.Sex = !value;
            }
        }

        public int Rh
        {
            get
            {
                if (Profile.Rh.HasValue)
                {
                    // Maps to a radio index: true gives 0, false gives 1, null gives -1 so no
                    // option is selected.
                    return Profile.Rh.Value ? 0 : 1;
                }
                return -1;
            }
            set
            {
                // Any index other than 0 stores false, so -1 cannot be written back as null.
                Profile.Rh = value == 0;
            }
        }

        public byte[] Image
        {
            get
            {
                return Profile.Image;
            }
            set
            {
                Profile.Image = value;
                NotifyOfPropertyChange(() => Image);
            }
        }

        #region Subviews

        public Screen ConditionsView { get; set; }

        public Screen MedicationsView { get; set; }

        public Screen ProceduresView { get; set; }

        public Screen ImmunizationsView { get; set; }

        public Screen AllergiesView { get; set; }

        public Screen EmergencysView
        {
            get;
            set;
        }

        public Screen InsurencesView
        {
            get;
            set;
        }

        #endregion

        #region Commands

        public async void WebCameraImage()
        {
            var vm = IoC.Get<WebCameraViewModel>();
            // The image is read only after the dialog has closed, and only if it was confirmed
            // with a capture.
            vm.ViewClosingFinished += delegate
                                          {
                                              if (vm.DialogResult && vm.Image != null)
                                              {
                                                  Image = Helpers.ImageHelper.ConvertImageToByteArray(
                                                      vm.Image, Helpers.ImageFormat.Jpeg);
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

        public bool IsNew
        {
            get;
            set;
        }

        public void SelectImage()
        {
            var filter = "JPG-JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|" +
                "BMP - Windows Bitmap (*.bmp)|*.bmp|" +
                "PNG - Portable Network Graphics (*.png)|*.png|" +
                "TIF-TIFF (*.tif)|*.tif|" +
                "GIF - CompuServe GIF (*.gif)|*.gif";

            var dialog = new OpenFileDialog { Filter = filter };
            var result = dialog.ShowDialog();
            if (result.HasValue && result.Value)
            {
                try
                {
                    Image = System.IO.File.ReadAllBytes(dialog.FileName);
                }
                catch (Exception ex)
                {
                    ShellViewModel.ShowError(ex.Message);
                }
            }
        }

        public bool CanSave
        {
            get
            {
                // A null IsValid means not yet validated and counts as not savable.
                return IsValid.HasValue ? IsValid.Value : false;
            }
        }

        public void Save()
        {
            // A new profile enters the context before Save so that it is inserted, and the list is
            // told to show it.
            if (IsNew)
            {
                IoC.Get<IEntityService>().Entities.Profiles.Add(Profile);
                IoC.Get<IEventAggregator>().PublishOnUIThread(new ProfileMessage(
                    Messages.AddProfile, new ProfileViewModel(Profile)));
            }

            // Refresh and navigation happen only on a successful save; the dialog closes either
            // way.
            if (IoC.Get<IEntityController>().Save())
            {
                profileViewModel.Refresh();

                IoC.Get<IEventAggregator>().PublishOnUIThread(Messages.ShowProfilesView);
            }

            OK();
        }

        public async void Print()
        {
            var vm = new SelectPrintProfileViewModel();
            vm.ViewClosingFinished += delegate
            {
                if (vm.DialogResult)
                {
                    // The report type follows the setting the selection dialog wrote while it was
                    // closing.
                    var rep = Properties.Settings.Default.IsCardReport
                        ? (UserControl)IoC.Get<CardReport>()
                        : IoC.Get<ProfileReport>();
                    var window = new PrintViewModel(Profile, rep);
                    IoC.Get<IWindowManager>().ShowDialog(window);
                }
            };
            await vm.Show();
        }

        #endregion
    }
}

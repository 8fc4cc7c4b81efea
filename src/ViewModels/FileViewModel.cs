/*
 * Wraps one attached File for display, offering open, delete and in-app painting. Paint opens a
 * PaintViewModel on the file's image and, on a positive result, re-raises Path so bindings reload
 * it. Delete publishes a RemoveFile message carrying this view model for another component to act
 * on.
 */
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Helpers;
using Caliburn.Micro;
using System;

namespace SoltaRia.GooPatient.ViewModels
{
    public class FileViewModel : Screen
    {
        public FileViewModel(File file)
        {
            File = file;
        }

        public File File { get; set; }

        public string Path
        {
            get { return File.Path; }
        }

        public async void Paint()
        {
            var vm = IoC.Get<PaintViewModel>();
            vm.SetSourceImage(Path);
            // Re-raising Path is the only way bound views learn the image on disk was edited; a
            // cancelled dialog changes nothing.
            vm.ViewClosingFinished += delegate (object o, EventArgs e)
            {
                if (vm.DialogResult)
                {
                    NotifyOfPropertyChange(() => Path);
                }
            };
            await vm.Show();
        }

        /// <summary>
        /// Needs both an existing file and a recognised image type, so a missing file or a document
        /// disables painting.
        /// </summary>
        public bool CanPaint()
        {
            return System.IO.File.Exists(Path) && ImageHelper.IsRecognisedImageFile(Path);
        }

        public void Delete()
        {
            // Removal happens in whatever handles the message; this class only announces it on the
            // UI thread.
            IoC.Get<IEventAggregator>().PublishOnUIThread(new FileMessage(Messages.RemoveFile, this));
        }

        public bool CanDelete()
        {
            return true;
        }

        public void Open()
        {
            FileHelper.OpenFileMethod(File);
        }

        public bool CanOpen()
        {
            return System.IO.File.Exists(Path);
        }
    }
}

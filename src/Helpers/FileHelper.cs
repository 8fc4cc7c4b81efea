/*
 * Opens a stored file record, first repairing its path when the recorded file is gone. FindFiles
 * looks for a file of the same name in the configured files folder and, if it finds one, rewrites
 * the record's Path and saves. Recognised image types then open in an image viewer window and
 * other files open through the shell. Any exception becomes an error message.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Domain;
using Caliburn.Micro;
using SoltaRia.GooPatient.ViewModels;
using File = SoltaRia.GooPatient.Domain.File;

namespace SoltaRia.GooPatient.Helpers
{
    public static class FileHelper
    {
        private static void FindFiles(File selectedFile)
        {
            var fileExists = System.IO.File.Exists(selectedFile.Path);
            if (fileExists) return;

            var filename = Path.GetFileName(selectedFile.Path);
            var path = Path.Combine(Properties.Settings.Default.FilesPath, filename);
            if (System.IO.File.Exists(path))
            {
               selectedFile.Path = path;
                // Persist the rewritten Path so later opens find the file directly.
                IoC.Get<IEntityController>().Save();
            }
        }
        public static void OpenFileMethod(File file)
        {
            try
            {
             
                if (file == null) return;
                FindFiles(file);               
                var exists = System.IO.File.Exists(file.Path);
                // The file is in neither the recorded path nor the fallback folder, so nothing
                // opens and no error is shown.
                if (exists == false)
                    return;
                var isImageFile =  ImageHelper.IsRecognisedImageFile(file.Path);

                if (isImageFile)
                {
                 
                    var manager = IoC.Get<IWindowManager>();
                    var context = new ImageViewerViewModel(file.Path);
                   

                        manager.ShowWindow(context);
                    


                }
                else
                    Process.Start(new ProcessStartInfo(file.Path) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                ShellViewModel.ShowError(ex.Message);

            }
        }
    }
}

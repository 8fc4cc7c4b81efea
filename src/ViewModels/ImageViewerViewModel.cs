/*
 * Holds one image with its display size and caption for an image viewer view, built from a file
 * path, a byte array or an existing image source. The path constructor decodes the file itself and
 * clamps the height to the screen work area; the other two take pixel sizes unchanged. When the
 * view loads, Width and Height are handed to it through SetSize.
 */
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoltaRia.GooPatient.Helpers;
using SoltaRia.GooPatient.Views;
using Caliburn.Micro;

namespace SoltaRia.GooPatient.ViewModels
{
   public class ImageViewerViewModel : Screen
    {
       private string imageText;
        private double width;
        private double height;

        public ImageViewerViewModel(string coverpath)
        {
            CoverPath = coverpath;
            LoadImage();
        }

        protected override void OnViewLoaded(object view)
        {
           (view as ImageViewerView)?.SetSize(Width, Height);

           base.OnViewLoaded(view);

        }

        public ImageViewerViewModel(byte[] byteCover)
        {
            var bitmap = ImageHelper.ConvertByteArraytoImage(byteCover);
            LoadImage(bitmap);
        }

        public ImageViewerViewModel(ImageSource imageSource)
        {
            LoadImage(imageSource as BitmapSource);
        }

        public string Title { get; set; } 

        public string ImageText
        {
            get { return this.imageText; }
            set
            {
                if (value == this.imageText)
                {
                    return;
                }

                this.imageText = value;
                this.NotifyOfPropertyChange(()=>this.ImageText);
            }
        }

        public string CoverPath { get; set; } 

        public double Width
        {
            get { return this.width; }
            set
            {
                if (value.Equals(this.width))
                {
                    return;
                }

                this.width = value;
                this.NotifyOfPropertyChange(()=>this.Width);
            }
        }

        public double Height
        {
            get { return this.height; }
            set
            {
                if (value.Equals(this.height))
                {
                    return;
                }

                this.height = value;
                this.NotifyOfPropertyChange(()=>this.Height);
            }
        }

        public ImageSource Image { get; set; }
    
        private void LoadImage()
        {
            try
            {
                // The whole file is read into memory and decoded with OnLoad caching, so decoding
                // happens at EndInit and the bitmap keeps no open file; Freeze makes it read-only
                // and usable from other threads.
                var memoryStream = new MemoryStream(System.IO.File.ReadAllBytes(this.CoverPath));

                var bi = new BitmapImage();

                bi.BeginInit();
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.StreamSource = memoryStream;
                bi.EndInit();
                bi.Freeze();

                var maxHeight = SystemParameters.WorkArea.Height;

                // Only height is limited: with a 1040-high work area a 2000-pixel-tall image gets
                // Height 990, while Width stays at the full pixel width.
                if (maxHeight < bi.PixelHeight)
                {
                    this.Height = maxHeight - 50;
                }
                else
                {
                    this.Height = bi.PixelHeight;
                }

               this.Width = bi.PixelWidth;
                
                this.Image = bi;
                
                this.Title = this.CoverPath;
                // Caption example: an 800 by 600 file named scan.png gives "scan.png (800 X 600)".
                this.ImageText = $"{Path.GetFileName(this.CoverPath)} ({this.Width} X {this.Height})";
               
            }
            catch (System.Exception ex)
            {
                // If reading or decoding fails, the error is shown and Image stays unset, leaving
                // the viewer empty.
                ShellViewModel.ShowError(ex.Message);
            }
        }


        public void LoadImage(BitmapSource bitmap)
        {
            Width = bitmap.PixelWidth;
            Height = bitmap.PixelHeight;

            Image = bitmap;
            Title = string.Empty;
            // With no file name the caption starts with a space, for example " (640 X 480)".
            ImageText = $"{string.Empty} ({Width} X {Height})";

        }
    }
}

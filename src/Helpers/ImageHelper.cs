/*
 * Converts images between WPF image objects, byte arrays and files. Loaders build frozen
 * BitmapImage objects from application resources, file paths or byte arrays. Two resizers change
 * image size, one by redrawing into a 96-dpi render target and one by a scale transform, and an
 * encoder chosen by file extension turns a BitmapSource back into bytes for saving. Depending on
 * the method, errors are either shown through ShellViewModel.ShowError or turned into a null
 * result.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Reflection;

namespace SoltaRia.GooPatient.Helpers
{
    public static class ImageHelper
    {
        /// <summary>
        /// Win32 call that frees a GDI object handle such as an HBITMAP; returns false when the
        /// handle is not valid.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);


        /// <summary>
        /// Builds a pattern like "*.jpg" from the file's extension and looks for it among the
        /// semicolon-separated patterns of every installed GDI+ encoder, all in lower case. Only
        /// encoders are consulted, so a format GDI+ can read but not write counts as not an image.
        /// Example: "Scan.JPG" becomes "*.jpg" and matches the JPEG encoder's list.
        /// </summary>
        public static bool IsRecognisedImageFile(String fileName)
        {
            string targetExtension = System.IO.Path.GetExtension(fileName);
            if (String.IsNullOrEmpty(targetExtension))
            {
                return false;
            }
            else
            {
                targetExtension = "*" + targetExtension.ToLowerInvariant();
                List<String> loadedCodecs = new List<String>();
                ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();
                foreach (ImageCodecInfo codec in codecs)
                {
                    loadedCodecs.AddRange(codec.FilenameExtension.ToLowerInvariant().Split(";".ToCharArray()));
                }

                foreach (string extension in loadedCodecs)
                {
                    if (extension.Equals(targetExtension))
                    {
                        return true;
                    }
                }
                return false;
            }
        }



        /// <summary>
        /// SaveImageData shows and swallows its own write errors, so false comes only from a
        /// failure while encoding, such as a null extension.
        /// </summary>
        public static bool SaveImageToDisk(ImageSource imageSource, string filename, string extension)
        {         
            try
            {
                SaveImageData(GetEncodedImageData(imageSource, extension), filename);
                return true;
            }
            catch (Exception exception)
            {
                ShellViewModel.ShowError(exception.Message);
                return false;
            }
        }



        public static BitmapImage LoadBitmapFromResource(string pathInApplication, Assembly assembly = null)
        {
            if (assembly == null)
            {
                assembly = Assembly.GetCallingAssembly();
            }
            if (pathInApplication[0] == '/')
            {
                pathInApplication = pathInApplication.Substring(1);
            }
            return new BitmapImage(new Uri(@"pack://application:,,,/" + assembly.GetName().Name + ";component/" + pathInApplication, UriKind.Absolute));
        }
        /// <summary>
        /// Reads the whole file into memory first, so the image never holds the file open. A
        /// positive decodePixelHeight decodes at that height and scales the width to keep the
        /// aspect ratio; 0 keeps full size. Any failure, such as a missing file, returns null.
        /// </summary>
        public static BitmapSource LoadImageFromPath(string filepath, int decodePixelHeight = 0)
        {
            try
            {

                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                MemoryStream ms = new MemoryStream(System.IO.File.ReadAllBytes(filepath));
                            
                if (decodePixelHeight > 0)
                {
                    bitmapImage.DecodePixelHeight = decodePixelHeight;
                  
                }
              
                bitmapImage.StreamSource = ms;
                bitmapImage.CacheOption = BitmapCacheOption.None;
                bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
                return bitmapImage;
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        /// <summary>
        /// A positive width or height sets that decode dimension; if only one is set, the other
        /// follows the aspect ratio. OnLoad caching decodes every pixel during EndInit, which is
        /// why the stream can be closed afterwards. Unlike the one-argument overload, invalid data
        /// throws instead of returning null.
        /// </summary>
        public static BitmapSource ConvertByteArraytoImage(byte[] imageData, int decodePixelWidth,int decodePixelHeight)
        {
            if (imageData == null)
                return null;
            BitmapImage bitmapImage = new BitmapImage();

            bitmapImage.BeginInit();
            if (decodePixelWidth>0)
            {
                bitmapImage.DecodePixelWidth = decodePixelWidth;
            }
            if (decodePixelHeight > 0)
            {
                bitmapImage.DecodePixelHeight = decodePixelHeight;
            }
          
            var stream = new MemoryStream(imageData);

            bitmapImage.StreamSource = stream;
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            bitmapImage.EndInit();
            bitmapImage.Freeze();

            try
            {
                // Disposing the writer closes the stream; nothing is written, so the caller's array
                // stays as it was.
                using (BinaryWriter binWriter = new BinaryWriter(stream))
                {
                }
            }
            catch (Exception ex)
            {
                string mess = ex.Message;
            }

            return bitmapImage;
        }

        /// <summary>
        /// FileMode.Create creates or truncates the file before writing; errors are shown to the
        /// user and not rethrown.
        /// </summary>
        private static void SaveImageData(byte[] imageData, string filePath)
        {
            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    using (BinaryWriter binWriter = new BinaryWriter(fileStream))
                    {
                        binWriter.Write(imageData);
                    }
                }
            }
            catch (Exception ex)
            {
                ShellViewModel.ShowError(ex.Message);
            }
        }
        /// <summary>
        /// Picks an encoder from a dot-prefixed extension regardless of case, so ".PNG" gives PNG.
        /// Returns null when image is not a BitmapSource. An unrecognised extension leaves encoder
        /// null, so nothing is encoded and an empty array comes back. The stream is rewound because
        /// Save leaves its position at the end.
        /// </summary>
        private static byte[] GetEncodedImageData(ImageSource image, string preferredFormat)
        {
            byte[] data = null;
            BitmapEncoder encoder = null;
            switch (preferredFormat.ToLower())
            {
                case ".jpg":
                case ".jpeg":
                    encoder = new JpegBitmapEncoder();
                    break;
                case ".bmp":
                    encoder = new BmpBitmapEncoder();
                    break;
                case ".png":
                    encoder = new PngBitmapEncoder();
                    break;
                case ".tif":
                case ".tiff":
                    encoder = new TiffBitmapEncoder();
                    break;
                case ".gif":
                    encoder = new GifBitmapEncoder();
                    break;
                case ".wmp":
                    encoder = new WmpBitmapEncoder();
                    break;
            }

            if (image is BitmapSource)
            {
                MemoryStream memoryStream = new MemoryStream();

                if (encoder != null)
                {
                    encoder.Frames.Add(BitmapFrame.Create(image as BitmapSource));
                    encoder.Save(memoryStream);
                }

                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                data = new byte[memoryStream.Length];
                BinaryReader br = new BinaryReader(memoryStream);
                br.Read(data, 0, (int)memoryStream.Length);
                br.Close();
                memoryStream.Close();
            }

            return data;
        }



        /// <summary>
        /// Fits the image inside width by height while keeping its aspect ratio, enlarging as well
        /// as shrinking, then draws it into a 96-dpi bitmap of that size. It uses Width and Height
        /// in device-independent units, not pixels. Example: 800x600 in a 200x200 box becomes
        /// 200x150.
        /// </summary>
        public static ImageSource CreateResizedImage2(ImageSource source, int width, int height)
        {
            int h = (int)source.Height;
            int w = (int)source.Width;

            var newSize = GetResizableHeightWidth(w, h, width, height);

            var rect = new Rect(0, 0, newSize.Width, newSize.Height);

            var group = new DrawingVisual();
            using (var dc = group.RenderOpen())
            {
                dc.DrawImage(source, rect);
            }

            var resizedImage = new RenderTargetBitmap((int)rect.Width, (int)rect.Height,  96, 96, PixelFormats.Default);
            resizedImage.Render(group);

            return resizedImage;
        }

        /// <summary>
        /// Scales so that the longer side equals height; a square image takes the else branch.
        /// Example: 1600x1200 pixels with height 300 gives 300x225, a scale of 0.1875 on both axes,
        /// and integer division truncates the short side. Anything that is not a BitmapSource
        /// returns null.
        /// </summary>
        public static ImageSource CreateResizedImage(object source, int height)
        {

      
            var s = source as System.Windows.Media.Imaging.BitmapSource;
            if (s == null)
                return null;
            var result = new System.Windows.Media.Imaging.TransformedBitmap();
            result.BeginInit();
            result.Source = s;
            if (s != null)
            {

                int originalHeight = s.PixelHeight;
                int originalWidth = s.PixelWidth;

                int newWidth, newHeight;

                // Playing with inverse (scale matters)
                if (originalWidth > originalHeight)
                {
                    newWidth = height;
                    newHeight = (s.PixelHeight * newWidth) / originalWidth;
                }
                else
                {
                    newHeight = height;
                    newWidth = (s.PixelWidth * newHeight) / originalHeight;
                }

                double scale_x = (double)(newWidth) / (double)(originalWidth);
                double scale_y = (double)(newHeight) / (double)(originalHeight);

                var transform_group = new System.Windows.Media.TransformGroup();
                transform_group.Children.Add(new System.Windows.Media.ScaleTransform(scale_x, scale_y));

                result.Transform = transform_group;
            }

            result.EndInit();
            // Copying into a WriteableBitmap and freezing it gives a plain bitmap usable from any
            // thread.
            var dest = new System.Windows.Media.Imaging.WriteableBitmap(result);
            dest.Freeze();
            return dest;


        }
        /// <summary>
        /// Null, empty or undecodable data returns null instead of throwing, and the image is
        /// frozen only when freezing is possible.
        /// </summary>
        public static BitmapSource ConvertByteArraytoImage(byte[] imageData)
        {
            if (imageData == null || imageData.Length == 0) return null;
            try
            {

                var ms = new MemoryStream(imageData);
                var bi = new BitmapImage();

                //BeginInit and EndInit are necessary.
                ms.Position = 0;
                bi.BeginInit();
                bi.StreamSource = ms;
                bi.CreateOptions = BitmapCreateOptions.None;
                bi.CacheOption = BitmapCacheOption.Default;

                bi.EndInit();
                if (bi.CanFreeze) { bi.Freeze(); }
                return bi;
            }
            catch (Exception ex)
            {
                String mess = ex.Message;
                return null;
            }

        }

        /// <summary>
        /// Divides both sides by the larger of the two size-to-limit ratios, so that side lands
        /// exactly on its limit. Example: 1000x4 in a 100x100 box has ratios 10 and 0.04, giving
        /// 100x0.4, which rounds to 0 and is raised to 1.
        /// </summary>
        public static Size GetResizableHeightWidth(int width, int height, int maxWidth, int maxHeight)
        {

            var ratioX = Convert.ToDouble(width) / Convert.ToDouble(maxWidth);
            var ratioY = Convert.ToDouble(height) / Convert.ToDouble(maxHeight);

            int newWidth, newHeight;
            if (ratioX > ratioY)
            {
                newWidth = Convert.ToInt32(Convert.ToDouble(width) / ratioX);
                newHeight = Convert.ToInt32(Convert.ToDouble(height) / ratioX);
            }
            else
            {
                newWidth = Convert.ToInt32(Convert.ToDouble(width) / ratioY);
                newHeight = Convert.ToInt32(Convert.ToDouble(height) / ratioY);
            }
            if (newHeight == 0)
                newHeight = 1;
            if (newWidth == 0)
                newWidth = 1;
            return new Size(newWidth, newHeight);
        }

        /// <summary>
        /// Null input returns null; a failed save is shown to the user and also returns null.
        /// </summary>
        public static byte[] ConvertImageToByteArray(this BitmapSource imageToConvert, ImageFormat formatOfImage)
        {
            if (imageToConvert == null)
                return null;
            byte[] Ret = null;
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    imageToConvert.Save(ms, formatOfImage);
                    Ret = ms.ToArray();
                }
            }
            catch (Exception ex)
            { ShellViewModel.ShowError(ex.Message); }
            return Ret;
        }


        /// <summary>
        /// Any other ImageSource, or null, gives null.
        /// </summary>
        public static byte[] ConvertImageToByteArray(this ImageSource imageToConvert, ImageFormat formatOfImage)
        {
            var convertedImage = imageToConvert as System.Windows.Media.Imaging.BitmapSource;
            if (convertedImage != null)
                return convertedImage.ConvertImageToByteArray(formatOfImage);
            return null;
        }
    }
}

using System.IO;
using System.Windows.Media.Imaging;

namespace SoltaRia.GooPatient.Helpers
{
    /// <summary>
    /// The encodings ImageHelper's callers ask for: camera pictures are stored as JPEG.
    /// </summary>
    public enum ImageFormat
    {
        Jpeg
    }

    public static class ImageFormatExtensions
    {
        public static void Save(this BitmapSource image, Stream stream, ImageFormat format)
        {
            var encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            encoder.Save(stream);
        }
    }
}

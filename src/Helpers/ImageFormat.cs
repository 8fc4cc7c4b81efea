using System.IO;
using System.Windows.Media.Imaging;

namespace SoltaRia.GooPatient.Helpers
{
    public enum ImageFormat
    {
        Jpeg,
        Png,
        Bmp,
        Gif,
        Tiff
    }

    public static class ImageFormatExtensions
    {
        public static void Save(this BitmapSource image, Stream stream, ImageFormat format)
        {
            BitmapEncoder encoder;
            switch (format)
            {
                case ImageFormat.Png:
                    encoder = new PngBitmapEncoder();
                    break;
                case ImageFormat.Bmp:
                    encoder = new BmpBitmapEncoder();
                    break;
                case ImageFormat.Gif:
                    encoder = new GifBitmapEncoder();
                    break;
                case ImageFormat.Tiff:
                    encoder = new TiffBitmapEncoder();
                    break;
                default:
                    encoder = new JpegBitmapEncoder();
                    break;
            }
            encoder.Frames.Add(BitmapFrame.Create(image));
            encoder.Save(stream);
        }
    }
}

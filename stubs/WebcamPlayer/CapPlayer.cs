// Stand-in for a webcam capture library's player: shows a generated picture instead of a camera feed.
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SoltaRia.GooPatient.WebcamPlayer
{
    public class CapPlayer : Image, IDisposable
    {
        public CapPlayer()
        {
            const int width = 640, height = 480;
            var pixels = new int[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    pixels[y * width + x] = (x * 255 / width << 16) | (y * 255 / height << 8) | 0x80;
                }
            }
            var picture = BitmapSource.Create(width, height, 96, 96, PixelFormats.Bgr32, null, pixels, width * 4);
            picture.Freeze();
            Source = picture;
        }

        public BitmapSource CurrentBitmap => Source as BitmapSource;

        public void Dispose()
        {
            Source = null;
        }
    }
}

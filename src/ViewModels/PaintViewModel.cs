/*
 * Backs a dialog where the user draws pen or highlighter strokes over a picture and saves the
 * result as a JPEG. The picture is either one of twelve built-in body images or a file read from
 * disk. Pen shape, size, colour and highlighter mode live in one DrawingAttributes object kept in
 * application settings, and commands change it, re-querying each other's enabled state after every
 * change. Rotation and flips are numbers exposed with change notification. Save renders the ink
 * canvas, swapping width and height for quarter turns, and writes it to SourcePath or to a new
 * random file. OK saves first and then closes, leaving the written path in ImageFilePath.
 */
namespace SoltaRia.GooPatient.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using SoltaRia.GooPatient.Common;
    using SoltaRia.GooPatient.Helpers;
    using SoltaRia.GooPatient.Properties;
    using SoltaRia.GooPatient.Views;

    using Caliburn.Micro;

    public class PaintViewModel : ChildDialogScreen
    {
        #region Fields

        /// <summary>
        /// The picture under the strokes; it is assigned through SourceImage so old strokes and
        /// transforms are cleared with it.
        /// </summary>
        private BitmapSource sourceImage;

        /// <summary>
        /// Degrees, moved in steps of 90 by the rotate methods and never wrapped, so four clockwise
        /// turns give 360; Save only asks whether it is an odd number of quarter turns.
        /// </summary>
        private double angleRotate;

        /// <summary>
        /// Either 1 or -1: each flip negates it and Reset restores 1.
        /// </summary>
        private double scaleX = 1;

        private double scaleY = 1;

        #endregion Fields

        #region Constructors and Destructors

        public PaintViewModel()
        {
            // Each command's method parses or casts its parameter, so the view must pass a number
            // text for sizes, a SolidColorBrush for colours and a bool text for the highlighter.
            this.CircleSize = new DelegateCommand(this.CircleSizeMethod, this.CanCircleSize);
            this.RectangleSize = new DelegateCommand(this.RectangleSizeMethod, this.CanRectangleSize);
            this.Color = new DelegateCommand(this.ColorMethod, this.CanColor);

            this.HighLite = new DelegateCommand(this.HighLiteMethod);
            this.Clear = new DelegateCommand(this.ClearMethod);
            // The pen is stored in application settings, so the defaults (a 14 by 14 red round
            // highlighter) are made only when the settings hold none; otherwise the pen from
            // earlier use is kept.
            if (DrawingAttributes == null)
            {
                this.DrawingAttributes = new DrawingAttributes();
                this.DrawingAttributes.Width = 14;
                this.DrawingAttributes.Height = 14;
                this.DrawingAttributes.Color = Colors.Red;
                this.DrawingAttributes.IsHighlighter = true;

                this.DrawingAttributes.StylusTip = StylusTip.Ellipse;
            }

            // Twelve resource images in fixed order; the SourceImage setter checks membership by
            // instance, which is how it tells a built-in picture from a loaded file.
            this.BodyImages = new List<BitmapSource>();
            this.BodyImages.Add(ImageHelper.LoadBitmapFromResource("/Images/Body/1.jpg"));
            this.BodyImages.Add(ImageHelper.LoadBitmapFromResource("/Images/Body/2.jpg"));
            this.BodyImages.Add(ImageHelper.LoadBitmapFromResource("/Images/Body/3.jpg"));
            this.BodyImages.Add(ImageHelper.LoadBitmapFromResource("/Images/Body/4.jpg"));
            this.BodyImages.Add(ImageHelper.LoadBitmapFromResource("/Images/Body/5.jpg"));
            this.BodyImages.Add(ImageHelper.LoadBitmapFromResource("/Images/Body/6.jpg"));
            this.BodyImages.Add(ImageHelper.LoadBitmapFromResource("/Images/Body/7.jpg"));
            this.BodyImages.Add(ImageHelper.LoadBitmapFromResource("/Images/Body/8.jpg"));
            this.BodyImages.Add(ImageHelper.LoadBitmapFromResource("/Images/Body/9.jpg"));
            this.BodyImages.Add(ImageHelper.LoadBitmapFromResource("/Images/Body/10.jpg"));
            this.BodyImages.Add(ImageHelper.LoadBitmapFromResource("/Images/Body/11.jpg"));
            this.BodyImages.Add(ImageHelper.LoadBitmapFromResource("/Images/Body/12.jpg"));
        }

        #endregion Constructors and Destructors

        #region Public Properties

        public BitmapSource SourceImage
        {
            get
            {
                return this.sourceImage;
            }

            // A new image drops old strokes and resets rotation and flips, so marks never outlive
            // the picture they were drawn on. A built-in body image has no file of its own, so the
            // drawing is not saved over the file loaded before it.
            set
            {
                this.sourceImage = value;
                if (this.BodyImages.Contains(value))
                {
                    this.SourcePath = null;
                }
                this.NotifyOfPropertyChange("SourceImage");
                this.ClearMethod(null);
                this.Reset();
            }
        }

        /// <summary>
        /// SourcePath is set before SourceImage, and the setter keeps it because a freshly decoded
        /// image is never one of the BodyImages instances; Save later writes back over this same
        /// file.
        /// </summary>
        public void SetSourceImage(string path)
        {
            this.SourcePath = path;
            // Reading all bytes first closes the file again and leaves the image decoding from an
            // in-memory stream, so the file can later be overwritten by Save.
            byte[] bytes = File.ReadAllBytes(path);

            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = new MemoryStream(bytes);
            image.EndInit();
            SourceImage = image;
        }

        public string SourcePath
        {
            get;
            set;
        }

        public List<BitmapSource> BodyImages { get; set; }
        #endregion Public Properties

        #region Methods

        /// <summary>
        /// Before a view is attached InkCanvas is null and this does nothing.
        /// </summary>
        private void ClearMethod(object obj)
        {
            this.InkCanvas?.Strokes?.Clear();
        }

        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
            // The colour buttons exist only once the view is ready, so their enabled state is
            // worked out again here against the current pen colour.
            this.Color.InvalidateCanExecute();
        }

        #endregion Methods

        /// <summary>
        /// Fetched from the attached PaintView on each read and null until one is attached; Save
        /// needs it to be set.
        /// </summary>
        public InkCanvas InkCanvas
        {
            get
            {
                return (this.GetView() as PaintView)?.InkCanvas;
            }
        }

        #region Public Properties

        /// <summary>
        /// Reads and writes Settings.Default directly, so every PaintViewModel in the process works
        /// on one shared pen object.
        /// </summary>
        public DrawingAttributes DrawingAttributes
        {
            get
            {
                return Settings.Default.PaintDrawingAttributes;
            }

            set
            {
                Settings.Default.PaintDrawingAttributes = value;
            }
        }

        #endregion Public Properties

        #region Methods

        private void HighLiteMethod(object obj)
        {
            // The parameter's text must parse as a bool, such as "True" or "False"; any other text
            // throws.
            bool tag = bool.Parse(obj.ToString());
            this.DrawingAttributes.IsHighlighter = tag;
        }

        #endregion Methods

        #region Methods

        private void ColorMethod(object obj)
        {
            // The parameter must be a SolidColorBrush; any other object makes the cast throw.
            SolidColorBrush tag = (SolidColorBrush)obj;
            this.DrawingAttributes.Color = tag.Color;
            // Re-queries CanColor so the chosen colour's button turns off and the previously
            // chosen one turns back on.
            this.Color.InvalidateCanExecute();
        }

        #endregion Methods

        #region Public Properties

        public bool IsHighlighter
        {
            get
            {
                return this.DrawingAttributes.IsHighlighter;
            }

            set
            {
                if (value == this.DrawingAttributes.IsHighlighter)
                {
                    return;
                }

                this.DrawingAttributes.IsHighlighter = value;
                this.NotifyOfPropertyChange("IsHighlighter");
            }
        }

        #endregion Public Properties

        #region Methods

        /// <summary>
        /// Enabled for every colour except the pen's current one.
        /// </summary>
        private bool CanColor(object obj)
        {
            SolidColorBrush tag = (SolidColorBrush)obj;
            return this.DrawingAttributes.Color != tag.Color;
        }

        private void RectangleSizeMethod(object obj)
        {
            // Width and height get the same value, so the tip is square; "20" gives a 20 by 20
            // rectangle.
            double tag = double.Parse(obj.ToString());
            this.DrawingAttributes.Width = tag;
            this.DrawingAttributes.Height = tag;
            this.DrawingAttributes.StylusTip = StylusTip.Rectangle;
            // Both commands are re-queried because changing tip or size changes which buttons of
            // either kind are available.
            this.RectangleSize.InvalidateCanExecute();
            this.CircleSize.InvalidateCanExecute();
        }

        private bool CanRectangleSize(object obj)
        {
            double tag = double.Parse(obj.ToString());
            // Disabled only when the pen is already a rectangle of this width: with a 14-wide
            // rectangle tip, 14 is off and 20 is on, and every size is on while the tip is round.
            return this.DrawingAttributes.StylusTip == StylusTip.Ellipse || this.DrawingAttributes.Width != tag;
        }

        private void CircleSizeMethod(object obj)
        {
            double tag = double.Parse(obj.ToString());
            this.DrawingAttributes.Width = tag;
            this.DrawingAttributes.Height = tag;
            this.DrawingAttributes.StylusTip = StylusTip.Ellipse;
            this.RectangleSize.InvalidateCanExecute();
            this.CircleSize.InvalidateCanExecute();
        }

        private bool CanCircleSize(object obj)
        {
            double tag = double.Parse(obj.ToString());
            // Mirrors CanRectangleSize: disabled only when the pen is already round at this width.
            return this.DrawingAttributes.StylusTip == StylusTip.Rectangle || this.DrawingAttributes.Width != tag;
        }

        #endregion Methods

        #region Public Properties

        public DelegateCommand CircleSize { get; set; }

        public DelegateCommand RectangleSize { get; set; }

        public DelegateCommand Color { get; set; }

        public ICommand HighLite { get; set; }

        public ICommand Clear { get; set; }

        public double AngleRotate
        {
            get
            {
                return this.angleRotate;
            }

            set
            {
                this.angleRotate = value;
                this.NotifyOfPropertyChange("AngleRotate");
            }
        }

        public double ScaleX
        {
            get
            {
                return this.scaleX;
            }

            set
            {
                if (value.Equals(this.scaleX))
                {
                    return;
                }

                this.scaleX = value;
                this.NotifyOfPropertyChange("ScaleX");
            }
        }

        public double ScaleY
        {
            get
            {
                return this.scaleY;
            }

            set
            {
                if (value.Equals(this.scaleY))
                {
                    return;
                }

                this.scaleY = value;
                this.NotifyOfPropertyChange("ScaleY");
            }
        }

        public void RotateCounterClockWise()
        {
            // One quarter turn back; values go negative without wrapping, such as -90 and -180.
            this.AngleRotate -= 90;
        }

        public void RotateClockWise()
        {
            this.AngleRotate += 90;
        }

        public string Save()
        {
            var tmpSize = new Size((int)Math.Round(this.InkCanvas.ActualWidth), (int)Math.Round(this.InkCanvas.ActualHeight));
            // Odd quarter turns swap the render size: 90/90 = 1 and -90/90 = -1 leave a non-zero
            // remainder, so a 400 by 300 canvas renders as 300 by 400, while 180 gives 2 % 2 = 0
            // and keeps 400 by 300.
            if ((this.AngleRotate / 90) % 2 != 0)
            {
                tmpSize = new Size((int)Math.Round(this.InkCanvas.ActualHeight), (int)Math.Round(this.InkCanvas.ActualWidth));
            }
            // At 96 DPI one pixel matches one device-independent unit, so the bitmap has the
            // canvas's actual size.
            var target = new RenderTargetBitmap(
                (int)tmpSize.Width,
                (int)tmpSize.Height,
                96d,
                96d,
                PixelFormats.Pbgra32);

            target.Render(this.InkCanvas);
            // A built-in body image leaves SourcePath null, so its drawing goes to a new randomly
            // named JPEG in the configured files folder; the path is kept, so later saves
            // overwrite that file.
            if (this.SourcePath == null)
            {
                this.SourcePath = System.IO.Path.Combine(Settings.Default.FilesPath, System.IO.Path.GetRandomFileName() + ".jpg");
            }
            ImageHelper.SaveImageToDisk(target, this.SourcePath, ".jpg");
            return this.SourcePath;
        }

        public void FlipHorizontal()
        {
            // Multiplying by -1 toggles, so two flips return to the original.
            this.ScaleX *= -1;
        }

        public void FlipVertical()
        {
            this.ScaleY *= -1;
        }

        public void Reset()
        {
            this.ScaleX = 1;
            this.ScaleY = 1;
            this.AngleRotate = 0;
        }

        public string ImageFilePath { get; set; }

        #endregion Methods

        #region Public Methods

        public override void OK()
        {
            // Saving comes before closing so the caller finds the written path in ImageFilePath.
            this.ImageFilePath = this.Save();
            base.OK();
        }

        #endregion Public Methods
    }
}

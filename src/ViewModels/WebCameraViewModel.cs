/*
 * Dialog view model for taking a still picture from a webcam player hosted in its view.
 * CaptureImage toggles: with no image held it takes the player's current bitmap, mirrored
 * horizontally when the view's flip button is checked, and with an image held it clears it. Each
 * set of Image raises a change notification, and the player is disposed as the view starts
 * closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using SoltaRia.GooPatient.Helpers;
using SoltaRia.GooPatient.Resources;
using SoltaRia.GooPatient.Views;

namespace SoltaRia.GooPatient.ViewModels
{
    /// <summary>
    /// Class for WebCamera.
    /// </summary>
    public class WebCameraViewModel : ChildDialogScreen
    {
        #region Class Members

        BitmapSource image;

        #endregion

        protected override void View_Closing(object sender, CancelEventArgs e)
        {
            // The view or its player may not exist yet, so both are checked before disposing.
            if (WebView != null && WebView.webcamPlayer != null)
            {
                WebView.webcamPlayer.Dispose();
            }
            base.View_Closing(sender, e);
        }

        #region Properties

        public BitmapSource Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
                NotifyOfPropertyChange(() => Image);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Captures the image from webcam.
        /// </summary>
        public void CaptureImage()
        {
            // Example: with Image null, the current frame is taken; a second call, with a frame
            // held, sets Image back to null.
            Image = Image == null ? WebView.webcamPlayer.CurrentBitmap : null;
            if (Image != null)
            {
                var transformed = new System.Windows.Media.Imaging.TransformedBitmap();
                transformed.BeginInit();
                transformed.Source = Image;
                // A scale of -1 on the x axis mirrors the frame left to right; 1 keeps it as it
                // is.
                transformed.Transform = new System.Windows.Media.ScaleTransform(WebView.flipButton.IsChecked == true ?
                    -1 : 1, 1);
                transformed.EndInit();
                // Image is set twice per capture, so bound views are notified of the raw frame and
                // then of the transformed one.
                Image = transformed;
            }
        }

        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <returns>A Boolean value.</returns>
        public bool CanCaptureImage
        {
            get
            {
                // Capturing needs both a running player and a selected webcam.
                return WebView.webcamPlayer != null
                    && WebView.SelectedWebcam != null;
            }
        }

        public WebCameraView WebView
        {
            get
            {
                // Null when no view is attached or the attached view is not a WebCameraView.
                return GetView() as WebCameraView;
            }
        }

        #endregion
    }
}

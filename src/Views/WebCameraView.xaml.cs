/*
 * Child window around a webcam player that remembers the chosen camera. Three dependency
 * properties hold a rotation, the selected capture device and its moniker string; setting the
 * moniker string pushes it onto the device, creating one first if none exists. On load the combo
 * box is preset from the saved setting, on unload the current moniker is written back, and a
 * toggle button swaps the player's scale transform.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using SoltaRia.GooPatient.WebcamPlayer;
using SoltaRia.GooPatient.Properties;
using MahApps.Metro.SimpleChildWindow;

namespace SoltaRia.GooPatient.Views
{
    /// <summary>
    /// Interaction logic for WebCameraView.xaml
    /// </summary>
    
    public partial class WebCameraView : ChildWindow
    {
        public double WebcamRotation
        {
            get { return (double)GetValue(WebcamRotationProperty); }
            set { SetValue(WebcamRotationProperty, value); }
        }


        public CapDevice SelectedWebcam
        {
            get { return (CapDevice)GetValue(SelectedWebcamProperty); }
            set { SetValue(SelectedWebcamProperty, value); }
        }



        public string SelectedWebcamMonikerString
        {
            get { return (string)GetValue(SelectedWebcamMonikerStringProperty); }
            set { SetValue(SelectedWebcamMonikerStringProperty, value); }
        }
        
        #region "Dependency properties"

        public static readonly DependencyProperty WebcamRotationProperty = DependencyProperty.Register("WebcamRotation", typeof(double), typeof(WebCameraView),
        new UIPropertyMetadata(180.0));

        public static readonly DependencyProperty SelectedWebcamProperty = DependencyProperty.Register("SelectedWebcam", typeof(CapDevice), typeof(WebCameraView),
        new UIPropertyMetadata(null));
        
        public static readonly DependencyProperty SelectedWebcamMonikerStringProperty = DependencyProperty.Register("SelectedWebcamMonikerString", typeof(string), typeof(WebCameraView),
                                                                        new UIPropertyMetadata("", SelectedWebcamMonikerString_Changed));


        private static void SelectedWebcamMonikerString_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
       {
            WebCameraView thisWindow = sender as WebCameraView;

            if (thisWindow != null)
            {
                string newValue = e.NewValue as string;

                // The if has no braces, so only the creation below is conditional; the moniker
                // assignment runs either way.
                if (thisWindow.SelectedWebcam == null) 

                    thisWindow.SelectedWebcam = new CapDevice("");

                thisWindow.SelectedWebcam.MonikerString = newValue;
            }

        }

        #endregion
      
        public WebCameraView()
        {
            InitializeComponent();
            // Handlers are attached in the constructor, so they run on every load and unload of
            // this window.
            Loaded += new RoutedEventHandler(WebCameraWindowLoaded);           
            Unloaded += new RoutedEventHandler(WebCameraWindowUnloaded);
        }

       public void WebCameraWindowUnloaded(object sender, RoutedEventArgs e)
        { 
           // This only assigns the in-memory settings value; nothing in this class calls Save.
           Settings.Default.SelectedWebCamera = SelectedWebcamMonikerString;
        }

       private void WebCameraWindowLoaded(object sender, RoutedEventArgs e)
        {
           webcamComboBox.SelectedValue = Settings.Default.SelectedWebCamera; 
        }

     

      private void flipButton_Click(object sender, RoutedEventArgs e)
      {
         //Flipping horizontal opration
         ScaleTransform flipTrans = new ScaleTransform((((sender as ToggleButton).IsChecked.Value) ? 1 : -1), -1);
         // The transform was built with Y scale always -1 and X scale 1 when the toggle is
         // checked, -1 when not, so the unchecked state mirrors both axes.
         webcamPlayer.LayoutTransform = flipTrans;

      }

    }
}

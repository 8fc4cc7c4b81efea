/*
 * Window that sizes itself to content dimensions plus a margin, centred in the primary screen's
 * working area, and can be dragged by mouse-down on a grid.
 */
using Caliburn.Micro;
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRia.GooPatient.Views
{
    /// <summary>
    /// Interaction logic for ImageViewerView.xaml
    /// </summary>
    public partial class ImageViewerView : MetroWindow
    {
        public ImageViewerView()
        {
            this.InitializeComponent();
        }
        public void SetSize(double width, double height)
        {
            try
            {
                // A 50-unit margin is added to each dimension, so a 600x400 image yields a 650x450
                // window.
                width = width + 50;
                height = height + 50;

                int screenWidth = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
                int screenHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;

                // If the window is taller than the working area, it fills that height from the
                // top; otherwise it is centred, so a 1080-high area and a 450-tall window give Top
                // = 540 - 225 = 315.
                if (screenHeight < height)
                {
                    this.Height = screenHeight;
                    this.Top = 0;
                }
                else
                {
                    this.Height = height;
                    this.Top = (screenHeight / 2) - (this.Height / 2);
                }
                this.Width = width;
                this.Left = (screenWidth / 2) - (this.Width / 2);
            }
            catch (Exception)
            {
             
            }
        }

        private void grd_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so this check gates it.
            if(e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}

/*
 * Replaces the list box's mouse-wheel scrolling with eased animations of its inner scroll viewer's
 * offsets. On Loaded it takes the ScrollViewer that VisualTreeHelperEx.FindChild returns and
 * listens to its ScrollChanged events, keeping the latest offsets in two fields. Each wheel event
 * computes target offsets from the wheel delta times Speed. When IsHorizontalAnimate or
 * IsVerticalAnimate is set, it animates ScrollHorizontalOffset or ScrollVerticalOffset, whose
 * change callbacks push each animated value into the scroll viewer; otherwise it scrolls there
 * directly. Wheel handling and both callbacks use the ScrollViewer property, so they need Loaded
 * to have run and found one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System;
using SoltaRia.Controls;

namespace SoltaRia.GooPatient.Controls
{
    public class AnimatedListBox : ListBox
    {
        /// <summary>
        /// Latest offsets reported by ScrollChanged; they become the From values of new animations,
        /// so each animation starts where the view currently is.
        /// </summary>
        private double vertiacaloffset;
        private double horizontaloffset;

        /// <summary>
        /// Multiplier applied to the wheel delta; the default 1.0 moves the offset by the raw
        /// delta.
        /// </summary>
        public static readonly DependencyProperty SpeedProperty =
            DependencyProperty.Register("Speed",
            typeof(double), typeof(AnimatedListBox), new PropertyMetadata(1.0));

        /// <summary>
        /// Animation length in milliseconds, passed to TimeSpan.FromMilliseconds; the default is
        /// one second.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration",
            typeof(double), typeof(AnimatedListBox), new FrameworkPropertyMetadata(1000.0));

        public static readonly DependencyProperty ScrollHorizontalOffsetProperty =
            DependencyProperty.Register("ScrollHorizontalOffset",
            typeof(double), typeof(AnimatedListBox),
                new FrameworkPropertyMetadata(0.0, OnScrollOffsetChanged));

        public static readonly DependencyProperty ScrollVerticalOffsetProperty =
            DependencyProperty.Register("ScrollVerticalOffset",
            typeof(double), typeof(AnimatedListBox),
                new FrameworkPropertyMetadata(0.0, OnScrollVerticalOffsetChanged));

        public static readonly DependencyProperty IsHorizontalAnimateProperty =
            DependencyProperty.Register("IsHorizontalAnimate",
            typeof(bool), typeof(AnimatedListBox), new PropertyMetadata(false));

        public static readonly DependencyProperty IsVerticalAnimateProperty =
            DependencyProperty.Register("IsVerticalAnimate",
            typeof(bool), typeof(AnimatedListBox), new PropertyMetadata(false));


        public ScrollViewer ScrollViewer { get; set; }

        public AnimatedListBox()
        {
            this.Loaded += AnimatedListBox_Loaded;
        }

        private void AnimatedListBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Only after Loaded is the template applied, so the scroll viewer can be found here
            // rather than in the constructor.
            ScrollViewer = VisualTreeHelperEx.FindChild<System.Windows.Controls.ScrollViewer>(this);
            if (ScrollViewer != null)
            {
                ScrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
            }
        }

        void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            vertiacaloffset = e.VerticalOffset;
            horizontaloffset = e.HorizontalOffset;
        }

        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            // A wheel rotated away from the user gives a positive Delta, so the offset decreases:
            // offset 200, Delta 120, Speed 1 gives 80, scrolling back toward the start.
            double toHorizontalOffset = ScrollViewer.HorizontalOffset - e.Delta * Speed;

            if (IsHorizontalAnimate)
            {
                DoubleAnimation animationX = new DoubleAnimation(
                    toHorizontalOffset, TimeSpan.FromMilliseconds(Duration), FillBehavior.HoldEnd);
                animationX.EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut };
                animationX.From = horizontaloffset;
                animationX.To = toHorizontalOffset;
                // Compose keeps a running animation in the chain instead of cutting it off, so
                // quick successive notches blend rather than jump.
                this.BeginAnimation(ScrollHorizontalOffsetProperty,
                    animationX, HandoffBehavior.Compose);

                // Handled, so the built-in wheel scrolling does not also move the list.
                e.Handled = true;
            }
            else
            {
                ScrollViewer?.ScrollToHorizontalOffset(toHorizontalOffset);
            }

            // Uses the same delta as the horizontal axis, so one wheel event can move both axes.
            double toVerticalOffset = ScrollViewer.VerticalOffset - e.Delta * Speed;

            if (IsVerticalAnimate)
            {
                DoubleAnimation animationY = new DoubleAnimation(
                    toVerticalOffset, TimeSpan.FromMilliseconds(Duration), FillBehavior.HoldEnd);
                animationY.EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut };
                // To comes from the constructor argument; only the starting point is set here.
                animationY.From = vertiacaloffset;
                this.BeginAnimation(ScrollVerticalOffsetProperty,
                    animationY, HandoffBehavior.Compose);

                e.Handled = true;
            }
            else
            {
                ScrollViewer?.ScrollToVerticalOffset(toVerticalOffset);
                // Marking the event handled stops the base ListBox from scrolling a second time.
                e.Handled = true;
            }
        }

        public double Speed
        {
            get { return (double)GetValue(SpeedProperty); }
            set { SetValue(SpeedProperty, value); }
        }

        public double Duration
        {
            get { return (double)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        public double ScrollHorizontalOffset
        {
            get { return (double)GetValue(ScrollHorizontalOffsetProperty); }
            set { SetValue(ScrollHorizontalOffsetProperty, value); }
        }

        /// <summary>
        /// Runs on every animation tick and forwards the current ScrollHorizontalOffset value to
        /// the scroll viewer.
        /// </summary>
        private static void OnScrollOffsetChanged(
            DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            if (obj is AnimatedListBox animatedListBox)
                animatedListBox.ScrollViewer.ScrollToHorizontalOffset(
                    animatedListBox.ScrollHorizontalOffset);
        }

        public double ScrollVerticalOffset
        {
            get { return (double)GetValue(ScrollVerticalOffsetProperty); }
            set { SetValue(ScrollVerticalOffsetProperty, value); }
        }

        /// <summary>
        /// Vertical counterpart of OnScrollOffsetChanged, driven by ScrollVerticalOffset
        /// animations.
        /// </summary>
        private static void OnScrollVerticalOffsetChanged(
           DependencyObject obj,
           DependencyPropertyChangedEventArgs args)
        {
            if (obj is AnimatedListBox animatedListBox)
                animatedListBox.ScrollViewer.ScrollToVerticalOffset(
                    animatedListBox.ScrollVerticalOffset);
        }

        public bool IsHorizontalAnimate
        {
            get { return (bool)GetValue(IsHorizontalAnimateProperty); }
            set { SetValue(IsHorizontalAnimateProperty, value); }
        }

        public bool IsVerticalAnimate
        {
            get { return (bool)GetValue(IsVerticalAnimateProperty); }
            set { SetValue(IsVerticalAnimateProperty, value); }
        }
    }

}

/*
 * A single rating cell whose dependency properties hold display state that ARating computes and
 * assigns: RatioVisible and ValueRatio as fractions, IsSelected and IsMouseOverItem as flags, and
 * an internal IsReadOnly copied from the owning control. The class sets nothing from these values
 * itself, so what they change on screen is up to the item's style, found through the key set in
 * the static constructor.
 */
namespace SoltaRia.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Rating;

    public class ARatingItem : ContentControl
    {
        /// <summary>
        /// Defaults to 0.0. Its change callback has an empty body.
        /// </summary>
        public static readonly DependencyProperty RatioVisibleProperty = DependencyProperty.Register("RatioVisible", typeof(double), typeof(ARatingItem), new PropertyMetadata(0.0, new PropertyChangedCallback(OnRatioVisibleChanged)));

        /// <summary>
        /// Metadata without a default leaves the type default, so this flag and the other two start
        /// false.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ARatingItem), new PropertyMetadata());

        public static readonly DependencyProperty IsMouseOverItemProperty = DependencyProperty.Register("IsMouseOverItem", typeof(bool), typeof(ARatingItem), new PropertyMetadata());

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(ARatingItem), new PropertyMetadata());

        /// <summary>
        /// Starts at 0.0. ARating sets it to the item's share of Value, clamped to 0..1, but only
        /// while an item is hovered; the hover-free redraw leaves it unchanged.
        /// </summary>
        public static readonly DependencyProperty ValueRatioProperty = DependencyProperty.Register("ValueRatio", typeof(double), typeof(ARatingItem), new PropertyMetadata());

        static ARatingItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(ARatingItem),
                new FrameworkPropertyMetadata(typeof(ARatingItem)));
        }
        public ARatingItem()
        {
            this.InteractionHelper = new InteractionHelper(this);            
        }

        /// <summary>
        /// Fraction of the item shown as filled. The hover path of ARating keeps it within 0..1.
        /// </summary>
        public double RatioVisible
        {
            get
            {
                return (double)this.GetValue(RatioVisibleProperty);
            }

            set
            {
                this.SetValue(RatioVisibleProperty, value);
            }
        }

        public bool IsMouseOverItem
        {
            get
            {
                return (bool)this.GetValue(IsMouseOverItemProperty);
            }

            set
            {
                this.SetValue(IsMouseOverItemProperty, value);
            }
        }

        public bool IsSelected
        {
            get
            {
                return (bool)this.GetValue(IsSelectedProperty);
            }

            set
            {
                this.SetValue(IsSelectedProperty, value);
            }
        }

        public double ValueRatio
        {
            get
            {
                return (double)this.GetValue(ValueRatioProperty);
            }

            set
            {
                this.SetValue(ValueRatioProperty, value);
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can set it. It mirrors ARating.IsReadOnly.
        /// </summary>
        internal bool IsReadOnly
        {
            get
            {
                return (bool)this.GetValue(IsReadOnlyProperty);
            }

            set
            {
                this.SetValue(IsReadOnlyProperty, value);
            }
        }

        private InteractionHelper InteractionHelper { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        private static void OnRatioVisibleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {

        }
    }
}

/*
 * Shows a row of rating items and maps a nullable numeric Value onto them, at one unit of Value
 * per item. When no items are supplied, the control fills itself with NumberOfItemsToGenerate
 * items on Loaded, and each ARatingItem container gets its mouse handlers in
 * PrepareContainerForItemOverride. A change to Value is divided by the number of realized items
 * into a private helper value. That helper's setter redraws every item, either as a plain fill or,
 * while the pointer is over an item and the control is editable, as a hover preview. A click turns
 * the hovered position into a new Value and raises ValueChanged.
 */
namespace SoltaRia.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Rating;

    /// <summary>
    /// Value, Precision, IsReadOnly and NumberOfItemsToGenerate are dependency properties, so they
    /// can be bound or styled. The pointer state, meaning the hovered item and the hovered
    /// fraction, lives in plain fields and properties.
    /// </summary>
    public class ARating : ItemsControl
    {
        /// <summary>
        /// Defaults to 5, and a negative value throws in the change callback. Once items exist,
        /// changing it adds or removes nothing, because generation only runs while Items is empty.
        /// </summary>
        public static readonly DependencyProperty NumberOfItemsToGenerateProperty = DependencyProperty.Register("NumberOfItemsToGenerate", typeof(int), typeof(ARating), new PropertyMetadata(5, new PropertyChangedCallback(OnNumberOfItemsToGenerateChanged)));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ARating), new PropertyMetadata(false, new PropertyChangedCallback(OnIsReadOnlyChanged)));

        /// <summary>
        /// Null is treated as 0 wherever the value is used for drawing. The change callback redraws
        /// the items and then raises ValueChanged.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double?), typeof(ARating), new PropertyMetadata(null, new PropertyChangedCallback(OnValueChanged)));

        /// <summary>
        /// Has no change callback, so a new precision only takes effect at the next mouse move over
        /// an item.
        /// </summary>
        public static readonly DependencyProperty PrecisionProperty = DependencyProperty.Register("Precision", typeof(RatingPrecision), typeof(ARating), new PropertyMetadata(RatingPrecision.Item));

        /// <summary>
        /// Value divided by the number of realized items. Assigning through the ValueHelper
        /// property, not this field, is what triggers a redraw.
        /// </summary>
        private double valueHelper;

        /// <summary>
        /// Set on the first Loaded. Until then, NumberOfItemsToGenerate changes are left for the
        /// Loaded handler to apply.
        /// </summary>
        private bool isLoaded;

        /// <summary>
        /// Fraction of the hovered item under the pointer, after rounding for Precision. It keeps
        /// its last value after the pointer leaves, and a click uses it as the fractional part of
        /// the new Value.
        /// </summary>
        private double hoveredPart;
        static ARating ()
        {
            // Makes the control look up its default style under its own type instead of the
            // ItemsControl one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ARating), new FrameworkPropertyMetadata(typeof(ARating)));
        }
        public ARating()
        {
            this.InteractionHelper = new InteractionHelper(this);
            this.Loaded += this.RadRating_Loaded;
        }

        /// <summary>
        /// Raised after the items are redrawn for a new Value, carrying the old and new values. A
        /// set that leaves Value equal runs no property callback, so no event is raised.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<double?> ValueChanged;

        public int NumberOfItemsToGenerate
        {
            get
            {
                return (int)this.GetValue(NumberOfItemsToGenerateProperty);
            }

            set
            {
                this.SetValue(NumberOfItemsToGenerateProperty, value);
            }
        }

        public bool IsReadOnly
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

        public double? Value
        {
            get
            {
                return (double?)this.GetValue(ValueProperty);
            }

            set
            {
                this.SetValue(ValueProperty, value);
            }
        }

        public RatingPrecision Precision
        {
            get
            {
                return (RatingPrecision)this.GetValue(PrecisionProperty);
            }

            set
            {
                this.SetValue(PrecisionProperty, value);
            }
        }

        /// <summary>
        /// Every assignment redraws all items, even when the number is the same as before.
        /// </summary>
        private double ValueHelper
        {
            get
            {
                return this.valueHelper;
            }

            set
            {
                this.valueHelper = value;
                this.OnValueHelperChanged();
            }
        }

        private InteractionHelper InteractionHelper { get; set; }

        /// <summary>
        /// The item under the pointer, or null. While it is set and the control is editable,
        /// redraws show a hover preview instead of Value.
        /// </summary>
        private ARatingItem HoveredRatingItem { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Returns the realized containers in item order. ContainerFromIndex gives null for
        /// containers not generated yet, and those are skipped, so the result can be shorter than
        /// Items and is empty before the first layout pass.
        /// </summary>
        internal IEnumerable<ARatingItem> GetRatingItems()
        {
            return Enumerable.Range(0, this.Items.Count)
                       .Select(index => this.ItemContainerGenerator.ContainerFromIndex(index))
                       .Cast<ARatingItem>()
                       .Where(ratingItem => ratingItem != null);
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized (e);
        }
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // The handler removes itself on the first layout pass after the change, when the new
            // containers exist, then recomputes ValueHelper and redraws. The variable is declared
            // first so the lambda can refer to itself.
            EventHandler layoutUpdated = null;
            layoutUpdated = (b, c) =>
                {
                    this.LayoutUpdated -= layoutUpdated;
                    UpdateValues();
                    UpdateDisplayValues();
                };
            this.LayoutUpdated += layoutUpdated;
            base.OnItemsChanged(e);
        }

        /// <summary>
        /// Together with IsItemItsOwnContainerOverride this makes every container an ARatingItem,
        /// which the casts in this class rely on.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ARatingItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ARatingItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var ratingItem = (ARatingItem)element;
            // New containers copy the current read-only state. Later changes reach them through
            // OnIsReadOnlyChanged.
            ratingItem.IsReadOnly = this.IsReadOnly;
            // These handlers are removed again in ClearContainerForItemOverride, so a removed
            // container stops driving this control.
            ratingItem.MouseLeftButtonUp += this.RatingItemClick;
            ratingItem.MouseLeave += this.RatingItemMouseLeave;
            ratingItem.MouseMove += this.RatingItemMouseMove;
            base.PrepareContainerForItemOverride(element, item);
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            var ratingItem = (ARatingItem)element;
            
            ratingItem.MouseLeftButtonUp -= this.RatingItemClick;
            ratingItem.MouseLeave -= this.RatingItemMouseLeave;
            ratingItem.MouseMove -= this.RatingItemMouseMove;
            
            // Dropping the reference keeps a removed item from holding the hover preview, and the
            // display then falls back to Value.
            if (ratingItem == this.HoveredRatingItem)
            {
                this.HoveredRatingItem = null;
                this.UpdateDisplayValues();
            }

            base.ClearContainerForItemOverride(element, item);
        }

        // Invoked when the ratio of a given ARatingItem is changed through user interaction.
        protected void OnRatingItemValueSelected(ARatingItem ratingItem, double newValue)
        {
            var list = this.GetRatingItems().ToList();
            // The new Value is the count of items before the clicked one plus its fraction:
            // clicking the third item with a fraction of 0.5 gives 2 + 0.5 = 2.5. For an item not
            // in the list, IndexOf gives -1, Take yields nothing, and Value becomes just the
            // fraction.
            double count = list.Take(list.IndexOf(ratingItem)).Count() + newValue;
            this.Value = count;
        }

        private static void OnNumberOfItemsToGenerateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var ratingControl = sender as ARating;

            if ((int) e.NewValue < 0)
            {
                throw new ArgumentException("NumberOfItemsToGenerate must be larger than or equal to zero.");
            }

            // Generation only runs when the list is empty and the control is already loaded.
            // Before Loaded, the Loaded handler reads the current value instead.
            if (ratingControl.Items.Count == 0 && ratingControl.isLoaded)
            {
                ratingControl.OnNumberOfItemsToGenerateChanged((int)e.NewValue);
            }
        }

        private static void OnIsReadOnlyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((ARating)sender).OnIsReadOnlyChanged((bool)e.NewValue);
        }

        private static void OnValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var ratingControl = (ARating)sender;

            var oldValue = (double?)e.OldValue;
            var newValue = (double?)e.NewValue;

            ratingControl.OnValueChanged(oldValue, newValue);
        }

        private void RadRating_Loaded(object sender, RoutedEventArgs e)
        {
            // Items supplied in markup or by binding suppress generation. Loaded can fire again
            // when the control re-enters the tree, and this check also keeps items from being
            // added twice.
            if (this.Items.Count == 0)
            {
                OnNumberOfItemsToGenerateChanged(NumberOfItemsToGenerate);
            }

            this.isLoaded = true;

            // Items added just above only get containers during layout, so this pass may see none.
            // The LayoutUpdated handler set up in OnItemsChanged repeats the work once they exist.
            this.UpdateValues();
        }

        private void OnNumberOfItemsToGenerateChanged(int newValue)
        {
            int newNumberOfItemsToGenerate = newValue;

            // Zero adds nothing. Items are appended, so the callers check that Items is empty
            // first.
            if (newNumberOfItemsToGenerate > 0)
            {
                for (int i = 0; i < newNumberOfItemsToGenerate; i++)
                {
                    this.Items.Add(new ARatingItem());
                }
            }
        }

        private void OnIsReadOnlyChanged(bool newValue)
        {
            this.InteractionHelper.OnIsReadOnlyChanged(newValue);

            // Only realized containers are updated here. Containers made later copy the flag in
            // PrepareContainerForItemOverride.
            foreach (var ratingItem in this.GetRatingItems())
            {
                ratingItem.IsReadOnly = newValue;
            }
        }

        private void OnValueChanged(double? oldValue, double? newValue)
        {
            // The redraw happens before handlers run, so they see items already showing the new
            // value.
            this.UpdateValues();

            var handler = this.ValueChanged;

            if (handler != null)
            {
                handler(this, new RoutedPropertyChangedEventArgs<double?>(oldValue, newValue));
            }
        }

        private void OnValueHelperChanged()
        {           
            var ratingItems = this.GetRatingItems().ToList();
            this.UpdateValueRatio(ratingItems);
        }

        private void UpdateValues()
        {
            // Null counts as 0. With no realized items this is a double division by zero, which
            // gives NaN for a Value of 0 and an infinity otherwise, not an exception.
            double v = this.Value ??0;
            double itemscount = this.GetRatingItems().Count();
            this.ValueHelper = v / itemscount;
        }

        private void UpdateDisplayValues()
        {
            var ratingItems = this.GetRatingItems().ToList();
            // Passes ValueHelper to GetWeightedValues with a weight of 1 per item. The returned
            // numbers, paired with items by position, become each item's RatioVisible, and Zip
            // stops at the shorter sequence.
            var valuesAfterDistribution = ratingItems.Select(ratingItem => 1d).GetWeightedValues(this.ValueHelper);

            foreach (var item in ratingItems.Zip(valuesAfterDistribution, (item, percent) => Rating.KeyValuePair.Create(item, percent)))
            {
                item.Key.RatioVisible = item.Value;
                // Items are only marked selected when nothing is hovered. Nothing here sets
                // IsSelected back to false; the hover path of UpdateValueRatio does that.
                if(this.HoveredRatingItem == null)
                    item.Key.IsSelected = true;
            }
        }

        private void UpdateValueRatio(IList<ARatingItem> ratingItems)
        {
            var value = (double)(!this.Value.HasValue ? 0d : this.Value).Value;

            if (this.HoveredRatingItem != null && !this.IsReadOnly)
            {
                int indexOfHoveredItem = ratingItems.IndexOf(this.HoveredRatingItem);
                // visibleValue is the hovered position in item units. With five items, the third
                // hovered and a fraction of 0.5, it is 2.5. The loop subtracts 1 per item and
                // clamps to 0..1, giving RatioVisible of 1, 1, 0.5, 0 and 0.
                double visibleValue = indexOfHoveredItem;
                visibleValue += this.hoveredPart;

                for (int i = 0; i < ratingItems.Count; i++)
                {
                    // ValueRatio clamps the remaining Value to 0..1 per item, but items before the
                    // hovered one are forced to 0. With Value 3.2 and the third item hovered, the
                    // ratios are 0, 0, 1, 0.2 and 0.
                    if (value < 0 || indexOfHoveredItem > i)
                    {
                        ratingItems[i].ValueRatio = 0;
                    }
                    else if (value >= 1)
                    {
                        ratingItems[i].ValueRatio = 1;
                    }
                    else
                    {
                        ratingItems[i].ValueRatio = value;
                    }

                    if (visibleValue < 0)
                    {
                        ratingItems[i].RatioVisible = 0;
                    }
                    else if (visibleValue >= 1)
                    {
                        ratingItems[i].RatioVisible = 1;
                    }
                    else
                    {
                        ratingItems[i].RatioVisible = visibleValue;
                    }

                    value--;
                    visibleValue--;

                    // Items before the hovered one are flagged as under the preview; the hovered
                    // item and those after it are not. No item stays selected during hover.
                    if (i < indexOfHoveredItem)
                    {
                        ratingItems[i].IsSelected = false;
                        ratingItems[i].IsMouseOverItem = true;

                    }
                    else
                    {
                        ratingItems[i].IsMouseOverItem = false;
                        ratingItems[i].IsSelected = false;
                    }
                }
            }
            else
            {
                // Without a hovered item, or when read-only, the items show Value instead of a
                // preview.
                this.UpdateDisplayValues();
            }
        }

        // Invoked when the mouse leaves a rating item.
        private void RatingItemMouseLeave(object sender, MouseEventArgs e)
        {
            this.HoveredRatingItem = null;

            // The redraw is queued on the dispatcher instead of running now, so it reads
            // HoveredRatingItem when it runs. If a MouseMove on another item has set it again by
            // then, that redraw shows the new hover.
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.OnValueHelperChanged();
                }));
        }

        // Invoked when the mouse moves over a rating item.
        private void RatingItemMouseMove(object sender, MouseEventArgs e)
        {
            double ratioPart;
            // A zero width, such as before layout, yields 0 instead of a division by zero.
            if ((sender as ARatingItem).ActualWidth == 0)
            {
                ratioPart = 0d;
            }
            else
            {
                ratioPart = e.GetPosition((sender as ARatingItem)).X / (sender as ARatingItem).ActualWidth;
            }

            // Whole-item precision always previews a full item. Half precision rounds the left
            // half to 0.5 and the right half to 1. Any other precision keeps the raw fraction. For
            // example, an item 40 wide with the pointer at x = 10 gives 0.25, which half precision
            // shows as 0.5.
            if (this.Precision == RatingPrecision.Item
                || (this.Precision == RatingPrecision.Half && ratioPart >= 0.5))
            {
                this.hoveredPart = 1;
            }
            else if (this.Precision == RatingPrecision.Half && ratioPart < 0.5)
            {
                this.hoveredPart = 0.5;
            }
            else
            {
                this.hoveredPart = ratioPart;
            }

            // Setting the hovered item before redrawing makes UpdateValueRatio take the preview
            // branch.
            this.HoveredRatingItem = (ARatingItem)sender;
            this.OnValueHelperChanged();
        }

        private void RatingItemClick(object sender, RoutedEventArgs e)
        {
            // Read-only controls ignore clicks. The fraction used is hoveredPart from the last
            // MouseMove, not the click position.
            if (!this.IsReadOnly)
            {
                var item = (ARatingItem)sender;

                this.OnRatingItemValueSelected(item, this.hoveredPart);
            }
        }
    }
}

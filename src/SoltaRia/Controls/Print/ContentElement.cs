/*
 * A plain framework element that holds a flow content element in its Content dependency property,
 * which markup fills with the element's child.
 */
using System.Windows;

namespace SoltaRia.Controls.Print
{
    [System.Windows.Markup.ContentProperty("Content")]
    public class ContentElement : FrameworkElement
    {
        public FrameworkContentElement Content
        {
            get { return (FrameworkContentElement)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// The default value is null and no change callback is registered.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(FrameworkContentElement), typeof(ContentElement),
                new UIPropertyMetadata(null));
    }
}

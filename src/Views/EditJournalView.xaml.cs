/*
 * Code-behind for a journal-editing child window that offers hashtag autocompletion in the text
 * box. Typing '#' turns on tag mode and records the caret index just after it, and each later
 * key-up sends the non-whitespace run from that index to the view model's TagFilter, opening the
 * popup whenever the filtered TagsView has entries. Up or Down moves focus into the tag list, and
 * Return or a double-click replaces the typed run with the selected tag's name. The handlers rely
 * on viewModel being taken from the DataContext on Loaded, and isSetTag and tempCaretIndex carry
 * the tag position from key handling to insertion.
 */
namespace SoltaRia.GooPatient.Views
{
    using System.Collections.Specialized;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using MahApps.Metro.SimpleChildWindow;
    using ViewModels;

    /// <summary>
    /// Interaction logic for EditJournalView.xaml
    /// </summary>
    public partial class EditJournalView : ChildWindow
    {
        /// <summary>
        /// Null until Loaded runs, so the handlers that use ViewModel assume the window has loaded
        /// with an EditJournalViewModel as its DataContext.
        /// </summary>
        private EditJournalViewModel viewModel;
        private bool isSetTag;
        /// <summary>
        /// Index where the tag text starts, one past the '#'; in "abc #fo" the '#' sits at 4, so
        /// this is 5.
        /// </summary>
        private int tempCaretIndex;

        public EditJournalView()
        {
            this.InitializeComponent();
            this.Loaded += this.JournalRecordWindowLoaded;
        }

        private void JournalRecordWindowLoaded(object sender, RoutedEventArgs e)
        {
            this.viewModel = this.DataContext as EditJournalViewModel;

            if (this.ViewModel.TagsView != null)
            {
                // Hooked only if TagsView exists at load time.
                this.ViewModel.TagsView.CollectionChanged += this.TagsView_CollectionChanged;
            }
        }

        /// <summary>
        /// Closes the popup as soon as a filter change leaves no matching tags.
        /// </summary>
        private void TagsView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!this.ViewModel.TagsView.Cast<Domain.Tag>().Any())
            {
                this.popup.IsOpen = false;
            }
        }

        private EditJournalViewModel ViewModel
        {
            get { return this.viewModel; }
        }

        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            // Anchors the popup at the caret's on-screen rectangle so suggestions appear next to
            // the text being typed.
            var rect = this.text.GetRectFromCharacterIndex(this.text.CaretIndex);
            this.popup.PlacementRectangle = rect;
        }

        private void text_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.D3:
                    // D3 also types '3', so the character just before the caret is checked to be
                    // '#'; CaretIndex > 0 keeps the Substring start from going negative.
                    if (this.text.CaretIndex > 0 && this.text.CaretIndex - 1 <= this.text.Text.Length &&
                        this.text.Text.Substring(this.text.CaretIndex - 1, 1) == "#")
                    {
                        this.tempCaretIndex = this.text.CaretIndex;
                        this.isSetTag = true;
                    }
                    break;
                case Key.Space:
                    this.popup.IsOpen = false;
                    this.isSetTag = false;
                    break;
                case Key.Escape:
                    if (this.popup.IsOpen)
                    {
                        this.popup.IsOpen = false;
                        e.Handled = true;
                    }
                    // Returning skips the filter block below, which would otherwise reopen the
                    // popup that was just closed.
                    return;
                // Up and Down fall through to the filter block, where a StatusChanged hook selects
                // the first tag once the list has built its items.
                case Key.Down:
                    if (this.popup.IsOpen)
                    {
                        this.tagsListView.Focus();
                    }
                    break;
                case Key.Up:
                    if (this.popup.IsOpen)
                    {
                        this.tagsListView.Focus();
                    }
                    break;
                default:
                    break;
            }
            // The length check guards Substring when the text has shrunk below the recorded index
            // since the '#' was typed.
            if (this.isSetTag && this.tempCaretIndex <= this.text.Text.Length)
            {
                var tagtext = this.text.Text.Substring(this.tempCaretIndex);
                // Takes the run up to the first whitespace; with text after '#' of "fo bar", the
                // filter becomes "fo".
                tagtext = Regex.Match(tagtext, @"^\S*", RegexOptions.Singleline).Value;
                if (tagtext.Length > 0)
                {
                    this.ViewModel.TagFilter = tagtext;
                    if (this.ViewModel.TagsView.Cast<Domain.Tag>().Any())
                    {
                        this.popup.IsOpen = true;
                        if (e.Key == Key.Down || e.Key == Key.Up)
                        {
                            this.tagsListView.ItemContainerGenerator.StatusChanged += this.ItemContainerGeneratorStatusChanged;
                        }
                    }
                }
                else
                {
                    // An empty run, as right after '#' or before a space, closes the popup.
                    this.popup.IsOpen = false;
                }
            }
        }

        /// <summary>
        /// ContainerFromIndex yields no item until containers are generated, so this waits for that
        /// status, then unsubscribes itself so one subscription runs its body once.
        /// </summary>
        private void ItemContainerGeneratorStatusChanged(object sender, System.EventArgs e)
        {
            // The list box is not loaded yet (first time here)?
            if (this.tagsListView.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                this.tagsListView.ItemContainerGenerator.StatusChanged -= this.ItemContainerGeneratorStatusChanged;
                Keyboard.Focus(this.tagsListView);

                var itm = this.tagsListView.ItemContainerGenerator.ContainerFromIndex(0) as ListBoxItem;
                if (itm != null)
                {
                    itm.IsSelected = true;
                    Keyboard.Focus(itm);
                }
            }
        }

        /// <summary>
        /// Splices the selected tag over the run after '#'; for "see #fo today" with tempCaretIndex
        /// 5 and tag "foot", the result is "see #foot today" with the caret at 9.
        /// </summary>
        private void InsertTagMethod()
        {
            // Does nothing unless the popup is open and a tag is selected.
            if (this.popup.IsOpen && this.ViewModel.SelectedTag != null)
            {
                this.popup.IsOpen = false;
                var tag = this.ViewModel.SelectedTag.Name;
                var tmpCaretIndex = this.text.CaretIndex;
                var tmp = this.text.Text.Substring(this.tempCaretIndex);
                tmp = Regex.Replace(tmp, @"^\S*", tag);
                var tmp2 = this.text.Text.Substring(0, this.tempCaretIndex);
                this.text.Text = tmp2 + tmp;
                // Caret ends at the end of the inserted tag.
                this.text.CaretIndex = this.tempCaretIndex + tag.Length;
                this.text.Focus();
                this.isSetTag = false;
            }
        }

        /// <summary>
        /// Prefixes a space when the text is non-empty and the part before the caret does not end
        /// in one; inserting "#x" at the end of "hello" gives "hello #x" with the caret at 8.
        /// </summary>
        public void InsertTagMethod(string tagtext)
        {
            var tmpCaretIndex = this.text.CaretIndex;
            if (this.text.Text.Length != 0 &&
                !this.text.Text.Substring(0, tmpCaretIndex).EndsWith(" "))
            {
                tagtext = " " + tagtext;
            }

            this.text.Text = this.text.Text.Insert(tmpCaretIndex, tagtext);
            this.text.CaretIndex = tmpCaretIndex + tagtext.Length;
            this.text.Focus();
        }

        private void tagsListView_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    this.InsertTagMethod();
                    // Marking Return handled stops it from reaching any other handler after the
                    // tag is inserted.
                    e.Handled = true;
                    break;
                case Key.Escape:
                    this.popup.IsOpen = false;
                    e.Handled = true;
                    break;
                case Key.Left:
                    this.popup.IsOpen = false;
                    break;
                case Key.Right:
                    this.popup.IsOpen = false;
                    break;
                default:
                    break;
            }
        }

        private void tagsListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.InsertTagMethod();
        }

        /// <summary>
        /// Closing the popup by any route hands focus back to the text box.
        /// </summary>
        private void popup_Closed(object sender, System.EventArgs e)
        {
            if (!this.popup.IsOpen)
            {
                this.text.Focus();
            }
        }

        private void text_GotFocus(object sender, RoutedEventArgs e)
        {
            if (this.popup != null)
            {
                this.popup.IsOpen = false;
            }
        }
    }
}

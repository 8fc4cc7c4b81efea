/*
 * Turns a small tag markup in TagText into WPF inlines: bold, italic, underline, line breaks,
 * highlighted spans and command hyperlinks. Each TagText change clears the inlines and rebuilds
 * them through Traverse. Traverse uses SplitIntoSections to cut the string into plain text and
 * balanced tag sections, and GetTokenInfo to find each tag and its matching close. A single tagged
 * section recurses on its inner text, so tags nest. The commands and the highlight brush are read
 * at rebuild time only.
 */
namespace SoltaRia.Controls
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    using GooPatient.Resources;

    public class TagTextBlock : TextBlock
    {
        /// <summary>
        /// Run when a link is clicked and by the second context-menu entry, with the link's guid as
        /// parameter.
        /// </summary>
        public static readonly DependencyProperty TagCommandProperty = DependencyProperty.Register("TagCommand", typeof(System.Windows.Input.ICommand), typeof(TagTextBlock));

        /// <summary>
        /// Run by the first context-menu entry of each link, with the same guid parameter.
        /// </summary>
        public static readonly DependencyProperty EditTagCommandProperty = DependencyProperty.Register("EditTagCommand", typeof(System.Windows.Input.ICommand), typeof(TagTextBlock));

        /// <summary>
        /// The only property with a change callback; setting it rebuilds all inlines.
        /// </summary>
        public static readonly DependencyProperty TagTextProperty = DependencyProperty.Register(
    "TagText", typeof(string), typeof(TagTextBlock),
    new UIPropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Background of &lt;s&gt; sections, yellow by default. Changing it does not restyle
        /// inlines that already exist.
        /// </summary>
        public static readonly DependencyProperty SearchMarkerBackgroundBrushProperty = DependencyProperty.Register("SearchMarkerBackgroundBrush", typeof(Brush), typeof(TagTextBlock), new PropertyMetadata(Brushes.Yellow));

        public System.Windows.Input.ICommand TagCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(TagCommandProperty); }
            set { SetValue(TagCommandProperty, value); }
        }

        public System.Windows.Input.ICommand EditTagCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(EditTagCommandProperty); }
            set { SetValue(EditTagCommandProperty, value); }
        }

        public string TagText
        {
            get { return (string)GetValue(TagTextProperty); }
            set { SetValue(TagTextProperty, value); }
        }
        private static void OnPropertyChanged(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            var tb = sender as TagTextBlock;
            if (tb != null)
            {
                // Existing inlines are dropped, including any set directly on the TextBlock.
                tb.Inlines.Clear();
                string newValue = e.NewValue as string;
                tb.Inlines.Add(Traverse(newValue, tb.TagCommand, tb.EditTagCommand, tb.SearchMarkerBackgroundBrush));
            }
        }

        public Brush SearchMarkerBackgroundBrush
        {
            get { return (Brush)GetValue(SearchMarkerBackgroundBrushProperty); }
            set
            {
                SetValue(SearchMarkerBackgroundBrushProperty, value);
            }
        }

        public string EditTagCommandText { get; set; }
        public string TagCommandText { get; set; }

        private static Inline Traverse(string value, System.Windows.Input.ICommand tagcommand, System.Windows.Input.ICommand editTagCommand, Brush textblockSearchMarkerBackgroundBrush)
        {
            // Null or empty input gives zero sections, and therefore an empty Span from the else
            // branch.
            var sections = SplitIntoSections(value);
            if (sections.Length.Equals(1))
            {
                string section = sections[0];
                string token;
                int startIndex;
                int endIndex;
                if (GetTokenInfo(section, out token, out startIndex, out endIndex))
                {
                    // A tagged single section starts with its tag and ends with the matching
                    // close. The inner length is the section length minus the opening tag and the
                    // closing tag, which is one character longer. "<Bold>hi</Bold>" is 15 long
                    // with a 6-long tag, giving Substring(6, 15 - 1 - 12 = 2) = "hi". A
                    // self-closed tag spans exactly its token and gets null.
                    string innerText = token.Length.Equals(endIndex - startIndex) ? null : section.Substring(token.Length, section.Length - 1 - token.Length * 2);
                    // Based on the token at this section return an appropriate Inline element.
                    switch (token)
                    {
                        case "<Bold>": return new Bold(Traverse(innerText, tagcommand, editTagCommand, textblockSearchMarkerBackgroundBrush));
                        case "<Italic>": return new Italic(Traverse(innerText, tagcommand, editTagCommand, textblockSearchMarkerBackgroundBrush));
                        case "<Underline>": return new Underline(Traverse(innerText, tagcommand, editTagCommand, textblockSearchMarkerBackgroundBrush));
                        // Other self-closed tags fall to the default case and show as raw text.
                        case "<LineBreak/>": return new LineBreak();
                        case "<s>":
                            {
                                // Surround the text with a coloring Span element.
                                return new Span(Traverse(innerText, tagcommand, editTagCommand, textblockSearchMarkerBackgroundBrush)) { Background = textblockSearchMarkerBackgroundBrush };
                            }
                        case "<a>":
                            {
                                // An empty link body shows the raw markup as text.
                                if (!string.IsNullOrEmpty(innerText))
                                {
                                    //Find Guid
                                    Regex guidRegex = new Regex("guid:(.*?);", RegexOptions.Singleline);
                                    // The lazy pattern takes the text after the first "guid:" up
                                    // to the next semicolon. Replace then strips every guid part
                                    // from the label.
                                    Match guidMatch = guidRegex.Match(innerText);
                                    string guid = string.Empty;
                                    if (guidMatch.Success &&
                                        guidMatch.Groups.Count > 1)
                                    {
                                        guid = guidMatch.Groups[1].Value;
                                        innerText = guidRegex.Replace(innerText, string.Empty);
                                    }

                                    //Find ToolTip
                                    string tooltip = string.Empty;
                                    Regex t = new Regex("tooltip:(.*);", RegexOptions.Singleline);
                                    // The greedy pattern runs to the last semicolon, and
                                    // Singleline lets it cross line breaks. So "tooltip:a;b;Label"
                                    // gives the tooltip "a;b" and the label "Label".
                                    Match tooltipMatch = t.Match(innerText);
                                    if (tooltipMatch.Success &&
                                        tooltipMatch.Groups.Count>1)
                                    {
                                        tooltip = tooltipMatch.Groups[1].Value;
                                        // What remains after both strips is the link label, and it
                                        // is parsed again, so it may contain markup.
                                        innerText = t.Replace(innerText, string.Empty);
                                    }
                                    // Make the text a Hyperlink.
                                    var hyperlink = new Hyperlink(Traverse(innerText, tagcommand, editTagCommand, textblockSearchMarkerBackgroundBrush));
                                    if (!string.IsNullOrEmpty(tooltip))
                                    {
                                        hyperlink.ToolTip = tooltip;
                                    }

                                    hyperlink.Command = tagcommand;
                                    // Without a guid part, the parameter is an empty string.
                                    hyperlink.CommandParameter = guid;
                                    var hyperlinkContextMenu = new ContextMenu();
                                    // The menu headers come from the Strings resource class.
                                    hyperlinkContextMenu.Items.Add(new MenuItem() { Header = Strings.EditTagCommandText, Command = editTagCommand, CommandParameter = guid });
                                    hyperlinkContextMenu.Items.Add(new MenuItem() { Header = Strings.TagCommandText, Command = tagcommand, CommandParameter = guid });
                                    hyperlink.ContextMenu = hyperlinkContextMenu;
                                    return hyperlink;
                                }
                                else
                                    return new Run(section);
                            }
                        default:
                            // We do not know what to do with this token so just return its text.
                            return new Run(section);
                    }
                }
                // Text whose tag is unmatched stays as one literal run, brackets included.
                return new Run(section);
            }
            else
            {
                // Several sections are wrapped in one Span, each converted on its own.
                var svalue = new Span();
                foreach (string section in sections)
                {
                    svalue.Inlines.Add(Traverse(section, tagcommand, editTagCommand, textblockSearchMarkerBackgroundBrush));
                }

                return svalue;
            }
        }

        /// <summary>
        /// Cuts the string into plain text and complete tag sections: "Hi
        /// &lt;Bold&gt;x&lt;/Bold&gt;!" gives "Hi ", "&lt;Bold&gt;x&lt;/Bold&gt;" and "!". Null or
        /// empty input yields an empty array.
        /// </summary>
        private static string[] SplitIntoSections(string value)
        {
            List<string> sections = new List<string>();

            while (!string.IsNullOrEmpty(value))
            {
                string token;
                int startIndex;
                int endIndex;

                if (GetTokenInfo(value, out token, out startIndex, out endIndex))
                {
                    // No empty section is added when the tag is at the start.
                    if (startIndex > 0)
                    {
                        sections.Add(value.Substring(0, startIndex));
                    }

                    sections.Add(value.Substring(startIndex, endIndex - startIndex));
                    value = value.Substring(endIndex);
                }
                else
                {
                    // The rest of the text does not contain any more tokens.
                    // Add the remaining text as last section.
                    sections.Add(value);
                    value = null;
                }
            }

            return sections.ToArray();
        }

        /// <summary>
        /// The tag runs from the first "&lt;" to the next "&gt;". Returns false when there is no
        /// tag or no matching closing tag.
        /// </summary>
        private static bool GetTokenInfo(string value, out string token, out int startIndex, out int endIndex)
        {
            token = null;
            endIndex = -1;

            startIndex = value.IndexOf("<");
            int closingBracket = startIndex < 0 ? -1 : value.IndexOf(">", startIndex);

            if (startIndex < 0)
            {
                return false;
            }

            if (closingBracket < 0)
            {
                return false;
            }

            // The token is the opening tag with both brackets, for example "<Bold>".
            token = value.Substring(startIndex, closingBracket - startIndex + 1);

            // Self closed elemet.
            // Note: We assume that there are no attributes on self-closed element ! 
            if (token.EndsWith("/>"))
            {
                endIndex = startIndex + token.Length;
                return true;
            }

            // The closing tag is the token with a slash inserted after '<', so "<Bold>" becomes
            // "</Bold>".
            string closeningToken = token.Insert(1, "/");

            int innerTokenCount = 0;
            int innerTokenStart = -1;
            int innerTokenEnd = -1;
            // Searching starts at 0, at or before startIndex, so the first pass counts the opening
            // tag itself.
            int innerIndex = 0;

            // Loop through and update index in order to find only our closing tag
            // We look for both opening and closing tokens in order to skip nested ones.
            do
            {
                innerTokenStart = value.IndexOf(token, innerIndex);
                innerTokenEnd = value.IndexOf(closeningToken, innerIndex);

                // For "<b>x<b>y</b></b>": the opening at 0 gives count 1 and index 3. The opening
                // at 4, before the closing at 8, gives count 2 and index 7. The closing at 8 gives
                // count 1 and index 12, and the closing at 12 gives count 0 and index 16, the end
                // of the section.
                if ((innerTokenStart >= 0) && (innerTokenStart < innerTokenEnd))
                {
                    ++innerTokenCount;
                    innerIndex = innerTokenStart + token.Length;
                }
                else if ((innerTokenEnd >= 0) && (innerTokenCount > 0))
                {
                    --innerTokenCount;
                    innerIndex = innerTokenEnd + closeningToken.Length;
                }
                else
                {
                    // Reached when an open tag has no matching close left, so callers treat the
                    // rest as plain text.
                    return false;
                }
            }
            while (innerTokenCount > 0);

            endIndex = innerIndex;
            return true;
        }
    }
}

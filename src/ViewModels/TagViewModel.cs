/*
 * Dialog for naming a tag. Its OK normalizes the name and checks it against the other tags before
 * closing. On a name clash, an existing tag can be merged into the matching one, while a new tag
 * is refused.
 */
using SoltaRia.GooPatient.Applications.Services;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Resources;
using Caliburn.Micro;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace SoltaRia.GooPatient.ViewModels
{
    public class TagViewModel : ChildDialogScreen
    {
        private IEnumerable<Tag> tags;

        public TagViewModel(Tag tag, IEnumerable<Tag> tags)
        {
            this.Tag = tag;
            this.tags = tags;
        }

        public Tag Tag { get; set; }

        bool isValid;

        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                isValid = value;
                NotifyOfPropertyChange("IsValid");
            }
        }

        public bool IsNew { get; set; }

        public override async void OK()
        {
            // Spaces become underscores before ValidateString(50), so "blood test" becomes
            // "blood_test".
            Tag.Name = Tag.Name.Replace(" ", "_").ValidateString(50);
            // The match ignores case and skips the edited tag itself, so saving an unchanged name
            // is not a clash.
            var item = tags.FirstOrDefault(t => string.Compare(t.Name, Tag.Name, StringComparison.InvariantCultureIgnoreCase) == 0
                && !t.Equals(Tag));
            if (item != null)
            {
                var metroWindow = (Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow);
                var mySettings = new MetroDialogSettings()
                {
                    CustomResourceDictionary = new ResourceDictionary() { Source = new Uri("pack://application:,,,/Themes/MaterialDesignThemeDialog.xaml") }
                };
                if (!IsNew)
                {
                    var result = await DialogManager.ShowMessageAsync(
                    metroWindow,
                    Strings.Delete,
                    string.Format(Strings.TagExistsMessage, Tag.Name),
                    MessageDialogStyle.AffirmativeAndNegative,
                    mySettings);
                    if (result == MessageDialogResult.Affirmative)
                    {
                        // For each journal of this tag, text occurrences of its TagId are replaced
                        // with the matching tag's id, and the matching tag is added to the
                        // journal. Then this tag is deleted, the change is saved and DeleteTag is
                        // published.
                        foreach (Journal journal in Tag.Journals)
                        {
                            journal.Text = journal.Text.Replace(Tag.TagId.ToString(), item.TagId.ToString());
                            journal.Tags.Add(item);
                        }
                        IoC.Get<IEntityService>().Entities.DeleteObject(Tag);
                        IoC.Get<IEntityController>().Save();
                        IoC.Get<IEventAggregator>().PublishOnUIThread(new TagMessage(Messages.DeleteTag, Tag));
                    }
                    else
                    {
                        // A declined merge keeps the dialog open for another name.
                        return;
                    }
                }
                else
                {
                    // A new tag cannot be merged: the clash is only reported.
                    await DialogManager.ShowMessageAsync(
                    metroWindow,
                    Strings.TagExistsTitle,
                    string.Format(Strings.TagAlreadyExistsMessage, Tag.Name),
                    MessageDialogStyle.Affirmative,
                    mySettings);
                    // Returning here keeps the dialog open so the name can be changed.
                    return;
                }
            }
            // Reached when there is no clash or after a confirmed merge.
            base.OK();
        }
    }
}

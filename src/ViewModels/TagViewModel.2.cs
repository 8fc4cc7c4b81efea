using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using SoltaRia.GooPatient.Applications.Services;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Properties;
using SoltaRia.GooPatient.Resources;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using SoltaRia.GooPatient.Domain;

namespace SoltaRia.GooPatient.ViewModels
{
    /// <summary>
    /// Supports the Tag view.
    /// </summary>
    public class TagViewModel : ChildDialogScreen
    {
        #region Class Members

        readonly IEnumerable<Tag> tags;
        bool isValid;

        #endregion

        #region Constructor

        public TagViewModel(Tag tag, IEnumerable<Tag> tags)
        {
            Tag = tag;
            this.tags = tags;
        }

        #endregion

        #region Properties

        public Tag Tag { get; set; }

        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                isValid = value;
                NotifyOfPropertyChange(() => IsValid);
            }
        }

        #endregion

        #region Commands

        public override async void OK()
        {
            // Spaces become underscores before the duplicate check, so "my tag" and "My_Tag" count
            // as the same name.
            Tag.Name = Tag.Name.Replace(" ", "_").ValidateString(50);
            // Case-insensitive match against other tags only; the tag being edited is skipped.
            var tg = tags.FirstOrDefault(t => 
                string.Compare(t.Name, Tag.Name, StringComparison.InvariantCultureIgnoreCase) == 0
                && !t.Equals(Tag));
            if (tg != null)
            {
                var window = Application.Current.MainWindow as MetroWindow;
                var mySettings = new MetroDialogSettings
                {
                    CustomResourceDictionary = new ResourceDictionary { Source = new Uri("pack://application:,,,/Themes/MaterialDesignThemeDialog.xaml") }
                };

                var result = await DialogManager.ShowMessageAsync(window, Strings.Delete,
                    string.Format(Strings.TagExistsMessage, Tag.Name),
                    MessageDialogStyle.AffirmativeAndNegative, mySettings);

                if (result == MessageDialogResult.Affirmative)
                {
                    // Merge: journal text stores tag ids, so references are rewritten to the
                    // surviving tag before this one is deleted.
                    foreach (var journal in Tag.Journals)
                    {
                        journal.Text = journal.Text.Replace(Tag.TagId.ToString(), tg.TagId.ToString());
                        journal.Tags.Add(tg);
                    }

                    IoC.Get<IEntityService>().Entities.DeleteObject(Tag);
                    IoC.Get<IEntityController>().Save();
                    IoC.Get<IEventAggregator>().PublishOnUIThread(new TagMessage(Messages.DeleteTag, Tag));
                }
            }

            // Runs whether or not a duplicate was found or the merge confirmed.
            base.OK();
        }

        #endregion
    }
}

/*
 * User control exported through MEF as a non-shared part, so each import gets a fresh instance;
 * this code-behind adds nothing beyond loading its markup.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows;
using SoltaRia.GooPatient.Domain;
using Caliburn.Micro;
using SoltaRia.GooPatient.Controllers;

namespace SoltaRia.GooPatient.Report
{
    /// <summary>
    /// Class for ProfileRecord doc.
    /// </summary>
    [Export(typeof(ProfileReport))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ProfileReport : UserControl
    {
        #region Constructor

        public ProfileReport()
        {
            InitializeComponent();
        }

        #endregion
    }
}

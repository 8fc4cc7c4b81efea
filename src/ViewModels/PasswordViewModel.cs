/*
 * Checks a typed password against the database and reports the outcome through OKHandler; an empty
 * box does nothing.
 */
namespace SoltaRia.GooPatient.ViewModels
{
    using SoltaRia.GooPatient.Controllers;
    using SoltaRia.GooPatient.Helpers;
    using SoltaRia.GooPatient.Resources;
    using SoltaRia.GooPatient.Views;

    using Caliburn.Micro;

    public class PasswordViewModel : Screen
    {
        #region Delegates

        public delegate void ResultHandler(bool result);

        #endregion Delegates

        #region Public Properties

        public PasswordView View
        {
            get
            {
                return this.GetView() as PasswordView;
            }
        }

        #endregion Public Properties

        #region Public Events

        /// <summary>
        /// Raised by OK with true or false; with no subscriber the outcome is dropped.
        /// </summary>
        public event ResultHandler OKHandler;

        #endregion Public Events

        #region Methods

        private void RaiseOKHandler(bool result)
        {
            if (this.OKHandler != null)
            {
                this.OKHandler(result);
            }
        }

        #endregion Methods

        #region Methods

        public void OK()
        {
            // Reads the box on the attached view, so OK needs the view loaded. With an empty
            // password no event is raised, so the caller hears neither result.
            if (!string.IsNullOrEmpty(this.View.PasswordBox.Password))
            {
                if (EntityController.CheckDataBase(this.View.PasswordBox.Password))
                {
                    this.RaiseOKHandler(true);
                }
                else
                {
                    this.RaiseOKHandler(false);
                }
            }
        }

        #endregion Methods
    }
}

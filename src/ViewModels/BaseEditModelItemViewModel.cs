/*
 * Base for dialogs that edit one entity: OK refreshes the item, then closes with DialogResult
 * true, while any other close reverts the item's tracked changes before closing listeners run. OK
 * is enabled only while HasChanges() reports changes.
 */
using System.ComponentModel;
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.Domain;

namespace SoltaRia.GooPatient.ViewModels
{
    public abstract class BaseEditModelItemViewModel<T> : ChildDialogErrorScreen<T>, IEditableObject where T : class
    {
        protected BaseEditModelItemViewModel(T ModelItem) : base(ModelItem)
        {
        }

        protected override void View_Closing(object sender, CancelEventArgs e)
        {
            // DialogResult is still false after Cancel or any other close, so the edit is undone
            // before base raises ViewClosing.
            if (DialogResult == false)
            {
                CancelEdit();
            }

            base.View_Closing(sender, e);
        }

        public virtual void CancelEdit()
        {
          CSEFUndoChanges.UndoChangesHelper.UndoDbEntity(Context, ModelItem); 
        }

        public virtual void EndEdit()
        {
            Refresh();
        }

        public virtual void BeginEdit()
        {
        }

        public override void OK()
        {
            EndEdit();
            base.OK();
        }

        public override bool CanOK
        {
            get
            {
                return HasChanges();
            }
        }
    }
}

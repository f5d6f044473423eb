/*
 * Supplies the concrete dialogs behind the form-provider interface. Each factory method builds one
 * form class from the arguments it is given and returns it typed as the matching interface, so
 * callers depend only on that interface. The provider keeps no state, and each call returns a new
 * form.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Map
{
    internal class DefaultFormProvider : IFormProvider
    {
        #region IFormProvider Members

        /// <summary>
        /// Implementation of IFormProvider.CreateErrorMessageForm.
        /// </summary>
        public IErrorMessagesForm CreateErrorMessageForm(TBConnection tbConnection, MessageDelegate messageDelegate)
        {
            // The delegate goes to the form, so each message added later is echoed to it as well
            // as listed in the dialog.
            return new ErrorMessagesForm(tbConnection, messageDelegate);
        }

        #region CreateInsertEntitiesActionForm
        public IInsertEntitiesActionForm CreateInsertEntitiesActionForm(Application application)
        {
            // The form positions itself through the application in its constructor, so it is
            // placed before it is first shown.
            return new InsertEntitiesActionForm(application);
        }
        #endregion // CreateInsertEntitiesActionForm

        #region CreateChooseLabelDefForm
        public IChooseLabelDefForm CreateChooseLabelDefForm(Application application, IDynamicSelectionProvider selectionProvider)
        {
            // The web variant of the label-definition chooser is not built, so every product,
            // the web one too, gets the desktop form.
            return new ChooseLabelDefForm(application, selectionProvider);
        }
        #endregion // CreateChooseLabelDefForm

        #region CreateChoosePointInVicinityForm
        public IChoosePointInVicinityForm CreateChoosePointInVicinityForm(DistanceAndFeature[] distancesAndPoints, Application application)
        {
            // The candidate array is handed to the form unchanged.
            return new ChoosePointInVicinityForm(distancesAndPoints, application);
        }
        #endregion // CreateChoosePointInVicinityForm


        #endregion
    }
}

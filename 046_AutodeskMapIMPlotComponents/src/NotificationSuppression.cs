/*
 * Turns off notifications on a set of plot user-control controllers and gives each controller back
 * its earlier flag on Dispose, so it fits a using block. When built from the main form controller,
 * it can also revalidate the buttons and compact the form after the flags are restored.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Components
{
    public class NotificationSuppression : IDisposable
    {
        private List<KeyValuePair<IPltUserControlController, bool>> controllerStates = new List<KeyValuePair<IPltUserControlController, bool>>();
        private PltMainFormController mainController;
        private bool validate;
        private bool compact;

        public NotificationSuppression(PltMainFormController mainFormController, bool validate, bool compact)
            : this(mainFormController.Controllers)
        {
            // By this point the chained constructor has already suppressed every controller in
            // mainFormController.Controllers.
            mainController = mainFormController;
            this.validate = validate;
            this.compact = compact;
        }


        public NotificationSuppression(IEnumerable<IPltUserControlController> controllers)
        {
            foreach (var controller in controllers)
            {
                // The prior Notifying value is saved before it is cleared, so Dispose restores it
                // instead of forcing true. Suppressions nested inside each other therefore unwind
                // correctly.
                controllerStates.Add(new KeyValuePair<IPltUserControlController, bool>(controller, controller.Notifying));
                controller.Notifying = false;
            }
        }

        ~NotificationSuppression()
        {

        }

        public void Dispose()
        {
            foreach (var controllerState in controllerStates)
            {
                controllerState.Key.Notifying = controllerState.Value;
            }

            // mainController stays null with the enumerable-only constructor, so validation and
            // compaction happen only for the main-form constructor.
            if (mainController != null)
            {
                if (validate) mainController.ValidateAndEnableButtons();
                if (compact) mainController.CompactForm();
            }
            GC.SuppressFinalize(this);
        }

    }
}

/*
 * Delegate for a wizard navigation click by index.
 */
namespace Autodesk.MisaLor.Studio.UI.PublishService
{
    public delegate void WizardNavigationClick(int index);
}

// Stands in for the CAD host's theme-change contract (AcMapThemeUtilMgd.IThemeChange): a control that
// follows the host's colour theme registers with the theme reactor and repaints when it changes.
namespace AcMapThemeUtilMgd
{
    public interface IThemeChange
    {
        void Register();

        void Unregister();

        void OnThemeChanged();
    }
}

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
}

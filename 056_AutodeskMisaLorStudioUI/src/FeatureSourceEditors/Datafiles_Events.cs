/*
 * Delegates that let handlers add dependent work to a CompositeCommand when credentials or data
 * files change.
 */
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Feature;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public delegate void CredentialsDependencyHandler(CompositeCommand compositeCommand, string usernameParam, string passwordParam);
    public delegate void DatafilesDependencyHandler(CompositeCommand compositeCommand, DataFilesBufferItem[] newItems, DataFilesBufferItem[] deletedItems);
}

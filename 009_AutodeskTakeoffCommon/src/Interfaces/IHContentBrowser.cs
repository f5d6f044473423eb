/*
 * Content browser actions: switch the view by name, create a folder, show an element's properties
 * from a starting page, visit all sheets with visit and dirty flags, and publish an instance to a
 * DWF file path.
 */
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IHContentBrowser
    {
        void SetCurrentView(string viewName);

        void CreateNewFolder();

        void ShowProperties(IDocumentElement element, int initialPageNumber);

        void VisitingAllSheets(string title, string instruction, 
                                bool visitVisited, bool resumeAfterVisit,
                                string publishedFile, bool bNeedToSetDirty);

        void PublishToDWF(ITakeoffInstance takeoffInstance, string publishFilePath);

    }
}

/*
 * Looks up a drawing source resource through the site connection and caches its drawing sections
 * at construction. Both constructors run Initialize, and the one-argument form reports errors. On
 * failure the inherited errorMessage is set, and when DisplayError is true the exception goes to
 * the site explorer's error handler.
 */
using System;
using System.Text;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.Gis.Utility;

namespace Autodesk.MisaLor.Studio.UI
{
    public class DrawingSourceHelper : DataSourceHelper
    {
        private DrawingSourceInfo _drawingSourceInfo;
        private DrawingSection[] _drawingSections;

        public DrawingSourceHelper(string resourceId) : base(true) 
        {
            Initialize(resourceId);
        }

        public DrawingSourceHelper(string resourceId, bool displayError) : base(displayError)
        {
            Initialize(resourceId);
        }

        private void Initialize(string resourceId)
        {
            try
            {
                ResourceInfo resInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(resourceId);
                // The as cast gives null for a resource of another kind, so the next call throws
                // and lands in the catch, as a failed lookup does; isValid is set only after both
                // calls succeed.
                _drawingSourceInfo = resInfo as DrawingSourceInfo;
                _drawingSections = _drawingSourceInfo.GetDrawingSections();
                
                isValid = true;
            }
            catch (Exception e)
            {
                errorMessage = LocalizedStrings.GetString("DrawingSourceHelper.InvalidResourceId");
                if (DisplayError)
                {
                    MisaLorStudio.GetInstance().SiteExplorer.HandleError(null, e);
                }
            }
        }

        public DrawingSection[] DrawingSections
        {
            get { return _drawingSections; }
        }
    }
}

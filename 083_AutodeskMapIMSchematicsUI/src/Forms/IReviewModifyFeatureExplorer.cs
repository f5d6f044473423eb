/*
 * Declares a contract for a feature explorer that exposes its document, takes a feature list with
 * a status form, and returns its current selection.
 */
using System;

using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Schematics.UI.Forms
{
    internal interface IReviewModifyFeatureExplorer
    {
        Document Document
        {
            get;
        }

        int AddSelectionToFeatureExplorer(FeatureList featureList, StatusForm<Object> form);

        FeatureList GetSelectionFromFeatureExplorer();
    }
}

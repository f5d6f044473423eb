using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;
using System.Windows.Forms;
using Autodesk.Takeoff.Interop.ADRAdapter;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Data;
using System.Data;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Formula;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.CCP
{
    public class CCPProcessor : IMarkupCCPProcessor
    {
        public const string ADRMARKUPCONTAINS = "ADRMARKUPCONTAINS";
        public const string ENTITIESCONTAINS = "ENTITIESCONTAINS";
        public const string TAKEOFFENTITIES = "TAKEOFFENTITIES";
        //The instance ID used for the copy paste source checking
        public const string INSTANCEIDENTIFIER = "TAKEOFFINSTANCEIDENTIFIER";
        //the section
        public const string SECTIONCONTAINS = "SECTIONCONTAINS";
        //Canvas contains an individual item based object copy
        public const string CANVASCOPY = "CANVASCOPY";
        public const string OUTPUTSECTIONFILENAME = "OUTPUTSECTIONFILENAME";
        public const string LEGENDSHOWN = "LEGENDSHOWN";
        public const string COMPARERESULT = "COMPARERESULT";

        //Function mediator object between Co@dAx and TK2009
        private TakeoffCCPMediator mMediator;
        //The manager object takes the call from TK2009 and delegate them to Co@aDx
        private MarkupCCPManager mCCPManager;
        //DataObject structure that manages all the input data from Co@Adx
        private IDataObject mADRMarkupData;

        /// <summary>
        /// A dictionary that tracks the markup and its corresponding geometry data, this will be 
        /// necessary when design review prepares the data to be pasted into other arch systems
        /// </summary>
        Dictionary<Markup, object> mMarkupGeoMap = new Dictionary<Markup, object>();

        /// <summary>
        /// The TakeoffObjects for all the auto takeoff markups,thes data becomes
        /// closually binded with drawing unit when copied, so need to be updated
        /// </summary>
        FastList<Markup> mAutotakeoffData = new FastList<Markup>();

        /// <summary>
        /// The dictionary to record all the copied takeoffObject with the current drawing unit attached
        /// </summary>
        Dictionary<ITakeoffObject, UnitOfMeasurement> mObjDrawingUnitMap = new Dictionary<ITakeoffObject, UnitOfMeasurement>();
        
        public CCPProcessor( CompositeViewer compositeViewer)
        {
            if (compositeViewer != null)
            {
                this.mMediator = compositeViewer.TakeoffCCPMediator;
                this.mMediator.OnManagerReady += new EventHandler<CCPManagerReadyEventArgs>(mMediator_OnManagerReady);
                this.mMediator.OnSendCopyData += new EventHandler<SendCopyDataEventArgs>(mMediator_OnSendCopyData);
            }
        }

        private void mMediator_OnManagerReady(object sender, CCPManagerReadyEventArgs e)
        {
            this.mCCPManager = e.InteropCCPManager;
        }

        private void mMediator_OnSendCopyData(object sender, SendCopyDataEventArgs e)
        {
            this.mADRMarkupData.SetData(e.Type, e.Data);
        }

        /// <summary>
        /// The function that is called as Co@Adx's copying function call, handles the copy operation of
        /// the canvas markup
        /// </summary>
        public void Copy(IDataObject obj)
        {
            mADRMarkupData = obj;
            this.mCCPManager.Copy();

            if (mADRMarkupData.GetDataPresent(MarkupCCPManager.FORMATDIMONLY) ||
                mADRMarkupData.GetDataPresent(MarkupCCPManager.FORMATEXT) ||
                mADRMarkupData.GetDataPresent(MarkupCCPManager.FORMATMARKUP) ||
                mADRMarkupData.GetDataPresent(MarkupCCPManager.FORMATMARKUPONLY) ||
                mADRMarkupData.GetDataPresent(MarkupCCPManager.FORMATW2D))
            {
                mADRMarkupData.SetData(ADRMARKUPCONTAINS, true);
            }
        }

        /// <summary>
        /// The function that is called as Co@Adx's cutting function call, handles the cut operation of 
        /// the canvas markup
        /// </summary>
        public void Cut(IDataObject obj)
        {
            mADRMarkupData = obj;
            this.mCCPManager.Cut();

            if (mADRMarkupData.GetDataPresent(MarkupCCPManager.FORMATDIMONLY) ||
                mADRMarkupData.GetDataPresent(MarkupCCPManager.FORMATEXT) ||
                mADRMarkupData.GetDataPresent(MarkupCCPManager.FORMATMARKUP) ||
                mADRMarkupData.GetDataPresent(MarkupCCPManager.FORMATMARKUPONLY) ||
                mADRMarkupData.GetDataPresent(MarkupCCPManager.FORMATW2D))
            {
                mADRMarkupData.SetData(ADRMARKUPCONTAINS, true);
            }
        }

        /// <summary>
        /// The function that is called as Co@Adx's pasting function call, handles the paste operation of 
        /// the canvas markup
        /// </summary>
        public void Paste(IDataObject obj)
        {
            Dictionary<string, string> formatDataMap = new Dictionary<string, string>();
            string[,] formatDataArray = new string[5, 2];
            formatDataArray[0, 0] = MarkupCCPManager.FORMATDIMONLY;
            formatDataArray[0, 1] = obj.GetData(MarkupCCPManager.FORMATDIMONLY) as string;
            formatDataArray[1, 0] = MarkupCCPManager.FORMATEXT;
            formatDataArray[1, 1] = obj.GetData(MarkupCCPManager.FORMATEXT) as string;
            formatDataArray[2, 0] = MarkupCCPManager.FORMATMARKUP;
            formatDataArray[2, 1] = obj.GetData(MarkupCCPManager.FORMATMARKUP) as string;
            formatDataArray[3, 0] = MarkupCCPManager.FORMATMARKUPONLY;
            formatDataArray[3, 1] = obj.GetData(MarkupCCPManager.FORMATMARKUPONLY) as string;
            formatDataArray[4, 0] = MarkupCCPManager.FORMATW2D;
            formatDataArray[4, 1] = obj.GetData(MarkupCCPManager.FORMATW2D) as string;

            for (int i = 0; i < 5; ++i)
            {
                if (!string.IsNullOrEmpty(formatDataArray[i, 1]))
                {
                    formatDataMap.Add(formatDataArray[i, 0], formatDataArray[i, 1]);
                }
            }

            this.mCCPManager.Paste(formatDataMap);
        }

        /// <summary>
        /// Function called by design review during the Copy/Cut operation, pass in the 
        /// markup and its geometry map
        /// </summary>
        public void AddGeoData(Markup markup, object geoData)
        {
            if (this.mMarkupGeoMap.ContainsKey(markup))
            {
                return;
            }

            this.mMarkupGeoMap.Add(markup, geoData);
        }

        /// <summary>
        /// Functin called to clear the CCP cache inside the system clipboard
        /// </summary>
        public void ClearClipBoard(ITakeoffInstance instance)
        {
            Clipboard.Clear();

            if (instance != null)
            {
                instance.TakeoffCore.TakeoffEventManager.Notify(
                "EntitiesCopied", new EntitiesCopiedEventArgs(null));
            }
        }

        /// <summary>
        /// Functin called to clear all the CCP cache (Except the system clipboard)
        /// </summary>
        public void ClearGeoData()
        {
            this.mMarkupGeoMap.Clear();
        }

        /// <summary>
        /// Function called by design review to get the markup Geomap
        /// </summary>
        public IDictionary<Markup, object> GetGeoData()
        {
            return this.mMarkupGeoMap;
        }

        /// <summary>
        /// The function that records the autotakeoff result markup, the source id and its corresponding markup
        /// </summary>
        public void AddAutoTakeoffData(Markup markup)
        {
            this.mAutotakeoffData.Add(markup);
        }

        /// <summary>
        /// The function that clear all the autotakeoff data after the paste operation is done
        /// </summary>
        public void ClearAutoTakeoffData()
        {
            this.mAutotakeoffData.Clear();
        }

        /// <summary>
        /// The function that returns all the autotakeoff data
        /// </summary>
        public IList<Markup> GetAutoTakeoffData()
        {
            return this.mAutotakeoffData.ToIList();
        }

        /// <summary>
        /// Record the current drawing unit for the takeoffobjects
        /// </summary>
        public void AddDrawingUnitData(ITakeoffObject obj,UnitOfMeasurement UOM)
        {
            if (this.mObjDrawingUnitMap.ContainsKey(obj))
            {
                return;
            }

            this.mObjDrawingUnitMap.Add(obj, UOM);
        }

        public void ClearDrawingUnitData()
        {
            this.mObjDrawingUnitMap.Clear();
        }

        public UnitOfMeasurement GetDrawingUnitData(ITakeoffObject obj)
        {
            if (this.mObjDrawingUnitMap.ContainsKey(obj))
            {
                return this.mObjDrawingUnitMap[obj];
            }
            else
            {
                return UnitOfMeasurement.Undefined;
            }
        }
    }
}

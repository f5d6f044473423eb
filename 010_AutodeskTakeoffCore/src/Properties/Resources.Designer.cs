namespace Autodesk.Takeoff.Core.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The core's strings and images, read from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Autodesk.Takeoff.Core.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static System.Drawing.Bitmap Exclamation
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Exclamation", Culture); }
        }

        internal static System.Drawing.Bitmap HCB_Report_Landscape
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("HCB_Report_Landscape", Culture); }
        }

        internal static System.Drawing.Bitmap HCB_Report_Portrait
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("HCB_Report_Portrait", Culture); }
        }

        internal static System.Drawing.Icon ICO_NAVIGATOR_BLUE
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("ICO_NAVIGATOR_BLUE", Culture); }
        }

        internal static System.Drawing.Icon ICO_NAVIGATOR_GREEN
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("ICO_NAVIGATOR_GREEN", Culture); }
        }

        internal static System.Drawing.Icon ICO_NAVIGATOR_RED
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("ICO_NAVIGATOR_RED", Culture); }
        }

        internal static System.Drawing.Bitmap IMG_Sort
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IMG_Sort", Culture); }
        }

        internal static System.Drawing.Bitmap IMG_TLP_UNCHECKED
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IMG_TLP_UNCHECKED", Culture); }
        }

        internal static System.Drawing.Bitmap IMG_TLP_VISIBLE
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IMG_TLP_VISIBLE", Culture); }
        }

        internal static string STR_ALERTBOXTITLE
        {
            get { return ResourceManager.GetString("STR_ALERTBOXTITLE", Culture); }
        }

        internal static string STR_ALERTREDEFINEDINSTANCES
        {
            get { return ResourceManager.GetString("STR_ALERTREDEFINEDINSTANCES", Culture); }
        }

        internal static string STR_ALERT_CREATEITEMFROMSELECTION
        {
            get { return ResourceManager.GetString("STR_ALERT_CREATEITEMFROMSELECTION", Culture); }
        }

        internal static string STR_ALERT_DELETETAKEOFF
        {
            get { return ResourceManager.GetString("STR_ALERT_DELETETAKEOFF", Culture); }
        }

        internal static string STR_ALERT_DUPLICATEASSIGNMENT
        {
            get { return ResourceManager.GetString("STR_ALERT_DUPLICATEASSIGNMENT", Culture); }
        }

        internal static string STR_ALERT_INCONSISTENTMANUALTAKEOFFOBJECTSWILLBEMOVEDINTOUNCATEGORIZEDFOLDER
        {
            get { return ResourceManager.GetString("STR_ALERT_INCONSISTENTMANUALTAKEOFFOBJECTSWILLBEMOVEDINTOUNCATEGORIZEDFOLDER", Culture); }
        }

        internal static string STR_ALERT_INVALIDSEARCHSTRING
        {
            get { return ResourceManager.GetString("STR_ALERT_INVALIDSEARCHSTRING", Culture); }
        }

        internal static string STR_ALERT_REDEFINEASSEMBLIES
        {
            get { return ResourceManager.GetString("STR_ALERT_REDEFINEASSEMBLIES", Culture); }
        }

        internal static string STR_ALERT_REMOVEASSEMBLIESWHENASSIGNEDDLG
        {
            get { return ResourceManager.GetString("STR_ALERT_REMOVEASSEMBLIESWHENASSIGNEDDLG", Culture); }
        }

        internal static string STR_ALERT_REMOVEASSIGNRELATIONSHIPONLY
        {
            get { return ResourceManager.GetString("STR_ALERT_REMOVEASSIGNRELATIONSHIPONLY", Culture); }
        }

        internal static string STR_ALERT_TAKEOFFIITEMCONFLICT
        {
            get { return ResourceManager.GetString("STR_ALERT_TAKEOFFIITEMCONFLICT", Culture); }
        }

        internal static string STR_ALERT_TAKEOFFIITEMCONFLICTTITle
        {
            get { return ResourceManager.GetString("STR_ALERT_TAKEOFFIITEMCONFLICTTITle", Culture); }
        }

        internal static string STR_ALERT_UNDO_DATA_LOSE
        {
            get { return ResourceManager.GetString("STR_ALERT_UNDO_DATA_LOSE", Culture); }
        }

        internal static string STR_APPLICATION_ERROR
        {
            get { return ResourceManager.GetString("STR_APPLICATION_ERROR", Culture); }
        }

        internal static string STR_APPLICATION_ERROR_SAVE
        {
            get { return ResourceManager.GetString("STR_APPLICATION_ERROR_SAVE", Culture); }
        }

        internal static string STR_ASERRTDELETEENTITY
        {
            get { return ResourceManager.GetString("STR_ASERRTDELETEENTITY", Culture); }
        }

        internal static string STR_ASSIGNTOITEM
        {
            get { return ResourceManager.GetString("STR_ASSIGNTOITEM", Culture); }
        }

        internal static string STR_AUTOTAKEOFFCANCEL
        {
            get { return ResourceManager.GetString("STR_AUTOTAKEOFFCANCEL", Culture); }
        }

        internal static string STR_AUTOTAKEOFFCOMPLETELABELTEXT
        {
            get { return ResourceManager.GetString("STR_AUTOTAKEOFFCOMPLETELABELTEXT", Culture); }
        }

        internal static string STR_AUTOTAKEOFFLABELTEXT
        {
            get { return ResourceManager.GetString("STR_AUTOTAKEOFFLABELTEXT", Culture); }
        }

        internal static string STR_AUTOTAKEOFF_COMPLETE_LABLE_TEXT
        {
            get { return ResourceManager.GetString("STR_AUTOTAKEOFF_COMPLETE_LABLE_TEXT", Culture); }
        }

        internal static string STR_AUTOTAKEOFF_INVALIDSELECTION
        {
            get { return ResourceManager.GetString("STR_AUTOTAKEOFF_INVALIDSELECTION", Culture); }
        }

        internal static string STR_BLUE_COLOR
        {
            get { return ResourceManager.GetString("STR_BLUE_COLOR", Culture); }
        }

        internal static string STR_BOOKMARK_TITLE
        {
            get { return ResourceManager.GetString("STR_BOOKMARK_TITLE", Culture); }
        }

        internal static string STR_CATALOGPARAMETER_FORMULA
        {
            get { return ResourceManager.GetString("STR_CATALOGPARAMETER_FORMULA", Culture); }
        }

        internal static string STR_CATALOGPARAMETER_NAME
        {
            get { return ResourceManager.GetString("STR_CATALOGPARAMETER_NAME", Culture); }
        }

        internal static string STR_CATALOGPARAMETER_UNIT
        {
            get { return ResourceManager.GetString("STR_CATALOGPARAMETER_UNIT", Culture); }
        }

        internal static string STR_CCPERRMSGDefaultMsg
        {
            get { return ResourceManager.GetString("STR_CCPERRMSGDefaultMsg", Culture); }
        }

        internal static string STR_CCPERRMSGINSTANCEPASTEINTOGROUP
        {
            get { return ResourceManager.GetString("STR_CCPERRMSGINSTANCEPASTEINTOGROUP", Culture); }
        }

        internal static string STR_CCPERRMSGINSTANCEPASTEINTOROOT
        {
            get { return ResourceManager.GetString("STR_CCPERRMSGINSTANCEPASTEINTOROOT", Culture); }
        }

        internal static string STR_CCPERRMSGITEMASSIGNED
        {
            get { return ResourceManager.GetString("STR_CCPERRMSGITEMASSIGNED", Culture); }
        }

        internal static string STR_CCPERRMSGITEMLOCKED
        {
            get { return ResourceManager.GetString("STR_CCPERRMSGITEMLOCKED", Culture); }
        }

        internal static string STR_CCPERRMSGMISSINGPARENT
        {
            get { return ResourceManager.GetString("STR_CCPERRMSGMISSINGPARENT", Culture); }
        }

        internal static string STR_CCPERRMSGMISSINGTARGET
        {
            get { return ResourceManager.GetString("STR_CCPERRMSGMISSINGTARGET", Culture); }
        }

        internal static string STR_CCPERRMSGMIXEDINSTNCESELECTED
        {
            get { return ResourceManager.GetString("STR_CCPERRMSGMIXEDINSTNCESELECTED", Culture); }
        }

        internal static string STR_CCPERRMSGPARTOFASSEMBLYMISSED
        {
            get { return ResourceManager.GetString("STR_CCPERRMSGPARTOFASSEMBLYMISSED", Culture); }
        }

        internal static string STR_CCPERRMSGPASTEFILEMISSED
        {
            get { return ResourceManager.GetString("STR_CCPERRMSGPASTEFILEMISSED", Culture); }
        }

        internal static string STR_CCPERRMSGPASTEINSTANCEDISMATCHSELECTEDOBJECT
        {
            get { return ResourceManager.GetString("STR_CCPERRMSGPASTEINSTANCEDISMATCHSELECTEDOBJECT", Culture); }
        }

        internal static string STR_CCPERRMSGPASTEOBJECTONNON2DSECTION
        {
            get { return ResourceManager.GetString("STR_CCPERRMSGPASTEOBJECTONNON2DSECTION", Culture); }
        }

        internal static string STR_CCPSECTIONERRMSGITEMLOCKED
        {
            get { return ResourceManager.GetString("STR_CCPSECTIONERRMSGITEMLOCKED", Culture); }
        }

        internal static string STR_COMPAREOPTIONS_FAILED
        {
            get { return ResourceManager.GetString("STR_COMPAREOPTIONS_FAILED", Culture); }
        }

        internal static string STR_COMPAREWITH
        {
            get { return ResourceManager.GetString("STR_COMPAREWITH", Culture); }
        }

        internal static string STR_COMPARE_ALLFORMATS
        {
            get { return ResourceManager.GetString("STR_COMPARE_ALLFORMATS", Culture); }
        }

        internal static string STR_COMPARE_BOM
        {
            get { return ResourceManager.GetString("STR_COMPARE_BOM", Culture); }
        }

        internal static string STR_COMPARE_IMAGE
        {
            get { return ResourceManager.GetString("STR_COMPARE_IMAGE", Culture); }
        }

        internal static string STR_COMPARE_MODEL
        {
            get { return ResourceManager.GetString("STR_COMPARE_MODEL", Culture); }
        }

        internal static string STR_COMPARE_REPORT
        {
            get { return ResourceManager.GetString("STR_COMPARE_REPORT", Culture); }
        }

        internal static string STR_COMPARE_VERSUS
        {
            get { return ResourceManager.GetString("STR_COMPARE_VERSUS", Culture); }
        }

        internal static string STR_CONTENTVIEW_LARGETHUMBNAIL
        {
            get { return ResourceManager.GetString("STR_CONTENTVIEW_LARGETHUMBNAIL", Culture); }
        }

        internal static string STR_CONTENTVIEW_LISTVIEW
        {
            get { return ResourceManager.GetString("STR_CONTENTVIEW_LISTVIEW", Culture); }
        }

        internal static string STR_CONTENTVIEW_SMALLTHUMBNAIL
        {
            get { return ResourceManager.GetString("STR_CONTENTVIEW_SMALLTHUMBNAIL", Culture); }
        }

        internal static string STR_COPYOF
        {
            get { return ResourceManager.GetString("STR_COPYOF", Culture); }
        }

        internal static string STR_CountUnit_cm
        {
            get { return ResourceManager.GetString("STR_CountUnit_cm", Culture); }
        }

        internal static string STR_CountUnit_cu_cm
        {
            get { return ResourceManager.GetString("STR_CountUnit_cu_cm", Culture); }
        }

        internal static string STR_CountUnit_cu_dm
        {
            get { return ResourceManager.GetString("STR_CountUnit_cu_dm", Culture); }
        }

        internal static string STR_CountUnit_cu_ft
        {
            get { return ResourceManager.GetString("STR_CountUnit_cu_ft", Culture); }
        }

        internal static string STR_CountUnit_cu_in
        {
            get { return ResourceManager.GetString("STR_CountUnit_cu_in", Culture); }
        }

        internal static string STR_CountUnit_cu_m
        {
            get { return ResourceManager.GetString("STR_CountUnit_cu_m", Culture); }
        }

        internal static string STR_CountUnit_cu_mm
        {
            get { return ResourceManager.GetString("STR_CountUnit_cu_mm", Culture); }
        }

        internal static string STR_CountUnit_cu_yd
        {
            get { return ResourceManager.GetString("STR_CountUnit_cu_yd", Culture); }
        }

        internal static string STR_CountUnit_dm
        {
            get { return ResourceManager.GetString("STR_CountUnit_dm", Culture); }
        }

        internal static string STR_CountUnit_ft
        {
            get { return ResourceManager.GetString("STR_CountUnit_ft", Culture); }
        }

        internal static string STR_CountUnit_in
        {
            get { return ResourceManager.GetString("STR_CountUnit_in", Culture); }
        }

        internal static string STR_CountUnit_m
        {
            get { return ResourceManager.GetString("STR_CountUnit_m", Culture); }
        }

        internal static string STR_CountUnit_mm
        {
            get { return ResourceManager.GetString("STR_CountUnit_mm", Culture); }
        }

        internal static string STR_CountUnit_sq_cm
        {
            get { return ResourceManager.GetString("STR_CountUnit_sq_cm", Culture); }
        }

        internal static string STR_CountUnit_sq_dm
        {
            get { return ResourceManager.GetString("STR_CountUnit_sq_dm", Culture); }
        }

        internal static string STR_CountUnit_sq_ft
        {
            get { return ResourceManager.GetString("STR_CountUnit_sq_ft", Culture); }
        }

        internal static string STR_CountUnit_sq_in
        {
            get { return ResourceManager.GetString("STR_CountUnit_sq_in", Culture); }
        }

        internal static string STR_CountUnit_sq_m
        {
            get { return ResourceManager.GetString("STR_CountUnit_sq_m", Culture); }
        }

        internal static string STR_CountUnit_sq_mm
        {
            get { return ResourceManager.GetString("STR_CountUnit_sq_mm", Culture); }
        }

        internal static string STR_CountUnit_sq_yd
        {
            get { return ResourceManager.GetString("STR_CountUnit_sq_yd", Culture); }
        }

        internal static string STR_CountUnit_yd
        {
            get { return ResourceManager.GetString("STR_CountUnit_yd", Culture); }
        }

        internal static string STR_DEFAULTMAPPING_CHECKVERSION_FAILED
        {
            get { return ResourceManager.GetString("STR_DEFAULTMAPPING_CHECKVERSION_FAILED", Culture); }
        }

        internal static string STR_DOCUMENT_TITLE
        {
            get { return ResourceManager.GetString("STR_DOCUMENT_TITLE", Culture); }
        }

        internal static string STR_DTBDECIMALFRACTIONERRMSG
        {
            get { return ResourceManager.GetString("STR_DTBDECIMALFRACTIONERRMSG", Culture); }
        }

        internal static string STR_DTBFORMATERRMSG
        {
            get { return ResourceManager.GetString("STR_DTBFORMATERRMSG", Culture); }
        }

        internal static string STR_DTBNAGTIVEVALUEERRMSG
        {
            get { return ResourceManager.GetString("STR_DTBNAGTIVEVALUEERRMSG", Culture); }
        }

        internal static string STR_DTBOVERFLOWERRMSG
        {
            get { return ResourceManager.GetString("STR_DTBOVERFLOWERRMSG", Culture); }
        }

        internal static string STR_EMPTYNAME
        {
            get { return ResourceManager.GetString("STR_EMPTYNAME", Culture); }
        }

        internal static string STR_ENTITYREMOVED
        {
            get { return ResourceManager.GetString("STR_ENTITYREMOVED", Culture); }
        }

        internal static string STR_ERROR_LOADING_FILE
        {
            get { return ResourceManager.GetString("STR_ERROR_LOADING_FILE", Culture); }
        }

        internal static string STR_ERR_NOT_ENOUGH_MEMORY
        {
            get { return ResourceManager.GetString("STR_ERR_NOT_ENOUGH_MEMORY", Culture); }
        }

        internal static string STR_EXPORQUANTITIESTTITLE
        {
            get { return ResourceManager.GetString("STR_EXPORQUANTITIESTTITLE", Culture); }
        }

        internal static string STR_FAILED_TO_LOAD_DEFAULT_MAPPING
        {
            get { return ResourceManager.GetString("STR_FAILED_TO_LOAD_DEFAULT_MAPPING", Culture); }
        }

        internal static string STR_FILE_ALREADY_OPENED
        {
            get { return ResourceManager.GetString("STR_FILE_ALREADY_OPENED", Culture); }
        }

        internal static string STR_FILE_NOT_FOUND
        {
            get { return ResourceManager.GetString("STR_FILE_NOT_FOUND", Culture); }
        }

        internal static string STR_GREEN_COLOR
        {
            get { return ResourceManager.GetString("STR_GREEN_COLOR", Culture); }
        }

        internal static string STR_GROUP_DESCRIPTION
        {
            get { return ResourceManager.GetString("STR_GROUP_DESCRIPTION", Culture); }
        }

        internal static string STR_IMPORTPROGRESS
        {
            get { return ResourceManager.GetString("STR_IMPORTPROGRESS", Culture); }
        }

        internal static string STR_INVALIDNAME
        {
            get { return ResourceManager.GetString("STR_INVALIDNAME", Culture); }
        }

        internal static string STR_ITEM_DESCRIPTION
        {
            get { return ResourceManager.GetString("STR_ITEM_DESCRIPTION", Culture); }
        }

        internal static string STR_MARKUPPALETTE
        {
            get { return ResourceManager.GetString("STR_MARKUPPALETTE", Culture); }
        }

        internal static string STR_MODELPALETTE
        {
            get { return ResourceManager.GetString("STR_MODELPALETTE", Culture); }
        }

        internal static string STR_MODELTAKEOFF_WARNING
        {
            get { return ResourceManager.GetString("STR_MODELTAKEOFF_WARNING", Culture); }
        }

        internal static string STR_MTO_BUTTONCLOSE
        {
            get { return ResourceManager.GetString("STR_MTO_BUTTONCLOSE", Culture); }
        }

        internal static string STR_MTO_LABELCOMPLETE
        {
            get { return ResourceManager.GetString("STR_MTO_LABELCOMPLETE", Culture); }
        }

        internal static string STR_MTO_LABELCOUNT
        {
            get { return ResourceManager.GetString("STR_MTO_LABELCOUNT", Culture); }
        }

        internal static string STR_MTO_LABELCOUNTTEXT
        {
            get { return ResourceManager.GetString("STR_MTO_LABELCOUNTTEXT", Culture); }
        }

        internal static string STR_MTO_LABELMODEL
        {
            get { return ResourceManager.GetString("STR_MTO_LABELMODEL", Culture); }
        }

        internal static string STR_MTO_LABELMODELTEXT
        {
            get { return ResourceManager.GetString("STR_MTO_LABELMODELTEXT", Culture); }
        }

        internal static string STR_MTO_LABELRESULT
        {
            get { return ResourceManager.GetString("STR_MTO_LABELRESULT", Culture); }
        }

        internal static string STR_MTO_MESSAGE
        {
            get { return ResourceManager.GetString("STR_MTO_MESSAGE", Culture); }
        }

        internal static string STR_NAMEALREADYEXIST_DESCRIPTION
        {
            get { return ResourceManager.GetString("STR_NAMEALREADYEXIST_DESCRIPTION", Culture); }
        }

        internal static string STR_NAMEALREADYEXIST_SOLUTION
        {
            get { return ResourceManager.GetString("STR_NAMEALREADYEXIST_SOLUTION", Culture); }
        }

        internal static string STR_NAVIGATORPALETTE
        {
            get { return ResourceManager.GetString("STR_NAVIGATORPALETTE", Culture); }
        }

        internal static string STR_NAVIGATOR_VIEWINGOPTIONS
        {
            get { return ResourceManager.GetString("STR_NAVIGATOR_VIEWINGOPTIONS", Culture); }
        }

        internal static string STR_NEW_VOLUME_OBJECT_NAME
        {
            get { return ResourceManager.GetString("STR_NEW_VOLUME_OBJECT_NAME", Culture); }
        }

        internal static string STR_NONE
        {
            get { return ResourceManager.GetString("STR_NONE", Culture); }
        }

        internal static string STR_NOVALUE
        {
            get { return ResourceManager.GetString("STR_NOVALUE", Culture); }
        }

        internal static string STR_OBJECTOPACITY_ERRMSG
        {
            get { return ResourceManager.GetString("STR_OBJECTOPACITY_ERRMSG", Culture); }
        }

        internal static string STR_OBJECT_DESCRIPTION
        {
            get { return ResourceManager.GetString("STR_OBJECT_DESCRIPTION", Culture); }
        }

        internal static string STR_OK
        {
            get { return ResourceManager.GetString("STR_OK", Culture); }
        }

        internal static string STR_OUTOFMEMORY_EXCEPTION_MESSAGE
        {
            get { return ResourceManager.GetString("STR_OUTOFMEMORY_EXCEPTION_MESSAGE", Culture); }
        }

        internal static string STR_PROPERTIESPALETTE
        {
            get { return ResourceManager.GetString("STR_PROPERTIESPALETTE", Culture); }
        }

        internal static string STR_PROPERTY_NEEDUNITS_CAPTION
        {
            get { return ResourceManager.GetString("STR_PROPERTY_NEEDUNITS_CAPTION", Culture); }
        }

        internal static string STR_PROPERTY_NEEDUNITS_DESCRIPTION
        {
            get { return ResourceManager.GetString("STR_PROPERTY_NEEDUNITS_DESCRIPTION", Culture); }
        }

        internal static string STR_PROPERTY_NEEDUNITS_SOLUTION
        {
            get { return ResourceManager.GetString("STR_PROPERTY_NEEDUNITS_SOLUTION", Culture); }
        }

        internal static string STR_QUANTITY_AREA
        {
            get { return ResourceManager.GetString("STR_QUANTITY_AREA", Culture); }
        }

        internal static string STR_QUANTITY_COUNT
        {
            get { return ResourceManager.GetString("STR_QUANTITY_COUNT", Culture); }
        }

        internal static string STR_QUANTITY_HOURS
        {
            get { return ResourceManager.GetString("STR_QUANTITY_HOURS", Culture); }
        }

        internal static string STR_QUANTITY_LENGTH
        {
            get { return ResourceManager.GetString("STR_QUANTITY_LENGTH", Culture); }
        }

        internal static string STR_QUANTITY_ONE_AREA
        {
            get { return ResourceManager.GetString("STR_QUANTITY_ONE_AREA", Culture); }
        }

        internal static string STR_QUANTITY_ONE_COUNT
        {
            get { return ResourceManager.GetString("STR_QUANTITY_ONE_COUNT", Culture); }
        }

        internal static string STR_QUANTITY_ONE_LENGTH
        {
            get { return ResourceManager.GetString("STR_QUANTITY_ONE_LENGTH", Culture); }
        }

        internal static string STR_QUANTITY_ONE_VOLUME
        {
            get { return ResourceManager.GetString("STR_QUANTITY_ONE_VOLUME", Culture); }
        }

        internal static string STR_QUANTITY_PERIMETER
        {
            get { return ResourceManager.GetString("STR_QUANTITY_PERIMETER", Culture); }
        }

        internal static string STR_QUANTITY_TWO_AREA
        {
            get { return ResourceManager.GetString("STR_QUANTITY_TWO_AREA", Culture); }
        }

        internal static string STR_QUANTITY_TWO_COUNT
        {
            get { return ResourceManager.GetString("STR_QUANTITY_TWO_COUNT", Culture); }
        }

        internal static string STR_QUANTITY_TWO_LENGTH
        {
            get { return ResourceManager.GetString("STR_QUANTITY_TWO_LENGTH", Culture); }
        }

        internal static string STR_QUANTITY_TWO_PERIMETER
        {
            get { return ResourceManager.GetString("STR_QUANTITY_TWO_PERIMETER", Culture); }
        }

        internal static string STR_QUANTITY_TWO_VOLUME
        {
            get { return ResourceManager.GetString("STR_QUANTITY_TWO_VOLUME", Culture); }
        }

        internal static string STR_QUANTITY_VOLUME
        {
            get { return ResourceManager.GetString("STR_QUANTITY_VOLUME", Culture); }
        }

        internal static string STR_RED_COLOR
        {
            get { return ResourceManager.GetString("STR_RED_COLOR", Culture); }
        }

        internal static string STR_SEARCHPALETTE
        {
            get { return ResourceManager.GetString("STR_SEARCHPALETTE", Culture); }
        }

        internal static string STR_SEARCHRESULT
        {
            get { return ResourceManager.GetString("STR_SEARCHRESULT", Culture); }
        }

        internal static string STR_SELECTIONOPTION
        {
            get { return ResourceManager.GetString("STR_SELECTIONOPTION", Culture); }
        }

        internal static string STR_THIRDPARTY_CANNOTCLEAR
        {
            get { return ResourceManager.GetString("STR_THIRDPARTY_CANNOTCLEAR", Culture); }
        }

        internal static string STR_THIRDPARTY_CANNOTCREATEDIR
        {
            get { return ResourceManager.GetString("STR_THIRDPARTY_CANNOTCREATEDIR", Culture); }
        }

        internal static string STR_THIRDPARTY_CANNOTCREATEFILE
        {
            get { return ResourceManager.GetString("STR_THIRDPARTY_CANNOTCREATEFILE", Culture); }
        }

        internal static string STR_THIRDPARTY_EXTNOTATQ
        {
            get { return ResourceManager.GetString("STR_THIRDPARTY_EXTNOTATQ", Culture); }
        }

        internal static string STR_THIRDPARTY_EXTNOTATT
        {
            get { return ResourceManager.GetString("STR_THIRDPARTY_EXTNOTATT", Culture); }
        }

        internal static string STR_THIRDPARTY_IMPORTFILENOTEXIST
        {
            get { return ResourceManager.GetString("STR_THIRDPARTY_IMPORTFILENOTEXIST", Culture); }
        }

        internal static string STR_THIRDPARTY_PATHNOTSUP
        {
            get { return ResourceManager.GetString("STR_THIRDPARTY_PATHNOTSUP", Culture); }
        }

        internal static string STR_THIRDPARTY_XMLNOTSUP
        {
            get { return ResourceManager.GetString("STR_THIRDPARTY_XMLNOTSUP", Culture); }
        }

        internal static string STR_TLP_COLORADJUSTALERT_CONTENT_PART1
        {
            get { return ResourceManager.GetString("STR_TLP_COLORADJUSTALERT_CONTENT_PART1", Culture); }
        }

        internal static string STR_TLP_COLORADJUSTALERT_CONTENT_PART2
        {
            get { return ResourceManager.GetString("STR_TLP_COLORADJUSTALERT_CONTENT_PART2", Culture); }
        }

        internal static string STR_TLP_COLORADJUSTALERT_TITLE
        {
            get { return ResourceManager.GetString("STR_TLP_COLORADJUSTALERT_TITLE", Culture); }
        }

        internal static string STR_TYPENAME_AREA
        {
            get { return ResourceManager.GetString("STR_TYPENAME_AREA", Culture); }
        }

        internal static string STR_TYPENAME_COUNT
        {
            get { return ResourceManager.GetString("STR_TYPENAME_COUNT", Culture); }
        }

        internal static string STR_TYPENAME_LINEAR
        {
            get { return ResourceManager.GetString("STR_TYPENAME_LINEAR", Culture); }
        }

        internal static string STR_TYPENAME_VOLUME
        {
            get { return ResourceManager.GetString("STR_TYPENAME_VOLUME", Culture); }
        }

        internal static string STR_UNASSIGNDIALOGTITLE
        {
            get { return ResourceManager.GetString("STR_UNASSIGNDIALOGTITLE", Culture); }
        }

        internal static string STR_WORKBOOKPALETTE
        {
            get { return ResourceManager.GetString("STR_WORKBOOKPALETTE", Culture); }
        }

        internal static string STR_TYPENAME_GROUP
        {
            get { return ResourceManager.GetString("STR_TYPENAME_GROUP", Culture); }
        }

        internal static string STR_TYPENAME_UNDEFINED
        {
            get { return ResourceManager.GetString("STR_TYPENAME_UNDEFINED", Culture); }
        }

        internal static string STR_TYPENAME_COMPONENT
        {
            get { return ResourceManager.GetString("STR_TYPENAME_COMPONENT", Culture); }
        }

        internal static string STR_ASERRTUNLOCKENTITY
        {
            get { return ResourceManager.GetString("STR_ASERRTUNLOCKENTITY", Culture); }
        }

        internal static string STR_ALERT_UNLOCKENTITY
        {
            get { return ResourceManager.GetString("STR_ALERT_UNLOCKENTITY", Culture); }
        }

        internal static byte[] acadiso
        {
            get { return (byte[])ResourceManager.GetObject("acadiso", Culture); }
        }
    }
}

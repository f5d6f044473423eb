using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Timeliner.Api
{
    [System.Flags]
    public enum Legacy_nwETLFieldFlags
    {
        /***********************************************************************
        project field flags are intended to reflect how PelvoTor Animator 6.0
        and earlier process fields. As a result, the semantits of what the flags
        mean is a bit dicey.

        * none of these flags should ever be set for plug ins, as they were not
          supported in Animator 6.0

        * if no specific flags are called for:
          - fields will be in export, mapping, grouping and color
          - timenow will be the nearest SCHEDULED END
          - sorting by ID will presume decending numeric (like primavera)

        * if an END flag is set:
          - timenow sorting will be by end date
          - for ID decending alpha (like MSproject)

        * if END and UNIQUEID flags are set:
          - not exported
          - not mapped
          - not shown
        ***********************************************************************/
        
	    eFieldFlags_DEFAULT   =		0,					//*< show, export, worldfield, concretefield (DEFAULT DATE FIELD) 
        /// <summary>
        /// Values are single bits so they can be combined, for example END | UNIQUEID = 10.
        /// </summary>
        eFieldFlags_TASK_STATUS  =     1,                  //*< do not show, do not export, worldfield,
                                                           //*<        do not build concretefield (DEFAULT EVENT FIELD) 
        eFieldFlags_UNIQUEID = 2,				//*< do not show, do not export, do not worldfield, 
                                                //*<             do not build concretefield (reserved for UNIQUEID event fields) 
        eFieldFlags_START = 4,                  //* indicates we're the START of a duration field pair 
	    eFieldFlags_END = 8,                    //*< indicates we're the END of a duration field pair ( but see notes above)
        eETLDateTimeField = 16,
        eETLNumberField = 32,
        eETLTextField = 64
    
    };

    /// <summary>
    /// Entry point a plug-in implements: it creates projects, localises text and reports whether
    /// its data source is available.
    /// </summary>
    public abstract class BaseProjectProvider
    {
        Exception pj;

        Exception m_lastException;

        public abstract BaseProject CreateProject();

        public abstract String LocaliseString(String stringID);

        /// <summary>
        /// This accessor reads and writes pj, so m_lastException is never read or set through it.
        /// </summary>
        public Exception LastException { get { return pj; } set { pj = value; } }

        public abstract Boolean ProviderAvailable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
        }

        public void LocaliseControl(Control ctrl)
        {
            // Only texts starting with "tlplug_" are treated as string IDs, so literal captions
            // are left unchanged.
            if( ctrl.Text.StartsWith("tlplug_"))
                ctrl.Text = LocaliseString( ctrl.Text );

            // do recursively !
            foreach (Control child in ctrl.Controls)
            {
                // Recursion covers the whole control tree, so calling this once on a form
                // localises every nested control.
                LocaliseControl(child);
            }
        }


        /// <summary>
        /// Fields a new project should offer before any project-specific fields are known.
        /// </summary>
        public abstract List<BaseProjectField> DefaultFields { get; }

        public abstract PluginParentWindow ParentWindow { get; }
    }

    public enum FieldUse
    {
        AsText,
        UniqueID,
        Date,
        StartDate,
        FinishDate,
        Duration,
        Unused,
        Number,
        Text = AsText,
        TextTaskId = UniqueID,
        DateTime = Date,
        DateStart = StartDate,
        DateEnd = FinishDate
    };

    public abstract class BaseProjectField : IComparable
    {
        Type m_fieldType;
        FieldUse m_fieldUse;
        String m_fieldName;

        Legacy_nwETLFieldFlags m_legacyFlags;

        public abstract String FieldKey { get; }
        
        public BaseProjectField(Type fieldType, FieldUse fieldUse, String fieldName, Legacy_nwETLFieldFlags legacyFlags)
        {
            m_fieldType = fieldType;
            m_fieldUse = fieldUse;
            m_fieldName = fieldName;
            m_legacyFlags = legacyFlags;
        }
        /// <summary>
        /// Sorting is by FieldKey only; comparing against anything that is not a BaseProjectField
        /// throws InvalidCastException.
        /// </summary>
        public virtual int CompareTo(Object rhs)
        {
            BaseProjectField rhsField = (BaseProjectField)rhs;
            return FieldKey.CompareTo(rhsField.FieldKey);
        }

        public Type FieldType { get { return m_fieldType; } }
        public FieldUse FieldUsage { get { return m_fieldUse; } }
        public String FieldName { get { return m_fieldName; } }
        public Legacy_nwETLFieldFlags LegacyFieldFlags { get { return m_legacyFlags; } }
    }

    // this class is not really needed, but makes the plugin more self
    // documenting.
    public class PluginParentWindow : System.Windows.Forms.IWin32Window
    {
        public PluginParentWindow(IntPtr mainWindow)
        {
            m_mainWindow = mainWindow;
        }
        /// <summary>
        /// Virtual so a subclass can supply a handle other than the one given to the constructor.
        /// </summary>
        public virtual IntPtr Handle
        {
            get
            {
                return m_mainWindow;
            }
        }
        
        IntPtr m_mainWindow;
    }
}

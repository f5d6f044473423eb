/*
 * An abstract base holds one read-only message string, and each subclass fills that string from a
 * resource entry in its constructor. A subclass adds no data of its own, so the type alone
 * identifies which message it carries. CCPErrMsgCollection relies on this and keeps only one
 * instance of each type.
 */
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.CCP
{
    public abstract class CCPErrMsg
    {
        #region Properties

        /// <summary>
        /// There is no setter, so callers can only read the text that a subclass constructor
        /// assigned.
        /// </summary>
        public string ErrMsg
        {
            get
            {
                return mErrMsg;
            }
        }
        /// <summary>
        /// Starts as string.Empty, so ErrMsg never returns null even before a derived constructor
        /// runs. It is protected so that only subclasses can set it.
        /// </summary>
        protected string mErrMsg = string.Empty;
        #endregion Properties
    }

    public class CCPErrMSGInstancePasteIntoGroup : CCPErrMsg
    {
        public CCPErrMSGInstancePasteIntoGroup()
        {
            // The resource text is read once here and stored, so later reads of ErrMsg do not look
            // the resource up again.
            this.mErrMsg = Resources.STR_CCPERRMSGINSTANCEPASTEINTOGROUP;
        }
    }

    public class CCPErrMSGItemLocked : CCPErrMsg
    {
        public CCPErrMSGItemLocked()
        {
            this.mErrMsg = Resources.STR_CCPERRMSGITEMLOCKED;
        }
    }

    public class CCPSectionErrMSGItemLocked : CCPErrMsg
    {
        public CCPSectionErrMSGItemLocked()
        {
            this.mErrMsg = Resources.STR_CCPSECTIONERRMSGITEMLOCKED;
        }
    }

    public class CCPErrMSGMissingTarget : CCPErrMsg
    {
        public CCPErrMSGMissingTarget()
        {
            this.mErrMsg = Resources.STR_CCPERRMSGMISSINGTARGET;
        }
    }

    /// <summary>
    /// As in every sibling class, the constructor is the only place the message is set, and each
    /// class maps to exactly one resource entry.
    /// </summary>
    public class CCPErrMSGMixedInstanceTypeSelected : CCPErrMsg
    {
        public CCPErrMSGMixedInstanceTypeSelected()
        {
            this.mErrMsg = Resources.STR_CCPERRMSGMIXEDINSTNCESELECTED;
        }
    }

    public class CCPErrMSGAssignedItemSelected : CCPErrMsg
    {
        public CCPErrMSGAssignedItemSelected()
        {
            this.mErrMsg = Resources.STR_CCPERRMSGITEMASSIGNED;
        }
    }

    public class CCPErrMSGDismathedInstancePasted : CCPErrMsg
    {
        public CCPErrMSGDismathedInstancePasted()
        {
            this.mErrMsg = Resources.STR_CCPERRMSGPASTEINSTANCEDISMATCHSELECTEDOBJECT;
        }
    }

    public class CCPErrMSGPartOfAssemblyMissed : CCPErrMsg
    {
        public CCPErrMSGPartOfAssemblyMissed()
        {
            this.mErrMsg = Resources.STR_CCPERRMSGPARTOFASSEMBLYMISSED;
        }
    }
    
    public class CCPErrMSGPASTEENTITIESONNON2DSECTION : CCPErrMsg
    {
        public CCPErrMSGPASTEENTITIESONNON2DSECTION()
        {
            this.mErrMsg = Resources.STR_CCPERRMSGPASTEOBJECTONNON2DSECTION;
        }
    }

    public class CCPErrMSGInstancePasteIntoRoot : CCPErrMsg
    {
        public CCPErrMSGInstancePasteIntoRoot()
        {
            this.mErrMsg = Resources.STR_CCPERRMSGINSTANCEPASTEINTOROOT;
        }
    }

    /// <summary>
    /// Like the other subclasses it carries nothing but its text, so two instances count as
    /// duplicates when added to CCPErrMsgCollection.
    /// </summary>
    public class CCPErrMSGDefaultMsg : CCPErrMsg
    {
        public CCPErrMSGDefaultMsg()
        {
            this.mErrMsg = Resources.STR_CCPERRMSGDefaultMsg;
        }
    }
}

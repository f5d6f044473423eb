namespace Autodesk.Takeoff.Core.Legend
{
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.DataModel;

    /// <summary>
    /// This class contains all legend settings.
    /// </summary>
    public class LegendProperties
    {
        #region Fields 

        private EntityNameStyle mEntityNameStyle;

        private ShowQuantityType mShowQuantityType;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the LegendProperties class.
        /// </summary>
        public LegendProperties()
        {
            // A new legend names items with their whole path and shows the first quantity until
            // the user picks otherwise.
            this.mEntityNameStyle = EntityNameStyle.EntityNameWithWholePath;
            this.mShowQuantityType = ShowQuantityType.Qty1;
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Gets or sets the label name style for the current legend editing.
        /// </summary>
        public EntityNameStyle EntityNameStyle
        {
            // The setter takes any value as given, with no check or change notification, so
            // callers read the current value each time.
            get
            {
                return mEntityNameStyle;
            }

            set
            {
                mEntityNameStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the quantity type for the current legend editing.
        /// </summary>
        public ShowQuantityType ShowQuantityType
        {
            // Like EntityNameStyle, this is a plain stored value with no validation or change
            // event.
            get
            {
                return mShowQuantityType;
            }

            set
            {
                mShowQuantityType = value;
            }
        }

        #endregion
    }
}

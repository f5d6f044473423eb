using System;

namespace Autodesk.Pelvotor.Api
{
    using Autodesk.Pelvotor.Api.Interop;

    /// <summary>
    /// Class allowing manipulation of the GridsOptions.
    /// </summary>
    public class GridsOptions
    {
        /// <summary>
        /// Gets/Sets whether the Grids are Enabled.
        /// </summary>
        /// <value>whether the Grids are Enabled</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public Boolean Enabled
        {
            get
            {
                // The setting lives in the native grid element rather than in this object, so
                // every instance reads and writes the same shared value.
                Boolean ret = LcOpGridElement.GetOptionEnabled();
                // Keeps this wrapper reachable until the native read returns, so a caller holding
                // only this object cannot have it collected mid-call.
                GC.KeepAlive( this );
                return ret;
            }
            set
            {
                // Applies immediately and globally; there is no per-instance copy to roll back.
                LcOpGridElement.SetOptionEnabled( value );
            }
        }

        /// <summary>
        /// Gets/Sets whether the Grids are in X-Ray Mode.
        /// </summary>
        /// <value>whether the Grids are in X-Ray Mode</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public Boolean XRayMode
        {
            get
            {
                // Same shared native state as Enabled; X-ray mode can be read even while grids are
                // disabled.
                Boolean ret = LcOpGridElement.GetOptionXRayMode();
                GC.KeepAlive( this );
                return ret;
            }
            set
            {
                LcOpGridElement.SetOptionXRayMode( value );
            }
        }

        /// <summary>
        /// Gets/Sets the Above Color.
        /// </summary>
        /// <value>Above Color</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public Color AboveColor
        {
            get
            {
                // Colors are passed straight through to the native option, with no conversion or
                // validation here.
                Color ret = LcOpGridElement.GetOptionAboveColour();
                GC.KeepAlive( this );
                return ret;
            }
            set
            {
                LcOpGridElement.SetOptionAboveColour( value );
            }
        }

        /// <summary>
        /// Gets/Sets the Below Color.
        /// </summary>
        /// <value>Below Color</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public Color BelowColor
        {
            get
            {
                Color ret = LcOpGridElement.GetOptionBelowColour();
                GC.KeepAlive( this );
                return ret;
            }
            set
            {
                LcOpGridElement.SetOptionBelowColour( value );
            }
        }

        /// <summary>
        /// Gets/Sets the Other Color.
        /// </summary>
        /// <value>Other Color</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public Color OtherColor
        {
            get
            {
                Color ret = LcOpGridElement.GetOptionOtherColour();
                GC.KeepAlive( this );
                return ret;
            }
            set
            {
                LcOpGridElement.SetOptionOtherColour( value );
            }
        }

        /// <summary>
        /// Internal so that callers obtain the options through the application rather than building
        /// their own, even though every instance behaves identically.
        /// </summary>
        internal GridsOptions()
        {
        }
    }
}

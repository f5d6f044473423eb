using System;
namespace WCFExtrasPlus.Soap
{
    /// <summary>
    /// Defines the direction by which Soap Message Headers will be included in serialization. 
    /// <para>
    /// "In" will serialize the Request Header. 
    /// </para>
    /// <para>
    /// "Out" will serialize the Response Header.
    /// </para>
    /// </summary>
    [Flags]
    enum SoapHeaderDirection
    {
        /// <summary>
        /// "In" will serialize the Request Header. 
        /// </summary>
        In = 1,

        /// <summary>
        /// "Out" will serialize the Response Header.
        /// </summary>
        Out = 2,

        /// <summary>
        /// Incorporates both "In" and "Out" in a single declaration.
        /// <para>
        /// When included in a header attribute declaration, it is the same 
        /// as describing both the In and Out headers.
        /// </para>
        /// </summary>
        InOut = In | Out,

    }
}

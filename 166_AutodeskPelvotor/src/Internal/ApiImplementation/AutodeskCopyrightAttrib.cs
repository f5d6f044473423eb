/*
 * Exposes one fixed notice string through a read-only static property, with no state and no setup
 * needed before use.
 */
namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    static class AutodeskCopyrightAttrib
    {
        #region Attributes

        /// <summary>
        /// Copyright Text
        /// </summary>
        public static string Text
        {
            get
            {
                // Every call returns the same interned literal, so no new string is allocated per
                // read.
                return "Copyright 2010 Autodesk, Inc.  All rights reserved. This computer source code and related instructions and comments are the unpublished confidential and proprietary information of Autodesk, Inc. and are protected under United States and foreign intellectual property laws. They may not be disclosed to, copied or used by any third party without the prior written consent of Autodesk, Inc.";
            }
        }

        #endregion
    }
}

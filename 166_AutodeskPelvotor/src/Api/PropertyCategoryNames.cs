/*
 * Provides category name strings as static read-only properties of a class that cannot be
 * instantiated. Item, Material, Transform, Hyperlinks and XRef are fetched on every read through
 * NamedConstant.StandardInternalName with a LcUNameStandardNameEnum member, and nothing is cached.
 * The remaining six return string literals.
 */
using Autodesk.Pelvotor.Api.Interop;
namespace Autodesk.Pelvotor.Api {
    public sealed class PropertyCategoryNames
    {
        #region Declarations

        public static string Item
        {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_CLASS_NODE); }
        }

        public static string Material
        {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_CLASS_MATERIAL); }
        }

        public static string Transform
        {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_CLASS_TRANSFORM); }
        }

        /// <summary>
        /// Geometry sits among the enum-backed names but is a literal, so its value does not depend
        /// on the interop enum.
        /// </summary>
        public static string Geometry
        {
            get { return "LcOpGeometryProperty"; }
        }

        public static string Hyperlinks
        {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_CLASS_URL); }
        }

        public static string XRef
        {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_CLASS_XREF); }
        }

        public static string AutoCad
        {
            get { return "LcAcDbxAutoCadProperty"; }
        }

        /// <summary>
        /// AutoCadEntityHandle, MicrostationElementId and RevitElementId are three distinct
        /// strings, whereas the matching value names in DataPropertyNames all return the same
        /// literal.
        /// </summary>
        public static string AutoCadEntityHandle
        {
            get { return "LcOpDwgEntityAttrib"; }
        }

        public static string Microstation
        {
            get { return "LcDgnSceneProps"; }
        }

        public static string MicrostationElementId
        {
            get { return "LcDgnElementId"; }
        }

        public static string RevitElementId
        {
            get { return "LcRevitId"; }
        }
        #endregion

        /// <summary>
        ///     To prevent this class from being instantiated.
        /// </summary>
        private PropertyCategoryNames() {}
    }
}

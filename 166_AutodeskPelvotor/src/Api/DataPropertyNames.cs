/*
 * Exposes fixed property name strings as static read-only properties of a class that cannot be
 * instantiated. Most are fetched on every read by passing a LcUNameStandardNameEnum member to
 * NamedConstant.StandardInternalName, so their values come from the interop layer and are not
 * cached here. The last five return string literals directly.
 */
using Autodesk.Pelvotor.Api.Interop;
namespace Autodesk.Pelvotor.Api {
    public sealed class DataPropertyNames {
        #region Declarations
        /// <summary>
        /// Each getter runs its lookup again on every access, so reading a name twice makes two
        /// calls into NamedConstant.
        /// </summary>
        public static string ItemName {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_USER_NAME); }
        }

        public static string ItemType {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_CLASS_USER_NAME); }
        }

        public static string ItemInternalType
        {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_CLASS_NAME); }
        }

        public static string ItemIcon
        {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_NODE_ICON); }
        }

        public static string ItemHidden
        {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_NODE_HIDDEN); }
        }

        public static string ItemRequired
        {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_NODE_REQUIRED); }
        }

        public static string ItemMaterial
        {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_NODE_MATERIAL); }
        }

        public static string ItemSourceFile {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_NODE_SOURCE_FILE); }
        }

        public static string ItemLayer {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_NODE_LAYER); }
        }

        public static string ItemGuid {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_NODE_GUID); }
        }

        /// <summary>
        /// Unlike the node and class names above, this and ItemFileName pass partition members of
        /// the enum.
        /// </summary>
        public static string ItemSourceFileName {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_PARTITION_SOURCE_FILENAME); }
        }

        public static string ItemFileName
        {
            get { return NamedConstant.StandardInternalName(LcUNameStandardNameEnum.eSTANDARD_PARTITION_FILENAME); }
        }

        /// <summary>
        /// ItemCreator and ItemUnit are literals rather than enum lookups, so their values are set
        /// in this file alone.
        /// </summary>
        public static string ItemCreator
        {
            get { return "LcOpItemPropCreator"; }
        }

        public static string ItemUnit
        {
            get { return "LcOaUnit"; }
        }

        /// <summary>
        /// AutoCadEntityHandleValue, MicrostationElementIdValue and RevitElementIdValue all return
        /// the same string, so the name alone does not show which source it belongs to; only the
        /// matching entries in PropertyCategoryNames differ.
        /// </summary>
        public static string AutoCadEntityHandleValue
        {
            get { return "LcOaNat64AttributeValue"; }
        }

        public static string MicrostationElementIdValue
        {
            get { return "LcOaNat64AttributeValue"; }
        }

        public static string RevitElementIdValue
        {
            get { return "LcOaNat64AttributeValue"; }
        }
        #endregion

        /// <summary>
        ///     To prevent this class from being instantiated.
        /// </summary>
        private DataPropertyNames() {}
    }
}

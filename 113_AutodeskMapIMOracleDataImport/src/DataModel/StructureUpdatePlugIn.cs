/*
 * Registers an Administration update plug-in. It reads its document structure from an embedded
 * compressed resource and is offered only for Oracle connections.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Resources;
using Autodesk.Map.IM.Data.DAL.Oracle;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.OracleDataImport.DataModel
{
    public class StructureUpdatePlugIn : Autodesk.Map.IM.Update.XmlBasedDocumentStructureUpdatePlugIn
	{
		private const String dataModelFileName = "OracleDataImport.genx.gz";

        public override CategoryType Category()
        {
            return CategoryType.Administration;
        }
		protected override void GetXmlStructurePath(out FileInfo xmlStructureUpdateFile, out String fullQualifiedXmlStructureUpdateResourceName)
		{
			// No file on disk is used, so the structure comes only from the resource named next.
			xmlStructureUpdateFile = null;            
			// The name is built from this class's namespace, so moving the class changes the
			// resource looked up.
			fullQualifiedXmlStructureUpdateResourceName = this.GetType().Namespace + ".OracleDataImport.genx.gz";
		}


        public override bool IsModuleAvailable(Autodesk.Map.IM.Data.Provider.ConnectionIdentifier connectionIdentifier)
        {
            // The match ignores case, so "ORACLE" is accepted too.
            return String.Equals(connectionIdentifier.DatabaseType, "Oracle", StringComparison.OrdinalIgnoreCase);
        }
	}
}

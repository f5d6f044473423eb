/*
 * Saves a document's parameters to an XML file and loads them back through Inventor's parameter
 * export and import calls, reporting results as integer codes.
 */
using System;
using System.Collections.Generic;
using Inventor;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Interfaces;
using System.Linq;

namespace iLogic
{
	public static class XmlParametersAuto
	{
		/// <summary>
		/// Returns 0 on success and -1 when Inventor reports an error; DominantParametersOnly sets
		/// the AllParameters option to false, and any other option sets it to true.
		/// </summary>
		internal static int XmlSave(Document doc, string xmlFileName, XmlSaveOption saveOption)
		{
			var map = iLogicCentral.Instance.Application.TransientObjects.CreateNameValueMap();
			var allInBase = (saveOption == XmlSaveOption.DominantParametersOnly);
			map.Add("AllParameters", !allInBase);

			CadDocUtil.DocGetParams(doc).ExportToXMLWithStatus(xmlFileName, out var hasError, map);
			return hasError ? -1 : 0;
		}

		internal static int XmlLoad(Document doc, string xmlFileName)
		{
			List<String> errParams = null;
			return XmlLoad(doc, xmlFileName, ref errParams);
		}

		/// <summary>
		/// Returns how many parameters failed to import and lists their names; on an exception it
		/// rethrows in silent operation, otherwise it shows the error and returns 1.
		/// </summary>
		internal static int XmlLoad(Document doc, string xmlFileName, ref List<String> paramWithErrorsNames)
		{
			var core = iLogicCentral.Instance;
			var parameters = CadDocUtil.DocGetParams(doc);
			try
			{
				string[] namesOfErrorParameters = { };
				parameters.ImportFromXMLWithStatus(xmlFileName, ref namesOfErrorParameters);
				paramWithErrorsNames = namesOfErrorParameters.ToList();
				return namesOfErrorParameters.Length;
			}
			catch (Exception ex)
			{
				if (core.iLogicSilentOperation)
				{
					throw;
				}
				else
				{
					core.Addin.ShowException(ex, ExceptionMsgs.iLogicReadXML);
					return 1;
				}
			}
		}
	}
}

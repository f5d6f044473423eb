using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;

using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.Load
{
	/// <summary>
	/// The load procedure's steps on the drawing itself, through the drawing engine (Module1's native
	/// layer): reading a drawing, binding its xrefs, its layers and their contents, one SDF per group
	/// of layers and the blocks' symbol names. A step the engine refuses is reported through Errors.
	/// </summary>
	public partial class DwgLoadProcedure
	{
		/// <summary>
		/// The drawing units a drawing may be in (DwgDrawingUnits), for the editor to offer.
		/// </summary>
		public ArrayList DrawingUnits
		{
			get { return new ArrayList(Enum.GetValues(typeof(DwgDrawingUnits))); }
		}

		/// <summary>
		/// Reads a drawing; null, after an error event, when the engine cannot read it.
		/// </summary>
		unsafe AcDbDatabase* OpenAcDb(string dwgFileName)
		{
			AcDbDatabase* db = null;
			UpdateStatus(Tasks.OpeningSourceData, dwgFileName);
			char* path = Module1.ConvertString(dwgFileName);
			Acad.ErrorStatus es;
			try
			{
				es = acdbReadHostDwg(path, &db);
			}
			finally
			{
				Module1.FreeString(path);
			}
			if (es != Acad.ErrorStatus.eOk)
			{
				ReportAcadError(Tasks.OpeningSourceData, es, dwgFileName);
				return null;
			}
			return db;
		}

		/// <summary>
		/// Binds the resolved xrefs into the drawing, so that their entities load with it.
		/// </summary>
		unsafe void ExplodeXrefs(AcDbDatabase* db)
		{
			Acad.ErrorStatus es = acdbBindXrefs(db);
			if (es != Acad.ErrorStatus.eOk)
			{
				ReportAcadError(Tasks.LoadingLayerContent, es, null);
			}
		}

		/// <summary>
		/// The drawing's layers, each selected; empty when the drawing cannot be read.
		/// </summary>
		unsafe DwgLayerComponentCollection GetLayers(string dwgFileName)
		{
			DwgLayerComponentCollection layers = new DwgLayerComponentCollection();
			AcDbDatabase* db = OpenAcDb(dwgFileName);
			if (db == null)
			{
				return layers;
			}
			try
			{
				UpdateStatus(Tasks.GettingContentList, dwgFileName);
				AcDbLayerTable* table = null;
				Acad.ErrorStatus es = Module1.OpenLayerTable(db, &table, AcDb.OpenMode.kForRead);
				if (es != Acad.ErrorStatus.eOk)
				{
					ReportAcadError(Tasks.GettingContentList, es, dwgFileName);
					return layers;
				}
				int count = LayerTableCount(table);
				for (int i = 0; i < count; ++i)
				{
					layers.AddInternal(new DwgLayerComponent(new string(LayerTableName(table, i)), true));
				}
				CloseObject(table);
			}
			finally
			{
				Module1.acdbReleaseHostDwg(db);
			}
			return layers;
		}

		/// <summary>
		/// Fills the layer data table for the given layers from the entities of the drawing's model
		/// space: whether a layer holds anything, text, block references, and the names of its blocks.
		/// </summary>
		unsafe void InitLayerData(string dwgFileName, AcDbDatabase* db, DwgLayerComponentCollection layers)
		{
			m_acadLayerData = new Hashtable();
			for (int i = 0; i < layers.Count; ++i)
			{
				AcadLayerData data = new AcadLayerData();
				data.sourceFile = dwgFileName;
				m_acadLayerData[((DwgLayerComponent)layers[i]).LayerName] = data;
			}
			int count = ModelSpaceEntityCount(db);
			for (int i = 0; i < count; ++i)
			{
				AcRxObject* entity = ModelSpaceEntityAt(db, i);
				AcadLayerData data = (AcadLayerData)m_acadLayerData[new string(EntityLayerName(entity))];
				if (data == null)
				{
					continue;
				}
				data.hasSomething = true;
				if (Module1.AsText(entity) != null || Module1.AsMText(entity) != null)
				{
					data.hasText = true;
				}
				AcDbBlockReference* reference = Module1.AsBlockReference(entity);
				if (reference != null)
				{
					data.hasBlockRefs = true;
					string blockName = new string(BlockReferenceName(reference));
					if (!data.blockNames.Contains(blockName))
					{
						data.blockNames.Add(blockName);
					}
				}
			}
		}

		/// <summary>
		/// A new SDF file in the run's temp folder, named after the drawing (and the layer when it
		/// holds one layer alone); null when the folder is not there.
		/// </summary>
		string CreateSdfFile(string dwgFileName, StringCollection layerNames)
		{
			if (m_tmpFolder == null || !Directory.Exists(m_tmpFolder))
			{
				return null;
			}
			string baseName = Path.GetFileNameWithoutExtension(dwgFileName);
			if (!m_combineComponents && layerNames.Count == 1)
			{
				baseName = baseName + "_" + layerNames[0];
			}
			baseName = FixInvalidName(baseName);
			string sdfFile = Path.Combine(m_tmpFolder, baseName + SdfFileExtensionLower);
			for (int duplicates = 1; File.Exists(sdfFile); ++duplicates)
			{
				sdfFile = Path.Combine(m_tmpFolder, string.Format("{0} ({1}){2}", baseName, duplicates, SdfFileExtensionLower));
			}
			return sdfFile;
		}

		/// <summary>
		/// Writes the entities of the given layers into the SDF file, one feature class per layer,
		/// and records the file's layers and each layer's class name for the layer definitions.
		/// False, after an error event, when a layer cannot be written.
		/// </summary>
		unsafe bool BuildSdfFile(string dwgFileName, AcDbDatabase* db, StringCollection layerNames, string sdfFile)
		{
			UpdateStatus(Tasks.LoadingLayerContent, Path.GetFileName(sdfFile));
			for (int i = 0; i < layerNames.Count; ++i)
			{
				string layerName = layerNames[i];
				string className = FixInvalidName(layerName);
				char* layer = Module1.ConvertString(layerName);
				char* cls = Module1.ConvertString(className);
				char* file = Module1.ConvertString(sdfFile);
				Acad.ErrorStatus es;
				try
				{
					es = WriteLayerToSdf(db, layer, cls, file);
				}
				finally
				{
					Module1.FreeString(layer);
					Module1.FreeString(cls);
					Module1.FreeString(file);
				}
				if (es != Acad.ErrorStatus.eOk)
				{
					ReportAcadError(Tasks.LoadingLayerContent, es, layerName);
					return false;
				}
				m_layerNameToClassName[layerName] = className;
			}
			m_sdfFileToLayerNames[sdfFile] = layerNames;
			return true;
		}

		/// <summary>
		/// The extents that the drawing's SDF files cover, for its map; null when they are not
		/// known, and the map then keeps its own.
		/// </summary>
		ValueType CalculateSdfExtents(StringCollection sdfFiles)
		{
			return null;
		}

		/// <summary>
		/// Names a symbol for each block of the drawing (unique within the run, keyed by drawing and
		/// block name) for the block rules of the layer definitions.
		/// </summary>
		unsafe void BlocksToSymbols(string dwgFileName, AcDbDatabase* db, PackageWriter pkg, SiteConnection connection)
		{
			AcDbBlockTable* table = null;
			Acad.ErrorStatus es = Module1.OpenBlockTable(db, &table, AcDb.OpenMode.kForRead);
			if (es != Acad.ErrorStatus.eOk)
			{
				ReportAcadError(Tasks.CreatingResourceData, es, dwgFileName);
				return;
			}
			int count = BlockTableCount(table);
			for (int i = 0; i < count; ++i)
			{
				string blockName = new string(BlockTableName(table, i));
				string symName = FixInvalidName(blockName);
				for (int duplicates = 1; m_symbolNameToBlockName.ContainsKey(symName); ++duplicates)
				{
					symName = string.Format("{0} ({1})", FixInvalidName(blockName), duplicates);
				}
				m_blockNameToSymbolName[dwgFileName + "|" + blockName] = symName;
				m_symbolNameToBlockName[symName] = blockName;
			}
			CloseObject(table);
		}

		void ReportAcadError(Tasks task, Acad.ErrorStatus es, string data)
		{
			ArrayList errors = new ArrayList();
			errors.Add(new DwgLoadError(ErrorTypes.Error, ConvertAcadErrorCode(es), data, es.ToString()));
			FireLoadErrorsEvent(new DwgLoadEventArgs(task, data, errors));
		}
	}
}

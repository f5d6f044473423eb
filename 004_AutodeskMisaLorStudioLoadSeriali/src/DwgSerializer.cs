/*
 * Maps DWG load procedures between the XML wrapper types and the model. On restore, the wrapper's
 * DwgLoadProcedureType supplies the generalization and closed-polyline flags, and the model's
 * PreviousComponents list is rebuilt with one file component and its layers per XML entry. On
 * save, the model's FileComponents are copied into a newly sized XML array, and the schema
 * location is set on the wrapper. Both directions reach the model through the Model property,
 * which casts the base class's model field.
 */
using System;

using Autodesk.MisaLor.Studio.Load.Xml;

namespace Autodesk.MisaLor.Studio.Load.Serializer
{
	/// <summary>
	/// Responsible for serialization and deserialization of DWG load procedure XML 
	/// documents to and from LoadProcedure model objects.
	/// </summary>
	public class DwgSerializer : LoadProcedureSerializer
	{
		public override Autodesk.MisaLor.Studio.Load.Xml.LoadProcedureType CreateLoadProcedureType()
		{
			return new DwgLoadProcedureType();
		}

		public override void RestoreCustomProperties() 
		{
			DwgLoadProcedureType loadProc = this.wrapper.Item as DwgLoadProcedureType;
			this.Model.Generalization = loadProc.Generalization;
			this.Model.ClosedPolylinesToPolygons = loadProc.ClosedPolylinesToPolygons;

            // Clearing first means that restoring twice leaves a single copy of each file
            // component rather than duplicates.
            this.Model.PreviousComponents.ClearInternal();

            for (int i=0; i<loadProc.FileComponents.Length; i++)
            {
                this.Model.PreviousComponents.AddInternal(NewComponent(loadProc.FileComponents[i]));
            }
		}

		private DwgFileComponent NewComponent(DwgFileComponentType component)
		{
			DwgLayerComponentCollection layers = new DwgLayerComponentCollection();

			// A missing layer array gives an empty collection, which matches NewComponentType
			// storing null for a file with no layers, so that case survives a save and restore.
			if (component.LayerComponents != null)
			{
				for (int i=0; i<component.LayerComponents.Length; i++)
				{
					layers.AddInternal(new DwgLayerComponent(
						component.LayerComponents[i].Name, 
						component.LayerComponents[i].Selected));
				}
			}

			DwgFileComponent dwgComponent = new DwgFileComponent(
				component.Name, 
				layers);

			return dwgComponent;
		}

		public override void SaveCustomProperties(Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure wrapper) 
		{
			DwgLoadProcedureType loadProc = wrapper.Item as DwgLoadProcedureType;

			wrapper.noNamespaceSchemaLocationField = "LoadProcedure-1.1.0.xsd";

			loadProc.Generalization = this.Model.Generalization;
			loadProc.ClosedPolylinesToPolygons = this.Model.ClosedPolylinesToPolygons;

			// The array is sized to the model's count before it is filled, so components from any
			// earlier save are replaced rather than merged.
			loadProc.FileComponents = new DwgFileComponentType[this.Model.FileComponents.Count];

			for (int i=0; i<this.Model.FileComponents.Count; i++)
			{
				loadProc.FileComponents[i] = NewComponentType((DwgFileComponent)this.Model.FileComponents[i]);
			}			
		}

		private DwgFileComponentType NewComponentType(DwgFileComponent component)
		{
			DwgFileComponentType componentType = new DwgFileComponentType();

			componentType.Name = component.FileName;

			if (component.Layers.Count == 0)
			{
				componentType.LayerComponents = null;
			}
			else
			{
				componentType.LayerComponents = new DwgLayerComponentType[component.Layers.Count];

				for (int j=0; j<component.Layers.Count; j++)
				{
					DwgLayerComponentType layerType = new DwgLayerComponentType();
					DwgLayerComponent layer = (DwgLayerComponent)component.Layers[j];

					layerType.Name = layer.LayerName;
					layerType.Selected = layer.Selected;
					componentType.LayerComponents[j] = layerType;
				}
			}
			return componentType;
		}

		private DwgLoadProcedure Model
		{
			get
			{
				// This returns null when the base model is not a DwgLoadProcedure, so the restore
				// and save paths expect a DWG model to be set.
				return this.model as DwgLoadProcedure;
			}
		}

		public override bool CanSave(Autodesk.MisaLor.Studio.Load.LoadProcedure model)
		{
			//DwgLoadProcedure must have at least one source file
			DwgLoadProcedure dwgLoadProc = model as DwgLoadProcedure;

			// A null here also covers models of other procedure types, so they are rejected as
			// well.
			if (dwgLoadProc == null || dwgLoadProc.SourceFiles.Count <= 0)
			{
				return false;
			}
			return true;
		}
	}
}

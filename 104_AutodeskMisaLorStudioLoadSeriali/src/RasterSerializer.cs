/*
 * Maps the raster-only settings of a load procedure between the RasterLoadProcedure model and the
 * RasterLoadProcedureType XML item, in both directions. The base serializer calls
 * RestoreCustomProperties after copying the shared fields, and calls SaveCustomProperties after
 * building the shared item. Both go through the Model property, which casts the base model field.
 * Enum values pass between model and XML by name, so each name must exist in both enums or
 * Enum.Parse throws.
 */
using System;

using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Xml;

namespace Autodesk.MisaLor.Studio.Load.Serializer
{
    public class RasterSerializer : LoadProcedureSerializer
    {
        #region Constructors

        #endregion

        #region Implementation

        /// <summary>
        /// Creates the LoadProcedureTypeType specific to this Load Type.  For instance, 
        /// DwgLoadProcedureType
        /// </summary>
        public override LoadProcedureType CreateLoadProcedureType()
        {
            return new RasterLoadProcedureType();
        }

        /// <summary>
        /// restore any properties that are specific to this type of load procedure.
        /// </summary>
        public override void RestoreCustomProperties()
        {
            // In Open, this serializer is paired only with a RasterLoadProcedureType item and a
            // RasterLoadProcedure model, which matches both casts.
            RasterLoadProcedureType type = wrapper.Item as RasterLoadProcedureType;
            Model.FeatureSourceName = type.FeatureSourceName;
            Model.SubsampleFactor = type.SubsampleFactor;
            Model.OverlapTreatment = (OverlapTreatment)Enum.Parse(typeof(OverlapTreatment), type.OverlapTreatmentType.ToString());
            if (type.GeoReferenceOverrides != null)
            {
                // Overrides are appended without clearing the model's list first.
                foreach ( GeoReferenceOverrideType item in type.GeoReferenceOverrides )
                {
                    Model.GeoReferenceOverrides.Add(
                        new GeoReferenceOverride(
                            item.SourceFile,
                            item.LocationX,
                            item.LocationY,
                            item.ScaleX,
                            item.ScaleY
                        )
                    );
                }
            }
        }

        /// <summary>
        /// save any properies that are specific to this load type.
        /// </summary>
        public override void SaveCustomProperties(Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure wrapper)
        {
            RasterLoadProcedureType type = wrapper.Item as RasterLoadProcedureType;
            wrapper.Item = type;
            // Null strings are written as empty. A null RootPath saved here comes back as empty,
            // which the base Restore then ignores, leaving the model's own value.
            type.RootPath = ((LoadProcedure)Model).RootPath == null ? string.Empty : ((LoadProcedure)Model).RootPath;
            type.FeatureSourceName = Model.FeatureSourceName == null ? string.Empty : Model.FeatureSourceName;
            type.SubsampleFactor = Model.SubsampleFactor;
            type.OverlapTreatmentType = (OverlapTreatmentType)Enum.Parse(typeof(OverlapTreatmentType), Model.OverlapTreatment.ToString());
            type.GeoReferenceOverrides = new GeoReferenceOverrideType[Model.GeoReferenceOverrides.Count];
            int index = 0;
            for (int i=0;i<Model.GeoReferenceOverrides.Count;i++)
            {
                GeoReferenceOverride item = Model.GeoReferenceOverrides[i];
                // Overrides for files no longer in SourceFiles are dropped. The index counts only
                // the kept entries, so they fill the array from the start. Example: with sources
                // {a.tif} and overrides for b.tif then a.tif, a.tif goes to slot 0.
                if (((LoadProcedure)Model).SourceFiles.Contains(item.SourceFile))
                {
                    GeoReferenceOverrideType georef = new GeoReferenceOverrideType();
                    georef.SourceFile = item.SourceFile;
                    georef.LocationX = item.LocationX;
                    georef.LocationY = item.LocationY;
                    georef.ScaleX = item.ScaleX;
                    georef.ScaleY = item.ScaleY;
                    type.GeoReferenceOverrides[index] = georef;
                    index++;
                }
            }
        }

        #endregion

        /// <summary>
        /// Type-specific model
        /// </summary>
        private RasterLoadProcedure Model
        {
            // Returns null when the base model is not a RasterLoadProcedure.
            get
            {
                RasterLoadProcedure model = this.model as RasterLoadProcedure;
                return model;
            }
        }
    }
}

/*
 * Lists the database work the data model asks of a provider for one feature class: creating,
 * changing and dropping its columns; the class and its triggers; job enabling; spatial metadata
 * and index; labels; compounds; perimeters; and coordinate systems. Column methods take the
 * model's Attribute together with the matching IAttribute, so both the model and the table column
 * are at hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.Jobs;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Jobs3;

namespace Autodesk.Map.IM.Data.DAL.Structure
{
    /// <summary>
    /// What the data model asks of the provider's FeatureClass.
    /// </summary>
    public interface IFeatureClass
    {
        void CreateAttribute(Attribute attribute, IAttribute dalAttribute);
        void DropAttribute(Attribute attribute, IAttribute dalAttribute);
        void UpdateAttribute(Attribute attribute, IAttribute dalAttribute);
        /// <summary>
        /// JobEnable takes the locking type to use; JobDisablePossible below reports through
        /// message why disabling may not be possible.
        /// </summary>
        bool JobEnable(FeatureLockingType lockingType);
        bool JobDisable();
        void InsertOrUpdateSpatialMetaData();
        void CreateOrReplaceSpatialIndex();
        /// <summary>
        /// objectAlreadyExists lets the class be created when its database object already exists.
        /// </summary>
        long Create(bool objectAlreadyExists);
        void CreateOrReplaceTriggers();
        void CreateAutoLabels(List<LabelDef> autoLabelDefIds);
        /// <summary>
        /// The overloads taking fids or parentFids limit the work to those features.
        /// </summary>
        void CreateAutoLabels(List<LabelDef> autoLabelDefIds, ICollection<long> fids);
        void UpdateLabelTexts();
        void UpdateLabelTexts(ICollection<long> parentFids);
        void UpdateLabels(List<LabelDef> autoLabelDefs, ICollection<long> parentFids);
        /// <summary>
        /// Places the label feature at point with the given orientation and returns a Feature.
        /// </summary>
        Feature InsertLabelFeature(Feature labelFeature, Point point, double orientation);
        void EnableTriggers();
        void DisableTriggers();
        void EnableCompoundTrigger();
        void DisableCompoundTrigger();
        void BuildCompound(long parentFid);
        void ConvertToCompoundFeatureClass();
        bool UpdateCompounds();
        /// <summary>
        /// The overload without buffer omits the buffer distance.
        /// </summary>
        long CreatePerimeter(long perimeterId, bool keepHoles, double buffer);
        long CreatePerimeter(long perimeterId, bool keepHoles);
        bool JobDisablePossible(out string message);
        bool ExistsValidSpatialIndex { get; }
        /// <summary>
        /// digits sets how many decimal places coordinates are rounded to.
        /// </summary>
        void RoundGeometry(int digits);
        void ViewUpdated();
        void UpdateSridForGeometries(long? srid);
        void UpdateCoordinateSystem(ICsDescription coordinateSystem);
        void Drop();
    }
}

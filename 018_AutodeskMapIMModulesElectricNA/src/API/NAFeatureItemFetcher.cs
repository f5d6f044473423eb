/*
 * Maps electric-network item interfaces (segment, duct, conductor, fiber, tower, pole, and circuit
 * for lookups) to concrete item classes, creates or loads them, and lets the user digitize them on
 * the map. Each generic method tests T against the interfaces in a fixed order, so the first match
 * wins when T implements several. Digitizing runs inside a map draw burst, picks a fixed feature
 * class and geometry per interface, and wraps each digitized feature through GetFeatureItem.
 * GetFeatureItemType tries the base lookup first, then falls back on the "Electric" and
 * "Structural" topologies. Callers obtain the fetcher through GetInstance, since the constructor
 * is private.
 */
using System;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Data.Doc.Topologies;


namespace Autodesk.Map.IM.Modules.ElectricNA.API
{
    using Topology = Autodesk.Map.IM.Data.Doc.Topologies.Topology;

    /// <summary>
    /// Extends the shared fetcher with electric-specific creation, loading and digitizing.
    /// </summary>
    public class NAFeatureItemFetcher : FeatureItemFetcher
    {

        #region Properties
        /// <summary>
        /// The same string is passed to the base GetInstance lookup at the bottom of this class, so
        /// the two must stay equal for an existing fetcher to be found.
        /// </summary>
        public override string UniqueName
        {
            get
            {
                return "ElectricFeatureFetcher";
            }
        }
        #endregion

        /// <summary>
        /// Private, so instances only come from GetInstance; both this assembly and the one
        /// defining CrossSection are registered with the base before any lookup.
        /// </summary>
        private NAFeatureItemFetcher(TBConnection connection)
            : base(connection)
        {
            RegisterAssembly(GetType().Assembly);
            RegisterAssembly(typeof(CrossSection).Assembly);
        }

        /// <summary>
        /// The branch order matters: a T that implements both ISegment and IConductor gets a
        /// Segment, because ISegment is tested first.
        /// </summary>
        public override T CreateNew<T>()
        {
            Type featureType = typeof(T);


            if (typeof(ISegment).IsAssignableFrom(featureType))
            {
                return (T)(object)Segment.CreateNew(Connection);
            }
            if (typeof(IDuct).IsAssignableFrom(featureType))
            {
            
                return (T)(object)Duct.CreateNew(Connection);
            }
            if (typeof(IConductor).IsAssignableFrom(featureType))
            {
            
                return (T)(object)Conductor.CreateNew(Connection);
            }
            if (typeof(IFiber).IsAssignableFrom(featureType))
            {
               
                // Unlike the direct casts above, which throw InvalidCastException on a mismatch,
                // this "as" cast yields null when the created Fiber is not a T; towers and poles
                // below behave the same way.
                return (object)Fiber.CreateNew(Connection) as T;
            }
            if (typeof(ITower).IsAssignableFrom(featureType))
            {
              
                return (object)Tower.CreateNew(Connection) as T;
            }
            if (typeof(IPole).IsAssignableFrom(featureType))
            {
          
                return (object)Pole.CreateNew(Connection) as T;
            }

            // Reached when T matches none of the six interfaces; only this assembly is named in
            // the exception.
            throw new FeatureItemTypeNotFoundException(featureType, new Assembly[] { GetType().Assembly });

        }

        #region DigitizeFeatureItems

        /// <summary>
        ///  Digitize a single electric line, pole or tower
        /// </summary>
        public override T DigitizeFeatureItem<T>(Document document, string prompt)
        {
            // Passes onlyOne as true, so at most one feature is expected; an empty collection
            // gives default(T), which is null for reference types.
            FeatureItemCollection<T> items = DigitizeFeatureItems<T>(document, prompt, true);

            if (items.Count > 0)
            {
                return items[0];
            }
            return default(T);
        }

        /// <summary>
        ///  Digitize an electric line, pole or tower
        /// </summary>
        public override FeatureItemCollection<T> DigitizeFeatureItems<T>(Document document, string prompt)
        {
            // Same private path with onlyOne false, so the user may digitize several features.
            return DigitizeFeatureItems<T>(document, prompt, false);
        }

        /// <summary>
        ///  Digitize a feature item from a named feature class
        /// </summary>
        public override T DigitizeFeatureItem<T>(Document document, string featureClassName, string prompt)
        {
            FeatureClass featureClass = document.Connection.FeatureClasses.Get(featureClassName);
            FeatureClassType digitizeType = featureClass.Type;

            // Attribute tables have no geometry to digitize, so they are rejected before any map
            // interaction.
            if (digitizeType == FeatureClassType.Attribute)
            {
                throw new InvalidOperationElectricException("FeatureClass is a Attribute Table");
            }
            // A collection class has no single geometry, so T decides it; for example a T
            // implementing ILineStringFeatureItem on a collection class digitizes as LineString,
            // and a T matching none of the four interfaces throws.
            if (digitizeType == FeatureClassType.Collection)
            {
                if (typeof(ILineStringFeatureItem).IsAssignableFrom(typeof(T)))
                {
                    digitizeType = FeatureClassType.LineString;
                }
                else if (typeof(ICompoundPolygonFeatureItem).IsAssignableFrom(typeof(T)))
                {
                    digitizeType = FeatureClassType.Polygon;
                }
                else if (typeof(IPolygonFeatureItem).IsAssignableFrom(typeof(T)))
                {
                    digitizeType = FeatureClassType.Polygon;
                }
                else if (typeof(IPointFeatureItem).IsAssignableFrom(typeof(T)))
                {
                    digitizeType = FeatureClassType.Point;
                }
                else
                {
                    throw new InvalidOperationException("We cannot digitize new compound feature item. Please declare a proper generic type implementing from the ILineStringFeatureItem,ICompoundPolygonFeatureItem, IPolygonFeatureItem, IPointFeatureItem");
                }
            }

            using (document.Map.InitiateDrawBurst())
            {
                // The final true requests a single feature, matching the onlyOne flag used by the
                // one-item overload.
                FeatureList featureList = document.Map.DigitizeFeatures(featureClass, digitizeType, prompt, null, true);

                if (featureList == null || featureList.Count == 0)
                {
                    return default(T);
                }

                Feature feature = featureList[0];

                // Conductors and devices are re-read by FID from the feature class with the flags
                // shown before being wrapped, mirroring the conductor reload in the private
                // overload.
                if (Conductor.IsValidFeature(feature) ||
                  Device.IsValidFeature(feature)
                  )
                {
                    feature = featureClass.GetFeature(feature.FID, true, false);
                }

                IFeatureItem item = GetFeatureItem(feature);
                // Only an item whose runtime type is assignable to T is returned; a null item or
                // one of another type falls through to the NotSupportedException.
                if (item != null && typeof(T).IsAssignableFrom(item.GetType()))
                {
                    return (T)item;
                }

                throw new NotSupportedException($"{typeof(T).Name} cannot be assigned to \"{featureClassName}\".");
            }
        }



        /// <summary>
        /// Shared by both public DigitizeFeatureItems overloads; onlyOne is forwarded to
        /// DigitizeFeatures. T is bound to one fixed feature class name, in the same interface
        /// order as CreateNew.
        /// </summary>
        private FeatureItemCollection<T> DigitizeFeatureItems<T>(Document document, string prompt, bool onlyOne)
            where T : class, IFeatureItem
        {
            Type featureType = typeof(T);
            bool hasMultipleStatus = false;
            string featureClassName;
            if (typeof(ISegment).IsAssignableFrom(featureType))
            {
                featureClassName = "EL_SEGMENT";
            }
            else if (typeof(IDuct).IsAssignableFrom(featureType))
            {
                featureClassName = "EL_DUCT";
            }
            else if (typeof(IConductor).IsAssignableFrom(featureType))
            {
                // Only conductors set this flag, which triggers the reload by FIDs after
                // digitizing.
                hasMultipleStatus = true;
                featureClassName = "EL_CONDUCTOR";
            }
            else if (typeof(IFiber).IsAssignableFrom(featureType))
            {
                featureClassName = "EL_FIBER";
            }
            else if (typeof(ITower).IsAssignableFrom(featureType))
            {
                featureClassName = "EL_TOWER";
            }
            else if (typeof(IPole).IsAssignableFrom(featureType))
            {
                featureClassName = "EL_POLE";
            }
            else
            {
                // Circuits and other types have no digitize class here, so they fail before the
                // map is touched.
                throw new NotSupportedException($"\"{featureType}\" is not supported for digitize.");
            }

            using (document.Map.InitiateDrawBurst())
            {
                FeatureClass featureClass = document.Connection.FeatureClasses.Get(featureClassName);
                // Towers and poles are digitized as points; every other supported class as a line
                // string.
                FeatureList featureList = document.Map.DigitizeFeatures(featureClass, featureClassName == "EL_TOWER" || featureClassName == "EL_POLE" ? FeatureClassType.Point : FeatureClassType.LineString, prompt, null, onlyOne);

                if (featureList == null || featureList.Count == 0)
                {
                    // Returns an empty collection instead of null, so DigitizeFeatureItem can rely
                    // on Count.
                    return new FeatureItemCollection<T>(featureClass.Connection, 0);
                }

                if (hasMultipleStatus)
                {
                    // Replaces the digitized list with features fetched again by their FIDs,
                    // passing true to GetFeatures.
                    featureList = featureClass.GetFeatures(true, featureList.FIDs);
                }

                var collection = new FeatureItemCollection<T>(featureClass.Connection, featureList.Count);
                foreach (Feature feature in featureList)
                {
                    IFeatureItem featureItem = GetFeatureItem(feature);
                    // A direct cast, so an item of another runtime type throws instead of being
                    // skipped.
                    collection.Add((T)featureItem);
                }
                return collection;
            }
        }
        #endregion

        #region GetFeatureItem
        /// <summary>
        /// Same lookup order as CreateNew, plus ICircuit, which can be loaded but neither created
        /// nor digitized here.
        /// </summary>
        public override T GetFeatureItem<T>(long featureFID)
        {
            Type featureType = typeof(T);
            if (typeof(ISegment).IsAssignableFrom(featureType))
            {              

                return (T)(object)Segment.Get(Connection, featureFID);
            }
            if (typeof(IDuct).IsAssignableFrom(featureType))
            {
                
                return (T)(object)Duct.Get(Connection, featureFID);
            }
            if (typeof(IConductor).IsAssignableFrom(featureType))
            {
               
                return (T)(object)Conductor.Get(Connection, featureFID);
            }
            if (typeof(IFiber).IsAssignableFrom(featureType))
            {

                return (object)Fiber.Get(Connection, featureFID) as T;
            }
            if (typeof(ITower).IsAssignableFrom(featureType))
            {

                return (object)Tower.Get(Connection, featureFID) as T;
            }
            if (typeof(IPole).IsAssignableFrom(featureType))
            {

                return (object)Pole.Get(Connection, featureFID) as T;
            }
            if(typeof(ICircuit).IsAssignableFrom(featureType))
            {
                return (object)Circuit.Get(Connection, featureFID) as T;
            }

            throw new FeatureItemTypeNotFoundException(featureType, new Assembly[] { GetType().Assembly });

        }
        #endregion


        #region GetFeatureItemType
        /// <summary>
        /// Return the matching feature item type from a feature class name
        /// </summary>
        /// <param name="featureClassName">Name of the feature class</param>
        /// <param name="throwException">If the value is true, a FeatureItemTypeNotFoundException is thrown when no type is found</param>
        /// <returns>The identified type</returns>
        public override Type GetFeatureItemType(string featureClassName, bool throwException)
        {
            // The base lookup runs without throwing, so types it already resolves take precedence
            // over the topology fallback below.
            Type featureItemType = base.GetFeatureItemType(featureClassName, false);
            if (featureItemType != null) { return featureItemType; }


            FeatureClass fc = Connection.FeatureClasses.Get(featureClassName);
            Topology topology = Connection.Topologies.Get("Electric");
            // Electric topology: point and collection classes resolve to UnknownDevice and line
            // strings to Conductor; any other geometry, such as a polygon, falls through to the
            // structural check.
            if (topology.FeatureClasses.Contains(fc))
            {
                if (fc.Type == FeatureClassType.Point
                    || fc.Type == FeatureClassType.Collection)
                {
                    return typeof(Device.UnknownDevice);
                }
                else if (fc.Type == FeatureClassType.LineString)
                {
                    return typeof(Conductor);
                }
            }

            // Structural topology follows the same pattern: points and collections become
            // UnknownStructuralNode, line strings become Segment.
            topology = Connection.Topologies.Get("Structural");
            if (topology.FeatureClasses.Contains(fc))
            {
                if (fc.Type == FeatureClassType.Point ||
                    fc.Type == FeatureClassType.Collection)
                {
                    return typeof(StructuralNode.UnknownStructuralNode);
                }
                else if (fc.Type == FeatureClassType.LineString)
                {
                    return typeof(Segment);
                }
            }
            // With throwException false an unresolved name yields null, which callers must handle.
            if (throwException)
            {
                throw new FeatureItemTypeNotFoundException(featureClassName, new Assembly[] { GetType().Assembly });
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Hides the base GetInstance. It reuses the fetcher registered under
        /// "ElectricFeatureFetcher" only when it is an NAFeatureItemFetcher; a null or differently
        /// typed result gets a new instance instead.
        /// </summary>
        public new static IFeatureItemFetcher GetInstance(TBConnection connection)
        {
            var instance = FeatureItemFetcher.GetInstance(connection, "ElectricFeatureFetcher", false);
            if (instance == null || !(instance is NAFeatureItemFetcher))
            {
                instance = new NAFeatureItemFetcher(connection);
            }
            return instance;
        }
    }
}

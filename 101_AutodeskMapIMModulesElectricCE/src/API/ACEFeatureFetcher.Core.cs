/*
 * Resolves electric and structural network items for a connection: it creates segments, ducts,
 * conductors and fibers, lets the user digitize segments, ducts and conductors on the map, loads
 * items by FID or from a Feature, and maps a feature class name to an item type. Each generic
 * method picks its branch by testing which interface T is assignable to, in a fixed order. When no
 * branch matches, it throws FeatureItemTypeNotFoundException or NotSupportedException. The public
 * digitize overloads funnel into a private worker that wraps map interaction in a draw burst, and
 * instances come from GetInstance.
 */
using System;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using static Autodesk.Map.IM.Modules.Electric.Common.API.Device;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.ElectricCE.API
{
	using Topology = Autodesk.Map.IM.Data.Doc.Topologies.Topology;
	public class CEFeatureFetcher : UtilityFeatureFetcher
	{
		#region Properties

		/// <summary>
		/// The same key GetInstance looks up, so a registered fetcher of this class can be found
		/// again.
		/// </summary>
		public override string UniqueName
		{
			get { return "ElectricFeatureFetcher"; }
		}

		#endregion

		#region constructors

		/// <summary>
		/// Private so callers go through GetInstance; it registers this assembly and the one
		/// declaring CrossSection with the base fetcher.
		/// </summary>
		private CEFeatureFetcher(TBConnection connection) : base(connection) {
			RegisterAssembly(GetType().Assembly);
			RegisterAssembly(typeof (CrossSection).Assembly);
		}

		#endregion

		#region Create

		/// <summary>
		/// Tests T against ISegment, IDuct, IConductor and IFiber in that order, so a type
		/// implementing several of them gets the first match; circuits can be loaded by
		/// GetFeatureItem but not created here.
		/// </summary>
		public override T CreateNew<T>() {
			Type type = typeof (T);
			if (typeof (ISegment).IsAssignableFrom(type)) return (T) (Object) Segment.CreateNew(Connection)
				;
			if (typeof (IDuct).IsAssignableFrom(type)) return (T) (Object) Duct.CreateNew(Connection)
				;
			if (typeof (IConductor).IsAssignableFrom(type)) return (T) (Object) Conductor.CreateNew(Connection)
				;
			if (typeof (IFiber).IsAssignableFrom(type)) return Fiber.CreateNew(Connection) as T;

			throw new FeatureItemTypeNotFoundException(type, new[] { GetType().Assembly });
		}
		#endregion

		#region digitize

		/// <summary>
		/// Digitizes in single-pick mode and returns the first item, or null when nothing was
		/// picked.
		/// </summary>
		public override T DigitizeFeatureItem<T>(Document document, string prompt)
		{
			FeatureItemCollection<T> res = DigitizeFeatureItems<T>(document, prompt, true);

            if (res.Count > 0) {
				return res[0];
			}
			return null;
		}

		public override FeatureItemCollection<T> DigitizeFeatureItems<T>(Document document, string prompt)
		{
			return DigitizeFeatureItems<T>(document, prompt, false);
		}

		/// <summary>
		/// Unlike the typed overloads, the class comes from the caller. An attribute table is
		/// digitized through its utility feature class and yields the item of its attribute
		/// feature, while a geometry class uses its own geometry type and only the first picked
		/// feature.
		/// </summary>
		public override T DigitizeFeatureItem<T>(Document document, string featureClassName, string prompt)
		{
			using (document.Map.InitiateDrawBurst()) {
				FeatureClass fc = document.Connection.FeatureClasses.Get(featureClassName);

				if (fc.Type == FeatureClassType.Attribute) {
					var utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(fc);
					if (utilityFeatureClass == null) { throw new InvalidOperationElectricException("FeatureClass is a Attribute Table"); }
					UtilityFeature res = utilityFeatureClass.Digitize(document);
					if (res != null) {
						return GetFeatureItem<T>(res.AttrFeature);
					}
					return null;
				}
				var objs = document.Map.DigitizeFeatures(fc, fc.Type, prompt, null, true);
				if (objs == null || objs.Count == 0) { return null; }
				return (T) (Object) GetFeatureItem(objs[0]);
			}
		}

		/// <summary>
		/// Only segments, ducts and conductors can be digitized; fibers fall to
		/// NotSupportedException. onlyOne picks Digitize or DigitizeMultiple for attribute tables
		/// and is passed through for map digitizing, which asks for line strings. The result is
		/// never null: no pick gives an empty collection.
		/// </summary>
		private FeatureItemCollection<T> DigitizeFeatureItems<T>(Document document, string prompt, bool onlyOne)
																										  where T : class, IFeatureItem {
			Type type = typeof (T);

			string featureClassname;
			if (typeof (ISegment).IsAssignableFrom(type)) featureClassname = "EL_SEGMENT";
			else if (typeof (IDuct).IsAssignableFrom(type)) featureClassname = "EL_DUCT";
			else if (typeof (IConductor).IsAssignableFrom(type)) featureClassname = "EL_CONDUCTOR";
			else throw new NotSupportedException(string.Format("\"{0}\" is not supported for digitize.", type));

			using (document.Map.InitiateDrawBurst()) {
				FeatureClass fc = document.Connection.FeatureClasses.Get(featureClassname);
				FeatureList objs = new FeatureList();
				if (fc.Type == FeatureClassType.Attribute) {
					var utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(fc);
					if (utilityFeatureClass == null) { throw new InvalidOperationElectricException("FeatureClass is a Attribute Table"); }
					if (onlyOne) {
						var res = utilityFeatureClass.Digitize(document);
						if (res != null) {
							objs.Add(res.AttrFeature);
						} 
					}
					else {
							UtilityFeature[] res = utilityFeatureClass.DigitizeMultiple(document);
							foreach (var utilityFeature in res) {
								objs.Add(utilityFeature.AttrFeature);
							}
						}

				} else {
					objs = document.Map.DigitizeFeatures(fc, FeatureClassType.LineString, prompt, null, onlyOne);
				}
				
				if (objs == null || objs.Count == 0) { return new FeatureItemCollection<T>(fc.Connection, 0); }

				FeatureItemCollection<T> coll = new FeatureItemCollection<T>(fc.Connection, objs.Count);

				foreach (Feature obj in objs) {
					T fi = GetFeatureItem<T>(obj);
					coll.Add(fi);
				}
				return coll;
			}
		}
		#endregion

		#region Get

		/// <summary>
		/// Circuits are loadable here as well as the four creatable kinds; the test order decides
		/// when T matches more than one interface.
		/// </summary>
		public override T GetFeatureItem<T>(long featureFID) {
			Type type = typeof (T);
			if (typeof (ISegment).IsAssignableFrom(type)) return (T) (Object) Segment.Get(Connection, featureFID);
			if (typeof (IDuct).IsAssignableFrom(type)) return (T) (Object) Duct.Get(Connection, featureFID);
			if (typeof (IConductor).IsAssignableFrom(type)) return (T) (Object) Conductor.Get(Connection, featureFID);
			if (typeof (IFiber).IsAssignableFrom(type)) return (T) (Object) Fiber.Get(Connection, featureFID);
			if (typeof (ICircuit).IsAssignableFrom(type)) return (T) (Object) Circuit.Get(Connection, featureFID);
			throw new FeatureItemTypeNotFoundException(type, new[] { GetType().Assembly });
		}

		[CanBeNull]
		public override IFeatureItem GetFeatureItem([NotNull] Feature feature) {
			if ("EL_POLE".Equals(feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase)) {
				return StructuralNode.Get(feature);
			}
			return base.GetFeatureItem(feature);
		}

		#endregion

		#region GetFeatureItemType

		/// <summary>
		/// Asks the base class first without throwing, then tries the EL topology and then EL_STR,
		/// so a class in both gets the EL mapping. Point classes map to a placeholder unknown type
		/// and line string classes to Conductor (EL) or Segment (EL_STR). Attribute tables are
		/// judged by their geometry class, which must be a defining class of the topology. Example:
		/// an attribute table whose geometry class is a point class defining EL yields
		/// UnknownDevice.
		/// </summary>
		public override Type GetFeatureItemType(string featureClassName, bool throwException) {
			Type t = base.GetFeatureItemType(featureClassName, false);
			if (t != null) { return t; }

			FeatureClass fc = Connection.FeatureClasses[featureClassName];

			Topology topology = Connection.Topologies.Get("EL");

			if (topology.FeatureClasses.Contains(fc)) {
				if (fc.Type == FeatureClassType.Point) { return typeof (UnknownDevice); }
				if (fc.Type == FeatureClassType.LineString) {
                    return typeof(Conductor);
                }
					
			}

			if (fc.IsAttributeTable) {
				UtilityFeatureClass ft = UtilityFeatureClassFactory.GetInstance(fc);
				if (ft != null) {
					if (topology.DefiningFeatureClasses.Contains(ft.GeomFeatureClass)) {
						if (ft.GeometryType == FeatureClassType.Point) { return typeof (UnknownDevice); } 
						if (ft.GeometryType == FeatureClassType.LineString) {
                            return typeof(Conductor);
                        }
					}
				}
			}

			topology = Connection.Topologies.Get("EL_STR");

			if (topology.FeatureClasses.Contains(fc)) {
				if (fc.Type == FeatureClassType.Point) { return typeof (StructuralNode.UnknownStructuralNode); }
				if (fc.Type == FeatureClassType.LineString) { return typeof (Segment); }
			}

			if (fc.IsAttributeTable) {
				UtilityFeatureClass ft = UtilityFeatureClassFactory.GetInstance(fc);
				if (ft != null) {
					if (topology.DefiningFeatureClasses.Contains(ft.GeomFeatureClass)) {
						if (ft.GeometryType == FeatureClassType.Point) { return typeof (StructuralNode.UnknownStructuralNode); }
						if (ft.GeometryType == FeatureClassType.LineString) { return typeof (Segment); }
					}
				}
			}

			// With throwException false, an unmatched name returns null instead.
			if (throwException) {
				throw new FeatureItemTypeNotFoundException(featureClassName, new[] { GetType().Assembly });
			}
			return null;
		}
		#endregion

		#region SetInstance

		/// <summary>
		/// Reuses the fetcher registered under ElectricFeatureFetcher only when it is a
		/// CEFeatureFetcher; otherwise, including when none is registered, it builds a new one for
		/// this connection.
		/// </summary>
		public static IFeatureItemFetcher GetInstance(TBConnection connection) {
            IFeatureItemFetcher fetcher = FeatureItemFetcher.GetInstance(connection, "ElectricFeatureFetcher", false);
            if (fetcher == null || !(fetcher is CEFeatureFetcher) ) { fetcher = new CEFeatureFetcher(connection); }
            return fetcher;
        }
		#endregion
	}
}

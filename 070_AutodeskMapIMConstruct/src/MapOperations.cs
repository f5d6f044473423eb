/*
 * Manages temporary construction geometry written into four feature classes of the document's
 * connection, grouped under keys chosen by the caller, and runs interactive map prompts for
 * picking features, points, distances and directions. Draw methods obtain a feature (one reused
 * from a list passed in, or a new one), set its geometry, link it through FID_PARENT to a parent
 * feature created on first use, and save it through StoreFeature, which records it under the key.
 * The Conditionally variants compare new input with the value last recorded for the key, skip
 * unchanged input, reuse the key's existing features and delete whatever was not reused. A running
 * bounding box of drawn and picked geometry stands in for the map's drawing extents when infinite
 * lines are clipped and when a prompt needs a base point. Select methods claim a shared operation
 * slot atomically, so only one prompt runs at a time, and disposal while a prompt is open defers
 * feature cleanup to that prompt's finally block.
 */
namespace Autodesk.Map.IM.Construct {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Autodesk.Map.IM.Collections;
	using Autodesk.Map.IM.Collections.Generic;
	using Autodesk.Map.IM.Construct.DataModel;
	using Autodesk.Map.IM.Construct.Properties;
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Exception;
	using Autodesk.Map.IM.Forms;
	using Autodesk.Map.IM.Graphic;
	using Autodesk.Map.IM.Map;
	using Autodesk.Map.IM.Map.MapServices.SelectionService;
	using Autodesk.Map.IM.Map.PromptResults;
	using Autodesk.Map.IM.Math;
	using Autodesk.Map.IM.PlaneGeometry;
	using Autodesk.Map.IM.SpaceGeometry;
	using Autodesk.Map.IM.Data.UnitSupport;
	using Assure = Autodesk.Map.IM.Exception.Assure;
	using MeasuringUnit = Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit;
	using UnitOfAngle = Autodesk.Map.IM.Math.Calculations.UnitOfAngle;
	using Point3D = Autodesk.Map.IM.Math.Point3D;
	using Vector3D = Autodesk.Map.IM.Math.Vector3D;
	using IBoundingBox = Autodesk.Map.IM.SpaceGeometry.IBoundingBox;
	using IBoundingBoxable = Autodesk.Map.IM.SpaceGeometry.IBoundingBoxable;
	using Tolerance = Autodesk.Map.IM.PlaneGeometry.Tolerance;

	public partial class MapOperations : IDisposable {
		/// <summary>
		/// Leaves the zoom factor as NaN, so an instance built this way must not reach the
		/// three-point zoom case in HighlightFeatures, which asserts a real factor.
		/// </summary>
		public MapOperations( Document document ) : this( document, double.NaN ) {
		}

		/// <summary>
		/// The document supplies the connection, map and application object for every other member;
		/// a null document throws ArgumentNullException. The zoom factor is read only when
		/// HighlightFeatures zooms to a three-point construction.
		/// </summary>
		public MapOperations( Document document, double zoomFactor ) {
			if ( document == null ) {
				throw new ArgumentNullException( "document" );
			}
			_document = document;
			_zoomFactor = zoomFactor;
		}

		/// <summary>
		/// Runs the same cleanup as Dispose, so stored construction features are deleted even when
		/// Dispose was never called, provided no prompt is open at that moment.
		/// </summary>
		~MapOperations() {
			Dispose( false );
		}

		/// <summary>
		/// Once set, the document accessors throw ObjectDisposedException and a select prompt stops
		/// as soon as its map prompt returns.
		/// </summary>
		private bool _disposed = false;
		#region IDisposable interface

		[System.Diagnostics.DebuggerStepThrough]
		public void Dispose() {
			Dispose( true );
		}

		/// <summary>
		/// Ignores the disposing flag: explicit disposal and the finalizer take the same path, and
		/// any call after the first does nothing.
		/// </summary>
		protected void Dispose( bool disposing ) {
			if ( _disposed ) {
				return;
			}
			// While a select prompt holds the operation slot, deletion is skipped here and only
			// the flag is set; that prompt's finally block then runs RemoveAllFeatures and
			// suppresses finalization when it returns.
			if ( TestForSelectOperation() ) {
				RemoveAllFeatures();
				GC.SuppressFinalize( this );
			}
			_disposed = true;
		}

		#endregion

		/// <summary>
		/// Throws ObjectDisposedException once disposed, as TBConnection and MapLogic do.
		/// </summary>
		public Document Document {
			get {
				if ( _disposed ) {
					throw new ObjectDisposedException( "MapOperations" );
				}
				return _document;
			}
		}
		private Document _document;

		/// <summary>
		/// The four feature class properties resolve through this accessor, so they share its
		/// disposal check.
		/// </summary>
		public Data.TBConnection TBConnection {
			get {
				if ( _disposed ) {
					throw new ObjectDisposedException( "MapOperations" );
				}
				return _document.Connection;
			}
		}

		public MapLogic MapLogic {
			get {
				if ( _disposed ) {
					throw new ObjectDisposedException( "MapOperations" );
				}
				return _document.Map;
			}
		}

		/// <summary>
		/// Looks the class up by name on every access instead of caching it, and throws
		/// InvalidOperationException when the connection has no such class. Features of this class
		/// are the parents that drawn features point to through FID_PARENT.
		/// </summary>
		public FeatureClass MainFeatureClass {
			get {
				FeatureClass mainFeauteClass = TBConnection.FeatureClasses[ "CONSTRUCT" ];
				if ( mainFeauteClass == null ) {
					throw new InvalidOperationException();
				}
				return mainFeauteClass;
			}
		}

		/// <summary>
		/// Holds line strings, clipped lines, arcs and circles; its Dimensions value also decides
		/// whether line cleanup and bounding box updates work in 2D or 3D.
		/// </summary>
		public FeatureClass LineFeatureClass {
			get {
				FeatureClass lineFeatureClass = TBConnection.FeatureClasses[ "CONSTRUCT_LINES" ];
				if ( lineFeatureClass == null ) {
					throw new InvalidOperationException();
				}
				return lineFeatureClass;
			}
		}

		/// <summary>
		/// Its Tolerance decides in DrawElementsConditionally whether a shifted endpoint is close
		/// enough to be left undrawn, and its Dimensions picks 2D or 3D for point extents.
		/// </summary>
		public FeatureClass PointFeatureClass {
			get {
				FeatureClass pointFeatureClass = TBConnection.FeatureClasses[ "CONSTRUCT_POINTS" ];
				if ( pointFeatureClass == null ) {
					throw new InvalidOperationException();
				}
				return pointFeatureClass;
			}
		}

		public FeatureClass MarkerFeatureClass {
			get {
				FeatureClass markerFeatureClass = TBConnection.FeatureClasses[ "CONSTRUCT_MARKERS" ];
				if ( markerFeatureClass == null ) {
					throw new InvalidOperationException();
				}
				return markerFeatureClass;
			}
		}

		/// <summary>
		/// Uses the instance itself as key, so the parent lives in the same maps as drawn features
		/// and is deleted by RemoveAllFeatures. The first access inserts a new feature and records
		/// its FID under that key; later accesses return the stored one. Every draw method reads
		/// this property, so the parent row exists before any child is saved.
		/// </summary>
		public Feature MainFeature {
			get {
				Feature mainFeature = null;
				ICollection imported = _keyToFeatures[ this ];
				if ( imported.Count == 0 ) {
					mainFeature = MainFeatureClass.CreateFeature();
					MainFeatureClass.InsertFeature( ref mainFeature, false, true );
					_keyToFeatures.Add( this, mainFeature );
					_keyToValue.Add( this, mainFeature.FID );
				} else {
					// Only one parent is ever added under this key, so exactly one entry is
					// expected; the loop merely extracts it from the untyped collection.
					Assure.Equals( imported.Count, 1 );
					foreach ( Feature feature in imported ) {
						mainFeature = feature;
					}
				}
				return mainFeature;
			}
		}

		public bool IsDisposed {
			get {
				return _disposed;
			}
		}

		/// <summary>
		/// Deletes every feature recorded under any key, batched per feature class inside one draw
		/// burst. Features whose class connection is null or closed are not deleted, yet both maps
		/// are cleared at the end in every case, including after a handled deletion error, so those
		/// features are no longer tracked.
		/// </summary>
		public void RemoveAllFeatures() {
			var lines = new MultiHashMap<FeatureClass,long, List<long> >(  ContainerManipulators.ListManipulator<long>.Instance );
			var points = new MultiHashMap<FeatureClass,long, List<long> >(  ContainerManipulators.ListManipulator<long>.Instance );
			foreach ( Feature feature in _keyToFeatures.Values ) {
				FeatureClass fc = feature.FeatureClass;
				if ( fc.Connection != null && fc.Connection.IsOpen ){

					// Parents of the CONSTRUCT class are gathered separately and deleted after all
					// other classes, so rows carrying FID_PARENT go before the row they point to.
					if ( fc.Name.Equals("CONSTRUCT", StringComparison.InvariantCultureIgnoreCase)){
						points.PutValue( fc, feature.FID );
					} else {
						lines.PutValue( fc, feature.FID );
					}
				}
			}
			// With nothing to delete, no draw burst is opened.
			if ( lines.Count != 0 || points.Count != 0 ){
				// Redraw changes at the end and not immediately
				MapDrawBurst burst = null;
				try {
					MapLogic mapLogic = _document.Map;
					if ( mapLogic != null ) {
						burst = mapLogic.InitiateDrawBurst();
					}
					foreach ( KeyValuePair<FeatureClass,System.Collections.Generic.ICollection<long>> item in lines ) {
						item.Key.DeleteFeatures( item.Value );
					}
					foreach ( KeyValuePair<FeatureClass,System.Collections.Generic.ICollection<long>> item in points ) {
						item.Key.DeleteFeatures( item.Value );
					}
				} catch ( System.Exception ex ) {
					// An error the connection does not mark for a message box is rethrown;
					// otherwise it is shown, but only the first such error on this instance, and
					// later ones are dropped silently. Every deleting and saving method uses this
					// same pattern and shares the flag.
					CanHandleExceptionResult result = ex.CanHandleException( _document.Connection );
					if ( !result.Response.Test( Response.ShowMessageBox ) ) {
						throw;
					}
					if ( !_exceptionHandled ) {
						_exceptionHandled = true;
						string message = result.GetMessageFor( Response.ShowMessageBox );
						_document.ApplicationObject.ShowErrorMessage( ex, Resources.Construct, message );
					}
				} finally {
					if ( burst != null ) {
						burst.Dispose();
					}
				}
			}
			_keyToValue.Clear();
			_keyToFeatures.Clear();
		}

		/// <summary>
		/// Deletes every feature recorded under key and drops the key from both maps; a key with no
		/// recorded value is ignored. Features are grouped by class so each class gets one
		/// DeleteFeatures call with all its FIDs. After a handled error the key stays in both maps.
		/// </summary>
		public void RemoveFeatures( object key ) {
			using ( MapLogic.InitiateDrawBurst() ) {
				if ( _keyToValue.Contains( key ) ) {
					MultiHash fids = new MultiHash();
					foreach ( Feature feature in _keyToFeatures[ key ] ) {
						if ( feature != null ) {
							fids.Add( feature.FeatureClass, feature );
						}
					}
					try {
						foreach ( FeatureClass fc in fids.Keys ) {
							ICollection fidsInFC = fids[ fc ];
							long[] fidArray = new long[ fidsInFC.Count ];
							int i = 0;
							foreach ( Feature feature in fidsInFC ) {
								fidArray[ i++ ] = feature.FID;
							}
							fc.DeleteFeatures( fidArray );
						}
						if ( _keyToFeatures.ContainsKey( key ) ) {
							_keyToFeatures.Remove( key );
						}
						_keyToValue.Remove( key );
					} catch ( System.Exception ex ) {
						CanHandleExceptionResult result = ex.CanHandleException( _document.Connection );
						if ( !result.Response.Test( Response.ShowMessageBox ) ) {
							throw;
						}
						if ( !_exceptionHandled ) {
							_exceptionHandled = true;
							string message = result.GetMessageFor( Response.ShowMessageBox );
							_document.ApplicationObject.ShowErrorMessage( ex, Resources.Construct, message );
						}
					}
				}
			}
		}

		/// <summary>
		/// Deletes only those listed features that are still recorded under key, which in the
		/// conditional methods are the features GetFeature did not reuse. An empty list or an
		/// unknown key does nothing. Matching features are unlinked from the key before deletion is
		/// tried, so they stay unlinked even if deletion fails.
		/// </summary>
		public void RemoveFeaturesList( object key, IList features ) {
			if ( features.Count > 0 && _keyToValue.Contains( key ) ) {
				using ( MapLogic.InitiateDrawBurst() ) {
					MultiHash fids = new MultiHash();
					foreach ( Feature feature in features ) {
						if ( feature != null && _keyToFeatures.Contains( key, feature ) ) {
							fids.Add( feature.FeatureClass, feature );
							_keyToFeatures.Remove( key, feature );
						}
					}
					try {
						foreach ( FeatureClass fc in fids.Keys ) {
							ICollection fidsInFC = fids[ fc ];
							long[] fidArray = new long[ fidsInFC.Count ];
							int i = 0;
							foreach ( Feature feature in fidsInFC ) {
								fidArray[ i++ ] = feature.FID;
							}
							fc.DeleteFeatures( fidArray );
						}
						// A key left without features loses its stored value too, so the next
						// conditional draw for it cannot be skipped as unchanged.
						if ( _keyToFeatures.ContainsKey( key ) ) {
							if ( _keyToFeatures.ValueCountOfKey( key ) == 0 ) {
								_keyToFeatures.Remove( key );
								_keyToValue.Remove( key );
							}
						} else {
							_keyToValue.Remove( key );
						}
					} catch ( System.Exception ex ) {
						CanHandleExceptionResult result = ex.CanHandleException( _document.Connection );
						if ( !result.Response.Test( Response.ShowMessageBox ) ) {
							throw;
						}
						if ( !_exceptionHandled ) {
							_exceptionHandled = true;
							string message = result.GetMessageFor( Response.ShowMessageBox );
							_document.ApplicationObject.ShowErrorMessage( ex, Resources.Construct, message );
						}
					}
				}
			}
		}

		public void DrawPoint( Point3D point, string desc, object key ) {
			this.DrawPoint( point, desc, key, null );
		}
		/// <summary>
		/// Saves a 3D point with its description under key, reusing a point feature from features
		/// when one is there. The bounding box is extended first so clipping and prompt base points
		/// account for this point.
		/// </summary>
		internal void DrawPoint( Point3D point, string desc, object key, IList features ) {
			AddToBoundingBox( new Autodesk.Map.IM.SpaceGeometry.Point3D( point.X, point.Y, point.Z ) );
			Feature feature = GetFeature( PointFeatureClass, features );
			feature.Geometry = new Autodesk.Map.IM.Graphic.Point( point.X, point.Y, point.Z );
			feature.Attributes[ "FID_PARENT" ].Value = MainFeature.FID;
			feature.Attributes[ "DESCRIPTION" ].Value = desc;
			StoreFeature( key, feature );
		}

		public void DrawMarker( Point3D point, double orientation, object key ) {
			this.DrawMarker( point, orientation, key, null );
		}
		/// <summary>
		/// Saves a marker under key as a 2D point; Z is dropped from the geometry but still extends
		/// the bounding box.
		/// </summary>
		internal void DrawMarker( Point3D point, double orientation, object key, IList features ) {
			AddToBoundingBox( new Autodesk.Map.IM.SpaceGeometry.Point3D( point.X, point.Y, point.Z ) );
			Feature feature = GetFeature( MarkerFeatureClass, features );
			feature.Geometry = new Autodesk.Map.IM.Graphic.Point( point.X, point.Y );
			feature.Attributes[ "FID_PARENT" ].Value = MainFeature.FID;
			// Converts the angle to an azimuth in the connection's angle unit with a PI/2 offset;
			// SelectTangent calls FromAzimuth with the same offset.
			orientation = Conversion.ToAzimuth( orientation, TBConnection.GetUnit( Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Angle ), Math.PI / 2.0 );
			feature.Attributes[ "ORIENTATION" ].Value = orientation;
			StoreFeature( key, feature );
		}

		/// <summary>
		/// Returns the first entry of features whose class ID matches fc and removes it from the
		/// list, or creates a new unsaved feature when none matches or the list is null. Removal is
		/// what marks an entry as reused: what remains afterwards is deleted by RemoveFeaturesList.
		/// Example: from a list holding a point feature and a line feature, a line request takes
		/// the second entry and leaves only the point.
		/// </summary>
		private Feature GetFeature( FeatureClass fc, IList features ) {
			Feature feat = null;
			if ( features != null ) {
				for ( int i = 0; i < features.Count; i++ ) {
					feat = ( Feature )features[ i ];
					if ( feat != null && feat.FeatureClass.ID == fc.ID ) {
						features.RemoveAt( i );
						return feat;
					}
				}
			} 
			feat = fc.CreateFeature();
			return feat;
		}

		/// <summary>
		/// Saves f and records it under key: a feature already recorded under key is updated, any
		/// other is inserted. It is removed before the update and added back afterwards, so the key
		/// holds it once. Its geometry becomes the key's value only when the key has none; the
		/// conditional methods overwrite that value later. If saving fails with a handled error,
		/// the feature is not recorded under key.
		/// </summary>
		private void StoreFeature( object key, Feature f ) {
			try {
				if ( _keyToFeatures.Contains( key, f ) ) {
					_keyToFeatures.Remove( key, f );
					f.FeatureClass.UpdateFeature( ref f, false, true, false );
				} else {
					f.FeatureClass.InsertFeature( ref f, false, false );
				}
				_keyToFeatures.Add( key, f );
				if ( !_keyToValue.Contains( key ) ) {
					_keyToValue.Add( key, f.Geometry );
				}
			} catch ( System.Exception ex ) {
				CanHandleExceptionResult result = ex.CanHandleException( _document.Connection );
				if ( !result.Response.Test( Response.ShowMessageBox ) ) {
					throw;
				}
				if ( !_exceptionHandled ) {
					_exceptionHandled = true;
					string message = result.GetMessageFor( Response.ShowMessageBox );
					_document.ApplicationObject.ShowErrorMessage( ex, Resources.Construct, message );
				}
			}
		}

		public void DrawLine( Straight3D line, string desc, object key ) {
			this.DrawLine( line, desc, key, null );
		}
		/// <summary>
		/// Draws an unbounded 3D line as the segment inside the current drawing area; when the line
		/// misses that area nothing is drawn.
		/// </summary>
		internal void DrawLine( Straight3D line, string desc, object key, IList features ) {
			Point3D p1;
			Point3D p2;
			GetPointsOnBorder( line, out p1, out p2 );
			if ( p1 != null && p2 != null ) {
				DrawLine( p1, p2, desc, key, features );
			}
		}

		public void DrawLine( Point3D start, Point3D end, string desc, object key ) {
			DrawLine( start, end, desc, key, null );
		}
		/// <summary>
		/// Saves a two-point straight line string from start to end under key, reusing a line
		/// feature from features when available.
		/// </summary>
		public void DrawLine( Point3D start, Point3D end, string desc, object key, IList features ) {
			Feature feature = GetFeature( LineFeatureClass, features );
			LinePoint[] lps = new LinePoint[ 2 ];
			lps[ 0 ] = new LinePoint( start.X, start.Y, start.Z, Interpretations.Straight );
			lps[ 1 ] = new LinePoint( end.X, end.Y, end.Z, Interpretations.Straight );
			feature.Geometry = new Autodesk.Map.IM.Graphic.LineString( lps );
			feature.Attributes[ "FID_PARENT" ].Value = MainFeature.FID;
			feature.Attributes[ "DESCRIPTION" ].Value = desc;
			StoreFeature( key, feature );
		}

		/// <summary>
		/// The area is the map's drawing extents when present, otherwise the accumulated bounding
		/// box expanded by factor 10, otherwise a zero-size box at the origin. Both outputs are
		/// null when the line's projection onto the plane does not meet the area.
		/// </summary>
		private void GetPointsOnBorder( Straight3D line, out Point3D p1, out Point3D p2 ) {
			Autodesk.Map.IM.Graphic.Polygon extents = MapLogic.DrawingExtrems;
			IBoundingBox box;
			if ( extents == null ) {
				if ( _box == null ) {
					box = new MutableBoundingBox3D<object>( 0, 0, 0, 0, 0, 0, null );
				} else {
					MutableBoundingBox3D<object> mutableBio3 = new MutableBoundingBox3D<object>( _box, null );
					mutableBio3.ExpandByFactor( 10 );
					box = mutableBio3;
				}
			} else {
				box = extents.ToPolygon3D().CalculateBoundingBox();
			}
			// A line with no X or Y component is vertical and has no direction in the plane to
			// clip, so it runs at its own X and Y from the box's minimum to its maximum Z.
			if ( line.Vector.X == 0 && line.Vector.Y == 0 ) {
				p1 = new Point3D( line.Point.X, line.Point.Y, box.MinZ );
				p2 = new Point3D( line.Point.X, line.Point.Y, box.MaxZ );
				return;
			}
			Straight2D	line2 = new Straight2D( new Autodesk.Map.IM.PlaneGeometry.Point2D( line.Point.X, line.Point.Y ), new Autodesk.Map.IM.PlaneGeometry.Vector2D( line.Vector.X, line.Vector.Y ) );
			// Clipping happens in the plane; Z values are taken from the 3D line afterwards.
			var strSeg	=	line2.Clipped( box );
			if ( strSeg == null ) {
				p1 = null;
				p2 = null;
			} else {
				// Z is read from the 3D line at the clipped X; when the line has no X component, X
				// is constant along it and cannot identify a point, so the clipped Y is used.
				// Example: direction (0, 2, 1) takes the else branch.
				if ( line.Vector.X != 0.0 ) {
					p1 = new Point3D( strSeg.Start.X, strSeg.Start.Y, line.CalculatePointForX( strSeg.Start.X ).Z );
					p2 = new Point3D( strSeg.End.X, strSeg.End.Y, line.CalculatePointForX( strSeg.End.X ).Z );
				} else {
					p1 = new Point3D( strSeg.Start.X, strSeg.Start.Y, line.CalculatePointForY( strSeg.Start.Y ).Z );
					p2 = new Point3D( strSeg.End.X, strSeg.End.Y, line.CalculatePointForY( strSeg.End.Y ).Z );
				}
			}
		}

		public void DrawArc( Autodesk.Map.IM.Math.Arc arc, string desc, object key ) {
			this.DrawArc( arc, desc, key, null );
		}
		/// <summary>
		/// Saves an arc as a three-point line string marked begin, midpoint and end; these points
		/// carry only X and Y, and each extends the bounding box.
		/// </summary>
		internal void DrawArc( Autodesk.Map.IM.Math.Arc arc, string desc, object key, IList features ) {
			Feature feature = GetFeature( LineFeatureClass, features );
			var lPoints = new LinePoint[ 3 ];
			lPoints[ 0 ] = new LinePoint( arc.StartPoint.X, arc.StartPoint.Y, Interpretations.ArcBegin );
			AddToBoundingBox( new Autodesk.Map.IM.SpaceGeometry.Point3D( lPoints[ 0 ].X, lPoints[ 0 ].Y, lPoints[ 0 ].Z ) );
			lPoints[ 1 ] = new LinePoint( arc.MidPoint.X, arc.MidPoint.Y, Interpretations.ArcMidpoint );
			AddToBoundingBox( new Autodesk.Map.IM.SpaceGeometry.Point3D( lPoints[ 1 ].X, lPoints[ 1 ].Y, lPoints[ 1 ].Z ) );
			lPoints[ 2 ] = new LinePoint( arc.EndPoint.X, arc.EndPoint.Y, Interpretations.ArcEnd );
			AddToBoundingBox( new Autodesk.Map.IM.SpaceGeometry.Point3D( lPoints[ 2 ].X, lPoints[ 2 ].Y, lPoints[ 2 ].Z ) );
			// Draw complete circle if start and end are identical
			if ( lPoints[ 0 ].X == lPoints[ 2 ].X && lPoints[ 0 ].Y == lPoints[ 2 ].Y ) {
				// An arc ending where it starts becomes two half circles sharing a point. Starting
				// from the vector from center to start and turning a quarter in the arc's
				// direction at each step gives points at 0, 90, 180, 270 and 360 degrees, so point
				// 4 falls back on the start.
				lPoints = new LinePoint[ 5 ];
				Point3D center = arc.Center;
				bool clockwise = arc.Clockwise;
				Vector3D vector = new Vector3D( center, arc.StartPoint );
				for ( int i = 0; i < 5; ++i ) {
					Point3D point1 = new Point3D( center, vector );
					Interpretations interpretation = Interpretations.Straight;
					// The marks come out as begin, midpoint, begin, midpoint, end: points 0, 1, 2
					// form the first half circle and 2, 3, 4 the second.
					switch ( i ) {
					case 4:
						interpretation = Interpretations.ArcEnd;
						break;
					case 0:
					case 2:
						interpretation = Interpretations.ArcBegin;
						break;
					default:
						interpretation = Interpretations.ArcMidpoint;
						break;
					}
					lPoints[ i ] = new LinePoint( point1.X, point1.Y, interpretation );
					vector = Element.RotatedQuarterXY( vector, clockwise );
				}
			}
			feature.Geometry = new Autodesk.Map.IM.Graphic.LineString( lPoints );
			feature.Attributes[ "FID_PARENT" ].Value = MainFeature.FID;
			feature.Attributes[ "DESCRIPTION" ].Value = desc;
			StoreFeature( key, feature );
		}

		public void DrawElement( Element e, string desc, bool marker, object key ) {
			this.DrawElement( e, desc, marker, key, null );
		}
		/// <summary>
		/// Passes this instance, together with key and reuse list, to the element's own Draw
		/// method.
		/// </summary>
		internal void DrawElement( Element e, string desc, bool marker, object key, IList features ) {
			e.Draw( desc, marker, key, features, this );
		}

		public void DrawLineString( Autodesk.Map.IM.Graphic.LineString ls, string desc, bool marker, object key ) {
			this.DrawLineString( ls, desc, marker, key, null );
		}
		/// <summary>
		/// Extends the bounding box with the line as given, cleans it against the line class
		/// tolerance, saves it under key and, when marker is set, adds a direction marker at half
		/// its length. If cleanup yields null, a feature with null geometry is still saved and no
		/// marker is drawn. The draw burst defers map redraw until both features are written.
		/// </summary>
		public void DrawLineString( Autodesk.Map.IM.Graphic.LineString ls, string desc, bool marker, object key, IList features ) {
			AddToBoundingBox( ls );
			if ( ls != null ) {
				Tolerance tolerance = Tolerance.CreateFromSDOTolerance( LineFeatureClass.Tolerance );
				// The line class's dimension count decides whether cleanup runs in 2D or 3D; the
				// result is rebuilt as a line string for storage.
				if ( LineFeatureClass.Dimensions == 2 ) {
					Line2D l1 = ls.ToLine2D();
					l1 = l1.GetCleanedUp( tolerance );
					if ( l1 == null ) {
						ls = null;
					} else {
						ls = ( Autodesk.Map.IM.Graphic.LineString )GeomFactory.Default.BuildGeometry( l1 );
					}
				} else {
					Line3D l1 = ls.ToLine3D();
					l1 = l1.GetCleanedUp( tolerance );
					if ( l1 == null ) {
						ls = null;
					} else {
						ls = ( Autodesk.Map.IM.Graphic.LineString )GeomFactory.Default.BuildGeometry( l1 );
					}
				}
			}
			using ( MapLogic.InitiateDrawBurst() ) {
				Feature feature = GetFeature( LineFeatureClass, features );
				feature.Geometry = ls;
				feature.Attributes[ "FID_PARENT" ].Value = MainFeature.FID;
				feature.Attributes[ "DESCRIPTION" ].Value = desc;
				StoreFeature( key, feature );
				// Half the length gives the middle point, and the angle from the X axis to the
				// direction there becomes the orientation in radians. Example: a line from (0,0)
				// to (10,0) gives distance 5, point (5,0), direction (1,0) and angle 0. The marker
				// takes features from the same reuse list, so a marker already under key is
				// reused.
				if ( marker && ls != null ) {
					if ( LineFeatureClass.Dimensions == 2 ) {
						Line2D l2 = ls.ToLine2D();
						double length2 = l2.CalculateLength() * 0.5;
						Autodesk.Map.IM.PlaneGeometry.Point2D p1_2 = l2.PointAt( length2 );
						Point3D point2 = new Point3D( p1_2.X, p1_2.Y, 0 );
						Autodesk.Map.IM.PlaneGeometry.Vector2D v2d = l2.VectorAt( length2 );
						Vector3D vector = new Vector3D( v2d.X, v2d.Y, 0.0 );
						//Pfeilspitze einzeichnen
						DrawMarker( point2, ( new Vector3D( 1.0, 0.0, 0.0 ) ).Angle( vector, UnitOfAngle.Radians, false ), key, features );
					} else {
						// In 3D the middle point keeps its Z, but the direction is flattened to X
						// and Y before the angle is measured.
						Line3D l2 = ls.ToLine3D();
						double length2 = l2.CalculateLength() * 0.5;
						Autodesk.Map.IM.SpaceGeometry.Point3D p3 = l2.PointAt( length2 );
						Point3D point2 = new Point3D( p3.X, p3.Y, p3.Z );
						Autodesk.Map.IM.SpaceGeometry.Vector3D p1_1 = l2.VectorAt( length2 );
						Vector3D vector = new Vector3D( p1_1.X, p1_1.Y, 0.0 );
						//Pfeilspitze einzeichnen
						DrawMarker( point2, ( new Vector3D( 1.0, 0.0, 0.0 ) ).Angle( vector, UnitOfAngle.Radians, false ), key, features );
					}
				}
			}
		}

		public void DrawPolygon( Autodesk.Map.IM.Graphic.Polygon poly, string desc, bool marker, object key ) {
			this.DrawPolygon( poly, desc, marker, key, null );
		}

		/// <summary>
		/// Draws the outer ring and then each hole as separate line strings under the same key,
		/// each passed with marker set. The hole count is checked after each draw, so a polygon
		/// with two holes yields outer ring, hole 0 and hole 1, and one without holes only its
		/// outer ring.
		/// </summary>
		public void DrawPolygon( Autodesk.Map.IM.Graphic.Polygon poly, string desc, bool marker, object key, IList features ) {
			AddToBoundingBox( poly );
			int holeNumber = 0;
			Autodesk.Map.IM.Graphic.LineString ls = new Autodesk.Map.IM.Graphic.LineString( poly );
			using ( MapLogic.InitiateDrawBurst() ) {
				while ( true ) {
					DrawLineString( ls, desc, true, key, features );
					if ( holeNumber == poly.HolesCount ) {
						break;
					}
					ls = new Autodesk.Map.IM.Graphic.LineString( poly.GetHoleAt( holeNumber++ ) );
				}
			}
		}

		public void DrawElementConditionally( Element e, string desc, bool marker, string descP1, string descP2, object key ) {
			DrawElementConditionally( e, desc, marker, descP1, descP2, key, true );
		}

		public void DrawElementConditionally( Element e, string desc, bool marker, object key ) {
			DrawElementConditionally( e, desc, marker, desc, desc, key, false );
		}

		/// <summary>
		/// Redraws under key only when the element differs from the one stored there by the last
		/// call. The key's features are copied into a reuse list, endpoints and element take
		/// matching features from it and the rest is deleted, so a changed construction updates
		/// rows in place. Endpoints are drawn only when drawP1AndP2 is set, and P1 never for a
		/// point element.
		/// </summary>
		private void DrawElementConditionally( Element e, string desc, bool marker, string descP1, string descP2, object key, bool drawP1AndP2 ) {
			// A missing value or one of another type yields null, so the element is drawn.
			Element oldValue = this._keyToValue[ key ] as Element;
			if ( oldValue != null && e.Equals( oldValue ) ) {
				// nothing to do
				return;
			}
			using ( MapLogic.InitiateDrawBurst() ) {
				// The reuse list is a copy, so GetFeature can remove entries without touching the
				// key's recorded features.
				ArrayList features = new ArrayList();
				features.AddRange( _keyToFeatures[ key ] );
				if ( drawP1AndP2 && !( e is Element.Point ) && e.P1.IsDefined() ) {
					DrawPoint( e.P1, descP1, key, features );
				}
				if ( drawP1AndP2 && e.P2.IsDefined() ) {
					DrawPoint( e.P2, descP2, key, features );
				}
				DrawElement( e, desc, marker, key, features );
				// Deletes what the new drawing did not reuse, such as a point feature left over
				// when the new element has fewer defined endpoints than the previous one.
				RemoveFeaturesList( key, features );
				// Prevent continuous drawing with null values
				if ( _keyToFeatures.ValueCountOfKey( key ) > 0 ) {
					_keyToValue[ key ] = e;
				}
			}
		}

		/// <summary>
		/// Draws an element and a shifted copy under two keys, skipping all work when both match
		/// the pair stored under keyShifted by the last call. When the two are equal, e and its
		/// endpoints are drawn under keyE and everything under keyShifted is deleted. Otherwise
		/// keyE gets e's endpoints, and keyShifted gets circles for the endpoint shifts, connecting
		/// lines, the shifted endpoints and the shifted element.
		/// </summary>
		public void DrawElementsConditionally( Element e, string descE, bool marker
			, string descP1, string descP2, Element shifted, string descS
			, string descSP1, string descSP2, double shiftP1, double shiftP2, double shiftElement
			, object keyE, object keyShifted ) {
			Element[] oldValue = this._keyToValue[ keyShifted ] as Element[];
			if ( oldValue != null && oldValue.Length == 2 && e.Equals( oldValue[ 0 ] ) && shifted.Equals( oldValue[ 1 ] ) ) {
				// nothing to do
				return;
			}
			using ( MapLogic.InitiateDrawBurst() ) {
				if ( e.Equals( shifted ) ) {
					DrawElementConditionally( e, descE, marker, descP1, descP2, keyE );
					RemoveFeatures( keyShifted );
				} else {
					// First Element
					ArrayList features = new ArrayList();
					features.AddRange( _keyToFeatures[ keyE ] );
					if ( !( e is Element.Point ) && e.P1.IsDefined() ) {
						DrawPoint( e.P1, descP1, keyE, features );
					}
					if ( e.P2.IsDefined() ) {
						DrawPoint( e.P2, descP2, keyE, features );
					}
					RemoveFeaturesList( keyE, features );
					// Prevent continuous drawing with null values
					if ( _keyToFeatures.ValueCountOfKey( keyE ) > 0 ) {
						// keyE stores the pair, an array rather than a single element, so a later
						// DrawElementConditionally call on keyE finds no element there and always
						// redraws.
						_keyToValue[ keyE ] = new Element[] { e, shifted };
					}
					// Second Element
					features.Clear();
					features.AddRange( _keyToFeatures[ keyShifted ] );
					Autodesk.Map.IM.Math.Arc arc1 = null;
					// Drawn only for a finite, non-zero shift when the connection's default
					// dimension is 2; if the arc built around P1 with radius |shiftP1| starts
					// where it ends, DrawArc draws it as a full circle.
					if ( e.P1.IsDefined() && shiftP1 != 0.0 && !double.IsNaN( shiftP1 ) && !double.IsInfinity( shiftP1 ) && TBConnection.DefaultDimension == 2 ) {
						arc1 = new Autodesk.Map.IM.Math.Arc( e.P1, Math.Abs( shiftP1 ) );
						DrawArc( arc1, "", keyShifted, features );
					}
					Autodesk.Map.IM.Math.Arc arc2 = null;
					if ( e.P2.IsDefined() && shiftP2 != 0.0 && !double.IsNaN( shiftP2 ) && !double.IsInfinity( shiftP2 ) && TBConnection.DefaultDimension == 2 ) {
						arc2 = new Autodesk.Map.IM.Math.Arc( e.P2, Math.Abs( shiftP2 ) );
						DrawArc( arc2, "", keyShifted, features );
					}
					// Connecting lines need a finite, non-zero element shift and both
					// corresponding endpoints. Each runs from e's endpoint, or from the projection
					// of the shifted endpoint onto the circle around it when that circle exists
					// and the points differ, to the shifted endpoint.
					if ( shiftElement != 0.0 && !double.IsNaN( shiftElement ) && !double.IsInfinity( shiftElement ) ) {
						if ( e.P1.IsDefined() && shifted.P1.IsDefined() ) {
							Point3D p1 = e.P1;
							if ( arc1 != null && !e.P1.Equals( shifted.P1 ) ) {
								arc1.Projection( shifted.P1, out p1 );
							}
							DrawLine( p1, shifted.P1, "", keyShifted, features );
						}
						if ( e.P2.IsDefined() && shifted.P2.IsDefined() ) {
							Point3D p2 = e.P2;
							if ( arc2 != null && !e.P2.Equals( shifted.P2 ) ) {
								arc2.Projection( shifted.P2, out p2 );
							}
							DrawLine( p2, shifted.P2, "", keyShifted, features );
						}
					}
					// A shifted endpoint within the point class tolerance of e's endpoint in X and
					// Y is not drawn under keyShifted.
					if ( !( shifted is Element.Point ) && shifted.P1.IsDefined() && !Point3D.Tolerance2DEquals( e.P1, shifted.P1, PointFeatureClass.Tolerance ) ) {
						DrawPoint( shifted.P1, descSP1, keyShifted, features );
					}
					if ( shifted.P2.IsDefined() && !Point3D.Tolerance2DEquals( e.P2, shifted.P2, PointFeatureClass.Tolerance ) ) {
						DrawPoint( shifted.P2, descSP2, keyShifted, features );
					}
					DrawElement( shifted, descS, marker, keyShifted, features );
					RemoveFeaturesList( keyShifted, features );
				}
				// Prevent continuous drawing with null values
				if ( _keyToFeatures.ValueCountOfKey( keyShifted ) > 0 ) {
					// In the equal-elements branch keyShifted was just emptied, so no pair is
					// stored and the next call finds nothing to compare with and redraws.
					_keyToValue[ keyShifted ] = new Element[] { e, shifted };
				}
			}
		}

		public void DrawLineStringConditionally( Autodesk.Map.IM.Graphic.LineString ls, string desc, bool marker, object key ) {
			DrawLineStringConditionally( ls, desc, marker, key, false, null, null );
		}

		/// <summary>
		/// Redraws a line string under key only when it changed; null counts as a value, so
		/// switching between null and a line is a change while two nulls are not. A null line
		/// leaves all of the key's features in the reuse list, so all are deleted.
		/// </summary>
		public void DrawLineStringConditionally( Autodesk.Map.IM.Graphic.LineString ls, string desc, bool marker, object key,
			bool drawStartAndEnd, string descStart, string descEnd ) {
			Autodesk.Map.IM.Graphic.LineString oldValue = this._keyToValue[ key ] as Autodesk.Map.IM.Graphic.LineString;
			if ( ( ls != null && oldValue != null ) ) {
				if ( oldValue.Equals( ls ) ) {
					// nothing to do
					return;
				}
			} else {
				if ( ls == null && oldValue == null ) {
					return;
				}
			}
			using ( MapLogic.InitiateDrawBurst() ) {
				IList features = GetFeatures( key );
				if ( ls != null ) {
					if ( drawStartAndEnd ) {
						// These points get Z 0 and no reuse list, so they are inserted fresh each
						// time; on the next call they are among the key's features, and since no
						// point is drawn from that list they are deleted as leftovers.
						DrawPoint( new Point3D( ls.StartPoint.X, ls.StartPoint.Y, 0 ), descStart, key );
						DrawPoint( new Point3D( ls.EndPoint.X, ls.EndPoint.Y, 0 ), descEnd, key );
					}
					DrawLineString( ls, desc, marker, key, features );
				}
				RemoveFeaturesList( key, features );
				// Prevent continuous drawing with null values
				if ( _keyToFeatures.ValueCountOfKey( key ) > 0 ) {
					_keyToValue[ key ] = ls;
				}
			}
		}

		/// <summary>
		/// Highlights features by its key and zooms to them
		/// </summary>
		/// <param name="key">Key to featurearray</param>
		public void HighlightFeaturesAndZoom( object key ) {
			HighlightFeatures( key, true );
		}

		/// <summary>
		/// Highlights every feature under key and extends the bounding box with their geometries; a
		/// key without features does nothing. With zoom requested and exactly three points plus one
		/// two-point line under the key, the view is zoomed to the points' extent instead and
		/// highlighting runs without zoom.
		/// </summary>
		private void HighlightFeatures( object key, bool zoom ) {
			ICollection temp = _keyToFeatures[ key ];
			if ( temp.Count == 0 ) {
				return;
			}
			FeatureList list = new FeatureList();
			foreach ( Feature feature in temp ) {
				list.Add( feature );
				Geometry geom = feature.Geometry;
				if ( geom != null ) {
					AddToBoundingBox( geom );
				}
			}
			if ( zoom && list.Count == 4 ) {
				// Starts inverted, minimums at the largest and maximums at the smallest double, so
				// the first included point defines the box.
				MutableBoundingBox<object> mfb = new MutableBoundingBox<object>( double.MaxValue, double.MaxValue, double.MinValue, double.MinValue, null );
				int points = 0;
				Autodesk.Map.IM.Graphic.LineString line = null;
				foreach ( Feature feature in temp ) {
					Geometry geom = feature.Geometry;
					Autodesk.Map.IM.Graphic.Point point = geom as Autodesk.Map.IM.Graphic.Point;
					if ( point != null ) {
						++points;
						mfb.ExpandToInclude( point.ToPoint2D() );
					} else {
						Autodesk.Map.IM.Graphic.LineString ls = geom as Autodesk.Map.IM.Graphic.LineString;
						if ( ls != null ) {
							line = ls;
						}
					}
				}
				if ( points == 3 && line != null && line.Count == 2 ) {
					zoom = false;
					Assure.False( double.IsNaN( _zoomFactor ) );
					// The points' box is scaled by 100 divided by the zoom factor: a factor of 50
					// scales it by 2, a factor of 200 by 0.5.
					mfb.ExpandByFactor( 100.0 / _zoomFactor );
					MapLogic.ZoomGoTo( GeomFactory.Default.BuildGeometry( mfb.BottomLeft ), GeomFactory.Default.BuildGeometry( mfb.TopRight ) );
				}
			}
			MapLogic.HighlightFeatures( list, MapLogic.HighlightModes.Highlight, zoom );
		}

		public void UnHighlightFeatures() {
			MapLogic.UnhighlightFeatures();
		}

		/// <summary>
		/// None is 0 so the field's initial value means no prompt is running; values are stored as
		/// int in _currentOperation for Interlocked access.
		/// </summary>
		public enum SelectOperation {
			None = 0,
			Feature,
			Point,
			Distance,
			Direction
		};

		/// <summary>
		/// Raised by the select methods when a prompt is requested while another still holds the
		/// operation slot.
		/// </summary>
		public class SelectOperationUnderwayException : IndustryModelException {
			public SelectOperationUnderwayException( string operationDescription )
				: base( "There is already another operation underway ({0}).", operationDescription ) {
			}
		}

		/// <summary>
		/// None and any value not listed give the Unknown resource.
		/// </summary>
		public string ConvertToString( SelectOperation operation ) {
			switch ( operation ) {
			case SelectOperation.Feature:
				return Resources.OperationSelectFeature;
			case SelectOperation.Distance:
				return Resources.OperationSelectDistance;
			case SelectOperation.Point:
				return Resources.OperationSelectPoint;
			case SelectOperation.Direction:
				return Resources.OperationSelectDirection;
			default:
				return Resources.Unknown;
			}
		}

		/// <summary>
		/// Dispose uses this to decide whether it may delete features immediately.
		/// </summary>
		public bool TestForSelectOperation() {
			return ( _currentOperation == (int)SelectOperation.None );
		}

		/// <summary>
		/// Returns false after telling the user which running prompt must be finished first.
		/// </summary>
		public bool TestForSelectOperationInteractive() {
			if ( TestForSelectOperation() ) {
				return true;
			}
			_document.ApplicationObject.MessageBox(
				string.Format( Resources.FinishOperationFirst, ConvertToString( ( SelectOperation )_currentOperation ) ) );
			return false;
		}

		public Feature SelectFeature( string prompt, out int selectionIndex, out bool aborted ) {
			bool startOfSegment;
			return SelectFeature( prompt, out selectionIndex, out startOfSegment, out aborted );
		}

		/// <summary>
		/// Prompts until a feature is picked, the prompt ends with a status other than OK or Other,
		/// or the instance is disposed meanwhile; Other shows a message that the pick is outside
		/// the data model and repeats the prompt. The selection service is used when registered,
		/// else the map's own prompt. After a pick, aborted is false even if no feature came back.
		/// </summary>
		public Feature SelectFeature( string prompt, out int selectionIndex, out bool startOfSegment, out bool aborted ) {
			SelectOperation prev = SelectOperation.None;
			try {
				// Claims the slot only if it is free; prev receives the former value. When another
				// prompt is running prev holds it, so the exchange in finally writes that same
				// value back and the running prompt keeps its claim.
				prev = ( SelectOperation )System.Threading.Interlocked.CompareExchange( ref _currentOperation, ( int )SelectOperation.Feature, ( int )SelectOperation.None );
				if ( prev != SelectOperation.None ) {
					throw new SelectOperationUnderwayException( ConvertToString( prev ) );
				}
				Feature feature = null;
				selectionIndex = -1;
				startOfSegment = true;
				aborted = true;
				MapPromptFeatureResult maprest;
				bool picked = false;
				do {
					ISelectionService selectionsrv = _document.ApplicationObject.Services.GetService<ISelectionService>();
					if ( selectionsrv == null ) {
						maprest = MapLogic.SelectFeature( prompt );
					} else {
						maprest = selectionsrv.SelectFeature( prompt );
					}
					if ( _disposed ) {
						break;
					}
					if ( maprest.Status == MapPromptStatus.OK ) {
						picked = true;
						break;
					}
					if ( maprest.Status != MapPromptStatus.Other ) {
						break;
					}
					Document.ApplicationObject.MessageBox( Resources.SelectedFeatureNotPartOfIndustryDataModel );
				} while ( true );
				if ( picked ) {
					feature = maprest.Feature;
					if ( feature != null ) {
						if ( maprest.FirstPointIndex >= 0 && maprest.SecondPointIndex >= 0 ) {
							// The lower of the two point indexes is the segment start and
							// startOfSegment tells whether the pick ran in line order. Example:
							// indexes 4 and 3 give index 3 and startOfSegment false.
							startOfSegment = maprest.FirstPointIndex < maprest.SecondPointIndex;
							selectionIndex = startOfSegment ? maprest.FirstPointIndex : maprest.SecondPointIndex;
						}
						AddToBoundingBox( feature.Geometry );
					}
					aborted = false;
				}
				if ( !_disposed ) {
					MapLogic.UnhighlightFeatures();
				}
				return feature;
			} finally {
				// Only the prompt that claimed a free slot cleans up here, finishing the disposal
				// Dispose postponed while it was open.
				if ( _disposed && prev == SelectOperation.None ) {
					RemoveAllFeatures();
					GC.SuppressFinalize( this );
				}
				System.Threading.Interlocked.Exchange( ref _currentOperation, ( int )prev );
			}
		}

		public Element SelectFeature( string prompt, out bool aborted ) {
			Feature dummy;
			return SelectFeature( prompt, out dummy, out aborted );
		}

		/// <summary>
		/// Same prompt loop as the feature overload, but converts the pick: a point geometry
		/// becomes a point element, a line string the element built from its lower picked index,
		/// reversed when the pick ran against line order. Attribute-table rows, features without
		/// geometry, other geometry types and cancelled prompts give an undefined element.
		/// </summary>
		public Element SelectFeature( string prompt, out Feature f, out bool aborted ) {
			SelectOperation prev = SelectOperation.None;
			try {
				prev = ( SelectOperation )System.Threading.Interlocked.CompareExchange( ref _currentOperation, ( int )SelectOperation.Feature, ( int )SelectOperation.None );
				if ( prev != SelectOperation.None ) {
					throw new SelectOperationUnderwayException( ConvertToString( prev ) );
				}
				Element result = new Element.Undefined();
				f = null;
				aborted = true;
				MapPromptFeatureResult maprest;
				bool picked = false;
				do {
					ISelectionService selectionsrv = _document.ApplicationObject.Services.GetService<ISelectionService>();
					if ( selectionsrv == null ) {
						maprest = MapLogic.SelectFeature( prompt );
					} else {
						maprest = selectionsrv.SelectFeature( prompt );
					}
					if ( _disposed ) {
						break;
					}
					if ( maprest.Status == MapPromptStatus.OK ) {
						picked = true;
						break;
					}
					if ( maprest.Status != MapPromptStatus.Other ) {
						break;
					}
					Document.ApplicationObject.MessageBox( Resources.SelectedFeatureNotPartOfIndustryDataModel );
				} while ( true );
				if ( picked ) {
					f = maprest.Feature;
					if ( f != null && !f.FeatureClass.IsAttributeTable && f.Geometry != null ) {
						Geometry geom = f.Geometry;
						AddToBoundingBox( geom );
						Autodesk.Map.IM.Graphic.Point point = geom as Autodesk.Map.IM.Graphic.Point;
						if ( point != null ) {
							result = new Element.Point( new Point3D( point.X, point.Y, point.Z ) );
						} else {
							Autodesk.Map.IM.Graphic.LineString line = geom as Autodesk.Map.IM.Graphic.LineString;
							if ( line != null ) {
								int i1 = maprest.FirstPointIndex;
								int i2 = maprest.SecondPointIndex;
								if ( i1 > i2 ) {
									result = Element.CreateElement( line, i2, LineFeatureClass.Tolerance ).Reversed();
								} else {
									result = Element.CreateElement( line, i1, LineFeatureClass.Tolerance );
								}
							}
						}
					}
					aborted = false;
				}
				if ( !_disposed ) {
					MapLogic.UnhighlightFeatures();
				}
				return result;
			} finally {
				if ( _disposed && prev == SelectOperation.None ) {
					RemoveAllFeatures();
					GC.SuppressFinalize( this );
				}
				System.Threading.Interlocked.Exchange( ref _currentOperation, ( int )prev );
			}
		}

		/// <summary>
		/// A cancelled or empty prompt, or disposal during it, yields a point element with NaN
		/// coordinates; aborted is true only for a cancel status.
		/// </summary>
		public Element.Point SelectPoint( string prompt, out bool aborted ) {
			SelectOperation prev = SelectOperation.None;
			MapPromptStatus promptState = new MapPromptStatus();
			try {
				prev = ( SelectOperation )System.Threading.Interlocked.CompareExchange( ref _currentOperation, ( int )SelectOperation.Point, ( int )SelectOperation.None );
				if ( prev != SelectOperation.None ) {
					throw new SelectOperationUnderwayException( ConvertToString( prev ) );
				}
				Autodesk.Map.IM.Graphic.Point point = MapLogic.GetPoint( prompt, out promptState );
				aborted = ( promptState == MapPromptStatus.Cancel );
				if ( !_disposed ) {
					MapLogic.UnhighlightFeatures();
				}
				if ( aborted || _disposed || point == null ) {
					return new Element.Point( new Point3D( double.NaN, double.NaN, double.NaN ) );
				}
				AddToBoundingBox( point.ToPoint3D() );
				return new Element.Point( new Point3D( point.X, point.Y, point.Z ) );
			} finally {
				if ( _disposed && prev == SelectOperation.None ) {
					RemoveAllFeatures();
					GC.SuppressFinalize( this );
				}
				System.Threading.Interlocked.Exchange( ref _currentOperation, ( int )prev );
			}
		}

		/// <summary>
		/// Measures from from, or from the drawing center when from is null or undefined. NaN is
		/// returned when the map call returns false or the instance was disposed meanwhile; the
		/// local named aborted is true on the path that returns the distance.
		/// </summary>
		public double SelectDistance( string prompt, Point3D from ) {
			SelectOperation prev = SelectOperation.None;
			try {
				prev = ( SelectOperation )System.Threading.Interlocked.CompareExchange( ref _currentOperation, ( int )SelectOperation.Distance, ( int )SelectOperation.None );
				if ( prev != SelectOperation.None ) {
					throw new SelectOperationUnderwayException( ConvertToString( prev ) );
				}
				Point3D drawingCenter = from != null && from.IsDefined() ? from : DrawingCenter;
				double result = 0;
				bool aborted = MapLogic.GetDistance( prompt, new Autodesk.Map.IM.Graphic.Point( drawingCenter.X, drawingCenter.Y, drawingCenter.Z ), out result );
				if ( !_disposed ) {
					MapLogic.UnhighlightFeatures();
				}
				if ( !aborted || _disposed ) {
					return double.NaN;
				}
				return result;
			} finally {
				if ( _disposed && prev == SelectOperation.None ) {
					RemoveAllFeatures();
					GC.SuppressFinalize( this );
				}
				System.Threading.Interlocked.Exchange( ref _currentOperation, ( int )prev );
			}
		}

		/// <summary>
		/// Uses from, or the drawing center when from is undefined, as base point, returns NaN
		/// under the same conditions as SelectDistance, and otherwise converts the map's result
		/// with FromAzimuth using counter-clockwise radians and a PI/2 offset.
		/// </summary>
		public double SelectTangent( string prompt, Point3D from ) {
			SelectOperation prev = SelectOperation.None;
			try {
				prev = ( SelectOperation )System.Threading.Interlocked.CompareExchange( ref _currentOperation, ( int )SelectOperation.Direction, ( int )SelectOperation.None );
				if ( prev != SelectOperation.None ) {
					throw new SelectOperationUnderwayException( ConvertToString( prev ) );
				}
				Point3D drawingCenter = from.IsDefined() ? from : DrawingCenter;
				double result = 0;
				bool aborted = MapLogic.GetOrientation( prompt, new Autodesk.Map.IM.Graphic.Point( drawingCenter.X, drawingCenter.Y, drawingCenter.Z ), out result );
				if ( !_disposed ) {
					MapLogic.UnhighlightFeatures();
				}
				if ( !aborted || _disposed ) {
					return double.NaN;
				}
				result = Conversion.FromAzimuth( result, MeasuringUnit.RadianCounterClockwise, Math.PI / 2 );
				return result;
			} finally {
				if ( _disposed && prev == SelectOperation.None ) {
					RemoveAllFeatures();
					GC.SuppressFinalize( this );
				}
				System.Threading.Interlocked.Exchange( ref _currentOperation, ( int )prev );
			}
		}

		/// <summary>
		/// Polygons and line strings are measured in 2D or 3D according to the line class's
		/// dimension count, points according to the point class's; 2D extents enter with Z 0. Null
		/// and other geometry types leave the box unchanged.
		/// </summary>
		private void AddToBoundingBox( Geometry item ) {
			if ( item == null ) {
				return;
			}
			Autodesk.Map.IM.Graphic.Polygon poly = item as Autodesk.Map.IM.Graphic.Polygon;
			if ( poly != null ) {
				if ( LineFeatureClass.Dimensions == 2 ) {
					this.AddToBoundingBox( poly.ToPolygon2D() );
				} else {
					this.AddToBoundingBox( poly.ToPolygon3D() );
				}
				return;
			}
			Autodesk.Map.IM.Graphic.LineString ls = item as Autodesk.Map.IM.Graphic.LineString;
			if ( ls != null ) {
				if ( LineFeatureClass.Dimensions == 2 ) {
					AddToBoundingBox( ls.ToLine2D() );
				} else {
					AddToBoundingBox( ls.ToLine3D() );
				}
				return;
			}
			Autodesk.Map.IM.Graphic.Point p = item as Autodesk.Map.IM.Graphic.Point;
			if ( p != null ) {
				if ( PointFeatureClass.Dimensions == 2 ) {
					AddToBoundingBox( p.ToPoint2D() );
				} else {
					AddToBoundingBox( p.ToPoint3D() );
				}
			}
		}

		/// <summary>
		/// The first extent seeds the box as a new mutable copy; later ones widen it.
		/// </summary>
		private void AddToBoundingBox( IBoundingBoxable item ) {
			if ( _box == null ) {
				_box = new MutableBoundingBox3D<object>( item.CalculateBoundingBox(), null );
			} else {
				_box.ExpandToInclude( item.CalculateBoundingBox() );
			}
		}

		/// <summary>
		/// Planar extents become a 3D box with Z from 0 to 0 before merging.
		/// </summary>
		private void AddToBoundingBox( Autodesk.Map.IM.PlaneGeometry.IBoundingBoxable item ) {
			Autodesk.Map.IM.PlaneGeometry.IBoundingBox planeBox = item.CalculateBoundingBox();
			MutableBoundingBox3D<object> mfb3d = new MutableBoundingBox3D<object>( planeBox.MinX, planeBox.MinY, 0, planeBox.MaxX, planeBox.MaxY, 0, null );
			if ( _box == null ) {
				_box = mfb3d;
			} else {
				_box.ExpandToInclude( mfb3d );
			}
		}

		/// <summary>
		/// Center of the map's drawing extents, else of the accumulated bounding box, else the
		/// origin when nothing has been drawn or picked yet.
		/// </summary>
		private Point3D DrawingCenter {
			get {
				Autodesk.Map.IM.Graphic.Polygon extents = MapLogic.DrawingExtrems;
				IBoundingBox box;
				if ( extents == null ) {
					if ( _box == null ) {
						box = new MutableBoundingBox3D<object>( 0, 0, 0, 0, 0, 0, null );
					} else {
						box = _box;
					}
				} else {
					box = extents.ToPolygon3D().CalculateBoundingBox();
				}
				return new Point3D( box.Center.X, box.Center.Y, box.Center.Z );
			}
		}

		public bool IsCoGoFeatureClass( FeatureClass fc ) {
			return CogoUpdatePlugIn.IsCoGoFeatureClass( fc );
		}

		/// <summary>
		/// Returns a copy, which callers such as DrawLineStringConditionally use as a reuse list
		/// that GetFeature can shrink without changing the recorded entries.
		/// </summary>
		public IList GetFeatures( object key ) {
			ICollection imported = _keyToFeatures[ key ];
			ArrayList list = new ArrayList( imported.Count );
			list.AddRange( imported );
			return list;
		}

		public long[] GetFIDs( object key ) {
			ICollection imported = _keyToFeatures[ key ];
			long[] fids = new long[ imported.Count ];
			int i = 0;
			foreach ( Feature feature in imported ) {
				fids[ i++ ] = feature.FID;
			}
			return fids;
		}
		#region Properties
		/// <summary>
		/// Last value drawn under each key: a geometry from StoreFeature, an element, element pair
		/// or line string from the conditional methods, or the parent FID under this instance.
		/// RemoveFeatures and RemoveFeaturesList act only on keys present here.
		/// </summary>
		private Hashtable _keyToValue = new Hashtable();

		/// <summary>
		/// Features currently recorded under each key, many per key; the parent feature sits under
		/// this instance as key.
		/// </summary>
		private MultiHash _keyToFeatures = new MultiHash();

		/// <summary>
		/// Extent of everything drawn, highlighted or picked, null until the first geometry is
		/// added; it replaces the map's drawing extents when the map has none.
		/// </summary>
		MutableBoundingBox3D<object> _box;

		/// <summary>
		/// NaN unless given to the two-argument constructor; read only by HighlightFeatures.
		/// </summary>
		double _zoomFactor;

		/// <summary>
		/// Held as int so Interlocked can claim and release it; any value other than None marks an
		/// open prompt.
		/// </summary>
		int _currentOperation = (int)SelectOperation.None;

		/// <summary>
		/// Shared by all error handlers; once set, later handled errors no longer show a message.
		/// </summary>
		bool _exceptionHandled = false;
		#endregion
	}
}

using System.Collections;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.Construct
{
	/// <summary>
	/// The MultiHash and bounding box operations that MapOperations calls, built on the members
	/// that 152's MultiHash and 037's MutableBoundingBox3D hold.
	/// </summary>
	internal static class MultiHashOperations
	{
		public static void Clear( this MultiHash hash ) {
			foreach ( object key in new ArrayList( hash.Keys ) ) {
				hash.Remove( key );
			}
		}

		public static bool Contains( this MultiHash hash, object key, object value ) {
			return hash.ContainsKey( key ) && new ArrayList( hash[ key ] ).Contains( value );
		}

		public static int ValueCountOfKey( this MultiHash hash, object key ) {
			return hash[ key ].Count;
		}

		/// <summary>Removes one value of key; the key stays, with the values left (possibly none).</summary>
		public static bool Remove( this MultiHash hash, object key, object value ) {
			if ( !hash.ContainsKey( key ) ) {
				return false;
			}
			ArrayList values = new ArrayList( hash[ key ] );
			int index = values.IndexOf( value );
			if ( index < 0 ) {
				return false;
			}
			values.RemoveAt( index );
			hash.Remove( key );
			foreach ( object rest in values ) {
				hash.Add( key, rest );
			}
			return true;
		}

		/// <summary>Scales the box about its center by factor.</summary>
		public static void ExpandByFactor<T>( this MutableBoundingBox3D<T> box, double factor ) {
			double grow = ( factor - 1 ) / 2;
			double dx = ( box.MaxX - box.MinX ) * grow, dy = ( box.MaxY - box.MinY ) * grow, dz = ( box.MaxZ - box.MinZ ) * grow;
			box.SetMinX( box.MinX - dx );
			box.SetMaxX( box.MaxX + dx );
			box.SetMinY( box.MinY - dy );
			box.SetMaxY( box.MaxY + dy );
			box.SetMinZ( box.MinZ - dz );
			box.SetMaxZ( box.MaxZ + dz );
		}
	}
}

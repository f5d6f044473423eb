using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Doc;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// A place where we define all public extension methods required by the IM.Map namespace.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// Gets the <see cref="MapLogic"/> instance associated with the connection by a previous 
		/// call to <see cref="M:RegisterMapLogic"/>.
		/// </summary>
		/// <param name="connection">the TOPOBASE document whose MapLogic is queried</param>
		public static MapLogic GetMapLogic(this TBConnection connection)
		{
			if (null == connection)
			{
				throw new ArgumentNullException("connection");
			}


			// The key is built from the MapLogic type alone, so a connection holds at most one
			// registered MapLogic.
			UserTagKey key = new UserTagKey(typeof(MapLogic));

			MapLogic ret;

			if (connection.UserTags.TryGetValue(key, out ret))
			{
				return ret;
			}


			// Null means no MapLogic was registered for this connection.
			return null;
		}

		/// <summary>
		/// Registers a MapLogic instance for a given Doc.Connection.
		/// </summary>
		/// <param name="connection">the connection to register</param>
		/// <param name="mapLogic">the MapLogic instance to associate with <paramref name="connection"/></param>
		internal static void RegisterMapLogic(this TBConnection connection, MapLogic mapLogic)
		{
			if (null == connection)
			{
				throw new ArgumentNullException("connection");
			}

			if (null == mapLogic)
			{
				throw new ArgumentNullException("mapLogic");
			}

			UserTagKey key = new UserTagKey(typeof(MapLogic));

			// Removing first lets a later registration replace the earlier instance.
			connection.UserTags.Remove(key);
			connection.UserTags.Add(key, mapLogic, false);
		}
	}

}

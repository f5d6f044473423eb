using System;

using Autodesk.MisaLor.Studio.MdfModel;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
	/// <summary>
	/// Use a wrapper for the MdfModel so we can use UI context to synchronize
	/// updates and changes to the MdfModel, because the MdfModel is GIS agnostic
	/// </summary>
	public class MapDefInfo
	{
		/// <summary>
		/// The map may be null; Layers and LayerGroups then return null and the Get and Insert
		/// helpers do nothing, but GetBaseMapLayer and GetBaseMapGroup read Map directly.
		/// </summary>
		public MapDefInfo(MdfMapDefinition map)
		{
			this.map = map;
		}

		public MdfMapDefinition Map
		{
			get { return this.map; }
			set { this.map = value; }
		}

		public MdfMapLayerCollection Layers
		{
			get { return (this.map == null) ? null : this.map.Layers; }
		}

		public MdfMapLayerGroupCollection LayerGroups
		{
			get { return (this.map == null) ? null : this.map.LayerGroups; }
		}

		/// <summary>
		/// Matching ignores case, and the first match wins; null is returned when none match.
		/// </summary>
		public MdfMapLayer GetLayer(string layerName)
		{
			MdfMapLayer layer = null;
			if (this.Layers == null)
			{
				return layer;
			}
			foreach (MdfMapLayer tmpLayer in this.Layers)
			{
				if (String.Compare(tmpLayer.Name, layerName, true) == 0)
				{
					layer = tmpLayer;
					break;
				}
			}
			return layer;
		}

		public MdfBaseMapLayer GetBaseMapLayer(string layerName)
		{
			MdfBaseMapLayer layer = null;

			foreach (MdfBaseMapLayerGroup baseMapLayerGroup in this.Map.BaseMapLayerGroups)
			{
				foreach (MdfBaseMapLayer tmpLayer in baseMapLayerGroup.BaseMapLayers)
				{
					if (String.Compare(tmpLayer.Name, layerName, true) == 0)
					{
						layer = tmpLayer;
						// This break only leaves the inner loop, so the search continues through
						// later groups and returns the last match found.
						break;
					}
				}
			}

			return layer;
		}

		public MdfBaseMapLayerGroup GetBaseMapGroup(string groupName)
		{
			MdfBaseMapLayerGroup group = null;

			if (groupName != null)
			{
				foreach (MdfBaseMapLayerGroup tmpGroup in this.Map.BaseMapLayerGroups)
				{
					if (String.Compare(tmpGroup.Name, groupName, true) == 0)
					{
						group = tmpGroup;
						break;
					}
				}
			}
			return group;
		}

		public MdfMapLayerGroup GetGroup(string groupName)
		{
			MdfMapLayerGroup group = null;

			if (groupName != null && this.LayerGroups != null)
			{
				foreach (MdfMapLayerGroup tmpGroup in this.LayerGroups)
				{
					if (String.Compare(tmpGroup.Name, groupName, true) == 0)
					{
						group = tmpGroup;
						break;
					}
				}
			}
			return group;
		}

		public Site.ResourceInfo GetLayerResourceInfo(string layerName)
		{
			Site.ResourceInfo ri = null;
			MdfMapLayer layer = this.GetLayer(layerName);
			if (layer != null && layer.LayerResourceID != null  && layer.LayerResourceID.Length > 0)
			{
				ri = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(layer.LayerResourceID);
			}
			return ri;
		}

		/// <summary>
		/// Names must not match, ignoring case, any map layer or any base map layer. Example: if
		/// "Roads" and "Roads (2)" exist, "Roads (3)" is returned.
		/// </summary>
		public string GetUniqueLayerName(string proposedName)
		{
			string uniqueName = (string) proposedName.Clone();

			int postfix = 2;
			bool unique = false;

			while (!unique)
			{
				unique = true;
				// When Layers is null, unique stays true and the proposed name is returned as it
				// is.
				if (this.Layers != null)
				{
					foreach (MdfMapLayer layer in this.Layers)
					{
						if (layer.Name != null && String.Compare(layer.Name, uniqueName, true) == 0)
						{
							unique = false;
							break;
						}
					}

					foreach (MdfBaseMapLayerGroup baseMapLayerGroup in this.Map.BaseMapLayerGroups)
					{
						foreach (MdfBaseMapLayer baseMapLayer in baseMapLayerGroup.BaseMapLayers)
						{
							if (baseMapLayer.Name != null && String.Compare(baseMapLayer.Name, uniqueName, true) == 0)
							{
								unique = false;
								break;
							}
						}
					}

					if (!unique)
					{
						// The suffix is always added to the original proposed name, never to the
						// previous attempt, so no suffix is stacked.
						uniqueName = proposedName + " (" + postfix++ + ")";
					}
				}
			}
			return uniqueName;
		}

		/// <summary>
		/// Group names are checked against both layer groups and base map groups, ignoring case.
		/// </summary>
		public string GetUniqueGroupName(string proposedName)
		{
			string uniqueName = (string) proposedName.Clone();

			int postfix = 2;
			bool unique = false;

			while (!unique)
			{
				unique = true;
				if (this.LayerGroups != null)
				{
					foreach (MdfMapLayerGroup group in this.LayerGroups)
					{
						if (group.Name != null && String.Compare(group.Name, uniqueName, true) == 0)
						{
							unique = false;
							break;
						}
					}

					if (unique)
					{
						foreach (MdfBaseMapLayerGroup group in this.Map.BaseMapLayerGroups)
						{
							if (group.Name != null && String.Compare(group.Name, uniqueName, true) == 0)
							{
								unique = false;
								break;
							}
						}
					}

					if (!unique)
					{
						uniqueName = proposedName + " (" + postfix++ + ")";
					}
				}
			}
			return uniqueName;
		}

		public bool IsValidLayerIndex(int index)
		{
			bool isValid = false;
			if (this.Layers != null)
			{
				if (index >= 0 && index < this.Layers.Count)
				{
					isValid = true;
				}
			}
			return isValid;
		}

		/// <summary>
		/// Count itself is allowed, because inserting at Count appends.
		/// </summary>
		public bool IsValidNewLayerIndex(int index)
		{
			bool isValid = false;
			if (this.Layers != null)
			{
				if (index >= 0 && index <= this.Layers.Count)
				{
					isValid = true;
				}
			}
			return isValid;
		}

		public bool IsValidNewGroupIndex(int index)
		{
			bool isValid = false;
			if (this.LayerGroups != null)
			{
				if (index >= 0 && index <= this.LayerGroups.Count)
				{
					isValid = true;
				}
			}
			return isValid;
		}

		public void MoveLayer(int startIndex, int endIndex)
		{
			// The layer is removed before it is inserted, so endIndex refers to positions in the
			// shortened list, whose last insert position is the original Count - 1.
			if (this.Layers != null && this.IsValidLayerIndex(startIndex) && this.IsValidLayerIndex(endIndex) && startIndex != endIndex)
			{
				MdfMapLayer layer = this.Layers[startIndex];
				this.Layers.Remove(layer);
				this.Layers.Insert(endIndex, layer);
			}
		}

		public void RemoveLayer(int index)
		{
			if (this.Layers != null && this.IsValidLayerIndex(index))
			{
				MdfMapLayer layer = this.Layers[index];
				this.RemoveLayer(layer);
			}
		}

		/// <param name="index">If index is negative, the layer is added to the end</param>
		public void InsertLayer(int index, MdfMapLayer layer)
		{
			if (this.Layers != null)
			{
				if (index < 0)
				{
					index = this.Layers.Count;
				}
				if (layer != null && this.IsValidNewLayerIndex(index))
				{
					this.Layers.Insert(index, layer);
				}
			}
		}

		public void RemoveGroup(string groupName)
		{
			this.RemoveGroup(this.GetGroup(groupName));
		}

		public void RemoveLayer(string layerName)
		{
			this.RemoveLayer(this.GetLayer(layerName));
		}

		public void RemoveLayer(MdfMapLayer layer)
		{
			if (this.Layers != null && layer != null)
			{
				this.Layers.Remove(layer);
			}
		}

		public void RemoveGroup(MdfMapLayerGroup group)
		{
			if (this.LayerGroups != null && group != null)
			{
				this.LayerGroups.Remove(group);
			}
		}

		/// <param name="index">If index is negative, the group is added to the end</param>
		public void InsertGroup(int index, MdfMapLayerGroup group)
		{
			if (this.LayerGroups != null)
			{
				if (index < 0)
				{
					index = this.LayerGroups.Count;
				}
				if (group != null && this.IsValidNewGroupIndex(index))
				{
					this.LayerGroups.Insert(index, group);
				}
			}
		}

		public bool ValidateLayerNameChange(string oldName, string newName)
		{
			bool isValid = false;
			if (newName != null && newName.Length > 0)
			{
				// Changes only in case count as unchanged and are accepted without any duplicate
				// check.
				if (String.Compare(oldName, newName, true) != 0) // if oldName == newName, then the user didn't change the name, which is fine
				{
					// if we cannot find an existing layer with same name as "newName"
					if (this.GetLayer(newName) == null && this.GetBaseMapLayer(newName) == null)
					{
						isValid = true;
					}
				}
				else // if oldName == newName, then the user didn't change the name, which is fine
				{
					isValid = true;
				}
			}
			return isValid;
		}

		public bool ValidateGroupNameChange(string oldName, string newName)
		{
			bool isValid = false;
			if (newName != null && newName.Length > 0)
			{
				if (String.Compare(oldName, newName, true) != 0) // if oldName == newName, then the user didn't change the name, which is fine
				{
					// if we cannot find an existing group with same name as "newName"
					if (this.GetGroup(newName) == null && this.GetBaseMapGroup(newName) == null)
					{
						isValid = true;
						foreach (char ch in this.SPECIALCHARS)
						{
							if (newName.Contains(ch.ToString()))
							{
								isValid = false;
								break;
							}
						}
					}
				}
				else // if oldName == newName, then the user didn't change the name, which is fine
				{
					isValid = true;
				}
			}
			return isValid;
		}

		private MdfMapDefinition map;
		/// <summary>
		/// Only ValidateGroupNameChange checks these characters; layer names are not checked
		/// against them.
		/// </summary>
		private readonly char[] SPECIALCHARS = { '/', '\\', '*', '?', '"', '<', '>', '|', '=' };
	}
}

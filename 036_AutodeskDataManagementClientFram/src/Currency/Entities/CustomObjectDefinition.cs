/*
 * Describes a custom object type: its id, a system name that also serves as its entity class name,
 * display names and an optional icon. The instance owns its icon, disposing the previous one when
 * it is replaced and on Dispose, and hands out clones that callers may dispose. Images rendered
 * from the icon are cached per ShellIconSize under a lock and are also returned as clones.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
	using global::Autodesk.Connectivity.WebServices;
	using global::Autodesk.DataManagement.Client.Framework.Currency;
	using global::Autodesk.DataManagement.Client.Framework.Internal;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
	using global::System;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.Drawing;

	public sealed class CustomObjectDefinition : IComparable, IDisposable, ICloneable
	{
		private Icon m_icon;
		/// <summary>
		/// Guards m_images so that concurrent GetImage calls do not read and fill the cache at the
		/// same time.
		/// </summary>
		private readonly object mylock = new object();
		private Dictionary<ShellIconSize, Image> m_images = new Dictionary<ShellIconSize, Image>();

		public CustomObjectDefinition(long id, string systemName, string displayName, string pluralDisplayName)
		{
			this.Id = id;
			this.SystemName = systemName;
			this.DisplayName = displayName;
			this.PluralDisplayName = pluralDisplayName;
		}

		public long Id { get; private set; }

		public string SystemName { get; private set; }

		public string DisplayName { get; set; }

		public string PluralDisplayName { get; set; }

		public Icon Icon
		{
			get
			{
				if (this.m_icon != null)
				{
					return (Icon)this.m_icon.Clone();
				}
				return null;
			}
			set
			{
				if (this.m_icon != null)
				{
					this.m_icon.Dispose();
				}
				this.m_icon = value;
			}
		}

		public string GetIconUniqueId()
		{
			if (this.m_icon == null)
			{
				return string.Empty;
			}
			// Combines the icon's handle and hash code into a key for the current Icon object; the
			// result is empty when there is no icon.
			return this.m_icon.Handle.ToString() + "-" + this.m_icon.GetHashCode().ToString();
		}

		public Image GetImage(ShellIconSize size)
		{
			if (this.m_icon == null)
			{
				return null;
			}
			Image image = null;
			lock (this.mylock)
			{
				if (!this.m_images.TryGetValue(size, out image))
				{
					int iconSize = 16;
					switch (size)
					{
						case ShellIconSize.Small_16:
						{
							iconSize = 16;
							break;
						}
						case ShellIconSize.Medium_32:
						{
							iconSize = 32;
							break;
						}
						case ShellIconSize.Large_48:
						{
							iconSize = 48;
							break;
						}
						case ShellIconSize.ExtraLarge_256:
						{
							iconSize = 128;
							break;
						}
						default:
						{
							iconSize = 16;
							break;
						}
					}
					// Renders a square image at the mapped pixel size, e.g. Medium_32 gives 32 by
					// 32; sizes not listed fall back to 16.
					image = ImageUtils.GetImageFromIcon(this.m_icon, iconSize, iconSize);
					this.m_images[size] = image;
				}
				if (image != null)
				{
					// The cached image stays owned by this instance, and the caller gets a copy it
					// may dispose.
					image = (Image)image.Clone();
				}
			}
			return image;
		}

		internal string EntityClassName => this.SystemName;

		public int CompareTo(object obj)
		{
			CustomObjectDefinition that = obj as CustomObjectDefinition;
			if (that == null)
			{
				return -1;
			}
			// Sorts by DisplayName, ignoring case; a null argument or one of another type returns
			// -1.
			return string.Compare(this.DisplayName, that.DisplayName, true);
		}

		public void Dispose()
		{
			if (this.m_icon != null)
			{
				this.m_icon.Dispose();
			}
		}

		/// <summary>
		/// The Icon getter returns a copy, so the clone owns a separate icon and disposing either
		/// object leaves the other's icon intact.
		/// </summary>
		public object Clone() => new CustomObjectDefinition(this.Id, this.SystemName, this.DisplayName, this.PluralDisplayName) { Icon = this.Icon };
	}
}

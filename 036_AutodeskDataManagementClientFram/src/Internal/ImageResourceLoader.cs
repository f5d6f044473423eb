using System;
using System.Drawing;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
	/// <summary>
	/// Contains the available image IDs
	/// </summary>
	internal enum ImageIds
	{
		/// <summary>
		/// Id for the change order icon
		/// </summary>
		ChangeOrder_16,

		/// <summary>
		/// Id for the Config Factory Assembly icon
		/// </summary>
		ConfigFactoryAsm,

		/// <summary>
		/// Id for the Config Factory Part icon
		/// </summary>
		ConfigFactoryPart,

		/// <summary>
		/// Id for the Config Memeber Assembly icon
		/// </summary>
		ConfigMemberAsm,

		/// <summary>
		/// Id for the Config Memeber Part icon
		/// </summary>
		ConfigMemberPart,

		/// <summary>
		/// Id for the File Class Substitue icon.
		/// This icon represents a file that is waiting for a substitute to resurrect it.
		/// </summary>
		FileClassSubstitute,

		/// <summary>
		/// Id for the Item icon
		/// </summary>
		Item_16,
	}

	/// <summary>
	/// Provides web image support to consumers
	/// </summary>
	internal static class Images
	{
		/// <summary>
		/// Gets the cached image represented by the provided ID.
		/// If the image is not cached it will create an instance in the cache first.
		/// </summary>
		/// <param name="id">The value representing the image to load</param>
		/// <returns>The cached image represented by the provided ID</returns>
		internal static Image GetImage(ImageIds id)
		{
			return m_imageCache.GetImage(id);
		}

		/// <summary>
		/// This the function that is used to load the image from the embedded resource.  It is
		/// used as a callback when the image cache gets a request for an image that does not
		/// exist.
		/// </summary>
		/// <remarks>
		/// Throws InvaldOperationException if no image is found for
		/// the given ID
		/// </remarks>
		/// <param name="id">Image ID</param>
		private static Image GetImageFromResource(ImageIds id)
		{
			// Every ImageIds member needs a case here, or asking the cache for it reaches the
			// default and throws.
			switch (id)
			{
				case ImageIds.ChangeOrder_16:
					return Resource.ChangeOrder_16;

				case ImageIds.ConfigFactoryAsm:
					// Enum names and resource names differ here: the config and substitute entries
					// carry a _16 suffix only on the resource side.
					return Resource.ConfigFactoryAsm_16;

				case ImageIds.ConfigFactoryPart:
					return Resource.ConfigFactoryPart_16;

				case ImageIds.ConfigMemberAsm:
					return Resource.ConfigMemberAsm_16;

				case ImageIds.ConfigMemberPart:
					return Resource.ConfigMemberPart_16;

				case ImageIds.FileClassSubstitute:
					return Resource.FileClassSubstitute_16;

				case ImageIds.Item_16:
					return Resource.Item_16;

				default:
					throw new InvalidOperationException("Unknown Image Id");
			}
		}

		/// <summary>
		/// The cache calls GetImageFromResource only for ids it does not hold yet, so each resource
		/// is loaded once and later calls for the same id get the cached Image.
		/// </summary>
		private static readonly Framework.Internal.ImageCache<ImageIds> m_imageCache = new Framework.Internal.ImageCache<ImageIds>(GetImageFromResource);
	}
}

/*
 * Registers this assembly's 16-pixel images with the shared WinForms theme image manager under one
 * category, then returns them by enum id. Each image has a default, a dark and a light resource.
 * Registration runs from the static constructor on first use of the class, before GetImage reads
 * from the manager, and it is skipped in design mode. GetImageInfo separately picks a key and an
 * image for design-substitute, configuration-factory and configuration-member files. It tells
 * assemblies from parts by the file extension.
 */
using System;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using System.IO;
using VDF = Autodesk.DataManagement.Client.Framework;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.DataManagement.Client.Framework.Vault.Utils
{
	public class FrameworkVaultImages
	{
		/// <summary>
		/// GetImage passes these numeric values to the manager, so each id needs a matching entry
		/// in Map16.
		/// </summary>
		public enum ImageIds16
		{
			Cross = 0,
			FolderClosed = 1,
			Tick = 2,
			Attachments = 3,
			BlankImage = 4,
			ItemMaster = 5,
            FutureFolder = 6,
            Warning = 7,
            ParentArrow = 8,
        }

		public const string ImageCategory = "FrameworkVaultImagesCategory";

		/// <summary>
		/// Each entry pairs an id with its default, dark and light resources, and all of them are
		/// merged into the stock16x16 set.
		/// </summary>
		static private Forms.SkinUtils.ImageResourceManager.ResourceMap<ImageIds16>[] Map16 =
		{
			new Forms.SkinUtils.ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Cross, Resource.Cross_16, DarkResource.cross_16, LightResource.cross_16),
			new Forms.SkinUtils.ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.FolderClosed, Resource.FolderClosed_16, DarkResource.FolderClosed_16, LightResource.FolderClosed_16),
			new Forms.SkinUtils.ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Tick, Resource.Tick_16, DarkResource.tick_16, LightResource.tick_16),
			new Forms.SkinUtils.ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Attachments, Resource.Attachments_16, DarkResource.Attachments_16, LightResource.Attachments_16),
			new Forms.SkinUtils.ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.BlankImage, Resource.BlankImage_16, DarkResource.BlankImage_16, LightResource.BlankImage_16),
			new Forms.SkinUtils.ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.ItemMaster, Resource.ItemMaster_16, DarkResource.ItemMaster_16, LightResource.ItemMaster_16),
            new Forms.SkinUtils.ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.FutureFolder, Resource.FutureFolder_16, DarkResource.FutureFolder_16, LightResource.FutureFolder_16),
            new Forms.SkinUtils.ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Warning, Resource.Warning_16, DarkResource.Warning_16, LightResource.Warning_16),
            new Forms.SkinUtils.ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.ParentArrow, Resource.ParentArrow_16, DarkResource.ParentArrow_16, LightResource.ParentArrow_16),
		};

		public enum ImageIds32
		{
		}

		/// <summary>
		/// Both the enum and this map are empty, so registration adds no stock32x32 images.
		/// </summary>
		static private Forms.SkinUtils.ImageResourceManager.ResourceMap<ImageIds32>[] Map32 =
		{
		};

		/// <summary>
		/// The static constructor runs once before any static member is used, so the images are
		/// merged before the first lookup.
		/// </summary>
		static FrameworkVaultImages()
		{
			RegisterWithImageManager();
		}

		static private void RegisterWithImageManager()
		{
			// In design mode nothing is merged, and lookups see only what the manager already
			// holds.
			if (VDF.Library.DesignMode) return;

			WinFormsTheme.Instance.ImageResourceManager.MergeAssemblyImages("stock16x16", ImageCategory, Map16);
			WinFormsTheme.Instance.ImageResourceManager.MergeAssemblyImages("stock32x32", ImageCategory, Map32);
		}

		static public Image GetImage(ImageIds16 imageId)
		{
			// The enum becomes its number through Convert.ToInt16, so Warning becomes 7. That
			// number, together with the set name and the category, selects the image.
			return WinFormsTheme.Instance.ImageResourceManager.GetImage("stock16x16", ImageCategory, Convert.ToInt16(imageId));
		}

		static public Image GetImage(ImageIds32 imageId)
		{
			return WinFormsTheme.Instance.ImageResourceManager.GetImage("stock32x32", ImageCategory, Convert.ToInt16(imageId));
		}


		public static ImageInfo GetImageInfo(string fileName, FileClassification fileClass)
		{
			if (string.IsNullOrEmpty(fileName)) return null;

			string key = "DS";
			ImageIds imageId = ImageIds.FileClassSubstitute;
			// A design substitute keeps key DS and the substitute image whatever its extension.
			// Only factory and member files check the extension.
			if (fileClass != FileClassification.DesignSubstitute)
			{
				string[] assemblyExts = { ".iam", ".asm", ".sldasm" };
				// The comparison is case-insensitive, so ".IAM" also counts. A configuration
				// member named A.sldasm gets key CMA, while A.ipt gets CMP.
				bool assemblyFile = assemblyExts.Any(ext => string.Compare(Path.GetExtension(fileName), ext, true, CultureInfo.InvariantCulture) == 0);

				if (fileClass == FileClassification.ConfigurationFactory)
				{
					key = assemblyFile ? "CFA" : "CFP";
					imageId = assemblyFile ? ImageIds.ConfigFactoryAsm : ImageIds.ConfigFactoryPart;
				}
				else if (fileClass == FileClassification.ConfigurationMember)
				{
					key = assemblyFile ? "CMA" : "CMP";
					imageId = assemblyFile ? ImageIds.ConfigMemberAsm : ImageIds.ConfigMemberPart;
				}
				else
				{
					// Every other classification yields null, so only the three handled classes
					// produce image info.
					return null;
				}
			}

			ImageInfo imageInfo = new ImageInfo(key, imageId.GetImage());
			return imageInfo;
		}
	}
}

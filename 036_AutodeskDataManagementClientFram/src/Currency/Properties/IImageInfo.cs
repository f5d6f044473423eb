/*
 * Holds an image, a description and a tag, plus two delegates that can supply the image on demand.
 */
using System;
using System.Drawing; 
using System.Drawing.Design; 
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
	public interface IImageInfo
	{
		Func<Image> CustomImageReceiver { get; set; }
		string Description { get; set; }
		Image Image { get; set; }
		Func<Image> ImageReceiver { get; set; }
		string Tag { get; set; }
	}
}

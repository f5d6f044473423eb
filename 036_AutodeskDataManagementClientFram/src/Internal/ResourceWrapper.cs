/*
 * Looks up a public static property by name on the wrapped type and returns it as a Bitmap,
 * falling back to the same-named property on VaultStatusResource when the property is absent or is
 * not a Bitmap.
 */
using System;
using System.Drawing;
using System.Reflection;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
	class ResourceWrapper
	{
		Type m_type;

		public ResourceWrapper(Type type)
		{
			m_type = type;
		}

		static Type m_defaultResource = typeof(VaultStatusResource);

		public Bitmap GetImage(string propName)
		{
			PropertyInfo info = m_type.GetProperty(propName, BindingFlags.Public | BindingFlags.Static);
			if (info == null)
				return GetDefaultResource(propName);

			Bitmap image = info.GetValue(null, null) as Bitmap;
			if (image == null)
				return GetDefaultResource(propName);

			return image;
		}

		static Bitmap GetDefaultResource(string propName)
		{
			// The fallback type must define a public static Bitmap property with this name, since
			// the lookup result is dereferenced and cast without a check.
			return (Bitmap)m_defaultResource.GetProperty(propName, BindingFlags.Public | BindingFlags.Static).GetValue(null, null);
		}
	}
}

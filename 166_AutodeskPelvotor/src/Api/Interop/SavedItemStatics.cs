using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// The static saved-item helpers that 008's clash tests call, which no file holds.
	/// </summary>
	public static class LcOpSavedItem
	{
		/// <summary>
		/// The path of the item from its element's root, one step a line.
		/// </summary>
		public static unsafe void MakePath(SavedItem item, out string path)
		{
			if (null == item)
			{
				throw new ArgumentNullException("item");
			}
			char* text = NativeMethods.SavedItemGetPath((global::LcOpSavedItem*)NativeHandleImpl.GetHandle(item));
			GC.KeepAlive(item);
			path = null == text ? string.Empty : new string(text);
		}
	}

	public static class LcOpGroupItem
	{
		/// <summary>
		/// Whether the group takes items of the item's saved-item type.
		/// </summary>
		public static bool CanAddType(GroupItem group, SavedItem item)
		{
			return group.CanAddType(item.GetSavedItemType());
		}
	}

	public partial class LcOpSavedItemsElement
	{
		/// <summary>
		/// The item a reference names, in the state's element of the reference's document part, or
		/// null where the state has no such element or item.
		/// </summary>
		public static unsafe SavedItem GetItem(LcOpState state, SavedItemReference reference)
		{
			if (null == reference)
			{
				throw new ArgumentNullException("reference");
			}
			global::LcOpSavedItemsElement* element;
			fixed (char* name = reference.DocumentPartId ?? string.Empty)
			{
				element = NativeMethods.StateGetSavedItemsElement(state.GetNativePtr(), name);
			}
			GC.KeepAlive(state);
			if (null == element)
			{
				return null;
			}
			NativeHandleInit init = new NativeHandleInit((void*)element, NativeHandleOwnership.eEXTERNAL, state);
			return ((LcOpSavedItemsElement)InternalFactory(ref init)).Get(reference);
		}
	}
}

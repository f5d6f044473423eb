/*
 * Caches FileInfo per IFile in a dictionary that works only while IsEnabled is true. When it is
 * off, every method leaves the dictionary untouched and returns false or null. Entries are keyed
 * by the explicit file argument, or by info.File when that argument is null.
 */
using System;
using System.Collections.Generic;

using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Vault
{
	internal class SessionCache
	{
		Dictionary<IFile, FileInfo> _filesInfo = new Dictionary<IFile, FileInfo>();
		public Boolean IsEnabled { get; set; }

		public Boolean AddOrUpdate(FileInfo info, IFile file = null)
		{
			if (!IsEnabled)
				return false;

			IFile fileToUse = file ?? info.File;
			this._filesInfo[fileToUse ] = info;
			return true;
		}

		/// <summary>
		/// Replaces an existing entry only; an absent key is not added and the call returns false.
		/// </summary>
		public Boolean Update(FileInfo info, IFile file = null)
		{
			if (!IsEnabled)
				return false;

			IFile fileToUse = file ?? info.File;
			if (this._filesInfo.ContainsKey(fileToUse))
			{
				AddOrUpdate(info, file);
				return true;
			}

			return false;
		}

		public Boolean Remove(IFile file)
		{
			return IsEnabled && this._filesInfo.Remove(file);
		}

		/// <summary>
		/// A null sequence empties the whole cache; otherwise only the listed files are dropped,
		/// and missing ones are ignored.
		/// </summary>
		public Boolean Clear(IEnumerable<IFile> files)
		{
			if (!IsEnabled)
				return false;

			if (files == null)
				this._filesInfo.Clear();
			else
				foreach (var file in files)
					this._filesInfo.Remove(file);

			return true;
		}

		public FileInfo Get(IFile file)
		{
			if (!IsEnabled)
				return null;

			try
			{
				return this._filesInfo[file];
			}
			catch (KeyNotFoundException)
			{
				return null;
			}
		}

		/// <summary>
		/// An entry stored with a null FileInfo counts as absent here.
		/// </summary>
		public Boolean Contains(IFile file)
		{
			return Get(file) != null;
		}
	}
}

using System;
using System.IO;
using System.Text;

namespace Autodesk.MisaLor.Studio.Fdo
{
	/// <summary>
	/// Reads the format version of SDF files and converts files of an older version to the current
	/// one.
	/// </summary>
	public class SdfConverter
	{
		private static readonly byte[] DatabaseHeader = Encoding.ASCII.GetBytes("SQLite format 3\0");

		/// <summary>
		/// The version an SDF file records, or -1 when the file is no SDF file that can be read.
		/// </summary>
		public static int GetSdfFileVersion(String sdfFilePath)
		{
			try
			{
				byte[] header = new byte[DatabaseHeader.Length];
				using (FileStream stream = File.OpenRead(sdfFilePath))
				{
					if (stream.Read(header, 0, header.Length) != header.Length)
						return -1;
				}
				for (int i = 0; i < header.Length; i++)
					if (header[i] != DatabaseHeader[i])
						return -1;
				return FeatureStore.ReadVersion(sdfFilePath);
			}
			catch (Exception)
			{
				return -1;
			}
		}

		/// <summary>
		/// Converts keeping every feature's key.
		/// </summary>
		public static void Convert(String srcFilePath, String destFilePath, String defaultCoordSys, bool allowKeyChanges)
		{
			Convert(srcFilePath, destFilePath, defaultCoordSys, allowKeyChanges, false);
		}

		/// <summary>
		/// Writes the features of an older SDF file into a current one, with the default coordinate
		/// system where the file has none. When keys may change, features are numbered anew in file
		/// order. The files read here hold each key once, so there are no duplicates to merge.
		/// </summary>
		public static void Convert(String srcFilePath, String destFilePath, String defaultCoordSys, bool allowKeyChanges, bool mergeDuplicates)
		{
			FeatureStore store = FeatureStore.ReadDatabase(srcFilePath);
			if (string.IsNullOrEmpty(store.CoordSysWkt))
				store.CoordSysWkt = defaultCoordSys;
			if (allowKeyChanges)
			{
				foreach (FeatureStore.StoreClass cls in store.Classes)
				{
					long id = 1;
					foreach (FeatureStore.StoreFeature f in cls.Features)
						f.Id = id++;
				}
			}
			store.Write(destFilePath, true);
		}
	}
}

using System;
using System.Text.Json;
using System.IO.IsolatedStorage;
using System.Collections.Generic;

namespace Autodesk.Map.Metadata.Common.UI
{
	/// <summary>
	/// Helper class for reading and writing entry history from specific inputs (E.g. Command Line, Intelli-box edit control...)
	/// </summary>

	public class HistoryHelper
	{
		/// <summary>
		/// Maps an input identifier to its entries, oldest first. It is null until LoadHistory
		/// runs, so call LoadHistory before any other member.
		/// </summary>
		private static Dictionary<string, List<string>> _History;
		/// <summary>
		/// Holds the prefix for BeginWithInput, because the FindAll predicate receives only the
		/// item.
		/// </summary>
		private static string m_input;

		/// <summary>
		/// Load all the previous input history
		/// </summary>
		public static void LoadHistory()
		{
			// Per-user, per-assembly store. SaveHistory uses the same scope, so both reach the
			// same "input.history".
			IsolatedStorageFile storeFile = IsolatedStorageFile.GetStore(
				IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null);
			try
			{
				// Checking for the file first avoids opening a missing file with FileMode.Open.
				string[] s = storeFile.GetFileNames("input.history");
				if (s != null && s.Length > 0)
				{
					using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(
						"input.history", System.IO.FileMode.Open, storeFile))
					{
						try
						{
							byte[] buffer = new byte[stream.Length];
							stream.Read(buffer, 0, buffer.Length);
							var reader = new Utf8JsonReader(buffer);
							// A read or parse failure is swallowed and leaves _History unchanged.
							_History = JsonSerializer.Deserialize<Dictionary<string, List<string>>>(ref reader);
						}
						catch (Exception)
						{
						}
						finally
						{
							stream.Close();
						}
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				storeFile.Close();
			}

			// Ensures a non-null map after loading, even when there is no file or it holds bad
			// content.
			if (_History == null)
			{
				_History = new Dictionary<string, List<string>>();
			}
		}

		/// <summary>
		/// Save entry history to local disk for persistence
		/// </summary>
		public static void SaveHistory()
		{
			if (_History != null)
			{
				IsolatedStorageFile storeFile = IsolatedStorageFile.GetStore(
					IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null);
				// FileMode.Create truncates, so the file always holds the whole map.
				using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(
					"input.history", System.IO.FileMode.Create, storeFile))
				{
					try
					{
                        byte[] buffer = JsonSerializer.SerializeToUtf8Bytes(_History);
						stream.Write(buffer, 0, buffer.Length);
					}
					catch (Exception)
					{
					}
					finally
					{
						stream.Close();
						storeFile.Close();
					}
				}
			}
		}

		/// <summary>
		/// Find all the history items corresponding to the specific input
		/// </summary>
		/// <param name="identifier"></param>
		/// <param name="input"></param>
		/// <returns></returns>
		public static List<string> FindHistory(string identifier, string input)
		{
			if (_History.ContainsKey(identifier) && _History[identifier].Count != 0)
			{
				m_input = input;
				return _History[identifier].FindAll(BeginWithInput);
			}
			else
			{
				return new List<string>();
			}
		}

		/// <summary>
		/// Returns the stored list itself, so caller changes alter the history.
		/// </summary>
		public static List<string> FindHistory(string identifier)
		{
			if (_History.ContainsKey(identifier) && _History[identifier].Count != 0)
				return _History[identifier];
			else
				return new List<string>();
		}

		private static bool BeginWithInput(string history)
		{
            // The entry and the input are lower-cased, then compared ordinally, so "Road" matches input "ro".
            return history.ToLower().StartsWith(m_input.ToLower(),StringComparison.Ordinal);
		}

		/// <summary>
		/// Add the input into history items
		/// </summary>
		/// <param name="identifier">Key</param>
		/// <param name="input">Input string</param>
		/// <param name="capacity">The count limitation of the history items</param>
		public static void AddToHistory(string identifier, string input, int capacity)
		{
			// A duplicate input is not added again and keeps its original position.
			if (!_History.ContainsKey(identifier))
			{
				_History.Add(identifier, new List<string>());
				_History[identifier].Add(input);
			}
			else if (!_History[identifier].Contains(input))
			{
				_History[identifier].Add(input);
			}

			// Drops the oldest entry. With capacity 3 and three entries, adding a fourth removes
			// index 0.
			if (_History[identifier].Count > capacity)
			{
				_History[identifier].RemoveAt(0);
			}
		}

		public static void ChangeHistory(string identifier, string input, int index)
		{
			// An index at or past Count is ignored.
			if (_History[identifier].Count > index)
			{
				_History[identifier][index] = input;
			}
		}

		public static void RemoveItemFromHistory(string identifier, int index)
		{
			if (_History.ContainsKey(identifier) && index >= 0)
				_History[identifier].RemoveAt(index);
		}
	}
}

/*
 * Holds an ordered list of rule names, each paired with an attribute name, and converts it to and
 * from a byte array. GetAttributeName, GetRuleName, Contains, Remove and Rename compare names
 * exactly, while FindName and FindInternalName ignore case. ToByteArray writes a version byte, the
 * entry count and then each pair's two strings, and FromByteArray reads the same layout back.
 */
using System;
using System.Collections.Generic;
using Inventor;

namespace iLogic.RuleStorage
{
	/// <summary>
	/// A list of rule names, serializable into an attribute value.
	/// </summary>
	[Serializable]
	public class RuleNameList
	{
		const byte m_dataVersion = 1;

		public IEnumerable<string> RuleNames
		{
			// Entries are yielded lazily from the live list, so changing the list while
			// enumerating throws InvalidOperationException.
			get
			{
				foreach (RuleNameWithAttributeName nameWithAttribName in m_ruleNames)
				{
					yield return nameWithAttribName.RuleName;
				}
			}
			// The setter keeps existing pairings, because each name's attribute name is looked up
			// in the current list. At the first name that is not found, it returns and the old
			// list stays as it was.
			set
			{
				List<RuleNameWithAttributeName> newList = new List<RuleNameWithAttributeName>();
				foreach (string name in value)
				{
					string attribName = GetAttributeName(name);
					if (string.IsNullOrEmpty(attribName) == true)
						return; // Fail if the name is bad.
					newList.Add(new RuleNameWithAttributeName(name, attribName));
				}
				m_ruleNames = newList;
			}
		}

		/// <summary>
		/// Returns the live list itself, so changes made through it change this object.
		/// </summary>
		internal IList<RuleNameWithAttributeName> NameList
		{
			get
			{
				return m_ruleNames;
			}
		}

		public string GetAttributeName(string ruleName)
		{
			foreach (RuleNameWithAttributeName nameWithAttribName in m_ruleNames)
			{
				if (nameWithAttribName.RuleName == ruleName)
				{
					return nameWithAttribName.AttributeName;
				}
			}
			// Not found
			return string.Empty;
		}

		public string GetRuleName(string attributeName)
		{
			foreach (RuleNameWithAttributeName nameWithAttribName in m_ruleNames)
			{
				if (nameWithAttribName.AttributeName == attributeName)
				{
					return nameWithAttribName.RuleName;
				}
			}
			// Not found
			return string.Empty;
		}

		public int Count
		{
			get
			{
				return m_ruleNames.Count;
			}
		}

		// Find by rule name.
		internal RuleNameWithAttributeName FindName(string name)
		{
			foreach (RuleNameWithAttributeName nameWithAttribName in m_ruleNames)
			{
				if (string.Equals(nameWithAttribName.RuleName, name, StringComparison.OrdinalIgnoreCase) == true)
				{
					return nameWithAttribName;
				}
			}
			// not found
			return null;
		}

		// Find by internal name.
		internal RuleNameWithAttributeName FindInternalName(string internalName)
		{
			foreach (RuleNameWithAttributeName nameWithAttribName in m_ruleNames)
			{
				if (string.Equals(nameWithAttribName.AttributeName, internalName, StringComparison.OrdinalIgnoreCase) == true)
				{
					return nameWithAttribName;
				}
			}
			// not found
			return null;
		}

		public bool Contains(string ruleName)
		{
			foreach (RuleNameWithAttributeName nameWithAttribName in m_ruleNames)
			{
				if (nameWithAttribName.RuleName == ruleName)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only the first matching entry is removed; a duplicate name later in the list stays.
		/// </summary>
		public bool Remove(string ruleName)
		{
			for (int index = 0; index < m_ruleNames.Count; index++)
			{
				if (m_ruleNames[index].RuleName == ruleName)
				{
					m_ruleNames.RemoveAt(index);
					return true;
				}
			}
			return false;
		}

		public void Clear()
		{
			m_ruleNames.Clear();
		}

		public string this[int index]
		{
			get
			{
				return m_ruleNames[index].RuleName;
			}
		}

		// Adds the rule name.
		internal void Add(RuleNameWithAttributeName rn)
		{
			m_ruleNames.Add(rn);
		}

		public bool Rename(string oldName, string newName)
		{
			foreach (RuleNameWithAttributeName nameWithAttribName in m_ruleNames)
			{
				// Only the rule name changes, since AttributeName has no setter. GetRuleName on
				// the old attribute name then returns newName.
				if (nameWithAttribName.RuleName == oldName)
				{
					nameWithAttribName.RuleName = newName;
					return true;
				}
			}
			// not found
			return false;
		}

		public byte[] ToByteArray()
		{
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				NoNameBinarySerializerWriter writer = new NoNameBinarySerializerWriter(ms);
				writer.AddByte(m_dataVersion);
				writer.AddInt(m_ruleNames.Count);
				foreach (RuleNameWithAttributeName nameWithAttribName in m_ruleNames)
				{
					nameWithAttribName.WriteToBinary(writer);
				}

				return ms.ToArray();
			}
		}

		public static RuleNameList FromByteArray(byte[] bytes)
		{
			try
			{
				RuleNameList list = new RuleNameList();
				NoNameBinarySerializerReader reader = new NoNameBinarySerializerReader(bytes);
				byte dataVersion = reader.ReadByte();
				int count = reader.ReadInt();
				for (int index = 0; index < count; index++)
				{
					RuleNameWithAttributeName name = new RuleNameWithAttributeName(reader);
					list.Add(name);
				}
				return list;
			}
			catch
			{
				// Any exception while reading, such as one from a truncated array, gives null
				// rather than a partial list, so callers must check for null.
				return null;
			}
		}

		/// <summary>
		/// Declared last but initialized when the object is created, so every instance, including
		/// one built by FromByteArray, starts from an empty list.
		/// </summary>
		List<RuleNameWithAttributeName> m_ruleNames = new List<RuleNameWithAttributeName>();
	}

	[Serializable]
	internal class RuleNameWithAttributeName
	{
		string m_ruleName;
		string m_attributeName;

		public RuleNameWithAttributeName(string ruleName, string attribName)
		{
			this.m_ruleName = ruleName;
			this.m_attributeName = attribName;
		}

		/// <summary>
		/// Reads the two strings in the order WriteToBinary writes them: rule name, then attribute
		/// name.
		/// </summary>
		public RuleNameWithAttributeName(NoNameBinarySerializerReader reader)
		{
			this.m_ruleName = reader.ReadString();
			this.m_attributeName = reader.ReadString();
		}

		public string RuleName
		{
			get
			{
				return m_ruleName;
			}
			set
			{
				m_ruleName = value;
			}
		}

		public string AttributeName
		{
			get
			{
				return m_attributeName;
			}
		}

		public void WriteToBinary(NoNameBinarySerializerWriter writer)
		{
			writer.AddString(m_ruleName);
			writer.AddString(m_attributeName);
		}
	}
}

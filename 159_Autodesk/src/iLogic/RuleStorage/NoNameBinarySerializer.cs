/*
 * Serializes a list of strings to a byte array and back. The writer appends length-prefixed values
 * to a MemoryStream, and the reader walks the same layout through a byte array using a moving
 * index. Each int is four bytes from BitConverter, and each string is its UTF-16 byte count
 * followed by those bytes. A list is its count followed by its strings. The utility class puts one
 * version byte in front of a list, and reads must follow the same order as writes because the data
 * carries no type markers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace iLogic.RuleStorage
{
	class NoNameBinarySerializerWriter
	{
		/// <summary>
		/// Stream belongs to the caller, and the writer never disposes it.
		/// </summary>
		private MemoryStream m_memStream;
		/// <summary>
		/// Created on the first non-empty string, so writes with no strings never allocate it.
		/// </summary>
		private UnicodeEncoding m_uniEncoding;

		public NoNameBinarySerializerWriter(MemoryStream memStream)
		{
			m_memStream = memStream;
		}
		//-----------------------------------------------------------
		public void AddByte(byte b)
		{
			m_memStream.WriteByte(b);
		}

		//-----------------------------------------------------------
		public void AddBool(bool bo)
		{
			byte b = bo ? (byte)1 : (byte)0;
			AddByte(b);
		}

		//-----------------------------------------------------------
		public void AddInt(int i)
		{
			byte[] bytes = BitConverter.GetBytes(i);
			m_memStream.Write(bytes, 0, bytes.Length);
		}

		//-----------------------------------------------------------
		public void AddString(string str)
		{
			// Null and empty strings both write a zero length, and the reader returns String.Empty
			// for either.
			if (!String.IsNullOrEmpty(str))
			{
				if (m_uniEncoding == null)
					m_uniEncoding = new UnicodeEncoding();
				// The length prefix is a byte count, not a character count: "ab" is written as
				// length 4, then 4 bytes.
				byte[] bytes = m_uniEncoding.GetBytes(str);
				AddByteArray(bytes);
			}
			else
			{
				AddInt(0);
			}
		}

		//-----------------------------------------------------------
		public void AddByteArray(byte[] bytes)
		{
			AddInt(bytes.Length);
			m_memStream.Write(bytes, 0, bytes.Length);
		}

		//-----------------------------------------------------------
		public void AddStringList(List<string> list)
		{
			if (list != null)
			{
				// Null and empty lists both write a count of 0.
				AddInt(list.Count);
				foreach (string str in list)
				{
					AddString(str);
				}
			}
			else
			{
				AddInt(0);
			}
		}
	}

	//===========================================================================
	class NoNameBinarySerializerReader
	{
		private byte[] m_bytes;
		/// <summary>
		/// Next byte to read, starting at 0; each Read method advances it past what it consumed.
		/// </summary>
		private int m_index;
		private UnicodeEncoding m_uniEncoding;

		//-----------------------------------------------------------
		public NoNameBinarySerializerReader(byte[] bytes)
		{
			m_bytes = bytes;
		}

		//-----------------------------------------------------------
		public byte ReadByte()
		{
			return m_bytes[m_index++];
		}

		//-----------------------------------------------------------
		public bool ReadBool()
		{
			return (ReadByte() != 0);
		}

		//-----------------------------------------------------------
		public int ReadInt()
		{
			// Takes the four bytes at the index, in the same BitConverter layout AddInt wrote.
			int i = BitConverter.ToInt32(m_bytes, m_index);
			m_index += 4;
			return i;
		}

		//-----------------------------------------------------------
		public string ReadString()
		{
			int given_length = ReadInt();
			if (given_length != 0)
			{
				if (m_uniEncoding == null)
					m_uniEncoding = new UnicodeEncoding();
				// given_length is the UTF-16 byte count written by AddString.
				string str = m_uniEncoding.GetString(m_bytes, m_index, given_length);
				m_index += given_length;
				return str;
			}
			else
			{
				return String.Empty;
			}
		}

		//-----------------------------------------------------------
		public byte[] ReadByteArray()
		{
			int length = ReadInt();

			byte[] bytes = new byte[length];
			for (int i = 0; i < length; ++i)
			{
				bytes[i] = m_bytes[m_index + i];
			}
			m_index += length;
			return bytes;
		}

		//-----------------------------------------------------------
		public List<string> ReadStringList()
		{
			int length = ReadInt();
			List<string> list;
			if (length != 0)
			{
				list = new List<string>(length);
				for (int i = 0; i < length; ++i)
				{
					list.Add(ReadString());
				}
			}
			else
			{
				// A count of 0 gives null rather than an empty list, so an empty list written by
				// the writer reads back as null.
				list = null;
			}

			return list;
		}
	}

	//===========================================================================
	class NoNameBinarySerializerUtil
	{
		/// <summary>
		/// Written as the first byte of every array from StringListToByteArray.
		/// </summary>
		const byte m_stringListVersion = 1;

		private NoNameBinarySerializerUtil()
		{ }

		//-----------------------------------------------------------
		public static byte[] StringListToByteArray(List<string> list)
		{
			using (MemoryStream memStream = new MemoryStream())
			{
				NoNameBinarySerializerWriter writer = new NoNameBinarySerializerWriter(memStream);
				writer.AddByte(m_stringListVersion);
				writer.AddStringList(list);
				// Example: ["ab"] gives 13 bytes: version 1, a count of 1 in four bytes, a length
				// of 4 in four bytes, then four UTF-16 bytes.
				return memStream.ToArray();
			}
		}

		//-----------------------------------------------------------
		public static List<string> ByteArrayToStringList(byte[] bytes)
		{
			NoNameBinarySerializerReader reader = new NoNameBinarySerializerReader(bytes);
			// Consumes the version byte without checking it, which leaves the index at the list
			// count.
			reader.ReadByte();
			return  reader.ReadStringList();
		}
	}
}

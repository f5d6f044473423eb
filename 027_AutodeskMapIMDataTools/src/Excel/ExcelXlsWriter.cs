/*
 * Writes a binary spreadsheet file directly, without Excel, as a stream of records: a 16-bit code,
 * a 16-bit payload length in bytes, then the payload. The constructor writes the opening records
 * and a font record. Each Write overload appends one cell record, and Close appends a final record
 * and closes the stream, so the file is complete only after Close.
 */
using System.IO;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Data.Tools.Excel
{
    public class ExcelXLSWriter : IExcelWriter
    {
        private BinaryWriter mFile;

        public ExcelXLSWriter(string filename, int rows, int cols)
        {
            // OpenWrite does not truncate, so the old file is deleted first to keep leftover bytes
            // of a longer file from remaining at the end.
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            mFile = new BinaryWriter((Stream)File.OpenWrite(filename));
            mFile.Write((short)9);
            mFile.Write((short)4);
            mFile.Write((short)2);
            mFile.Write((short)10);

            this.SetFont("Arial", 10);
        }

        public void Close()
        {
            mFile.Write((short)10);
            mFile.Close();
        }

        public void Format(int col, string format)
        {
        }

        public void Write(int row, int col, string value)
        {
            short modLen;
            byte letter;
            string sValue = value;
            // Text is cut to 255 characters because its length is stored in one byte. Each
            // character is written as the single byte returned by Strings.Asc.
            modLen = checked((short)Strings.Len(sValue));
            if (modLen > 255)
            {
                modLen = 255;
                sValue = Strings.Left(sValue, 255);
            }
            mFile.Write((short)4);
            // The payload is 8 fixed bytes (row 2, column 2, three single bytes, length 1) plus
            // the text; for example, "abc" gives 11.
            mFile.Write(checked((short)(8 + modLen)));
            mFile.Write(this.ToUShort(row));
            mFile.Write(this.ToUShort(col));
            mFile.Write((byte)0);
            mFile.Write((byte)0);
            mFile.Write((byte)1);
            mFile.Write(checked((byte)modLen));
            short index = modLen;
            checked
            {
                for (short i = 1; i <= index; i = (short)unchecked((int)i + 1))
                {
                    letter = checked((byte)Strings.Asc(Strings.Mid(sValue, (int)i, 1)));
                    mFile.Write(letter);
                }
                // When the original text was longer than 255 characters, a second record with code
                // 60 and the same 255 truncated characters follows.
                if (Strings.Len(value) > 255)
                {
                    mFile.Write((short)60);
                    mFile.Write((short)(8 + modLen));
                    mFile.Write(this.ToUShort(row));
                    mFile.Write(this.ToUShort(col));
                    mFile.Write((byte)0);
                    mFile.Write((byte)0);
                    mFile.Write((byte)1);
                    mFile.Write((byte)modLen);
                    short letterCount = modLen;
                    short i = 1;
                    while (i <= letterCount)
                    {
                        letter = (byte)Strings.Asc(Strings.Mid(sValue, (int)i, 1));
                        mFile.Write(letter);
                        i = (short)unchecked((int)i + 1);
                    }
                }
            }
        }

        public void Write(int row, int col, double value)
        {
            mFile.Write((short)3);
            mFile.Write((short)15);
            mFile.Write(this.ToUShort(row));
            mFile.Write(this.ToUShort(col));
            mFile.Write((byte)0);
            mFile.Write((byte)0);
            mFile.Write((byte)1);
            mFile.Write(value);
        }

        public void Write(int row, int col, int value)
        {
            // Values outside -32768..32767 do not fit the 16-bit payload, so they go through the
            // double overload; for example, 40000 is written as 40000.0.
            if (value < short.MinValue || value > short.MaxValue)
            {
                this.Write(row, col, (double)value);
                return;
            }
            mFile.Write((short)2);
            mFile.Write((short)9);
            mFile.Write(this.ToUShort(row));
            mFile.Write(this.ToUShort(col));
            mFile.Write((byte)0);
            mFile.Write((byte)0);
            mFile.Write((byte)1);
            mFile.Write(checked((short)value));
        }

        private ushort ToUShort(int value)
        {
            // Turns 1-based indexes into 0-based ones and clamps anything above 65535 to 65535, so
            // 1 becomes 0 and 70000 becomes 65535. An index of 0 or less makes the checked cast
            // throw OverflowException.
            return (value > 65535) ? (ushort)65535 : checked((ushort)(value - 1));
        }

        private void SetFont(string FontName, short FontHeight)
        {
            short nameLength = checked((short)Strings.Len(FontName));
            mFile.Write((short)49);
            mFile.Write(checked((short)(5 + nameLength)));
            // The height is multiplied by 20, so 10 becomes 200. The record length of 5 plus the
            // name covers this short, two zero bytes and the name-length byte.
            mFile.Write(checked((short)(FontHeight * 20)));
            mFile.Write(default(byte));
            mFile.Write(default(byte));
            mFile.Write(checked((byte)Strings.Len(FontName)));
            checked
            {
                for (short index = 1; index <= nameLength; index = (short)unchecked((int)index + 1))
                {
                    byte letter = (byte)Strings.Asc(Strings.Mid(FontName, index, 1));
                    mFile.Write(letter);
                }
            }
        }
    }
}

using System.Text;

using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL
{
  namespace SqLite.Schema
  {
    /// <summary>
    /// Class used to validate SQLite attribute values.
    /// </summary>
    public class SqlLiteAttributeValidator : CommonAttributeValidator
    {
      #region Constants
      private const string SelectDatabaseEncoding = "PRAGMA encoding";
      #endregion

      #region Fields
      /// <summary>
      /// Null until the first call to GetDatabaseByteCountDelegate, then holds the chosen counter
      /// for this validator's lifetime.
      /// </summary>
      private ByteCountDelegate databaseByteCountDelegate;
      #endregion

      #region Constructor
      internal SqlLiteAttributeValidator([JetBrains.Annotations.NotNull] Connection connection)
        : base(connection) {}
      #endregion

      #region CommonAttributeValidator overrides
      protected override int DefaultPrecision
      {
        get
        {
          return 38;
        }
      }

      protected override int DefaultScale
      {
        get
        {
          return 0;
        }
      }

      [JetBrains.Annotations.NotNull]
      protected override ByteCountDelegate GetDatabaseByteCountDelegate()
      {
        if (this.databaseByteCountDelegate == null)
        {
          using (var sqlCommand = new Command(SelectDatabaseEncoding, this.Connection))
          {
            string encoding;

            using (DataReader reader = sqlCommand.ExecuteReader())
            {
              if (reader.Read())
                encoding = reader.GetString(0);
              else
                encoding = "UTF-8";
            }

            switch (encoding)
            {
              case "UTF-8":
                this.databaseByteCountDelegate = Encoding.UTF8.GetByteCount;
                break;
              case "UTF-16":
              case "UTF-16le":
              case "UTF-16be":
                // Little-endian and big-endian UTF-16 both take two bytes per UTF-16 code unit, so
                // one counter serves all three names: "abc" counts as 6.
                this.databaseByteCountDelegate = Encoding.Unicode.GetByteCount;
                break;
              default:
                // Any other reported name counts one byte per char, so "abc" counts as 3.
                this.databaseByteCountDelegate = x => x.Length;
                break;
            }
          }
        }

        return this.databaseByteCountDelegate;
      }

      [JetBrains.Annotations.NotNull]
      protected override ByteCountDelegate GetNationalDatabaseByteCountDelegate()
      {
        // National strings are stored in the same encoding, so they get the same counter.
        return GetDatabaseByteCountDelegate();
      }
      #endregion
    }
  }
}

// Stand-in for the ActiveX Data Objects COM interop (ADODB). There is no OLE DB provider on this
// machine: a connection runs no command and answers each with the COMException the provider's
// absence gives.
using System.Runtime.InteropServices;

namespace ADODB
{
    public enum CommandTypeEnum
    {
        adCmdText = 1
    }

    public partial class Connection
    {
        public Connection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; private set; }

        public Recordset Execute(string commandText, out object recordsAffected, int options)
        {
            recordsAffected = 0;
            throw new COMException("No OLE DB provider is available for " + ConnectionString);
        }

        public void Close()
        {
        }
    }

    public partial class Recordset
    {
        public Fields Fields { get; } = new Fields();
    }

    public partial class Fields
    {
        private readonly System.Collections.Generic.Dictionary<object, Field> mFields = new System.Collections.Generic.Dictionary<object, Field>();

        public Field this[object index]
        {
            get
            {
                Field field;
                if (!mFields.TryGetValue(index, out field))
                {
                    field = new Field();
                    mFields[index] = field;
                }
                return field;
            }
        }
    }

    public partial class Field
    {
        public object Value { get; set; }
    }
}

using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Forms.Designer
{
    /// <summary>
    /// What the designer's property grid shows of the dialog being designed: the name of its layout
    /// (form type), on the connection of the dialog's document.
    /// </summary>
    internal class DesignerInfo
    {
        private Connection mConnection;

        public string FormType { get; set; }

        public void SetConnection(Connection connection)
        {
            mConnection = connection;
        }
    }
}

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// The BeginUpdate and EndUpdate pair batches changes so listeners do not receive buffered
    /// events.
    /// </summary>
    public interface IPropertiesControl
    {
        PropertiesViewType CurrentDocumentViewType { get; set;}
        
        //Whether pin is chosen
        bool IsHide {get;}

        //Interfaces are defined to group some operations together. So the users would not recieve 
        //buffered events.
        void BeginUpdate();
        void EndUpdate();

        void RefreshUI();
    }
}

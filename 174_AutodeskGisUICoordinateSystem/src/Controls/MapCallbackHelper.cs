/*
 * Keeps one lazily created, process-wide holder for two callbacks supplied by the host: a
 * parameterless CIP callback and a help callback that takes a help ID. Both start null until the
 * host assigns them through the properties.
 */
namespace Autodesk.Gis.UI.CoordinateSystem.Controls
{
    public class MapCallbackHelper
    {
        public CIPCallBack CipCallback { get { return cipCallback; } set { cipCallback = value; } }

        public HelpCallBack HelpCallback { get { return helpCallback; } set { helpCallback = value; } }

        /// <summary>
        /// The instance is created on the first read. The private constructor prevents other
        /// instances.
        /// </summary>
        public static MapCallbackHelper Instance
        {
            get
            {
                if(instance == null)
                {
                    instance = new MapCallbackHelper();
                }

                return instance;
            }
        }

        static MapCallbackHelper instance;
        CIPCallBack cipCallback = null;
        HelpCallBack helpCallback = null;

        private MapCallbackHelper()
        {
        }
    }

    /// <summary>
    /// Receives the help ID identifying the help topic to show.
    /// </summary>
    public delegate void HelpCallBack(string helpID);

    /// <summary>
    /// The host's CIP callback, kept for the host; nothing in this program invokes it.
    /// </summary>
    public delegate void CIPCallBack();
}

/*
 * Carries one model change notification: the object that raised it, a BaseData subclass describing
 * what changed (such as PropertyData or IndexedPropertyData), and three flags telling handlers
 * which derived data the change makes stale. Every value is set once in the constructor and read
 * through getter-only properties. One instance can therefore be passed unchanged along a chain of
 * forwarding handlers.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    public class MapDefinitionChangedEventArgs : System.EventArgs
    {
        private object m_pobjSource;
        private MdfModel.BaseData m_pEventData;
        /// <summary>
        /// The three flags are independent, so a change may invalidate any combination of feature,
        /// stylization and screen data, including none.
        /// </summary>
        private bool m_bInvalidatesFeatureData;
        private bool m_bInvalidatesStylizeData;
        private bool m_bInvalidatesScreenData;

        public MapDefinitionChangedEventArgs(object pSource,
            MdfModel.BaseData pEventData,
            bool bInvalidatesFeatureData,
            bool bInvalidatesStylizeData,
            bool bInvalidatesScreenData)
        {
            m_pobjSource = pSource;
            m_pEventData = pEventData;
            m_bInvalidatesFeatureData = bInvalidatesFeatureData;
            m_bInvalidatesStylizeData = bInvalidatesStylizeData;
            m_bInvalidatesScreenData  = bInvalidatesScreenData;
        }

        // return the source of the object
        public object Source
        {
            get
            {
                return m_pobjSource;
            }
        }

        // return the event data
        public BaseData EventData
        {
            get
            {
                return m_pEventData;
            }
        }

        public bool InvalidatesFeatureData
        {
            get
            {
                return m_bInvalidatesFeatureData;
            }
        }

        public bool InvalidatesStylizeData
        {
            get
            {
                return m_bInvalidatesStylizeData;
            }
        }

        public bool InvalidatesScreenData
        {
            get
            {
                return m_bInvalidatesScreenData;
            }
        }

        public void DisposeManagedResources()
        {
			System.GC.SuppressFinalize(this);
        }
    }
}

/*
 * Event arguments that carry the model of a loaded scene, assigned at construction through the
 * Model property.
 */
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class SceneLoadedEventArgs : EventArgs
    {
        private LcOpModel m_model;

        public LcOpModel Model
        {
            get
            {
                return m_model;
            }

            // Because the setter is public, any handler can replace the model that later readers
            // of these arguments see.
            set
            {
                m_model = value;
            }
        }

        internal SceneLoadedEventArgs(LcOpModel model)
        {
            Model = model;
        }
    }
}

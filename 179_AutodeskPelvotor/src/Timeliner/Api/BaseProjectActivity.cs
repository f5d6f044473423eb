/*
 * Abstract activity exposing string field values by key, an outline level, and a subclass-set GUID
 * prefix.
 */
using System;

namespace Autodesk.Pelvotor.Timeliner.Api
{
    public abstract class BaseProjectActivity
    {
        protected String m_GUIDprefix;
        public abstract String this[String key] { get; }
        public String GUIDPrefix { get { return m_GUIDprefix; } }

        public abstract int OutlineLevel { get; }
    }
}

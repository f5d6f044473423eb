using System;
using System.Xml;
using System.Collections.Generic;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using System.IO;
using System.Xml.Linq;

namespace Autodesk.Gis.Utility
{
    /// <summary>
    /// Symbol lookups and the cache are static, so they are shared by all callers.
    /// </summary>
    public class SymbolizationHelper
    {
        public static List<SimpleSymbolDefinition> GetSymbolsUsedByInstance(IUtilityContext context, SymbolInstance instance)
        {
            List<SimpleSymbolDefinition> ssyms = new List<SimpleSymbolDefinition>();

            // The sources are checked in a fixed order: inline simple symbol, then inline compound
            // symbol, then resource id. Only the first one present is used.
            if (instance.SimpleSymbolDefinition != null)
            {
                ssyms.Add(instance.SimpleSymbolDefinition);
            }
            else if (instance.CompoundSymbolDefinition != null)
            {
                foreach (SimpleSymbol ssym in instance.CompoundSymbolDefinition.SimpleSymbols)
                {
                    ssyms.Add(ssym.SimpleSymbolDefinition);
                }
            }
            else if (instance.ResourceId != "")
            {
                SymbolDefinitionBase symbolDef = SymbolizationHelper.GetSymbolFromResourceId(context, instance.ResourceId);
                // If the symbol cannot be loaded, the lookup returns null and the list comes back
                // empty.
                if (symbolDef is SimpleSymbolDefinition)
                {
                    ssyms.Add(symbolDef as SimpleSymbolDefinition);
                }
                else if (symbolDef is CompoundSymbolDefinition)
                {
                    foreach (SimpleSymbol ssym in (symbolDef as CompoundSymbolDefinition).SimpleSymbols)
                    {
                        ssyms.Add(ssym.SimpleSymbolDefinition);
                    }
                }
            }

            return ssyms;
        }


        /// <summary>
        /// Retrieves the SymbolDefinitionBase, either a SimpleSymbolDefinition or CompoundSymbolDefinition
        /// corresponding to the input resource id.  Will return Null if resource could not be retrieved
        /// or could not be parsed into a symbol definition.
        /// </summary>
        /// <param name="context">Authoring framework data.</param>
        /// <param name="resourceId">Resource id of symbol stored in the Site Repository.</param>
        /// <returns>Instance of SimpleSymbol defintion class, or Null if data could not be retrieved or was not appropriate/valid.</returns>
        public static SymbolDefinitionBase GetSymbolFromResourceId(IUtilityContext context, string resourceId)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            if (resourceId == null)
                throw new ArgumentNullException("resourceId");

            SymbolDefinitionBase symbol = null;

            // If in the cache then return that.
            if (cacheSymbols)
            {
                // The cache key pairs the repository root with the resource id, so identical ids
                // under different roots are cached separately. A null root is treated as "".
                if (symbolDefCache.TryGetValue(
                    new Tuple<string, string>(context.GetRepositoryRoot() ?? "", resourceId), out symbol))
                {
                    return symbol;
                }
            }

            try
            {
                using (MemoryStream stream = context.GetSymbolDefinition(resourceId))
                {
                    if (stream != null)
                    {
                        // The whole stream is read as text so the same string can be used both for
                        // the root check and for the constructors.
                        string xml = new StreamReader(stream).ReadToEnd();
                        stream.Close();

                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xml);
                        // If a second top-level node exists, it is taken as the root, such as the
                        // element that follows an XML declaration. Otherwise the first node is
                        // used.
                        XmlNode rootNode = doc.FirstChild.NextSibling == null ? doc.FirstChild : doc.FirstChild.NextSibling;

                        SymbolDefinitionBase symbolDef = null;
                        // Any root that is not named SimpleSymbolDefinition is parsed as a
                        // compound symbol.
                        if (rootNode.Name == "SimpleSymbolDefinition")
                        {
                            symbolDef = new SimpleSymbolDefinition(xml);
                        }
                        else
                        {
                            symbolDef = new CompoundSymbolDefinition(xml);
                        }

                        // If caching then add it.
                        if (cacheSymbols)
                        {
                            symbolDefCache[new Tuple<string, string>(context.GetRepositoryRoot() ?? "", resourceId)] =
                                symbolDef;
                        }

                        return symbolDef;
                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Checking symbols from repository should not be taking up a huge amount of time,
        /// but a way to cache symbols definitions seen does not hurt.
        /// This must be turned off for the MapStudio build to work as it used a different
        /// version of the site repository that will be incompatible with caching.
        /// </summary>
        public static bool CacheSymbols
        {
            get
            {
                return cacheSymbols;
            }
            set
            {
                // The cache is cleared whenever caching is switched on or off, so definitions from
                // an earlier period are never served.
                if (cacheSymbols != value)
                {
                    ClearSymbolCache();
                    cacheSymbols = value;
                }
            }
        }

        /// <summary>
        /// So if we should need to get a fresh copy we can force it.
        /// </summary>
        public static void ClearSymbolCache()
        {
            symbolDefCache.Clear();
        }


        /// <summary>
        /// Returns null if the XML is malformed or no top-level node has a known symbol element
        /// name.
        /// </summary>
        public static SymbolDefinitionBase ParseSymbolDefinition(string xml)
        {
            SymbolDefinitionBase symbolDef = null;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                XmlNode node = doc.FirstChild;

                // The loop stops at the first matching node, since symbolDef is then non-null.
                // Later siblings are ignored.
                while (node != null && symbolDef == null)
                {
                    if (node.Name == "SimpleSymbolDefinition")
                    {
                        symbolDef = new SimpleSymbolDefinition(node);
                    }
                    else if (node.Name == "CompoundSymbolDefinition")
                    {
                        symbolDef = new CompoundSymbolDefinition(node);
                    }
                    else
                    {
                        node = node.NextSibling;
                    }
                }
            }
            catch (Exception)
            {
            }

            return symbolDef;
        }

        /// <summary>
        /// Returns the one context shared by all instances. It returns Invalid if the instances mix
        /// contexts or if there are no instances. Instances with any other context are skipped.
        /// </summary>
        public static GeometryContextType SymbolizationForSingleGeometry(CompositeSymbolization symbolization)
        {
            GeometryContextType ctxType = GeometryContextType.Invalid;

            foreach (SymbolInstance instance in symbolization.SymbolInstances)
            {
                if (instance.GeometryContext == GeometryContextType.PointContext)
                {
                    if (ctxType == GeometryContextType.Invalid || ctxType == GeometryContextType.PointContext)
                    {
                        ctxType = GeometryContextType.PointContext;
                    }
                    else
                    {
                        return GeometryContextType.Invalid;
                    }
                }
                else if (instance.GeometryContext == GeometryContextType.LineContext)
                {
                    if (ctxType == GeometryContextType.Invalid || ctxType == GeometryContextType.LineContext)
                    {
                        ctxType = GeometryContextType.LineContext;
                    }
                    else
                    {
                        return GeometryContextType.Invalid;
                    }
                }
                else if (instance.GeometryContext == GeometryContextType.AreaContext)
                {
                    if (ctxType == GeometryContextType.Invalid || ctxType == GeometryContextType.AreaContext)
                    {
                        ctxType = GeometryContextType.AreaContext;
                    }
                    else
                    {
                        return GeometryContextType.Invalid;
                    }
                }
            }

            return ctxType;
        }


        /// <summary> Given a SymbolDefinition instance represent the Symbol XmlString representation 
        ///         in XDocument. This method is to be called from OLE-based StyleService client like AW
        ///</summary>
        ///
        ///<param id="symbolDef">Instance of SymbolDefinition class</param>
        ///
        ///<returns>The XDocument representation of SymbolDef string</returns>
        public static XDocument CreateSymbolXml(SymbolDefinitionBase symbolDef)
        {
            string xmlSymbolString = symbolDef.ToXml();
            XDocument doc = XDocument.Parse(xmlSymbolString);

            // Point symbols that have no line or area usage get default usage elements added. The
            // symbol object itself is not changed.
            if (symbolDef is SimpleSymbolDefinition && ((SimpleSymbolDefinition)symbolDef).PointUsage != null)
            {
                if (((SimpleSymbolDefinition)symbolDef).LineUsage == null)
                {
                    doc.Root.Element("PointUsage").AddAfterSelf(new XElement("LineUsage", new XElement("Repeat", "4.0")));
                }

                if (((SimpleSymbolDefinition)symbolDef).AreaUsage == null)
                {
                    // AddAfterSelf puts the new element right after LineUsage when present,
                    // otherwise right after PointUsage, so AreaUsage follows LineUsage.
                    (doc.Root.Element("LineUsage") ?? doc.Root.Element("PointUsage")).AddAfterSelf(new XElement("AreaUsage",
                        new XElement("RepeatX", "100.0"),
                        new XElement("RepeatY", "100.0")));
                }
            }

            return doc;
        }

        static Dictionary<Tuple<string, string>, SymbolDefinitionBase> symbolDefCache =
            new Dictionary<Tuple<string, string>, SymbolDefinitionBase>();
        static bool cacheSymbols = false;
    }
}

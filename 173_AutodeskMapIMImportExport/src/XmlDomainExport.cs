using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ImportExport.Properties;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Update.Xml.Utils;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// Represents a special kind of export definition that targets domains, since they exhibit special properties.
    /// </summary>
    public class XmlDomainExport : XmlAbstractTableExport<DomainTableNode>
    {
        private Domain domain;

        /// <summary>
        /// Runs inside the constructor initializer so that a null domain throws
        /// ArgumentNullException before its Name is read.
        /// </summary>
        private static Domain VerifyNotNull(Domain domain)
        {
            if (null == domain)
                throw new ArgumentNullException("domain");

            return domain;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlDomainExport"/> class.
        /// </summary>
        /// <param name="tbConnection">
        /// The connection to the source document.
        /// </param>
        /// <param name="tbDomain">
        /// Domain object to export values from.
        /// </param>
        public XmlDomainExport(TBConnection tbConnection, Domain tbDomain) : this(tbConnection, tbDomain, (IEnumerable<Int64>)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlDomainExport"/> class.
        /// </summary>
        /// <param name="tbConnection">
        /// The connection to the source document.
        /// </param>
        /// <param name="domain">
        /// The domain whose property values are to be exported.
        /// </param>
        /// <param name="domainIds">
        /// The specific values to be exported. If this parameter is null all values of the domain will be exported.
        /// </param>
        public XmlDomainExport(TBConnection tbConnection, Domain domain, IEnumerable<Int64> domainIds) : base(tbConnection, VerifyNotNull(domain).Name, domainIds)
        {
            this.domain = domain;
        }

        /// <summary>
        /// Gets the domain associated with the export
        /// </summary>
        /// <value>
        /// <see cref="Domain"/> object associated with the export.
        /// </value>
        public Domain Domain
        {
            get
            {
                return domain;
            }
        }

        /// <summary>
        /// Performs the export.
        /// </summary>
        /// <returns>
        /// Returns <see cref="DomainTableNode"/>.
        /// </returns>
        public override DomainTableNode Export()
        {
            TBConnectionUtils connUtils = new TBConnectionUtils(TBConnection);
            // RowIDs is null when all domain values are wanted and otherwise carries the selected
            // value IDs.
            DomainTableNode domainNode = connUtils.LoadDomainTable(domain, RowIDs);

            return domainNode;
        }

        /// <summary>
        /// Clones this XmlDomainExport instance.
        /// </summary>
        /// <returns>Copy of <strong>this</strong>.</returns>
        public override object Clone()
        {
            // The base clone copies the row ID set; the Domain reference is shared between the
            // original and the clone.
            XmlDomainExport clone = (XmlDomainExport)base.Clone();

          return clone;
        }
    }
}

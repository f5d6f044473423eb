/*
 * Abstract base for pole and tower features that links them to templates and cross sections.
 * Template and ExtendedTemplate resolve the FID_TEMPLATE and FID_EXTENDED_TEMPLATE attributes
 * through the connection's templates and cache the result; the matching FID setters reset those
 * caches. Cross sections are EL_CS_ORIGIN features linked by FID_POLE when this feature's class is
 * EL_POLE, and by FID_TOWER otherwise. The standard cross section is told apart from extended ones
 * by comparing its template ID with the extended template. GetConductors walks from cross section
 * to cross-section conductor to conductor. The two Create methods insert a template instance at a
 * point and then link the EL_CS_ORIGIN feature it produced back to this pole or tower.
 */
using System;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Templates.Data;
using Autodesk.Map.IM.Tools;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
	/// <summary>
	/// Defines the base class for transmission pole.
	/// </summary>
	public abstract class TransmissionFeatureItem : StructuralNode
	{
		/// <summary>Template FID</summary>
		public const string ATTRIBUTE_FID_TEMPLATE = "FID_TEMPLATE";
        /// <summary>Extended template FID</summary>
        public const string ATTRIBUTE_FID_EXTENDED_TEMPLATE = "FID_EXTENDED_TEMPLATE";

		#region Fields

		/// <summary>
		/// These caches are filled on the first read of Template or ExtendedTemplate. Setting
		/// TemplateFID or ExtendedTemplateFID clears the matching cache, so the next read loads
		/// the new template.
		/// </summary>
		private Template? template;
        private Template? extendedTemplate;

        private static readonly ILog Log = LogManager.GetLogger(typeof(TransmissionFeatureItem));

		#endregion

		/// <summary>
		/// Insert a conductor on the query conductor feature item
		/// </summary>
        /// <param name="conductor">The conductor to be inserted.</param>
        /// <param name="snappoint">The pole/tower's snappoint where the conductor is to be connected.</param>
        public abstract void AddConductor(IConductor conductor, Snappoint snappoint);

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TransmissionFeatureItem"/> class.
        /// </summary>
        /// <param name="transmissionFeatureItem">Feature of the pole or tower</param>
        protected TransmissionFeatureItem(Feature transmissionFeatureItem) : base(transmissionFeatureItem)
		{
		}

        #endregion

        /// <summary>
        /// Gets the template of the transmission feature.
        /// </summary>
        public Template? Template
        {
            get
            {
                // Only a resolved template is cached. When the attribute is a database null, null
                // is returned without caching, so each later read checks the attribute again.
                if (template == null)
                {
                    var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_TEMPLATE);
                    if (attribute.IsDBNull)
                        return null;

                    // Looks up the template by the long stored in FID_TEMPLATE.
                    template = Connection.Templates[attribute.ValueLong];
                }

                return template;
            }
        }

        /// <summary>
        /// Gets the extended template of the transmission feature.
        /// </summary>
        public Template? ExtendedTemplate
        {
            get
            {
                // Follows the same caching rule as Template, but reads FID_EXTENDED_TEMPLATE.
                if (extendedTemplate == null)
                {
                    Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_EXTENDED_TEMPLATE);
                    if (attr.IsDBNull)
                        return null;

                    extendedTemplate = Connection.Templates[attr.ValueLong];
                }

                return extendedTemplate;
            }
        }

        /// <summary>
		/// Template FID 
		/// </summary>
		public long? TemplateFID
		{
			get
			{
				Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_FID_TEMPLATE);
				if (attr.IsDBNull)
					return null;

				return attr.ValueLong;
			}
			set
			{
				// Clears the cache before writing, so the next Template read resolves the new FID.
				// Without this, Template would keep returning the previous template.
				template = null;
				Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_FID_TEMPLATE);
				if (value.HasValue)
					attr.Value = value.Value;
				else
					attr.Value = null;
			}
		}

        /// <summary>
        /// Extended Template FID 
        /// </summary>
        public long? ExtendedTemplateFID
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_FID_EXTENDED_TEMPLATE);
                if (attr.IsDBNull)
                    return null;

                return attr.ValueLong;
            }
            set
            {
                // Clears the cache so ExtendedTemplate reloads from the new FID on its next read.
                extendedTemplate = null;
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_FID_EXTENDED_TEMPLATE);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        #region Private Methode

        /// <summary>
        /// Throws when the connection has no template plug-in or its feature group is not
        /// available. The Create methods read this before calling Insert, so they fail before any
        /// feature is inserted.
        /// </summary>
        private DocumentPlugIn TemplatePlugIn
        {
            get
            {
                var ret = Connection.GetTemplatePlugIn();
                if (ret == null || !ret.FeatureGroupAvailable)
                    throw new TemplateMetaTablesNotFoundException(Properties.Resources.exception_TemplateMetaTablesNotFoundOrNotLoaded);
                return ret;
            }
        }

        #endregion

        #region CrossSection

        /// <summary>
        /// Gets all related CrossSection
        /// </summary>
        public FeatureItemCollection<CrossSection> GetAllCrossSection()
        {
            FeatureItemCollection<CrossSection> csItems;
            // The link column depends on the class name. EL_POLE, in any case, uses FID_POLE;
            // every other class uses FID_TOWER.
            if (FeatureClass.Name.Equals("EL_POLE", StringComparison.InvariantCultureIgnoreCase))
            {
                csItems =
                    FeatureItem.Get<CrossSection, FeatureItemCollection<CrossSection>>(Connection, "EL_CS_ORIGIN",
                        "FID_POLE", FID);
            }
            else
            {
                csItems =
                    FeatureItem.Get<CrossSection, FeatureItemCollection<CrossSection>>(Connection, "EL_CS_ORIGIN",
                        "FID_TOWER", FID);
            }
            return csItems;
        }
        
        /// <summary>
        /// Gets the standard CrossSection of the Pole/Tower
        /// </summary>
        public CrossSection? GetCrossSection()
        { 
            var items = GetAllCrossSection();
            var csList = new FeatureItemCollection<CrossSection>(Connection, items.Count);
            // Cross sections without a template are skipped. Those whose template ID differs from
            // ExtendedTemplateFID count as standard. Example: with templates 10 and 20 and
            // ExtendedTemplateFID 20, only the template-10 cross section is kept. When
            // ExtendedTemplateFID is null, every cross section that has a template counts as
            // standard.
            foreach (CrossSection crossSection in items)
            {
                if (crossSection.Template != null)
                {
                    if (crossSection.Template.ID != ExtendedTemplateFID)
                        csList.Add(crossSection);
                }
            }

            if (csList.Count == 0)
                return null;
            // With more than one candidate, the method logs an error and still returns the first
            // one.
            if (csList.Count > 1)
                Log.ErrorFormat("Pole/Tower has more then one basic CrossSection");

            return csList[0];
        }

        /// <summary>
        /// Gets the extended CrossSections of the Pole/Tower
        /// </summary>
        public FeatureItemCollection<CrossSection> GetExtendedCrossSections()
        {
            var items = GetAllCrossSection();
            var csList = new FeatureItemCollection<CrossSection>(Connection, items.Count);
            foreach (CrossSection crossSection in items)
            {
                // Needs both templates. With no extended template, nothing matches, so the result
                // is empty.
                if (crossSection.Template != null && ExtendedTemplate != null)
                {
                    if (crossSection.Template.ID == ExtendedTemplate.ID)
                        csList.Add(crossSection);
                }
            }

            // An empty result is logged as an error but still returned as an empty collection, not
            // null.
            if (csList.Count == 0)
                Log.ErrorFormat("Pole/Tower has no extended CrossSection");

            return csList;
        }

        /// <summary>
        /// Gets all Conductor items for the <see cref="TransmissionFeatureItem"/> object.
        /// </summary>
        public FeatureItemCollection<Conductor> GetConductors()
        {
            var conductorList = new FeatureItemCollection<Conductor>(Connection, 0);
            var csList = GetAllCrossSection();
            // Returns the empty list when the cross-section lookup gives null.
            if (csList == null)
                return conductorList;

            foreach (CrossSection cs in csList)
            {
                var csConductorFeatureItems = cs.GetCrossSectionConductors();
                foreach (CrossSectionConductor csConductorItem in csConductorFeatureItems)
                {
                    // The explicit cast requires each returned IConductor to be a Conductor. Any
                    // other implementation throws InvalidCastException.
                    var conductor = (Conductor?) csConductorItem.GetConductor();
                    // The Contains check keeps a conductor reached through several cross sections
                    // or cross-section conductors to one entry.
                    if (conductor != null && !conductorList.Contains(conductor))
                        conductorList.Add(conductor);
                }
            }
            return conductorList;
        }

        public long GetConductorsCount()
        {
            // Builds the full conductor list just to count it, so the count costs the same
            // traversal as GetConductors. HasConductors inherits that cost.
            var conductorList = GetConductors();
            return conductorList.Count;
        }

        public bool HasConductors()
        {
            return GetConductorsCount() > 0;
        }

        public CrossSection? CreateNewCrossSection(Point point, MathOrientation orientation)
        { 
            // Throws ModelNotFoundException with the class caption and FID when there is no
            // template or the template has no ID.
            if (Template == null || !Template.ID.HasValue)
                throw new ModelNotFoundException(
                    string.Format(Properties.Resources.exception_ModelNotDefinedFor01, FeatureClass.Caption, FID));

            var standardCs = GetCrossSection();
            var templateInstance = new TemplateInstance(TemplatePlugIn, Template.ID.Value);
            // Inserts the template's features at the given point and orientation. The loop below
            // then picks out the EL_CS_ORIGIN features from the template instance's feature group.
            templateInstance.Insert(point, orientation);
            var csFc = Connection.FeatureClasses.Get("EL_CS_ORIGIN");
            CrossSection? retCs = null;
            foreach (FeatureGroupFeature fgf in templateInstance.FeatureGroup.Features)
            {
                // Each EL_CS_ORIGIN feature in the group is linked and updated, and the last one
                // is returned. When the template contains none, the method returns null rather
                // than throwing.
                if (fgf.FeatureClassId == csFc.ID)
                {
                    retCs = Autodesk.Map.IM.Modules.Electric.Common.API.CrossSection.Get(Connection, fgf.FeatureFid);
                    if (retCs == null)
                        throw new InvalidOperationException($"New created CrossSection {fgf.FeatureFid} not found");
                    if (FeatureClass.Name.Equals("EL_POLE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Uses the same pole/tower rule as GetAllCrossSection, so the new cross
                        // section is found by later lookups.
                        retCs.PoleFID = FID;
                    }
                    else
                    {
                        retCs.TowerFID = FID;
                    }

                    // Writes the link attribute of the cross section.
                    retCs.Update();
                }
            }

            return retCs;
        }

        /// <summary>
        /// Gets the <see cref="CrossSection" /> feature items for the <see cref="TransmissionFeatureItem"/> object.
        /// </summary>
        /// <param name="transmissionFeatureItem"></param>
        public static FeatureItemCollection<CrossSection> GetCrossSectionCollection(
            TransmissionFeatureItem transmissionFeatureItem)
        {
            // Static counterpart of GetAllCrossSection. It takes the connection from the given
            // item's feature class.
            var connection = transmissionFeatureItem.Feature.FeatureClass.Connection;
            string fidFieldName;
            if (transmissionFeatureItem.FeatureClass.Name.Equals("EL_POLE", StringComparison.InvariantCultureIgnoreCase))
            {
                fidFieldName = "FID_POLE";
            }
            else
            {
                fidFieldName = "FID_TOWER";
            }

            return FeatureItem.Get<CrossSection, FeatureItemCollection<CrossSection>>(connection, "EL_CS_ORIGIN",
                fidFieldName, transmissionFeatureItem.FID);
        }

        public CrossSection? CreateNewExtendedCrossSection(Point point, MathOrientation orientation)
        {
            // Same precondition as CreateNewCrossSection, but checked against the extended
            // template.
            if (ExtendedTemplate == null || !ExtendedTemplate.ID.HasValue)
                throw new ModelNotFoundException(
                    string.Format(Properties.Resources.exception_ModelNotDefinedFor01, FeatureClass.Caption, FID));

            // The standard cross section is read before the insert and is later used to match
            // snappoints by position number.
            var standardCs = GetCrossSection();

            var templateInstance = new TemplateInstance(TemplatePlugIn, ExtendedTemplate.ID.Value);
            templateInstance.Insert(point, orientation);

            var csFc = Connection.FeatureClasses.Get("EL_CS_ORIGIN");
            var snappointFC = Connection.FeatureClasses.Get("EL_SNAPPOINT");

            CrossSection? retCs = null;
            foreach (FeatureGroupFeature fgf in templateInstance.FeatureGroup.Features)
            {
                if (fgf.FeatureClassId == csFc.ID)
                {
                    retCs = Autodesk.Map.IM.Modules.Electric.Common.API.CrossSection.Get(Connection, fgf.FeatureFid);
                    if (retCs == null)
                        throw new InvalidOperationException($"New created CrossSection {fgf.FeatureFid} not found");
                    if (FeatureClass.Name.Equals("EL_POLE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        retCs.PoleFID = FID;
                    }
                    else
                    {
                        retCs.TowerFID = FID;
                    }

                    retCs.Update();
                }
                else if (fgf.FeatureClassId == snappointFC.ID)
                {
                    var newSP = Snappoint.Get(Connection, fgf.FeatureFid);
                    if (newSP == null)
                        throw new InvalidOperationException($"New created Snappoint {fgf.FeatureFid} not found");

                    // Each new snappoint with a position number is paired with the standard cross
                    // section's snappoint at the same number. Example: a new snappoint at position
                    // 3 looks up standardCs.GetSnappoint(3). If that snappoint has cross-section
                    // conductors, the first one's pole and tower conductor FIDs are copied onto a
                    // new CrossSectionConductor at the new snappoint. Any further ones are not
                    // copied.
                    if (newSP.PositionNumber.HasValue && standardCs != null)
                    {
                        var existingSP = standardCs.GetSnappoint(newSP.PositionNumber.Value);
                        if (existingSP != null)
                        {
                            var csConductors = existingSP.GetCrossSectionConductors();
                            if (csConductors.Count > 0)
                            {
                                var csc = csConductors[0];
                                var newCscItem = Autodesk.Map.IM.Modules.Electric.Common.API.CrossSectionConductor.CreateNew(Connection);
                                newCscItem.PoleConductorFID = csc.PoleConductorFID;
                                newCscItem.TowerConductorFID = csc.TowerConductorFID;
                                newCscItem.SnappointFID = newSP.FID;
                                newCscItem.CrossSectionFID = newSP.CrossSectionFID.Value;
                                // The copied conductor link takes the new snappoint's geometry.
                                newCscItem.Geometry = newSP.Geometry;
                                newCscItem.Insert();
                            }
                        }
                    }
                }
            }

            // Unlike CreateNewCrossSection, a template with no EL_CS_ORIGIN feature is an error
            // here, and the exception names the template and its ID.
            if (retCs == null)
                throw new InvalidOperationException(
                    $"Template \"{templateInstance.Template.Name}\" ({templateInstance.Template.ID}) doesn't contain a EL_CS_ORIGIN");

            // Flags the geometry attribute as modified before the second Update of the returned
            // cross section.
            retCs.Feature.Attributes.Geometry.Modified = true;
            retCs.Update();

            return retCs;
        }
        #endregion
    }
}

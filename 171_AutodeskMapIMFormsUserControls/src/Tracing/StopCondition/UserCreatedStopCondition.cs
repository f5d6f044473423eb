using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Utilities;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition
{
    /// <summary>
    /// Wraps a saved or a new network search condition. originalSearchCondition stays null until
    /// the condition is written by ToDatabase.
    /// </summary>
    internal class UserCreatedStopCondition
    {
        private readonly Document document;
        private NetworkSearchCondition originalSearchCondition;
        private readonly string stopConditionName;
        private readonly Topology topology;            
        private readonly bool detailsAvailable;
        private readonly bool readOnly;
        private FeatureClass attrFeatureClass;
        private Attribute fcAttr;
        private string attrCondition;
        private Domain parentDomain;
        private List<DomainEntry> domainEntries;

        internal UserCreatedStopCondition(Document document, Topology topology, NetworkSearchCondition toEditSearchCondition)
        {
            this.document = document;
            originalSearchCondition = toEditSearchCondition;
            this.topology = topology;

            stopConditionName = originalSearchCondition.Name;

            try
            {
                // Parse logic to handle cases where the query fetched from DB, is not a valid one to be set
                // for creating, edit or delete the user created Stop condition
                StopConditionParser parser = new StopConditionParser(document, originalSearchCondition);

                // This line is reached only if parsing succeeded. A failed parse leaves
                // detailsAvailable false and the detail fields null.
                detailsAvailable = true;

                // The condition is read-only unless the stored UserId matches the current user,
                // compared case-insensitively with the invariant culture.
                readOnly = string.Compare(parser.UserId, this.document.ApplicationObject.UserId, true,
                    System.Globalization.CultureInfo.InvariantCulture) != 0;

                attrFeatureClass = parser.FeatureClass;
                fcAttr = parser.Attribute;
                attrCondition = parser.AttrCondition;
                parentDomain = parser.ParentDomain;
                domainEntries = parser.DomainEntries;
            }
            catch (StopConditionParser.StopConditionParseException)
            {
                // A condition that cannot be parsed can be listed, but it is never editable or
                // saved.
                readOnly = true;
            }
        }

        internal UserCreatedStopCondition(Document document, Topology logicalTopology, string stopConditionName,
            FeatureClass featureClass, Attribute fcAttr, Domain parentDomain, List<DomainEntry> domainEntries)
        {
            this.document = document;
            topology = logicalTopology;

            this.stopConditionName = stopConditionName;

            detailsAvailable = true;

            attrFeatureClass = featureClass;
            this.fcAttr = fcAttr;
            this.parentDomain = parentDomain;
            this.domainEntries = domainEntries;
        }

        internal UserCreatedStopCondition(Document document, Topology logicalTopology, string stopConditionName,
            FeatureClass featureClass, Attribute fcAttr, string attrCondition)
        {
            this.document = document;
            topology = logicalTopology;

            this.stopConditionName = stopConditionName;

            detailsAvailable = true;

            attrFeatureClass = featureClass;
            this.fcAttr = fcAttr;
            this.attrCondition = attrCondition;
        }

        internal Topology Topology
        {
            get
            {
                return topology;
            }
        }

        internal bool DetailsAvailable
        {
            get
            {
                return detailsAvailable;
            }
        }

        internal NetworkSearchCondition NetworkSearchCondition
        {
            get
            {
                // Reading this property on an unsaved condition saves it as a side effect.
                if (originalSearchCondition == null)    // Not saved in database yet
                {
                    ToDatabase();
                }
                return originalSearchCondition;
            }
        }

        internal string Name
        {
            get
            {
                return stopConditionName;
            }
        }

        internal FeatureClass AttrFeatureClass
        {
            get
            {
                return attrFeatureClass;
            }
            set
            {
                attrFeatureClass = value;
            }
        }

        internal Attribute Attribute
        {
            get
            {
                return fcAttr;
            }
            set
            {
                fcAttr = value;
            }
        }

        internal List<DomainEntry> DomainEntries
        {
            get
            {
                return domainEntries;
            }
            set
            {
                domainEntries = value;
            }
        }

        internal string AttrCondition
        {
            get
            {
                return attrCondition;
            }
            set
            {
                attrCondition = value;
            }
        }

        internal Domain ParentDomain
        {
            get
            {
                return parentDomain;
            }
            set
            {
                parentDomain = value;
            }
        }

        internal bool ReadOnly
        {
            get
            {
                return readOnly;
            }
        }

        /// <summary>
        /// Chooses the utility or the plain feature class creator from AttrFeatureClass. A new
        /// condition gets a new search condition object, while an existing one only has its
        /// SqlStatement replaced.
        /// </summary>
        internal void ToDatabase()
        {
            if (ReadOnly)
            {
                return;
            }

            bool isNew = false;
            StopConditionCreater creater;

            if (UtilityFeatureClassFactory.GetInstance(AttrFeatureClass) != null)
            {
                creater = new StopConditionCreaterUtilityFeatureClass(this.document, this);
            }
            else
            {
                creater = new StopConditionCreaterFeatureClass(this.document, this);
            }

            // Create if not existing
            if (originalSearchCondition == null)
                {
                    originalSearchCondition = creater.StopCondition;
                isNew = true;
                }
                else
                {
                    originalSearchCondition.SqlStatement = creater.SqlStatement;
                }

            // Add to database
            if (!string.IsNullOrEmpty(stopConditionName))
            {
                if (isNew)
                {
                topology.NetworkSearchConditions.Add(originalSearchCondition);
                }
                else
                {
                    originalSearchCondition.Update();
                }
            }
        }

        internal void Delete()
        {
            topology.NetworkSearchConditions.Remove(originalSearchCondition);
        }

        public override string ToString()
        {
            return stopConditionName;
        }

        /// <summary>
        /// Two instances are equal only if both wrap a saved search condition and those conditions
        /// are equal. Unsaved instances are equal only to themselves.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (originalSearchCondition == null)
            {
                return false;
            }

            UserCreatedStopCondition userObj = obj as UserCreatedStopCondition;
            if (userObj == null || userObj.originalSearchCondition == null)
            {
                return false;
            }

            return originalSearchCondition.Equals(userObj.originalSearchCondition);
        }

        /// <summary>
        /// Matches Equals. Saved conditions hash by their search condition, and unsaved ones by
        /// object identity.
        /// </summary>
        public override int GetHashCode()
        {
            if (originalSearchCondition != null)
            {
                return originalSearchCondition.GetHashCode();
            }
            return base.GetHashCode();
        }
    }
}

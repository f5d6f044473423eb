using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Profile.API;

namespace Autodesk.Map.IM.Profile.Administrator
{
    /// <summary>
    /// The state the profile designer and its pages share: the document, the definition being
    /// designed, its profile (feature) and decoration details and its sub-details, and which of
    /// them were stored before and which were removed during the session.
    /// </summary>
    public class UiContextData
    {
        private readonly List<DefinitionDetail> profileDetailsFeatures = new List<DefinitionDetail>();
        private readonly List<DefinitionDetail> profileDetailsDecoration = new List<DefinitionDetail>();
        private readonly List<DefinitionSubDetail> profileSubDetails = new List<DefinitionSubDetail>();
        private List<LabelDef> labelDefinitions;

        private UiContextData(Document document, Definition definition, bool isNewDefinition)
        {
            this.Document = document;
            this.ProfileDefintion = definition;
            this.IsNewDefinition = isNewDefinition;
            this.ExistingDetailIDs = new List<string>();
            this.ExistingSubDetailIDs = new List<string>();
            this.DeletedDetailIDs = new List<string>();
            this.DeletedSubDetailIDs = new List<string>();
        }

        /// <summary>
        /// A context for a new definition, numbered with the definition table's next ID.
        /// </summary>
        public static UiContextData CreateUiContextDataWithoutDefinition(Document document)
        {
            DefinitionDao<Definition> dao = new DefinitionDao<Definition>(document.Connection);
            Definition definition = dao.CreateOne();
            definition.ID = dao.NextID().ToString();
            return new UiContextData(document, definition, true);
        }

        /// <summary>
        /// A context for a stored definition: its details and sub-details are loaded and remembered as stored.
        /// </summary>
        public static UiContextData CreateUiContextDataWithDefinition(Document document, Definition definition)
        {
            UiContextData context = new UiContextData(document, definition, false);
            foreach (DefinitionDetail detail in definition.Details)
            {
                context.ExistingDetailIDs.Add(detail.ID);
                if (AdminUtility.IsDecorationDetail(detail))
                    context.profileDetailsDecoration.Add(detail);
                else
                    context.profileDetailsFeatures.Add(detail);

                foreach (DefinitionSubDetail subDetail in detail.SubDetails)
                {
                    context.ExistingSubDetailIDs.Add(subDetail.ID);
                    context.profileSubDetails.Add(subDetail);
                }
            }
            return context;
        }

        public Document Document { get; private set; }

        public Definition ProfileDefintion { get; private set; }

        public bool IsNewDefinition { get; private set; }

        /// <summary>
        /// The template chosen on the general page; null for none.
        /// </summary>
        internal DefinitionTemplate SelectedTemplate { get; set; }

        /// <summary>
        /// The message of the last failed page validation.
        /// </summary>
        public string ValidateMessage { get; set; }

        /// <summary>
        /// The identity of the page whose validation failed last.
        /// </summary>
        public string ValidateTarget { get; set; }

        public List<string> ExistingDetailIDs { get; private set; }

        public List<string> ExistingSubDetailIDs { get; private set; }

        public List<string> DeletedDetailIDs { get; private set; }

        public List<string> DeletedSubDetailIDs { get; private set; }

        /// <summary>
        /// All details, profile feature details first, then decorations.
        /// </summary>
        public List<DefinitionDetail> ProfileDetails
        {
            get { return this.profileDetailsFeatures.Concat(this.profileDetailsDecoration).ToList(); }
        }

        public List<DefinitionDetail> ProfileDetailsFeatures
        {
            get { return new List<DefinitionDetail>(this.profileDetailsFeatures); }
        }

        public List<DefinitionDetail> ProfileDetailsDecoration
        {
            get { return new List<DefinitionDetail>(this.profileDetailsDecoration); }
        }

        public List<DefinitionSubDetail> ProfileSubDetails
        {
            get { return new List<DefinitionSubDetail>(this.profileSubDetails); }
        }

        /// <summary>
        /// The label definitions of the document's connection.
        /// </summary>
        public List<LabelDef> LabelDefinitions
        {
            get
            {
                if (this.labelDefinitions == null)
                    this.labelDefinitions = new List<LabelDef>(this.Document.Connection.LabelDefs);
                return this.labelDefinitions;
            }
        }

        public void AddProfileDetail(DefinitionDetail detail)
        {
            detail.DefinitionID = this.ProfileDefintion.ID;
            this.profileDetailsFeatures.Add(detail);
        }

        public void AddDecorationDetail(DefinitionDetail detail)
        {
            detail.DefinitionID = this.ProfileDefintion.ID;
            this.profileDetailsDecoration.Add(detail);
        }

        public void RemoveProfileDetail(DefinitionDetail detail)
        {
            if (this.profileDetailsFeatures.Remove(detail))
                this.DetailRemoved(detail);
        }

        public void RemoveDecorationDetail(DefinitionDetail detail)
        {
            if (this.profileDetailsDecoration.Remove(detail))
                this.DetailRemoved(detail);
        }

        public void AddProfileSubDetail(DefinitionSubDetail subDetail)
        {
            this.profileSubDetails.Add(subDetail);
        }

        public void RemoveProfileSubDetail(DefinitionSubDetail subDetail)
        {
            if (this.profileSubDetails.Remove(subDetail))
                this.DeletedSubDetailIDs.Add(subDetail.ID);
        }

        /// <summary>
        /// Removes every detail and sub-detail (loading a template replaces them).
        /// </summary>
        public void ClearProfileDetails()
        {
            foreach (DefinitionDetail detail in this.ProfileDetails)
            {
                this.RemoveProfileDetail(detail);
                this.RemoveDecorationDetail(detail);
            }
        }

        public DefinitionDetail GetDetailFromID(string id)
        {
            return this.ProfileDetails.FirstOrDefault(detail => detail.ID == id);
        }

        /// <summary>
        /// A removed detail is deleted on save, with the sub-details that refer to it.
        /// </summary>
        private void DetailRemoved(DefinitionDetail detail)
        {
            this.DeletedDetailIDs.Add(detail.ID);
            foreach (DefinitionSubDetail subDetail in this.ProfileSubDetails)
            {
                if (subDetail.DefinitionDetailID == detail.ID)
                    this.RemoveProfileSubDetail(subDetail);
            }
        }
    }
}

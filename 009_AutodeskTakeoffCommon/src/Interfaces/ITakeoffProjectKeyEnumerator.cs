using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// To be absolutely consistent with the item property list, may have to generate
    /// a property wildcard for any possible property parsed from xml!!!
    /// For now, just dynamically add property type(s).
    /// </summary>
    public interface ITakeoffProjectKeyEnumerator
    {
        #region Settings

        /// <summary>
        /// Database table and column names used to read and write project data; the values must
        /// stay in line with the stored schema.
        /// </summary>
        string SETTINGS_ID { get; }

        string WORKBOOK { get; }
        
        string CUSTOMFILTER { get; }

        string TabOrder { get; }

        string WBSummaryColumn { get; }

        string WBSummaryColumnOrder { get; }
        
        string WBSummaryColumnWidth { get; }
        
        string WBDetailColumn { get; }

        string WBDetailColumnOrder { get; }
        
        string WBDetailColumnWidth { get; }

        string TLPColumn { get; }

        string TLPColumnOrder { get; }
        
        string TLPColumnWidth { get; }

        string ReportTemplate { get; }

        /// <summary>
        /// Setting keys matching the ITakeoffProjectSettings properties for line weight, drawing
        /// units and label defaults.
        /// </summary>
        string ENABLEALWAYSUSEDEFAULTLINEWEIGHT { get; }

        string DEFAULTLINEWEIGHT { get;}

        string DRAWINGUNIT { get; }

        string USEDRAWINGUNITSASDEFAULT { get; }

        string DEFAULTLABELCOLOR { get; }

        string DEFAULTLABELSIZE { get; }

        string DEFAULTLABELSTYLE { get; }

        #endregion Settings

        #region Section

        string SECTION_ID { get; }

        #endregion Section

        #region TakeoffEntity

        // TAKEOFF_ENTITY
        ///<summary>
        /// Column of a TAKEOFF object in Database. It is the RDF ID.About.
        ///</summary>
        string TAKEOFF_ENTITY_ID { get; }

        string TAKEOFF_ENTITY_NAME { get; }

        string TAKEOFF_ENTITY_TYPE { get; }

        string TAKEOFF_ENTITY_QUANTITYTYPE { get; }

        // TAKEOFF_ENTITY_QUANTITY (includes MEASUREMENT and AREA)
        string ENTITY_QUANTITY_ID { get; }

        string ENTITY_QUANTITY_VALUE { get; }

        string ENTITY_QUANTITY_UOM { get; }

        /// <summary>
        /// Annotation keys store the label color, size and position of each entity, plus label
        /// style and content.
        /// </summary>
        string TAKEOFF_ENTITY_ANNO_LERNATCOLOR { get; }

        string TAKEOFF_ENTITY_ANNO_LERNATSIZE { get; }

        string TAKEOFF_ENTITY_ANNO_LERNATPOS { get; }

        string TAKEOFF_ENTITY_ANNO_VERNATCOLOR { get; }

        string TAKEOFF_ENTITY_ANNO_VERNATSIZE { get; }

        string TAKEOFF_ENTITY_ANNO_VERNATPOS { get; }

        string TAKEOFF_ENTITY_ANNO_LABELSTYLE { get; }

        string TAKEOFF_ENTITY_ANNO_LABELCONTENT { get; }

        string ZONE_ENTITY_FUZZY { get; }

        string TAKEOFF_ENTITY_DBID { get; }

        string TAKEOFF_ENTITY_COMPOSITE { get; }

        string TAKEOFF_ENTITY_COMPOSITE_UOM { get; }

        #endregion TakeoffEntity

        #region TakeoffObject

        ///<summary>
        /// Column of a TAKEOFF object in Database. It is the MARKUP_ID.
        ///</summary>
        string TAKEOFF_OBJECT_MARKUP { get; }

        string TAKEOFF_OBJECT_TAKEOFFTYPE { get; }

        string TAKEOFF_OBJECT_URI { get; }

        string TAKEOFF_OBJECT_AUTOTAKEOFF { get; }

        string TAKEOFF_OBJECT_ONMODEL { get; }

        string TAKEOFF_OBJECT_QUANTITYTYPE { get; }

        #endregion TakeoffObject

        #region TakeoffItem

        /// <summary>
        /// Keys for the item-type table; ITMETYPE is the spelling the key names use.
        /// </summary>
        string TAKEOFF_ITMETYPE_ID { get; }

        string TAKEOFF_ITMETYPE_TAKEOFFTYPE { get; }

        string TAKEOFF_ITMETYPE_ITEM { get; }

        string TAKEOFF_ITMETYPE_DBID { get; }

        #endregion TakeoffItem


        #region ITPTypeHistory

        /// <summary>
        /// Keys backing the history kept by ITakeoffItemTypeHistory, as type and value pairs.
        /// </summary>
        string TAKEOFF_ITEMHISTORY_ID { get; }

        string TAKEOFF_ITEMHISTORY_TYPE { get; }

        string TAKEOFF_ITEMHISTORY_VALUE { get; }

        #endregion ITPTypeHistory


        #region Markup

        ///<summary>
        /// Column of a MARKUP in Database. It is the MARKUP_ID.
        ///</summary>
        string MARKUP_ID { get; }

        /// <summary>
        /// the URI in region context
        /// </summary>
        string MARKUP_URI { get; }

        /// <summary>
        /// the markup type
        /// </summary>
        string MARKUP_TYPE { get; }

        /// <summary>
        /// the markup label 
        /// </summary>
        string MARKUP_LABEL { get; }

        #endregion Markup


        #region MarkupNode
        /// <summary>
        /// ID in MARKUP_NODE
        /// </summary>
        string MARKUP_NODE_ID { get; }

        /// <summary>
        /// In MARKUP_NODE
        /// </summary>
        string MARKUP_NODE_ID_MARKUP { get; }

        /// <summary>
        /// In MARKUP_NODE
        /// </summary>
        string MARKUP_NODE_ID_NODE { get; }
        #endregion MarkupNode

        #region MarkupRelation

        /// <summary>
        /// ID For RDF.About in MARKUP_RELATION
        /// </summary>
        string MARKUP_RELATION_ID { get; }
        
        /// <summary>
        /// For RID.ASSOCIATION in MARKUP_RELATION
        /// </summary>
        string MARKUP_RELATION_ASSOCIATION { get; }

        #endregion MarkupRelation

        #region RegionContext
        
        /// <summary>
        /// ID in REGIONCONTEXT
        /// </summary>
        string RC_ID { get; }
        #endregion RegionContext

        #region View
        
        /// <summary>
        /// View and layout ids identify stored view records.
        /// </summary>
        string VIEW_ID { get; }

        string VIEW_LAYOUT_ID { get; }
        #endregion View

        #region Search
        /// <summary>
        /// Saved search keys: id, scope and expression.
        /// </summary>
        string SEARCH_ID { get; }
        string SEARCH_SCOPE { get; }
        string SEARCH_EXPRESSION { get; }
        #endregion Search
    }
}

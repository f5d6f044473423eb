/*
 * Counts rule runs for the host application's CIP waypoints, grouped by what triggered each run
 * and by which documents the rule covers, and hands the tallies to Inventor as XML. Event and
 * parameter-change handlers wrap their work in Listen and StopListening, which push and pop a
 * context on a stack. RuleRun peeks at the innermost context to pick a waypoint type and a counter
 * attribute. With an empty stack it falls back to explicit invocation. SendCIP serializes each
 * CIPWaypoint through its WriteXml, then clears both the stack and the tallies. Every member
 * except Cleanup does nothing when CIP was off at construction.
 */
using Autodesk.iLogic.Interfaces;
using Inventor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace iLogic.Utility
{
	internal class CIPManager
	{
		/// <summary>
		/// Context for one pending handler: either a global event with its document type, or the
		/// parameter whose change is being handled, with the other field left null.
		/// </summary>
		private struct ContextData
		{
			public Tuple<InventorEventCode, InventorDocumentTypes> GlobalEventAndDoc;

			public object ChangingParam;

			public ContextData(InventorEventCode eventCode, InventorDocumentTypes docType)
			{
				GlobalEventAndDoc = new Tuple<InventorEventCode, InventorDocumentTypes>(eventCode, docType);
				ChangingParam = null;
			}

			public ContextData(object changingParam)
			{
				GlobalEventAndDoc = null;
				ChangingParam = changingParam;
			}
		}

		/// <summary>
		/// Subtype shared by every waypoint created here; the W-prefixed constants are waypoint
		/// types used as dictionary keys, and the A-prefixed ones are the counter attributes inside
		/// each waypoint.
		/// </summary>
		private const string INVCIP_ILOGIC_STATE_RUNRULECOUNTS = "SILogicRunRuleCounts";

		private const string INVCIP_ILOGIC_WAYPT_ONEXPLINVOKE = "WExplInvoke";

		private const string INVCIP_ILOGIC_WAYPT_ONPARAMCHANGE = "WOnParamChange";

		private const string INVCIP_ILOGIC_WAYPT_ONUSERPARAMCHANGE = "WOnUserParamChange";

		private const string INVCIP_ILOGIC_WAYPT_ONNEWDOC = "WOnNewDoc";

		private const string INVCIP_ILOGIC_WAYPT_AFTEROPENDOC = "WAfterOpenDoc";

		private const string INVCIP_ILOGIC_WAYPT_BEFORESAVEDOC = "WBeforeSaveDoc";

		private const string INVCIP_ILOGIC_WAYPT_AFTERSAVEDOC = "WAfterSaveDoc";

		private const string INVCIP_ILOGIC_WAYPT_ONCLOSEDOC = "WOnCloseDoc";

		private const string INVCIP_ILOGIC_WAYPT_ONMODELPARAMCHANGE = "WOnAnyModelParamChange";

		private const string INVCIP_ILOGIC_WAYPT_ONFEATSUPPCHANGE = "WOnFeatSuppChange";

		private const string INVCIP_ILOGIC_WAYPT_ONMATERIALCHANGE = "WOnMaterialChange";

		private const string INVCIP_ILOGIC_WAYPT_ONIPROPCHANGE = "WOniPropChange";

		private const string INVCIP_ILOGIC_WAYPT_ONIPARTCHANGECOMP = "WOniPartiAssyChangeComp";

		private const string INVCIP_ILOGIC_WAYPT_ONSUPPRESSCHANGE = "WOnSuppressionChange";

		private const string INVCIP_ILOGIC_WAYPT_ONPARTBODYCHANGE = "WOnPartBodyChange";

		private const string INVCIP_ILOGIC_WAYPT_AFTERDWGVIEWUPDT = "WAfterDrawingViewsUpdate";

		private const string INVCIP_ILOGIC_WAYPT_AFTERMODELSTATEACTIVATED = "WAfterModelStateActivated";

		private const string INVCIP_ILOGIC_WAYPT_BEFOREVAULTCHECKIN = "WBeforeVaultCheckIn";

		private const string INVCIP_ILOGIC_ATTRB_ALLDOCS = "AAllDocuments";

		private const string INVCIP_ILOGIC_ATTRB_PARTS = "AParts";

		private const string INVCIP_ILOGIC_ATTRB_ASSEMBLIES = "AAssemblies";

		private const string INVCIP_ILOGIC_ATTRB_DRAWINGS = "ADrawings";

		private const string INVCIP_ILOGIC_ATTRB_THISDOCINT = "AThisDocumentInternal";

		private const string INVCIP_ILOGIC_ATTRB_THISDOCEXT = "AThisDocumentExternal";

		private Inventor.Application App;

		/// <summary>
		/// Read once in the constructor; a null application leaves it false, so no later call
		/// touches App.
		/// </summary>
		private bool IsCIPEnabled;

		/// <summary>
		/// Keyed by waypoint type; each entry starts with six counters at 0 and gains any further
		/// counter that BumpCountAttribute adds.
		/// </summary>
		private Dictionary<string, CIPWaypoint> Waypoints = new Dictionary<string, CIPWaypoint>();

		/// <summary>
		/// Innermost handler on top; a nested Listen shadows the outer context until StopListening
		/// pops it.
		/// </summary>
		private Stack<ContextData> Context = new Stack<ContextData>();

		internal CIPManager(Inventor.Application inventorApp)
		{
			App = inventorApp;
			IsCIPEnabled = (App != null && App.IsCIPEnabled);
			// Pre-registers all eighteen waypoint types so each is reported with zero counts even
			// when no rule ran for it; the types must be distinct or Dictionary.Add throws.
			_AddWaypoint("WExplInvoke", "SILogicRunRuleCounts");
			_AddWaypoint("WOnParamChange", "SILogicRunRuleCounts");
			_AddWaypoint("WOnNewDoc", "SILogicRunRuleCounts");
			_AddWaypoint("WAfterOpenDoc", "SILogicRunRuleCounts");
			_AddWaypoint("WBeforeSaveDoc", "SILogicRunRuleCounts");
			_AddWaypoint("WAfterSaveDoc", "SILogicRunRuleCounts");
			_AddWaypoint("WOnCloseDoc", "SILogicRunRuleCounts");
			_AddWaypoint("WOnAnyModelParamChange", "SILogicRunRuleCounts");
			_AddWaypoint("WOnFeatSuppChange", "SILogicRunRuleCounts");
			_AddWaypoint("WOnMaterialChange", "SILogicRunRuleCounts");
			_AddWaypoint("WOniPropChange", "SILogicRunRuleCounts");
			_AddWaypoint("WOniPartiAssyChangeComp", "SILogicRunRuleCounts");
			_AddWaypoint("WOnSuppressionChange", "SILogicRunRuleCounts");
			_AddWaypoint("WOnPartBodyChange", "SILogicRunRuleCounts");
			_AddWaypoint("WAfterDrawingViewsUpdate", "SILogicRunRuleCounts");
			_AddWaypoint("WAfterModelStateActivated", "SILogicRunRuleCounts");
			_AddWaypoint("WOnUserParamChange", "SILogicRunRuleCounts");
			_AddWaypoint("WBeforeVaultCheckIn", "SILogicRunRuleCounts");
		}

		/// <summary>
		/// Pair with StopListening once the handler's rules have run; both are no-ops when CIP is
		/// disabled, so the pairing stays balanced either way.
		/// </summary>
		internal void Listen(InventorEventCode eventCode, InventorDocumentTypes docType)
		{
			if (IsCIPEnabled)
			{
				Context.Push(new ContextData(eventCode, docType));
			}
		}

		internal void Listen(object changingParam)
		{
			if (IsCIPEnabled)
			{
				Context.Push(new ContextData(changingParam));
			}
		}

		internal void StopListening()
		{
			// The count check keeps an extra StopListening from throwing on an empty stack.
			if (IsCIPEnabled && Context.Count != 0)
			{
				Context.Pop();
			}
		}

		/// <summary>
		/// Empties the tallies as well, so after a send the only waypoints that come back are those
		/// recreated lazily by _AddWaypointData for new runs.
		/// </summary>
		internal void Cleanup()
		{
			Context.Clear();
			Waypoints.Clear();
		}

		/// <summary>
		/// Counts one run of rule against the innermost context. Inside Listen(AfterDocOpen, Part),
		/// a run raises AParts on WAfterOpenDoc from 0 to 1. With no context, it raises
		/// AThisDocumentInternal or AThisDocumentExternal on WExplInvoke.
		/// </summary>
		internal void RuleRun(ILmiRule rule)
		{
			if (!IsCIPEnabled)
			{
				return;
			}
			string waypointSubType = "SILogicRunRuleCounts";
			string waypointType = "";
			string waypointAttr = "";
			RuleIdentifier ruleIdentifier = new RuleIdentifier(rule);
			if (Context.Count > 0)
			{
				ContextData contextData = Context.Peek();
				// Both ContextData fields can be null for a default struct; such a run leaves
				// waypointType empty and is not counted.
				if (contextData.GlobalEventAndDoc != null)
				{
					InventorEventCode eventCode = contextData.GlobalEventAndDoc.Item1;
					InventorDocumentTypes docType = contextData.GlobalEventAndDoc.Item2;
					// An event code that _GetTypeByEvent does not map gives an empty type, and
					// _AddWaypointData then drops the run.
					waypointType = _GetTypeByEvent(eventCode);
					waypointAttr = _GetAttrByDoc(docType, ruleIdentifier.IsExternal);
				}
				else if (contextData.ChangingParam != null)
				{
					waypointType = "WOnParamChange";
					// Parameter-change runs carry no document type, so the None branch separates
					// them only by whether the rule is external.
					waypointAttr = _GetAttrByDoc(InventorDocumentTypes.None, ruleIdentifier.IsExternal);
				}
			}
			else
			{
				waypointType = "WExplInvoke";
				waypointAttr = _GetAttrByDoc(InventorDocumentTypes.None, ruleIdentifier.IsExternal);
			}
			_AddWaypointData(waypointType, waypointSubType, waypointAttr);
		}

		/// <summary>
		/// Writes one XML string per waypoint and then clears all state; with CIP disabled nothing
		/// is written and the tallies are kept.
		/// </summary>
		internal void SendCIP()
		{
			if (IsCIPEnabled)
			{
				foreach (KeyValuePair<string, CIPWaypoint> waypoint in Waypoints)
				{
					App.WriteCIPWaypoint(waypoint.Value.ToXml());
				}
				Cleanup();
			}
		}

		/// <summary>
		/// Creates a waypoint with all six document-scope counters at zero and registers it under
		/// its type; a type already present makes Dictionary.Add throw.
		/// </summary>
		private CIPWaypoint _AddWaypoint(string WayPtType, string WayPtSubType)
		{
			CIPWaypoint cIPWaypoint = new CIPWaypoint
			{
				Type = WayPtType,
				Subtype = WayPtSubType
			};
			cIPWaypoint.AddAttribute("AAllDocuments", 0);
			cIPWaypoint.AddAttribute("AParts", 0);
			cIPWaypoint.AddAttribute("AAssemblies", 0);
			cIPWaypoint.AddAttribute("ADrawings", 0);
			cIPWaypoint.AddAttribute("AThisDocumentInternal", 0);
			cIPWaypoint.AddAttribute("AThisDocumentExternal", 0);
			Waypoints.Add(WayPtType, cIPWaypoint);
			return cIPWaypoint;
		}

		/// <summary>
		/// Any empty argument skips the count; a type not yet registered gets a fresh waypoint
		/// before its attribute is incremented.
		/// </summary>
		private void _AddWaypointData(string WayPtType, string WayPtSubType, string WayPtAttr)
		{
			if (!string.IsNullOrEmpty(WayPtType) && !string.IsNullOrEmpty(WayPtSubType) && !string.IsNullOrEmpty(WayPtAttr))
			{
				CIPWaypoint value = null;
				if (!Waypoints.TryGetValue(WayPtType, out value))
				{
					value = _AddWaypoint(WayPtType, WayPtSubType);
				}
				value?.BumpCountAttribute(WayPtAttr);
			}
		}

		/// <summary>
		/// Maps the sixteen handled event codes to waypoint types; any other code gives an empty
		/// string, which marks the run as not countable.
		/// </summary>
		private string _GetTypeByEvent(InventorEventCode eventCode)
		{
			switch (eventCode)
			{
				case InventorEventCode.AfterDocNew:
					return "WOnNewDoc";
				case InventorEventCode.AfterDocOpen:
					return "WAfterOpenDoc";
				case InventorEventCode.BeforeDocSave:
					return "WBeforeSaveDoc";
				case InventorEventCode.AfterDocSave:
					return "WAfterSaveDoc";
				case InventorEventCode.DocClose:
					return "WOnCloseDoc";
				case InventorEventCode.AfterAnyParamChange:
					return "WOnAnyModelParamChange";
				case InventorEventCode.AfterFeatureSuppressionChange:
					return "WOnFeatSuppChange";
				case InventorEventCode.AfterMaterialChange:
					return "WOnMaterialChange";
				case InventorEventCode.AfterAnyiPropertyChange:
					return "WOniPropChange";
				case InventorEventCode.AfterComponentReplace:
					return "WOniPartiAssyChangeComp";
				case InventorEventCode.AfterComponentSuppressionChange:
					return "WOnSuppressionChange";
				case InventorEventCode.PartBodyChanged:
					return "WOnPartBodyChange";
				case InventorEventCode.AfterDrawingViewsUpdate:
					return "WAfterDrawingViewsUpdate";
				case InventorEventCode.AfterModelStateActivated:
					return "WAfterModelStateActivated";
				case InventorEventCode.AfterAnyUserParamChange:
					return "WOnUserParamChange";
				case InventorEventCode.BeforeVaultCheckIn:
					return "WBeforeVaultCheckIn";
				default:
					return "";
			}
		}

		/// <summary>
		/// All, Part, Assembly and Drawing name the scope directly; None and any other value mean
		/// the rule's own document, split by whether the rule is external.
		/// </summary>
		private string _GetAttrByDoc(InventorDocumentTypes docType, bool ruleExternal)
		{
			switch (docType)
			{
				case InventorDocumentTypes.All:
					return "AAllDocuments";
				case InventorDocumentTypes.Part:
					return "AParts";
				case InventorDocumentTypes.Assembly:
					return "AAssemblies";
				case InventorDocumentTypes.Drawing:
					return "ADrawings";
				default:
					if (!ruleExternal)
					{
						return "AThisDocumentInternal";
					}
					return "AThisDocumentExternal";
			}
		}
	}
	/// <summary>
	/// XML form of one waypoint: a single element whose type, subtype and named counters are all
	/// written as attributes, string ones before integer ones.
	/// </summary>
	public class CIPWaypoint : IXmlSerializable
	{
		[XmlAttribute("type")]
		public string Type { get; set; }

		[XmlAttribute("subtype")]
		public string Subtype { get; set; }

		[XmlIgnore]
		private Dictionary<string, string> m_attributesStr = new Dictionary<string, string>();

		[XmlIgnore]
		private Dictionary<string, int> m_attributesInt = new Dictionary<string, int>();

		public CIPWaypoint()
		{
		}

		/// <summary>
		/// Dictionary.Add throws on a name already present; BumpCountAttribute is the way to raise
		/// an existing counter.
		/// </summary>
		internal void AddAttribute(string attributeName, int value)
		{
			m_attributesInt.Add(attributeName, value);
		}

		internal void AddAttribute(string attributeName, string value)
		{
			m_attributesStr.Add(attributeName, value);
		}

		/// <summary>
		/// Adds a missing counter at 1, so counting needs no prior registration.
		/// </summary>
		internal void BumpCountAttribute(string attributeName)
		{
			if (m_attributesInt.ContainsKey(attributeName))
			{
				m_attributesInt[attributeName]++;
			}
			else
			{
				AddAttribute(attributeName, 1);
			}
		}

		/// <summary>
		/// XmlSerializer calls WriteXml here, and omitting the declaration makes the result a bare
		/// element.
		/// </summary>
		internal string ToXml()
		{
			XmlSerializer xmlSerializer = new XmlSerializer(GetType());
			using (StringWriter stringWriter = new StringWriter())
			{
				using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, new XmlWriterSettings
				{
					OmitXmlDeclaration = true
				}))
				{
					xmlSerializer.Serialize(xmlWriter, this);
				}
				return stringWriter.ToString();
			}
		}

		/// <summary>
		/// Waypoints are only written; deserializing one throws.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			throw new NotSupportedException();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("type", Type);
			writer.WriteAttributeString("subtype", Subtype);
			foreach (KeyValuePair<string, string> stringAttribute in m_attributesStr)
			{
				writer.WriteAttributeString(stringAttribute.Key, stringAttribute.Value);
			}
			foreach (KeyValuePair<string, int> intAttribute in m_attributesInt)
			{
				writer.WriteAttributeString(intAttribute.Key, XmlConvert.ToString(intAttribute.Value));
			}
		}

		public XmlSchema GetSchema()
		{
			return null;
		}
	}
}

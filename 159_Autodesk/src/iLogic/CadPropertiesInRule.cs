using Inventor;
using System;
using System.Globalization;
using System.Linq;
using System.Xml.XPath;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Exec;
using Autodesk.iLogic.Runtime;

namespace iLogic
{
	public class CadPropertiesInRule : IiProperties
	{
		public CadPropertiesInRule(Inventor.Document rootDoc, StylesInEnglishHandler stylesInEnglishHandler)
		{
			m_rootDoc = rootDoc;
			m_stylesInEnglishHandler = stylesInEnglishHandler;
		}

		#region Top level properties (editable)

		/// <summary>Get and set the expression of a property from the top level document.</summary>
		/// <param name="setName">Name of property set</param>
		/// <param name="propName">Name of property</param>
		public string get_Expression(string setName, string propName)
		{
			return InvProperty(m_rootDoc, setName, propName, false).Expression;
		}
		/// <summary>Get and set the expression of a property from the top level document.</summary>
		/// <param name="setName">Name of property set</param>
		/// <param name="propName">Name of property</param>
		public void set_Expression(string setName, string propName, string valb)
		{
			Property prop = InvProperty(m_rootDoc, setName, propName, true);
			// The property is located, and created if it is custom and missing, before the edit
			// scope is entered. The scope is then entered before the expression is written.
			iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(m_rootDoc, ObjectTypeEditScopeEnum.kWritingObjTypeEditScope);
			prop.Expression = valb;
		}

		/// <summary>Get and set the expression of a property from a specified component.</summary>
		/// <param name="compoOrDocName">Name or reference for component (component name or
		///   reference key, with colon instance numbers in a component name)</param>
		/// <param name="setName">Name of property set</param>
		/// <param name="propName">Name of property</param>
		public string get_Expression(object compoOrDocName, string setName, string propName)
		{
			Property I = InvPropertyInCompoOrDoc(compoOrDocName, setName, propName, false, out Document doc);
			if (I == null) return "";
			return I.Expression;
		}
		/// <summary>Get and set the expression of a property from a specified component.</summary>
		/// <param name="compoOrDocName">Name or reference for component (component name or
		///   reference key, with colon instance numbers in a component name)</param>
		/// <param name="setName">Name of property set</param>
		/// <param name="propName">Name of property</param>
		public void set_Expression(object compoOrDocName, string setName,
				string propName, string value)
		{
			// The factory choice is settled before the lookup, so the property is taken from the
			// document that the current edit scope writes to.
			bool needFactory = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(ObjectTypeEditScopeEnum.kWritingObjTypeEditScope);

			Property prop = InvPropertyInCompoOrDoc(compoOrDocName, setName, propName, true, out Document doc, needFactory);
			// The edit scope is entered on the resolved document before the expression is
			// assigned.
			iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(doc, ObjectTypeEditScopeEnum.kWritingObjTypeEditScope);
			prop.Expression = value;
		}


		/// <summary>Get and set the value of a property from the top level document.</summary>
		/// <param name="setName">Name of property set</param>
		/// <param name="propName">Name of property</param>
		public object get_Value(string setName, string propName)
		{
			return InvProperty(m_rootDoc, setName, propName, false).Value;
		}
		/// <summary>Get and set the value of a property from the top level document.</summary>
		/// <param name="setName">Name of property set</param>
		/// <param name="propName">Name of property</param>
		public void set_Value(string setName, string propName, object valb)
		{
			Property prop = InvProperty(m_rootDoc, setName, propName, true);
			if (prop != null)
				SetPropertyValue(prop, valb, m_rootDoc);
		}

		/// <summary>Get and set the value of a property from a specified component
		///   or document.</summary>
		/// <param name="compoOrDocName">Name or reference for component or document
		///   (component name or reference key, with colon instance numbers in a
		///   component name)</param>
		/// <param name="setName">Name of property set</param>
		/// <param name="propName">Name of property</param>
		public object get_Value(object compoOrDocName, string setName, string propName)
		{
			Property I = InvPropertyInCompoOrDoc(compoOrDocName, setName, propName, false, out Document doc);
			if (I == null) return null;
			return I.Value;
		}
		/// <summary>Get and set the value of a property from a specified component
		///   or document.</summary>
		/// <param name="compoOrDocName">Name or reference for component or document
		///   (component name or reference key, with colon instance numbers in a
		///   component name)</param>
		/// <param name="setName">Name of property set</param>
		/// <param name="propName">Name of property</param>
		public void set_Value(object compoOrDocName, string setName,
				string propName, object value)
		{
			bool needFactory = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(ObjectTypeEditScopeEnum.kWritingObjTypeEditScope);
			
            Property prop = InvPropertyInCompoOrDoc(compoOrDocName, setName, propName, true, out Document doc, needFactory);
			if (prop != null)
				SetPropertyValue(prop, value, doc);
		}

		/// <summary>Get and set the value of a custom instance property that's assigned
		///   to a specific assembly component instance.</summary>
		/// <param name="componentName">Name of the component whose instance properties
		///   are to be read and set (component name or reference key, with colon instance
		///   numbers in a component name)</param>
		/// <param name="propertyName">Name of property</param>
		/// <remarks>Instance properties are assigned to a component instance in an assembly.
		///   The component document does not have instance properties.</remarks>
		public object get_InstanceValue(object componentName, string propertyName)
		{
			Property I = InvInstancePropertyInComponent(componentName, CustomSetName, propertyName, false);
			if (I == null) return null;
			return I.Value;
		}
		/// <summary>Get and set the value of a custom instance property that's assigned
		///   to a specific assembly component instance.</summary>
		/// <param name="componentName">Name of the component whose instance properties
		///   are to be read and set (component name or reference key, with colon instance
		///   numbers in a component name)</param>
		/// <param name="propertyName">Name of property</param>
		/// <remarks>Instance properties are assigned to a component instance in an assembly.
		///   The component document does not have instance properties.</remarks>
		public void set_InstanceValue(object componentName,
				string propertyName, object value)
		{
			// The null document means instance properties are written without switching the edit
			// scope.
			Property prop = InvInstancePropertyInComponent(componentName, CustomSetName, propertyName, true);
			if (prop != null)
				SetPropertyValue(prop, value, null);
		}

		/// <summary>Get and set the expression of a custom instance property that's assigned
		///   to a specific assembly component instance.</summary>
		/// <param name="componentName">Name of the component whose instance properties
		///   are to be read and set (component name or reference key, with colon instance
		///   numbers in a component name)</param>
		/// <param name="propertyName">Name of property</param>
		/// <remarks>Instance properties are assigned to a component instance in an assembly.
		///   The component document does not have instance properties.</remarks>
		public string get_InstanceExpression(object componentName, string propertyName)
		{
			Property I = InvInstancePropertyInComponent(componentName, CustomSetName, propertyName, false);
			if (I == null) return "";
			return I.Expression;
		}
		/// <summary>Get and set the expression of a custom instance property that's assigned
		///   to a specific assembly component instance.</summary>
		/// <param name="componentName">Name of the component whose instance properties
		///   are to be read and set (component name or reference key, with colon instance
		///   numbers in a component name)</param>
		/// <param name="propertyName">Name of property</param>
		/// <remarks>Instance properties are assigned to a component instance in an assembly.
		///   The component document does not have instance properties.</remarks>
		public void set_InstanceExpression(object componentName,
				string propertyName, string value)
		{
			// The lookup throws rather than returning null when the component is missing. A null
			// result comes only from suppression or from the property being missing.
			Property prop = InvInstancePropertyInComponent(componentName, CustomSetName, propertyName, true);
			prop.Expression = value;
		}

		/// <summary>Get and set the value of a property from a specified document.</summary>
		/// <param name="docName">Name of document, with extension (filename part only)</param>
		/// <param name="setName">Name of property set</param>
		/// <param name="propName">Name of property</param>
		public object get_ValueInDoc(string docName, string setName, string propName)
		{
			Property I = InvPropertyInDocName(docName, setName, propName, false, out Document doc);
			if (I == null) return null;
			return I.Value;
		}
		/// <summary>Get and set the value of a property from a specified document.</summary>
		/// <param name="docName">Name of document, with extension (filename part only)</param>
		/// <param name="setName">Name of property set</param>
		/// <param name="propName">Name of property</param>
		public void set_ValueInDoc(string docName, string setName, string propName,
				object valb)
		{
			Property prop = InvPropertyInDocName(docName, setName, propName, true, out Document doc);
			if (prop != null)
				SetPropertyValue(prop, valb, doc);
		}

		/// <summary>Get and set the value of a property of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		/// <param name="setName">Name of property set</param>
		/// <param name="propName">Name of property</param>
		public object get_ValueInComponent(object compoName, string setName, string propName)
		{
			Property I = InvPropertyInCompoName(compoName, setName, propName, false, out Document doc);
			if (I == null) return null;
			return I.Value;
		}
		/// <summary>Get and set the value of a property of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		/// <param name="setName">Name of property set</param>
		/// <param name="propName">Name of property</param>
		public void set_ValueInComponent(object compoName, string setName,
				string propName, object valb)
		{
			bool needFactory = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(ObjectTypeEditScopeEnum.kWritingObjTypeEditScope);
			Property prop = InvPropertyInCompoName(compoName, setName, propName, true, out Document doc, needFactory);
			if (prop != null)
				SetPropertyValue(prop, valb, doc);
		}

		/// <summary>Get and set the value of a property of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		/// <param name="setName">Name of property set</param>
		/// <param name="propName">Name of property</param>
		public object get_ValueInCompo(object compoName, string setName, string propName) { return get_ValueInComponent(compoName, setName, propName); }
		/// <summary>Get and set the value of a property of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		/// <param name="setName">Name of property set</param>
		/// <param name="propName">Name of property</param>
		public void set_ValueInCompo(object compoName, string setName, string propName, object value) { set_ValueInComponent(compoName, setName, propName, value); }

		/// <summary>Test whether a custom property exists from the top level document.</summary>
		/// <param name="propName">Name of custom property</param>
		/// <remarks>Custom properties are the properties in the "Inventor User-Defined Properties"
		///   property set. These are the properties that are displayed in the
		///   "Custom" tab of Inventor's iProperties dialog.</remarks>
		public bool get_CustomPropertyExists(string propName)
		{
			// Any failure counts as not existing, including a missing property set.
			try {
				return InvProperty(m_rootDoc, CustomSetName, propName, false) != null; }
			catch
				{ return false; }
		}
		/// <summary>Test whether a custom property exists in a specified component
		///   or document.</summary>
		/// <param name="componentName">Name of the component or document, or empty to mean document
		///   (component name or reference key, with colon instance numbers in a component
		///   name or with the part number for a variant component reference key)</param>
		/// <param name="propName">Name of custom property</param>
		/// <remarks>Custom properties are the properties in the "Inventor User-Defined Properties"
		///   property set. These are the properties that are displayed in the
		///   "Custom" tab of Inventor's iProperties dialog.</remarks>
		public bool get_CustomPropertyExists(object componentName, string propName)
		{
			// Any failure counts as not existing, including a component that cannot be found.
			try {
				return InvPropertyInCompoName(
						componentName, CustomSetName, propName, false,
						out Document doc, false) != null; }
			catch
				{ return false; }
		}

		/// <summary>Get the type of a custom property from the top level document.</summary>
		/// <param name="propName">Name of custom property</param>
		/// <remarks>Custom properties are the properties in the "Inventor User-Defined Properties"
		///   property set. These are the properties that are displayed in the
		///   "Custom" tab of Inventor's iProperties dialog.</remarks>
		public TypeCode get_CustomPropertyType(string propName)
		{
			// This throws if the property is missing, and also if its value is null.
			return Type.GetTypeCode(InvProperty(m_rootDoc, CustomSetName, propName, false).Value.GetType());
		}
		/// <summary>Get the type of a custom property from a specified component.</summary>
		/// <param name="propName">Name of custom property</param>
		/// <param name="componentName">Name of the component, or empty to mean document
		///   (component name or reference key, with colon instance numbers in a component
		///   name or with the part number for a variant component reference key)</param>
		/// <remarks>Custom properties are the properties in the "Inventor User-Defined Properties"
		///   property set. These are the properties that are displayed in the
		///   "Custom" tab of Inventor's iProperties dialog.</remarks>
		public TypeCode get_CustomPropertyType(object componentName, string propName)
		{
			return Type.GetTypeCode(InvPropertyInCompoName(
					componentName, CustomSetName, propName, false,
					out Document doc, false).Value.GetType());
		}


		/// <summary>Get and set the "Styles in English" setting (the English
		///   vs. local languages preference for the Material and PartColor names).</summary>
		public bool StylesInEnglish {
			get { return m_stylesInEnglish; }
			// The local flag and the handler are kept in step, so name lookups here and elsewhere
			// use the same language.
			set {
				m_stylesInEnglish = value;
				m_stylesInEnglishHandler.StylesInEnglish = value; } }

		/// <summary>Get and set the material of the top level document.</summary>
		public string Material {
			get {
				Material mat = DocMaterial(m_rootDoc);

				return (MaterialName(mat)); }
			set {
				SetDocMaterial(m_rootDoc, value); } }

		/// <summary>Get and set the color of the top level document.</summary>
		public string PartColor {
			get {
				RenderStyle PartColor = DocRenderStyle(m_rootDoc);

				// Documents that are not parts have no active render style, so they report an
				// empty colour name.
				if (PartColor == null) return string.Empty;
				return StyleNameUtil.StyleName(PartColor, m_stylesInEnglish); }
			set {
				DocSetRenderStyle(m_rootDoc, value); } }

		/// <summary>Get and set the material of a specified document.</summary>
		/// <param name="docName">Name of document, with extension (filename part only)</param>
		public string get_MaterialOfDoc(string docName)
		{
			Document doc = FindDoc(docName);
			if (doc == null) return string.Empty;

			Material mat = DocMaterial(doc);
			return (MaterialName(mat));
		}
		/// <summary>Get and set the material of a specified document.</summary>
		/// <param name="docName">Name of document, with extension (filename part only)</param>
		public void set_MaterialOfDoc(string docName, string value)
		{
			Document doc = FindDoc(docName);
			if (doc == null) return;
			SetDocMaterial(doc, value);
		}

		/// <summary>Get and set the material of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		public string get_MaterialOfComponent(object compoName)
		{
			ComponentOccurrence compo = FindComponent(compoName);
			if (compo == null) return string.Empty;

			Material mat = CompoMaterial(compo);
			return (MaterialName(mat));
		}
		/// <summary>Get and set the material of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		public void set_MaterialOfComponent(object compoName, string value)
		{
			// The component is found with needFactory, so the material is set on the document that
			// the edit scope allows.
			Document docOfCompo = null;
			bool needFactory = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(ObjectTypeEditScopeEnum.kWritingObjTypeEditScope);

			ComponentOccurrence compo = FindComponent(compoName, out docOfCompo, true, needFactory);
			if (compo == null) return;
			SetCompoMaterial(compo, value, docOfCompo);
		}
		/// <summary>Get and set the material of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		public string get_MaterialOfCompo(object compoName) { return get_MaterialOfComponent(compoName); }
		/// <summary>Get and set the material of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		public void set_MaterialOfCompo(object compoName, string value) { set_MaterialOfComponent(compoName, value); }

		/// <summary>Get and set the material of a specified component or document.</summary>
		/// <param name="compoOrDocName">Name or reference for component or document
		///   (component name or reference key, with colon instance numbers in a
		///   component name)</param>
		public string get_Material(object compoOrDocName)
		{
			CadCompoOrDoc thing = FindCompoOrDoc(compoOrDocName);
			if (thing == null) return string.Empty;

			if (thing.Component != null) {
				Material mat = CompoMaterial(thing.Component);
				return (MaterialName(mat)); }
			else if (thing.Document != null) {
				Material mat = DocMaterial(thing.Document);
				return (MaterialName(mat)); }
			else return string.Empty;
		}
		/// <summary>Get and set the material of a specified component or document.</summary>
		/// <param name="compoOrDocName">Name or reference for component or document
		///   (component name or reference key, with colon instance numbers in a
		///   component name)</param>
		public void set_Material(object compoOrDocName, string value)
		{
			bool needFactory = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(ObjectTypeEditScopeEnum.kWritingObjTypeEditScope);
			var catalogOrDocName = FindCompoOrDoc(compoOrDocName, needFactory);

			if (catalogOrDocName == null) return;

			if (catalogOrDocName.Component != null) {
				// The resolved document is passed along, so part materials are written to the
				// document selected for the current scope.
				SetCompoMaterial(catalogOrDocName.Component, value, catalogOrDocName.Document); }
			else if (catalogOrDocName.Document != null) {
				SetDocMaterial(catalogOrDocName.Document, value); }
		}

		/// <summary>Get the list of all defined materials in the top level document.</summary>
		public System.Collections.IEnumerable Materials {
			get {
				System.Collections.ArrayList matNames = new System.Collections.ArrayList();
				foreach (Material mat in DocMaterials(m_rootDoc))
				{
					// With English styles the internal name is listed, stripped by StyleNameUtil;
					// otherwise the localized display name is listed. Either way, these match what
					// the Material getter returns.
					if (m_stylesInEnglish == false)
						matNames.Add(mat.Name);
					else
						matNames.Add(StyleNameUtil.StripInternalName(mat.InternalName));
				}
				return matNames; } }

		/// <summary>Get and set the mass of the top level document (assumed to be part type).</summary>
		public double Mass {
			get {
				return DocMass(m_rootDoc); }
			set {
				DocMassSet(m_rootDoc, value); } }
		/// <summary>Get and set the volume of the top level document (assumed to be part type).</summary>
		public double Volume {
			get {
				return DocVolume(m_rootDoc); }
			set {
				DocVolumeSet(m_rootDoc, value); } }
		/// <summary>Get the center of gravity of the top level document (assumed to be part type).</summary>
		public Point CenterOfGravity {
			get {
				return DocCenterOfMass(m_rootDoc); } }
		/// <summary>Get the area of the top level document (assumed to be part type).</summary>
		public double Area {
			get {
				return DocArea(m_rootDoc); } }


		/// <summary>Get and set the mass of a specified component or document.</summary>
		/// <param name="compoOrDocName">Name or reference for component or document
		///   (component name or reference key, with colon instance numbers in a
		///   component name)</param>
		public double get_Mass(object compoOrDocName)
		{
			MassProperties props = FindCompoOrDocMassProps(compoOrDocName);
			return MassInOurUnits(props);
		}
		/// <summary>Get and set the mass of a specified component or document.</summary>
		/// <param name="compoOrDocName">Name or reference for component or document
		///   (component name or reference key, with colon instance numbers in a
		///   component name)</param>
		public void set_Mass(object compoOrDocName, double value)
		{
			MassProperties props = FindCompoOrDocMassProps(compoOrDocName);
			MassInOurUnitsSet(props, value);
		}

		/// <summary>Get and set the volume of a specified component or document.</summary>
		/// <param name="compoOrDocName">Name or reference for component or document
		///   (component name or reference key, with colon instance numbers in a
		///   component name)</param>
		public double get_Volume(object compoOrDocName)
		{
			MassProperties props = FindCompoOrDocMassProps(compoOrDocName);
			return VolumeInOurUnits(props);
		}
		/// <summary>Get and set the volume of a specified component or document.</summary>
		/// <param name="compoOrDocName">Name or reference for component or document
		///   (component name or reference key, with colon instance numbers in a
		///   component name)</param>
		public void set_Volume(object compoOrDocName, double value)
		{
			MassProperties props = FindCompoOrDocMassProps(compoOrDocName);
			VolumeInOurUnitsSet(props, value);
		}

		/// <summary>Get the area of a specified component or document.</summary>
		/// <param name="compoOrDocName">Name or reference for component or document
		///   (component name or reference key, with colon instance numbers in a
		///   component name)</param>
		public double get_Area(object compoOrDocName)
		{
			MassProperties props = FindCompoOrDocMassProps(compoOrDocName);
			return AreaInOurUnits(props);
		}

		/// <summary>Get the center of gravity of a specified component or document.</summary>
		/// <param name="compoOrDocName">Name or reference for component or document
		///   (component name or reference key, with colon instance numbers in a
		///   component name)</param>
		public Point get_CenterOfGravity(object compoOrDocName)
		{
			MassProperties props = FindCompoOrDocMassProps(compoOrDocName);
			return CenterOfMassInOurUnits(props);
		}

		/// <summary>Get and set the mass of a specified document.</summary>
		/// <param name="docName">Name of document, with extension (filename part only)</param>
		public double get_MassOfDoc(string docName)
		{
			Document doc = FindDoc(docName);
			if (doc == null) return 0;
			return DocMass(doc);
		}
		/// <summary>Get and set the mass of a specified document.</summary>
		/// <param name="docName">Name of document, with extension (filename part only)</param>
		public void set_MassOfDoc(string docName, double value)
		{
			Document doc = FindDoc(docName);
			if (doc != null)
				DocMassSet(doc, value);
		}

		/// <summary>Get and set the volume of a specified document.</summary>
		/// <param name="docName">Name of document, with extension (filename part only)</param>
		public double get_VolumeOfDoc(string docName)
		{
			Document doc = FindDoc(docName);
			if (doc == null) return 0;
			return DocVolume(doc);
		}
		/// <summary>Get and set the volume of a specified document.</summary>
		/// <param name="docName">Name of document, with extension (filename part only)</param>
		public void set_VolumeOfDoc(string docName, double value)
		{
			Document doc = FindDoc(docName);
			if (doc != null)
				DocVolumeSet(doc, value);
		}

		/// <summary>Get and set the mass of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		public double get_MassOfComponent(object compoName)
		{
			ComponentOccurrence compo = FindComponent(compoName);
			// A suppressed component has no usable mass properties. It reads as 0 and is skipped
			// on write.
			if (compo == null || compo.Suppressed) return 0;

			MassProperties props = compo.MassProperties;
			return MassInOurUnits(props);
		}
		/// <summary>Get and set the mass of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		public void set_MassOfComponent(object compoName, double value)
		{
			ComponentOccurrence compo = FindComponent(compoName);
			if (compo == null || compo.Suppressed) return;

			MassProperties props = compo.MassProperties;
			MassInOurUnitsSet(props, value);
		}
		/// <summary>Get and set the mass of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		public double get_MassOfCompo(object compoName) { return get_MassOfComponent(compoName); }
		/// <summary>Get and set the mass of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		public void set_MassOfCompo(object compoName, double value) { set_MassOfComponent(compoName, value); }

		/// <summary>Get and set the volume of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		public double get_VolumeOfComponent(object compoName)
		{
			ComponentOccurrence compo = FindComponent(compoName);
			if (compo == null || compo.Suppressed) return 0;

			MassProperties props = compo.MassProperties;
			return VolumeInOurUnits(props);
		}
		/// <summary>Get and set the volume of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		public void set_VolumeOfComponent(object compoName, double value)
		{
			ComponentOccurrence compo = FindComponent(compoName);
			if (compo == null || compo.Suppressed) return;

			MassProperties props = compo.MassProperties;
			VolumeInOurUnitsSet(props, value);
		}
		/// <summary>Get and set the volume of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		public double get_VolumeOfCompo(object compoName) { return get_VolumeOfComponent(compoName); }
		/// <summary>Get and set the volume of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		public void set_VolumeOfCompo(object compoName, double value) { set_VolumeOfComponent(compoName, value); }

		/// <summary>Get the center of gravity of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		public Point get_CenterOfGravityOfComponent(object compoName)
		{
			ComponentOccurrence compo = FindComponent(compoName);
			// A suppressed component reads as null here, while mass, volume and area read as 0.
			if (compo == null || compo.Suppressed) return null;

			MassProperties props = compo.MassProperties;
			return CenterOfMassInOurUnits(props);
		}

		/// <summary>Get the area of a specified component.</summary>
		/// <param name="compoName">Name of the component (component name or reference
		///   key, with colon instance numbers in a component name)</param>
		public double get_AreaOfComponent(object compoName)
		{
			ComponentOccurrence compo = FindComponent(compoName);
			if (compo == null || compo.Suppressed) return 0;

			MassProperties props = compo.MassProperties;
			return AreaInOurUnits(props);
		}


		/// <summary>Set the member edit scope used by the rules scope
		///   when iProperties are changed.</summary>
		public MemberEditScopeEnum MemberEditScope {
			// This is write-only. The value is stored on the shared rules scope and affects every
			// later iProperties edit, not only this object's edits.
			set { iLogicCentral.Instance.ModelStatesRulesScope.IPropertiesMemberEditScope = value; } }

		#endregion properties

		#region Stuff

        /// <summary>
        /// A friendly name that GetBetterPropertySetName maps to the user-defined set.
        /// </summary>
        private const string CustomSetName = "Custom";
        /// <summary>
        /// The internal name of the user-defined property set. It decides where lookup by display
        /// name and creation of missing properties are allowed.
        /// </summary>
        internal const string UserDefinedPropertiesGuid = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}";

        /// <summary>Return an InventorProperty</summary>
        /// <param name="doc">Document that the property is in</param>
        /// <param name="setName">Name (or EASY name) of property set</param>
        /// <param name="propName">Name of property</param>
        /// <param name="createCustom">True to create the property if it isn't found, false to just throw an exception</param>
        Property InvProperty(Document doc, string setName,
                string propName, bool createCustom)
		{
			string setRealName = GetBetterPropertySetName(setName, ref propName);

			PropertySets sets = doc.PropertySets;
			return InvPropertyInSets(sets, setRealName, propName, createCustom);
		}
		Property InvPropertyInSets(PropertySets propSets, string setName,
				string propName, bool createCustom)
		{
			PropertySet propSet = null;

			// A missing property set is reported as an ArgumentException that carries the caller
			// name, with the COM error kept as the inner exception.
			try {
				propSet = propSets[setName]; }
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw new ArgumentException(string.Format(
						CultureInfo.CurrentCulture,
						ExceptionMsgs.CannotFindAPropertySet, VisibleCallerName(), setName),
						ex);
			}

			Property prop = null;

			try {
				prop = propSet.get_Item(propName); }
			catch (System.Runtime.InteropServices.COMException)
			{
				// A property in the user-defined set can also be found
				// by its displayed name.
				if (propSet.InternalName == UserDefinedPropertiesGuid)
					prop = FindPropertyByDisplayName(propSet, propName);
				else
					prop = null;
			}

			if (prop == null) {
				// New properties are added only to the user-defined set, and only when creation is
				// requested. A missing property in any other set always throws.
				if (createCustom && propSet.InternalName == UserDefinedPropertiesGuid)
					prop = propSet.Add(string.Empty, propName, Type.Missing);
				else
				{
					throw new ArgumentException(string.Format(
							CultureInfo.CurrentCulture,
							ExceptionMsgs.CannotFindAProperty, VisibleCallerName(), propName));
				}
			}

			return prop;
		}

		Property FindPropertyByDisplayName(PropertySet propSet, string propName)
		{
			foreach (Property prop in propSet)
			{
				// The first property whose display name matches, ignoring case, is returned.
				if (prop.DisplayName.Equals(propName, StringComparison.OrdinalIgnoreCase))
					return prop;
			}
			return null;
		}

		Property InvPropertyInDocName(string docName, string setName,
				string propName, bool createCustom,
				out Document doc)
		{
			doc = FindDoc(docName);
			if (doc == null) return null;

			return InvProperty(doc, setName, propName, createCustom);
		}
		Property InvPropertyInCompoName(object componentName, string setName,
				string propName, bool createCustom,
				out Document doc, bool needFactory = false)
        {
			doc = null;
			// The lookup is done in top-level context, and needFactory selects the document.
			ComponentOccurrence compo = FindComponent(componentName, out doc, true, needFactory);
			if (compo == null) return null;

			return InvPropertyInCompo(compo, setName, propName, createCustom, doc);
		}

		Property InvPropertyInCompo(ComponentOccurrence compo, string setName,
				string propName, bool createCustom, Document doc)
		{
			// A suppressed component yields null. Callers treat that the same as the component
			// having no property.
			if (compo.Suppressed) return null;

			string setRealName = GetBetterPropertySetName(setName, ref propName);

			PropertySets sets = null;

			// Virtual components have no document, so their property sets come from the definition
			// itself.
			if (compo.Definition is VirtualComponentDefinition) {
				VirtualComponentDefinition affDef =
						(VirtualComponentDefinition)compo.Definition;
				sets = affDef.PropertySets;
			} else
                // Use the document chosen by the caller, or else the document of the definition
                sets = (PropertySets)CadObjectUtil.GetPropertyValue(doc == null ? compo.Definition.Document : doc, "PropertySets");
			return InvPropertyInSets(sets, setRealName, propName, createCustom);
		}

        /// <summary>Return an Inventor Property object from a name or reference</summary>
        /// <param name="compoOrDocName">Name or reference for component or document</param>
        Property InvPropertyInCompoOrDoc(object compoOrDocName, string setName,
                string propName, bool createCustom,
                out Document doc, bool needFactory = false)
        {
            // doc is assigned before the lookup so the out value is set on every path, including a
            // null return.
            doc = null;
			CadCompoOrDoc thing = FindCompoOrDoc(compoOrDocName, needFactory);
			if (thing == null) return null;
			// The document is reported even when a component is matched, so setters can apply the
			// edit scope to it.
			doc = thing.Document;

			if (thing.Component != null)
				return InvPropertyInCompo(
						thing.Component, setName, propName, createCustom, thing.Document);
			else if (thing.Document != null)
				return InvProperty(thing.Document, setName, propName, createCustom);
			else return null;
		}

		Property InvInstancePropertyInComponent(
                object componentName, string setName,
				string propName, bool writing)
		{
			// FindComponent throws when nothing matches, so compo is never null here.
			ComponentOccurrence compo = FindComponent(componentName, out Document doc, false, false);

			ComponentDefinition def = null;
			// A failure to read the definition is ignored and def stays null. The component is
			// then treated as non-virtual.
			try {
				def = compo.Definition; }
			catch { }

			if (def is VirtualComponentDefinition) {
				throw new ArgumentException(string.Format(
						CultureInfo.CurrentCulture,
						ExceptionMsgs.NoInstancePropertiesOnVirtualComponent, VisibleCallerName(), compo.Name));
            }
            else if (compo.OccurrencePropertySetsEnabled == false && writing == false)
            {
				throw new ArgumentException(string.Format(
						CultureInfo.CurrentCulture,
						ExceptionMsgs.NoInstancePropertiesOnComponent, VisibleCallerName(), compo.Name));
            }

            // The set name is resolved only after the enabled check. That check reads from the
            // component and does not depend on the set.
            string setRealName = GetBetterPropertySetName(setName, ref propName);
			PropertySets sets = compo.OccurrencePropertySets;
			// The first write to an instance property turns on the occurrence property sets. A
			// suppressed component cannot be switched on, so it throws instead.
			if (sets == null && writing) {
				if (compo.Suppressed) {
					throw new InvalidOperationException(string.Format(
							CultureInfo.CurrentCulture,
							ExceptionMsgs.CannotAddFirstPropertyToSuppressed, VisibleCallerName(), compo.Name));
				}
				compo.OccurrencePropertySetsEnabled = true;
				sets = compo.OccurrencePropertySets;
			}
			// The writing flag doubles as the create flag. A write adds a missing custom instance
			// property, while a read of a missing one throws.
			return InvPropertyInSets(sets, setRealName, propName, writing);
		}

		/// <summary>Find the property set name given the easy name</summary>
		/// <param name="easyName">The easy name of the property set like "Summary"</param>
		/// <param name="propName">The name of a property in the property set; the API calls some properties by the
		///   wrong name; this routine is supposed to correct the property name that's wrong)</param>
		/// <returns>The actual property set name in the API</returns>
		public static string GetBetterPropertySetName(string easyName, ref string propName)
		{
			// This maps the friendly set names rules use onto the API's internal set names.
			// propName is passed by reference because some friendly property names are rewritten
			// to the names the API expects.
			if (easyName.Equals("Summary", StringComparison.OrdinalIgnoreCase))
			{
				string summaryNameGoesHere = "";

				// These three Summary names live in a different set from the other Summary
				// properties.
				string[] newName = new string[]{"Manager", "Company", "Category"};

				for (int i = 0; i < newName.Length; ++i)
				{
					if (propName.Equals(newName[i], StringComparison.OrdinalIgnoreCase))
						summaryNameGoesHere = "{D5CDD502-2E9C-101B-9397-08002B2CF9AE}";
				}

				if (summaryNameGoesHere == "")
					summaryNameGoesHere = "{F29F85E0-4FF9-1068-AB91-08002B27B3D9}";

				return summaryNameGoesHere;
			}
			else if (easyName.Equals("Project", StringComparison.OrdinalIgnoreCase) ||
					easyName.Equals("Status", StringComparison.OrdinalIgnoreCase))
			{
				// Revision Number is looked up in the Summary set, even when it is requested as a
				// Project or Status property.
				if (propName.Equals("Revision Number", StringComparison.OrdinalIgnoreCase))
					return "{F29F85E0-4FF9-1068-AB91-08002B27B3D9}";
				else if (propName.Equals("WEB Link", StringComparison.OrdinalIgnoreCase))
					propName = "Catalog Web Link";
				else if (propName.Equals("Status", StringComparison.OrdinalIgnoreCase))
					propName = "User Status";
				else if (propName.Equals("Design State", StringComparison.OrdinalIgnoreCase))
					propName = "Design Status";
				else if (propName.Equals("Creation Date", StringComparison.OrdinalIgnoreCase))
					propName = "Creation Time";
				else if (propName.Equals("Estimated Cost", StringComparison.OrdinalIgnoreCase))
					propName = "Cost";
				else if (propName.Equals("Checked Date", StringComparison.OrdinalIgnoreCase))
					propName = "Date Checked";
				else if (propName.Equals("Eng. Approved By", StringComparison.OrdinalIgnoreCase))
					propName = "Engr Approved By";
				else if (propName.Equals("Eng. Approved Date", StringComparison.OrdinalIgnoreCase))
					propName = "Engr Date Approved";
				else if (propName.Equals("Mfg. Approved By", StringComparison.OrdinalIgnoreCase))
					propName = "Mfg Approved By";
				else if (propName.Equals("Mfg. Approved Date", StringComparison.OrdinalIgnoreCase))
					propName = "Mfg Date Approved";

				return "{32853F0F-3444-11D1-9E93-0060B03C1CA6}";
			}
	    	else if (easyName.Equals("User", StringComparison.OrdinalIgnoreCase) ||
	    		easyName.Equals(CustomSetName, StringComparison.OrdinalIgnoreCase))
				return UserDefinedPropertiesGuid;

			// Any name not recognised here is passed to the API as given, so real set names and
			// internal names still work.
			return easyName;	// We don't change it if we don't recognize it
		}

		/// <summary>Set the value of a property</summary>
		/// <param name="prop">The property to set</param>
		/// <param name="valb">The value to set it to</param>
		/// <param name="doc">The document for the property (not the document the property is in)</param>
		static void SetPropertyValue(Property prop, object valb, Document doc)
		{
			// The current value is read first. It decides what a null new value becomes, and
			// whether the write can be skipped.
			object currentValue = prop.Value;

			// A null value is replaced by a zero-like value of the same type the property already
			// holds, so a rule passing null clears the value without changing its type. Any other
			// current type lets null through unchanged.
			if (valb == null)
			{
				if (currentValue is string) {
					valb = string.Empty; }
				else if (currentValue is double) {
					valb = 0.0; }
				else if (currentValue is float) {
					valb = 0.0; }
				else if (currentValue is decimal) {
					valb = 0.0; }
				else if (currentValue is DateTime) {
					// Dates have no zero, so this fixed earliest date serves as the cleared value.
					valb = new DateTime(1601, 01, 01); }
				else if (currentValue is bool) {
					valb = false; }
				else if (currentValue is int) {
					valb = 0; }
				else if (currentValue is short) {
					valb = 0; }
				else if (currentValue is byte) {
					valb = 0; }
			}

			// An equal value returns before the edit scope is touched or the property is written.
			// An unchanged property therefore never opens an edit.
			if (ValuesAreEqual(currentValue, valb)) return;

            // Instance properties pass a null document. They are written without switching the
            // edit scope.
            if (doc != null)
                iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(doc, ObjectTypeEditScopeEnum.kWritingObjTypeEditScope);

			prop.Value = valb;
		}

		/// <summary>
		/// Only the type pairs listed here can compare equal. Every other pair, such as an int
		/// against a double or a string against a number, is reported as unequal, so the value is
		/// written.
		/// </summary>
		static bool ValuesAreEqual(object currentVal, object newVal)
		{
			// Strings

			if (currentVal is string && newVal is string) {
				string val1 = (string)currentVal;
				string val2 = (string)newVal;
				return (val1 == val2); }

			// Numeric

			if (currentVal is double) {
				double dVal = (double)currentVal;
				if (newVal is double)
				{
					double val2 = (double)newVal;
					return (dVal == val2);
				}
				else if (newVal is float)
				{
					float val2 = (float)newVal;
					return (dVal == val2);
				}
			}

			if (currentVal is int) {
				int dVal = (int)currentVal;
				if (newVal is int)
				{
					int val2 = (int)newVal;
					return (dVal == val2);
				}
			}

			// Booleans

			if (currentVal is bool) {
				bool b1 = (bool)currentVal;
				if (newVal is bool)
				{
					bool b2 = (bool)newVal;
					return (b1 == b2);
				}
			}

			// Dates

			if (currentVal is DateTime) {
				DateTime dateCurrent = (DateTime)currentVal;
				if (newVal is DateTime)
				{
					DateTime dateNew = (DateTime)newVal;
					return (dateCurrent == dateNew);
				}
			}
			return false;
		}

		/// <summary>Given a document that must be of Part Type, get the material</summary>
		/// <param name="doc">Will be a part document or an assembly document</param>
		public static Material DocMaterial(Document doc)
		{
			// Only part documents report a material. Assemblies and other types return null, which
			// MaterialName turns into an empty string.
			if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject) {
				PartDocument partDoc = (PartDocument)doc;
				return partDoc.ComponentDefinition.Material; }
			else
				return null;
		}

        /// <summary>
        /// Only part documents take a material. Other document types are left unchanged without
        /// error.
        /// </summary>
        internal static void SetDocMaterial(Document doc, string matName, bool updateMassProps = true)
		{
			if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject) {
				PartDocument partDoc = (PartDocument)doc;

				Material mat = null;
				try {
					// An unknown material name surfaces from COM. It is rethrown as an
					// ArgumentException naming the material.
					mat = partDoc.Materials[matName]; }
				catch (System.Runtime.InteropServices.COMException) {
					throw new ArgumentException(string.Format(
							CultureInfo.CurrentCulture,
							ExceptionMsgs.BadMaterialName, VisibleCallerName("Material"), matName)); }

				if (mat != null)
				{
					PartComponentDefinition def = partDoc.ComponentDefinition;
					// When the material already matches, neither the edit scope nor the definition
					// is touched.
					if (def.Material != mat)
                    {
                        iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(doc, ObjectTypeEditScopeEnum.kWritingObjTypeEditScope);
						def.Material = mat;
					}

					// When updateMassProps is set, the mass is read once after the material is
					// set.
					if (updateMassProps)
                    {
                        double mass = def.MassProperties.Mass;
                    }
				}
			}
		}

		/// <summary>
		/// Parts and assemblies each keep their own material library. Any other document type
		/// returns null, and enumerating that null in Materials would fail.
		/// </summary>
		public static Materials DocMaterials(Document doc)
		{
			if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject) {
				PartDocument partDoc = (PartDocument)doc;
				return partDoc.Materials; }
			else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject) {
				AssemblyDocument asmDoc = (AssemblyDocument)doc;
				return asmDoc.Materials; }
			else
				return null;
		}

		string MaterialName(Material mat)
		{
			if (mat == null)
				return string.Empty;
			else
			{
				// In English style mode the stripped internal name is returned. Otherwise the
				// localized display name is returned.
				if (m_stylesInEnglish == true)
				    return StyleNameUtil.StripInternalName(mat.InternalName);
				else
				    return mat.Name;
			}
		}

		/// <summary>Given a document that must be of Part Type, get the render style</summary>
		/// <param name="doc">Will be a part document or an assembly document</param>
		public static RenderStyle DocRenderStyle(Document doc)
		{
			if (doc.DocumentType != DocumentTypeEnum.kPartDocumentObject)
				return null;
			return ((PartDocument)doc).ActiveRenderStyle;
		}

        internal static void DocSetRenderStyle(Document doc, string styleName)
		{
			if (doc.DocumentType != DocumentTypeEnum.kPartDocumentObject) return;

			PartDocument partDoc = (PartDocument)doc;
			// The name As Material, in any case, makes the part colour follow the material's
			// render style. A part without a material keeps its current style.
			if (string.Equals(styleName, "As Material", StringComparison.OrdinalIgnoreCase))
			{
				Material docMat = DocMaterial(doc);
				if (docMat == null) return;
				if (partDoc.ActiveRenderStyle != docMat.RenderStyle)
					partDoc.ActiveRenderStyle = docMat.RenderStyle;
			}
			else
			{
				try {
					RenderStyle newStyle = doc.RenderStyles[styleName];
					// The style is assigned only when it differs, so an unchanged colour does not
					// modify the document.
					if (newStyle != null && newStyle != partDoc.ActiveRenderStyle)
						partDoc.ActiveRenderStyle = newStyle; }
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new ArgumentException(string.Format(
							CultureInfo.CurrentCulture,
							ExceptionMsgs.BadColorName, VisibleCallerName("PartColor"), styleName));
				}
			}
		}

		double DocMass(Document doc)
		{
			MassProperties props = CadDocUtil.DocGetMassProps(doc);
			return MassInOurUnits(props);
		}

		void DocMassSet(Document doc, double value)
		{
			MassProperties props = CadDocUtil.DocGetMassProps(doc);
			MassInOurUnitsSet(props, value);
		}

		double MassInOurUnits(MassProperties massProps)
		{
			if (massProps == null) return 0;
			double mass = massProps.Mass;
			// Every unit conversion in this class uses the top-level document's units, even when
			// the mass properties belong to a component or another document.
			return m_rootDoc.UnitsOfMeasure.ConvertUnits(
					mass,
					UnitsTypeEnum.kDatabaseMassUnits, // Internal units
					m_rootDoc.UnitsOfMeasure.MassUnits);
		}

		void MassInOurUnitsSet(MassProperties massProps, double value)
		{
			if (massProps == null) return;
			// A negative value is treated as a request to drop a mass override. It clears the
			// override and returns without writing a mass.
			if (value < 0.0 && massProps.MassOverridden)
			{
				massProps.MassOverridden = false;
				return;
			}
			massProps.Mass = m_rootDoc.UnitsOfMeasure.ConvertUnits(
					value,
					m_rootDoc.UnitsOfMeasure.MassUnits,
					UnitsTypeEnum.kDatabaseMassUnits); // Internal units
		}

		double DocVolume(Document doc)
		{
			MassProperties props = CadDocUtil.DocGetMassProps(doc);


			return VolumeInOurUnits(props);
		}

		void DocVolumeSet(Document doc, double value)
		{
			MassProperties props = CadDocUtil.DocGetMassProps(doc);
			VolumeInOurUnitsSet(props, value);
		}

		double VolumeInOurUnits(MassProperties massProps)
		{
			if (massProps == null) return 0;
			double volume = massProps.Volume;
			volume = Math.Pow(volume, 1.0 / 3.0);
			// Volume units can't be converted directly, so the cube root
			// is converted as a length and then cubed again.
			volume = m_rootDoc.UnitsOfMeasure.ConvertUnits(
					volume,
					UnitsTypeEnum.kDatabaseLengthUnits, // Internal units
					m_rootDoc.UnitsOfMeasure.LengthUnits);
			// Volume round-trips through a length conversion. With internal lengths in centimetres
			// and document lengths in millimetres, 2 cm³ gives a cube root of about 1.26 cm, which
			// is 12.6 mm, and cubing that gives about 2000 mm³.
			return Math.Pow(volume, 3.0);
		}

		void VolumeInOurUnitsSet(MassProperties massProps, double value)
		{
			if (massProps == null) return;
			// A negative value is treated as a request to drop a volume override. It clears the
			// override and returns without writing a volume.
			if (value < 0.0 && massProps.VolumeOverridden)
			{
				massProps.VolumeOverridden = false;
				return;
			}
			double volume = value;
			// The inverse of VolumeInOurUnits: take the cube root of the value, convert it as a
			// length into internal units, then cube it again. For example, 1000 mm³ becomes 10 mm,
			// then 1 cm, then 1 cm³.
			volume = Math.Pow(volume, 1.0 / 3.0);
			volume = m_rootDoc.UnitsOfMeasure.ConvertUnits(
					volume,
					m_rootDoc.UnitsOfMeasure.LengthUnits,
					UnitsTypeEnum.kDatabaseLengthUnits);  // Internal units
			volume = Math.Pow(volume, 3);
			massProps.Volume = volume;
		}

		double DocArea(Document doc)
		{
			MassProperties props = CadDocUtil.DocGetMassProps(doc);
			return AreaInOurUnits(props);
		}

		double AreaInOurUnits(MassProperties massProps)
		{
			if (massProps == null) return 0;
			double area = massProps.Area;
			area = Math.Sqrt(area);
			// Area units can't be converted directly, so the square root
			// is converted as a length and then squared again.
			area = m_rootDoc.UnitsOfMeasure.ConvertUnits(
					area,
					UnitsTypeEnum.kDatabaseLengthUnits, // Internal units
					m_rootDoc.UnitsOfMeasure.LengthUnits);
			// Area is converted the same way as volume, but with a square root. With internal
			// centimetres and document millimetres, 4 cm² gives 2 cm, which is 20 mm, and squaring
			// that gives 400 mm².
			return (area * area);
		}

		Point DocCenterOfMass(Document doc)
		{
			MassProperties props = CadDocUtil.DocGetMassProps(doc);
			return CenterOfMassInOurUnits(props);
		}

		Point CenterOfMassInOurUnits(MassProperties massProps)
		{
			if (massProps == null) return null;
			// The point returned by the mass properties is rewritten in place with the converted
			// coordinates and then returned. The caller receives that same object, not a copy.
			Point point = massProps.CenterOfMass;
			double X = m_rootDoc.UnitsOfMeasure.ConvertUnits(
					point.X,
					UnitsTypeEnum.kDatabaseLengthUnits, // Internal units
					m_rootDoc.UnitsOfMeasure.LengthUnits);
			double Y = m_rootDoc.UnitsOfMeasure.ConvertUnits(
					point.Y,
					UnitsTypeEnum.kDatabaseLengthUnits, // Internal units
					m_rootDoc.UnitsOfMeasure.LengthUnits);
			double Z = m_rootDoc.UnitsOfMeasure.ConvertUnits(
					point.Z,
					UnitsTypeEnum.kDatabaseLengthUnits, // Internal units
					m_rootDoc.UnitsOfMeasure.LengthUnits);
			double[] coords = new double[] { X, Y, Z };
			point.PutPointData(ref coords);
			return point;
		}

		Document FindDoc(string docName)
		{
			// This throws rather than returning null. The null checks in its callers therefore do
			// not run for an unknown name.
			Document doc = CadDocUtil.FindDocByNameOrBlank(m_rootDoc, docName);
			if (doc != null) return doc;

			throw new ArgumentException(string.Format(
					CultureInfo.CurrentCulture,
					ExceptionMsgs.DocumentNotFound, VisibleCallerName(), docName));
		}
		/// <summary>
		/// The CadCompoOrDoc is never returned with both parts null. A name that looks like a
		/// document name throws "document not found", and anything else throws "component not
		/// found".
		/// </summary>
		CadCompoOrDoc FindCompoOrDoc(object compoOrDocName, bool needFactory = false)
		{
			CadCompoOrDoc catalogOrDocName = new CadCompoOrDoc(m_rootDoc, compoOrDocName, needFactory);

			if (catalogOrDocName.Component == null && catalogOrDocName.Document == null) {
				if (CadCompoOrDoc.IsDocumentName(compoOrDocName)) {
					throw new ArgumentException(string.Format(
						CultureInfo.CurrentCulture,
						ExceptionMsgs.DocumentNotFound, VisibleCallerName(), CadCompoOrDoc.DisplayName(compoOrDocName)));
				}
				else
				{
					throw new ArgumentException(string.Format(
						CultureInfo.CurrentCulture,
						ExceptionMsgs.ComponentNotFound, VisibleCallerName(), CadCompoOrDoc.DisplayName(compoOrDocName)));
				}
			}

			return catalogOrDocName;
		}

		MassProperties FindCompoOrDocMassProps(object compoOrDocName)
		{
			CadCompoOrDoc catalogOrDocName = FindCompoOrDoc(compoOrDocName);
			// FindCompoOrDoc throws rather than returning null. Mass properties may still be null,
			// and the conversion helpers turn that into 0 or null.
			if (catalogOrDocName == null) return null;

			return catalogOrDocName.MassProps;
		}

		/// <summary>
		/// Materials come from part definitions and from virtual components in assemblies.
		/// Suppressed occurrences and other definitions give null.
		/// </summary>
		public static Material CompoMaterial(ComponentOccurrence compo)
		{
			if (compo.Suppressed) return null;

			if (compo.DefinitionDocumentType == DocumentTypeEnum.kPartDocumentObject) {
				PartComponentDefinition def = (PartComponentDefinition)compo.Definition;
				return def.Material; }
			else if (compo.DefinitionDocumentType == DocumentTypeEnum.kAssemblyDocumentObject &&
					compo.Definition is VirtualComponentDefinition) {
				VirtualComponentDefinition def = (VirtualComponentDefinition)compo.Definition;
				return def.Material; }
			else
				return null;
		}

		void SetCompoMaterial(ComponentOccurrence compo, string matName, Document compDoc)
		{
			if (compo.Suppressed) return;

			// A part occurrence writes its material through the document chosen by the caller.
			// When the caller supplied no document, it uses the definition's document.
			if (compo.DefinitionDocumentType == DocumentTypeEnum.kPartDocumentObject) {
				Document doc = compDoc;
				if (doc == null)
					doc = (Document)((PartComponentDefinition)compo.Definition).Document;
				SetDocMaterial(doc, matName);
			}

			// A virtual component keeps its material on its definition. The material is looked up
			// in the owning assembly's library, and the edit scope is entered on that assembly.
			if (compo.DefinitionDocumentType == DocumentTypeEnum.kAssemblyDocumentObject &&
					compo.Definition is VirtualComponentDefinition)
			{
				VirtualComponentDefinition def = (VirtualComponentDefinition)compo.Definition;
				AssemblyDocument asm = (AssemblyDocument)compo.Definition.Document;

				if (asm != null)
				{
					Material mat = null;
					try {
						mat = asm.Materials[matName]; }
					catch (System.Runtime.InteropServices.COMException) {
						throw new ArgumentException(string.Format(
								CultureInfo.CurrentCulture,
								ExceptionMsgs.BadMaterialName, VisibleCallerName("Material"), matName)); }

					// A virtual component whose material already matches is left untouched.
					if (mat != null && def.Material != mat)
					{
                        iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope((Document)asm, ObjectTypeEditScopeEnum.kWritingObjTypeEditScope);
                        def.Material = mat;
					}
				}
			}
		}

		ComponentOccurrence FindComponent(object componentName, bool inTopLevelContext = true)
        {
			return FindComponent(componentName, out Document doc, inTopLevelContext);
        }

        /// <summary>
        /// This never returns null. When no component matches, it throws an ArgumentException
        /// naming the component.
        /// </summary>
        ComponentOccurrence FindComponent(object componentName, out Document doc, bool inTopLevelContext = true, bool needFactory = false)
        {
            ComponentOccurrence compo = CadAssemblyUtil.FindComponentOccurrence(
                    m_rootDoc, componentName, false, inTopLevelContext, out Document compoDoc, needFactory);
            // The document is resolved from the occurrence before the null check, so the document
            // follows the factory choice whenever a component is found.
            doc = CadAssemblyUtil.DocFromComponentOccurrence(compo, needFactory);
            if (compo != null) return compo;

			throw new ArgumentException(string.Format(
					CultureInfo.CurrentCulture,
					ExceptionMsgs.ComponentNotFound, VisibleCallerName(), CadAssemblyUtil.ComponentNameToString(componentName)));
		}

        /// <summary>
        /// This prefix names the API in error messages, such as iProperties.Material.
        /// </summary>
        static string VisibleCallerName() { return "iProperties"; }
        static string VisibleCallerName(string functionName)
        {
            return VisibleCallerName() + "." + functionName;
        }

        Document m_rootDoc;
		bool m_stylesInEnglish;

		StylesInEnglishHandler m_stylesInEnglishHandler;

		#endregion others
	}
}

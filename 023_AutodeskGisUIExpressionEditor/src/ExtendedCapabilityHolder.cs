/*
 * Turns one or more FDO extended capability descriptions into what an expression editor may offer:
 * capability flags, spatial operation definitions, function definitions and operators. Each
 * description first becomes a holder whose constructor maps condition and expression types to
 * flags and fills the spatial and function tables. When there are several descriptions, the
 * holders are intersected, so flags, spatial keys, function names and function signatures survive
 * only if every holder has them. The operator table is filled last from the final flags by
 * LoadOperators, and Hashtable.Add throws on an existing name, so it must run only once per table.
 * Function and operator names are matched ignoring case under the current culture.
 */
using System;
using System.Collections;
using Autodesk.Gis.Map.Utilities;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Filter;
using OSGeo.FDO.Schema;

namespace Autodesk.Gis.UI.ExpressionEditor
{
	/// <summary>
	/// Both constructors are protected, so outside derived types, instances come from the static
	/// Intersect methods.
	/// </summary>
	internal class ExtendedCapabilityHolder
	{
		#region Members
		/// <summary>
		/// Bit flags built by GenerateCapabilities or by ANDing holders together; when no
		/// capability object was given, this keeps the enum's default value.
		/// </summary>
		private ExtendedCapabilityType capabilities;
		
		/// <summary>
		/// Spatial operation holders keyed by the packed boundary/selection integer; the boxed int
		/// keys use the default comparer.
		/// </summary>
		private Hashtable definedSpatialOperations = new Hashtable();
		/// <summary>
		/// Keyed case-insensitively in the current culture, so two names that differ only in case
		/// collide, and Hashtable.Add throws on the second one.
		/// </summary>
		private Hashtable functionDefinitions = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
		/// <summary>
		/// Filled only by LoadOperators, after the flags are final; it stays empty for holders that
		/// no Intersect method loaded.
		/// </summary>
		private Hashtable operators = new Hashtable(StringComparer.CurrentCultureIgnoreCase);

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		protected ExtendedCapabilityHolder()
		{
		}

		/// <summary>
		/// Constructor initialized by an extended capability object
		/// </summary>
		/// <param name="extendedCapability">Extended FDO capability</param>
		protected ExtendedCapabilityHolder(ExtendedFdoCapability extendedCapability)
		{
			// A null argument leaves both tables empty and the flags at the enum default. This
			// includes a first element that the as cast in IntersectExtendedFdoCapabilities turns
			// into null.
			if (extendedCapability == null)
				return;

			// The flags must be set before the GeomFromText check below, because that check reads
			// them.
			capabilities = GenerateCapabilities(extendedCapability);

			// Add defined spatial operations to the hashtable
			foreach (SpatialOperationDefinition spatialOpDef in extendedCapability.DefinedSpatialOperations)
			{
				// Boundary type goes into bit 12 and up, and selection type into the low bits. For
				// example, boundary value 1 and selection value 2 give (1 << 12) | 2 = 4098. Keys
				// stay distinct only while selection values are below 4096, and
				// IntersectHolderCapabilities rebuilds the same key, so both places must change
				// together.
				int key = (((int)spatialOpDef.BoundaryType) << 12) | ((int)spatialOpDef.SelectionType);
				SpatialOperationDefinitionHolder spatialHolder = new SpatialOperationDefinitionHolder(spatialOpDef);
				// Two definitions that pack to the same key make Hashtable.Add throw here.
				definedSpatialOperations.Add(key, spatialHolder);
			}

			// Add function definition to the hashtable
			foreach (FunctionDefinition functionDef in extendedCapability.FunctionDefinitions)
			{
				// Function must have at least one signature
				if (functionDef.Signatures.Count > 0
					// Return type should not be a BLOB/CLOB type
					&& functionDef.ReturnType != DataType.DataType_BLOB
					&& functionDef.ReturnType != DataType.DataType_CLOB
					// Return type should be a data property
					&& functionDef.ReturnPropertyType == PropertyType.PropertyType_DataProperty)
				{
					functionDefinitions.Add(functionDef.Name, new FunctionDefinitionHolder(functionDef));
				}
			}

			// Add our internal Geom function
			if ((capabilities & ExtendedCapabilityType.GeomFunction) != 0 && functionDefinitions["GeomFromText"] == null)
			{
				// Added only when the flag is set and the provider did not already supply
				// GeomFromText in any casing, because the lookup above uses the table's
				// case-insensitive comparer.
				FunctionDefinitionHolder geomFct = new FunctionDefinitionHolder("GeomFromText");
				string sName = geomFct.Name + "( )";
				// Two signatures, (String, Numeric) and (String), both yield Geometry and are
				// shown under the same display text.
				geomFct.AddResultCapabilities(sName, new EvaluatedType[] { EvaluatedType.String, EvaluatedType.Numeric }, EvaluatedType.Geometry);
				geomFct.AddResultCapabilities(sName, new EvaluatedType[] { EvaluatedType.String }, EvaluatedType.Geometry);
				functionDefinitions.Add(geomFct.Name, geomFct);
			}
		}
		#endregion

		#region Construct

		/// <summary>
		/// Computes the intersection of several capabilities based on the extended capabilities.
		/// </summary>
		/// <param name="capabilities">ArrayList of Extended Capabilites</param>
		/// <returns>A intersected extended capability corresponding to all</returns>
		public static ExtendedCapabilityHolder IntersectExtendedFdoCapabilities(ArrayList capabilities)
		{
			// With no input, the result has empty tables and no operators at all, not even the
			// date operators, because LoadOperators is not called on this path.
			if (capabilities == null || capabilities.Count == 0)
				return new ExtendedCapabilityHolder();

			// One description needs no intersection. Operators are loaded here because the
			// constructor never loads them.
			if (capabilities.Count == 1)
			{
				// The as cast yields null for an element of another type, which gives an empty
				// holder rather than an exception.
				ExtendedCapabilityHolder instance = new ExtendedCapabilityHolder(capabilities[0] as ExtendedFdoCapability);
				LoadOperators(instance.operators, instance.capabilities);
				return instance;
			}
					
			// With two or more descriptions, each becomes its own holder first, so the
			// intersection works only on holders.
			ArrayList capArray = new ArrayList();

			// Make holders
			foreach (ExtendedFdoCapability fdoCap in capabilities)
				capArray.Add(new ExtendedCapabilityHolder(fdoCap));

			// The holders built above carry no operators; IntersectHolderCapabilities loads them
			// on the combined result.
			ExtendedCapabilityHolder capHolder = IntersectHolderCapabilities(capArray);
			return capHolder;
		}

		/// <summary>
		/// Computes the intersection of several capabilities based on the extended capabilities.
		/// </summary>
		/// <param name="capabilities">ArrayList of ExtendedCapabilityHolder</param>
		/// <returns>A intersected extended capability corresponding to all</returns>
		public static ExtendedCapabilityHolder IntersectHolderCapabilities(ArrayList capabilities)
		{
			if (capabilities == null || capabilities.Count == 0)
				return new ExtendedCapabilityHolder();

			// A single holder is returned as the same instance, not a copy, so its operator table
			// is whatever it already held.
			if (capabilities.Count == 1)
				return capabilities[0] as ExtendedCapabilityHolder;

			// Built with the parameterless constructor, so its tables start empty and receive only
			// entries that every input holder shares.
			ExtendedCapabilityHolder capHolder = new ExtendedCapabilityHolder();
			// By default, All capabilities are enable
			Hashtable spatialExist = new Hashtable();
			// Groups function holders by name across inputs. This table uses the default comparer,
			// so grouping goes by the exact name string.
			Hashtable functionExist = new Hashtable();
			capHolder.capabilities = ExtendedCapabilityType.Undefined;

			foreach (ExtendedCapabilityHolder capacity in capabilities)
			{
				// ANDing keeps a flag only where every holder has it; for example, Comparison|Like
				// ANDed with Comparison leaves only Comparison.
				capHolder.capabilities &= capacity.Capabilities;

				// SpatialOperations
				foreach (SpatialOperationDefinitionHolder spatialDef in capacity.definedSpatialOperations.Values)
				{
					int key = (((int)spatialDef.BoundaryType) << 12) | ((int)spatialDef.SelectionType);

					// Counts how many holders contain each key. Within one holder the keys are
					// unique, so the count reaches the holder total only when every holder has the
					// key. With three holders, a key present in all of them goes 1, 2, 3 and is
					// added with the third holder's definition.
					if (spatialExist[key] == null)
						spatialExist.Add(key, 1);
					else
					{
						// This branch runs only after an earlier sighting, so the count starts at
						// 2. Because this method handles at least two holders, the first sighting
						// can never complete the count.
						int exists = ((int)spatialExist[key]) + 1;
						if (exists == capabilities.Count)
							capHolder.definedSpatialOperations.Add(key, (SpatialOperationDefinitionHolder)spatialDef);
						else
							spatialExist[key] = exists;
					}
				}

				// FunctionDefinitions
				foreach (FunctionDefinitionHolder functionDef in capacity.functionDefinitions.Values)
				{
					// Each holder contributes at most one definition per name to this list.
					ArrayList arrayFctDef = functionExist[functionDef.Name] as ArrayList;
					if (arrayFctDef == null)
					{
						arrayFctDef = new ArrayList();
						arrayFctDef.Add(functionDef);
						functionExist.Add(functionDef.Name, arrayFctDef);
					}
					else
					{
						arrayFctDef.Add(functionDef);

						// The group completes only when every holder has added its function of
						// this name; with two holders, the second sighting triggers the merge.
						if (arrayFctDef.Count == capabilities.Count)
						{
							// When the holders share no signature, the merge returns null and the
							// function is dropped from the result.
							FunctionDefinitionHolder functionDefResult = GenerateIntersectFunction(arrayFctDef);
							if (functionDefResult != null)
								capHolder.functionDefinitions.Add(functionDefResult.Name, functionDefResult);

							// Emptying the list releases the grouped holders once they are merged;
							// the name's entry itself stays in functionExist.
							arrayFctDef.Clear();
						}
					}					
				}
			}

			functionExist.Clear();

			// Operators come from the intersected flags, so an operator appears only if its flag
			// survived every AND above.
			LoadOperators(capHolder.operators, capHolder.capabilities);

			return capHolder;
		}

		/// <summary>
		/// Generate an intersected function based on an array of common function
		/// </summary>
		/// <param name="fctArray">Array of commun function</param>
		/// <returns>null if no arguments</returns>
		private static FunctionDefinitionHolder GenerateIntersectFunction(ArrayList fctArray)
		{
			FunctionDefinitionHolder intersectFunction = null;
			// Counts how many of the grouped definitions carry each result capability id.
			Hashtable compatibleFunction = new Hashtable();

			foreach (FunctionDefinitionHolder functionDef in fctArray)
			{
				foreach (FunctionResult res in functionDef.ResultCapabilities.Values)
				{
					// An id is added to the result once it has been seen fctArray.Count times. For
					// example, with two definitions that share id X, the first sighting stores 1,
					// and the second makes 2 and adds X.
					if (compatibleFunction[res.IdCapability] == null)
						compatibleFunction.Add(res.IdCapability, 1);
					else
					{
						int exists = ((int)compatibleFunction[res.IdCapability]) + 1;
						if (exists == fctArray.Count)
						{
							// Created lazily from the definition that completed the first shared
							// id, so the method returns null when no id is shared by all.
							if (intersectFunction == null)
								intersectFunction = new FunctionDefinitionHolder(functionDef);

							// The stored FunctionResult comes from the definition that completed
							// the count for this id.
							intersectFunction.ResultCapabilities.Add(res.IdCapability, res);
						}
						else
							compatibleFunction[res.IdCapability] = exists;
					}
				}
			}

			compatibleFunction.Clear();

			return intersectFunction;
		}
		
		/// <summary>
		/// Generates the capabilities of an extended capability object
		/// </summary>
		/// <param name="extendedCapability">Extended FDO capability object</param>
		/// <returns>Expression Engine Capability object</returns>
		private static ExtendedCapabilityType GenerateCapabilities(ExtendedFdoCapability extendedCapability)
		{
			// Starts from None and ORs in one flag for each recognised condition, operation and
			// expression type; unrecognised enum values add nothing.
			ExtendedCapabilityType capability = ExtendedCapabilityType.None;

			foreach(ConditionType condType in extendedCapability.ConditionTypes)
			{
				switch(condType)
				{
					case ConditionType.ConditionType_Comparison:
						capability |= ExtendedCapabilityType.Comparison;
						break;
					case ConditionType.ConditionType_In:
						capability |= ExtendedCapabilityType.In;
						break;
					case ConditionType.ConditionType_Like:
						capability |= ExtendedCapabilityType.Like;
						break;
					case ConditionType.ConditionType_Null:
						capability |= ExtendedCapabilityType.Null;
						break;
					// Distance operations count only when the Distance condition type is listed;
					// otherwise the DistanceOperations list is never read.
					case ConditionType.ConditionType_Distance:
					{
						foreach(DistanceOperations op in extendedCapability.DistanceOperations)
						{
							switch(op)
							{
								case DistanceOperations.DistanceOperations_Beyond:
									capability |= ExtendedCapabilityType.DistBeyond;
									break;
								case DistanceOperations.DistanceOperations_Within:
									capability |= ExtendedCapabilityType.DistWithin;
									break;
							}
						}
					}
						break;
					// Likewise, spatial operations are read only when the Spatial condition type
					// is listed.
					case ConditionType.ConditionType_Spatial:
					{
						foreach(SpatialOperations op in extendedCapability.SpatialOperations)
						{
							switch(op)
							{
								case SpatialOperations.SpatialOperations_Contains:
									capability |= ExtendedCapabilityType.Contains;
									break;
								case SpatialOperations.SpatialOperations_CoveredBy:
									capability |= ExtendedCapabilityType.CoveredBy;
									break;
								case SpatialOperations.SpatialOperations_Crosses:
									capability |= ExtendedCapabilityType.Crosses;
									break;
								case SpatialOperations.SpatialOperations_Disjoint:
									capability |= ExtendedCapabilityType.Disjoint;
									break;
								case SpatialOperations.SpatialOperations_EnvelopeIntersects:
									capability |= ExtendedCapabilityType.EnvelopeIntersects;
									break;
								case SpatialOperations.SpatialOperations_Equals:
									capability |= ExtendedCapabilityType.Equals;
									break;
								case SpatialOperations.SpatialOperations_Inside:
									capability |= ExtendedCapabilityType.Inside;
									break;
								case SpatialOperations.SpatialOperations_Intersects:
									capability |= ExtendedCapabilityType.Intersects;
									break;
								case SpatialOperations.SpatialOperations_Overlaps:
									capability |= ExtendedCapabilityType.Overlaps;
									break;
								case SpatialOperations.SpatialOperations_Touches:
									capability |= ExtendedCapabilityType.Touches;
									break;
								case SpatialOperations.SpatialOperations_Within:
									capability |= ExtendedCapabilityType.Within;
									break;
							}
						}
					}
						break;
				}
			}

			// Basic later gates the arithmetic operators. Function is set here, but LoadOperators
			// never reads that flag.
			foreach(ExpressionType exprType in extendedCapability.ExpressionTypes)
			{
				switch(exprType)
				{
					case ExpressionType.ExpressionType_Basic:
						capability |= ExtendedCapabilityType.Basic;
						break;
					case ExpressionType.ExpressionType_Function:
						capability |= ExtendedCapabilityType.Function;
						break;
				}
			}
			
			return capability;
		}

		/// <summary>
		/// Load operators everytime that the capabilities is change
		/// </summary>
		/// <param name="operators">List of operators</param>
		/// <param name="cap">Using the current capabilities to define what operators is supported</param>
		private static void LoadOperators(Hashtable operators, ExtendedCapabilityType cap)
		{
			// TIMESTAMP, TIME and DATE are added whatever the flags are. Each takes a string,
			// yields DateTime and uses the -1 identifier also used by the spatial operators.
			// Because they are added unconditionally, a second call on the same table throws at
			// TIMESTAMP.
			OperatorDefinitionHolder operDef = new OperatorDefinitionHolder("TIMESTAMP", OperatorType.TimeStamp, -1);
            operDef.InternalName = "TimeStamp";
			operDef.AddResultCapabilities(EvaluatedType.String, EvaluatedType.DateTime);
			operDef.MinArgumentsCount = 1;
			operDef.Precedence = PrecedenceType.Unary;
			operators.Add(operDef.Name, operDef);

			operDef = new OperatorDefinitionHolder("TIME", OperatorType.TimeStamp, -1);
            operDef.InternalName = "Time";
            operDef.AddResultCapabilities(EvaluatedType.String, EvaluatedType.DateTime);
			operDef.MinArgumentsCount = 1;
			operDef.Precedence = PrecedenceType.Unary;
			operators.Add(operDef.Name, operDef);

			operDef = new OperatorDefinitionHolder("DATE", OperatorType.TimeStamp, -1);
            operDef.InternalName = "Date";
            operDef.AddResultCapabilities(EvaluatedType.String, EvaluatedType.DateTime);
			operDef.MinArgumentsCount = 1;
			operDef.Precedence = PrecedenceType.Unary;
			operators.Add(operDef.Name, operDef);

			// Operators indentificator are link with ExpressionParser Token
			if ((cap & ExtendedCapabilityType.Basic) != 0)
			{
				// Only + and - set DualSupport and a minimum of one argument; * and / keep the
				// holder's defaults for both.
				operDef = new OperatorDefinitionHolder("+", OperatorType.Math, 0);		
				operDef.InternalName = "Add";
				operDef.AddResultCapabilities(EvaluatedType.Numeric);
				operDef.Precedence = PrecedenceType.Add;
				operDef.DualSupport = true;
				operDef.MinArgumentsCount = 1;
				operators.Add(operDef.Name, operDef);

				operDef = new OperatorDefinitionHolder("-", OperatorType.Math, 1);		
				operDef.InternalName = "Subtract";
				operDef.AddResultCapabilities(EvaluatedType.Numeric);
				operDef.Precedence = PrecedenceType.Add;
				operDef.MinArgumentsCount = 1;
				operDef.DualSupport = true;
				operators.Add(operDef.Name, operDef);

				operDef = new OperatorDefinitionHolder("*", OperatorType.Math, 2);		
				operDef.InternalName = "Multiply";
				operDef.AddResultCapabilities(EvaluatedType.Numeric);
				operDef.Precedence = PrecedenceType.Multiply;
				operators.Add(operDef.Name, operDef);

				operDef = new OperatorDefinitionHolder("/", OperatorType.Math, 3);		
				operDef.InternalName = "Divide";
				operDef.AddResultCapabilities(EvaluatedType.Numeric);
				operDef.Precedence = PrecedenceType.Multiply;
				operators.Add(operDef.Name, operDef);
			}

			// Comparison
			if((cap & ExtendedCapabilityType.Comparison) != 0)
			{
				// Each comparison accepts numeric, string, boolean or date-time operands and
				// yields Boolean. = gets its own precedence level, while the other comparisons
				// share Comparison.
				operDef = new OperatorDefinitionHolder("=", OperatorType.Compare, 4);		
				operDef.InternalName = "Equal";
				operDef.AddResultCapabilities(
					new EvaluatedType[] { EvaluatedType.Numeric, EvaluatedType.String, EvaluatedType.Boolean, EvaluatedType.DateTime }, 
					EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.ComparisonEqual;
				operators.Add(operDef.Name, operDef);

				operDef = new OperatorDefinitionHolder("<", OperatorType.Compare, 5);
				operDef.InternalName = "Less";
				operDef.AddResultCapabilities(
					new EvaluatedType[] { EvaluatedType.Numeric, EvaluatedType.String, EvaluatedType.Boolean, EvaluatedType.DateTime }, 
					EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Comparison;
				operators.Add(operDef.Name, operDef);

				operDef = new OperatorDefinitionHolder(">", OperatorType.Compare, 6);
				operDef.InternalName = "Greater";
				operDef.AddResultCapabilities(
					new EvaluatedType[] { EvaluatedType.Numeric, EvaluatedType.String, EvaluatedType.Boolean, EvaluatedType.DateTime }, 
					EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Comparison;
				operators.Add(operDef.Name, operDef);

				operDef = new OperatorDefinitionHolder("<=", OperatorType.Compare, 7);
				operDef.InternalName = "LessEqual";	
				operDef.AddResultCapabilities(
					new EvaluatedType[] { EvaluatedType.Numeric, EvaluatedType.String, EvaluatedType.Boolean, EvaluatedType.DateTime }, 
					EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Comparison;
				operators.Add(operDef.Name, operDef);

				operDef = new OperatorDefinitionHolder(">=", OperatorType.Compare, 8);
				operDef.InternalName = "GreaterEqual";
				operDef.AddResultCapabilities(
					new EvaluatedType[] { EvaluatedType.Numeric, EvaluatedType.String, EvaluatedType.Boolean, EvaluatedType.DateTime },
					EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Comparison;
				operators.Add(operDef.Name, operDef);

				operDef = new OperatorDefinitionHolder("<>", OperatorType.Compare, 9);		
				operDef.InternalName = "NotEqual";
				operDef.AddResultCapabilities(
					new EvaluatedType[] { EvaluatedType.Numeric, EvaluatedType.String, EvaluatedType.Boolean, EvaluatedType.DateTime },
					EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Comparison;
				operators.Add(operDef.Name, operDef);
			}

			// Like
			if ((cap & ExtendedCapabilityType.Like) != 0)
			{
				operDef = new OperatorDefinitionHolder("LIKE", OperatorType.Compare, 10);
				operDef.InternalName = "Like";
				operDef.AddResultCapabilities(EvaluatedType.String, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Like;
				// The tag is assembled from LocalizedStrings each time the table is loaded, so its
				// wording comes from that lookup, not from this code.
				operDef.Tag = "LIKE '" + LocalizedStrings.GetString("TagText") + "'";
				operators.Add(operDef.Name, operDef);
			}

			// In
			if ((cap & ExtendedCapabilityType.In) != 0)
			{
				// Identifier 12 follows the LIKE identifier 10, and NULL below uses 14, so the
				// numbers are not contiguous; they must match the parser tokens, not a sequence.
				operDef = new OperatorDefinitionHolder("IN", OperatorType.Compare, 12);
				operDef.InternalName = "In";
				operDef.AddResultCapabilities(
					new EvaluatedType[] { EvaluatedType.Numeric, EvaluatedType.String, EvaluatedType.Boolean, EvaluatedType.DateTime }, 
					EvaluatedType.Boolean);
				operDef.MaxArgumentsCount = -1;
				operDef.Precedence = PrecedenceType.In;
				operDef.Tag = "IN ( [" + LocalizedStrings.GetString("TagValue") + "], [" + LocalizedStrings.GetString("TagValue") + "] )";
				operators.Add(operDef.Name, operDef);
			}
			
			// Null
			if ((cap & ExtendedCapabilityType.Null) != 0)
			{
				// Keyed as NULL while its display Text is IS NULL, so lookups by name use NULL. It
				// takes exactly one operand of any listed type, geometry included.
				operDef = new OperatorDefinitionHolder("NULL", OperatorType.Compare, 14);
				operDef.InternalName = "IsNull";
				operDef.Text = "IS NULL";
				operDef.AddResultCapabilities(
					new EvaluatedType[] { EvaluatedType.Numeric, EvaluatedType.String, EvaluatedType.Boolean, EvaluatedType.DateTime, EvaluatedType.Geometry},
					EvaluatedType.Boolean);
				operDef.MinArgumentsCount = 1;
				operDef.MaxArgumentsCount = 1;
				operDef.Precedence = PrecedenceType.Null;
				operDef.Tag = "[" + LocalizedStrings.GetString("TagProperty") + "]" + " NULL ";
				operators.Add(operDef.Name, operDef);
			}

			// Logical
			if((cap & ExtendedCapabilityType.Comparison) != 0)
			{
				operDef = new OperatorDefinitionHolder("AND", OperatorType.Logical, 16);		
				operDef.InternalName = "And";
				operDef.AddResultCapabilities(EvaluatedType.Boolean, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.LogicalAnd;
				operators.Add(operDef.Name, operDef);

				operDef = new OperatorDefinitionHolder("OR", OperatorType.Logical, 17);
				operDef.InternalName = "Or";
				operDef.AddResultCapabilities(EvaluatedType.Boolean, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.LogicalOr;
				operators.Add(operDef.Name, operDef);

				// NOT is the only logical operator limited to exactly one argument, and it shares
				// the unary precedence of the date operators.
				operDef = new OperatorDefinitionHolder("NOT", OperatorType.Logical, 18);
				operDef.InternalName = "Not";
				operDef.AddResultCapabilities(EvaluatedType.Boolean, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Unary;
				operDef.MinArgumentsCount = 1;
				operDef.MaxArgumentsCount = 1;
				operators.Add(operDef.Name, operDef);
			}

			// Distance Conditions
			if((cap & ExtendedCapabilityType.DistBeyond) != 0)
			{
				// SpatialDistance always stay at the end
				operDef = new OperatorDefinitionHolder("BEYOND", OperatorType.SpatialDistance, -1);	
				operDef.InternalName = "Beyond";
				operDef.AddResultCapabilities(EvaluatedType.Geometry, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Geometry;
				operators.Add(operDef.Name, operDef);
			}
			if((cap & ExtendedCapabilityType.DistWithin) != 0)
			{
				operDef = new OperatorDefinitionHolder("WITHINDISTANCE", OperatorType.SpatialDistance, -1);	
				operDef.InternalName = "WithinDistance";
				operDef.AddResultCapabilities(EvaluatedType.Geometry, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Geometry;
				operators.Add(operDef.Name, operDef);
			}

			// Spatial Conditions
			if((cap & ExtendedCapabilityType.Contains) != 0)
			{
				operDef = new OperatorDefinitionHolder("CONTAINS", OperatorType.SpatialDistance, -1);	
				operDef.InternalName = "Contains";
				operDef.AddResultCapabilities(EvaluatedType.Geometry, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Geometry;
				operators.Add(operDef.Name, operDef);
			}
			if((cap & ExtendedCapabilityType.Crosses) != 0)
			{
				operDef = new OperatorDefinitionHolder("CROSSES", OperatorType.SpatialDistance, -1);	
				operDef.InternalName = "Crosses";
				operDef.AddResultCapabilities(EvaluatedType.Geometry, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Geometry;
				operators.Add(operDef.Name, operDef);
			}
			if((cap & ExtendedCapabilityType.Disjoint) != 0)
			{
				operDef = new OperatorDefinitionHolder("DISJOINT", OperatorType.SpatialDistance, -1);	
				operDef.InternalName = "Disjoint";
				operDef.AddResultCapabilities(EvaluatedType.Geometry, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Geometry;
				operators.Add(operDef.Name, operDef);
			}
			if((cap & ExtendedCapabilityType.Equals) != 0)
			{
				operDef = new OperatorDefinitionHolder("EQUALS", OperatorType.SpatialDistance, -1);	
				operDef.InternalName = "Equals";
				operDef.AddResultCapabilities(EvaluatedType.Geometry, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Geometry;
				operators.Add(operDef.Name, operDef);
			}
			if((cap & ExtendedCapabilityType.Intersects) != 0)
			{
				operDef = new OperatorDefinitionHolder("INTERSECTS", OperatorType.SpatialDistance, -1);	
				operDef.InternalName = "Intersects";
				operDef.AddResultCapabilities(EvaluatedType.Geometry, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Geometry;
				operators.Add(operDef.Name, operDef);
			}
			if((cap & ExtendedCapabilityType.Overlaps) != 0)
			{
				operDef = new OperatorDefinitionHolder("OVERLAPS", OperatorType.SpatialDistance, -1);	
				operDef.InternalName = "Overlaps";
				operDef.AddResultCapabilities(EvaluatedType.Geometry, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Geometry;
				operators.Add(operDef.Name, operDef);
			}
			if((cap & ExtendedCapabilityType.Touches) != 0)
			{
				operDef = new OperatorDefinitionHolder("TOUCHES", OperatorType.SpatialDistance, -1);	
				operDef.InternalName = "Touches";
				operDef.AddResultCapabilities(EvaluatedType.Geometry, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Geometry;
				operators.Add(operDef.Name, operDef);
			}
			if((cap & ExtendedCapabilityType.Within) != 0)
			{
				operDef = new OperatorDefinitionHolder("WITHIN", OperatorType.SpatialDistance, -1);	
				operDef.InternalName = "Within";
				operDef.AddResultCapabilities(EvaluatedType.Geometry, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Geometry;
				operators.Add(operDef.Name, operDef);
			}
			if((cap & ExtendedCapabilityType.CoveredBy) != 0)
			{
				operDef = new OperatorDefinitionHolder("COVEREDBY", OperatorType.SpatialDistance, -1);	
				operDef.InternalName = "CoveredBy";
				operDef.AddResultCapabilities(EvaluatedType.Geometry, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Geometry;
				operators.Add(operDef.Name, operDef);
			}			
			if((cap & ExtendedCapabilityType.Inside) != 0)
			{
				operDef = new OperatorDefinitionHolder("INSIDE", OperatorType.SpatialDistance, -1);	
				operDef.InternalName = "Inside";
				operDef.AddResultCapabilities(EvaluatedType.Geometry, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Geometry;
				operators.Add(operDef.Name, operDef);
			}

			// EnvelopeIntersects follows the same pattern, gated by its own flag and keyed by its
			// upper-case name.
			if((cap & ExtendedCapabilityType.EnvelopeIntersects) != 0)
			{
				operDef = new OperatorDefinitionHolder("ENVELOPEINTERSECTS", OperatorType.SpatialDistance, -1);	
				operDef.InternalName = "EnvelopeIntersects";
				operDef.AddResultCapabilities(EvaluatedType.Geometry, EvaluatedType.Boolean);
				operDef.Precedence = PrecedenceType.Geometry;
				operators.Add(operDef.Name, operDef);
			}
		}

		#endregion //Construct

		#region Properties

		/// <summary>
		/// Flags after construction or intersection; the operator table reflects them only where
		/// LoadOperators ran on this holder.
		/// </summary>
		public ExtendedCapabilityType Capabilities
		{
			get	{ return capabilities; }
		}

		/// <summary>
		/// Returns the live table, so a caller's changes alter this holder, including a holder that
		/// an intersection returned unchanged.
		/// </summary>
		public Hashtable DefinedSpatialOperations
		{
			get { return definedSpatialOperations; }
		}

		/// <summary>
		/// Keyed case-insensitively, so callers may look up function names in any casing.
		/// </summary>
		public Hashtable FunctionDefinitions
		{
			get	{ return functionDefinitions; }
		}
		/// <summary>
		/// Empty unless LoadOperators filled it, which the Intersect methods do for one or more FDO
		/// descriptions and for two or more holders.
		/// </summary>
		public Hashtable Operators
		{
			get	{ return operators; }
		}

		#endregion
	}
}

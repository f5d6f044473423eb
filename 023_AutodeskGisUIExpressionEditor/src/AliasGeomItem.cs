using System;
using System.Collections;
using System.Text;

namespace Autodesk.Gis.UI.ExpressionEditor{
	/// <summary>
	/// AliasGeomItem holds Alias and geometry information.
	/// </summary>
	class AliasGeomItem{
		/// <summary>
		/// Start and length of the item within the expression text, set by callers.
		/// </summary>
		private int startPos;
		private int length;
		private string content = "";
		private string propertyName = "";
		private string operatorName = "";
		private string functionName = "";
		private string distanceValue = "";
		/// <summary>
		/// Starts as whatever the constructor is given; every other string field starts empty so
		/// the builders below never meet null.
		/// </summary>
		private string alias;
		private string fullAliasName = "";
		private string geometryName = "";

		/// <summary>
		/// Initializes a new instance of the AliasGeomItem with the alias specified.
		/// </summary>
		/// <param name="alias">The alias specified.</param>
		public AliasGeomItem(string alias){
			this.alias = alias;
		}

		/// <summary>
		/// Gets or sets the alias for the AliasGeomItem.
		/// </summary>
		public string Alias{
			get{
				return alias;
			}
			set{
				alias = value;
			}
		}

		/// <summary>
		/// Gets the geometry name for the AliasGeomItem.
		/// </summary>
		public string GeometryName{
			get{
				// Taken from content the first time it is needed and kept afterwards, so a later
				// change to Content does not change it.
				if (geometryName.Length == 0){
					int spaceIndex = content.IndexOf(' ');
					if (spaceIndex != -1){
						// Assumes content opens with a one-character prefix before the name; for
						// content "(Geom 100 200)" the name is "Geom". Content whose first space
						// is at index 0 makes the length -1 and throws.
						geometryName = content.Substring(1, spaceIndex - 1);
					}
				}
				return geometryName;
			}
		}

		/// <summary>
		/// Gets the fullAliasName for the AliasGeomItem.
		/// </summary>
		public string FullAliasName{
			get{
				// Built once from the current operator, geometry name and alias; a later change to
				// those fields is not reflected.
				if (fullAliasName.Length == 0){
					// An operator "within", geometry "Geom" and alias "A1" give
					// "[LOCATION:WITHIN.Geom.A1]"; ToUpper uses the current culture.
					fullAliasName = "[LOCATION:" + operatorName.ToUpper() + "." + GeometryName + "." + alias + "]";
				}
				return fullAliasName;
			}
		}

		/// <summary>
		/// Gets fake AliasName specified by the fake propertyName parameter.
		/// </summary>
		/// <param name="fakePropertyName">The property specified.</param>
		/// <returns>The fake AliasName.</returns>
		public string GetFakeAliasName(string fakePropertyName){
			// Same layout as FullContent, but starting with the given property name instead of the
			// stored one.
			StringBuilder build = new StringBuilder();
			build.Append(fakePropertyName);
			build.Append(' ');
			build.Append(operatorName);
			build.Append(' ');
			build.Append(functionName);
			build.Append('(');
			build.Append(content);
			build.Append(") ");
			build.Append(distanceValue);
			// String hash codes in .NET are randomized per process, so this name is stable only
			// within one run and must not be stored or compared across runs; different texts can
			// also share a hash.
			int resultHash = build.ToString().GetHashCode();
			// A negative hash makes the id carry a minus sign, for example "ID-12345".
			return "[LOCATION:" + operatorName.ToUpper() + "." + GeometryName + ".ID" + resultHash.ToString() + "]";
		}

		/// <summary>
		/// Gets full content for the AliasGeomItem.
		/// </summary>
		public string FullContent{
			get{
				// Layout is "property operator function(content) distance", for example "Geo
				// WITHINDISTANCE Buffer(Geom 1 2) 10".
				StringBuilder build = new StringBuilder();
				build.Append(propertyName);
				build.Append(' ');
				build.Append(operatorName);
				build.Append(' ');
				build.Append(functionName);
				build.Append('(');
				build.Append(content);
				build.Append(") ");
				build.Append(distanceValue);
				return build.ToString();
			}
		}

		/// <summary>
		/// Gets or sets the content for the AliasGeomItem.
		/// </summary>
		public string Content{
			get{
				return content;
			}
			set{
				content = value;
			}
		}

		/// <summary>
		/// Gets or sets the propertyName for the AliasGeomItem.
		/// </summary>
		public string PropertyName{
			get{
				return propertyName;
			}
			set{
				propertyName = value;
			}
		}

		/// <summary>
		/// Gets or sets the operatorName for the AliasGeomItem.
		/// </summary>
		public string OperatorName{
			get{
				return operatorName;
			}
			set{
				operatorName = value;
			}
		}

		/// <summary>
		/// Gets or sets the functionName for the AliasGeomItem.
		/// </summary>
		public string FunctionName{
			get{
				return functionName;
			}
			set{
				functionName = value;
			}
		}

		/// <summary>
		/// Gets or sets the distanceValue for the AliasGeomItem.
		/// </summary>
		public string DistanceValue{
			get{
				return distanceValue;
			}
			set{
				distanceValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the start position for the AliasGeomItem in expression text.
		/// </summary>
		public int StartPos{
			get{
				return startPos;
			}
			set{
				startPos = value;
			}
		}

		/// <summary>
		/// Gets or sets the length for the AliasGeomItem in expression text.
		/// </summary>
		public int Length{
			get{
				return length;
			}
			set{
				length = value;
			}
		}
	}

	/// <summary>
	/// Compare ExpressionChunk.
	/// </summary>
	class ExpressionChunkComparer : System.Collections.IComparer{
		/// <summary>
		/// Implements the System.Collections.IComparer interface.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <returns>The result of the comparison.</returns>
		public int Compare(Object x, Object y){
			// Orders chunks by start position only; chunks starting at the same position compare
			// equal, so their order after a sort is not fixed.
			return Comparer.DefaultInvariant.Compare(((ExpressionChunk) x).StartPos, ((ExpressionChunk) y).StartPos);
		}
	}

	/// <summary>
	/// ExpressionChunk holds information for certain item such as position, length, evaluate type and so on.
	/// </summary>
	class ExpressionChunk{
		private int startPos;
		private int length;
		private ExpressionItemType type;
		private int argCount;
		private PrecedenceType precedence;
		private bool isArgumentVal;
		private EvaluatedType evaluatedType;
		private bool hasCharInFrontItem;

		/// <summary>
		/// Initializes a new instance of the ExpressionChunk.
		/// </summary>
		public ExpressionChunk(){
			// -1 marks a chunk not yet placed in the expression text.
			startPos = -1;
			precedence = PrecedenceType.None;
			type = ExpressionItemType.None;
			evaluatedType = EvaluatedType.None;
		}

		/// <summary>
		/// Gets or sets the start position for the ExpressionChunk in expression text.
		/// </summary>
		public int StartPos{
			get{
				return startPos;
			}
			set{
				startPos = value;
			}
		}

		/// <summary>
		/// Gets or sets the length for the ExpressionChunk in expression text.
		/// </summary>
		public int Length{
			get{
				return length;
			}
			set{
				length = value;
			}
		}

		/// <summary>
		/// Gets or sets the precedence for the ExpressionChunk in expression text.
		/// </summary>
		public PrecedenceType Precedence{
			get{
				return precedence;
			}
			set{
				precedence = value;
			}
		}

		/// <summary>
		/// Gets or sets the type for the ExpressionChunk in expression text.
		/// </summary>
		public ExpressionItemType Type{
			get{
				return type;
			}
			set{
				type = value;
			}
		}

		/// <summary>
		/// Gets or sets the argument count for the ExpressionChunk in expression text.
		/// </summary>
		public int ArgCount{
			get{
				return argCount;
			}
			set{
				argCount = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the ExpressionChunk is argument value.
		/// </summary>
		public bool IsArgumentVal{
			get{
				return isArgumentVal;
			}
			set{
				isArgumentVal = value;
			}
		}

		/// <summary>
		/// Gets or sets the EvaluateType for the ExpressionChunk in expression text.
		/// </summary>
		public EvaluatedType EvaluatedType{
			get{
				return evaluatedType;
			}
			set{
				evaluatedType = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the ExpressionChunk has character
		/// in front.
		/// </summary>
		public bool HasCharInFrontItem{
			get{
				return hasCharInFrontItem;
			}
			set{
				hasCharInFrontItem = value;
			}
		}
	}

	/// <summary>
	/// Holds mapping information between Fdo and FdoExpress.
	/// </summary>
	abstract class UtilsFdoCapabilities{
		/// <summary>
		/// Filled the first time FdoKeyWords is read and shared after that; the filling is not
		/// guarded against two threads at once.
		/// </summary>
		private static Hashtable fdoKeyWords;

		/// <summary>
		/// Restricted.
		/// </summary>
		private UtilsFdoCapabilities(){
		}

		/// <summary>
		/// Converts the EvaluatedType to short type value.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <returns>Short type value.</returns>
		public static char ConvertEvaluatedTypeToChar(EvaluatedType type){
			// A type with no case gives the null character.
			char resultType = '\0';
			switch (type){
				case EvaluatedType.Boolean :
					resultType = 'B';
					break;
				case EvaluatedType.DateTime :
					resultType = 'D';
					break;
				case EvaluatedType.Geometry :
					resultType = 'G';
					break;
				case EvaluatedType.None :
					resultType = 'O';
					break;
				case EvaluatedType.Numeric :
					resultType = 'N';
					break;
				case EvaluatedType.String :
					resultType = 'S';
					break;
				case EvaluatedType.Variant :
					resultType = 'V';
					break;
				case EvaluatedType.Unknown :
					resultType = 'U';
					break;
				default :
					break;
			}
			return resultType;
		}

		/// <summary>
		/// Converts the OSGeo.FDO.Connections.Capabilities.FunctionCategoryType to FunctionType.
		/// </summary>
		/// <param name="type">OSGeo.FDO.Connections.Capabilities.FunctionCategoryType.</param>
		/// <returns>FunctionType.</returns>
		public static FunctionType ConvertFdoFunctionCategoryType(OSGeo.FDO.Connections.Capabilities.FunctionCategoryType type){
			FunctionType resultType = FunctionType.Other;
			switch (type){
				case OSGeo.FDO.Connections.Capabilities.FunctionCategoryType.FunctionCategoryType_Aggregate :
					resultType = FunctionType.Aggregate;
					break;
				case OSGeo.FDO.Connections.Capabilities.FunctionCategoryType.FunctionCategoryType_Conversion :
					resultType = FunctionType.Conversion;
					break;
				case OSGeo.FDO.Connections.Capabilities.FunctionCategoryType.FunctionCategoryType_Date :
					resultType = FunctionType.Date;
					break;
				case OSGeo.FDO.Connections.Capabilities.FunctionCategoryType.FunctionCategoryType_Geometry :
					// FDO geometry functions are listed under the editor's Intrinsic category.
					resultType = FunctionType.Intrinsic;
					break;
				case OSGeo.FDO.Connections.Capabilities.FunctionCategoryType.FunctionCategoryType_Math :
				// FDO's Math and Numeric categories both end up in the one Math category.
				case OSGeo.FDO.Connections.Capabilities.FunctionCategoryType.FunctionCategoryType_Numeric :
					resultType = FunctionType.Math;
					break;
				case OSGeo.FDO.Connections.Capabilities.FunctionCategoryType.FunctionCategoryType_String :
					resultType = FunctionType.String;
					break;
				default :
					resultType = FunctionType.Other;
					break;
			}
			return resultType;
		}

		/// <summary>
		/// Converts the OSGeo.FDO.Schema.DataType and OSGeo.FDO.Schema.PropertyType
		/// to EvaluatedType.
		/// </summary>
		/// <param name="dt">DataType.</param>
		/// <param name="pt">PropertyType.</param>
		/// <returns>EvaluatedType.</returns>
		public static EvaluatedType ConvertFdoTypeToEvaluatedType(OSGeo.FDO.Schema.DataType dt, OSGeo.FDO.Schema.PropertyType pt){
			// Types the editor cannot use in expressions, such as BLOB, CLOB, associations,
			// objects and rasters, all become Unknown.
			EvaluatedType resultType = EvaluatedType.Unknown;
			switch (pt){
				case OSGeo.FDO.Schema.PropertyType.PropertyType_DataProperty :
					switch (dt){
						case OSGeo.FDO.Schema.DataType.DataType_String :
							resultType = EvaluatedType.String;
							break;
						case OSGeo.FDO.Schema.DataType.DataType_Boolean :
							resultType = EvaluatedType.Boolean;
							break;
						case OSGeo.FDO.Schema.DataType.DataType_Byte :
						case OSGeo.FDO.Schema.DataType.DataType_Decimal :
						case OSGeo.FDO.Schema.DataType.DataType_Double :
						case OSGeo.FDO.Schema.DataType.DataType_Int16 :
						case OSGeo.FDO.Schema.DataType.DataType_Int32 :
						case OSGeo.FDO.Schema.DataType.DataType_Int64 :
						case OSGeo.FDO.Schema.DataType.DataType_Single :
							resultType = EvaluatedType.Numeric;
							break;
						case OSGeo.FDO.Schema.DataType.DataType_DateTime :
							resultType = EvaluatedType.DateTime;
							break;
						case OSGeo.FDO.Schema.DataType.DataType_BLOB:
						case OSGeo.FDO.Schema.DataType.DataType_CLOB:
						default :
							resultType = EvaluatedType.Unknown;
							break;
					}
					break;
				case OSGeo.FDO.Schema.PropertyType.PropertyType_GeometricProperty :
					resultType = EvaluatedType.Geometry;
					break;
				case OSGeo.FDO.Schema.PropertyType.PropertyType_AssociationProperty :
					resultType = EvaluatedType.Unknown;
					break;
				case OSGeo.FDO.Schema.PropertyType.PropertyType_ObjectProperty :
					resultType = EvaluatedType.Unknown;
					break;
				case OSGeo.FDO.Schema.PropertyType.PropertyType_RasterProperty:
					resultType = EvaluatedType.Unknown;
					break;
				default :
					break;
			}
			return resultType;
		}

		/// <summary>
		/// Converts the OSGeo.FDO.Schema.DataType and OSGeo.FDO.Schema.PropertyType
		/// to FeatureDataType.
		/// </summary>
		/// <param name="dt">DataType.</param>
		/// <param name="pt">PropertyType.</param>
		/// <returns>FeatureDataType.</returns>
		public static FeatureDataType ConvertFdoTypeToFeatureDataType(OSGeo.FDO.Schema.DataType dt, OSGeo.FDO.Schema.PropertyType pt){
			// Unlike ConvertFdoTypeToEvaluatedType, each numeric FDO type keeps its own value
			// here.
			FeatureDataType resultType = FeatureDataType.Unknown;
			switch (pt){
				case OSGeo.FDO.Schema.PropertyType.PropertyType_DataProperty :
					switch (dt){
						case OSGeo.FDO.Schema.DataType.DataType_String :
							resultType = FeatureDataType.String;
							break;
						case OSGeo.FDO.Schema.DataType.DataType_Boolean :
							resultType = FeatureDataType.Boolean;
							break;
						case OSGeo.FDO.Schema.DataType.DataType_Decimal :
							resultType = FeatureDataType.Decimal;
							break;
						case OSGeo.FDO.Schema.DataType.DataType_Double :
							resultType = FeatureDataType.Double;
							break;
						case OSGeo.FDO.Schema.DataType.DataType_Single :
							resultType = FeatureDataType.Single;
							break;
						case OSGeo.FDO.Schema.DataType.DataType_Byte:
							resultType = FeatureDataType.Byte;
							break;
						case OSGeo.FDO.Schema.DataType.DataType_Int16 :
							resultType = FeatureDataType.Int16;
							break;
						case OSGeo.FDO.Schema.DataType.DataType_Int32 :
							resultType = FeatureDataType.Int32;
							break;
						case OSGeo.FDO.Schema.DataType.DataType_Int64 :
							resultType = FeatureDataType.Int64;
							break;
						case OSGeo.FDO.Schema.DataType.DataType_DateTime :
							resultType = FeatureDataType.DateTime;
							break;
						case OSGeo.FDO.Schema.DataType.DataType_BLOB:
						case OSGeo.FDO.Schema.DataType.DataType_CLOB:
						default :
							resultType = FeatureDataType.Unknown;
							break;
					}
					break;
				case OSGeo.FDO.Schema.PropertyType.PropertyType_GeometricProperty :
					resultType = FeatureDataType.Geometry;
					break;
				case OSGeo.FDO.Schema.PropertyType.PropertyType_AssociationProperty :
					break;
				case OSGeo.FDO.Schema.PropertyType.PropertyType_ObjectProperty :
					break;
				case OSGeo.FDO.Schema.PropertyType.PropertyType_RasterProperty:
					break;
				default :
					break;
			}
			return resultType;
		}

		/// <summary>
		/// Gets Fdo KeyWords in hashtable.
		/// </summary>
		public static Hashtable FdoKeyWords{
			get{
				if (fdoKeyWords == null){
					// Lookups ignore case, so "and", "And" and "AND" all count as keywords.
					fdoKeyWords = new Hashtable(System.StringComparer.CurrentCultureIgnoreCase);
					fdoKeyWords.Add("AS",1);
					fdoKeyWords.Add("BETWEEN",1);
					fdoKeyWords.Add("DATE",1);
					fdoKeyWords.Add("TIME",1);
					fdoKeyWords.Add("TIMESTAMP",1);
					fdoKeyWords.Add("RELATE",1);
					fdoKeyWords.Add("AND",1);
					fdoKeyWords.Add("BEYOND",1);
					fdoKeyWords.Add("CONTAINS",1);
					fdoKeyWords.Add("COVEREDBY",1);
					fdoKeyWords.Add("CROSSES",1);
					fdoKeyWords.Add("DISJOINT",1);
					fdoKeyWords.Add("ENVELOPEINTERSECTS",1);
					fdoKeyWords.Add("EQUALS",1);
					fdoKeyWords.Add("GEOMFROMTEXT",1);
					fdoKeyWords.Add("FALSE",1);
					fdoKeyWords.Add("TRUE",1);
					fdoKeyWords.Add("NULL",1);
					fdoKeyWords.Add("OR",1);
					fdoKeyWords.Add("NOT",1);
					fdoKeyWords.Add("LIKE",1);
					fdoKeyWords.Add("INSIDE",1);
					fdoKeyWords.Add("IN",1);
					fdoKeyWords.Add("WITHINDISTANCE",1);
					fdoKeyWords.Add("WITHIN",1);
					fdoKeyWords.Add("INTERSECTS",1);
					fdoKeyWords.Add("OVERLAPS",1);
					fdoKeyWords.Add("TOUCHES",1);
				}

				return fdoKeyWords;
			}
		}

		/// <summary>
		/// Gets unsafe property name based on safe property name.
		/// </summary>
		/// <param name="name">Safe name.</param>
		/// <returns>Unsafe name.</returns>
		public static string GetUnsafePropertyName(string name){
			int length = name.Length;
			// Length is read before the check, so an empty name throws here. A name is unquoted
			// only when it starts and ends with a double quote and has something between them:
			// "\"a\"\"b\"" gives "a\"b".
			if (name[0] != '"' || name[length - 1] != '"' || length <= 2){
				return name;
			}
			// Doubled quotes inside are the escaped form of one quote, the reverse of
			// GetSafePropertyName.
			return name.Substring(1, length - 2).Replace("\"\"", "\"");
		}

		/// <summary>
		/// Retrieves safe property name based on unsafe property name.
		/// </summary>
		/// <param name="name">Unsafe name.</param>
		/// <returns>Safe name.</returns>
		public static string GetSafePropertyName(string name){
			int length = name.Length;
			// A name already wrapped in quotes is returned as it is, unless its second character
			// is also a quote. Like GetUnsafePropertyName, an empty name throws.
			if (name[0] == '"' && name[length - 1] == '"' && name[1] != '"' && length > 2)	{
				return name; //already safe
			}
			//detect if the name consists only of allowed characters.
			bool isSafe = false;
			// The first group holds a leading underscore or digit; the second allows word
			// characters, colons and dots. The first group that matched decides, so only a name
			// the second group matches in full counts as plain.
			System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"(^[_\d])|([\w:.]*)");
			System.Text.RegularExpressions.Match match = reg.Match(name);
			if(match.Success && match.Groups.Count > 1){
				foreach(System.Text.RegularExpressions.Group group in match.Groups){
					if(group.Success){
						// A partial match means some character is outside the allowed set, so the
						// name is quoted.
						if(group.Value.Length != name.Length) {
							break;
						}else{
							isSafe = true;
							break;
						}
					}
				}
			}
			if(isSafe){
				//Make sure it isn't a reserved FDO keyword
				isSafe = (FdoKeyWords[name] == null);
			}
			if (isSafe){
				return name;//don't have to make it unsafe
			}
			// Inner quotes are doubled before wrapping, so a"b becomes "a""b" and
			// GetUnsafePropertyName gives back the same text.
			return "\"" + name.Replace("\"", "\"\"") + "\"";//make it unsafe
		}
	}
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Security;
using System.Xml;
using System.Xml.Serialization;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Export;
using Autodesk.Map.IM.Graphic;

using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Generic

{
	#region FormatDefinition class

	/// <summary>
	/// Defines the format of an ASCII coordinate file
	/// </summary>
	[Serializable]
	public class FormatDefinition
	{
		/// <summary>
		/// Attribute read for the height when the feature class is two-dimensional and has no Z in
		/// its geometry.
		/// </summary>
		private const string ATTR_Z = "Z";

		#region Private fields
		private readonly Dictionary<Value, ValueDefinition> definitions;
		private string name;
		private string path;
		private readonly Dictionary<Value, string> valueAttributeName = new Dictionary<Value, string>();
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the FormatDefinition class
		/// </summary>
		public FormatDefinition()
		{
            definitions = new Dictionary<Value, ValueDefinition>();
			// Every Value gets a ValueDefinition here, so the property getters can index the
			// dictionary without a missing-key check. The property setters only replace the entry
			// for that key.
			foreach (Value value in Enum.GetValues(typeof(Value)))
			{
				definitions.Add(value, new ValueDefinition());
			}

            // A null attribute name means the value does not come from a named attribute. Easting,
            // Northing and Height come from the geometry or the Z attribute, and FieldCode comes
            // from the caller.
            valueAttributeName.Add(Value.Easting, null);
            valueAttributeName.Add(Value.Northing, null);
            valueAttributeName.Add(Value.Height, null);
            valueAttributeName.Add(Value.FieldCode, null);
            valueAttributeName.Add(Value.Identifier, "TB_POINTNUMBER");
            valueAttributeName.Add(Value.PositionIsReliable, "TB_POSITION_RELIABLE");
            valueAttributeName.Add(Value.PositionReliability, "TB_RELIABILITY_POSITION");
            valueAttributeName.Add(Value.PositionAccuracy, "TB_ACCURACY_POSITION");
            valueAttributeName.Add(Value.HeightIsReliable, "TB_HEIGHT_RELIABLE");
            valueAttributeName.Add(Value.HeightReliability, "TB_RELIABILITY_HEIGHT");
            valueAttributeName.Add(Value.HeightAccuracy, "TB_ACCURACY_HEIGHT");
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the path
		/// </summary>
		[XmlIgnore]
		public string Path
		{
			get
			{
				return path;
			}
			set
			{
				path = value;
			}
		}

		/// <summary>
		/// Gets or sets the name
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// If true, comment lines will be excluded when parsing
		/// </summary>
		public bool ExcludeCommentLinesMode { get; set; }

		/// <summary>
		/// Identifier of comment lines
		/// </summary>
		public string CommentLines { get; set; }

		/// <summary>
		/// Identifier of coordinate lines
		/// </summary>
		public string CoordinateLines { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the validation is performed based on the position
		/// </summary>
		public bool ParsingByPosition { get; set; }

		/// <summary>
		/// Gets or sets the separator used between two values
		/// </summary>
		public char Separator { get; set; }

		/// <summary>
		/// Gets or sets the default file extension
		/// </summary>
		public string DefaultFileExtension { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether FieldCode export is active
		/// </summary>
        public ValueDefinition FieldCode
		{
			get
			{
				return definitions[Value.FieldCode];
			}
			set
			{
				definitions[Value.FieldCode] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether Easting export is active
		/// </summary>
        public ValueDefinition Easting
		{
			get
			{
				return definitions[Value.Easting];
			}
			set
			{
				definitions[Value.Easting] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether Northing export is active
		/// </summary>
        public ValueDefinition Northing
		{
			get
			{
				return definitions[Value.Northing];
			}
			set
			{
				definitions[Value.Northing] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether Height export is active
		/// </summary>
        public ValueDefinition Height
		{
			get
			{
				return definitions[Value.Height];
			}
			set
			{
				definitions[Value.Height] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether Identifier export is active
		/// </summary>
        public ValueDefinition Identifier
		{
			get
			{
				return definitions[Value.Identifier];
			}
			set
			{
				definitions[Value.Identifier] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether PositionIsReliable export is active
		/// </summary>
        public ValueDefinition PositionIsReliable
		{
			get
			{
				return definitions[Value.PositionIsReliable];
			}
			set
			{
				definitions[Value.PositionIsReliable] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether PositionReliability export is active
		/// </summary>
        public ValueDefinition PositionReliability
		{
			get
			{
				return definitions[Value.PositionReliability];
			}
			set
			{
				definitions[Value.PositionReliability] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether PositionAccuracy export is active
		/// </summary>
        public ValueDefinition PositionAccuracy
		{
			get
			{
				return definitions[Value.PositionAccuracy];
			}
			set
			{
				definitions[Value.PositionAccuracy] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether HeightAccuracy export is active
		/// </summary>
        public ValueDefinition HeightAccuracy
		{
			get
			{
				return definitions[Value.HeightAccuracy];
			}
			set
			{
				definitions[Value.HeightAccuracy] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether HeightIsReliable export is active
		/// </summary>
        public ValueDefinition HeightIsReliable
		{
			get
			{
				return definitions[Value.HeightIsReliable];
			}
			set
			{
				definitions[Value.HeightIsReliable] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether HeightReliability export is active
		/// </summary>
        public ValueDefinition HeightReliability
		{
			get
			{
				return definitions[Value.HeightReliability];
			}
			set
			{
				definitions[Value.HeightReliability] = value;
			}
		}
		#endregion

		#region File management
		internal void Save()
		{
			// Without a name, the file name of Path is used, so Path must be set before saving.
			if (string.IsNullOrEmpty(name))
			{
				var fi = new FileInfo(Path);
				Name = fi.Name;
			}

			var serializer = new XmlSerializer(typeof(FormatDefinition));
			// The XML is built in memory first, so the target file is only created and truncated
			// after serialization succeeds.
			using (MemoryStream memoryStream = new MemoryStream())
			{
				var xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8)
										{
											Formatting = System.Xml.Formatting.Indented,
											Indentation = 1,
											IndentChar = '\t'
										};
				serializer.Serialize(xmlTextWriter, this);

				// The stream must be rewound, otherwise the copy loop reads nothing and writes an
				// empty file.
				memoryStream.Seek(0, SeekOrigin.Begin);

				// Write memory stream to file
				using (var fileStream = new FileStream(Path, FileMode.Create, FileAccess.ReadWrite))
				{
					while (true)
					{
						byte[] dataToWrite = new byte[256];
						int bytesRead = memoryStream.Read(dataToWrite, 0, dataToWrite.Length);

						if (bytesRead <= 0)
						{
							// End of stream
							break;
						}
						fileStream.Write(dataToWrite, 0, bytesRead);
					}
				}
			}
		}

		internal static FormatDefinition Load(string fileName)
		{
            // An empty file name yields a new definition with every value inactive.
            if (string.IsNullOrEmpty(fileName))
            {
                return new FormatDefinition();
            }

            var serializer = new XmlSerializer(typeof(FormatDefinition));
			FormatDefinition formatDefinition = null;

			try
			{
                using (var xmlTextReader = new XmlTextReader(fileName) { DtdProcessing = DtdProcessing.Prohibit })
                {
                    formatDefinition = (FormatDefinition)serializer.Deserialize(xmlTextReader);

                    if (formatDefinition != null)
                    {
                        // update path here to get correct path if whole environment is moved around
                        // or the class is stored in a database not in a file
                        formatDefinition.path = new FileInfo(fileName).FullName;
                    }
                }
			}
			catch (System.Exception e)
			{
				// Only these exception types are wrapped in FormatDefinitionException. Any other
				// exception is rethrown unchanged.
				if (e is UnauthorizedAccessException ||
					e is SecurityException ||
					e is FileNotFoundException ||
					e is DirectoryNotFoundException ||
					e is InvalidOperationException ||
					e is UriFormatException) // XmlTextReader does a URI parse o.O
				{
					throw new FormatDefinitionException("An error occurred while loading the definition file", e);
				}
				throw;
			}

			return formatDefinition;
		}
		#endregion

		#region Parse line
		internal Point ParseLine(string line)
		{
			// The raw line is kept on the point even if parsing of a later value throws.
			var point = new Point { Line = line };

			// Each active value is read on its own from its columns, so the order of the checks
			// does not matter.
			if (ParsingByPosition)
			{
				if (Identifier.Active)
				{
					point.Identifier = ParseLineValue<string>(line, this.Identifier);
				}

				if (Northing.Active)
				{
					point.Northing = ParseLineValue<double>(line, this.Northing);
				}

				if (Easting.Active)
				{
					point.Easting = ParseLineValue<double>(line, this.Easting);
				}

				if (Height.Active)
				{
					point.Height = ParseLineValue<double?>(line, this.Height);
				}

				if (FieldCode.Active)
				{
					point.FieldCode = ParseLineValue<string>(line, this.FieldCode);
				}

				if (PositionIsReliable.Active)
				{
					point.PositionIsReliable = ParseLineValue<bool?>(line, this.PositionIsReliable);
				}

				if (PositionReliability.Active)
				{
					point.PositionReliability = ParseLineValue<double?>(line, this.PositionReliability);
				}

				if (PositionAccuracy.Active)
				{
					point.PositionAccuracy = ParseLineValue<double?>(line, this.PositionAccuracy);
				}

				if (HeightIsReliable.Active)
				{
					point.HeightIsReliable = ParseLineValue<bool?>(line, this.HeightIsReliable);
				}

				if (HeightReliability.Active)
				{
					point.HeightReliability = ParseLineValue<double?>(line, this.HeightReliability);
				}

				if (HeightAccuracy.Active)
				{
					point.HeightAccuracy = ParseLineValue<double?>(line, this.HeightAccuracy);
				}
			}
			else
			{
				// Split does no quoting, so a separator inside a value shifts every later field.
				string[] values = line.Split(Separator);

				if (Identifier.Active)
				{
					point.Identifier = ParseSeparatorValue<string>(values, this.Identifier);
				}

				if (Northing.Active)
				{
					point.Northing = ParseSeparatorValue<double>(values, this.Northing);
				}

				if (Easting.Active)
				{
					point.Easting = ParseSeparatorValue<double>(values, this.Easting);
				}

				if (Height.Active)
				{
					point.Height = ParseSeparatorValue<double?>(values, this.Height);
				}

				if (FieldCode.Active)
				{
					point.FieldCode = ParseSeparatorValue<string>(values, this.FieldCode);
				}

				if (PositionIsReliable.Active)
				{
					point.PositionIsReliable = ParseSeparatorValue<bool?>(values, this.PositionIsReliable);
				}

				if (PositionReliability.Active)
				{
					point.PositionReliability = ParseSeparatorValue<double?>(values, this.PositionReliability);
				}

				if (PositionAccuracy.Active)
				{
					point.PositionAccuracy = ParseSeparatorValue<double?>(values, this.PositionAccuracy);
				}

				if (HeightIsReliable.Active)
				{
					point.HeightIsReliable = ParseSeparatorValue<bool?>(values, this.HeightIsReliable);
				}

				if (HeightReliability.Active)
				{
					point.HeightReliability = ParseSeparatorValue<double?>(values, this.HeightReliability);
				}

				if (HeightAccuracy.Active)
				{
					point.HeightAccuracy = ParseSeparatorValue<double?>(values, this.HeightAccuracy);
				}
			}

			return point;
		}

		private T ParseLineValue<T>(string line, ValueDefinition def)
		{
			string value;
			try
			{
				// Here the length is End minus Start. For example, Start 10 and End 19 read 9
				// characters.
				value = line.Substring(def.Start, (def.End - def.Start)).Trim();
			}
			catch (ArgumentOutOfRangeException ex)
			{
				// A range outside the line means the definition and the line disagree, so it is
				// reported as a definition error naming the columns.
				throw new ParseDefinitionException(string.Format(CultureInfo.CurrentCulture, Resources.ParseExceptionFromToMismatch, Name, def.Start, def.End), ex);
			}

			Type type = typeof(T);
			if (type == typeof(string))
			{
				// An empty string field is returned as null, so "not present" and "blank" look the
				// same to callers.
				if (string.IsNullOrEmpty(value))
				{
					value = null;
				}

				return (T)(object)value;
			}

			try
			{
				return ConvertStringToValue<T>(value);
			}
			catch (FormatException ex)
			{
				throw new ParseValueException(string.Format(CultureInfo.CurrentCulture, Resources.ParseExceptionInvalidValue, Name, def.Start, def.End, value), ex)
				{ ValueToParse = value };
			}
			catch (OverflowException ex)
			{
				throw new ParseValueException(string.Format(CultureInfo.CurrentCulture, Resources.ParseExceptionValueOutOfRange, Name, def.Start, def.End, value), ex)
				{ ValueToParse = value };
			}
			catch (NullValueException ex)
			{
				throw new ParseException(string.Format(CultureInfo.CurrentCulture, Resources.ParseExceptionNullValue, Name, def.Start, def.End), ex);
			}
		}

		private T ParseSeparatorValue<T>(string[] values, ValueDefinition def)
		{
			string value;
			try
			{
				// A line with fewer separated fields than Index needs is reported as a definition
				// error, not a value error.
				value = values[def.Index];
				if (value != null)
				{
					value = value.Trim();
				}
			}
			catch (IndexOutOfRangeException ex)
			{
				throw new ParseDefinitionException(string.Format(CultureInfo.CurrentCulture, Resources.ParseExceptionIndexWasOutOfRange, Name, def.Index), ex);
			}

			Type type = typeof(T);
			if (type == typeof(string))
			{
				if (string.IsNullOrEmpty(value))
				{
					value = null;
				}

				return (T)(object)value;
			}

			try
			{
                return ConvertStringToValue<T>(value);
			}
			catch (FormatException ex)
			{
				throw new ParseValueException(string.Format(CultureInfo.CurrentCulture, Resources.ParseExceptionInvalidValueIndex, Name, def.Index, value), ex)
				{ ValueToParse = value };
			}
			catch (OverflowException ex)
			{
				throw new ParseValueException(string.Format(CultureInfo.CurrentCulture, Resources.ParseExceptionValueOutOfRangeIndex, Name, def.Index, value), ex)
				{ ValueToParse = value };
			}
			catch (NullValueException ex)
			{
				throw new ParseException(string.Format(CultureInfo.CurrentCulture, Resources.ParseExceptionNullValueIndex, Name, def.Index), ex);
			}
		}

		/// <summary>
		/// Try to convert a string value to value of given type (supported <see cref="System.ComponentModel.BaseNumberConverter"/> types).
		/// </summary>
		/// <typeparam name="T">Type to convert the string value</typeparam>
		/// <param name="value">String value to convert</param>
		/// <returns>Converted value</returns>
		/// <exception cref="NullValueException">Throws <see cref="NullValueException"/> if value is null or empty and type is not nullable. </exception>
		/// <exception cref="ArgumentNullException">Throws <see cref="ArgumentNullException"/> if argument is null </exception>
		/// <exception cref="NotSupportedException">Throws <see cref="NotSupportedException"/> if type could not converted by <see cref="System.ComponentModel.BaseNumberConverter"/>  </exception>
		/// <exception cref="FormatException">Throws <see cref="FormatException"/> if value is not in the correct format for the target type  </exception>
		/// <exception cref="OverflowException">Throws <see cref="OverflowException"/> if value represents a number less than System.SByte.MinValue or greater than System.SByte.MaxValue  </exception>
		private static T ConvertStringToValue<T>(string value)
		{
			Type type = typeof(T);
			bool isNullable = false;
			// For Nullable<T> the conversion targets the underlying type, and an empty input
			// becomes null instead of an error.
			if (type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
			{
				var converter = new NullableConverter(typeof(T));
      			type = converter.UnderlyingType;
				isNullable = true;
			}

			// Both callers trim the text first, so a field made only of blanks counts as empty
			// here.
			if (string.IsNullOrEmpty(value))
			{
				if (isNullable)
				{
					return (T)(object)null;
				}
				else
				{
					// Callers turn this into a ParseException that names the field's position or
					// index.
					throw new NullValueException("The value is nothing");
				}
			}

			if (type == typeof(bool))
			{
				// XmlConvert accepts "true", "false", "1" and "0", so files written by GetLine
				// read back.
				object b = XmlConvert.ToBoolean(value);

				return (T)b;
			}
			else
			{
				// The invariant culture means a comma is not read as a decimal separator.
				object obj = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
				return (T)obj;
			}
		}
		#endregion

		/// <summary>
		/// Return the string representation of this object
		/// </summary>
		/// <returns>string representation of this object</returns>
		public override string ToString()
		{
			if (!string.IsNullOrEmpty(Name))
			{
				return Name;
			}
			else
			{
				return base.ToString();
			}
		}

		internal bool GetLine(Feature geomFeature, Feature attributeFeature, string fieldCode, out string line, out string errorLine)
		{
			if (geomFeature == null)
			{
				throw new ArgumentNullException("geomFeature");
			}

			line = null;
			errorLine = null;

			// All active values are converted before any layout is done. The first
			// ConvertException stops the export of this feature, with errorLine set and line left
			// null.
			var definitionValues = new List<KeyValuePair<Value, string>>();
			foreach (KeyValuePair<Value, ValueDefinition> defEntry in definitions)
			{
				var def = defEntry.Value;
				var value = defEntry.Key;

				if (def.Active)
				{
					try
					{
						object definitionValueFromFeature = GetDefinitionValueFromFeature(geomFeature, attributeFeature, value, fieldCode);
						string stringForValue = GetStringForValue(definitionValueFromFeature);

						definitionValues.Add(new KeyValuePair<Value, string>(value, stringForValue));
					}
					catch (ConvertException ex)
					{
						errorLine = string.Format(CultureInfo.CurrentCulture, Resources.ErrorLogFeatureExportNotPossible, GetFeatureUserString(geomFeature, attributeFeature), ex.Message);
						return false;
					}
				}
			}

			if (ParsingByPosition)
			{
				int maxEndIndex = 0;

				foreach (KeyValuePair<Value, string> maxLength in definitionValues)
				{
					ValueDefinition valueDefinitions;
					if (definitions.TryGetValue(maxLength.Key, out valueDefinitions))
					{
						// This check has to run before any width is computed. With End below
						// Start, the allocated space would be zero or negative and the Substring
						// calls further down would throw.
						if (valueDefinitions.End < valueDefinitions.Start)
						{
							errorLine = string.Format(CultureInfo.CurrentCulture, Resources.InvalidFormatDefinitionEndIndexBeforeStartIndex, ValueTranslation.GetLocalizedString(maxLength.Key));
							return false;
						}

						maxEndIndex = Math.Max(maxEndIndex, valueDefinitions.End);
					}
				}

				// The blank line is one character longer than the largest End, so End is an
				// inclusive column. For example, a largest End of 20 gives a 21-character line,
				// which keeps Substring(End + 1, ...) in range for every value.
				var dummyLine = new string(' ', maxEndIndex + 1);
				foreach (var definitionValue in definitionValues)
				{
					ValueDefinition valueDefinitions;
					if (definitions.TryGetValue(definitionValue.Key, out valueDefinitions))
					{
						var valueForDefinedSpace = definitionValue.Value;
						// End is inclusive here. For example, Start 10 and End 19 give 10
						// characters.
						int allocatedSpace = valueDefinitions.End - valueDefinitions.Start + 1;

						if (valueForDefinedSpace.Length > allocatedSpace)
						{
							// A value that is too long is only accepted if it can be shortened and
							// then fits. Otherwise the feature is reported and no line is
							// produced.
							if (!TryToShortenString(ref valueForDefinedSpace, definitionValue.Key, valueDefinitions) ||
								valueForDefinedSpace.Length > allocatedSpace)
							{
								errorLine = string.Format(CultureInfo.CurrentCulture, Resources.ErrorLogValueLengthTooShort, GetFeatureUserString(geomFeature, attributeFeature), ValueTranslation.GetLocalizedString(definitionValue.Key), allocatedSpace, valueForDefinedSpace.Length, valueForDefinedSpace);
								return false;
							}
						}

						// fill strings with spaces
						// fieldcode and identifier shall be left justified
						// other will be right justified
						if (definitionValue.Key == Value.FieldCode ||
							definitionValue.Key == Value.Identifier)
						{
							valueForDefinedSpace = valueForDefinedSpace.PadRight(allocatedSpace);
						}
						else
						{
							valueForDefinedSpace = valueForDefinedSpace.PadLeft(allocatedSpace);
						}

						// apend value at defined position
						var beginning = dummyLine.Substring(0, valueDefinitions.Start);
						// The value replaces columns Start to End of the current line. Columns
						// written for earlier values outside that range are kept.
						var ending = dummyLine.Substring(valueDefinitions.End + 1, dummyLine.Length - valueDefinitions.End - 1);
						dummyLine = beginning + valueForDefinedSpace + ending;
					}
					// The line is assigned after each value is spliced in. When no value is
					// active, line stays null while the method still returns true.
					line = dummyLine;
				}
			}
			else
			{
				int maxIndex = 0;
				var dict = new HashMap<long, string>();

				foreach (KeyValuePair<Value, string> maxIndexPair in definitionValues)
				{
					ValueDefinition valueDefinitions;
					if (definitions.TryGetValue(maxIndexPair.Key, out valueDefinitions))
					{
						// A negative index is rejected before maxIndex and the dictionary are
						// built from it.
						if (valueDefinitions.Index < 0)
						{
							errorLine = string.Format(CultureInfo.CurrentCulture, Resources.InvalidFormatDefinitionInvalidIndex, ValueTranslation.GetLocalizedString(maxIndexPair.Key));
							return false;
						}

						maxIndex = Math.Max(maxIndex, valueDefinitions.Index);

						// A false result from Put is treated as two active values sharing one
						// column index. That would make the separated line ambiguous, so the
						// feature is rejected.
						if (dict.Put(valueDefinitions.Index, maxIndexPair.Value) == false)
						{
							errorLine = Resources.InvalidFormatDefinitionIndexUsedTwice;
							return false;
						}
					}
				}

				var sb = new System.Text.StringBuilder();
				bool addSeperator = false;
				// Indices that no value uses still get a separator, so they become empty fields.
				// For example, values at indices 0 and 2 with ';' give "a;;c".
				for (int index = 0; index <= maxIndex; index++)
				{
					if (addSeperator)
					{
						sb.Append(Separator);
					}
					else
					{
						addSeperator = true;
					}

					string value;
					if (dict.TryGetValue(index, out value))
					{
						sb.Append(value);
					}
				}

				line = sb.ToString();
			}
			return true;
		}

		#region Private Helpers
		private static class ValueTranslation
		{
			private static Dictionary<Value, string> InitDictionary()
			{
				var valueTranslationDictionary = new Dictionary<Value, string>
                {
                    {Value.Easting, Resources.ValueEasting},
                    {Value.Northing, Resources.ValueNorthing},
                    {Value.Height, Resources.ValueHeight},
                    {Value.FieldCode, Resources.ValueFieldCode},
                    {Value.Identifier, Resources.ValueIdentifier},
                    {Value.PositionIsReliable, Resources.ValuePositionIsReliable},
                    {Value.PositionReliability, Resources.ValuePositionReliability},
                    {Value.PositionAccuracy, Resources.ValuePositionAccuracy},
					{Value.HeightIsReliable, Resources.ValueHeightIsReliable},
					{Value.HeightReliability, Resources.ValueHeightReliability},
					{Value.HeightAccuracy, Resources.ValueHeightAccuracy}
				};

				return valueTranslationDictionary;
			}
			private static readonly Dictionary<Value, string> _translateDictionary = InitDictionary();

			public static string GetLocalizedString(Value value)
			{
				// This guards against casts of integers outside the enum, which would otherwise
				// surface as a missing dictionary key.
				if (!Enum.IsDefined(typeof(Value), value))
				{
					throw new InvalidEnumArgumentException("value", (int) value, typeof (Value));
				}
				return _translateDictionary[value];
			}

		}

		private object GetDefinitionValueFromFeature(Feature geomFeature, Feature attributeFeature, Value value, string fieldCode)
		{
			object objVal = null;
			// Height comes from the point geometry only when the feature class has more than two
			// dimensions. With exactly two it comes from the Z attribute.
			if (value == Value.Easting ||
				value == Value.Northing ||
				(value == Value.Height && geomFeature.FeatureClass.Dimensions > 2))
			{
				// get value from geometry
				if (geomFeature.Geometry == null)
				{
					throw new ConvertException(Resources.ErrorLogNoGeometry);
				}

				// Only point geometries can be exported. Any other geometry stops this feature
				// with a ConvertException.
				var point = geomFeature.Geometry as Autodesk.Map.IM.Graphic.Point;
				if (point == null)
				{
					throw new ConvertException(Resources.ErrorLogNoPointGeometry);
				}

				switch (value)
				{
					case Value.Easting:
						objVal = point.X;
						break;
					case Value.Northing:
						objVal = point.Y;
						break;
					case Value.Height:
						objVal = point.Z;
						break;
				}
				return objVal;
			}
			else if (value.Equals(Value.Height) && geomFeature.FeatureClass.Dimensions == 2)
			{
                if (geomFeature.Attributes.Contains(ATTR_Z))
				{
					objVal = geomFeature.Attributes[ATTR_Z].ValueNullableDouble;
				}
				else
				{
					throw new ConvertException(
						string.Format(CultureInfo.CurrentCulture, Resources.ErrorLogNoHeight, ATTR_Z));
				}
			}
			else if (value.Equals(Value.FieldCode))
			{
				// A missing field code is an error for this feature, not an empty column.
				if (string.IsNullOrEmpty(fieldCode))
				{
					throw new ConvertException(Resources.ErrorLogNoFieldCode);
				}

				objVal = fieldCode;
			}
			else
			{
				string attrName;
				if (valueAttributeName.TryGetValue(value, out attrName) && attrName != null)
				{
					// An attribute on the geometry feature wins over one with the same name on the
					// attribute feature.
					if (geomFeature.Attributes.Contains(attrName))
					{
						// Check Attribute boolean value
						objVal = value.Equals(Value.PositionIsReliable) || value.Equals(Value.HeightIsReliable)
									? (object)geomFeature.Attributes[attrName].ValueNullableBool
										: geomFeature.Attributes[attrName].Value;
					}
					else if (attributeFeature != null && attributeFeature.Attributes.Contains(attrName))
					{
						// Check Attribute boolean value
						objVal = value.Equals(Value.PositionIsReliable) || value.Equals(Value.HeightIsReliable)
									? (object)attributeFeature.Attributes[attrName].ValueNullableBool
										: attributeFeature.Attributes[attrName].Value;
					}
					else
					{
						throw new ConvertException(
							string.Format(CultureInfo.InvariantCulture, Resources.ErrorLogAttributeMissing, attrName, ValueTranslation.GetLocalizedString(value)));
					}
				}
			}

			return objVal;
		}

		private static string GetStringForValue(object input)
		{
			string value;

			Type type = input == null ? null : input.GetType();

			// A null or DBNull attribute value is written as an empty field, not as an error.
			if (type == null || type.Equals(typeof(DBNull)))
			{
				value = string.Empty;
			}
			else if (type.Equals(typeof(double)))
			{
				// "G15" with the invariant culture always writes '.' as the decimal separator.
				// This matches the invariant-culture parsing in ConvertStringToValue.
				value = ((double)input).ToString("G15", CultureInfo.InvariantCulture);
			}
			else if (type.Equals(typeof(string)))
			{
				value = ((string)input).Trim();
			}
			else if (type.Equals(typeof(long)))
			{
				value = ((long)input).ToString(CultureInfo.InvariantCulture);
			}
			else if (type.Equals(typeof(Decimal)))
			{
				value = ((decimal)input).ToString(CultureInfo.InvariantCulture);
			}
			else if (type.Equals(typeof(bool)))
			{
                // Booleans are written as "1" and "0". XmlConvert.ToBoolean reads these back when
                // parsing.
                value = (bool)input ? "1" : "0";
			}
            else if (type.Equals(typeof(int)))
            {
                value = ((int)input).ToString(CultureInfo.InvariantCulture);
            }
            // unsupported data types:
            // Byte[], DateTime, Guid
			else
			{
				// This throws NotSupportedException rather than ConvertException, so it is not
				// caught by the per-feature handling in GetLine.
				throw new NotSupportedException(string.Format("It is not supported to convert the type'{0}' to a string.", type.ToString()));
			}

			return value;
		}

		private static string GetFeatureUserString(Feature geomFeature, Feature attributeFeature)
		{
			// The attribute feature is preferred for the user-facing name in error messages when
			// one is given.
			Feature feature = attributeFeature ?? geomFeature;

			return feature.GetStringForUser();
		}

		/// <summary>
		/// Strings can contain positiondependend separators,
		/// we try to shorten, e.g. X: "505375.00000000001" eliminated to "505375.000000000"
		/// if it is still not shortable we add a warning
		/// Problem: we do not know how long a number can be we have to assume they are 3 times longer (+1 for separator)
		/// this might results in strings which are too long. We have to hope that this isn't the case or can be appropriately handled.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="valueType"></param>
		/// <param name="definition"></param>
		/// <returns></returns>
		private static bool TryToShortenString(ref string value, Value valueType, ValueDefinition definition)
		{
			// An empty value cannot be shortened, so the caller reports the length error.
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}

			// minus 1 since end is included
			var capacity = definition.End - definition.Start;
			if (value.Length <= capacity)
			{
				return true;
			}

			switch (valueType)
			{
				case Value.Easting:
				case Value.Northing:
				case Value.Height:
				case Value.PositionReliability:
				case Value.PositionAccuracy:
				case Value.HeightReliability:
				case Value.HeightAccuracy:
					// numbers are shortend
					var decimalSeperatorPos = value.LastIndexOf(System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);
					// A number without a decimal separator has no fraction to drop, so it cannot
					// be shortened.
					if (decimalSeperatorPos < 0)
					{
						return false;
					}

					// Example: "505375.00000000001" has its point at position 6, so there are 11
					// decimal digits. digitsBeforPoint is 7, which counts the point itself.
					var nrOfDecimalDigits = value.Length - decimalSeperatorPos - 1;
					var digitsBeforPoint = value.Length - nrOfDecimalDigits;
					// At least four characters beyond the integer part and the point must fit,
					// otherwise shortening is refused.
					if (digitsBeforPoint + 4 > capacity)
					{
						return false;
					}

					// This cuts off trailing decimal digits and does not round.
					value = value.Substring(0, capacity);
					return true;
				// Identifiers, field codes and reliability flags are never shortened.
				default:
					return false;
			}
		}

		#endregion

		#region Value enum
		/// <summary>
		/// The enum order is the order Enum.GetValues returns in the constructor. That order is
		/// also the order in which GetLine walks the definitions.
		/// </summary>
		private enum Value
		{
			Easting = 0,
			Northing = 1,
			Height = 2,
			FieldCode = 3,
			Identifier = 4,
			PositionIsReliable = 5,
			PositionReliability = 6,
			PositionAccuracy = 7,
			HeightIsReliable = 8,
			HeightReliability = 9,
			HeightAccuracy = 10
		}
		#endregion
	}

	#endregion


	#region Exceptions

	/// <summary>
	/// Represents errors that occur when parsing line at reading
	/// </summary>
	[Serializable]
	public class FormatDefinitionException : IndustryModelException
	{
		/// <summary>
		/// Initializes a new instance of the FormatDefinitionException class
		/// </summary>
		/// <param name="message">the error message</param>
		public FormatDefinitionException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the FormatDefinitionException class
		/// </summary>
		/// <param name="message">the error message</param>
		/// <param name="innerException">the inner exception</param>
		public FormatDefinitionException(string message, System.Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the FormatDefinitionException class
		/// </summary>
		/// <param name="info">the SerializationInfo</param>
		/// <param name="context">the StreamingContext</param>
		protected FormatDefinitionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	#endregion

	#region ValueDefinition class

	/// <summary>
	/// Defines a single value in the input
	/// </summary>
	[Serializable]
	public class ValueDefinition
	{
		#region Private fields
		private bool active;
		private int end;
		private int index;
		private int start;
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets a value indicating whether the Value is active.
		/// </summary>
		public bool Active
		{
			get
			{
				return active;
			}
			set
			{
				active = value;
			}
		}

		/// <summary>
		/// Gets or sets the start index of the Value (if using position mode).
		/// </summary>
		public int Start
		{
			get
			{
				return start;
			}
			set
			{
				start = value;
			}
		}

		/// <summary>
		/// Gets or sets the end index of the Value (if using position mode).
		/// </summary>
		public int End
		{
			get
			{
				return end;
			}
			set
			{
				end = value;
			}
		}

		/// <summary>
		/// Gets or sets the index of the Value (if using separator mode).
		/// </summary>
		public int Index
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}
		#endregion
	}
	#endregion

}

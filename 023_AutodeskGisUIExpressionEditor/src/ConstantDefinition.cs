using System;

namespace Autodesk.Gis.UI.ExpressionEditor{
	/// <summary>
	/// A definition of a constant.
	/// </summary>
	class ConstantDefinition : IConstantDefinitionInfo{
		/// <summary>
		/// Only the evaluated type is stored; ConstantType is read and written through a conversion
		/// of it.
		/// </summary>
		EvaluatedType evaluatedType;
		string name;
		VisibleType visibleType;
		bool isSpecial;

		/// <summary>
		/// Initializes a new instance of the ConstantDefinition with name and
		/// evaluated type specified.
		/// </summary>
		/// <param name="name">The name of constant which is to be defined.</param>
		/// <param name="evaluatedType">The evaluated type of constant which is to be defined.</param>
		public ConstantDefinition(string name, EvaluatedType evaluatedType){
			// This constructor and the next set NeedsSpecialHandling to false.
			visibleType = VisibleType.None;
			this.name = name;
			this.evaluatedType = evaluatedType;
			this.isSpecial = false;
		}

		/// <summary>
		/// Initializes a new instance of the ConstantDefinition with name, 
		/// evaluated type and visible type specified.
		/// </summary>
		/// <param name="name">The name of constant which is to be defined.</param>
		/// <param name="evaluatedType">The evaluated type of constant which is to be defined.</param>
		/// <param name="visibleType">The visible type of constant which is to be defined.</param>
		public ConstantDefinition(string name, EvaluatedType evaluatedType, VisibleType visibleType){
			this.visibleType = visibleType;
			this.name = name;
			this.evaluatedType = evaluatedType;
			this.isSpecial = false;
		}

		/// <summary>
		/// Initializes a new instance of the ConstantDefinition with name, 
		/// evaluated type, visible type and whether needing special handling
		/// specified.
		/// </summary>
		/// <param name="name">The name of constant which is to be defined.</param>
		/// <param name="evaluatedType">The evaluated type of constant which is to be defined.</param>
		/// <param name="visibleType">The visible type of constant which is to be defined.</param>
		/// <param name="isSpecial">A value indicating whether the constant needs special handling.</param>
		public ConstantDefinition(string name, EvaluatedType evaluatedType, VisibleType visibleType, bool isSpecial){
			this.visibleType = visibleType;
			this.name = name;
			this.evaluatedType = evaluatedType;
			this.isSpecial = isSpecial;
		}

		/// <summary>
		/// Converts the specified EvaluatedType to the corresponding ConstantType.
		/// </summary>
		/// <param name="evaluatedType">The specified EvaluatedType.</param>
		/// <returns>The corresponding ConstantType.</returns>
		public static ConstantType EvaluatedToConstantType(EvaluatedType evaluatedType){
			// Only Boolean, DateTime, Numeric, String and Variant have a ConstantType match; every
			// other EvaluatedType becomes ConstantType.None.
			ConstantType constantType = ConstantType.None;
			switch (evaluatedType){
				case EvaluatedType.Boolean :
					constantType = ConstantType.Boolean;
					break;
				case EvaluatedType.DateTime :
					constantType = ConstantType.DateTime;
					break;
				case EvaluatedType.Numeric :
					constantType = ConstantType.Numeric;
					break;
				case EvaluatedType.String :
					constantType = ConstantType.String;
					break;
				case EvaluatedType.Variant :
					constantType = ConstantType.Variant;
					break;
				default :
					constantType = ConstantType.None;
					break;
			}
			return constantType;
		}

		/// <summary>
		/// Converts the specified ConstantType to the corresponding EvaluatedType.
		/// </summary>
		/// <param name="constantType">The specified ConstantType.</param>
		/// <returns>The corresponding EvaluatedType.</returns>
		public static EvaluatedType ConstantToEvaluatedType(ConstantType constantType){
			// The conversion back covers the same five types; any other ConstantType gives
			// EvaluatedType.None.
			EvaluatedType evaluatedType = EvaluatedType.None;
			switch (constantType){
				case ConstantType.Boolean :
					evaluatedType = EvaluatedType.Boolean;
					break;
				case ConstantType.DateTime :
					evaluatedType = EvaluatedType.DateTime;
					break;
				case ConstantType.Numeric :
					evaluatedType = EvaluatedType.Numeric;
					break;
				case ConstantType.String :
					evaluatedType = EvaluatedType.String;
					break;
				case ConstantType.Variant :
					evaluatedType = EvaluatedType.Variant;
					break;
				default :
					evaluatedType = EvaluatedType.None;
					break;
			}
			return evaluatedType;
		}

		/// <summary>
		/// Gets or sets the name property for the constant which is defined.
		/// </summary>
		public string Name{
			get{
				return name;
			}
			set{
				name = value;
			}
		}

		/// <summary>
		/// Gets or sets the constant type for the constant which is defined.
		/// </summary>
		public ConstantType ConstantType{
			get{
				// Because it goes through the conversion, an evaluated type such as Geometry reads
				// back as ConstantType.None.
				return EvaluatedToConstantType(evaluatedType);
			}
			set{
				// Setting a ConstantType without a match writes EvaluatedType.None, and the old
				// evaluated type is lost.
				evaluatedType = ConstantToEvaluatedType(value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the constant needs special
		/// handling.
		/// </summary>
		public bool NeedsSpecialHandling{
			get{
				return isSpecial;
			}
			set{
				isSpecial = value;
			}
		}

		/// <summary>
		/// Gets or sets the visible type for the constant which is defined.
		/// </summary>
		public VisibleType VisibleType{
			get{
				return visibleType;
			}
			set{
				visibleType = value;
			}
		}

		/// <summary>
		/// Gets or sets the evaluated type for the constant which is defined.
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
		/// Returns the name of the constant.
		/// </summary>
		/// <returns>The name of the constant.</returns>
		public override string ToString() {
			return name;
		}
	}
}

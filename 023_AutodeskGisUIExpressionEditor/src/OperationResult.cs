namespace Autodesk.Gis.UI.ExpressionEditor{
	/// <summary>
	/// OperationResult holds the return type and argument types for a certain operator.
	/// </summary>
	class OperationResult{
		/// <summary>
		/// argumentsType is stored but has no public property.
		/// </summary>
		private EvaluatedType resultType, argumentsType;
		
		/// <summary>
		/// Initializes a new instance of OperationResult with the specified argument types.
		/// </summary>
		/// <param name="argumentsType">The specified return type and argument 
		/// types for the OperationResult.</param>
		public OperationResult(EvaluatedType argumentsType){
			// The one-argument form treats the operator as giving the same type it takes.
			resultType = argumentsType;
			this.argumentsType = argumentsType;
		}

		/// <summary>
		/// Initializes a new instance of OperationResult with the specified argument 
		/// and result types.
		/// </summary>
		/// <param name="argumentsType">The specified argument types for the OperationResult.</param>
		/// <param name="resultType">The specified result type for the OperationResult.</param>
		public OperationResult(EvaluatedType argumentsType, EvaluatedType resultType){
			// For operators whose result type differs from the argument type.
			this.resultType = resultType;
			this.argumentsType = argumentsType;
		}

		/// <summary>
		/// Gets or sets the return type for the OperationResult.
		/// </summary>
		public EvaluatedType ResultType{
			get{
				return resultType;
			}
			set{
				resultType = value;
			}
		}
	}
}

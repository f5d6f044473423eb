using System;
using System.Collections;

namespace Autodesk.Gis.UI.ExpressionEditor{
	/// <summary>
	/// NetworkItem, which corresponds to the certain property to use.
	/// </summary>
	class NetworkItem{
		/// <summary>
		/// Set only while this item lies on the path CheckForCycle is walking, and cleared again
		/// when the walk backs out without finding a cycle.
		/// </summary>
		private bool passed;
		private PropertyDefinitionHolder property;
		/// <summary>
		/// -1 marks an order not yet computed; UpdateEvaluateOrder fills it once and returns the
		/// stored value on every later call.
		/// </summary>
		private int evaluateOrder = -1;

		/// <summary>
		/// Holds the NetworkItem objects this item links to; callers add to it through Connections.
		/// </summary>
		private ArrayList connections = new ArrayList();

		/// <summary>
		/// Initializes a new instance of the NetworkItem with the property
		/// specified.
		/// </summary>
		/// <param name="property">The specified property.</param>
		public NetworkItem(PropertyDefinitionHolder property){
			this.property = property;
		}

		/// <summary>
		/// Gets or sets the leaf in NetworkItem represented by property in Fdo.
		/// </summary>
		public PropertyDefinitionHolder Property{
			get{
				return property;
			}
			set{
				property = value;
			}
		}

		/// <summary>
		/// Gets the list of linked NetworkItem.
		/// </summary>
		public ArrayList Connections{
			get{
				return connections;
			}
		}

		/// <summary>
		/// Gets or sets the evaluated order of NetworkItem.
		/// </summary>
		public int EvaluateOrder{
			get{
				return evaluateOrder;
			}
			set{
				evaluateOrder = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the NetworkItem is on the
		/// path currently being checked for a cyclic link.
		/// </summary>		
		public bool Passed{
			get{
				return passed;
			}
			set{
				passed = value;
			}
		}

		/// <summary>
		/// Updates the evaluated order for the NetworkItem, and returns the evaluated order.
		/// </summary>
		/// <returns>The evaluated order for the NetworkItem.</returns>
		public int UpdateEvaluateOrder(){
			// The order is computed only once, so after connections change it must be reset to -1
			// before it is computed again.
			if (evaluateOrder != -1){
				return evaluateOrder;
			}
			
			// An item without links gets 0, and an item with links gets 1 plus the sum of their
			// orders; A linked to B and C, both without links, gets 1 + 0 + 0 = 1, and D linked to
			// A gets 1 + 1 = 2. A cycle makes this recurse without end, so HasCycle is meant to
			// run first.
			evaluateOrder = (connections.Count == 0) ? 0 : 1;
			foreach (NetworkItem network in connections){
				evaluateOrder += network.UpdateEvaluateOrder();
			}
			return evaluateOrder;
		}

		/// <summary>
		/// Checks whether there is a cyclic link in the NetworkItem.
		/// </summary>
		/// <returns>Returns true, if there is a cyclic link in the NetworkItem,
		/// otherwise returns false.</returns>
		public bool CheckForCycle(){
			// Reaching an item already on the current path means the path has looped back to it.
			if (passed){
				return true;
			}
			passed = true;
			foreach (object network in connections){
				if (((NetworkItem)network).CheckForCycle()){
					return true;
				}
			}
			// The flag is cleared only when no cycle is found; after a true result, items on the
			// cyclic path keep Passed set.
			passed = false;
			return false;
		}
	}

	/// <summary>
	/// CycleDetector used to do cyclic checking and updating evaluated order for PropertyDefinitionHolders.
	/// </summary>
	class CycleDetector{
		/// <summary>
		/// Keyed by callers; only the values, the NetworkItem objects, are read here.
		/// </summary>
		private Hashtable network;

		/// <summary>
		/// Initializes a new instance of the CycleDetector.
		/// </summary>
		public CycleDetector(){
			network = new Hashtable();
		}

		/// <summary>
		/// Gets the collection of NetworkItem.
		/// </summary>
		public Hashtable Network{
			get{
				return network;
			}
		}
		
		/// <summary>
		/// Updates evaluated order for NetworkItem's contained in
		/// the CycleDetector.
		/// </summary>
		public void UpdateEvaluateOrder(){
			// Order is computed for every item, including those no other item links to.
			foreach (object network in this.network.Values){
				((NetworkItem)network).UpdateEvaluateOrder();
			}
		}

		/// <summary>
		/// Checks whether there is a cyclic link in the CycleDetector.
		/// </summary>
		/// <returns>Returns true, if there is a cyclic link in the CycleDetector,
		/// otherwise returns false.</returns>
		public bool HasCycle(){
			// Each item is used in turn as a starting point, so a cycle is found even when no
			// single item reaches every other item.
			foreach (object network in this.network.Values){
				if (((NetworkItem)network).CheckForCycle()){
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// FunctionResult holds the return type and argument types for a certain Fdo function.
	/// </summary>
	class FunctionResult{
		private EvaluatedType resultType;
		private ArrayList argumentsTypes = new ArrayList();
		private string idCapability;
		private string detailArguments;
		private ArrayList argumentConstraints;
		private bool hasConstraints;

		/// <summary>
		/// Initializes a new instance of the FunctionResult with the
		/// idCapability and type specified.
		/// </summary>
		/// <param name="idCapability">The specified idCapability.</param>
		/// <param name="type">The specified type.</param>
		public FunctionResult(string idCapability, EvaluatedType type){
			this.idCapability = idCapability;
			resultType = type;
			detailArguments = "";
		}

		/// <summary>
		/// Initializes a new instance of the FunctionResult with the idCapability,
		/// argument types and the result type that the Fdo function returns specified.
		/// </summary>
		/// <param name="idCapability">The specified idCapability.</param>
		/// <param name="argumentsTypes">The array of argument types specified.</param>
		/// <param name="resultType">The result type that the Fdo function returns specified.</param>
		public FunctionResult(string idCapability, Array argumentsTypes, EvaluatedType resultType){
			this.idCapability = idCapability;
			this.resultType = resultType;
			detailArguments = "";
			// Null or empty argument arrays leave the list empty, which stands for a function
			// without arguments.
			if (argumentsTypes != null && argumentsTypes.Length > 0){
				this.argumentsTypes.AddRange(argumentsTypes);
			}
		}

		/// <summary>
		/// Gets or sets the result type that the function returns.
		/// </summary>
		public EvaluatedType ResultType{
			get{
				return resultType;
			}
			set{
				resultType = value;
			}
		}

		/// <summary>
		/// Gets the list of argument types for the FunctionResult.
		/// </summary>
		public ArrayList ArgumentsTypes{
			get{
				return argumentsTypes;
			}
		}

		/// <summary>
		/// Gets or sets the idCapability property for the FunctionResult.
		/// </summary>
		public string IdCapability{
			get{
				return idCapability;
			}
			set{
				idCapability = value;
			}
		}

		/// <summary>
		/// Gets or sets the detailArguments property for the FunctionResult.
		/// </summary>
		public string DetailArguments{
			get{
				return detailArguments;
			}
			set{
				detailArguments = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the FunctionResult has constraints.
		/// </summary>
		public bool HasConstraints{
			get{
				return hasConstraints;
			}
		}

		/// <summary>
		/// Sets the value for certain argument constraint as a Hashtable keeping the constant values.
		/// </summary>
		/// <param name="values">The specified value to associate.</param>
		public void SetArgumentsConstraints(Array values){
			// Constraints are taken only when there is one value per argument type; a count that
			// does not match, or an empty array, is ignored without any error.
			if (argumentsTypes == null || values == null || values.Length != argumentsTypes.Count || values.Length == 0){
				return;
			}
			if (argumentConstraints == null){
				argumentConstraints = new ArrayList();
			}
			// A second valid call appends rather than replaces, so the list can then hold more
			// entries than there are arguments.
			argumentConstraints.AddRange(values);
			hasConstraints = true;
		}

		/// <summary>
		/// Validates if the value for certain argument is valid, looking for it in the Hashtable constraints.
		/// </summary>
		/// <param name="idx">The index of the argument constraint to validate.</param>
		/// <param name="value">The value to validate.</param>
		/// <returns>Returns true, if the value is valid, otherwise returns false.</returns>
		public bool ValidateArgument(int idx, object value){
			// Without constraints, or for a null value, every argument counts as valid.
			if (hasConstraints && value != null){
				Hashtable htable = argumentConstraints[idx] as Hashtable;
				// An entry that is not a Hashtable puts no limit on its argument; in a Hashtable
				// entry, a value missing as a key, or mapped to null, is rejected.
				if (htable != null && htable[value] == null){
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// LinkItemInfo holds information for Link Item Type.
	/// </summary>
	class LinkItemInfo{
		private ExpressionItemType previousType;
		private ExpressionItemType currentType;

		/// <summary>
		/// Initializes a new instance of the LinkItemInfo.
		/// </summary>
		public LinkItemInfo(){
			previousType = ExpressionItemType.None;
			currentType = ExpressionItemType.None;
		}

		/// <summary>
		/// Gets or sets the current ExpressionItemType.	
		/// </summary>
		public ExpressionItemType CurrentType{
			get{
				return currentType;
			}
			set{
				currentType = value;
			}
		}

		/// <summary>
		/// Gets or sets the previous ExpressionItemType.		
		/// </summary>
		public ExpressionItemType PreviousType{
			get{
				return previousType;
			}
			set{
				previousType = value;
			}
		}
	}

	/// <summary>
	/// Exception defined specially for semantic verification used for LiveCheckingManager.
	/// </summary>
	class DetailedException : Exception{
		private ExceptionType type;
		private int position;

		/// <summary>
		/// Initializes a new instance of the DetailedException.
		/// </summary>
		public DetailedException() :
			base(){
			type = ExceptionType.None;
		}

		/// <summary>
		/// Initializes a new instance of the DetailedException with the specified
		/// ExceptionType.
		/// </summary>
		/// <param name="message">The error message.</param>
		/// <param name="type">The specified ExceptionType.</param>
		/// <param name="position">The error position.</param>
		public DetailedException(string message, ExceptionType type, int position)
			: base(message){
			this.type = type;
			this.position = position;
		}

		/// <summary>
		/// Gets the position where an exception occurs.
		/// </summary>
		public int Position{
			get{
				return position;
			}
		}

		/// <summary>
		/// Gets the Exception type.
		/// </summary>
		public ExceptionType Type{
			get{
				return type;
			}
		}
	}
}

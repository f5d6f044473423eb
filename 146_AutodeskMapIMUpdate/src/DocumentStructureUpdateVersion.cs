using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Update
{
	/// <summary>
	/// Class to represent a DS-Update-Step which will be executed by invoking an event
	/// </summary>
	public class DocumentStructureUpdateVersion : DocumentStructureUpdateVersionBase
	{
		private readonly VersionNumber _version;
		private readonly string _commentary;
		private readonly StructureUpdateVersionMethod _theUpdateDelegate;
		private readonly StructureUpdateVersionCheckCondition _theUpdateConditionDelegate;

		/// <summary>
		/// Constructor for updates without a delegate for the 'UpdateCondition'-Property
		///	<example>
		///		<code>
		///
		///   		//Variant 1
		///   		Version1 = new DocumentStructureUpdateVersion("1.0.0", "DataModel created",
		///   			docStruct =&gt;
		///   				{
		///   					docStruct.AddDataModelCodeInformation(new VersionNumber("0.0.0"), docStruct.DataModelCode);
		///   					docStruct.SetDataModelCodeVersion(new VersionNumber("1.0.0"));
		///   				}
		///   			);
		///   		//Variant 2
		///   		Version1 = new DocumentStructureUpdateVersion("1.0.0", "DataModel created", new StructureUpdateVersionMethod(Version1_UpdateStructure));
		///   
		///   		private void Version1_UpdateStructure(DocumentStructure documentStructure)
		///   		{
		///   			documentStructure.AddDataModelCodeInformation(new VersionNumber("0.0.0"), this.DataModelCode);
		///   			documentStructure.SetDataModelCodeVersion(new VersionNumber("1.0.0"));
		///   		}
		///   
		///	</code>
		/// </example>
		/// </summary>
		/// <param name="version">The version number of this step e.g. "1.0.20"</param>
		/// <param name="commentary">The Name or Commentary of the version step e.g. "Added Report Structure Update Classes"</param>
		/// <param name="theUpdate">The Method which will be called if this StepVersion will be processed</param>
		public DocumentStructureUpdateVersion(string version, string commentary, StructureUpdateVersionMethod theUpdate)
			: this(new VersionNumber(version), commentary, theUpdate, null)
		{
		}

		/// <summary>
		/// Constructor for updates without a delegate for the 'UpdateCondition'-Property
		///	<example>
		///		<code>
		///
		///   		//Variant 1
		///   		Version1 = new DocumentStructureUpdateVersion("1.0.0", "DataModel created",
		///   			docStruct =&gt;
		///   				{
		///   					docStruct.AddDataModelCodeInformation(new VersionNumber("0.0.0"), docStruct.DataModelCode);
		///   					docStruct.SetDataModelCodeVersion(new VersionNumber("1.0.0"));
		///   				}
		///   			);
		///   		//Variant 2
		///   		Version1 = new DocumentStructureUpdateVersion("1.0.0", "DataModel created", new StructureUpdateVersionMethod(Version1_UpdateStructure));
		///   
		///   		private void Version1_UpdateStructure(DocumentStructure documentStructure)
		///   		{
		///   			documentStructure.AddDataModelCodeInformation(new VersionNumber("0.0.0"), this.DataModelCode);
		///   			documentStructure.SetDataModelCodeVersion(new VersionNumber("1.0.0"));
		///   		}
		///   
		///	</code>
		/// </example>
		/// </summary>
		/// <param name="version">The version number of this step e.g. "1.0.20"</param>
		/// <param name="commentary">The Name or Commentary of the version step e.g. "Added Report Structure Update Classes"</param>
		/// <param name="theUpdate">The Method which will be called if this StepVersion will be processed</param>
		public DocumentStructureUpdateVersion(VersionNumber version, string commentary, StructureUpdateVersionMethod theUpdate)
			: this(version, commentary, theUpdate, null)
		{
		}

		/// <summary>
		/// Constructor for updates with deleagte
		/// <example>
		/// <code>
		///  
		///  	//Variant 1
		///  	Version1 = new DocumentStructureUpdateVersion("1.0.0", "DataModel created",
		///  		docStruct =&gt;
		///  			{
		///  				docStruct.AddDataModelCodeInformation(new VersionNumber("0.0.0"), docStruct.DataModelCode);
		///  				docStruct.SetDataModelCodeVersion(new VersionNumber("1.0.0"));
		///  			},
		///  			docStruct =&gt;
		///  			{
		///  				var version = docStruct.GetDataModelCodeVersion(this.DataModelCode);
		///  				return Version.CompareTo("1.1.1") &lt; 0;
		///  			}
		///  		);
		///  
		///  	//Variant 2
		///  Version1 = new DocumentStructureUpdateVersion("1.0.0", "DataModel created",
		///  	new StructureUpdateVersionMethod(Version1_UpdateStructure),
		///  	new StructureUpdateVersionCheckCondition(Version1_UpdateCondition)); 
		///  
		///  private void Version1_UpdateStructure(DocumentStructure documentStructure)
		///  {
		///  	documentStructure.AddDataModelCodeInformation(new VersionNumber("0.0.0"), this.DataModelCode);
		///  	documentStructure.SetDataModelCodeVersion(new VersionNumber("1.0.0"));
		///  }
		///  
		///  private bool Version1_UpdateCondition(DocumentStructure documentStructure)
		///  {
		///  	return Version.CompareTo("1.1.1") &lt; 0;
		///  }
		/// </code>
		/// </example>
		/// </summary>
		/// <param name="version">The version number of this step e.g. "1.0.20"</param>
		/// <param name="commentary">The Name or Commentary of the version step e.g. "Added Report Structure Update Classes"</param>
		/// <param name="theUpdate">
		///		<list type="bullet">
		///			<item>The Method which will be called if this StepVersion will be processed</item>
		///			<item>This method takes the following parameter <example>DocumentStructure documentStructure</example></item>
		///		</list>
		///		</param>
		/// <param name="theCondition">
		///		<list type="bullet">
		///			<item>The Method which will be called to check whether this update step needs to be processed to update the structure to the match the corresponding version number.</item>
		///			<item> If the version-checking method returns <see langword="false"/> then the structure will be new enough so that this update step won't need to be/will not do anything.</item>
		///			<item>Keep in mind that the return statement may cover this method!</item> 
		///			<item>This method takes the following parameter<example>DocumentStructure documentStructure</example></item>
		///		</list>
		///		</param>
		public DocumentStructureUpdateVersion(string version, string commentary, StructureUpdateVersionMethod theUpdate, StructureUpdateVersionCheckCondition theCondition)
			: this(new VersionNumber(version), commentary, theUpdate, theCondition)
		{
		}

		/// <summary>
		/// Constructor for updates with deleagte
		/// <example>
		/// <code>
		/// Version1 = new DocumentStructureUpdateVersion("1.0.0", "DataModel created",
		/// 	docStruct =&gt;
		/// 		{
		/// 			docStruct.AddDataModelCodeInformation(new VersionNumber("0.0.0"), docStruct.DataModelCode);
		/// 			docStruct.SetDataModelCodeVersion(new VersionNumber("1.0.0"));
		/// 		},
		/// 		docStruct =&gt;
		/// 		{
		/// 			var version = docStruct.GetDataModelCodeVersion(this.DataModelCode);
		/// 			return Version.CompareTo("1.1.1") &lt; 0;
		/// 		}
		/// 	);
		/// 
		///		//Variant 2
		///   Version1 = new DocumentStructureUpdateVersion("1.0.0", "DataModel created", 
		///   		new StructureUpdateVersionMethod(Version1_UpdateStructure),
		///   		new StructureUpdateVersionCheckCondition(Version1_UpdateCondition)); 
		///   
		///   private void Version1_UpdateStructure(DocumentStructure documentStructure)
		///   {
		///   	documentStructure.AddDataModelCodeInformation(new VersionNumber("0.0.0"), this.DataModelCode);
		///   	documentStructure.SetDataModelCodeVersion(new VersionNumber("1.0.0"));
		///   }
		///   
		///   private bool Version1_UpdateCondition(DocumentStructure documentStructure)
		///   {
		///   	return Version.CompareTo("1.1.1") &lt; 0;
		///   }
		/// </code>
		/// </example>
		/// </summary>
		/// <param name="version">The version number of this step e.g. "1.0.20"</param>
		/// <param name="commentary">The Name or Commentary of the version step e.g. "Added Report Structure Update Classes"</param>
		/// <param name="theUpdate">
		///		<list type="bullet">
		///			<item>The Method which will be called if this StepVersion will be processed</item>
		///			<item>This method takes the following parameter <example>DocumentStructure documentStructure</example></item>
		///		</list>
		///		</param>
		/// <param name="theCondition">
		///		<list type="bullet">
		///			<item>The Method which will be called to check whether this update step needs to be processed to update the structure to the match the corresponding version number.</item>
		///			<item> If the version-checking method returns <see langword="false"/> then the structure will be new enough so that this update step won't need to be/will not do anything.</item>
		///			<item>Keep in mind that the return statement may cover this method!</item> 
		///			<item>This method takes the following parameter<example>DocumentStructure documentStructure</example></item>
		///		</list>
		///		</param>
		public DocumentStructureUpdateVersion(VersionNumber version, string commentary, StructureUpdateVersionMethod theUpdate, StructureUpdateVersionCheckCondition theCondition)
		{
			// Only version and theUpdate are required. A null commentary is kept, and a null
			// condition means the step always applies.
			if (version == null)
			{
				throw new ArgumentNullException("version", "Version cant be null.");
			}
			if (theUpdate == null)
			{
				throw new ArgumentNullException("theUpdate", "The update delegate cant be null.");
			}
			_version = version;
			_commentary = commentary;
			_theUpdateDelegate = theUpdate;
			_theUpdateConditionDelegate = theCondition;
		}

		/// <summary>
		/// The Delegate whose assigned method is used to check whether the target Structure needs to be updated to match this update step's version.<br/>
		/// The Delegate represents a method that takes the following parameter: DocumentStructure documentStructure
		/// </summary>
		public delegate bool StructureUpdateVersionCheckCondition(DocumentStructure documentStructure);

		/// <summary>
		/// The Delegate whose assigned method is used to handle the actual update to the target Structure this update step applies to.<br/>
		/// The Delegate represents a method that takes the following parameter: DocumentStructure documentStructure
		/// </summary>
		public delegate void StructureUpdateVersionMethod(DocumentStructure documentStructure);

		/// <summary>
		/// Returns a Version-Object representing the version of this update step
		/// </summary>
		public override VersionNumber Version
		{
			get
			{
				return _version;
			}
		}

		/// <summary>
		/// Returns the Name or Description of this update step
		/// </summary>
		public override string Commentary
		{
			get
			{
				return _commentary;
			}
		}

		/// <summary>
		/// Returns the result of the update condition delegate, or true if no such delegate was given.
		/// </summary>
		public override bool UpdateCondition
		{
			get
			{
				// If the Update Condition Delegate is null, this step will be applied no matter what.
				if (_theUpdateConditionDelegate == null)
				{
					return true;
				}
				// The step passes itself as the DocumentStructure argument. The condition sees
				// this step's own structure view, not the plugin's.
				return _theUpdateConditionDelegate.Invoke(this);
			}
		}

		/// <summary>
		/// If the UpdateCondition is true, this method represents the delegate to which the DataModel calculates the structure-information
		/// </summary>
		public override void UpdateStructure()
		{
			// Only reached through the base UpdateStructure(status), which the plugin calls only
			// when UpdateCondition is true.
			_theUpdateDelegate.Invoke(this);
		}
	}//class DocumentStructureUpdateVersion
} //namespace Autodesk.Map.IM.Update

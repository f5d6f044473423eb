namespace Connectivity.Branding.Vault
{
	/// <summary>
	/// Contains product information strings used throughout the Vault SDK
	/// </summary>
	static class NotLocalized
	{
		/// <summary>
		/// Setting this to true makes YearVersionWithPostfix read "2026 Beta"; the const strings
		/// built from YearVersion never get the postfix.
		/// </summary>
		private static readonly bool s_isBeta = false;

		/// <summary>
		/// Year version for Vault product releases
		/// </summary>
		public static readonly string YearVersionWithPostfix = s_isBeta ? YearVersion + " " + Beta : YearVersion;

		/// <summary>
		/// This must stay a const, because the other consts join it at compile time and a readonly
		/// field would not compile there.
		/// </summary>
		public const string YearVersion = "2026";

		/// <summary>
		/// Licensing Year Version for Vault product releases
		/// </summary>
		public const string LicenseYearVersion = "2026";

		/// <summary>
		/// Vault Know Flex Key Letter for certain Licensing methods
		/// </summary>
		public const string ADLMProdKeyLetter = "R";

		/// <summary>
		/// Copyright year
		/// </summary>
		public const string CopyrightYear = "2025";

		/// <summary>
		/// Vault internal release number (excludes leading zeros in minor revision numbers, e.g.,
		/// shown as 28.0.1 instead of 28.0.01)
		/// </summary>
		public const string InternalReleaseNumber = "31.0";

		/// <summary>
		/// Url to release path for opening help links
		/// </summary>
		public const string HelpUrlRelease = "2026";

		/// <summary>
		/// Release Api Version Number
		/// </summary>
		public const string ApiVersionNumber = "19.0";

		/// <summary>
		/// Taxonomy label shown in the about box
		/// </summary>
		public const string AboutBoxTaxonomyLabel = "2026.0.1 Update";

		//product names, section titles, organization
		//NOTE: these must not be marked internal to ensure inherited for code-generated string class overshadow
		public const string Autodesk = "Autodesk";
		public const string AutodeskInc = "Autodesk, Inc.";
		public const string Copyright = "Copyright ©";
		public const string CopyrightAutodesk = Copyright + " " + AutodeskInc;

		//remaining are not MFT-related string resources

		//prefixes, in cases where should not be localized
		//do NOT localize these -- meant for UI and variables used in C# code
		public const string ProductName_VaultBasic = "Vault Basic";
		/// <summary>
		/// These names are built from literals, not from the Autodesk constant, so renaming
		/// Autodesk does not change these four.
		/// </summary>
		public const string ProductName_VaultWorkgroup = "Vault Workgroup";
		public const string ProductName_VaultCollaboration = "Vault Collaboration";
		public const string ProductName_VaultProfessional = "Vault Professional";
		public const string CopyrightAutodesk_Year = "Copyright © Autodesk, Inc. " + CopyrightYear;
		public const string Copyright_Year_Autodesk = "Copyright ©  " + CopyrightYear + " Autodesk, Inc.";
		public const string ProductName_Autodesk_VaultBasic = Autodesk + " Vault Basic";
		public const string ProductName_Autodesk_VaultWorkgroup = Autodesk + " Vault Workgroup";
		public const string ProductName_Autodesk_VaultCollaboration = Autodesk + " Vault Collaboration";
		public const string ProductName_Autodesk_VaultProfessional = Autodesk + " Vault Professional";

		/// <summary>
		/// This gives, for example, "Vault Basic 2026", with no company prefix and never a Beta
		/// postfix.
		/// </summary>
		public const string ProductName_VaultBasic_YearVersion = ProductName_VaultBasic + " " + YearVersion;
		public const string ProductName_VaultWorkgroup_YearVersion = ProductName_VaultWorkgroup + " " + YearVersion;
		public const string ProductName_VaultCollaboration_YearVersion = ProductName_VaultCollaboration + " " + YearVersion;
		public const string ProductName_VaultProfessional_YearVersion = ProductName_VaultProfessional + " " + YearVersion;

		/// <summary>
		/// This gives, for example, "Autodesk Vault Basic 31.0", using the internal release number,
		/// not the year.
		/// </summary>
		public const string ProductName_Autodesk_VaultBasic_InternalReleaseNumber = ProductName_Autodesk_VaultBasic + " " + InternalReleaseNumber;
		public const string ProductName_Autodesk_VaultWorkgroup_InternalReleaseNumber = ProductName_Autodesk_VaultWorkgroup + " " + InternalReleaseNumber;
		public const string ProductName_Autodesk_VaultCollaboration_InternalReleaseNumber = ProductName_Autodesk_VaultCollaboration + " " + InternalReleaseNumber;
		public const string ProductName_Autodesk_VaultProfessional_InternalReleaseNumber = ProductName_Autodesk_VaultProfessional + " " + InternalReleaseNumber;

		/// <summary>
		/// This matches ProductName_Autodesk_VaultBasic plus " 2026" but repeats the literal
		/// instead of reusing that constant.
		/// </summary>
		public const string ProductName_Autodesk_VaultBasic_YearVersion = Autodesk + " Vault Basic " + YearVersion;
		public const string ProductName_Autodesk_VaultWorkgroup_YearVersion = Autodesk + " Vault Workgroup " + YearVersion;
		public const string ProductName_Autodesk_VaultCollaboration_YearVersion = Autodesk + " Vault Collaboration " + YearVersion;
		public const string ProductName_Autodesk_VaultProfessional_YearVersion = Autodesk + " Vault Professional " + YearVersion;

		//postfix
		public const string Beta = "Beta";
	}
}

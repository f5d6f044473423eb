namespace Connectivity.Branding.Vault
{
	/// <summary>
	/// the parts of our assemblies that are *not* localised. this list grows over time to include
	/// all constants from all our assemblies
	/// 
	/// the string constants may refer other string constants from _our_ DLLs, but *not* to constants
	/// from the BCL or other DLLs
	/// 
	/// </summary>
	internal static class NotLocalized
	{
		/// <summary>
		/// YearVersion feeds every *_YearVersion product name, including Product.SystemName passed
		/// to ExplorerUtil.
		/// </summary>
		public const string YearVersion = "2026";

		public const string LicenseYearVersion = "2026";
		public const string ADLMProdKeyLetter = "R";

		public const string CopyrightYear = "2025";
		/// <summary>
		/// InternalReleaseNumber forms the last part of the registry key names. For example,
		/// "Autodesk Vault Basic" + " " + "31.0" gives "Autodesk Vault Basic 31.0", so a change
		/// here changes which install is found.
		/// </summary>
		public const string InternalReleaseNumber = "31.0";

		public const string HelpUrlRelease = "2026";
		/// <summary>Version format 19.0+. </summary>
		public const string ApiVersionNumber = "19.0";
		/// <summary>Label to be shown for the Vault client in the about box.
		/// </summary>
		public const string AboutBoxTaxonomyLabel = "2026.0.1 Update";


		public const string Autodesk                    = "Autodesk";
		public const string AutodeskInc                 = "Autodesk, Inc.";
		public const string Copyright                   = "Copyright ©";
		/// <summary>
		/// Const concatenations are folded at compile time, so callers compiled against these
		/// values keep the old text until they are rebuilt.
		/// </summary>
		public const string CopyrightAutodesk           = "Copyright © " + AutodeskInc;


		public const string ProductName_VaultBasic                      = "Vault Basic";
		public const string ProductName_VaultWorkgroup                  = "Vault Workgroup";
		public const string ProductName_VaultCollaboration              = "Vault Collaboration";
		public const string ProductName_VaultProfessional               = "Vault Professional";


		public const string CopyrightAutodesk_Year                      = CopyrightAutodesk + " " + CopyrightYear;
		public const string Copyright_Year_Autodesk = Copyright + "  " + CopyrightYear + " " + AutodeskInc;

		public const string ProductName_Autodesk_VaultBasic             = Autodesk + " " + ProductName_VaultBasic;
		public const string ProductName_Autodesk_VaultWorkgroup         = Autodesk + " " + ProductName_VaultWorkgroup;
		public const string ProductName_Autodesk_VaultCollaboration     = Autodesk + " " + ProductName_VaultCollaboration;
		public const string ProductName_Autodesk_VaultProfessional      = Autodesk + " " + ProductName_VaultProfessional;

		// The official standalone product names including the year of the build.
		// Not intended to be used dynamically like: ProductName_VaultBasic + " " + YearVersion

		public const string ProductName_VaultBasic_YearVersion              = ProductName_VaultBasic + " " + YearVersion;
		public const string ProductName_VaultWorkgroup_YearVersion          = ProductName_VaultWorkgroup + " " + YearVersion;
		public const string ProductName_VaultCollaboration_YearVersion      = ProductName_VaultCollaboration + " " + YearVersion;
		public const string ProductName_VaultProfessional_YearVersion       = ProductName_VaultProfessional + " " + YearVersion;


		public const string ProductName_Autodesk_VaultBasic_InternalReleaseNumber       = ProductName_Autodesk_VaultBasic + " " + InternalReleaseNumber;
		public const string ProductName_Autodesk_VaultWorkgroup_InternalReleaseNumber   = ProductName_Autodesk_VaultWorkgroup + " " + InternalReleaseNumber;
		public const string ProductName_Autodesk_VaultCollaboration_InternalReleaseNumber = ProductName_Autodesk_VaultCollaboration + " " + InternalReleaseNumber;
		public const string ProductName_Autodesk_VaultProfessional_InternalReleaseNumber   = ProductName_Autodesk_VaultProfessional + " " + InternalReleaseNumber;

		public const string ProductName_Autodesk_VaultBasic_YearVersion         = ProductName_Autodesk_VaultBasic + " " + YearVersion;
		public const string ProductName_Autodesk_VaultWorkgroup_YearVersion     = ProductName_Autodesk_VaultWorkgroup + " " + YearVersion;
		public const string ProductName_Autodesk_VaultCollaboration_YearVersion = ProductName_Autodesk_VaultCollaboration + " " + YearVersion;
		public const string ProductName_Autodesk_VaultProfessional_YearVersion  = ProductName_Autodesk_VaultProfessional + " " + YearVersion;

		public const string Beta = "Beta";

		/// <summary>
		/// Because s_isBeta is static readonly rather than const, YearVersionWithPostfix is
		/// computed at run time and cannot itself be const. With false, it equals YearVersion.
		/// </summary>
		private static readonly bool s_isBeta = false;


		public static readonly string  YearVersionWithPostfix = s_isBeta ? (YearVersion + " " + Beta) : YearVersion;


	}
}

namespace Connectivity.Branding.Vault
{
	internal static class NotLocalized
	{
		public const string AutodeskInc = "Autodesk, Inc.";
		public const string Copyright = "Copyright ©";
		public const string CopyrightAutodesk = "Copyright © Autodesk, Inc.";
		public const string ProductName_VaultBasic = "Vault Basic";
		public const string ProductName_VaultWorkgroup = "Vault Workgroup";
		public const string ProductName_VaultCollaboration = "Vault Collaboration";
		public const string ProductName_VaultProfessional = "Vault Professional";
		

		public const string YearVersion = "2026";
		public const string LicenseYearVersion = "2026";
		/// <summary>
		/// Read only by the next field. With it false, the postfixed year equals YearVersion's
		/// text; with it true, a space and the word Beta are appended.
		/// </summary>
		static readonly bool s_isBeta = false;
		/// <summary>
		/// This is static readonly rather than const because it depends on a non-const field.
		/// Consts are copied into callers when they compile, but this value is read at run time.
		/// </summary>
		public static readonly string YearVersionWithPostfix = s_isBeta ? "2026 Beta" : "2026";
		public const string ADLMProdKeyLetter = "R";
		public const string CopyrightYear = "2025";
		public const string InternalReleaseNumber = "31.0";
		public const string HelpUrlRelease = "2026";
		public const string ApiVersionNumber = "19.0";
		public const string AboutBoxTaxonomyLabel = "2026.0.1 Update";
		public const string Autodesk = "Autodesk";
		public const string CopyrightAutodesk_Year = "Copyright © Autodesk, Inc. 2025";
		public const string Copyright_Year_Autodesk = "Copyright ©  2025 Autodesk, Inc.";
		public const string ProductName_Autodesk_VaultBasic = "Autodesk Vault Basic";
		public const string ProductName_Autodesk_VaultWorkgroup = "Autodesk Vault Workgroup";
		public const string ProductName_Autodesk_VaultCollaboration = "Autodesk Vault Collaboration";
		public const string ProductName_Autodesk_VaultProfessional = "Autodesk Vault Professional";
		/// <summary>
		/// Each combined title repeats the literal edition, year or release text instead of
		/// referencing YearVersion or InternalReleaseNumber. A version change must update these
		/// lines too.
		/// </summary>
		public const string ProductName_VaultBasic_YearVersion = "Vault Basic 2026";
		public const string ProductName_VaultWorkgroup_YearVersion = "Vault Workgroup 2026";
		public const string ProductName_VaultCollaboration_YearVersion = "Vault Collaboration 2026";
		public const string ProductName_VaultProfessional_YearVersion = "Vault Professional 2026";
		public const string ProductName_Autodesk_VaultBasic_InternalReleaseNumber = "Autodesk Vault Basic 31.0";
		public const string ProductName_Autodesk_VaultWorkgroup_InternalReleaseNumber = "Autodesk Vault Workgroup 31.0";
		public const string ProductName_Autodesk_VaultCollaboration_InternalReleaseNumber = "Autodesk Vault Collaboration 31.0";
		public const string ProductName_Autodesk_VaultProfessional_InternalReleaseNumber = "Autodesk Vault Professional 31.0";
		public const string ProductName_Autodesk_VaultBasic_YearVersion = "Autodesk Vault Basic 2026";
		public const string ProductName_Autodesk_VaultWorkgroup_YearVersion = "Autodesk Vault Workgroup 2026";
		public const string ProductName_Autodesk_VaultCollaboration_YearVersion = "Autodesk Vault Collaboration 2026";
		public const string ProductName_Autodesk_VaultProfessional_YearVersion = "Autodesk Vault Professional 2026";

		
		
		/// <summary>
		/// YearVersionWithPostfix uses its own literal rather than this constant.
		/// </summary>
		public const string Beta = "Beta";
		
	}
}

/*
 * Marks a class with a required data model code, stored as a DMCodeNumber built from a string, an
 * existing number or three integers, and read back through DataModelCodeNumber.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ImportExport.Exceptions;

namespace Autodesk.Map.IM.ImportExport {
	/// <summary>
	/// DMCodeNumber attribute. This Attribute can be used to signal
	/// missing module prerequistes.
	/// </summary>
	/// <cref="MissingPrerequisitesException"/>
	/// <cref="PrerequisiteAttribute"/>
	/// <cref="AdditionalPrerequisiteAttribute"/>
	[AttributeUsage(AttributeTargets.Class)]
	public class RequiredModuleCodeAttribute : PrerequisiteAttribute {
		private DMCodeNumber dmCode;

		/// <summary>
		/// Null and empty strings are rejected with argument exceptions before any DMCodeNumber is
		/// built.
		/// </summary>
		public RequiredModuleCodeAttribute(string code) {
			if (code == null) {
				throw new ArgumentNullException("code");
			}
			if (code.Length == 0) {
				throw new ArgumentException("Parameter must not be an empty string", "code");
			}

			this.dmCode = new DMCodeNumber(code);
		}

		public RequiredModuleCodeAttribute(DMCodeNumber codeNumber) {
			this.dmCode = codeNumber;
		}

		/// <summary>
		/// Passes the three parts to DMCodeNumber in company, code, subcode order.
		/// </summary>
		public RequiredModuleCodeAttribute(int company, int code, int subCode) {
			this.dmCode = new DMCodeNumber(company, code, subCode);
		}
		
		public DMCodeNumber DataModelCodeNumber {
			get { return this.dmCode; }
		}
	}
}

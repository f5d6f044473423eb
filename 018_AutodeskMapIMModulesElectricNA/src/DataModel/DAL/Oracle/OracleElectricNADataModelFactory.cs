namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL.Oracle
{
	/// <summary>
	/// The factory of the ElectricNA module data access layer (DAL) based on the Database Provider Framework (DPF).
	/// </summary>
	public class OracleElectricNADataModelFactory : ElectricNADataModelFactory
	{
		/// <inheritdoc/>
		protected override string DatabaseType
		{
			// Oracle documents get Oracle-specific implementations of every version step offered
			// by the base factory.
			get { return "Oracle"; }
		}

		/// <inheritdoc/>
		public override IVersion20025 GetVersion20025()
		{
			return new OracleVersion20025();
		}

		/// <inheritdoc/>
		public override IVersion30004 GetVersion30004()
		{
			return new OracleVersion30004();
		}

		/// <inheritdoc/>
		public override IVersion30010 GetVersion30010()
		{
			return new OracleVersion30010();
		}

		/// <inheritdoc/>
		public override IVersion40002 GetVersion40002()
		{
			return new OracleVersion40002();
		}
	}
}

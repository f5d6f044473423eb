namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL
{
	using Autodesk.Map.IM.Data.Provider;
	using Autodesk.Map.IM.Modules.Common.DataModel;
	using Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL.Common;
	using JetBrains.Annotations;

	/// <summary>
	/// The factory of the ElectricNA module data access layer (DAL) based on the Database Provider Framework (DPF).
	/// </summary>
	public class ElectricNADataModelFactory : ModulesDataModelFactory
	{
		/// <summary>
		/// Module name used both as ModuleName and as the key for looking up this factory.
		/// </summary>
		internal const string ElecticNAModulName = "ElectricNA";

		[NotNull]
		protected sealed override string ModuleName
		{
			get
			{
				return ElecticNAModulName;
			}
		}

		/// <inheritdoc/>
		protected override string DatabaseType
		{
			get { return ModulesDataModelFactory.CommonDatabase; }
		}

		/// <summary>
		/// Gets the Version_2_0_25 class.
		/// </summary>
		/// <returns>The Version_2_0_25 class.</returns>
		public virtual IVersion20025 GetVersion20025()
		{
			// Each getter returns a new instance, so callers never share state between upgrade
			// steps.
			return new CommonVersion20025();
		}

		/// <summary>
		/// Gets the 30004 version class
		/// </summary>
		public virtual IVersion30004 GetVersion30004()
		{
			return new CommonVersion30004();
		}

		/// <summary>
		/// Gets the 30010 version class
		/// </summary>
		public virtual IVersion30010 GetVersion30010()
		{
			return new CommonVersion30010();
		}

		/// <summary>
		/// Gets the 40002 version class
		/// </summary>
		public virtual IVersion40002 GetVersion40002()
		{
			return new CommonVersion40002();
		}
	}
}

/*
 * Model for a new domain's name and caption, plus two rule attributes that reject values already
 * used on the connection. Both rules take the DynamicValidationBaseNotifyWrapper around the
 * DomainValidator from TargetInstance when the delegate is created. The delegate then reads the
 * wrapped object's current values and connection every time it runs. Either delegate throws
 * InvalidOperationException when that connection is not a TBConnection.
 */
using System;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using ResourceManager = System.Resources.ResourceManager;

namespace Autodesk.Map.IM.Administrator
{
	[Obfuscation(Exclude = true)]
	internal class DomainValidator : IExposeConnection
	{
		public DomainValidator(TBConnection connection)
		{
			this.connection = connection;
		}

		private readonly TBConnection connection;

		[UnderlyingLayerValidationRule(typeof(Domain), "Name")]
		[DomainNameExistenceValidation]
		public string Name { get; set; }

		[UnderlyingLayerValidationRule(typeof(Domain), "Caption")]
		[DomainCaptionExistenceValidation]
		public string Caption { get; set; }

		public Connection Connection { get { return connection; } }
	}

	internal class DomainNameExistenceValidationAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
	{
		public WeakReference TargetInstance { get; set; }

		public DomainNameExistenceValidationAttribute()
		{
			// Caching is turned off because the delegate is tied to the one wrapper found in
			// TargetInstance.
			CanValidationRulesBeCached = false;
		}

		protected override Action<Object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
		{
			var domainValidatorWrapper = (DynamicValidationBaseNotifyWrapper<DomainValidator>)TargetInstance.Target;
			return
				delegate(Object sender, CustomValidationEventArgs e)
					{
						var tbconnection = domainValidatorWrapper.WrappedObject.Connection as TBConnection;
						if (tbconnection == null)
							throw new InvalidOperationException("domainValidatorWrapper.WrappedObject.Connection has to be a Autodesk.Map.IM.Data.TBConnection");
						// A null name is looked up as an empty string. A match in Domains marks
						// the value invalid with the shared already-exists message.
						string name = domainValidatorWrapper.WrappedObject.Name ?? "";
						if (tbconnection.Domains.Contains(name))
						{
							e.IsValid = false;
							e.ErrorMessage = Properties.Resources.DomainAlreadyExist;
						}
						else
							e.IsValid = true;
					};
		}
	}

	internal class DomainCaptionExistenceValidationAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
	{
		public WeakReference TargetInstance { get; set; }

		public DomainCaptionExistenceValidationAttribute()
		{
			CanValidationRulesBeCached = false;
		}

		protected override Action<Object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
		{
			var domainValidatorWrapper = (DynamicValidationBaseNotifyWrapper<DomainValidator>)TargetInstance.Target;
			return
				delegate(Object sender, CustomValidationEventArgs e)
					{
						var tbconnection = domainValidatorWrapper.WrappedObject.Connection as TBConnection;
						if (tbconnection == null)
							throw new InvalidOperationException("domainValidator.Connection has to be a Autodesk.Map.IM.Data.TBConnection");
						foreach (Domain domain in tbconnection.Domains)
						{
							// A clash is either an equal caption, or an empty caption together
							// with a name equal to some domain's caption. For example, with an
							// existing caption Colors, an empty Caption and Name Colors fails. A
							// null caption never takes the second branch, which tests only for the
							// empty string.
							if ((domainValidatorWrapper.WrappedObject.Caption == domain.Caption) ||
								((domainValidatorWrapper.WrappedObject.Caption == "") && (domainValidatorWrapper.WrappedObject.Name == domain.Caption)))
							{
								e.IsValid = false;
								e.ErrorMessage = Properties.Resources.DomainAlreadyExist;
								return;
							}
						}
						// Reached only when no domain matched.
						e.IsValid = true;
					};
		}
	}
}

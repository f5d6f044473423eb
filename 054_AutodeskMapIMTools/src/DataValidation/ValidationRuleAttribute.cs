using System;
using System.Resources;


namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Basic class for all validation rule attributes.
	/// </summary>
	[Serializable]
	public abstract class ValidationRuleAttribute : Attribute, IValidationRuleAttribute
	{
		private string errorMessageKey;
		private string errorMessage;

		/// <summary>
		/// Gets or sets the error message key.
		/// </summary>
		/// <value>The error message key.</value>
		public string ErrorMessageKey
		{
			get { return errorMessageKey; }
			set { errorMessageKey = value; }
		}

		/// <summary>
		/// Gets or sets the error message.
		/// </summary>
		/// <value>The error message.</value>
		public string ErrorMessage
		{
			get { return errorMessage; }
			set { errorMessage = value; }
		}

		/// <summary>
		/// Indicates if validation rules can be cached.
		/// </summary>
		public bool CanValidationRulesBeCached
		{
			// Defaults to true. Only derived attributes can turn caching off, through the
			// protected setter.
			get { return canValidationRulesBeCached; }
			protected set { canValidationRulesBeCached = value; }
		}

		// Indicates  if validation rules can be cached.
		private bool canValidationRulesBeCached = true;

		/// <summary>
		/// Gets the localized error message.
		/// </summary>
		/// <param name="resourceManager">The resource manager.</param>
		protected string GetLocalizedErrorMessage(ResourceManager resourceManager)
		{
			string res = null;
			// Localization is tried only when there is both a key and a resource manager.
			// Otherwise the plain ErrorMessage is used.
			if (!String.IsNullOrEmpty(ErrorMessageKey) && resourceManager != null)
			{
				res = resourceManager.GetString(ErrorMessageKey);

				// A missing or empty resource value is logged at Info level, and ErrorMessage is
				// used as the fallback below.
				if (String.IsNullOrEmpty(res))
				{
					var log = log4net.LogManager.GetLogger(typeof(ValidationRuleAttribute));
					var msg = String.Format(Properties.ResourcesValidation.LogMsgNoResourceValueAvailable, ErrorMessageKey,
					                        resourceManager.BaseName);
					log.Info(msg);
				}
			}

			// The result may still be null or empty when ErrorMessage is unset.
			if (String.IsNullOrEmpty(res))
			{
				res = ErrorMessage;
			}
			return res;
		}
	}
}

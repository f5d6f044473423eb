using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Tools.Properties;

namespace Autodesk.Map.IM.Tools.Validation
{
	/// <summary>
	/// Checks names and paths against the validators registered for their targets (table names,
	/// feature classes, documents, files ...). A value is valid when no validator whose targets
	/// meet the asked target rejects it.
	/// </summary>
	public sealed class ValidationFactory
	{
		private static readonly ValidationFactory instance = new ValidationFactory();
		private readonly List<IBaseValidate> validators = new List<IBaseValidate>();

		public static ValidationFactory Instance
		{
			get { return instance; }
		}

		public void Register(IBaseValidate validator)
		{
			if (validator == null) throw new ArgumentNullException("validator");
			lock (validators)
			{
				if (!validators.Contains(validator))
					validators.Add(validator);
			}
		}

		public void Unregister(IBaseValidate validator)
		{
			lock (validators)
				validators.Remove(validator);
		}

		public bool Validate(object value, ValidationTarget validationTarget, out ValidationExceptions validationExceptions)
		{
			return Validate(value, validationTarget, false, out validationExceptions);
		}

		/// <param name="throwException">Throw a <see cref="ValidationException"/> when the value is not valid.</param>
		public bool Validate(object value, ValidationTarget validationTarget, bool throwException, out ValidationExceptions validationExceptions)
		{
			validationExceptions = new ValidationExceptions();
			IBaseValidate[] current;
			lock (validators)
				current = validators.Where(v => (v.ValidationTargets & validationTarget) != 0).ToArray();
			foreach (IBaseValidate validator in current)
				validator.Validate(value, validationTarget, validationExceptions);
			bool valid = validationExceptions.Count == 0;
			if (!valid && throwException)
				throw new ValidationException(Resources.ExceptionMessageTheSpecifiedValueIsNotValidCheckTheValidationExceptions + Environment.NewLine + validationExceptions.GetExceptionsMessage(), value, validationTarget);
			return valid;
		}
	}
}

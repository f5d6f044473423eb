/*
 * Provides the base for single-use validators: a subclass implements DoValidation and records
 * messages through AddError. ValidateEntity runs the check once, after which ValidationErrors may
 * be read. VerifyStatus enforces this order, so a second run, or reading results before a run,
 * throws InvalidOperationException.
 */
using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Data.Validation
{
    internal abstract class BaseValidator : IValidator
    {
        private ICollection<string> validationErrors = new List<string>();
        /// <summary>
        /// Defaults to true; the base only stores it, and subclasses decide whether to honour it.
        /// </summary>
        private bool abortOnFirstError = true;
        private bool validationPerformed = false;
        private IPlotEntity toValidate;
        
        // the actual validation method
        protected abstract void DoValidation();

        internal BaseValidator(IPlotEntity toValidate)
        {
            this.toValidate = toValidate;
        }

        protected void VerifyStatus(bool notValidatedYetRequired)
        {
            // With true the call passes only before validation; with false it passes only after
            // it.
            if ((notValidatedYetRequired && this.validationPerformed) || (!notValidatedYetRequired && !this.validationPerformed))
            {
                // this means either
                // - the caller has violated the "call .ValidateEntity() only once" rule
                // - the caller asks for results before calling .ValidateEntity()
                throw new System.InvalidOperationException();
            }
        }

        protected void AddError(string error)
        {
            this.validationErrors.Add(error);
        }

        /// <summary>
        /// Messages are appended in order; duplicates are kept.
        /// </summary>
        protected void AddError(ICollection<string> errors)
        {
            foreach (string error in errors)
            {
                this.AddError(error);
            }
        }

        protected IPlotEntity ToValidate
        {
            get
            {
                return this.toValidate;
            }
        }

        #region IValidator Member

        public void ValidateEntity()
        {
            this.VerifyStatus(true);
            this.DoValidation();
            // The flag is set only after DoValidation returns, so if it throws, ValidateEntity may
            // be called again.
            this.validationPerformed = true;
        }

        public bool AbortOnFirstError
        {
            get
            {
                return this.abortOnFirstError;
            }
            set
            {
                this.abortOnFirstError = value;
            }
        }

        public ICollection<string> ValidationErrors
        {
            get
            {
                this.VerifyStatus(false);
                // Returns the internal list itself rather than a copy.
                return this.validationErrors;
            }
        }

        #endregion
    }
}

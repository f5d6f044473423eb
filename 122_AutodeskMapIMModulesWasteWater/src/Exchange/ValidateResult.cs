using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
    /// <summary>
    /// Model inside the Validate step in the wizard. 
    /// Contains the list of the errors and if it contains warning(s) or error(s).
    /// </summary>
    public class ValidateResult
    {        
        // Attributes
        /// <summary>
        /// Used to store the errors.
        /// </summary>
        private readonly List<ValidateError> errorList = new List<ValidateError>();
        
        // Properties
        /// <summary>
        /// Exposes the list of errors.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<ValidateError> Errors
        {
            get
            {
                // A read-only view over the live list, so later adds and clears show through it.
                return this.errorList.AsReadOnly();
            }
        }
        /// <summary>
        /// If the list of errors contains warning(s).
        /// </summary>
        public bool ContainsWarnings { get; private set; }
        /// <summary>
        /// If the list of errors contains error(s).
        /// </summary>
        public bool ContainsErrors { get; private set; }

        // Publics and overrides
        /// <summary>
        /// Add a new error in the list.
        /// </summary>
        public void AddError([CanBeNull] ValidateError error, int row, int column)
        {
            if (error == null)
            {
                return;
            }

            // The position is written onto the caller's object itself, so it replaces any Row or
            // Column it already had.
            error.Row = row;

            error.Column = column;

            // Goes through AddErrors so the warning and error flags are set the same way for
            // single and batch adds.
            this.AddErrors(new[] { error });
        }

        /// <summary>
        /// Add several errors to the list.
        /// </summary>
        public void AddErrors([NotNull] IEnumerable<ValidateError> errorsToAdd)
        {
            if (errorsToAdd == null)
            {
                throw new ArgumentNullException(nameof(errorsToAdd));
            }

            foreach (var error in errorsToAdd)
            {
                // The two flags are independent, so a list that holds both kinds sets both to
                // true.
                if (error.OnlyWarning)
                {
                    this.ContainsWarnings = true;
                }
                else
                {
                    this.ContainsErrors = true;
                }

                // Each error is appended in the same pass that sets its flag, so the flags always
                // match the list. A null element in errorsToAdd throws when OnlyWarning is read,
                // and errors added before it stay in the list.
                this.errorList.Add(error);
            }
        }

        /// <summary>
        /// Clear the list of errors.
        /// </summary>
        public void ClearErrors()
        {
            this.errorList.Clear();

            // Both flags are reset with the list, because AddErrors only ever sets them to true.
            this.ContainsWarnings = false;

            this.ContainsErrors = false;
        }
    }
}

/*
 * Combines any number of registered validation functions into one answer for a value.
 * GetController adds a function and returns a disposable whose Disposed event removes it again, so
 * a caller can scope its rule with a using block. CheckState asks the functions in registration
 * order and returns the first answer that differs from DefaultResult. Every access to the list
 * happens under one lock.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Tools
{
    public class ConditionalValidator<TValidate, TResult>
    {
        public TResult DefaultResult { get; private set; }

        private readonly object stateValidatorsLock = new object();
        private List<StateValidator<TValidate, TResult>> stateValidators = new List<StateValidator<TValidate, TResult>>();

        public ConditionalValidator(TResult defaultResult)
        {
            DefaultResult = defaultResult;
        }

        public int ValidatorsCount
        {
            get
            {
                lock (stateValidatorsLock)
                    return stateValidators.Count;
            }
        }

        public IDisposable GetController(Func<TValidate, TResult> validator)
        {
            lock (stateValidatorsLock)
            {
                var result = new StateValidator<TValidate, TResult>(validator);
                stateValidators.Add(result);
                // Removal depends on this subscription, and the handler unsubscribes before
                // removing.
                result.Disposed += StateValidatorOnDisposed;
                return result;
            }
        }

        private void StateValidatorOnDisposed(object sender, EventArgs eventArgs)
        {
            lock (stateValidatorsLock)
            {
                var stateValidator = (StateValidator<TValidate, TResult>) sender;
                stateValidator.Disposed -= StateValidatorOnDisposed;
                stateValidators.Remove(stateValidator);
            }
        }


        public TResult CheckState(TValidate conditionItem)
        {
            lock (stateValidatorsLock)
            {
                if (stateValidators.Count == 0)
                    return DefaultResult;

                foreach (var stateValidator in stateValidators)
                {
                    var result = stateValidator.validate(conditionItem);
                    // This uses object.Equals: with DefaultResult true and validators answering
                    // true and then false, the result is false and any later validators are not
                    // called.
                    if (!Equals(DefaultResult, result))
                        return result;
                }
                return DefaultResult;
            }
        }
    }
}

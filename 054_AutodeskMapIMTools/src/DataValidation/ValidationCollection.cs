/*
 * Aggregates validation over its items: the collection is valid only when every item is, and its
 * messages are all items' messages joined in collection order, recomputed on each read.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Autodesk.Map.IM.Tools.DataValidation.BusinessClassBase;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Collection of valid items of type IValid.
	/// </summary>
	[Serializable]
	public class ValidationCollection<T> : Collection<T>, IValidatable
		where T : IValidatable
	{
		private bool isValid = true;

		public ValidationCollection()
		{
		}

		#region IValid Members

        /// <inheritdoc />
        public virtual bool IsValid
		{
			get
			{
				// Reset on every read so an empty collection counts as valid and an earlier
				// failure doesn't stick.
				isValid = true;
				// No early exit, so every item's IsValid getter still runs after a failure.
				foreach (T o in this)
				{
					if (o.IsValid == false)
					{
						isValid = false;
					}
				}
				return isValid;
			}
		}

        /// <inheritdoc />
        public IList<string> ErrorMessages
        {
            get
            {
                List<string> allErrors = new List<string>();
                foreach (T o in this)
                {
                    // Duplicate messages from different items are kept.
                    allErrors.AddRange(o.ErrorMessages);
                }
                return allErrors; 
            }
        }

        #endregion
    }
}

using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
	/// <summary>
	/// Netplan line elements keyed by an unordered pair of feature ids. Removed elements are kept
	/// until the next Save so their deletion can be written.
	/// </summary>
	public class SurveyNetplanLineElements : System.Collections.DictionaryBase
    {
        /// <summary>
        /// Elements taken out by Remove, already marked deleted, waiting for Save to write them.
        /// </summary>
        private List<SurveyNetplanLineElement> removedItems = new List<SurveyNetplanLineElement>();

        private readonly TBConnection connection;
        /// <summary>
        /// Opens a SurveyNetplanLineElements Object for editing.
        /// </summary>
        /// <param name="connection"> The communication with the database.</param>
        public SurveyNetplanLineElements(TBConnection connection)
        {
            // The field is assigned before the check, but the constructor throws on a null or
            // non-open connection, so no instance with a closed connection ever escapes.
            this.connection = connection;
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
        }

        #region [-----------------  CONSTRUCTORS  -----------------]

        /// <summary>
        /// Is it a completly removed dictionary?
        /// </summary>
        public bool Removed 
        {
            get 
            {
                // True as soon as one element is pending deletion, even if others remain in the
                // dictionary.
                return this.removedItems.Count > 0;
            }
        }


        /// <summary>
        /// Is it a modified SurveyNetplanLineElement.
        /// </summary>
        public bool Modified
        {
            get
            {
                // Stops at the first changed element; otherwise only pending deletions count as a
                // modification.
                foreach (SurveyNetplanLineElement item in this.Values)
                {
                    if ( item.Changed ) 
                    {
                        return true;
                    }
                }
                return this.Removed;
            }
        }


        /// <summary>
        /// Returns an array of all <see cref="Feature"/>s.
        /// </summary>
        public Feature[] Features
        {
            get 
            {
                // Flattens the features of every element in dictionary order; a feature shared by
                // two elements appears twice.
                System.Collections.ArrayList features = new System.Collections.ArrayList();
                foreach (SurveyNetplanLineElement item in this.Values)
                {
                    foreach (Feature feature in item.Features) 
                    {
                        features.Add(feature);    
                    }
                }
                return (Feature[])features.ToArray(typeof(Feature));
            }
        }


        /// <summary>
        /// Saves this object.
        /// </summary>
        public void Save()
        {
            // Live elements are saved before pending deletions.
            foreach (SurveyNetplanLineElement item in this.Values)
            {
                item.Save();
            }
            foreach (SurveyNetplanLineElement removedItem in this.removedItems)
            {
                removedItem.Save();
            }
            // Cleared only after every save returned; if one throws, the pending deletions stay
            // queued for a retry.
            this.removedItems.Clear();
        }

        /// <summary>
        /// Saves this object.
        /// </summary>
        /// <param name="progressForm"> It can be a <see cref="IStatusDisplay"/> to save the progress.</param>
        /// <param name="stepsToPerform"> The steps for the complete save. <see cref="int.MinValue"/> for no status display support. </param>
        internal void Save(IStatusDisplay progressForm, int stepsToPerform)
        {
            bool hasProgress = false;
            double progressFactor = 0;
            int alreadyMade = 0;
            if ((progressForm != null) && (stepsToPerform != int.MinValue))
            {
                // Spreads stepsToPerform over every element to save. Example: 10 steps over 4
                // elements gives a factor of 2.5. With nothing to save the division is by zero,
                // but neither loop runs.
                progressFactor = (double) stepsToPerform / (double) (this.Values.Count + this.removedItems.Count);
                hasProgress = true;
            }

            int actual = 0;
            foreach (SurveyNetplanLineElement element in Values)
            {
                element.Save();

                actual++;
                if (hasProgress)
                {
                    // Advances by the whole steps owed so far. With factor 2.5, elements 1 to 4
                    // reach totals 2, 5, 7, 10, giving steps of 2, 3, 2, 3.
                    double count = System.Math.Floor((double)actual * progressFactor) - alreadyMade;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            progressForm.PerformStep();
                            alreadyMade++;
                        }
                    }
                }
            }
            // Pending deletions share the same counter and factor, so the progress total reaches
            // stepsToPerform across both loops.
            foreach (SurveyNetplanLineElement removedItem in this.removedItems)
            {
                removedItem.Save();

                actual++;
                if (hasProgress)
                {
                    double count = System.Math.Floor((double)actual * progressFactor) - alreadyMade;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            progressForm.PerformStep();
                            alreadyMade++;
                        }
                    }
                }
            }
            // As in Save(), pending deletions are cleared only after all saves succeed.
            this.removedItems.Clear();
        }


        /// <summary>
        /// Gets or set an <see cref="Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyNetplanLineElement"/> for the specified key.
        /// </summary>
        public SurveyNetplanLineElement this[DoubleFidKey key]
        {
            get
            {
                // DictionaryBase returns null for a missing key rather than throwing.
                return (SurveyNetplanLineElement)this.Dictionary[key];
            }
            set
            {
                // Passes through OnValidate and OnSet, so a null or wrongly typed value is
                // rejected.
                this.Dictionary[key] = value;
            }
        }


        /// <summary>
        /// Gets the keys of the dictionary.
        /// </summary>
        public ICollection Keys
        {
            get
            {
                return this.Dictionary.Keys;
            }
        }


        /// <summary>
        /// Gets the values of the dictionary.
        /// </summary>
        public ICollection Values
        {
            get
            {
                return this.Dictionary.Values;
            }
        }


        /// <summary>
        /// Adds the specified key and value to the dictionary..
        /// </summary>
        /// <param name="key"> The key of the element to add.</param>
        /// <param name="value"> The value of the element to add.</param>
        public void Add(DoubleFidKey key, SurveyNetplanLineElement value)
        {
            // Throws if an equal key exists; a key with the two fids swapped counts as equal.
            this.Dictionary.Add(key, value);
        }


        /// <summary>
        /// Determines whether the <see cref="Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyNetplanLineElements"/> object contains a specific key.
        /// </summary>
        /// <param name="key"> The <see cref="Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyNetplanLineElement"/> key to locate in the <see cref="Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyNetplanLineElements"/> object.</param>
        /// <returns> true if the <see cref="Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyNetplanLineElements"/> contains an element with the specified key; otherwise, false.</returns>
        public bool Contains(DoubleFidKey key)
        {
            return this.Dictionary.Contains(key);
        }


        /// <summary>
        /// Removes the element with the specified key from the dictionary.
        /// </summary>
        /// <param name="key"> The key of the element to remove.</param>
        public void Remove(DoubleFidKey key)
        {
            // Missing keys yield null, so removing an unknown key is a no-op.
            SurveyNetplanLineElement element = this[key];
            if (element != null)
            {
                // Marked deleted and queued so the deletion reaches the database on the next Save.
                element.SetDeleted();
                this.removedItems.Add(element);
            }
            this.Dictionary.Remove(key);
        }


        #endregion [-----------------  CONSTRUCTORS  -----------------]


        #region [-----------------  DELEGATES  -----------------]

        /// <summary>
        /// Performs additional custom processes before inserting a new element into the <see cref="System.Collections.DictionaryBase"/> instance. 
        /// </summary>
        /// <param name="key"> The key of the element to insert. </param>
        /// <param name="value"> The value of the element to insert. </param>
        protected override void OnInsert(object key, object value)
        {
            if (key == null)
            {
                throw new System.ArgumentNullException("key");
            }
            // Exact type checks, so subclasses of the key and value types are rejected.
            if (key.GetType() != typeof(DoubleFidKey))
            {
                throw new System.ArgumentException("value must be of type Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.DoubleFidKey.", "key");
            }
            if (value == null)
            {
                throw new System.ArgumentNullException("value");
            }
            if (value.GetType() != typeof(SurveyNetplanLineElement))
            {
                throw new System.ArgumentException("value must be of type Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyNetplanLineElement.", "value");
            }
        }


        /// <summary>
        /// Performs additional custom processes before removing an element from the <see cref="System.Collections.DictionaryBase"/> instance. 
        /// </summary>
        /// <param name="key"> The key of the element to remove. </param>
        /// <param name="value"> The value of the element to remove. </param>
        protected override void OnRemove(object key, object value)
        {
            if (key == null)
            {
                throw new System.ArgumentNullException("key");
            }
            if (key.GetType() != typeof(DoubleFidKey))
            {
                throw new System.ArgumentException("value must be of type Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.DoubleFidKey.", "key");
            }
            if (value == null)
            {
                throw new System.ArgumentNullException("value");
            }
            if (value.GetType() != typeof(SurveyNetplanLineElement))
            {
                throw new System.ArgumentException("value must be of type Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyNetplanLineElement.", "value");
            }
        }


        /// <summary>
        /// Performs additional custom processes after setting a value in the <see cref="System.Collections.DictionaryBase"/> instance. 
        /// </summary>
        /// <param name="key"> The key of the element containing the value. </param>
        /// <param name="oldValue"> The old value of the element. </param>
        /// <param name="newValue"> The new value of the element. </param>
        protected override void OnSet(object key, object oldValue, object newValue)
        {
            if (key == null)
            {
                throw new System.ArgumentNullException("key");
            }
            if (key.GetType() != typeof(DoubleFidKey))
            {
                throw new System.ArgumentException("value must be of type Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.DoubleFidKey.", "key");
            }
            if (newValue == null)
            {
                throw new System.ArgumentNullException("newValue");
            }
            if (newValue.GetType() != typeof(SurveyNetplanLineElement))
            {
                throw new System.ArgumentException("newValue must be of type Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyNetplanLineElement.", "newValue");
            }
        }


        /// <summary>
        /// Performs additional custom processes when validating the element with the specified key and value. 
        /// </summary>
        /// <param name="key"> The key of the element to validate. </param>
        /// <param name="value"> The value of the element to validate. </param>
        protected override void OnValidate(object key, object value)
        {
            if (key == null)
            {
                throw new System.ArgumentNullException("key");
            }
            if (key.GetType() != typeof(DoubleFidKey))
            {
                throw new System.ArgumentException("value must be of type Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.DoubleFidKey.", "key");
            }
            if (value == null)
            {
                throw new System.ArgumentNullException("value");
            }
            if (value.GetType() != typeof(SurveyNetplanLineElement))
            {
                throw new System.ArgumentException("value must be of type Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyNetplanLineElement.", "value");
            }
        }

        #endregion [-----------------  DELEGATES  -----------------]
	}
}

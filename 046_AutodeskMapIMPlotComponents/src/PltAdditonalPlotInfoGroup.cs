using System;
using System.Collections.Generic;
using System.Diagnostics;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components
{
	/// <summary>
	/// A group of additional plot information fields
	/// </summary>
	[DebuggerDisplay("Name = {Name}, FieldCount = {FieldCount}")]
	public class PltAdditonalPlotInfoGroup : IEquatable<PltAdditonalPlotInfoGroup>
	{
        /// <summary>
        /// The Group's name
        /// </summary>
        private String groupName;

		/// <summary>
		/// List of all fields in this group
		/// </summary>
		private List<PltAdditionalPlotInfoField> fieldsOrdered = new List<PltAdditionalPlotInfoField>();

		/// <summary>
		/// Dictionary of all fields in this group
		/// </summary>
		private IDictionary<object, PltAdditionalPlotInfoField> fieldsDictionary = new Dictionary<object, PltAdditionalPlotInfoField>();

		/// <summary>
		/// Initializes a new instance of the <see cref="PltAdditonalPlotInfoGroup"/> class.
		/// </summary>
		/// <param name="groupName">Name</param>
		public PltAdditonalPlotInfoGroup(string groupName)
		{
			if (groupName == null) {
				throw new ArgumentNullException("groupName");
			}
			// Null was rejected above, so this only rejects the empty string.
			if (string.IsNullOrEmpty(groupName)) {
				throw new ArgumentException("Parameter must not be an empty string", "groupName");
			}
            
            this.groupName = groupName;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			// Hash and equality depend only on the name, so two groups with the same name are
			// interchangeable as keys.
			return groupName.GetHashCode();
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object"/> to compare with this instance.</param>
		/// <returns>
		/// 	<c>true</c> if the specified <see cref="T:System.Object"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as PltAdditonalPlotInfoGroup);
		}
		
		/// <summary>
		/// Determines whether the specified <see cref="T:PltAdditonalPlotInfoGroup"/> is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="T:PltAdditonalPlotInfoGroup"/> to compare with this instance.</param>
		/// <returns>
		/// 	<c>true</c> if the specified <see cref="T:PltAdditonalPlotInfoGroup"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(PltAdditonalPlotInfoGroup other)
		{
			return other != null && String.Equals(other.groupName, groupName);
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return groupName; }
		}

		/// <summary>
		/// Gets the number of fields.
		/// </summary>
		/// <value>The field count.</value>
		public int FieldCount
		{
			get { return fieldsOrdered.Count; }
		}

		/// <summary>
		/// Add a field to the group
		/// </summary>
		/// <param name="key">konstant key of the field</param>
		/// <param name="title">The title of the field as it appears in the UI</param>
		/// <param name="toolTip">The tooltip displayed for this field</param>
		/// <param name="initialValue">The value that will appear in this field</param>
		/// <returns>the newly create field or the existing field with that name</returns>
		public PltAdditionalPlotInfoField AddField([NotNull] object key, [NotNull] string title, [CanBeNull] string toolTip, [CanBeNull] string initialValue)
		{
			if (key == null)
				throw new ArgumentNullException("key");

			if (title == null)
				throw new ArgumentNullException("title");
			
			if (string.IsNullOrEmpty(title))
				throw new ArgumentException("Parameter must not be an empty string", "title");

			PltAdditionalPlotInfoField info;

			// If the key already exists, the existing field is returned unchanged. The new title,
			// tooltip and value are ignored.
			if (fieldsDictionary.TryGetValue(key, out info))
				return info;

			// Every field targets string. AddGroup skips any other target type.
			info = new PltAdditionalPlotInfoField(this, key, title, initialValue, toolTip, typeof(String));
			// The list and the dictionary must stay in step. The list gives the order returned by
			// GetFields, which is the order AddGroup adds fields; the dictionary serves key
			// lookups.
			fieldsOrdered.Add(info);
            fieldsDictionary.Add(key, info);
			return info;
		}

		/// <summary>
		/// Retrieve all fields as a sequence
		/// </summary>
		public IEnumerable<PltAdditionalPlotInfoField> GetFields()
		{
			// This iterates the live list lazily, so adding, moving or clearing fields during
			// enumeration makes List throw.
			foreach (PltAdditionalPlotInfoField field in fieldsOrdered)
			{
				yield return field;
			}
		}

		/// <summary>
		/// Return a specific field, when known
		/// </summary>
		/// <param name="fieldKey">The unique key associated with the group</param>
		/// <returns>null when the requested field is not known</returns>
		public PltAdditionalPlotInfoField GetField([NotNull] object fieldKey)
		{
			if (fieldKey == null)
				throw new ArgumentNullException("fieldKey");

			PltAdditionalPlotInfoField value;
			// A missing key leaves value null, which is returned.
			fieldsDictionary.TryGetValue(fieldKey, out value);
			return value;
		}

        /// <summary>
        /// Sets the order of fields to take their values into account when updating the plot
        /// </summary>
        /// <param name="fieldKey">The key of the field to modify</param>
        /// <param name="moveBeforeKey">The key of the field to move it in front of, or null to move it to the end</param>
        public void SetFieldsOrder([NotNull] object fieldKey, [CanBeNull] object moveBeforeKey)
        {
            if (null == fieldKey)
                throw new ArgumentNullException("fieldKey");

            PltAdditionalPlotInfoField fieldToMove;
            if (!fieldsDictionary.TryGetValue(fieldKey, out fieldToMove))
            {
                throw new ArgumentException(string.Format("An input field with the key '{0}' is not known.", fieldKey), "fieldKey");
            }

            int currentFieldIndex = fieldsOrdered.IndexOf(fieldToMove);
            // This can only be -1 if the list and the dictionary disagree.
            if (-1 == currentFieldIndex)
            {
                throw new ArgumentException(string.Format("An input field with the key '{0}' is not known.", fieldKey), "fieldKey");
            }
            if (null == moveBeforeKey)
            {
                // move it at the end. Unless it's already at the end
                if (fieldsOrdered.Count - 1 != currentFieldIndex)
                {
                    fieldsOrdered.RemoveAt(currentFieldIndex);
                    fieldsOrdered.Add(fieldToMove);
                }
            }
            else
            {
                // A field cannot be placed before itself, so this call changes nothing.
                if (moveBeforeKey.Equals(fieldKey))
                {
                    // can't insert a field before itself
                    return;
                }
                
                PltAdditionalPlotInfoField fieldToInsertInFrontOf;
                if (!fieldsDictionary.TryGetValue(moveBeforeKey, out fieldToInsertInFrontOf))
                {
                    throw new ArgumentException(string.Format("An input field with the key '{0}' is not known.", moveBeforeKey), "moveBeforeKey");
                }

                int insertPosition = fieldsOrdered.IndexOf(fieldToInsertInFrontOf);
                if (-1 == insertPosition)
                {
                    throw new ArgumentException(string.Format("An input field with the key '{0}' is not known.", moveBeforeKey), "moveBeforeKey");
                }

                // The field is already directly in front of the target. With order A B C, moving A
                // before B returns here because 1 - 1 == 0.
                if (insertPosition-1 == currentFieldIndex)
                {
                    // already in the correct (final) position
                    return;
                }
                fieldsOrdered.RemoveAt(currentFieldIndex);
                // Removing an earlier item shifts the target left, so its index is recomputed.
                // With A B C D, moving A before D removes A to give B C D; D is now at 2, and
                // inserting there gives B C A D.
                insertPosition = fieldsOrdered.IndexOf(fieldToInsertInFrontOf);

                fieldsOrdered.Insert(insertPosition, fieldToMove);
            }
        }

		/// <summary>
		/// Remove all fields from the plot group
		/// </summary>
		public void ClearFields()
		{
			// Clear both collections together so lookups and order stay consistent.
			fieldsDictionary.Clear();
			fieldsOrdered.Clear();
		}
	}
}

/*
 * Models one extension as a small tree: the extension owns its relates and calculated properties,
 * and each relate owns its relate properties. Items read from a schema FeatureSourceTypeExtension
 * are linked back to this extension but raise no events until SetFeatureSource passes the owning
 * feature source down the whole tree. Edits to names, members or the item lists then reach that
 * feature source's FireChangeEvent with the changed object as sender; the Get methods hand out
 * copies, so the lists change only through Insert and Remove, which keep the links and raise the
 * events.
 */
using System.Collections.Generic;
using OSGeo.MisaLor.Schema.FeatureSource;

namespace Autodesk.MisaLor.Studio.Feature
{
    /// <summary>
    /// An extension of a feature source: a feature class extended by joins to attribute classes
    /// and by calculated properties, under a name of its own.
    /// </summary>
    public class Extension
    {
        private FeatureSource featureSource = null;
        private List<Relate> attributeRelatesField = new List<Relate>();
        private List<CalculatedProperty> calculationsField = new List<CalculatedProperty>();
        private string nameField;
        private string featureClassField;

        public Extension()
        {
        }

        public Extension(FeatureSourceTypeExtension fste)
        {
            nameField = fste.Name;
            featureClassField = fste.FeatureClass;
            // The schema arrays are null when the extension has no calculations or relates; both
            // null checks leave the lists empty instead of failing.
            if (fste.CalculatedProperty != null)
            {
                foreach (CalculatedPropertyType cpt in fste.CalculatedProperty)
                {
                    CalculatedProperty calculation = new CalculatedProperty(cpt);
                    calculation.Extension = this;
                    calculationsField.Add(calculation);
                }
            }
            if (fste.AttributeRelate != null)
            {
                foreach (AttributeRelateType art in fste.AttributeRelate)
                {
                    Relate relate = new Relate(art);
                    relate.Extension = this;
                    attributeRelatesField.Add(relate);
                }
            }
        }

        public FeatureSource FeatureSource
        {
            get { return featureSource; }
        }

        /// <summary>
        /// Passing the source down lets every item already in the lists report its own edits; items
        /// inserted later receive it in InsertAttributeRelate or InsertCalculation.
        /// </summary>
        internal void SetFeatureSource(FeatureSource featureSource)
        {
            this.featureSource = featureSource;
            foreach (Relate relate in attributeRelatesField)
            {
                relate.SetFeatureSource(featureSource);
            }
            foreach (CalculatedProperty calculation in calculationsField)
            {
                calculation.SetFeatureSource(featureSource);
            }
        }

        public string Name
        {
            get { return nameField; }
            set
            {
                if (nameField != value)
                {
                    nameField = value;
                    FireChangeEvent(new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.ExtensionUpdated, this));
                }
            }
        }

        public string FeatureClass
        {
            get { return featureClassField; }
            set
            {
                if (featureClassField != value)
                {
                    featureClassField = value;
                    FireChangeEvent(new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.ExtensionUpdated, this));
                }
            }
        }

        public List<Relate> GetAttributeRelates()
        {
            // A copy: adding to or removing from the returned list leaves the extension unchanged
            // and raises no event.
            return new List<Relate>(attributeRelatesField);
        }

        public int GetAttributeRelatesCount()
        {
            return attributeRelatesField.Count;
        }

        /// <summary>
        /// Position runs from 0 to the count, where the count appends; List.Insert throws outside
        /// that range. The relate is given this extension's feature source, possibly null, and its
        /// back link before it joins the list, so RelateAdded goes out with a fully linked item.
        /// The same relate may be inserted twice.
        /// </summary>
        public void InsertAttributeRelate(int position, Relate relate)
        {
            relate.SetFeatureSource(featureSource);
            relate.Extension = this;
            attributeRelatesField.Insert(position, relate);
            FireChangeEvent(new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.RelateAdded, relate));
        }

        public void RemoveAttributeRelate(Relate relate)
        {
            // Nothing is raised when the relate is not in the list; with the same relate inserted
            // twice, only its first entry is removed.
            if (attributeRelatesField.Remove(relate))
            {
                FireChangeEvent(new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.RelateRemoved, relate));
            }
        }

        public List<CalculatedProperty> GetCalculations()
        {
            return new List<CalculatedProperty>(calculationsField);
        }

        public int GetCalculationsCount()
        {
            return calculationsField.Count;
        }

        public void InsertCalculation(int position, CalculatedProperty calculation)
        {
            calculation.SetFeatureSource(featureSource);
            calculation.Extension = this;
            calculationsField.Insert(position, calculation);
            FireChangeEvent(new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.CalculationAdded, calculation));
        }

        public void RemoveCalculation(CalculatedProperty calculation)
        {
            if (calculationsField.Remove(calculation))
            {
                FireChangeEvent(new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.CalculationRemoved, calculation));
            }
        }

        private void FireChangeEvent(FeatureSourceEventArgs arg)
        {
            if (featureSource != null)
            {
                featureSource.FireChangeEvent(this, arg);
            }
        }
    }
}

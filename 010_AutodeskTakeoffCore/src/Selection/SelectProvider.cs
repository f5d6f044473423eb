/*
 * Filters a selection into typed lists by trying a cast with as on each element and keeping the
 * elements that succeed. Every Provide method follows one contract: the ref target is always
 * overwritten, with null or a new list, and the return value reports whether anything matched. The
 * section methods chain these filters, first narrowing to takeoff objects and then keeping those
 * with a markup whose URI equals the given section reference. ProvideSelectionType classifies a
 * whole selection from its first element and uses IsSameType to check the rest.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Selection
{
    internal class SelectProvider : ISelectProvider
    {
        #region ISelectProvider Members
        /// <summary>
        /// Returns true only when source is an Observable; on failure target is still overwritten
        /// with null, so the caller's earlier value is lost.
        /// </summary>
        public bool ProvideObservable<T>(T source, ref Observable target)
        {
            bool success = false;
            Observable obsItem = source as Observable;
            if (obsItem != null)
            {
                success = true;
                target = obsItem;
            }
            else
            {
                target = obsItem;
            }
            return success;
        }

        /// <summary>
        /// Keeps only the elements that are Observable, in source order; a null source throws when
        /// enumerated. target always receives a new list, empty when nothing matched, so callers
        /// can enumerate it without a null check. success is false only for that empty case.
        /// Example: three items of which one is Observable give a one-element list and true.
        /// </summary>
        public bool ProvideObservable<T>(IList<T> source, ref IList<Observable> target)
        {
            bool success = false;
            List<Observable> obsList = new List<Observable>();
            foreach (T item in source)
            {
                Observable obsItem = item as Observable;
                if (obsItem != null)
                {
                    obsList.Add(obsItem);
                }
            }
            if (obsList.Count > 0)
            {
                success = true;
                target = obsList;
            }
            else
            {
                target = obsList;
            }
            return success;
        }

        /// <summary>
        /// Same contract as the single-item ProvideObservable: target becomes source cast to
        /// ITakeoffEntity, or null, and the return value reports which.
        /// </summary>
        public bool ProvideTakeoffEntity(Observable source, ref ITakeoffEntity target)
        {
            bool success = false;
            ITakeoffEntity taItem = source as ITakeoffEntity;
            if (taItem != null)
            {
                success = true;
                target = taItem;
            }
            else
            {
                target = taItem;
            }
            return success;
        }

        /// <summary>
        /// Collects the elements that implement ITakeoffEntity; the target is a fresh list even
        /// when empty, and false means it has no elements.
        /// </summary>
        public bool ProvideTakeoffEntity(ReadOnlyCollection<Observable> source, ref IList<ITakeoffEntity> target)
        {
            bool success = false;
            List<ITakeoffEntity> taList = new List<ITakeoffEntity>();
            foreach (Observable item in source)
            {
                ITakeoffEntity taItem = item as ITakeoffEntity;
                if (taItem != null)
                {
                    taList.Add(taItem);
                }
            }
            if (taList.Count > 0)
            {
                success = true;
                target = taList;
            }
            else
            {
                target = taList;
            }
            return success;
        }

        /// <summary>
        /// Single-item cast to IADRMarkup with the same null-on-failure behaviour.
        /// </summary>
        public bool ProvideADRMarkup(Observable source, ref IADRMarkup target)
        {
            bool success = false;
            IADRMarkup adrItem = source as IADRMarkup;
            if (adrItem != null)
            {
                success = true;
                target = adrItem;
            }
            else
            {
                target = adrItem;
            }
            return success;
        }

        /// <summary>
        /// List counterpart of the cast above; elements that are not markups are skipped without
        /// error.
        /// </summary>
        public bool ProvideADRMarkup(ReadOnlyCollection<Observable> source, ref IList<IADRMarkup> target)
        {
            bool success = false;
            List<IADRMarkup> adrList = new List<IADRMarkup>();
            foreach (Observable item in source)
            {
                IADRMarkup adrItem = item as IADRMarkup;
                if (adrItem != null)
                {
                    adrList.Add(adrItem);
                }
            }
            if (adrList.Count > 0)
            {
                success = true;
                target = adrList;
            }
            else
            {
                target = adrList;
            }
            return success;
        }

        /// <summary>
        /// Used as the first stage by both ProvideSelectedObjectsOnSection overloads and by
        /// ProvideSelectedEntitiesOnSection, which rely on it assigning a non-null list in every
        /// case.
        /// </summary>
        public bool ProvideTakeoffObject(ReadOnlyCollection<Observable> source, ref IList<ITakeoffObject> target)
        {
            bool success = false;
            List<ITakeoffObject> toList = new List<ITakeoffObject>();
            foreach (Observable item in source)
            {
                ITakeoffObject toItem = item as ITakeoffObject;
                if (toItem != null)
                {
                    toList.Add(toItem);
                }
            }
            if (toList.Count > 0)
            {
                success = true;
                target = toList;
            }
            else
            {
                target = toList;
            }
            return success;
        }
        /// <summary>
        /// Returns the takeoff objects in source that have at least one markup whose URI equals
        /// sectionHref. The break stops scanning an object's markups after the first hit, so an
        /// object is added once even if several of its markups are on that section. Example: object
        /// A with markups on s1 and s2 and object B with a markup on s2 only, with sectionHref s1,
        /// give [A] and true.
        /// </summary>
        public bool ProvideSelectedObjectsOnSection(ReadOnlyCollection<Observable> source, string sectionHref, ref IList<ITakeoffObject> target)
        {
            bool success = false;
            IList<ITakeoffObject> filteredObjList = null;
            // The return value is ignored because the list is assigned either way; an empty list
            // just makes the loop below do nothing.
            this.ProvideTakeoffObject(source,  ref filteredObjList);
            List<ITakeoffObject> markedupObjList = new List<ITakeoffObject>();
            // collect objects that have a markup on the given section
            foreach (ITakeoffObject item in filteredObjList)
            {
                // The foreach casts each element of MarkupInstanceBrokerList to Markup, so an
                // element of another type throws InvalidCastException.
                foreach (Markup markup in item.MarkupInstanceBrokerList)
                {
                    if (markup.URI == sectionHref)
                    {
                        markedupObjList.Add(item);
                        break;
                    }
                }
            }
            if (markedupObjList.Count > 0)
            {
                success = true;
                target = markedupObjList;
            }
            else
            {
                target = markedupObjList;
            }
            return success;
            
        }
        /// <summary>
        /// Same filter as the overload above, but it returns entities, so every matching takeoff
        /// object must also implement ITakeoffEntity or the cast throws InvalidCastException.
        /// </summary>
        public bool ProvideSelectedObjectsOnSection(ReadOnlyCollection<Observable> source, string sectionHref, ref IList<ITakeoffEntity> target)
        {
            bool success = false;
            IList<ITakeoffObject> filteredObjList = null;
            this.ProvideTakeoffObject(source, ref filteredObjList);
            List<ITakeoffEntity> markedupObjList = new List<ITakeoffEntity>();
            // collect objects that have a markup on the given section
            foreach (ITakeoffObject item in filteredObjList)
            {
                foreach (Markup markup in item.MarkupInstanceBrokerList)
                {

                    if (markup.URI == sectionHref)
                    {
                        markedupObjList.Add((ITakeoffEntity)item);
                        break;
                    }
                }
            }
            if (markedupObjList.Count > 0)
            {
                success = true;
                target = markedupObjList;
            }
            else
            {
                target = markedupObjList;
            }
            return success;

        }
        /// <summary>
        /// Starts from entities rather than observables. It copies them to a list, keeps those that
        /// are Observable, wraps that list in a ReadOnlyCollection so ProvideTakeoffObject can take
        /// it, and then applies the same section filter. Entities that are not both Observable and
        /// ITakeoffObject are dropped without error.
        /// </summary>
        public bool ProvideSelectedEntitiesOnSection(ReadOnlyCollection<ITakeoffEntity> source, string sectionHref, ref IList<ITakeoffEntity> target)
        {
            bool success = false;
            IList<ITakeoffObject> filteredObjList = null;
            IList<ITakeoffEntity> entityList = new List<ITakeoffEntity>();
            // Getting the ITakeObject list from ITaEntitylist
            foreach (ITakeoffEntity item in source)
            {
                entityList.Add(item);
            }

            IList<Observable> observableObjList = new List<Observable>();
            // Both return values are ignored and only the assigned lists matter; an empty
            // intermediate list leads to an empty result and false.
            this.ProvideObservable<ITakeoffEntity>(entityList, ref observableObjList);
            this.ProvideTakeoffObject(new ReadOnlyCollection<Observable>(observableObjList), ref filteredObjList);
            List<ITakeoffEntity> markedupEntityList = new List<ITakeoffEntity>();
            // collect objects that have a markup on the given section
            foreach (ITakeoffObject item in filteredObjList)
            {
                foreach (Markup markup in item.MarkupInstanceBrokerList)
                {
                    if (markup.URI == sectionHref)
                    {
                        // This cast holds because every item here came from the entity source.
                        markedupEntityList.Add((ITakeoffEntity)item);
                        break;
                    }
                }
            }
            if (markedupEntityList.Count > 0)
            {
                success = true;
                target = markedupEntityList;
            }
            else
            {
                target = markedupEntityList;
            }
            return success;
        }

        /// <summary>
        /// The group and item variants below repeat the list-cast contract for ITakeoffGroup and
        /// ITakeoffItem.
        /// </summary>
        public bool ProvideTakeoffGroup(ReadOnlyCollection<Observable> source, ref IList<ITakeoffGroup> target)
        {
            bool success = false;
            List<ITakeoffGroup> groupList = new List<ITakeoffGroup>();
            foreach (Observable item in source)
            {
                ITakeoffGroup groupItem = item as ITakeoffGroup;
                if (groupItem != null)
                {
                    groupList.Add(groupItem);
                }
            }
            if (groupList.Count > 0)
            {
                success = true;
                target = groupList;
            }
            else
            {
                target = groupList;
            }
            return success;
        }

        public bool ProvideTakeoffItem(ReadOnlyCollection<Observable> source, ref IList<ITakeoffItem> target)
        {
            bool success = false;
            List<ITakeoffItem> toiList = new List<ITakeoffItem>();
            foreach (Observable item in source)
            {
                ITakeoffItem toiItem = item as ITakeoffItem;
                if (toiItem != null)
                {
                    toiList.Add(toiItem);
                }
            }
            if (toiList.Count > 0)
            {
                success = true;
                target = toiList;
            }
            else
            {
                target = toiList;
            }
            return success;
        }

        /// <summary>
        /// The first element decides which type is checked, and every element must share that type;
        /// an empty or null source gives Type_None.
        /// </summary>
        public SelectionType ProvideSelectionType(ReadOnlyCollection<Observable> source)
        {
            // Stays Type_None for a null or empty source, and also when the first element matches
            // none of the checked interfaces.
            SelectionType selectionType = SelectionType.Type_None;
            if (source != null && source.Count > 0)
            {
                Observable temp = source[0];
                // Entities are checked first, so an item that is both an entity and a markup
                // counts as Type_Takeoff.
                if (temp is ITakeoffEntity)
                {
                    if (this.IsSameType<ITakeoffEntity>(source))
                    {
                        selectionType = SelectionType.Type_Takeoff;
                    }
                    else
                    {
                        // Example: an entity followed by a legend makes IsSameType fail on the
                        // second element, which gives Type_Mixed.
                        selectionType = SelectionType.Type_Mixed;
                    }
                }
                else if (temp is IZone)
                {
                    // A zone selection mixed with other types stays Type_None rather than Type_Mixed,
                    // unlike the other branches.
                    if (this.IsSameType<IZone>(source))
                    {
                        selectionType = SelectionType.Type_Zone;
                    }
                }
                else if (temp is IADRMarkup)
                {
                    if (this.IsSameType<IADRMarkup>(source))
                    {
                        selectionType = SelectionType.Type_ADRmarkup;
                    }
                    else
                    {
                        selectionType = SelectionType.Type_Mixed;
                    }
                }
                else if (temp is ILegend)
                {
                    if (this.IsSameType<ILegend>(source))
                    {
                        selectionType = SelectionType.Type_Legend;
                    }
                    else
                    {
                        selectionType = SelectionType.Type_Mixed;
                    }
                }
                else if (temp is INativeObject)
                {
                    // Reached only when the first element is none of the earlier types, so an
                    // element that is also an entity, zone, markup or legend is never classed as a
                    // native object here.
                    if (this.IsSameType<INativeObject>(source))
                    {
                        selectionType = SelectionType.Type_NativeObject;
                    }
                    else
                    {
                        selectionType = SelectionType.Type_Mixed;
                    }
                }
                else
                {
                    selectionType = SelectionType.Type_None;
                }
            }
            return selectionType;
        }

        /// <summary>
        /// Returns true when every element is a T and stops at the first element that is not. An
        /// empty source gives true, though ProvideSelectionType calls it only with at least one
        /// element. Setting true again on each match leaves the result unchanged; only the break
        /// path produces false.
        /// </summary>
        private bool IsSameType<T>(ReadOnlyCollection<Observable> source)
        {
            bool success = true;
            foreach (Observable item in source)
            {
                if (item is T)
                {
                    success = true;
                }
                else
                {
                    success = false;
                    break;
                }
            }
            return success;
        }
        #endregion
    }
}

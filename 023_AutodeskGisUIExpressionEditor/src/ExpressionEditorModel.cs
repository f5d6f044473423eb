/*
 * Finds the part that several filter expressions share and splits each expression into that shared
 * part and a remainder. Each root Expression held by CommonFilterDetector has children joined by
 * OR, and each child is either a single condition or holds conditions joined by AND. Execute first
 * marks children whose hash code occurs in every root. It then gives each remaining child an
 * ExpressionDescriptor recording which gathered leaf hash codes that child covers. A recursive
 * search ANDs these descriptors in ExpressionResult, picking one child per root. ProcessResult
 * turns the best pick into CommonValue and the per-root text read through GetUncommonValue.
 */
namespace Autodesk.Gis.UI.ExpressionEditor
{
    using System;
    using System.Collections;

    /// <summary>
    /// Records, for one item, one entry per leaf hash code in the detector's key table: either the
    /// boxed hash code returned by ContainsItem or null when the item does not cover that key.
    /// Entry i of every descriptor must refer to the same key. That holds because all descriptors
    /// are filled by enumerating the same unchanged Hashtable.
    /// </summary>
    internal class ExpressionDescriptor
    {
        private ArrayList hashCodeList = new ArrayList();
        private IExpressionItem parent;
        private int validItemsCount;
        /// <summary>
        /// Set once the list is filled, so ParseExpressionsForCommonPart fills each descriptor only
        /// on its first visit.
        /// </summary>
        private bool updated;

        public ExpressionDescriptor(IExpressionItem parent)
        {
            this.parent = parent;
        }

        public IExpressionItem Parent
        {
            get
            {
                return parent;
            }
        }

        public ArrayList HashCodeList
        {
            get
            {
                return hashCodeList;
            }
        }

        /// <summary>
        /// Null entries still take a slot so positions stay aligned with the key table, but only
        /// non-null entries raise ValidItemsCount.
        /// </summary>
        public void AddIndexValue(object indexHashCode)
        {
            hashCodeList.Add(indexHashCode);
            if (indexHashCode != null)
            {
                validItemsCount++;
            }
        }
        public int ValidItemsCount
        {
            get
            {
                return validItemsCount;
            }
        }
        public bool Updated
        {
            get
            {
                return updated;
            }
            set
            {
                updated = value;
            }
        }
    }

    /// <summary>
    /// Running AND of the descriptors chosen along one search path, one per root expression.
    /// Intersection[i] stays true only while every added descriptor has a non-null entry at i, so
    /// the count can only fall as descriptors are added; the search prunes on that.
    /// </summary>
    internal class ExpressionResult
    {
        private ArrayList ecuationDescriptors = new ArrayList();
        private bool[] intersection;
        private int commonItemsCount;
        private int startValidItems;

        /// <summary>
        /// Seeds a path from one child of the first root: the positions it covers start true. For
        /// example, entries [h1, null, h3] give Intersection [true, false, true] and both counts 2.
        /// StartValidItems keeps that starting count so the search can tell when nothing was lost.
        /// </summary>
        public ExpressionResult(ExpressionDescriptor mainDescriptor)
        {
            int idx = 0;
            intersection = new bool[mainDescriptor.HashCodeList.Count];
            ecuationDescriptors.Add(mainDescriptor);

            foreach (object item in mainDescriptor.HashCodeList)
            {
                intersection[idx++] = item != null;
            }
            commonItemsCount = mainDescriptor.ValidItemsCount;
            startValidItems = commonItemsCount;
        }

        private ExpressionResult()
        {
        }

        public ArrayList ExpressionDescriptors
        {
            get
            {
                return ecuationDescriptors;
            }
        }
        public bool[] Intersection
        {
            get
            {
                return intersection;
            }
        }
        public int CommonItemsCount
        {
            get
            {
                return commonItemsCount;
            }
        }
        public int StartValidItems
        {
            get
            {
                return startValidItems;
            }
        }
        /// <summary>
        /// The new Intersection array can be narrowed without changing this result, while the
        /// descriptor list of the copy refers to the same descriptor objects.
        /// </summary>
        public ExpressionResult CloneObject()
        {
            ExpressionResult result = new ExpressionResult();
            result.commonItemsCount = commonItemsCount;

            result.intersection = new bool[intersection.Length];
            this.intersection.CopyTo(result.intersection, 0);

            result.ecuationDescriptors.AddRange(ecuationDescriptors);
            result.startValidItems = startValidItems;
            return result;
        }

        /// <summary>
        /// Narrows Intersection in place by the descriptor's non-null entries, recounts from zero
        /// and appends the descriptor; the descriptor's list must not be longer than Intersection.
        /// For example, [true, false, true] with entries [h1, h2, null] becomes [true, false,
        /// false] and returns 1.
        /// </summary>
        public int AddAndIntersectDescriptors(ExpressionDescriptor descriptor)
        {
            int idx = 0;
            commonItemsCount = 0;

            foreach (object hashcode in descriptor.HashCodeList)
            {
                bool value = intersection[idx] && hashcode != null;
                if (value)
                {
                    commonItemsCount++;
                }
                intersection[idx++] = value;
            }
            ecuationDescriptors.Add(descriptor);
            return commonItemsCount;
        }

        /// <summary>
        /// Gives the count AddAndIntersectDescriptors would return but leaves this result
        /// unchanged, so the search can test a child before cloning.
        /// </summary>
        public int IntersectDescriptors(ExpressionDescriptor descriptor)
        {
            int idx = 0;
            int i = 0;
            foreach (object hashcode in descriptor.HashCodeList)
            {
                bool value = intersection[idx++] && hashcode != null;
                if (value)
                {
                    i++;
                }
            }
            return i;
        }
    }

    /// <summary>
    /// Node of the expression tree. A node with no children is a single condition. Otherwise its
    /// children sit in a Hashtable keyed by their hash codes, so two children with equal hash codes
    /// are never both held.
    /// </summary>
    internal class Expression : IExpressionItem
    {
        private string text = "";
        private Array sortedItems;
        private int hashCode;
        private Hashtable ecuationItems = new Hashtable();
        private bool isSelectedInCommon;
        private ExpressionDescriptor ecuationDescriptor;
        private IExpressionItem parent;
        public Expression(int hashCode)
        {
            ecuationDescriptor = new ExpressionDescriptor(this);
            this.text = "";
            this.hashCode = hashCode;
        }
        /// <summary>
        /// The text's hash code becomes the node's identity, so nodes with equal text match each
        /// other in every lookup below.
        /// </summary>
        public Expression(string value)
        {
            ecuationDescriptor = new ExpressionDescriptor(this);
            this.text = value;
            this.hashCode = value.GetHashCode();
        }
        private void UpdateExpression(string text)
        {
            this.text = text;
            hashCode = text.GetHashCode();
        }
        /// <summary>
        /// A single item is returned as is, cast to Expression. Otherwise a new node adopts every
        /// item as a child and joins their texts with AND, so A and B give "A AND B".
        /// UpdateExpression then sets the node's hash code from the joined text.
        /// </summary>
        public static Expression GenerateExpression(ArrayList items)
        {
            Expression expression = null;
            if(items.Count == 1)
            {
                expression = items[0] as Expression;
            }
            else
            {
                string text = "";
                expression = new Expression("");
                foreach (IExpressionItem itemExpression in items)
                {
                    expression.AddExpressionItem(itemExpression);
                    text += (text.Length == 0) ? itemExpression.Text : " AND " + itemExpression.Text;
                }

                expression.UpdateExpression(text);
            }
            return expression;
        }
        public string Text
        {
            get
            {
                return text;
            }
        }
        /// <summary>
        /// Built on first read from the children ordered by ascending hash code and then cached, so
        /// children added later are not reflected. A node with no children returns null.
        /// </summary>
        public Array SortedItems
        {
            get
            {
                if (sortedItems == null)
                {
                    if (ecuationItems.Count != 0)
                    {
                        sortedItems = new IExpressionItem[ecuationItems.Count];
                        ecuationItems.Values.CopyTo(sortedItems, 0);
                        Array.Sort(sortedItems, new ExpressionItemComparer());
                    }
                }
                return sortedItems;
            }
        }
        public bool IsSelectedInCommon
        {
            get
            {
                return isSelectedInCommon;
            }
            set
            {
                isSelectedInCommon = value;
            }
        }
        public IExpressionItem Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }
        public ExpressionDescriptor ExpressionDescriptor
        {
            get
            {
                return ecuationDescriptor;
            }
        }
        /// <summary>
        /// Adds a child only when no child with the same hash code exists, and points its Parent at
        /// this node; ProcessResult walks from a chosen child to its root through that link.
        /// </summary>
        public void AddExpressionItem(IExpressionItem item)
        {
            if (ecuationItems[item.HashCode] == null)
            {
                item.Parent = this;
                ecuationItems.Add(item.HashCode, item);
            }
        }
        /// <summary>
        /// Returns a boxed hash code or null, which is the form descriptors store. A single
        /// condition answers with its own hash when it matches. Otherwise the answer is the hash of
        /// the first direct child, not selected in common, whose subtree holds the key, so several
        /// keys under one compound child all map to that child's hash.
        /// </summary>
        public object ContainsItem(int hashCode)
        {
            object idToRet = null;
            if (IsSimpleItem)
            {
                if (HashCode == hashCode)
                {
                    idToRet = HashCode;
                }
            }
            else
            {
                foreach (IExpressionItem item in ecuationItems.Values)
                {
                    if (item.IsSelectedInCommon == false)
                    {
                        if ((item.IsSimpleItem && item.HashCode == hashCode) || ((item.IsSimpleItem == false) && item.ContainsItem(hashCode) != null))
                        {
                            idToRet = item.HashCode;
                            break;
                        }
                    }
                }
            }
            return idToRet;
        }
        public Hashtable ExpressionItems
        {
            get
            {
                return ecuationItems;
            }
        }
        public int HashCode
        {
            get
            {
                return hashCode;
            }
        }
        public bool IsSimpleItem
        {
            get
            {
                return ecuationItems.Count == 0;
            }
        }
    }

    /// <summary>
    /// Orders items by ascending hash code for SortedItems, which the merge in
    /// DetectCommonMajorItems depends on.
    /// </summary>
    class ExpressionItemComparer : IComparer
    {
        #region IComparer Members
        public int Compare(object x, object y)
        {
            int value1 = ((IExpressionItem)x).HashCode;
            int value2 = ((IExpressionItem)y).HashCode;
            return Comparer.DefaultInvariant.Compare(value1, value2);
        }
        #endregion
    }
    /// <summary>
    /// Class wich execute all expression and returns CommonValue and UncommonValue
    /// </summary>
    internal class CommonFilterDetector
    {
        /// <summary>
        /// Best complete path found so far; it stays null until some path reaches the last root,
        /// and then ProcessResult uses only the shared children.
        /// </summary>
        private ExpressionResult executionResult;
        private bool haveCommonItems;
        private ArrayList ecuations = new ArrayList();
        /// <summary>
        /// Set of leaf hash codes, each stored as both key and value; its key order fixes what each
        /// descriptor position means.
        /// </summary>
        private Hashtable allExpressionItems = new Hashtable();

        private string commonValue = "";
        /// <summary>
        /// Remainder text per expression hash code, read through GetUncommonValue.
        /// </summary>
        private Hashtable uncommonValues = new Hashtable();

        public ArrayList Expressions
        {
            get
            {
                return ecuations;
            }
        }

        /// <summary>
        /// Collects leaf hash codes by recursion. Only leaves test the selected flag, so a compound
        /// child marked common still contributes its leaves, while a marked leaf adds nothing
        /// because it has no children to walk.
        /// </summary>
        private static void GetExpressionsItems(IExpressionItem expItem, Hashtable items)
        {
            if (expItem.IsSimpleItem && expItem.IsSelectedInCommon == false)
            {
                if (items[expItem.HashCode] == null)
                {
                    items.Add(expItem.HashCode, expItem.HashCode);
                }
                return;
            }
            foreach (IExpressionItem item in expItem.ExpressionItems.Values)
            {
                GetExpressionsItems(item, items);
            }
        }

        /// <summary>
        /// Depth-first search picking one unselected child of root idx per level. A child is
        /// followed only if it keeps some leaf of the path and keeps more than the best complete
        /// result, since later ANDs can only lower that count. The result is cloned before
        /// narrowing so every sibling at this level starts from the same state.
        /// </summary>
        private bool ParseExpressionsForCommonPart(int idx, ExpressionDescriptor descriptor, ExpressionResult result)
        {
            foreach (IExpressionItem item in (ecuations[idx] as IExpressionItem).ExpressionItems.Values)
            {
                if (item.IsSelectedInCommon == false)
                {
                    ExpressionDescriptor _descriptor = item.ExpressionDescriptor;
                    if (_descriptor.Updated == false)
                    {
                        foreach (int key in allExpressionItems.Keys)
                        {
                            object hashCode = item.ContainsItem(key);
                            _descriptor.AddIndexValue(hashCode);
                        }
                        _descriptor.Updated = true;
                    }
                    // Counting does not change result; zero means this child shares no leaf with
                    // the path so far, so it is skipped.
                    int commonItemsCount = result.IntersectDescriptors(_descriptor);
                    //Para cada una de las ecuaciones
                    if (commonItemsCount != 0)
                    {
                        //busco la mejor en cada nivel
                        if (executionResult == null || commonItemsCount > executionResult.CommonItemsCount)
                        {
                            ExpressionResult _currRes = result.CloneObject();
                            _currRes.AddAndIntersectDescriptors(_descriptor);

                            if (idx + 1 < ecuations.Count)
                            {
                                // A false from a deeper level is passed straight up so every
                                // caller stops its loop.
                                if (ParseExpressionsForCommonPart(idx + 1, _descriptor, _currRes) == false)
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                // At the last root the path is complete, and reaching here means
                                // it beat the previous best.
                                executionResult = _currRes;
                                // Every leaf of the starting child survived, so no path from this
                                // start can keep more and the search ends.
                                if (_currRes.CommonItemsCount == _currRes.StartValidItems)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Every root needs at least one child, because DetectCommonMajorItems reads each root's
        /// first sorted child. Common children are marked first so every later step skips them. The
        /// leaf table is rebuilt before any descriptor is filled, since descriptor positions follow
        /// its keys.
        /// </summary>
        public void Execute()
        {
            if (ecuations.Count == 0)
            {
                return;
            }
            DetectCommonMajorItems();
            allExpressionItems.Clear();

            // Genero lista de ecuaciones
            IExpressionItem firstItem = ecuations[0] as IExpressionItem;

            foreach (IExpressionItem itemEcuation in ecuations)
            {
                GetExpressionsItems(itemEcuation, allExpressionItems);
            }

            int commonItemsCount = -1;
            // Tries each unselected child of the first root as a starting point. A child covering
            // no leaf is skipped, and so is one whose full leaf count cannot beat the best result;
            // with a best of 2, a child covering 2 leaves is not searched.
            foreach (IExpressionItem item in firstItem.ExpressionItems.Values)
            {
                if (item.IsSelectedInCommon == false)
                {
                    ExpressionDescriptor descriptor = item.ExpressionDescriptor;
                    descriptor.Updated = true;
                    foreach (int key in allExpressionItems.Keys)
                    {
                        object hashCode = item.ContainsItem(key);
                        descriptor.AddIndexValue(hashCode);
                    }

                    commonItemsCount = executionResult != null ? executionResult.CommonItemsCount : -1;

                    //Único ó mayor que al rango  máximo actual
                    if (descriptor.ValidItemsCount != 0 && commonItemsCount < descriptor.ValidItemsCount)
                    {
                        // Me guardo descriptor global
                        ExpressionResult result = new ExpressionResult(descriptor);
                        // The search starts at root 1. Later starting children are still filtered
                        // by the count test above, whatever this call returns.
                        ParseExpressionsForCommonPart(1, descriptor, result);
                    }
                }
            }

            ProcessResult();
        }

        /// <summary>
        /// Finds child hash codes present in every root by a merge over each root's sorted
        /// children. It moves the root with the fewest children to index 0 and marks the shared
        /// children as selected in common. The first candidate is the largest of the roots'
        /// smallest hash codes, since no smaller value can occur in all of them.
        /// </summary>
        private void DetectCommonMajorItems()
        {
            ArrayList commonItems = new ArrayList();
            int[] idxs = new int[ecuations.Count];
            bool finish = false;
            int maxCommonHashCode = int.MinValue;
            IExpressionItem ecuationWithMaxItems = ecuations[0] as IExpressionItem;
            foreach (IExpressionItem itemExpRoot in ecuations)
            {
                if (ecuationWithMaxItems.ExpressionItems.Count > itemExpRoot.ExpressionItems.Count)
                {
                    ecuationWithMaxItems = itemExpRoot;
                }
                IExpressionItem firstItem = itemExpRoot.SortedItems.GetValue(0) as IExpressionItem;
                maxCommonHashCode = Math.Max(maxCommonHashCode, firstItem.HashCode);
            }
            ecuations.Remove(ecuationWithMaxItems);
            ecuations.Insert(0, ecuationWithMaxItems);

            // Each pass moves every root's cursor past values below the candidate, counts a root
            // that holds the candidate and proposes the next value to test; the pass stops once
            // any root is used up. For example, roots [1,4,7] and [4,5,7] start at 4, find 4 in
            // both and propose 7, then find 7 in both, giving 4 and 7.
            do
            {
                int nextPosHashChode = maxCommonHashCode;
                int nrCommons = 0;
                for (int i = 0; i < ecuations.Count; i++)
                {
                    IExpressionItem currItem = ecuations[i] as IExpressionItem;
                    if (idxs[i] == (currItem.SortedItems.Length))
                    {
                        finish = true;
                        break;
                    }
                    do
                    {
                        IExpressionItem itemExp = currItem.SortedItems.GetValue(idxs[i]) as IExpressionItem;
                        if (itemExp.HashCode < maxCommonHashCode)
                        {
                            idxs[i]++;
                        }
                        else if (itemExp.HashCode == maxCommonHashCode)
                        {
                            nrCommons++;
                            idxs[i]++;

                            if (idxs[i] == currItem.SortedItems.Length)
                            {
                                break;
                            }
                            itemExp = currItem.SortedItems.GetValue(idxs[i]) as IExpressionItem;
                            nextPosHashChode = Math.Max(nextPosHashChode, itemExp.HashCode);
                            break;
                        }
                        else
                        {
                            nextPosHashChode = Math.Max(nextPosHashChode, itemExp.HashCode);
                            break;
                        }
                    } while (idxs[i] < currItem.SortedItems.Length);
                }
                // The candidate is common only when every root matched it in this pass.
                if (nrCommons == ecuations.Count)
                {
                    commonItems.Add(maxCommonHashCode);
                }
                maxCommonHashCode = nextPosHashChode;
            } while (finish == false);

            // Marks the matching child in every root, looked up by hash code in that root's
            // children table.
            if (commonItems.Count != 0)
            {
                haveCommonItems = true;
                foreach (IExpressionItem item in ecuations)
                {
                    foreach (int i in commonItems)
                    {
                        IExpressionItem exp = item.ExpressionItems[i] as IExpressionItem;
                        if (exp != null)
                        {
                            exp.IsSelectedInCommon = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shared children are read from root 0, which holds all of them, and joined with OR. With
        /// a search result, each root contributes the leaves of its chosen child: leaves kept in
        /// every chosen child form the AND-joined common statement, and the rest form that root's
        /// remainder. Without a result, the common value is just the shared children and each
        /// remainder lists the unselected children.
        /// </summary>
        private void ProcessResult()
        {
            commonValue = "";
            uncommonValues.Clear();

            string selectedInCommon = "";
            if (haveCommonItems)
            {
                foreach (IExpressionItem item in (ecuations[0] as IExpressionItem).ExpressionItems.Values)
                {
                    if (item.IsSelectedInCommon)
                    {
                        selectedInCommon += (selectedInCommon.Length == 0) ? item.Text : " OR " + item.Text;
                    }
                }
            }

            if (executionResult != null)
            {
                // Position i in each descriptor lines up with Intersection[i] because all were
                // filled over the same key table.
                int bitLength = executionResult.Intersection.Length;
                //Condiciones comunes existentes
                foreach (ExpressionDescriptor scannedReviewDescriptor in executionResult.ExpressionDescriptors)
                {
                    IExpressionItem currExpression = scannedReviewDescriptor.Parent;

                    string _condStatement = "";
                    string uncommon = "";
                    IExpressionItem parentEcuation = currExpression;
                    for (int i = 0; i < bitLength; i++)
                    {
                        object hashCode = scannedReviewDescriptor.HashCodeList[i];
                        if (hashCode != null)
                        {
                            // A single-condition child stands for itself; for a compound child the
                            // entry holds the hash of its direct child, which is looked up in its
                            // table.
                            IExpressionItem item = ((parentEcuation.IsSimpleItem) ? parentEcuation : parentEcuation.ExpressionItems[hashCode] as IExpressionItem);
                            if (executionResult.Intersection[i])
                            {
                                // Whenever the common statement is non-empty the remainder begins
                                // with " AND " so it can follow the common part. For example, a
                                // leaf C that is not shared followed by a shared leaf A gives
                                // common "A" and remainder " AND C".
                                if (_condStatement.Length == 0 && uncommon.Length != 0)
                                {
                                    uncommon = " AND " + uncommon;
                                }
                                _condStatement += (_condStatement.Length == 0) ? item.Text : " AND " + item.Text;
                            }
                            else
                            {
                                uncommon += (uncommon.Length == 0 && _condStatement.Length == 0) ? item.Text : " AND " + item.Text;
                            }
                        }
                    }
                    //Compongo nodo final
                    if (parentEcuation.Parent != null)
                    {
                        // Once the chosen child has a parent, the remainder is keyed by that root.
                        // It gets an AND prefix when the root has several children and the chosen
                        // child shared nothing, and then each other unselected sibling is appended
                        // with OR.
                        currExpression = parentEcuation.Parent;
                        if (currExpression.ExpressionItems.Count > 1 && uncommon.Length != 0 && _condStatement.Length == 0)
                        {
                            uncommon = " AND " + uncommon;
                        }
                        foreach (IExpressionItem item in currExpression.ExpressionItems.Values)
                        {
                            if (item.IsSelectedInCommon == false)
                            {
                                if (parentEcuation != (object)item)
                                {
                                    uncommon += " OR " + item.Text;
                                }
                            }
                        }
                    }
                    // Only the first descriptor that yields text sets the common value; shared
                    // children and the common statement are joined with OR when both exist.
                    if (commonValue.Length == 0)
                    {
                        commonValue = (_condStatement.Length != 0 && selectedInCommon.Length != 0) ? selectedInCommon + " OR " + _condStatement : selectedInCommon + _condStatement;
                    }
                    // One remainder per key; a later descriptor mapping to the same key is
                    // ignored.
                    if (uncommonValues[currExpression.HashCode] == null)
                    {
                        uncommonValues.Add(currExpression.HashCode, uncommon);
                    }
                }
            }
            else
            {
                // With no search result, each remainder joins the root's unselected children with
                // OR and starts with " OR " whenever a common value exists. Add throws if two
                // roots share a hash code.
                commonValue = selectedInCommon;
                foreach (IExpressionItem root in ecuations)
                {
                    string unSelectedInCommon = "";
                    foreach (IExpressionItem item in root.ExpressionItems.Values)
                    {
                        if (item.IsSelectedInCommon == false)
                        {
                            unSelectedInCommon += (unSelectedInCommon.Length == 0 && commonValue.Length == 0) ? item.Text : " OR " + item.Text;
                        }
                    }
                    uncommonValues.Add(root.HashCode, unSelectedInCommon);
                }
            }
        }

        public string CommonValue
        {
            get
            {
                return commonValue;
            }
        }

        /// <summary>
        /// An expression id with no stored remainder gives an empty string.
        /// </summary>
        public string GetUncommonValue(int idExpression)
        {
            object value = uncommonValues[idExpression];
            if (value != null)
            {
                return value as string;
            }
            return "";
        }
    }
}

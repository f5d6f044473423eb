namespace Autodesk.Map.IM.Collections.Generic;

/// <summary>
///   A priority queue that is implemented as a binary heap. In a heap, the head node
///   is always the greatest or least key of all in the tree, and is the first to be
///   processed by dequeue().
/// </summary>
/// <remarks>
/// <para>
///   The order in which items are dequeued is determined by the comparer
///   given to the queue.
/// </para>
/// </remarks>
public sealed class PriorityQueue<TPriority, TValue>
{
    #region Fields

    // the number of rows that are used only internally and cannot be used
    private const int RESERVED_ROWS = 3;

    // the number of rows in the underlying array
    private const int NUMBER_OF_ROWS = 31;

    // the number of elements in each row
    private static readonly int[] rowLengths;

    // the binary tree that is the underlying data structure
    private readonly KeyValuePair<TPriority, TValue>[][] data;

    // the comparer used to compare all elements in the queue
    private readonly IComparer<TPriority> comparer;

    #endregion


    // the last row in the queue containing an item
    private int lastRow = -1;

    // the last column in the queue containing an item
    private int lastCol = -1;

    static PriorityQueue()
    {
        // Row r of the heap holds 2^r slots: 1, 2, 4 and so on up to 2^30. The capacity is 2^31 -
        // 1 items, which is also the cap on Count.
        rowLengths = new int[NUMBER_OF_ROWS];

        int length = 1;
        for (int row = 0; row < NUMBER_OF_ROWS; row++)
        {
            rowLengths[row] = length;
            // On the last iteration this doubles to 2^31, which overflows int but is never stored.
            length <<= 1;
        }
    }


    /// <summary>
    /// Instantiates the mighty PriorityQueue.
    /// </summary>
    public PriorityQueue(IComparer<TPriority> comparer)
    {
        this.comparer = comparer;

        data = new KeyValuePair<TPriority, TValue>[NUMBER_OF_ROWS][];

        // reserve the first 3 rows
        for (int i = 0; i < RESERVED_ROWS; i++)
        {
            AddRow(i);
        }
    }

    /// <summary>
    /// Is the queue empty?
    /// </summary>
    public bool IsEmpty => lastCol == -1;

    /// <summary>
    /// How many items?
    /// </summary>
    public int Count => lastCol == -1 ? 0 : rowLengths[lastRow] + lastCol;

    /// <summary>
    /// Get the next priority in the queue.
    /// </summary>
    /// <exception cref="InvalidOperationException">
    /// Thrown when the queue is empty.
    /// </exception>
    public TPriority NextPriority
    {
        get
        {
            if (IsEmpty)
            {
                throw new InvalidOperationException();
            }
            // The root holds the element the comparer ranks highest. SiftUp stops only when the
            // item compares less than or equal to its parent.
            return data[0][0].Key;
        }
    }


    /// <summary>
    /// Get the next value in the queue.
    /// </summary>
    /// <exception cref="InvalidOperationException">
    /// Thrown when the queue is empty.
    /// </exception>
    public TValue NextValue
    {
        get
        {
            if (IsEmpty)
            {
                throw new InvalidOperationException();
            }
            return data[0][0].Value;
        }
    }


    /// <summary>
    /// Get the next priority/value pair in the queue.
    /// </summary>
    /// <exception cref="InvalidOperationException">
    /// Thrown when the queue is empty.
    /// </exception>
    public KeyValuePair<TPriority, TValue> NextPair
    {
        get
        {
            if (IsEmpty)
            {
                throw new InvalidOperationException();
            }
            return data[0][0];
        }
    }


    /// <summary>
    /// Removes all items from the queue.
    /// </summary>
    public void Clear()
    {
        // nothing to do if the queue is already empty
        if (lastRow == -1)
        {
            return;
        }

        do
        {
            // Rows are walked from the last one back to the root. Each one is cleared so the array
            // stops holding references to the removed keys and values.
            RemoveRow(lastRow);
            if (data[lastRow] != null)
            {
                for (int col = 0; col <= lastCol; col++)
                {
                    data[lastRow][col] = default(KeyValuePair<TPriority, TValue>);
                }
            }
            lastRow--;

            if (lastRow == -1)
            {
                lastCol = -1;
                break;
            }
            lastCol = rowLengths[lastRow] - 1;
        } while (true);
    }


    /// <summary>
    /// Insert a value into the queue.
    /// </summary>
    public void Add(TPriority priority, TValue value)
    {
        Add(new KeyValuePair<TPriority, TValue>(priority, value));
    }


    /// <summary>
    /// Insert a value into the queue.
    /// </summary>
    public void Add(KeyValuePair<TPriority, TValue> pair)
    {
        if (lastRow == -1)
        {
            // the queue is empty, enqueue the first item
            lastRow = 0;
            lastCol = 0;
            AddRow(0);
            data[0][0] = pair;
            return;
        }

        // next available spot in the queue
        if (++lastCol == rowLengths[lastRow])
        {
            lastRow++;
            if (lastRow >= NUMBER_OF_ROWS)
            {
                // The counters are restored before throwing, so a full queue keeps its state.
                lastRow--;
                throw new InvalidOperationException();
            }
            lastCol = 0;
            AddRow(lastRow);
        }

        // The new pair is placed by sifting up from the new leaf. It overwrites only the empty
        // slot or slots it vacates.
        SiftUp(pair, lastRow, lastCol);
    }


    /// <summary>
    /// Remove the next item from the queue.
    /// </summary>
    /// <exception cref="InvalidOperationException">
    /// Thrown when the queue is empty.
    /// </exception>
    public void RemoveBest()
    {
        // if the queue is empty, throw an exception
        if (lastCol == -1)
        {
            throw new InvalidOperationException();
        }

        // save the last item
        KeyValuePair<TPriority, TValue> last = data[lastRow][lastCol];
        // Clearing the last slot releases its reference. The saved pair is placed again by the
        // sift.
        data[lastRow][lastCol--] = default(KeyValuePair<TPriority, TValue>);

        // if we're off the row, back up a row
        if (lastCol == -1)
        {
            lastRow--;
            if (lastRow <= 0)
            {
                // the queue is now empty
                if (lastRow == -1)
                {
                    return;
                }
                // put the last item in the root
                lastCol = 0;
                data[0][0] = last;
                // Only the root remains at this point. The call has no effect, because RemoveRow
                // frees only rows above RESERVED_ROWS.
                RemoveRow(RESERVED_ROWS-1);
                return;
            }
            lastCol = rowLengths[lastRow] - 1;
            // Freeing two rows below the new last row keeps one emptied row allocated as slack.
            // Rows within the reserved range stay allocated.
            RemoveRow(lastRow + 2);
        }

        // move the last item down into the root position and sift down
        SiftDown(last);
    }


    /// <summary>
    /// Remove the next value.
    /// </summary>
    /// <returns>
    /// If the queue is empty,
    /// value will be set to its default and the operation will return false.
    /// Otherwise value will be placed into value and the operation will return true.
    /// </returns>
    public bool TryGet(out TValue value)
    {
        // if the queue is empty, return false
        if (IsEmpty)
        {
            value = default(TValue);
            return false;
        }

        value = data[0][0].Value;

        RemoveBest();

        return true;
    }

    /// <summary>
    /// Remove the next priority/value pair.
    /// </summary>
    /// <returns>
    /// If the queue is empty,
    /// priority and value will be set to their default and the operation will return false.
    /// Otherwise they will be placed into priority and value and the operation will return true.
    /// </returns>
    public bool TryGet(out TPriority priority, out TValue value)
    {
        if (IsEmpty)
        {
            priority = default(TPriority);
            value = default(TValue);
            return false;
        }

        KeyValuePair<TPriority, TValue> pair = data[0][0];
        priority = pair.Key;
        value = pair.Value;

        RemoveBest();

        return true;
    }

    /// <summary>
    /// Remove the next priority/value pair.
    /// </summary>
    /// <returns>
    /// If the queue is empty,
    /// pair will be set to its default and the operation will return false.
    /// Otherwise it will be placed into pair and the operation will return true.
    /// </returns>
    public bool TryGet(out KeyValuePair<TPriority, TValue> pair)
    {
        if (IsEmpty)
        {
            pair = default(KeyValuePair<TPriority, TValue>);
            return false;
        }

        pair = data[0][0];

        RemoveBest();

        return true;
    }


    /// <summary>
    /// Add a new reserved row as necessary.
    /// </summary>
    private void AddRow(int i)
    {
        if (data[i] == null)
        {
            data[i] = new KeyValuePair<TPriority, TValue>[rowLengths[i]];
        }
    }


    /// <summary>
    /// Remove a row.
    /// </summary>
    private void RemoveRow(int i)
    {
        if (i > RESERVED_ROWS)
        {
            data[i] = null;
        }
    }


    /// <summary>
    /// Move the hole at the root position down to the bottom and sift the item up into its proper position.
    /// </summary>
    private void SiftDown(KeyValuePair<TPriority, TValue> pair)
    {
        int row = 0;
        int col = 0;
        do
        {
            // get the children
            int crow = row + 1;
            // The children of (row, col) are (row + 1, 2*col) and (row + 1, 2*col + 1).
            int ccol = col << 1;

            // the children are in the last row
            if (crow == lastRow)
            {
                // no children, all done
                if (ccol > lastCol)
                {
                    break;
                }
                // only a left child, move it up
                KeyValuePair<TPriority, TValue> child1 = data[crow][ccol];
                if (ccol < lastCol)
                {
                    // both children, compare them
                    KeyValuePair<TPriority, TValue> child2 = data[crow][ccol+1];
                    // The comparer ranks greater as better, so the larger child is promoted.
                    if (comparer.Compare(child1.Key, child2.Key) < 0)
                    {
                        // the right child takes precedence
                        ccol++;
                        child1 = child2;
                    }
                }
                // Only the last row can be partially filled, so a right child may be missing. Rows
                // above it are always full.
                data[row][col] = child1;
                row = crow;
                col = ccol;

                // done
                break;
            }
            else
            {
                // compare the children and exchange
                KeyValuePair<TPriority, TValue> child1 = data[crow][ccol];
                KeyValuePair<TPriority, TValue> child2 = data[crow][ccol+1];
                if (comparer.Compare(child1.Key, child2.Key) < 0)
                {
                    // the right child takes precedence
                    data[row][col] = child2;
                    col = ccol + 1;
                }
                else
                {
                    // the left child takes precedence
                    data[row][col] = child1;
                    col = ccol;
                }
                row = crow;
            }
        } while (true);

        // The saved last item is re-inserted from the leaf hole by sifting up. This is the
        // bottom-up variant of removal, which needs fewer comparisons per level.
        SiftUp(pair, row, col);
    }


    /// <summary>
    /// Sift an item up the heap.
    /// </summary>
    private void SiftUp(KeyValuePair<TPriority, TValue> pair, int row, int col)
    {
        do
        {
            int prow = row - 1;
            // The parent of (row, col) is (row - 1, col / 2).
            int pcol = col >> 1;

            // compare/exchange
            if (comparer.Compare(pair.Key, data[prow][pcol].Key) <= 0)
            {
                break;
            }

            // exchange
            data[row][col] = data[prow][pcol];
            row = prow;
            col = pcol;
        } while (row > 0);
        data[row][col] = pair;
    }
}

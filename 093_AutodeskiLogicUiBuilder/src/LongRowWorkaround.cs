/*
 * Splits a control row that holds too many items into several rows of at most eight. Each new row
 * sits alone in its own borderless group. The group and row copy the original row spec's contents
 * font and text location, and each gets a fresh GUID name. IsNeeded selects rows with 9 to 63
 * items; TooManyToHandle flags 64 or more, which this split does not cover.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.iLogic.UiBuilder
{
    using Autodesk.iLogic.UiBuilderCore.Data;

    using System.Collections.Generic;

    internal class LongRowWorkaround
    {
        const int MaxPerRow = 8;

        internal static bool IsNeeded(ControlRow row)
        {
            return ((row.RowSpec.ItemCount > MaxPerRow) && (row.RowSpec.ItemCount < 8 * MaxPerRow));
        }

        internal static bool TooManyToHandle(int maxCount)
        {
            return maxCount >= (8 * MaxPerRow);
        }

        internal static IList<UiElement> GetSubstituteItems(ControlRow row)
        {
            var origItems = row.Items;
            // The row count rounds up. For example, 19 items give 19 / 8 = 2 with remainder 3, so
            // there are three rows of 8, 8 and 3 items.
            int numRows = row.ItemCount / MaxPerRow;
            if (row.ItemCount % MaxPerRow != 0)
            {
                numRows++;
            }

            int count = 0;
            var substitutes = new List<UiElement>(numRows);
            for (int i = 0; i < numRows; i++)
            {
                var virtualGroupSpec = new ControlGroupSpec() { BordersVisible = false };
                virtualGroupSpec.ContentsFont = row.RowSpec.ContentsFont;
                virtualGroupSpec.ContentsTextLocation = row.RowSpec.ContentsTextLocation;
                virtualGroupSpec.Name = Guid.NewGuid().ToString(); // should not create duplicated name

                var virtualRowSpec = new ControlRowSpec();
                virtualRowSpec.ContentsFont = row.RowSpec.ContentsFont;
                virtualRowSpec.ContentsTextLocation = row.RowSpec.ContentsTextLocation;
                virtualRowSpec.Name = Guid.NewGuid().ToString(); // should not create duplicated name

                var virtualRow = new ControlRow(virtualRowSpec);

                // count carries over between outer passes, so each new row continues where the
                // previous one stopped.
                for (int j = 0; j < MaxPerRow && count < origItems.Count; count++, j++)
                {
                    // Each item is added to both the spec tree and the element tree, which keeps
                    // the new row's spec and its elements in step.
                    virtualRowSpec.Add(origItems[count].UiElementSpec);
                    virtualRow.AddElementOnly(origItems[count]);
                }

                var virtualGroup = new ControlGroup(virtualGroupSpec);
                // The group holds only this one row, in its spec and in its elements alike.
                virtualGroupSpec.Add(virtualRowSpec);

                virtualGroup.AddElementOnly(virtualRow);
                substitutes.Add(virtualGroup);
            }
            return substitutes;
        }
    }
}

/*
 * Exposes the civil alignment state through static calls on the native alignment element class, so
 * no instance data is ever read. The enabled option and the active alignment index can be read and
 * written. Any reports whether alignments exist, and GetAlignments wraps each native alignment in
 * a new CivilAlignment. The getters and Any call GC.KeepAlive on the instance after their native
 * read.
 */
using Autodesk.Pelvotor.Api.Interop;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

#nullable disable
namespace Autodesk.Pelvotor.Api.DocumentParts;

public class DocumentAlignments
{
  [SuppressMessage("Microsoft.Performance", "CA1822:ThisIsNeverUsed", Justification = "This will probably require the document in the future")]
  public bool Enabled
  {
    [return: MarshalAs(UnmanagedType.U1)] get
    {
      bool optionEnabled = LcOpCivilAlignmentElement.GetOptionEnabled();
      GC.KeepAlive((object) this);
      return optionEnabled;
    }
    [param: MarshalAs(UnmanagedType.U1)] set => LcOpCivilAlignmentElement.SetOptionEnabled(value);
  }

  [SuppressMessage("Microsoft.Performance", "CA1822:ThisIsNeverUsed", Justification = "This will probably require the document in the future")]
  public int ActiveAlignmentIndex
  {
    get
    {
      int activeAlignment = LcOpCivilAlignmentElement.GetActiveAlignment();
      GC.KeepAlive((object) this);
      return activeAlignment;
    }
    // The index is handed straight to the native side with no range check here.
    set => LcOpCivilAlignmentElement.SetActiveAlignment(value);
  }

  [SuppressMessage("Microsoft.Performance", "CA1822:ThisIsNeverUsed", Justification = "This will probably require the document in the future")]
  [return: MarshalAs(UnmanagedType.U1)]
  public bool Any()
  {
    bool hasAlignments = LcOpCivilAlignmentElement.HasAlignments();
    GC.KeepAlive((object) this);
    return hasAlignments;
  }

  [SuppressMessage("Microsoft.Design", "CA1024", Justification = "This is heavy weight enough, so don't look like a simple value")]
  [SuppressMessage("Microsoft.Performance", "CA1822:ThisIsNeverUsed", Justification = "This will probably require the document in the future")]
  public IEnumerable<CivilAlignment> GetAlignments()
  {
    // Each call builds a fresh list of new wrappers by fetching indices 0 to count minus 1. For a
    // count of 3 it wraps alignments 0, 1 and 2.
    List<CivilAlignment> alignments = new List<CivilAlignment>();
    int alignmentsCount = LcOpCivilAlignmentElement.GetAlignmentsCount();
    int index = 0;
    // The guard is needed because a do-while runs its body before the test. Without it, a count of
    // zero or less would still request index 0; with it, that case returns an empty list.
    if (0 < alignmentsCount)
    {
      do
      {
        LcOpICivilAlignment alignment1 = LcOpCivilAlignmentElement.GetAlignment(index);
        CivilAlignment alignment2 = new CivilAlignment(alignment1);
        alignments.Add(alignment2);
        ++index;
      }
      while (index < alignmentsCount);
    }
    return (IEnumerable<CivilAlignment>) alignments;
  }

  internal DocumentAlignments()
  {
  }
}

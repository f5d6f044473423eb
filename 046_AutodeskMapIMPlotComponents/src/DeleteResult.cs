/*
 * Possible answers to a delete prompt, including yes to all.
 */
namespace Autodesk.Map.IM.Plot.Components
{
  internal enum DeleteResult
  {
    Yes = 0,
    YesToAll = 1,
    No = 2,
    Cancel = 3
  }
}

/*
 * Splits an occurrence name at its last colon into name and instance number, so "A:B:2" gives "2"
 * and "A:B"; with no colon the number is empty and the name is unchanged.
 */
namespace iLogic
{
  public static class CadComponentName
  {
    public static string GetInstanceNumber(string compoName)
    {
      int iInstanceSeparator = compoName.LastIndexOf(':');
      if (iInstanceSeparator < 0)
      {
        return string.Empty;
      }

      string instanceNum = compoName.Substring(iInstanceSeparator + 1);
      return instanceNum;
    }

    public static string RemoveInstanceNumber(string compoName)
    {
      int iInstanceSeparator = compoName.LastIndexOf(':');
      if (iInstanceSeparator < 0)
      {
        return compoName;
      }

      string compNameOnly = compoName.Substring(0, iInstanceSeparator);
      return compNameOnly;
    }

  }
}

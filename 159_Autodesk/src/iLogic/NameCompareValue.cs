/*
 * Holds one triple of name, comparison operator and value, and tests a candidate value against it.
 * ParseArgs groups a flat argument array into such triples, and Difference reports whether a value
 * satisfies a triple and how far it is from the stored value.
 */
using System;
using System.Collections.Generic;

namespace iLogic
{
   public class NameCompareValue
   {
      #region member variables

      public string m_name;

      public string m_compare;

      public object m_value;

      /// <summary>
      /// Starts at -1; nothing in this class assigns it afterwards.
      /// </summary>
      public int m_index;

      #endregion

      #region constructor

      public NameCompareValue()
      {
         m_index = -1;
      }

      #endregion

      #region public member functions

      /// <summary>
      /// For string values, Contains (operator name matched ignoring case) sets isOK when rVal
      /// includes the text ignoring case and returns the absolute length difference. Any other
      /// operator requires an exact ordinal match and returns the absolute String.Compare result.
      /// For numbers, operators must match exactly, eps loosens or tightens each bound, and an
      /// unknown operator leaves isOK false. Example: stored 10, rVal 10.0005 and eps 0.001 give
      /// diff 0.0005, so = and &gt;= pass while &lt; and &gt; fail.
      /// </summary>
      public double Difference(object rVal, double eps, ref bool isOK)
      {
         double diff;
         if (m_value is string)
         {
            string searchStr = (string)m_value;
            int diffLen = 1;

            string specialDiff = Convert.ToString(rVal);
            if (string.Equals(m_compare, "Contains", StringComparison.OrdinalIgnoreCase))
            {
               diffLen = specialDiff.Length - searchStr.Length;
               int index = specialDiff.IndexOf(searchStr, StringComparison.OrdinalIgnoreCase);
               isOK = index >= 0;
               return Math.Abs(diffLen);
            }

            diffLen = String.Compare(specialDiff, searchStr, StringComparison.Ordinal);
            isOK = (diffLen == 0);
            return Math.Abs(diffLen);
         }

         diff = Convert.ToDouble(rVal) - Convert.ToDouble(m_value);

         isOK = false;
         if (m_compare == "=")
         {
            isOK = Math.Abs(diff) < eps;
         }
         else if (m_compare == "<=")
         {
            isOK = diff <= eps;
         }
         else if (m_compare == "<")
         {
            isOK = diff < -eps;
         }
         else if (m_compare == ">=")
         {
            isOK = diff >= -eps;
         }
         else if (m_compare == ">")
         {
            isOK = diff > eps;
         }

         return Math.Abs(diff);
      }

      /// <summary>
      /// Every third argument completes a triple and adds it. One or two trailing arguments are
      /// dropped but still counted, so seven arguments give two specs and return 7.
      /// </summary>
      public static int ParseArgs(object[] sizeArgs, List<NameCompareValue> compareSpecs)
      {
         int index = 0;
         NameCompareValue pOrd = null;
         foreach (object sizeArg in sizeArgs)
         {
            if (0 == (index % 3))
            {
               // this is a name /variable
               pOrd = new NameCompareValue();
               pOrd.m_name = Convert.ToString(sizeArg);
            }
            else if (1 == (index % 3))
            {
               pOrd.m_compare = Convert.ToString(sizeArg);
            }
            else if (2 == (index % 3))
            {
               pOrd.m_value = sizeArg;

               compareSpecs.Add(pOrd);
            }

            ++index;
         }

         return index;
      }

      #endregion // public member functions
   }
}

/*
 * Decides whether two Inventor objects denote the same thing. Documents, parameters and attribute
 * sets are first compared by reference, and only when extendedTest is true do they fall back to
 * comparing identifying fields. Parameters and attribute sets then walk up to their owning
 * documents and reuse DocsAreEqual. Object collections are compared as unordered sets of their
 * members.
 */
using System;
using System.Collections.Generic;
using Inventor;

namespace iLogic
{
  public static class CadObjectsEquivalence
  {
    public static bool DocsAreEqual(Inventor.Document docA, Inventor.Document docB, bool extendedTest)
    {
      if (docA == docB)
      {
        return true;
      }

      // Without extendedTest only reference identity counts, and a null never equals a non-null
      // document.
      if (!extendedTest || (docA == null) || (docB == null))
      {
        return false;
      }

      if (docA.DocumentType != docB.DocumentType)
      {
        return false;
      }

      // Type, InternalName and FullDocumentName must all match, and the string comparisons are
      // ordinal and case-sensitive.
      if (docA.InternalName != docB.InternalName)
      {
        return false;
      }

      if (docA.FullDocumentName != docB.FullDocumentName)
      {
        return false;
      }

      return true;
    }

    private static bool ValuesAreEqual(Inventor.Parameter paramA, Inventor.Parameter paramB)
    {
      object valA = paramA.Value;
      object valB = paramB.Value;
      if (valA is double)
      {
        if (!(valB is double))
        {
          return false;
        }

        // An absolute tolerance of 1e-15: a difference of 2e-16 counts as equal, while a
        // difference of 1e-14 does not.
        double comparison = (double)valA - (double)valB; 
        return Math.Abs(comparison) <= 1e-15;
      }
      else if (valA is bool)
      {
        if (!(valB is bool))
        {
          return false;
        }

        bool boolA = (bool)valA;
        bool boolB = (bool)valB;
        return boolA == boolB;
      }
      else if (valA is string)
      {
        if (!(valB is string))
        {
          return false;
        }

        string strA = (string)valA;
        string strB = (string)valB;
        return strA == strB;
      }

      // Values of any type other than double, bool or string, including null, are never equal, not
      // even to themselves.
      return false;
    }

    public static bool ParametersAreEqual(Inventor.Parameter paramA, Inventor.Parameter paramB, bool extendedTest)
    {
      if (paramA == paramB)
      {
        return true;
      }

      if (!extendedTest || (paramA == null) || (paramB == null))
      {
        return false;
      }

      // Name, value and owning document must all match, and they are checked in that order.
      if (paramA.Name != paramB.Name)
      {
        return false;
      }

      if (!ValuesAreEqual(paramA, paramB))
      {
        return false;
      }

      if ((paramA.Parent == null) || (paramB.Parent == null))
      {
        return false;
      }

      // A parent that is not a Document, for example a parameter owned by a
      // component definition, makes the parameters unequal.
      Document docA = paramA.Parent as Document;
      Document docB = paramB.Parent as Document;
      if ((docA == null) || (docB == null))
      {
        return false;
      }

      if (!DocsAreEqual(docA, docB, extendedTest))
      {
        // Documents are not equal, this means parameters are not equal.
        return false;
      }

      return true;
    }

    public static bool AttributeSetsAreEqual(Inventor.AttributeSet setA, Inventor.AttributeSet setB, bool extendedTest)
    {
      if (setA == setB)
      {
        return true;
      }

      if (!extendedTest || (setA == null) || (setB == null))
      {
        return false;
      }

      // Any Inventor exception raised during the walk makes the sets unequal instead of
      // propagating.
      try
      {
        // Requires equal names, equal attribute counts, equal sizes of the owning AttributeSets
        // collections and equal owning documents; the attribute contents are not compared.
        if (setA.Name == setB.Name)
        {
          if (setA.Count == setB.Count)
          {
            AttributeSets setsA = setA.Parent as AttributeSets;
            AttributeSets setsB = setB.Parent as AttributeSets;
            if ((setsA == null) || (setsB == null))
            {
              return false;
            }

            if (setsA.Count == setsB.Count)
            {
              Document docA = setsA.Parent as Document;
              Document docB = setsB.Parent as Document;
              if ((docA == null) || (docB == null))
              {
                return false;
              }

              if (DocsAreEqual(docA, docB, extendedTest))
              {
                return true;
              }
            }
          }
        }
      }
      catch
      {
        // ignore any Inventor exceptions
      }

      return false;
    }

    // Object Collections
    public static bool ObjectCollectionsAreEqual(ObjectCollection col1, ObjectCollection col2)
    {
      HashSet<object> setCol1 = new HashSet<object>();
      HashSet<object> setCol2 = new HashSet<object>();

      // Counts are compared first, and a null collection throws here.
      if (col1.Count != col2.Count)
      {
        return false;
      }

      // Inventor collections are indexed from 1. The sets drop order and duplicates, so {a, a, b}
      // and {a, b, b} compare equal, and members are matched by each object's own Equals.
      for (int i = 1; i <= col1.Count; i++ )
      {
        setCol1.Add(col1[i]);
        setCol2.Add(col2[i]);
      }

      return setCol1.SetEquals(setCol2);
    }

  }
}

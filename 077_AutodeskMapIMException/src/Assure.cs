namespace Autodesk.Map.IM.Exception
{
  /// <summary>
  /// Static methods used to check various conditions.
  /// </summary>
  public static class Assure
  {
    /// <summary>
    /// Assert that <paramref name="expression"/> is <c>true</c>.
    /// </summary>
    /// <param name="expression">
    /// The expression to test.
    /// </param>
    public static void True(bool expression)
    {
      // Every failing check throws AssertionException, whose message is always prefixed "Internal
      // error: Assertion failed", so callers can tell broken internal invariants apart from
      // user-facing failures.
      if (!expression)
      {
        throw new AssertionException("Expression not true.");
      }
    }

    /// <summary>
    /// Assert that <paramref name="expression"/> is <c>true</c>.
    /// </summary>
    /// <param name="expression">
    /// The expression to test.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="expression"/> is <c>false</c>. Can be <c>null</c>.
    /// </param>
    public static void True(bool expression, string message)
    {
      // Only the failure branch touches the message, so a null message costs nothing while the
      // expression holds.
      if (!expression)
      {
        throw new AssertionException(message);
      }
    }

    /// <summary>
    /// Assert that <paramref name="expression"/> is <c>true</c>.
    /// </summary>
    /// <param name="expression">
    /// The expression to test.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="expression"/> is <c>false</c>. Can be <c>null</c>.
    /// </param>
    /// <param name="parameters">
    /// An array of strings to use in formatting <paramref name="message"/>. Can be <c>null</c>.
    /// </param>
    public static void True(bool expression, string message, params object[] parameters)
    {
      // The message is run through string.Format only when the check fails, so building the
      // arguments is the only cost on the passing path.
      if (!expression)
      {
        // Braces in the message must match the parameters; a placeholder with no argument throws
        // FormatException instead of the assertion.
        throw new AssertionException(message, parameters);
      }
    }

    /// <summary>
    /// Assert that <paramref name="expression"/> is <c>false</c>.
    /// </summary>
    /// <param name="expression">
    /// The expression to test.
    /// </param>
    public static void False(bool expression)
    {
      // Mirror of True: the exception is raised when the expression holds.
      if (expression)
      {
        throw new AssertionException("Expression not false.");
      }
    }

    /// <summary>
    /// Assert that <paramref name="expression"/> is <c>false</c>.
    /// </summary>
    /// <param name="expression">
    /// The expression to test.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="expression"/> is <c>true</c>. Can be <c>null</c>.
    /// </param>
    public static void False(bool expression, string message)
    {
      if (expression)
      {
        throw new AssertionException(message);
      }
    }

    /// <summary>
    /// Assert that <paramref name="expression"/> is <c>false</c>.
    /// </summary>
    /// <param name="expression">
    /// The expression to test.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="expression"/> is <c>true</c>. Can be <c>null</c>.
    /// </param>
    /// <param name="parameters">
    /// An array of strings to use in formatting <paramref name="message"/>. Can be <c>null</c>.
    /// </param>
    public static void False(bool expression, string message, params object[] parameters)
    {
      if (expression)
      {
        throw new AssertionException(message, parameters);
      }
    }

    /// <summary>
    /// Assert that <paramref name="obj"/> is <c>null</c>.
    /// </summary>
    /// <param name="obj">
    /// The object to test.
    /// </param>
    public static void Null(object obj)
    {
      // Reference test only; a boxed default value such as 0 is not null and fails this check.
      if (obj != null)
      {
        throw new AssertionException("Object not null.");
      }
    }

    /// <summary>
    /// Assert that <paramref name="obj"/> is <c>null</c>.
    /// </summary>
    /// <param name="obj">
    /// The object to test.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="obj"/> is not <c>null</c>. Can be <c>null</c>.
    /// </param>
    public static void Null(object obj, string message)
    {
      if (obj != null)
      {
        throw new AssertionException(message);
      }
    }

    /// <summary>
    /// Assert that <paramref name="obj"/> is <c>null</c>.
    /// </summary>
    /// <param name="obj">
    /// The object to test.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="obj"/> is not <c>null</c>. Can be <c>null</c>.
    /// </param>
    /// <param name="parameters">
    /// An array of strings to use in formatting <paramref name="message"/>. Can be <c>null</c>.
    /// </param>
    public static void Null(object obj, string message, params object[] parameters)
    {
      if (obj != null)
      {
        throw new AssertionException(message, parameters);
      }
    }

    /// <summary>
    /// Assert that <paramref name="obj"/> is not <c>null</c>.
    /// </summary>
    /// <param name="obj">
    /// The object to test.
    /// </param>
    public static void NotNull(object obj)
    {
      // Use this where a null would otherwise surface later as a NullReferenceException far from
      // its cause.
      if (obj == null)
      {
        throw new AssertionException("Object null.");
      }
    }

    /// <summary>
    /// Assert that <paramref name="obj"/> is not <c>null</c>.
    /// </summary>
    /// <param name="obj">
    /// The object to test.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="obj"/> is <c>null</c>. Can be <c>null</c>.
    /// </param>
    public static void NotNull(object obj, string message)
    {
      if (obj == null)
      {
        throw new AssertionException(message);
      }
    }

    /// <summary>
    /// Assert that <paramref name="obj"/> is not <c>null</c>.
    /// </summary>
    /// <param name="obj">
    /// The object to test.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="obj"/> is <c>null</c>. Can be <c>null</c>.
    /// </param>
    /// <param name="parameters">
    /// An array of strings to use in formatting <paramref name="message"/>. Can be <c>null</c>.
    /// </param>
    public static void NotNull(object obj, string message, params object[] parameters)
    {
      if (obj == null)
      {
        throw new AssertionException(message, parameters);
      }
    }

    /// <summary>
    /// Assert that <paramref name="intOne"/> is equal to <paramref name="intTwo"/>.
    /// </summary>
    /// <param name="intOne">
    /// Integer to compare.
    /// </param>
    /// <param name="intTwo">
    /// Other integer to compare.
    /// </param>
    public static void Equals(int intOne, int intTwo)
    {
      if (intOne != intTwo)
      {
        // Both values go into the default message so the log shows the mismatch, e.g. "Integers
        // not equal: 3, 4.".
        throw new AssertionException("Integers not equal: {0}, {1}.", intOne, intTwo);
      }
    }

    /// <summary>
    /// Assert that <paramref name="intOne"/> is equal to <paramref name="intTwo"/>.
    /// </summary>
    /// <param name="intOne">
    /// Integer to compare.
    /// </param>
    /// <param name="intTwo">
    /// Other integer to compare.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="intOne"/> is not equal
    /// to <paramref name="intTwo"/>. Can be <c>null</c>.
    /// </param>
    public static void Equals(int intOne, int intTwo, string message)
    {
      if (intOne != intTwo)
      {
        throw new AssertionException(message);
      }
    }

    /// <summary>
    /// Assert that <paramref name="intOne"/> is equal to <paramref name="intTwo"/>.
    /// </summary>
    /// <param name="intOne">
    /// Integer to compare.
    /// </param>
    /// <param name="intTwo">
    /// Other integer to compare.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="intOne"/> is not equal
    /// to <paramref name="intTwo"/>. Can be <c>null</c>.
    /// </param>
    /// <param name="parameters">
    /// An array of strings to use in formatting <paramref name="message"/>. Can be <c>>null</c>.
    /// </param>
    public static void Equals(int intOne, int intTwo, string message, params object[] parameters)
    {
      if (intOne != intTwo)
      {
        throw new AssertionException(message, parameters);
      }
    }

    /// <summary>
    /// Assert that <paramref name="longOne"/> is equal to <paramref name="longTwo"/>.
    /// </summary>
    /// <param name="longOne">
    /// Long integer to compare.
    /// </param>
    /// <param name="longTwo">
    /// Other long ineter to compare.
    /// </param>
    public static void Equals(long longOne, long longTwo)
    {
      if (longOne != longTwo)
      {
        // The long overload keeps wide values from being narrowed to int before the comparison.
        throw new AssertionException("Longs not equal: {0}, {1}.", longOne, longTwo);
      }
    }

    /// <summary>
    /// Assert that <paramref name="longOne"/> is equal to <paramref name="longTwo"/>.
    /// </summary>
    /// <param name="longOne">
    /// Long integer to compare.
    /// </param>
    /// <param name="longTwo">
    /// Other long ineter to compare.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="longOne"/> is not equal
    /// to <paramref name="longTwo"/>. Can be <c>null</c>.
    /// </param>
    public static void Equals(long longOne, long longTwo, string message)
    {
      if (longOne != longTwo)
      {
        throw new AssertionException(message);
      }
    }

    /// <summary>
    /// Assert that <paramref name="longOne"/> is equal to <paramref name="longTwo"/>.
    /// </summary>
    /// <param name="longOne">
    /// Long integer to compare.
    /// </param>
    /// <param name="longTwo">
    /// Other long ineter to compare.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="longOne"/> is not equal
    /// to <paramref name="longTwo"/>. Can be <c>null</c>.
    /// </param>
    /// <param name="parameters">
    /// An array of strings to use in formatting <paramref name="message"/>. Can be <c>>null</c>.
    /// </param>
    public static void Equals(long longOne, long longTwo, string message, params object[] parameters)
    {
      if (longOne != longTwo)
      {
        throw new AssertionException(message, parameters);
      }
    }

    /// <summary>
    /// Assert that <paramref name="objectOne"/> is equal to <paramref name="objectTwo"/>.
    /// </summary>
    /// <param name="objectOne">
    /// Object to compare.
    /// </param>
    /// <param name="objectTwo">
    /// Other object to compare.
    /// </param>
    public static void Equals(object objectOne, object objectTwo)
    {
      // A shared reference or two nulls count as equal. Otherwise Equals is called on whichever
      // side is not null; when only objectOne is null, objectTwo.Equals(null) decides the result.
      if (objectOne != objectTwo && !(objectOne != null ? objectOne.Equals(objectTwo) : objectTwo.Equals(objectOne)))
      {
        // Values are formatted with ToString, so a null argument shows as an empty string in the
        // message.
        throw new AssertionException("Objects not equal: {0}, {1}.", objectOne, objectTwo);
      }
    }

    /// <summary>
    /// Assert that <paramref name="objectOne"/> is equal to <paramref name="objectTwo"/>.
    /// </summary>
    /// <param name="objectOne">
    /// Object to compare.
    /// </param>
    /// <param name="objectTwo">
    /// Other object to compare.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="objectOne"/> is not equal
    /// to <paramref name="objectTwo"/>. Can be <c>null</c>.
    /// </param>
    public static void Equals(object objectOne, object objectTwo, string message)
    {
      // Same equality rule as the two-argument overload: same reference first, then Equals on the
      // non-null side.
      if (objectOne != objectTwo && !(objectOne != null ? objectOne.Equals(objectTwo) : objectTwo.Equals(objectOne)))
      {
        throw new AssertionException(message);
      }
    }

    /// <summary>
    /// Assert that <paramref name="objectOne"/> is equal to <paramref name="objectTwo"/>.
    /// </summary>
    /// <param name="objectOne">
    /// Object to compare.
    /// </param>
    /// <param name="objectTwo">
    /// Other object to compare.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="objectOne"/> is not equal
    /// to <paramref name="objectTwo"/>. Can be <c>null</c>.
    /// </param>
    /// <param name="parameters">
    /// An array of strings to use in formatting <paramref name="message"/>. Can be <c>null</c>.
    /// </param>
    public static void Equals(object objectOne, object objectTwo, string message, params object[] parameters)
    {
      // Same equality rule as the other object overloads.
      if (objectOne != objectTwo && !(objectOne != null ? objectOne.Equals(objectTwo) : objectTwo.Equals(objectOne)))
      {
        throw new AssertionException(message, parameters);
      }
    }

    /// <summary>
    /// Assert that <paramref name="intOne"/> is not equal to <paramref name="intTwo"/>.
    /// </summary>
    /// <param name="intOne">
    /// Integer to compare.
    /// </param>
    /// <param name="intTwo">
    /// Other integer to compare.
    /// </param>
    public static void NotEquals(int intOne, int intTwo)
    {
      if (intOne == intTwo)
      {
        // Only one value is printed because the two are identical.
        throw new AssertionException("Integers equal: {0}.", intOne);
      }
    }

    /// <summary>
    /// Assert that <paramref name="intOne"/> is not equal to <paramref name="intTwo"/>.
    /// </summary>
    /// <param name="intOne">
    /// Integer to compare.
    /// </param>
    /// <param name="intTwo">
    /// Other integer to compare.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="intOne"/> is equal
    /// to <paramref name="intTwo"/>. Can be <c>null</c>.
    /// </param>
    public static void NotEquals(int intOne, int intTwo, string message)
    {
      if (intOne == intTwo)
      {
        throw new AssertionException(message);
      }
    }

    /// <summary>
    /// Assert that <paramref name="intOne"/> is not equal to <paramref name="intTwo"/>.
    /// </summary>
    /// <param name="intOne">
    /// Integer to compare.
    /// </param>
    /// <param name="intTwo">
    /// Other integer to compare.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="intOne"/> is equal
    /// to <paramref name="intTwo"/>. Can be <c>null</c>.
    /// </param>
    /// <param name="parameters">
    /// An array of strings to use in formatting <paramref name="message"/>. Can be <c>>null</c>.
    /// </param>
    public static void NotEquals(int intOne, int intTwo, string message, params object[] parameters)
    {
      if (intOne == intTwo)
      {
        throw new AssertionException(message, parameters);
      }
    }

    /// <summary>
    /// Assert that <paramref name="longOne"/> is not equal to <paramref name="longTwo"/>.
    /// </summary>
    /// <param name="longOne">
    /// Long integer to compare.
    /// </param>
    /// <param name="longTwo">
    /// Other long ineter to compare.
    /// </param>
    public static void NotEquals(long longOne, long longTwo)
    {
      if (longOne == longTwo)
      {
        throw new AssertionException("Longs equal: {0}.", longOne);
      }
    }

    /// <summary>
    /// Assert that <paramref name="longOne"/> is not equal to <paramref name="longTwo"/>.
    /// </summary>
    /// <param name="longOne">
    /// Long integer to compare.
    /// </param>
    /// <param name="longTwo">
    /// Other long ineter to compare.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="longOne"/> equals
    /// to <paramref name="longTwo"/>. Can be <c>null</c>.
    /// </param>
    public static void NotEquals(long longOne, long longTwo, string message)
    {
      if (longOne == longTwo)
      {
        throw new AssertionException(message);
      }
    }

    /// <summary>
    /// Assert that <paramref name="longOne"/> is not equal to <paramref name="longTwo"/>.
    /// </summary>
    /// <param name="longOne">
    /// Long integer to compare.
    /// </param>
    /// <param name="longTwo">
    /// Other long ineter to compare.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="longOne"/> equals
    /// to <paramref name="longTwo"/>. Can be <c>null</c>.
    /// </param>
    /// <param name="parameters">
    /// An array of strings to use in formatting <paramref name="message"/>. Can be <c>>null</c>.
    /// </param>
    public static void NotEquals(long longOne, long longTwo, string message, params object[] parameters)
    {
      if (longOne == longTwo)
      {
        throw new AssertionException(message, parameters);
      }
    }

    /// <summary>
    /// Assert that <paramref name="objectOne"/> is not equal to <paramref name="objectTwo"/>.
    /// </summary>
    /// <param name="objectOne">
    /// Object to compare.
    /// </param>
    /// <param name="objectTwo">
    /// Other object to compare.
    /// </param>
    public static void NotEquals(object objectOne, object objectTwo)
    {
      // Fails on the same reference, both null, or Equals returning true, the exact complement of
      // the object Equals check.
      if (objectOne == objectTwo || (objectOne != null ? objectOne.Equals(objectTwo) : objectTwo.Equals(objectOne)))
      {
        throw new AssertionException("Objects equal: {0}, {1}.", objectOne, objectTwo);
      }
    }

    /// <summary>
    /// Assert that <paramref name="objectOne"/> is not equal to <paramref name="objectTwo"/>.
    /// </summary>
    /// <param name="objectOne">
    /// Object to compare.
    /// </param>
    /// <param name="objectTwo">
    /// Other object to compare.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="objectOne"/> is equal
    /// to <paramref name="objectTwo"/>. Can be <c>null</c>.
    /// </param>
    public static void NotEquals(object objectOne, object objectTwo, string message)
    {
      // Same test as the two-argument NotEquals.
      if (objectOne == objectTwo || (objectOne != null ? objectOne.Equals(objectTwo) : objectTwo.Equals(objectOne)))
      {
        throw new AssertionException(message);
      }
    }

    /// <summary>
    /// Assert that <paramref name="objectOne"/> is not equal to <paramref name="objectTwo"/>.
    /// </summary>
    /// <param name="objectOne">
    /// Object to compare.
    /// </param>
    /// <param name="objectTwo">
    /// Other object to compare.
    /// </param>
    /// <param name="message">
    /// The message to include in exception if <paramref name="objectOne"/> is equal
    /// to <paramref name="objectTwo"/>. Can be <c>null</c>.
    /// </param>
    /// <param name="parameters">
    /// An array of strings to use in formatting <paramref name="message"/>. Can be <c>null</c>.
    /// </param>
    public static void NotEquals(object objectOne, object objectTwo, string message, params object[] parameters)
    {
      // Same test as the two-argument NotEquals.
      if (objectOne == objectTwo || (objectOne != null ? objectOne.Equals(objectTwo) : objectTwo.Equals(objectOne)))
      {
        throw new AssertionException(message, parameters);
      }
    }

    /// <summary>
    /// Fail unconditionally.
    /// </summary>
    public static void Fail()
    {
      // Use on branches that must be unreachable; it always throws.
      throw new AssertionException("Fail().");
    }

    /// <summary>
    /// Fail unconditionally.
    /// </summary>
    /// <param name="message">
    /// The message to include in exception. Can be <c>null</c>.
    /// </param>
    public static void Fail(string message)
    {
      throw new AssertionException(message);
    }

    /// <summary>
    /// Fail unconditionally.
    /// </summary>
    /// <param name="message">
    /// The message to include in exception. Can be <c>null</c>.
    /// </param>
    /// <param name="parameters">
    /// An array of strings to use in formatting <paramref name="message"/>. Can be <c>null</c>.
    /// </param>
    public static void Fail(string message, params object[] parameters)
    {
      // The parameters are formatted into the message before the exception is built, the same as
      // in the conditional overloads.
      throw new AssertionException(message, parameters);
    }
  }
}

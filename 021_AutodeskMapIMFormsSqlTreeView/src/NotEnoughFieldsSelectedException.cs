/*
 * Carries a tree statement's select text when that statement returns too few values; the message
 * names the statement.
 */
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using System;

namespace Autodesk.Map.IM.Forms.SqlTreeView {
  [Serializable]
  public class NotEnoughFieldsSelectedException : IndustryModelException {
    public NotEnoughFieldsSelectedException([NotNull] TreeStatement statement)
      : base(string.Format(Properties.Resources.TreeViewStatementDoesNotReturnEnoughValues, statement == null ? string.Empty : statement.Name)) {
      // The base call runs first, so a null statement gives an empty name before this throws.
      if (statement == null)
        throw new ArgumentNullException("statement");
      SelectStatement = statement.SelectStatement;
    }

    [IndustryModelExceptionExtraInfo]
    public string SelectStatement { get; private set; }
  }
}

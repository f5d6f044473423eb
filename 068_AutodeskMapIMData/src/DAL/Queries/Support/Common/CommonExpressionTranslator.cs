/*
 * Turns abstract query expressions into SQL text with numbered {n} placeholders or, where an
 * operand cannot be computed by the database, into client-side transformations that read extra
 * selected columns from each record. Constants, parameters, case expressions and operators
 * wrapping them can come back unfinished, so their database type, .NET type and metadata are
 * settled later, when an enclosing expression finalizes them with its own hints. The Apply and
 * Combine helpers carry that deferral upward, bracket operands by precedence, renumber
 * placeholders and choose between the server route and the client route. Field lookups read the
 * alias map, table map and FROM list handed to the constructor, and the condition translator is
 * created on first need and reused.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Tools.Delegates;
using Autodesk.Map.IM.Data.DAL.Schema;
using System.Globalization;
namespace Autodesk.Map.IM.Data.DAL.Queries.Support.Common
{
  /// <summary>
  /// The public translation methods and many helpers are virtual, so a subclass can replace a
  /// single step, such as the simple-value limits or the type merge, and keep the finalization and
  /// bracketing logic.
  /// </summary>
  public class CommonExpressionTranslator : IExpressionTranslator
  {
    /// <summary>
    /// Apply calls it with index 0 for its single operand; Combine calls it with 0 for the left and
    /// 1 for the right finalized operand. Returning true puts that operand in parentheses even
    /// where the precedence rule would leave it bare, as TranslateSubtract does for a right operand
    /// whose text starts with a minus sign.
    /// </summary>
    protected delegate bool AddBrackets(int index, FinalizedCommonTranslatedExpression expression);

    /// <summary>
    /// Receives this translator, so the condition translator it builds can send the expressions
    /// inside conditions back through it; GetConditionTranslator calls it on first need and keeps
    /// the result.
    /// </summary>
    public delegate CommonConditionTranslator GetConditionTranslatorDelegate(CommonExpressionTranslator expressionTranslator);
    
    /// <summary>
    /// Called again on each GetSqlBuilder call; no builder instance is stored in this class.
    /// </summary>
    private readonly GetSqlBuilderDelegate getSqlBuilder;
    private readonly GetConditionTranslatorDelegate getConditionTranslator;
    /// <summary>
    /// Filled by GetConditionTranslator on first use; a null result from the delegate is not
    /// stored, so the delegate is asked again on the next call.
    /// </summary>
    private CommonConditionTranslator cachedConditionTranslator;

    /// <summary>
    /// These three lookups are held by reference, not copied, so entries that the owning query
    /// translator adds after construction are seen by GetQueriedItem, GetAttributeFor and
    /// subclasses.
    /// </summary>
    private readonly IDictionary<string, CommonQueryTranslator.TranslatedQueryTable> proposedAliasToTranslated;
    private readonly IDictionary<AbstractQueryTable, CommonQueryTranslator.TranslatedQueryTable> queryTableToTranslated;
    private readonly IList<CommonQueryTranslator.TranslatedQueryTable> from;

    public CommonExpressionTranslator([NotNull] GetSqlBuilderDelegate getSqlBuilder,
                                      [NotNull] GetConditionTranslatorDelegate getConditionTranslator,
                                      [NotNull] IDictionary<string, CommonQueryTranslator.TranslatedQueryTable> proposedAliasToTranslated,
                                      [NotNull] IDictionary<AbstractQueryTable, CommonQueryTranslator.TranslatedQueryTable> queryTableToTranslated,
                                      [NotNull] IList<CommonQueryTranslator.TranslatedQueryTable> from)
    {
      // Every argument is mandatory; a null fails here rather than later inside a delegate call or
      // a table lookup.
      if (getSqlBuilder == null) throw new ArgumentNullException("getSqlBuilder");
      if (getConditionTranslator == null) throw new ArgumentNullException("getConditionTranslator");
      if (proposedAliasToTranslated == null) throw new ArgumentNullException("proposedAliasToTranslated");
      if (queryTableToTranslated == null) throw new ArgumentNullException("queryTableToTranslated");
      if (from == null) throw new ArgumentNullException("from");

      this.getSqlBuilder = getSqlBuilder;
      this.getConditionTranslator = getConditionTranslator;
      this.proposedAliasToTranslated = proposedAliasToTranslated;
      this.queryTableToTranslated = queryTableToTranslated;
      this.from = from;
    }

    #region Properties

    /// <summary>
    /// Protected access for subclasses to the same instances the constructor received.
    /// </summary>
    protected IDictionary<string, CommonQueryTranslator.TranslatedQueryTable> ProposedAliasToTranslated
    {
      get { return proposedAliasToTranslated; }
    }

    protected IDictionary<AbstractQueryTable, CommonQueryTranslator.TranslatedQueryTable> QueryTableToTranslated
    {
      get { return queryTableToTranslated; }
    }

    protected IList<CommonQueryTranslator.TranslatedQueryTable> From
    {
      get { return from; }
    }

    #endregion


    #region IExpressionTranslator Members

    // ParameterType is deprecated, so usage is deprecated as well.

#pragma warning disable 0618
    [System.Obsolete("ParameterType is obsolete, use DbDataType instead.", false)]
    public virtual ITranslatedExpression TranslateConstant(ITranslationContext context, object value, ParameterType? parameterType)
    {
      // Special case because of obsolete ParameterType, which didn't make a difference between number sizes.
      if (value != null && parameterType.HasValue && parameterType.Value == ParameterType.Number)
      {
        // The old Number type carries no width, so the width comes from the runtime type of value:
        // an Int32 of 5 is sent as Int32, a Single as Single, and both Double and Decimal as
        // Double. Number values of other runtime types, such as UInt32, drop through to the
        // generic conversion below.
        if (value is byte)
          return TranslateConstant(context, value, Data.Provider.DbDataType.Byte);
        if (value is Int16)
          return TranslateConstant(context, value, Data.Provider.DbDataType.Int16);
        if (value is Int32)
          return TranslateConstant(context, value, Data.Provider.DbDataType.Int32);
        if (value is Int64)
          return TranslateConstant(context, value, Data.Provider.DbDataType.Int64);
        if (value is Single)
          return TranslateConstant(context, value, Data.Provider.DbDataType.Single);
        // Do not allow fallback to String for unsupported Number-types.
        if (value is Double || value is Decimal)
          return TranslateConstant(context, value, Data.Provider.DbDataType.Double);
      }

      // Everything not caught above, including a null value, is forwarded with the type converted
      // by ToDbDataType, or with no type when parameterType is null.
      return TranslateConstant(context, value, parameterType.HasValue ? parameterType.Value.ToDbDataType() : (DbDataType?) null);
    }
#pragma warning restore 0618
    /// <summary>
    /// Returns an unfinished expression, so a constant compared with a field can first take over
    /// the field's metadata and type and only then choose between a bound parameter and an inline
    /// literal. The binding mode and preferred parameter name are read from the context now and
    /// captured for later.
    /// </summary>
    public virtual ITranslatedExpression TranslateConstant(ITranslationContext context, object value,
                                                           DbDataType? parameterType)
    {
      string preferredParameterName;
      CommonTranslationContext.Binding binding;
      // Contexts of any other type get the strictest behaviour: the value is always bound and no
      // preferred parameter name is offered.
      CommonTranslationContext commonContext = context as CommonTranslationContext;
      if (commonContext == null)
      {
        binding = CommonTranslationContext.Binding.Always;
        preferredParameterName = null;
      }
      else
      {
        binding = commonContext.UseParameterBinding;
        preferredParameterName = commonContext.PreferredParameterName;
      }

      // This delegate runs when the returned unfinished expression is finalized, using value,
      // parameterType, binding and the preferred name captured here.
      UnfinishedCommonTranslatedExpression.FinalizeExpression finalizeExpression =
        delegate(UnfinishedCommonTranslatedExpression unfinished)
          {
            DbDataType? type;
            Type dotNetType;
            string parameterName = preferredParameterName;
            IAttribute attribute = unfinished.MetaData;
            // With metadata supplied by the enclosing expression, an explicit parameterType still
            // wins over the attribute's type, and the attribute's .NET type is reused only while
            // both types agree. The parameter is then named after the attribute in lower case,
            // replacing any preferred name: a constant set against a Double attribute Height
            // becomes a Double parameter named height.
            if (attribute != null)
            {
              type = parameterType.GetValueOrDefault(attribute.DbDataType);
              dotNetType = type.Value == attribute.DbDataType ? GetTypeFor(attribute) : GuessDotNetType(type.Value);
              parameterName = attribute.Name.ToLowerInvariant();
            }
            else
            {
              // Without metadata the type comes from the explicit type, then the enclosing
              // expression's hint, then the value itself, so a lone "abc" ends up String. The
              // hinted .NET type is kept only when the explicit type equals the hint, both being
              // null included; otherwise it is guessed from the type.
              type = parameterType ?? unfinished.ParameterType ?? GuessParameterType(value);
              dotNetType = parameterType == unfinished.ParameterType
                             ? unfinished.DotNetType
                             : null;
              dotNetType = dotNetType ?? (type.HasValue ? GuessDotNetType(type.Value) : null);
            }

            // The builder is fetched at finalization time, not when the constant was translated.
            ISqlBuilder builder = GetSqlBuilder();

            bool useParameter = false;
            object bindableValue = null;

            // Always binds; AllButSimpleValues binds unless IsSimpleValue accepts the converted
            // value; LargeValues binds only what IsLargeValue flags; Never writes a literal. A
            // missing type reaches the builder as String, and the lookup delegate lets the builder
            // ask for an attribute only when it needs one, searching the FROM tables for a
            // same-typed attribute when none is attached.
            switch (binding)
            {
              case CommonTranslationContext.Binding.Always:
                bindableValue = builder.GetParameterBindingValue(value, type.GetValueOrDefault(DbDataType.String), () => attribute ?? GetAttributeFor(type.GetValueOrDefault(DbDataType.String), context as CommonTranslationContext));
                useParameter = true;
                break;
              case CommonTranslationContext.Binding.AllButSimpleValues:
                bindableValue = builder.GetParameterBindingValue(value, type.GetValueOrDefault(DbDataType.String), () => attribute ?? GetAttributeFor(type.GetValueOrDefault(DbDataType.String), context as CommonTranslationContext));
                useParameter = !IsSimpleValue(bindableValue, type);
                break;
              case CommonTranslationContext.Binding.LargeValues:
                bindableValue = builder.GetParameterBindingValue(value, type.GetValueOrDefault(DbDataType.String), () => attribute ?? GetAttributeFor(type.GetValueOrDefault(DbDataType.String), context as CommonTranslationContext));
                useParameter = IsLargeValue(bindableValue, type);
                break;
              case CommonTranslationContext.Binding.Never:
                bindableValue = null;
                useParameter = false;
                break;
              default:
                // A binding value outside the listed cases fails here, at finalization rather than
                // at translation.
                throw new NotImplementedException();
            }

            if (!useParameter)
            {
              // The literal serves as both text and name, and precedence int.MaxValue keeps the
              // precedence rule in Apply and Combine from bracketing it; only a forceBrackets
              // callback can.
              string literal = builder.GetSqlLiteral(value, type.GetValueOrDefault(DbDataType.String),
                                             () =>
                                             attribute ?? GetAttributeFor(type.GetValueOrDefault(DbDataType.String),
                                                                          context as CommonTranslationContext));
              return new FinalizedCommonTranslatedExpression(literal, null, null, false, literal, type, dotNetType, attribute)
                       {Precedence = int.MaxValue, Operator = string.Empty};
            }

            // The text is a lone {0} pointing at the single placeholder, which carries the
            // converted value and the type, String when none was found. The parameter name is
            // still null when there was neither a preferred name nor metadata, and the
            // expression's name then falls back to an empty string.
            return
              new FinalizedCommonTranslatedExpression(
                "{0}", 
                new Placeholder[]
                  {
                    new DataParameterPlaceholder(parameterName, type.GetValueOrDefault(DbDataType.String),
                                                 bindableValue)
                  },
                null, false, parameterName ?? string.Empty, type, dotNetType, attribute)
                {Precedence = int.MaxValue, Operator = string.Empty};
          };

      // The explicit type and its guessed .NET type travel upward as hints for enclosing
      // expressions; metadata starts empty and is only known at finalization.
      return
        new UnfinishedCommonTranslatedExpression(finalizeExpression, parameterType, 
                                                 parameterType.HasValue ? GuessDotNetType(parameterType.Value) : null,
                                                 null);
    }

    /// <summary>
    /// Resolves which FROM entry owns the field, then builds its column text. If that entry's
    /// metadata has no attribute of this name, the result is untyped and its name is the full text;
    /// otherwise the name is the bare field name, which later labels client aggregates such as
    /// sum(Height), and the types come from the attribute. The result is finished at once.
    /// </summary>
    public virtual ITranslatedExpression TranslateField(ITranslationContext context, AbstractField field)
    {
      CommonQueryTranslator.TranslatedQueryTable item = GetQueriedItem(field);

      IAttribute attribute;
      string text = GetTextFor(item, field, out attribute);
      if (attribute == null)
        return new FinalizedCommonTranslatedExpression(text, null, null, null, text, null, null, null) {Precedence = int.MaxValue, Operator = string.Empty};

      return new FinalizedCommonTranslatedExpression(text, null, null, null, field.Name, attribute.DbDataType, GetTypeFor(attribute), attribute) {Precedence = int.MaxValue, Operator = string.Empty};
    }

    /// <summary>
    /// Unlike a constant, a named parameter is always bound, never inlined. Its placeholder is
    /// replacable, so when Combine merges placeholders from two operands, same-named parameters are
    /// gathered by name. Finalization is again deferred so a surrounding comparison can lend its
    /// attribute.
    /// </summary>
    public virtual ITranslatedExpression TranslateParameter(ITranslationContext context, Parameter parameter)
    {
      UnfinishedCommonTranslatedExpression.FinalizeExpression finalizeExpression =
        delegate(UnfinishedCommonTranslatedExpression unfinished)
          {
            IAttribute attribute = unfinished.MetaData;
            DbDataType? type;
            Type dotNetType;
            if (attribute != null)
            {
              // The parameter's declared type wins; the attribute only fills in a missing type,
              // and its .NET type is reused only when both types match.
              type = parameter.DataType ?? attribute.DbDataType;
              dotNetType = type.Value == attribute.DbDataType ? GetTypeFor(attribute) : GuessDotNetType(type.Value);
            }
            else
            {
              type = parameter.DataType ?? unfinished.ParameterType;
              // The hinted .NET type is kept only when the declared type equals the hint, both
              // null included; otherwise it is guessed from the type below and stays null when no
              // type is known.
              dotNetType = parameter.DataType == unfinished.ParameterType && unfinished.DotNetType != null
                             ? unfinished.DotNetType
                             : null;
              dotNetType = dotNetType ?? (type.HasValue ? GuessDotNetType(type.Value) : null);
            }

            // Without metadata of its own, the result takes GetAttributeFor's pick: the first
            // attribute in the FROM tables with the same database type, looked up only for a
            // CommonTranslationContext. The placeholder itself still gets the attribute as it was
            // before that lookup.
            return
              new FinalizedCommonTranslatedExpression(
                "{0}", 
                new Placeholder[]
                  {new CommonReplacableDataParameterPlaceholder(parameter.Name, type.GetValueOrDefault(DbDataType.String), attribute)}, 
                null, false, parameter.Name, type, dotNetType, attribute ?? GetAttributeFor(type.GetValueOrDefault(DbDataType.String), context as CommonTranslationContext)) 
                {Precedence = int.MaxValue, Operator = string.Empty, };
          };

      return
        new UnfinishedCommonTranslatedExpression(finalizeExpression, parameter.DataType,
                                                 parameter.DataType.HasValue ? GuessDotNetType(parameter.DataType.Value) : null,
                                                 null);
    }

    /// <summary>
    /// Keeps the operand's text, placeholders, name, operator and precedence, and appends
    /// createTransformation after any client transformations the operand already carries. Aggregate
    /// data is carried over only when the operand is an aggregate function.
    /// </summary>
    public virtual ITranslatedExpression TranslateWithClientSideTransformation(ITranslationContext context, AbstractExpression expression, CreateClientSideTransformation createTransformation)
    {
      Converter<FinalizedCommonTranslatedExpression, FinalizedCommonTranslatedExpression> converter =
        inner => new FinalizedCommonTranslatedExpression(inner.Text, ToArray(inner.Placeholders),
                                                   Combine(inner.CreateTransformation, createTransformation),
                                                   inner.IsAggregateFunction ? inner.ClientSideAggregate : null,
                                                   inner.Name, inner.ParameterType, inner.DotNetType,
                                                   inner.MetaData) {Operator = inner.Operator, Precedence = inner.Precedence};

      // The cast requires every expression translated through this translator to yield a
      // CommonTranslatedExpression; any other result type throws InvalidCastException here, and
      // the same holds for the matching casts in the methods below.
      CommonTranslatedExpression translated = (CommonTranslatedExpression) expression.Translate(this, context);
      return Apply(translated, converter);
    }

    // Apply simple string functions.

    public virtual ITranslatedExpression TranslateUpper(ITranslationContext context, AbstractExpression expression)
    {
      // When the operand is computed by the server this becomes upper(...) in SQL; when the
      // operand needs client work, the lambda upper-cases the operand's column with the invariant
      // culture. Null and empty strings pass through unchanged, and the null type and metadata let
      // the operand's own type carry through.
      CommonTranslatedExpression translated = (CommonTranslatedExpression)expression.Translate(this, context);
      return
        Apply(
          translated,
          "upper({0})",
          null,
          (record, index) =>
            {
              string value = record.GetString(index);
              return !String.IsNullOrEmpty(value) ? value.ToUpperInvariant() : value;
            }, null, null, null, int.MaxValue, "upper(x)");
    }

    /// <summary>
    /// Mirrors TranslateUpper with lower(...) on the server and ToLowerInvariant on the client.
    /// </summary>
    public virtual ITranslatedExpression TranslateLower(ITranslationContext context, AbstractExpression expression)
    {
      CommonTranslatedExpression translated = (CommonTranslatedExpression)expression.Translate(this, context);
      return
        Apply(translated, "lower({0})", null,
              (record, index) =>
                {
                  string value = record.GetString(index);
                  return !String.IsNullOrEmpty(value) ? value.ToLowerInvariant() : value;
                }, null, null, null, int.MaxValue, "lower(x)");
    }
    
    /// <summary>
    /// Same pattern with trim(...); on the client String.Trim strips leading and trailing white
    /// space, and null or empty values pass through.
    /// </summary>
    public virtual ITranslatedExpression TranslateTrim(ITranslationContext context, AbstractExpression expression)
    {
      CommonTranslatedExpression translated = (CommonTranslatedExpression)expression.Translate(this, context);
      return
        Apply(translated, "trim({0})", null,
              (record, index) =>
              {
                string value = record.GetString(index);
                return !String.IsNullOrEmpty(value) ? value.Trim() : value;
              }, null, null, null, int.MaxValue, "trim(x)");
    }

    // Apply binary string functions.

    public virtual ITranslatedExpression TranslateConcatenate(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression)
    {
      // The arguments to concatenate shouldn't be bound, otherwise there will scenarios where values
      // will longer than 4000 characters won't work at all - but they will be part of the drivers
      // parameter cache...
      // Therefore, simply replace everything except large values using Binding.LargeValues.
      CommonTranslationContext simpleContext =
        CommonTranslationContext.CreateFrom(context,
                                            c => c.UseParameterBinding = CommonTranslationContext.Binding.LargeValues);
      // Both operands see the LargeValues context built above, so short values become inline
      // literals and only large ones become parameters.
      CommonTranslatedExpression translated = (CommonTranslatedExpression) expression.Translate(this, simpleContext);
      CommonTranslatedExpression otherTranslated = (CommonTranslatedExpression) otherExpression.Translate(this, simpleContext);

      return
        Combine(translated, otherTranslated, "{0}||{1}", null, true,
                (record, index, otherIndex) =>
                  {
                    string first = record.GetString(index);
                    string second = record.GetString(otherIndex);

                    // The client path gives null when either side is null, so "ab" joined with
                    // null is null, not "ab". The result is typed String whatever the operands
                    // are, and precedence 600 with associative set lets a||b||c render without
                    // inner brackets.
                    return first != null && second != null ? first + second : null;
                  }, DbDataType.String, typeof(String), null, 600, "x||y");
    }

    // Apply aggregate functions.

    public virtual ITranslatedExpression TranslateCount(ITranslationContext context)
    {
      // This client-side aggregate reads no column. Its transformation adds one per record and,
      // when handed a null record, reports the count reached, so three records followed by null
      // give 3. A new counter starts each time the factory delegate is invoked.
      CommonTranslatedExpression clientSideAggregate =
        new FinalizedCommonTranslatedExpression(String.Empty, null /* No need for the placeholders etc. */,
                                          new[]
                                            {
                                              new CreateClientSideTransformation(
                                                delegate(AddExpression addExpression)
                                                  {
                                                    long currentCount = 0;

                                                    return
                                                      new ClientSideTransformation(
                                                        delegate(Record record, int index)
                                                          {
                                                              if (record == null)
                                                                  return currentCount;

                                                              return ++currentCount;
                                                          });
                                                  })
                                            }, true, "count(*)", DbDataType.Int64, typeof (Int64), null);

      // The server form is plain count(*); the counting aggregate rides along as
      // ClientSideAggregate for callers that must aggregate on the client.
      return
        new FinalizedCommonTranslatedExpression("count(*)", null, null, clientSideAggregate, 
                                                "count(*)", DbDataType.Int64, typeof (Int64), null);
    }

    /// <summary>
    /// Builds a client aggregate over the operand and, when the operand has no client
    /// transformations, also a server sum(...) that carries that aggregate. An operand with a
    /// transformation list cannot be summed in SQL, so only the client aggregate, with empty text,
    /// is returned then. Both forms are typed as nullable double.
    /// </summary>
    public virtual ITranslatedExpression TranslateSumOf(ITranslationContext context,
                                                        AbstractExpression expression)
    {
      Converter<FinalizedCommonTranslatedExpression, FinalizedCommonTranslatedExpression> converter =
        finalized =>
          {
            FinalizedCommonTranslatedExpression clientSideAggregate =
              new FinalizedCommonTranslatedExpression(String.Empty,
                                                null /* No need for the placeholders etc. */,
                                                new[]
                                                  {
                                                    new CreateClientSideTransformation(
                                                      delegate(AddExpression addExpression)
                                                        {
                                                          // addExpression adds the operand as an extra
                                                          // selected column and returns its index, which the
                                                          // per-record delegate below reads.
                                                          int expressionIndex = addExpression(finalized);
                                                          double? currentSum = null;

                                                          return
                                                            new ClientSideTransformation(
                                                              delegate(Record record, int index)
                                                                {
                                                                    if (record == null)
                                                                        return currentSum;

                                                                    // Null values are skipped and the sum stays null
                                                                    // until the first non-null one, so 2, null and 3.5
                                                                    // give 5.5 while only nulls give null.
                                                                    double? value =
                                                                      record.GetDouble(expressionIndex);

                                                                    if (value.HasValue)
                                                                    {
                                                                      if (currentSum.HasValue)
                                                                      {
                                                                          currentSum = currentSum + value.Value;
                                                                      }
                                                                      else
                                                                      {
                                                                          currentSum = value.Value;
                                                                      }
                                                                    }

                                                                    return currentSum;
                                                                });
                                                      })
                                                  }, true,
                                                String.Format(CultureInfo.InvariantCulture, "sum({0})", finalized.Name), 
                                                DbDataType.Double, typeof(double?),
                                                finalized.MetaData){Precedence = int.MaxValue, Operator = "sum(x)"};

            return finalized.CreateTransformation == null
                     ? new FinalizedCommonTranslatedExpression(String.Format(CultureInfo.InvariantCulture, "sum({0})",
                                                         finalized.Text),
                                                         ToArray(finalized.Placeholders), null, clientSideAggregate,
                                                         String.Format(CultureInfo.InvariantCulture, "sum({0})",
                                                         finalized.Name), DbDataType.Double, typeof(double?),
                                                         finalized.MetaData){Precedence = int.MaxValue, Operator = "sum(x)"}
                     : clientSideAggregate;
          };

      CommonTranslatedExpression translated = (CommonTranslatedExpression) expression.Translate(this, context);
      return Apply(translated, converter);
    }

    /// <summary>
    /// Built like TranslateSumOf, but the client aggregate keeps a running minimum as a plain
    /// object, judged by a ClientSideComparer made from the operand's type; the server form is
    /// min(...).
    /// </summary>
    public virtual ITranslatedExpression TranslateMinOf(ITranslationContext context,
                                                        AbstractExpression expression)
    {
      Converter<FinalizedCommonTranslatedExpression, FinalizedCommonTranslatedExpression> converter =
        finalized =>
          {
            FinalizedCommonTranslatedExpression clientSideAggregate =
              new FinalizedCommonTranslatedExpression(String.Empty,
                                                null /* No need for the placeholders etc. */,
                                                new[]
                                                  {
                                                    new CreateClientSideTransformation(
                                                      delegate(AddExpression addExpression)
                                                        {
                                                          int expressionIndex = addExpression(finalized);
                                                          object currentMin = null;

                                                          ClientSideComparer comparer =
                                                            new ClientSideComparer(finalized.ParameterType,
                                                                                   finalized.ParameterType);

                                                          return
                                                            new ClientSideTransformation(
                                                            delegate(Record record, int index)
                                                                {
                                                                    if (record == null)
                                                                        return currentMin;

                                                              object value = record.GetValue(expressionIndex);
                                                              int? comparison = comparer.CompareThreeState(currentMin, value);

                                                                    // A comparison of 1 between the held minimum and the
                                                                    // new value replaces the minimum; when the comparer
                                                                    // gives no result, the new value is taken only while
                                                                    // nothing is held yet.
                                                                    if (comparison.HasValue ? comparison.Value == 1 : currentMin == null)
                                                                      currentMin = value;

                                                                    return currentMin;
                                                                });
                                                      })
                                                  }, true,
                                                String.Format(CultureInfo.InvariantCulture, "min({0})", finalized.Name), 
                                                DbDataType.Double, typeof(double?),
                                                finalized.MetaData){Precedence = int.MaxValue, Operator = "max(x)"};

            return finalized.CreateTransformation == null
                     ? new FinalizedCommonTranslatedExpression(String.Format(CultureInfo.InvariantCulture, "min({0})",
                                                         finalized.Text),
                                                         ToArray(finalized.Placeholders), null, clientSideAggregate,
                                                         String.Format(CultureInfo.InvariantCulture, "min({0})",
                                                         finalized.Name), DbDataType.Double, typeof(double?),
                                                         finalized.MetaData){Precedence = int.MaxValue, Operator = "min(x)"}
                     : clientSideAggregate;
          };

      CommonTranslatedExpression translated = (CommonTranslatedExpression) expression.Translate(this, context);
      return Apply(translated, converter);
    }

    /// <summary>
    /// Counterpart of TranslateMinOf with max(...) on the server and a running maximum on the
    /// client.
    /// </summary>
    public virtual ITranslatedExpression TranslateMaxOf(ITranslationContext context,
                                                        AbstractExpression expression)
    {
      Converter<FinalizedCommonTranslatedExpression, FinalizedCommonTranslatedExpression> converter =
        finalized =>
          {
            FinalizedCommonTranslatedExpression clientSideAggregate =
              new FinalizedCommonTranslatedExpression(String.Empty,
                                                null /* No need for the placeholders etc. */,
                                                new[]
                                                  {
                                                    new CreateClientSideTransformation(
                                                      delegate(AddExpression addExpression)
                                                        {
                                                          int expressionIndex = addExpression(finalized);
                                                          object currentMax = null;

                                                          ClientSideComparer comparer =
                                                            new ClientSideComparer(finalized.ParameterType,
                                                                                   finalized.ParameterType);

                                                          return
                                                            new ClientSideTransformation(
                                                            delegate(Record record, int index)
                                                                {
                                                                    if (record == null)
                                                                        return currentMax;

                                                              object value = record.GetValue(expressionIndex);
                                                              int? comparison = comparer.CompareThreeState(currentMax, value);

                                                                    // Here a comparison of -1 between the held value and
                                                                    // the new one replaces the held value; with no
                                                                    // comparison result the new value is taken only
                                                                    // while nothing is held.
                                                                    if (comparison.HasValue ? comparison.Value == -1 : currentMax == null)
                                                                      currentMax = value;

                                                                    return currentMax;
                                                                });
                                                      })
                                                  }, true, 
                                                String.Format(CultureInfo.InvariantCulture, "max({0})", finalized.Name), 
                                                DbDataType.Double, typeof(double?),
                                                finalized.MetaData){Precedence = int.MaxValue, Operator = "max(x)"};

            return finalized.CreateTransformation == null
                     ? new FinalizedCommonTranslatedExpression(String.Format(CultureInfo.InvariantCulture, "max({0})",
                                                         finalized.Text),
                                                         ToArray(finalized.Placeholders), null, clientSideAggregate,
                                                         String.Format(CultureInfo.InvariantCulture, "max({0})",
                                                         finalized.Name), DbDataType.Double, typeof(double?),
                                                         finalized.MetaData){Precedence = int.MaxValue, Operator = "max(x)"}
                     : clientSideAggregate;
          };

      CommonTranslatedExpression translated = (CommonTranslatedExpression) expression.Translate(this, context);
      return Apply(translated, converter);
    }

    // Apply simple mathematical expressions.

    public virtual ITranslatedExpression TranslateAbs(ITranslationContext context, AbstractExpression expression)
    {
      // abs(...) on the server; on the client Math.Abs of the operand read as a double, with null
      // staying null. The result is typed Double whatever the operand's type.
      CommonTranslatedExpression translated = (CommonTranslatedExpression)expression.Translate(this, context);
      return
        Apply(translated, "abs({0})", null,
              (record, index) =>
                {
                  double? value = record.GetDouble(index);
                  return value.HasValue ? (double?)Math.Abs(value.Value) : null;
                }, DbDataType.Double, typeof(double?), null, int.MaxValue, "abs(x)");
    }

    // Apply binary mathematical expressions

    public virtual ITranslatedExpression TranslateAdd(ITranslationContext context, AbstractExpression expression,
                                                      AbstractExpression otherExpression)
    {
      // Precedence 600 with associative set means a right operand that is itself an addition stays
      // bare, so a+(b+c) renders as a+b+c, while a+(b-c) keeps its brackets because the operators
      // differ. The client adds both operands as doubles and yields null if either is null.
      CommonTranslatedExpression translated = (CommonTranslatedExpression) expression.Translate(this, context);
      CommonTranslatedExpression otherTranslated = (CommonTranslatedExpression) otherExpression.Translate(this, context);

      return
        Combine(translated, otherTranslated, "{0}+{1}", null, true, (record, index, otherIndex) =>
                                                                       {
                                                                         double? first = record.GetDouble(index);
                                                                         double? second = record.GetDouble(otherIndex);

                                                                         return first.HasValue && second.HasValue
                                                                                  ? (double?) (first.Value + second.Value)
                                                                                  : null;
                                                                       }, DbDataType.Double, typeof(double?), null, 600, "x+y");
    }

    /// <summary>
    /// Subtraction is not associative, so an operand of equal precedence is bracketed on either
    /// side: a-(b-c) keeps its brackets.
    /// </summary>
    public virtual ITranslatedExpression TranslateSubtract(ITranslationContext context,
                                                           AbstractExpression expression,
                                                           AbstractExpression otherExpression)
    {
      CommonTranslatedExpression translated = (CommonTranslatedExpression) expression.Translate(this, context);
      CommonTranslatedExpression otherTranslated = (CommonTranslatedExpression) otherExpression.Translate(this, context);

      return
        Combine(translated, otherTranslated, "{0}-{1}",
                delegate(int index, FinalizedCommonTranslatedExpression finalized)
                  {
                    // A left operand ending in a minus and a right operand starting with one are
                    // bracketed as well, so a literal -3 on the right yields a-(-3), never a--3,
                    // which SQL would read as the start of a line comment.
                    return
                      index == 0
                        ? finalized.Text.EndsWith("-", StringComparison.Ordinal)
                        : finalized.Text.StartsWith("-", StringComparison.Ordinal);
                  }, false,
                (record, index, otherIndex) =>
                  {
                    double? first = record.GetDouble(index);
                    double? second = record.GetDouble(otherIndex);

                    return first.HasValue && second.HasValue ? (double?) (first.Value - second.Value) : null;
                  }, DbDataType.Double, typeof(double?), null, 600, "x-y");
    }

    // Apply unary mathematical expressions.

    public virtual ITranslatedExpression TranslateNegate(ITranslationContext context, AbstractExpression expression)
    {
      // Precedence 800 sits above addition at 600 and multiplication at 700, so such operands get
      // brackets: negating a*b gives -(a*b). An operand already starting with a minus is bracketed
      // too, giving -(-x) rather than --x.
      CommonTranslatedExpression translated = (CommonTranslatedExpression) expression.Translate(this, context);

      return
        Apply(translated, "-{0}",
              (index, finalized) => finalized.Text.StartsWith("-", StringComparison.Ordinal),
              (record, index) =>
                {
                  double? value = record.GetDouble(index);
                  return value.HasValue ? (double?) (-value.Value) : null;
                }, DbDataType.Double, typeof(double?), null, 800, "-x");
    }

    // Apply tertiary mathematical expressions, which depend on the order of execution

    public virtual ITranslatedExpression TranslateMultiply(ITranslationContext context,
                                                           AbstractExpression expression,
                                                           AbstractExpression otherExpression)
    {
      // Precedence 700 binds tighter than the 600 of addition and subtraction, so (a+b)*c keeps
      // its brackets, while a*b*c needs none because multiplication is flagged associative. A left
      // operand whose text ends in a slash is bracketed as well.
      CommonTranslatedExpression translated = (CommonTranslatedExpression) expression.Translate(this, context);
      CommonTranslatedExpression otherTranslated = (CommonTranslatedExpression) otherExpression.Translate(this, context);

      return
        Combine(translated, otherTranslated, "{0}*{1}",
                delegate(int index, FinalizedCommonTranslatedExpression finalized)
                  {
                    return index == 0 && finalized.Text.EndsWith("/", StringComparison.Ordinal);
                  }, true,
                (record, index, otherIndex) =>
                  {
                    double? first = record.GetDouble(index);
                    double? second = record.GetDouble(otherIndex);

                    return first.HasValue && second.HasValue ? (double?) (first.Value*second.Value) : null;
                  }, DbDataType.Double, typeof(double?), null, 700, "x*y");
    }

    /// <summary>
    /// Division is not associative, so an operand that is itself a multiplication or division is
    /// bracketed, as in a/(b*c); the callback also brackets a right operand text starting with an
    /// asterisk. On the client, dividing by zero follows IEEE double rules and yields infinity or
    /// NaN instead of throwing.
    /// </summary>
    public virtual ITranslatedExpression TranslateDivide(ITranslationContext context,
                                                         AbstractExpression expression,
                                                         AbstractExpression otherExpression)
    {
      CommonTranslatedExpression translated = (CommonTranslatedExpression) expression.Translate(this, context);
      CommonTranslatedExpression otherTranslated = (CommonTranslatedExpression) otherExpression.Translate(this, context);

      return
        Combine(translated, otherTranslated, "{0}/{1}",
                delegate(int index, FinalizedCommonTranslatedExpression finalized)
                  {
                    return index == 1 && finalized.Text.StartsWith("*", StringComparison.Ordinal);
                  }, false,
                (record, index, otherIndex) =>
                  {
                    double? first = record.GetDouble(index);
                    double? second = record.GetDouble(otherIndex);

                    return first.HasValue && second.HasValue ? (double?) (first.Value/second.Value) : null;
                  }, DbDataType.Double, typeof(double?), null, 700, "x/y");
    }

    // Apply complex expressions

    public virtual ITranslatedExpression TranslateCase(ITranslationContext context, KeyValuePair<Condition, AbstractExpression>[] caseWhenClauses, AbstractExpression elseClause)
    {
      // One slot per when branch, plus a last slot for the else expression when there is one;
      // conditions get no else slot.
      CommonTranslatedExpression[] expressions = new CommonTranslatedExpression[caseWhenClauses.Length + (elseClause != null ? 1 : 0)];
      CommonTranslatedCondition[] conditions = new CommonTranslatedCondition[caseWhenClauses.Length];

      bool makeUnfinished = false;
      // The cached condition translator calls back into this instance for expressions inside the
      // conditions.
      CommonConditionTranslator conditionTranslator = GetConditionTranslator();
      int i;
      for (i = 0; i < caseWhenClauses.Length; i++)
      {
        conditions[i] = (CommonTranslatedCondition) caseWhenClauses[i].Key.Translate(conditionTranslator, context, false);
        expressions[i] = (CommonTranslatedExpression) caseWhenClauses[i].Value.Translate(this, context);
        // One unfinished branch is enough to defer the whole case expression.
        makeUnfinished |= expressions[i].NeedInformation;
      }
      if (elseClause != null)
      {
        expressions[expressions.Length - 1] = (CommonTranslatedExpression) elseClause.Translate(this, context);
        makeUnfinished |= expressions[expressions.Length - 1].NeedInformation;
      }

      if (makeUnfinished)
      {
        DbDataType? type;
        Type dotNetType;
        IAttribute metaData;
        // The merged type, .NET type and metadata of the branches become the hints the enclosing
        // expression sees; without an else the .NET type is made nullable, since a case with no
        // matching branch gives null.
        AnalyzeCaseWhenExpressions(expressions, elseClause == null, out type, out dotNetType, out metaData);

        return new UnfinishedCommonTranslatedExpression(unfinished =>
          {
            for (int m = 0; m < expressions.Length; m++)
            {
              // The enclosing hints only fill gaps: a branch's own type, .NET type and metadata
              // win. The branch objects are changed in place before being finalized.
              expressions[m].ParameterType = expressions[m].ParameterType ?? unfinished.ParameterType;
              expressions[m].DotNetType = expressions[m].DotNetType ?? unfinished.DotNetType;
              expressions[m].MetaData = expressions[m].MetaData ?? unfinished.MetaData;
            }

            FinalizedCommonTranslatedExpression[] finalized =
              Array.ConvertAll(expressions, expression => expression.Finalize());

            return Convert(conditions, finalized, elseClause == null);
          }, type, dotNetType, metaData);
      }

      FinalizedCommonTranslatedExpression[] finalizedExpressions = Array.ConvertAll(expressions, expression => expression.Finalize());

      return Convert(conditions, finalizedExpressions, elseClause == null);
    }

    /// <summary>
    /// Picks one of three strategies. When nothing needs the client, the whole case is SQL. When
    /// only branch values need the client, SQL picks a branch number and the client reads that
    /// branch's column. When a condition needs a client filter, the client evaluates conditions and
    /// branches from separate columns.
    /// </summary>
    private FinalizedCommonTranslatedExpression Convert(CommonTranslatedCondition[] finalizedConditions, FinalizedCommonTranslatedExpression[] finalizedExpressions, bool makeNullable)
    {
      bool needsClientSideFilter = false;
      for (int i = 0; i < finalizedConditions.Length; i++)
        needsClientSideFilter |= finalizedConditions[i].CreateFilter != null;

      DbDataType? type;
      Type dotNetType;
      IAttribute metaData;
      AnalyzeCaseWhenExpressions(finalizedExpressions, makeNullable, out type, out dotNetType, out metaData);

      bool needsClientSide = false;
      for (int i = 0; i < finalizedExpressions.Length; i++)
      {
        FinalizedCommonTranslatedExpression finalized = finalizedExpressions[i];
        // An empty transformation list counts as server-only.
        needsClientSide |= finalized.CreateTransformation != null && finalized.CreateTransformation.Count != 0;
      }
      needsClientSide |= needsClientSideFilter;

      if (!needsClientSide)
      {
        // Everything can be evaluated by the server.
        StringBuilder text = new StringBuilder();
        List<Placeholder> placeholders = new List<Placeholder>();
        text.Append("case");
        int index = 0;
        for (; index < finalizedConditions.Length; index++)
        {
          text.Append(" when ");
          CommonTranslatedCondition condition = finalizedConditions[index];
          // Each condition's and branch's {n} markers are shifted past the placeholders collected
          // so far: if the first condition uses two placeholders, a one-placeholder branch after
          // it is renumbered from {0} to {2}.
          text.Append(IncrementPlaceholders(condition.Text, condition.Placeholders.Count, placeholders.Count));
          placeholders.AddRange(condition.Placeholders);
          text.Append(" then ");
          FinalizedCommonTranslatedExpression expression = finalizedExpressions[index];
          text.Append(IncrementPlaceholders(expression.Text, expression.Placeholders.Count, placeholders.Count));
          placeholders.AddRange(expression.Placeholders);
        }
        if (index < finalizedExpressions.Length)
        {
          text.Append(" else ");
          FinalizedCommonTranslatedExpression elseExpression = finalizedExpressions[index];
          text.Append(IncrementPlaceholders(elseExpression.Text, elseExpression.Placeholders.Count, placeholders.Count));
          placeholders.AddRange(elseExpression.Placeholders);
        }
        text.Append(" end");
        string sql = text.ToString();
        // The assembled SQL serves as both text and name.
        return new FinalizedCommonTranslatedExpression(sql, placeholders.ToArray(), null, false, sql, type, dotNetType, metaData);
      }

      if (!needsClientSideFilter)
      {
        // The server selects the branch, the client evaluates the selected expression.
        StringBuilder text = new StringBuilder();
        List<Placeholder> placeholders = new List<Placeholder>();
        text.Append("case");
        int index = 0;
        for (; index < finalizedConditions.Length; index++)
        {
          text.Append(" when ");
          CommonTranslatedCondition condition = finalizedConditions[index];
          text.Append(IncrementPlaceholders(condition.Text, condition.Placeholders.Count, placeholders.Count));
          placeholders.AddRange(condition.Placeholders);
          text.Append(" then ");
          // The branch number replaces the branch value: two when branches and an else give case
          // when c0 then 0 when c1 then 1 else 2 end, c0 and c1 standing for the condition SQL.
          text.Append(index.ToString(CultureInfo.InvariantCulture));
        }
        if (index < finalizedExpressions.Length)
        {
          text.Append(" else ");
          text.Append(index.ToString(CultureInfo.InvariantCulture));
        }
        text.Append(" end");
        string sql = text.ToString();
        // The selector SQL keeps the conditions' placeholders, and its transformation adds each
        // branch expression as a column in branch order, so entry i of expressionIndexes holds
        // branch i, the number the selector returns.
        return new FinalizedCommonTranslatedExpression(sql, placeholders.ToArray(),
                                                       new[]
                                                         {
                                                           new CreateClientSideTransformation(
                                                             delegate(AddExpression addExpression)
                                                               {
                                                                 List<int> expressionIndexes = new List<int>();
                                                                 for (int m = 0; m < finalizedExpressions.Length; m++)
                                                                   expressionIndexes.Add(addExpression(finalizedExpressions[m]));

                                                                 return new ClientSideTransformation(
                                                                   delegate(Record record, int selectorIndex)
                                                                     {
                                                                       // selectorIndex points at the column holding the
                                                                       // selector's own value; a null there, as when no
                                                                       // branch matches and there is no else, yields null.
                                                                       int? selected = record.GetInt32(selectorIndex);
                                                                       if (!selected.HasValue)
                                                                         return null;

                                                                       return record.GetValue(expressionIndexes[selected.Value]);
                                                                     });
                                                               })
                                                         }, false, string.Empty, type, dotNetType, metaData);
      }

      // Conditions need client side filtering, so everything is evaluated by the client.
      return new FinalizedCommonTranslatedExpression(string.Empty, null,
                                                     new[]
                                                       {
                                                         new CreateClientSideTransformation(
                                                           delegate(AddExpression addExpression)
                                                             {
                                                               List<int> conditionIndexes = new List<int>();
                                                               List<ClientSideFilter> filters = new List<ClientSideFilter>();
                                                               List<int> expressionIndexes = new List<int>();
                                                               int m = 0;
                                                               for (; m < finalizedConditions.Length; m++)
                                                               {
                                                                 CommonTranslatedCondition condition = finalizedConditions[m];
                                                                 // Each condition becomes its own column that is 1
                                                                 // when its SQL part holds and null otherwise; being
                                                                 // a separate expression, it keeps its own
                                                                 // placeholder numbering from {0}.
                                                                 FinalizedCommonTranslatedExpression conditionExpression =
                                                                   new FinalizedCommonTranslatedExpression(
                                                                     String.Format(CultureInfo.InvariantCulture, "case when {0} then 1 end", condition.Text),
                                                                     ToArray(condition.Placeholders), null, false, string.Empty, null, null, null);
                                                                 conditionIndexes.Add(addExpression(conditionExpression));
                                                                 // A condition without a client filter accepts any
                                                                 // record whose SQL column came back as 1.
                                                                 if (condition.CreateFilter == null)
                                                                   filters.Add(delegate(Record record) { return true; });
                                                                 else
                                                                   filters.Add(condition.CreateFilter(addExpression));
                                                                 expressionIndexes.Add(addExpression(finalizedExpressions[m]));
                                                               }
                                                               if (m < finalizedExpressions.Length)
                                                                 expressionIndexes.Add(addExpression(finalizedExpressions[m]));

                                                               return new ClientSideTransformation(
                                                                 delegate(Record record, int index)
                                                                   {
                                                                     // Branches are tried in order, and the first whose
                                                                     // SQL column is 1 and whose filter returns true
                                                                     // wins; a null filter result counts as not accepted.
                                                                     for (int c = 0; c < conditionIndexes.Count; c++)
                                                                     {
                                                                       int? matched = record.GetInt32(conditionIndexes[c]);
                                                                       if (matched.HasValue && matched.Value == 1)
                                                                       {
                                                                         bool? accepted = filters[c](record);
                                                                         if (accepted.HasValue && accepted.Value)
                                                                           return record.GetValue(expressionIndexes[c]);
                                                                       }
                                                                     }

                                                                     // An else exists exactly when there is one more
                                                                     // branch column than condition columns; its column
                                                                     // sits at index filters.Count, which equals the
                                                                     // number of conditions.
                                                                     if (expressionIndexes.Count > conditionIndexes.Count)
                                                                       return record.GetValue(expressionIndexes[filters.Count]);

                                                                     return null;
                                                                   });
                                                             })
                                                       }, false, string.Empty, type, dotNetType, metaData);
    }

    /// <summary>
    /// The first branch sets the starting type, and each later one is merged through TryMerge; once
    /// a branch is untyped or a pair won't merge, the type stays null. The .NET type survives only
    /// if all branches agree, and metadata is the first non-null. For Int32 and Int64 branches the
    /// type is Int64, the .NET types differ, so long is guessed from Int64 and becomes long? when
    /// there is no else.
    /// </summary>
    private void AnalyzeCaseWhenExpressions(CommonTranslatedExpression[] expressions, bool makeNullable, out DbDataType? type, out Type dotNetType, out IAttribute metaData)
    {
      type = null;
      dotNetType = null;
      metaData = null;

      for (int i = 0; i < expressions.Length; i++)
      {
        CommonTranslatedExpression expression = expressions[i];
        if (i == 0)
        {
          type = expression.ParameterType;
          dotNetType = expression.DotNetType;
        }
        else
        {
          if (type.HasValue)
            type = expression.ParameterType == null ? null : TryMerge(type.Value, expression.ParameterType.Value);
          if (dotNetType != null)
            dotNetType = dotNetType.Equals(expression.DotNetType) ? dotNetType : null;
        }
        metaData = metaData ?? expression.MetaData;
      }
      if (dotNetType == null && type.HasValue)
        dotNetType = GuessDotNetType(type.Value);

      if (makeNullable && dotNetType != null && dotNetType.IsValueType)
        dotNetType = typeof(Nullable<>).MakeGenericType(dotNetType);
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// Wraps the attribute's value type in Nullable&lt;&gt; when the attribute allows null and the
    /// type isn't nullable yet, so a nullable int attribute reports int?. A Geometry attribute
    /// reports DatabaseValues instead, and a null DotNetType comes back as null.
    /// </summary>
    protected static Type GetTypeFor([NotNull] IAttribute attribute)
    {
      if (attribute == null) 
          throw new ArgumentNullException("attribute");

      Type type = attribute.DotNetType;
      if (type != null && attribute.Nullable && type.IsValueType && (!type.IsGenericType || !type.GetGenericTypeDefinition().Equals(typeof(Nullable<>))))
        return typeof(Nullable<>).MakeGenericType(type);

      if (typeof(Geometry).Equals(type))
        return typeof(DatabaseValues);

      return type;
    }

    /// <summary>
    /// Calls the delegate on every use; unlike the condition translator, nothing is cached.
    /// </summary>
    [DelegationMethod]
    protected ISqlBuilder GetSqlBuilder()
    {
      return getSqlBuilder();
    }

    /// <summary>
    /// Creates the condition translator from this instance on first use and reuses it for later
    /// case expressions.
    /// </summary>
    [DelegationMethod]
    protected CommonConditionTranslator GetConditionTranslator()
    {
      CommonConditionTranslator translator = cachedConditionTranslator;

      if (translator == null)
      {
        translator = getConditionTranslator(this);
        cachedConditionTranslator = translator;
      }

      return translator;
    }

    /// <summary>
    /// Tries, in order: an explicit alias, which must exist; a known table instance with a non-null
    /// mapping; a table name, which must match exactly one FROM entry's metadata name; a FROM list
    /// of exactly one entry; and last a scan for the one FROM entry whose metadata has an attribute
    /// of the field's name. Only the instance lookup falls through on a miss; the other steps
    /// return or throw.
    /// </summary>
    protected virtual CommonQueryTranslator.TranslatedQueryTable GetQueriedItem(AbstractField field)
    {
      bool found = false;

      // Check for an explicitly specified, unambiguous alias.
      CommonQueryTranslator.TranslatedQueryTable item = null;

      if (!String.IsNullOrEmpty(field.TableAlias))
      {
        // The alias is matched with the dictionary's own key comparer.
        found = ProposedAliasToTranslated.TryGetValue(field.TableAlias, out item);

        if (!found)
          throw new NoSuchTableAliasInQueryException(field.TableAlias);

        return item;
      }

      // Check for an unambiguously assigned query table.
      if (field.TableInstanceKnown)
      {
        found = QueryTableToTranslated.TryGetValue(field.Table, out item);

        if (found)
        {
          // A table instance mapped to null counts as unknown and falls through to the checks
          // below.
          if (item == null) found = false;
          else return item;
        }
      }

      // Check for an explicitly specified table name.
      if (field.TableNameKnown)
      {
        foreach (CommonQueryTranslator.TranslatedQueryTable _item in From)
        {
          // Table names are compared ordinally, so case-sensitively, and entries without metadata
          // never match.
          if (_item.MetaData == null || !String.Equals(_item.MetaData.Name, field.TableName, StringComparison.Ordinal))
            continue;

          item = _item;

          // A second match makes the name ambiguous, so an alias is required; no match at all
          // reports the table as missing.
          if (found) throw new TableAliasNeededForFieldInQueryException(field.Name);
          else found = true;
        }

        if (!found) throw new NoSuchTableInQueryException(field.TableName);

        return item;
      }

      // Check for a fast and special case, only one table is queried.
      if (From.Count == 1)
      {
        // With one FROM entry it is taken without checking for the attribute; GetTextFor then uses
        // the field name as written.
        item = From[0];
        found = true;
      }
      else
      {
        // Finally, brute-force check for only one attribute in the tables.
        foreach (CommonQueryTranslator.TranslatedQueryTable _item in From)
        {
          IAttribute attribute;
          // With zero or several FROM entries exactly one must know the attribute: none ends in
          // TableNotFoundForFieldInQueryException, two or more in
          // TableAliasNeededForFieldInQueryException.
          if (_item.MetaData != null && _item.MetaData.TryGetAttribute(field.Name, out attribute))
          {
            if (found)
              throw new TableAliasNeededForFieldInQueryException(field.Name);

            found = true;
            item = _item;
          }
        }
      }

      if (found) return item;

      throw new TableNotFoundForFieldInQueryException(field.Name);
    }

    /// <summary>
    /// Uses the attribute's own spelling of the name when the table metadata knows the field, else
    /// the field's name with no attribute. The column is qualified with the table alias when there
    /// is one: alias t1 and attribute HEIGHT give t1.HEIGHT, and no alias gives HEIGHT.
    /// </summary>
    protected virtual string GetTextFor(CommonQueryTranslator.TranslatedQueryTable item, AbstractField field, out IAttribute attribute)
    {
      string fieldName;

      if (item.MetaData != null && item.MetaData.TryGetAttribute(field.Name, out attribute))
      {
        fieldName = attribute.Name;
      }
      else
      {
        fieldName = field.Name;
        attribute = null;
      }

      if (String.IsNullOrEmpty(item.Alias))
      {
        return fieldName;
      }

      // The capacity is only a size hint; the builder grows if the text turns out longer.
      StringBuilder text = new StringBuilder(item.Alias.Length + 1 + field.Name.Length);
      text.Append(item.Alias);
      text.Append('.');
      text.Append(fieldName);
      return text.ToString();
    }

    /// <summary>
    /// An operand that still needs information is wrapped in a new unfinished expression exposing
    /// the operand's current hints. When that is finalized, non-null outer hints overwrite the
    /// operand's own, the operand is finalized in place and the converter applied. A finished
    /// operand is converted at once.
    /// </summary>
    protected virtual CommonTranslatedExpression Apply(CommonTranslatedExpression translated, 
                                                       Converter<FinalizedCommonTranslatedExpression, FinalizedCommonTranslatedExpression> converter)
    {
      if (translated.NeedInformation)
      {
        return new UnfinishedCommonTranslatedExpression(unfinished =>
          {
            translated.ParameterType = unfinished.ParameterType ?? translated.ParameterType;
            translated.DotNetType = unfinished.DotNetType ?? translated.DotNetType;
            translated.MetaData = unfinished.MetaData ?? translated.MetaData;

            FinalizedCommonTranslatedExpression finalized = translated.Finalize();
            return converter(finalized);
          }, translated.ParameterType, translated.DotNetType, translated.MetaData);
      }

      FinalizedCommonTranslatedExpression finalized2 = translated.Finalize();
      return converter(finalized2);
    }

    /// <summary>
    /// Two-operand form: deferred if either operand needs information, with hints taken from the
    /// left operand and the right filling gaps. On finalization the same outer hints go into both
    /// operands, which are finalized left then right before the converter sees the pair.
    /// </summary>
    protected virtual CommonTranslatedExpression Apply(CommonTranslatedExpression translated,
                                                       CommonTranslatedExpression otherTranslated,
                                                       Converter<KeyValuePair<FinalizedCommonTranslatedExpression, FinalizedCommonTranslatedExpression>, FinalizedCommonTranslatedExpression> converter)
    {
      if (translated.NeedInformation || otherTranslated.NeedInformation)
      {
        return new UnfinishedCommonTranslatedExpression(unfinished =>
          {
            translated.ParameterType = unfinished.ParameterType ?? translated.ParameterType;
            translated.DotNetType = unfinished.DotNetType ?? translated.DotNetType;
            translated.MetaData = unfinished.MetaData ?? translated.MetaData;
            FinalizedCommonTranslatedExpression finalized = translated.Finalize();

            otherTranslated.ParameterType = unfinished.ParameterType ?? otherTranslated.ParameterType;
            otherTranslated.DotNetType = unfinished.DotNetType ?? otherTranslated.DotNetType;
            otherTranslated.MetaData = unfinished.MetaData ?? otherTranslated.MetaData;
            FinalizedCommonTranslatedExpression otherFinalized = otherTranslated.Finalize();

            return converter(new KeyValuePair<FinalizedCommonTranslatedExpression, FinalizedCommonTranslatedExpression>(finalized, otherFinalized));
          }, translated.ParameterType ?? otherTranslated.ParameterType,
                                                   translated.DotNetType ?? otherTranslated.DotNetType,
                                                   translated.MetaData ?? otherTranslated.MetaData);
      }

      FinalizedCommonTranslatedExpression finalized2 = translated.Finalize();
      FinalizedCommonTranslatedExpression otherFinalized2 = otherTranslated.Finalize();

      return converter(new KeyValuePair<FinalizedCommonTranslatedExpression, FinalizedCommonTranslatedExpression>(finalized2, otherFinalized2));
    }

    /// <summary>
    /// An operand is bracketed when its precedence is below this one, when it is equal with a
    /// different operator unless both are int.MaxValue, or when forceBrackets asks for it. An
    /// operand at int.MaxValue, such as a field or literal, thus stays bare unless forceBrackets
    /// says otherwise.
    /// </summary>
    protected virtual CommonTranslatedExpression Apply([NotNull] CommonTranslatedExpression translated, [NotNull] string templateServerSide, [CanBeNull] AddBrackets forceBrackets, [NotNull] Func<Record, int, object> clientSideTransformation, DbDataType? type, [CanBeNull] Type dotNetType, [CanBeNull] IAttribute metaData, int precedence, string oper)
    {
      Converter<FinalizedCommonTranslatedExpression, FinalizedCommonTranslatedExpression> converter =
        finalized =>
          {
            // Text and name are bracketed together, so the name used in aggregate labels matches
            // the SQL form.
            string text = finalized.Text;
            string aggregateText = finalized.Name;
            if (finalized.Precedence <= precedence && (finalized.Precedence != precedence || (precedence != int.MaxValue && oper != finalized.Operator)) || (forceBrackets != null && forceBrackets.Invoke(0, finalized)))
            {
              text = "(" + text + ")";
              aggregateText = "(" + aggregateText + ")";
            }

            // The server path formats the template with the operand text. String.Format does not
            // rescan inserted text, so the operand's own {n} markers survive unchanged and its
            // placeholder list is copied as it is.
            if (finalized.CreateTransformation == null || finalized.CreateTransformation.Count == 0)
              return new FinalizedCommonTranslatedExpression(String.Format(CultureInfo.InvariantCulture, templateServerSide, text), ToArray(finalized.Placeholders), null,
                                                             finalized.IsAggregateFunction ? finalized.ClientSideAggregate : null,
                                                             String.Format(CultureInfo.InvariantCulture, templateServerSide, aggregateText),
                                                             type ?? finalized.ParameterType, dotNetType ?? finalized.DotNetType,
                                                             metaData ?? finalized.MetaData){Precedence = precedence, Operator = oper};

            // On the client path the text is empty and no placeholders are kept; the operand is
            // added as a column instead, and the formatted name still describes the operation.
            string dummy = String.Empty; // Avoid creating or storing unnecessary strings.
            CreateClientSideTransformation[] finalTransformations = new[]
              {
                new CreateClientSideTransformation(
                  delegate(AddExpression addExpression)
                    {
                      int expressionIndex = addExpression(finalized);

                      // The index handed to the transformation is ignored; the function reads the
                      // operand through the column index captured when addExpression ran.
                      return new ClientSideTransformation((record, index) => clientSideTransformation(record, expressionIndex));
                    })
              };
              
            return new FinalizedCommonTranslatedExpression(dummy, null, finalTransformations, false,
                                                     String.Format(CultureInfo.InvariantCulture, templateServerSide, aggregateText),
                                                     type ?? finalized.ParameterType, dotNetType ?? finalized.DotNetType,
                                                     metaData ?? finalized.MetaData);
          };

      return Apply(translated, converter);
    }

    /// <summary>
    /// Two-operand version of the template Apply; for associative operators an equal-precedence
    /// operand with the same operator stays bare. If either operand carries client transformations,
    /// both are added as columns and the function runs on the client.
    /// </summary>
    protected virtual CommonTranslatedExpression Combine([NotNull] CommonTranslatedExpression translated, [NotNull] CommonTranslatedExpression otherTranslated, [NotNull] string templateServerSide, [CanBeNull] AddBrackets forceBrackets, bool isOperatorAssociative, [NotNull] Func<Record, int, int, object> clientSideTransformation, DbDataType? type, [CanBeNull] Type dotNetType, [CanBeNull] IAttribute metaData, int precedence, string oper)
    {
      Converter<KeyValuePair<FinalizedCommonTranslatedExpression, FinalizedCommonTranslatedExpression>, FinalizedCommonTranslatedExpression> converter =
        pair =>
          {
            FinalizedCommonTranslatedExpression finalized = pair.Key;
            FinalizedCommonTranslatedExpression otherFinalized = pair.Value;

            string text = finalized.Text;
            string aggregateText = finalized.Name;
            if (finalized.Precedence <= precedence && (finalized.Precedence != precedence || (precedence != int.MaxValue && (!isOperatorAssociative || !String.Equals(finalized.Operator, oper, StringComparison.Ordinal)))) || (forceBrackets != null && forceBrackets.Invoke(0, finalized)))
            {
              text = "(" + text + ")";
              aggregateText = "(" + aggregateText + ")";
            }
            // The right operand's markers are renumbered after the left's placeholders: a left {0}
            // and a right {0} give {0}+{1} for addition.
            string otherText = IncrementPlaceholders(otherFinalized.Text, otherFinalized.Placeholders.Count, finalized.Placeholders.Count);
            string otherAggregateText = otherFinalized.Name;
            if (otherFinalized.Precedence <= precedence && (otherFinalized.Precedence != precedence || (precedence != int.MaxValue && (!isOperatorAssociative || !String.Equals(otherFinalized.Operator, oper, StringComparison.Ordinal)))) || (forceBrackets != null && forceBrackets.Invoke(1, otherFinalized)))
            {
              otherText = "(" + otherText + ")";
              otherAggregateText = "(" + otherAggregateText + ")";
            }

            // Placeholders are merged by the placeholder Combine below; the type, .NET type and
            // metadata take the fixed value first, then the left operand's, then the right's.
            if ((finalized.CreateTransformation == null || finalized.CreateTransformation.Count == 0) && 
                (otherFinalized.CreateTransformation == null || otherFinalized.CreateTransformation.Count == 0))
              return new FinalizedCommonTranslatedExpression(String.Format(CultureInfo.InvariantCulture, templateServerSide, text, otherText), Combine(finalized.Placeholders, otherFinalized.Placeholders),
                                                             null, null, String.Format(CultureInfo.InvariantCulture, templateServerSide, aggregateText, otherAggregateText),
                                                             type ?? finalized.ParameterType ?? otherFinalized.ParameterType,
                                                             dotNetType ?? finalized.DotNetType ?? otherFinalized.DotNetType,
                                                             metaData ?? finalized.MetaData ?? otherFinalized.MetaData)
              {Precedence = precedence, Operator = oper};

            string dummy = String.Empty; // Makes the whole method just look neater.
            CreateClientSideTransformation[] finalTransformations = new[]
              {
                new CreateClientSideTransformation(
                  delegate(AddExpression addExpression)
                    {
                      int expressionIndex = addExpression(finalized);
                      int otherExpressionIndex = addExpression(otherFinalized);

                      return
                        new ClientSideTransformation(
                          (record, index) => clientSideTransformation(record, expressionIndex, otherExpressionIndex));
                    })
              };

            return new FinalizedCommonTranslatedExpression(dummy, null, finalTransformations, false,
                                                           String.Format(CultureInfo.InvariantCulture, templateServerSide, aggregateText, otherAggregateText),
                                                           type ?? finalized.ParameterType ?? otherFinalized.ParameterType,
                                                           dotNetType ?? finalized.DotNetType ?? otherFinalized.DotNetType,
                                                           metaData ?? finalized.MetaData ?? otherFinalized.MetaData);
          };

      return Apply(translated, otherTranslated, converter);
    }

    /// <summary>
    /// Null and empty collections both give null rather than an empty array, which the expression
    /// constructors receive as they are.
    /// </summary>
    protected Placeholder[] ToArray(ICollection<Placeholder> collection)
    {
      if (collection == null || collection.Count == 0)
        return null;
      Placeholder[] ret = new Placeholder[collection.Count];
      collection.CopyTo(ret, 0);
      return ret;
    }

    protected CreateClientSideTransformation[] ToArray(ICollection<CreateClientSideTransformation> collection)
    {
      if (collection == null || collection.Count == 0) 
          return null;

      CreateClientSideTransformation[] ret = new CreateClientSideTransformation[collection.Count];
      collection.CopyTo(ret, 0);
      return ret;
    }

    /// <summary>
    /// A null tail gives a copy of the head, or null when the head is empty; otherwise the tail is
    /// appended after the head's entries.
    /// </summary>
    protected CreateClientSideTransformation[] Combine(ICollection<CreateClientSideTransformation> head, CreateClientSideTransformation tail)
    {
      if (tail == null)
        return ToArray(head);
      if (head == null || head.Count == 0)
        return new[] {tail};

      CreateClientSideTransformation[] combined = new CreateClientSideTransformation[head.Count + 1];
      head.CopyTo(combined, 0);
      combined[head.Count] = tail;

      return combined;
    }

    /// <summary>
    /// Ordinary placeholders keep their order, left collection first. Replacable placeholders are
    /// gathered by name with ordinal comparison and appended after all ordinary ones, in the order
    /// the tree yields its values. A name repeated from the right side with a different DataType
    /// throws InvalidOperationException.
    /// </summary>
    protected Placeholder[] Combine(ICollection<Placeholder> collection,
                                    ICollection<Placeholder> otherCollection)
    {
      if (collection == null || collection.Count == 0)
        return ToArray(otherCollection);
      if (otherCollection == null || otherCollection.Count == 0)
        return ToArray(collection);
      List<Placeholder> combined = new List<Placeholder>(collection.Count + otherCollection.Count);

      AVLTree<string, ReplacableDataParameterPlaceholder> replacablePlaceholders = null;

      foreach (Placeholder placeholder in collection)
      {
        ReplacableDataParameterPlaceholder replacable = placeholder as ReplacableDataParameterPlaceholder;
        if (replacable != null)
        {
          if (replacablePlaceholders == null)
            replacablePlaceholders = new AVLTree
                                       <string, ReplacableDataParameterPlaceholder>(
                                       StringComparer.Ordinal);
          replacablePlaceholders.Add(replacable.Name, replacable);
        }
        else
          combined.Add(placeholder);
      }

      foreach (Placeholder placeholder in otherCollection)
      {
        ReplacableDataParameterPlaceholder replacable = placeholder as ReplacableDataParameterPlaceholder;
        if (replacable != null)
        {
          if (replacablePlaceholders == null)
            replacablePlaceholders = new AVLTree
                                       <string, ReplacableDataParameterPlaceholder>(
                                       StringComparer.Ordinal);
          // Put returning false means the name is already present; the stored placeholder's
          // DataType is then checked against the new one.
          if (!replacablePlaceholders.Put(replacable.Name, replacable))
          {
            ReplacableDataParameterPlaceholder old = replacablePlaceholders[replacable.Name];
            if (replacable.DataType != old.DataType)
              throw new InvalidOperationException(string.Format(Resources.IncompatibleParameterTypesForName, replacable.Name));
          }
        }
        else
          combined.Add(placeholder);
      }

      if (replacablePlaceholders == null) // No replacable parameters at all - fast lane.
          return combined.ToArray();

      Placeholder[] ret = new Placeholder[combined.Count + replacablePlaceholders.Count];
      combined.CopyTo(ret, 0);
      int index = combined.Count;
      foreach (ReplacableDataParameterPlaceholder rdpp in replacablePlaceholders.Values)
        ret[index++] = rdpp;

      return ret;
    }

    /// <summary>
    /// Treats plain null, DBNull, a DatabaseValues holding a null geometry and an empty byte array
    /// all as a database null.
    /// </summary>
    protected virtual bool IsValueDbNull(object value)
    {
      return value == null || DBNull.Value == value || 
        ((value is DatabaseValues) && ((DatabaseValues)value).IsNullGeometry) ||
        ((value is byte[]) && 0 == ((byte[])value).Length);
    }

    /// <summary>
    /// Maps a runtime value to a database type, widening unsigned integers to the next larger
    /// signed type: a UInt16 of 7 gives Int32, a UInt32 gives Int64, and UInt64 and Decimal give
    /// Double. Guid values count as String. Null and unlisted types give null.
    /// </summary>
    protected virtual DbDataType? GuessParameterType(object value)
    {
      if (value == null)
        return null; // Undefined.
      if (value is byte[] || value is ICollection<byte>)
        return DbDataType.BLOB;
      if (value is Boolean)
        return DbDataType.Boolean;
      if (value is DateTime || value is IServerTimeStamp)
        return DbDataType.DateTime;
      if (value is Geometry || value is DatabaseValues)
        return DbDataType.Geometry;
      if (value is Guid)
        return DbDataType.String;
      if (value is Byte)
        return DbDataType.Byte;
      if (value is Int16 || value is SByte)
        return DbDataType.Int16;
      if (value is Int32 || value is UInt16)
        return DbDataType.Int32;
      if (value is Int64 || value is UInt32)
        return DbDataType.Int64;
      if (value is Single)
        return DbDataType.Single;
      if (value is Double || value is UInt64 || value is Decimal)
        return DbDataType.Double;
      if (value is String || value is Char || value is StringBuilder)
        return DbDataType.String;
      return null;
    }

    /// <summary>
    /// Gives the non-nullable .NET type for a database type; callers such as
    /// AnalyzeCaseWhenExpressions wrap it in Nullable&lt;&gt; themselves. Values not listed give
    /// object.
    /// </summary>
    protected virtual Type GuessDotNetType(DbDataType parameterType)
    {
      switch (parameterType)
      {
        case DbDataType.BLOB:
          return typeof (byte[]);
        case DbDataType.Boolean:
          return typeof (bool);
        case DbDataType.Byte:
          return typeof (byte);
        case DbDataType.CLOB:
          return typeof (string);
        case DbDataType.DateTime:
          return typeof (DateTime);
        case DbDataType.Double:
          return typeof (double);
        case DbDataType.Geometry:
          return typeof (Geometry);
        case DbDataType.Int16:
          return typeof (Int16);
        case DbDataType.Int32:
          return typeof (Int32);
        case DbDataType.Int64:
          return typeof (Int64);
        case DbDataType.Single:
          return typeof (Single);
        case DbDataType.String:
          return typeof (string);
        case DbDataType.Other:
          return typeof (object);
      }

      return typeof (object);
    }

    /// <summary>
    /// Already-nullable value types and reference types are returned unchanged, and null stays
    /// null.
    /// </summary>
    protected Type MakeNullable(Type type)
    {
      if (type == null)
        return null;
      if (type.IsValueType)
      {
        if (type.IsGenericType && typeof (Nullable<>).Equals(type.GetGenericTypeDefinition()))
          return type;
        return typeof (Nullable<>).MakeGenericType(type);
      }
      return type;
    }

    /// <summary>
    /// Rewrites {0} to {count-1} in text as {incrementBy} onward: with count 2 and increment 3,
    /// "{0}={1}" becomes "{3}={4}". Because String.Format does the rewriting, text must be a valid
    /// format string using no index at or above placeholderCount, or FormatException is thrown; a
    /// zero count or increment returns the text untouched.
    /// </summary>
    protected virtual string IncrementPlaceholders(string text, int placeholderCount, int incrementBy)
    {
      if (placeholderCount == 0 || incrementBy == 0)
        return text;

      string[] placeholders = new string[placeholderCount];

      for (int i = 0; i < placeholderCount; i++)
      {
        StringBuilder result = new StringBuilder(3);
        result.Append('{');
        result.Append((i + incrementBy).ToString(CultureInfo.InvariantCulture));
        result.Append('}');

        placeholders[i] = result.ToString();
      }

      return String.Format(CultureInfo.InvariantCulture, text, placeholders);
    }

    /// <summary>
    /// Without a CommonTranslationContext this gives null; otherwise it returns the first
    /// attribute, in FROM order and then attribute order, whose database type equals type, or null
    /// if none does.
    /// </summary>
    protected virtual IAttribute GetAttributeFor(DbDataType type, CommonTranslationContext context)
    {
      if (context != null)
      {
        foreach (CommonQueryTranslator.TranslatedQueryTable item in from)
        {
          if (item.MetaData != null)
          {
            foreach (IAttribute attribute in item.MetaData.Attributes)
            {
              if (attribute.DbDataType == type)
                return attribute;
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Decides which constants are inlined under AllButSimpleValues. Null, DBNull, booleans and
    /// bytes are simple; BLOB, CLOB and DateTime never are; numbers and strings only when small;
    /// geometry only when it is a null geometry; unlisted types never.
    /// </summary>
    protected virtual bool IsSimpleValue(object value, DbDataType? type)
    {
      if (value == null || DBNull.Value == value)
        return true;

      if (type.HasValue)
      {
        switch (type.Value)
        {
            case DbDataType.BLOB: return false;
            case DbDataType.Boolean: return true;
            case DbDataType.Byte: return true;
            case DbDataType.CLOB: return false;
            case DbDataType.DateTime: return false;
            case DbDataType.Double:
            case DbDataType.Single:
                // A null conversion result counts as simple; otherwise the double must pass
                // IsDoubleSimple, so 12.5 is simple and 1500.0 is not.
                double? d = (double?)ConverterFactory.GetConverter(typeof(double))(value);
                return !d.HasValue || IsDoubleSimple(d.Value);
          case DbDataType.Geometry:
            return value is DatabaseValues && ((DatabaseValues)value).IsNullGeometry;
          case DbDataType.Int16:
          case DbDataType.Int32:
          case DbDataType.Int64:
            long? n =(long?)ConverterFactory.GetConverter(typeof(long))(value);
            return !n.HasValue || IsInt64Simple(n.Value);
          case DbDataType.String:
            string s = (string)ConverterFactory.GetConverter(typeof(string))(value);
            return IsStringSimple(s);
            default: return false;
        }
      }

      // No DbDataType stored in type, yet.
      if (value is Char || value is Boolean || value is Byte || value is SByte) return true;
      // Without a type the same limits are applied by runtime type; anything unmatched is simple
      // only when it is a null geometry.
      if (value is String) return IsStringSimple(value as String);
      if (value is Double || value is Single || value is Decimal || value is UInt64)
      {
        double v = (double) ConverterFactory.GetConverter(typeof (double))(value);
        return IsDoubleSimple(v);
      }
      if (value is Int64 || value is UInt32 || value is Int32 || value is UInt16 || value is Int16)
      {
        long? v = (long?)ConverterFactory.GetConverter(typeof(long))(value);
        return !v.HasValue || IsInt64Simple(v.Value);
      }
      return value is DatabaseValues && ((DatabaseValues) value).IsNullGeometry;
    }

    /// <summary>
    /// A double is simple when its magnitude is at most 1000 and it is whole or its invariant text
    /// has at most ten characters: 250 and 12.5 pass, 0.1234567891 fails with twelve characters,
    /// and 2000 fails on size.
    /// </summary>
    protected virtual bool IsDoubleSimple(double value)
    {
      double v = Math.Abs(value);
      return v <= 1000 && (Math.Truncate(v) == v || IsStringSimple(v.ToString(CultureInfo.InvariantCulture)));
    }

    protected virtual bool IsInt64Simple(Int64 value)
    {
      // Inclusive range, so -1000 and 1000 are simple and 1001 is not.
      return -1000 <= value && value <= 1000;
    }

    /// <summary>
    /// Null or at most ten characters: "ABCDEFGHIJ" passes, an eleven-character string does not.
    /// </summary>
    protected virtual bool IsStringSimple(string value)
    {
      return value == null || value.Length <= 10;
    }

    /// <summary>
    /// Decides which constants are bound under LargeValues. BLOB and CLOB are large whenever
    /// non-null, strings only beyond 200 characters, geometry when it holds a real geometry, the
    /// other listed scalar types never, and unlisted database types always.
    /// </summary>
    protected virtual bool IsLargeValue(object value, DbDataType? type)
    {
      if (value == null || DBNull.Value == value)
        return false;

      if (type.HasValue)
      {
        switch (type.Value)
        {
            case DbDataType.BLOB: return true;
            case DbDataType.Boolean: return false;
            case DbDataType.Byte: return false;
            case DbDataType.CLOB: return true;
            case DbDataType.DateTime: return false;
            case DbDataType.Double: return false;
          case DbDataType.Geometry:
            return value is DatabaseValues && !((DatabaseValues) value).IsNullGeometry;
            case DbDataType.Int16: return false;
            case DbDataType.Int32: return false;
            case DbDataType.Int64: return false;
            case DbDataType.Single: return false;
          case DbDataType.String:
            string text = (string)ConverterFactory.GetConverter(typeof(string))(value);
            return text != null && text.Length > 200;
            default: return true;
        }
      }

      // No type defined, know yet.
      if (value == null || DBNull.Value == value) return false;
      if (value is Char || value is Boolean || value is Byte || value is SByte) return false;
      // Untyped strings follow the same limit: 201 characters are bound, 200 are inlined.
      if (value is String) return ((String) value).Length > 200;
      if (value is Double || value is Single || value is Decimal || value is UInt64) return false;
      if (value is Int64 || value is UInt32 || value is Int32 || value is UInt16 || value is Int16) return false;
      // A value of any unrecognised runtime type counts as large unless it is a null geometry.
      return !(value is DatabaseValues) || !((DatabaseValues) value).IsNullGeometry;
    }

    /// <summary>
    /// Finds a database type able to hold both x and y, or null. Equal types merge to themselves
    /// and String with CLOB gives CLOB in either order; otherwise only a narrower x widens to y, so
    /// TryMerge(Int16, Int32) is Int32 while TryMerge(Int32, Int16) is null. Boolean merges into
    /// any listed numeric y. An enumeration value outside the cases throws NotImplementedException.
    /// </summary>
    protected virtual DbDataType? TryMerge(DbDataType x, DbDataType y)
    {
      if (x == y)
        return x;
      switch (x)
      {
        case DbDataType.BLOB: return null;

        case DbDataType.Boolean:
          if (y == DbDataType.Byte || y == DbDataType.Double || y == DbDataType.Int16 || y == DbDataType.Int32 || y == DbDataType.Int64 || y == DbDataType.Single) return y;
          return null;

        case DbDataType.Byte:
          if (y == DbDataType.Double || y == DbDataType.Int16 || y == DbDataType.Int32 || y == DbDataType.Int64 || y == DbDataType.Single) return y;
          return null;
        case DbDataType.CLOB:
          if (y == DbDataType.String) return DbDataType.CLOB;
          return null;
        case DbDataType.DateTime: return null;

        case DbDataType.Double: return null;

        case DbDataType.Geometry: return null;

        case DbDataType.Int16:
          // Int16 widens to Double, Int32 or Int64, but not to Single or Byte.
          if (y == DbDataType.Double || y == DbDataType.Int32 || y == DbDataType.Int64) return y;
          return null;
        case DbDataType.Int32:
          if (y == DbDataType.Double || y == DbDataType.Int64) return y;
          return null;
        case DbDataType.Int64: return null;
        case DbDataType.Single:
          if (y == DbDataType.Double) return y;
          return null;
        case DbDataType.String:
          if (y == DbDataType.CLOB) return DbDataType.CLOB;
          return null;
        case DbDataType.Other: return null;

        default:
          throw new NotImplementedException();
      }
    }

    #endregion
  }
}

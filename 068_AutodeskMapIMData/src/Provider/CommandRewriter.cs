using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.DAL.Schema;
using System;

namespace Autodesk.Map.IM.Data.Provider
{
    /// <summary>
    /// Helper class for rewritting a query command text.
    /// Data providers do not _require_ this class to change a command to their own dialect,
    /// but people want it because old code did it.
    /// Note that rewriting the command text might fail due to bad quality or syntax typos in the original command text.
    /// In that cases the provider uses the command text as it is.
    /// In the worst case hell breaks loose when you use nested select statements, because in most cases it is very hard 
    /// to tell the difference between the command text of the inner select and its embedding statement.
    /// In that case, optimization might fail and you get endless double statements like 
    /// "SELECT ... FROM TABLE X JOIN (SELECT ... WHERE MTABLE_3.TEXT_VALUE>='C' and MTABLE_3.TEXT_VALUE<='CZZ') ON ..."
    /// </summary>
    public class CommandRewriter
    {
        #region Construction

        /// <exclude/>
        public CommandRewriter([NotNull] Connection connection)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            // The rewriter comes from the connection's own provider factory, so dialect-specific
            // rewriting matches the connection that will run the text.
            commonCommandRewriter = connection.Identifier.Factory.CreateCommandRewriter(connection.CommonConnection);
        }

        #endregion

        #region Select rewriting

        /// <summary>
        /// This enumeration stands for the supported optimization levels.
        /// If you want portable code that will run for every data provider 
        /// you must only use only <see cref="Safe"/> and lower.
        /// NOTE, that <see cref="High"/> has some issues with detecting the correct values on WHERE clauses,
        /// but in some situations it will really speed up queries.
        /// </summary>
        public enum OptimizationLevel
        {
            /// <summary>
            /// This level causes the command to be executed exactly as you typed it.
            /// </summary>
            None,

            /// <summary>
            /// This level causes an optimization that will not work on computed column semantics.
            /// That means it semantically removes only columns from the schema that are simple columns
            /// from the database tables. Only these columns are removed that are not used in conditions or
            /// joins and currently for STRING and unsigned comparable columns.
            /// </summary>
            Safe,

            /// <summary>
            /// This level is expermental and tries to find key ranges to include or exclude primary key
            /// columns based on their range tests in the WHERE clause. Currently only unsigned primary key 
            /// columns will be optimized in ranged BETWEEN tests.
            /// If you don't include the subject column in the select, then the range filter will be ignored 
            /// and the SQL will not be rewritten for optimization purposes.
            /// </summary>
            High,

            /// <summary>
            /// This level only decides where each selected expression is evaluated.
            /// </summary>
            EvaluationLocation
        };

        /// <summary>
        /// Rewrites the select.
        /// </summary>
        /// <param name="text">
        /// The text to analyze.
        /// </param>
        /// <param name="attribute">
        /// The attributes to select. This is regarded as a hint which parts to keep during optimization.
        /// Every column in the text that is not this attribute and not needed in conditional queries will be removed.
        /// </param>
        /// <returns>
        /// The <see cref="SelectFragment"/>.
        /// </returns>
        [DelegationMethod]
        public SelectFragment RewriteSelect(
            [NotNull] string text,
            [NotNull] IAttribute attribute)
        {
            // Overloads without a level default to OptimizationLevel.Safe and pass no
            // createCommandInfo delegate.
            return RewriteSelect(text, attribute, OptimizationLevel.Safe, null);
        }

        /// <summary>
        /// Rewrites the select.
        /// </summary>
        /// <param name="text">
        /// The text to analyze.
        /// </param>
        /// <param name="selectedType">
        /// The type of the attributes to select. This is regarded as a hint which parts to keep during optimization.
        /// Every column in the text that is not this attribute and not needed in conditional queries will be removed.
        /// </param>
        /// <returns>
        /// The <see cref="SelectFragment"/>.
        /// </returns>
        [DelegationMethod]
        public SelectFragment RewriteSelect(
            [NotNull] string text,
            Type selectedType)
        {
            return RewriteSelect(text, selectedType, OptimizationLevel.Safe, null);
        }

        /// <summary>
        /// Rewrites the select.
        /// </summary>
        /// <param name="text">
        /// The text to analyze.
        /// </param>
        /// <param name="attribute">
        /// The attributes to select. This is regarded as a hint which parts to keep during optimization.
        /// Every column in the text that is not this attribute and not needed in conditional queries will be removed.
        /// </param>
        /// <param name="level">
        /// The optimization Level.
        /// </param>
        /// <returns>
        /// The <see cref="SelectFragment"/>.
        /// </returns>
        [DelegationMethod]
        public SelectFragment RewriteSelect(
            [NotNull] string text,
            [NotNull] IAttribute attribute,
            OptimizationLevel level)
        {
            return RewriteSelect(text, attribute, level, null);
        }

        /// <summary>
        /// Rewrites the select.
        /// </summary>
        /// <param name="text">
        /// The text to analyze.
        /// </param>
        /// <param name="selectedType">
        /// The type of the attributes to select. This is regarded as a hint which parts to keep during optimization.
        /// Every column in the text that is not this attribute and not needed in conditional queries will be removed.
        /// </param>
        /// <param name="level">
        /// The optimization Level.
        /// </param>
        /// <returns>
        /// The <see cref="SelectFragment"/>.
        /// </returns>
        [DelegationMethod]
        public SelectFragment RewriteSelect(
            [NotNull] string text,
            Type selectedType,
            OptimizationLevel level)
        {
            return RewriteSelect(text, selectedType, level, null);
        }

        /// <summary>
        /// Rewrites the select.
        /// </summary>
        /// <param name="text">
        /// The text to analyze.
        /// </param>
        /// <param name="attribute">
        /// The attributes to select. This is regarded as a hint which parts to keep during optimization.
        /// Every column in the text that is not this attribute and not needed in conditional queries will be removed.
        /// </param>
        /// <param name="level">
        /// The optimization Level.
        /// </param>
        /// <param name="createCommandInfo">
        /// The lazy delegate will create the command information.
        /// The data provider will call it to compose a command text.
        /// Leave it null if you take the the command text from elsewhere or set it in the returned command 
        /// information from elsewhere.
        /// </param>
        /// <returns>
        /// The <see cref="SelectFragment"/>.
        /// </returns>
        [DelegationMethod]
        public virtual SelectFragment RewriteSelect(
            [NotNull] string text,
            [NotNull] IAttribute attribute,
            OptimizationLevel level,
            Autodesk.Map.IM.Tools.Delegates.Lazy<CommandInfo> createCommandInfo)
        {
            // All rewriting is done by the provider; this class only selects the rewriter at
            // construction and forwards calls.
            return commonCommandRewriter.RewriteSelect(text, attribute, level, createCommandInfo);
        }

        /// <summary>
        /// Rewrites the select.
        /// </summary>
        /// <param name="text">
        /// The text to analyze.
        /// </param>
        /// <param name="selectedType">
        /// The type of the attributes to select. This is regarded as a hint which parts to keep during optimization.
        /// Every column in the text that is not this attribute and not needed in conditional queries will be removed. 
        /// </param>
        /// <param name="level">
        /// The optimization Level.
        /// </param>
        /// <param name="createCommandInfo">
        /// The lazy delegate will create the command information.
        /// The data provider will call it to compose a command text.
        /// Leave it null if you take the the command text from elsewhere or set it in the returned command 
        /// information from elsewhere.
        /// </param>
        /// <returns>
        /// The <see cref="SelectFragment"/>.
        /// </returns>
        [DelegationMethod]
        public virtual SelectFragment RewriteSelect(
            [NotNull] string text,
            Type selectedType,
            OptimizationLevel level,
            Autodesk.Map.IM.Tools.Delegates.Lazy<CommandInfo> createCommandInfo)
        {
            // The type-based overload forwards to the provider in the same way, using selectedType
            // as the hint for which columns to keep.
            return commonCommandRewriter.RewriteSelect(text, selectedType, level, createCommandInfo);
        }

        #endregion

        #region Command info

        /// <summary>
        /// This class represents an extracted information from a command text.
        /// Most data providers should use this information to compose in their own dialect.
        /// NOTE, that the data provider should go your possible <see cref="From"/> and <see cref="Where"/> texts.
        /// </summary>
        public class CommandInfo
        {
            /// <summary>
            /// Gets or sets the from text.
            /// </summary>
            /// <value>
            /// The from.
            /// </value>
            public string From { get; set; }

            /// <summary>
            /// Gets or sets the where text.
            /// </summary>
            /// <value>
            /// The where.
            /// </value>
            public string Where { get; set; }

            /// <summary>
            /// Gets or sets the parameters.
            /// </summary>
            /// <value>
            /// The parameters.
            /// </value>
            public DataParameter.ParameterValues[] Parameters { get; set; }
        }

        #endregion

        #region Select helper class

        /// <summary>
        /// Implements a <see cref="SelectFragment"/>. Is is used to reorder the select columns to avoid wrong results with aliases.
        /// </summary>
        public abstract class SelectFragment
        {
            /// <summary>
            /// Gets the SQL.
            /// </summary>
            /// <value>
            /// The SQL.
            /// </value>
            public abstract string Text { get; }

            /// <summary>
            /// Gets the count.
            /// </summary>
            /// <value>
            /// The count.
            /// </value>
            public abstract int NumberOfFields { get; }

            /// <summary>
            /// Gets the type.
            /// </summary>
            /// <value>
            /// The type.
            /// </value>
            public abstract Type Type { get; }

            /// <summary>
            /// Reads the value.
            /// </summary>
            /// <param name="reader">The reader.</param>
            /// <param name="position">The iterator position.</param>
            public abstract object ReadValue(CommonDataReader reader, int position);

            /// <summary>
            /// Reads the value.
            /// </summary>
            /// <param name="reader">The reader.</param>
            /// <param name="position">The iterator position.</param>
            [DelegationMethod]
            public object ReadValue(
                DataReader reader, int position)
            {
                // Unwraps the public reader to its provider reader so that subclasses implement
                // only the provider-level overload.
                return ReadValue(reader.CommonDataReader, position);
            }

            /// <summary>
            /// Any system will return this special instance when the rewriter cannot or should not call any SQL command,
            /// because the crs was actually not really loaded from a datastore.
            /// </summary>
            public static readonly SelectFragment Nothing = new NothingSelectFragment();

            private sealed class NothingSelectFragment : SelectFragment
            {
                public override string Text
                {
                    get { return string.Empty; }
                }

                public override int NumberOfFields
                {
                    get { return 0; }
                }

                public override Type Type
                {
                    // Reports object because no concrete value type is produced.
                    get { return typeof(object); }
                }

                /// <summary>
                /// Always yields null without touching the reader, since there are no fields to
                /// read.
                /// </summary>
                public override object ReadValue(CommonDataReader reader, int position)
                {
                    return null;
                }
            }
        }

        #endregion

        #region Private serialized fields

        private readonly CommonCommandRewriter commonCommandRewriter;

        #endregion
    }
}

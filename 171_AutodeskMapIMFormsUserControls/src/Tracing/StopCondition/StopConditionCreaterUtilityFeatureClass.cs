/*
 * Does the same job as the plain feature-class creator, for a feature class that belongs to a
 * utility model. The constructor wraps the user's feature class through
 * UtilityFeatureClassFactory, and SqlStatement builds the same three-way attribute test. That test
 * is joined to the skeleton from ElementFinder, which receives both the geometry and the attribute
 * feature class. Filtering runs on the attribute feature class's table, matched by its primary key
 * against the skeleton's object-id parameter.
 */
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition
{
	internal class StopConditionCreaterUtilityFeatureClass : StopConditionCreater
	{
		/// <summary>
		/// Gives access to both the geometry feature class and the attribute feature class of the
		/// user's selection, plus the connection used for SQL building.
		/// </summary>
		private readonly UtilityFeatureClass utilityFClass;

		internal StopConditionCreaterUtilityFeatureClass(Document document,
			UserCreatedStopCondition userStopCondition)
			: base(document, userStopCondition)
		{
			utilityFClass = UtilityFeatureClassFactory.GetInstance(userStopCondition.AttrFeatureClass);
		}

		internal override string SqlStatement
		{
			get
			{
				string objectIdParameter;
				// The geometry class is passed separately from the attribute class, so the
				// skeleton can join the traced geometry element to its attribute record. The out
				// parameter names the id placeholder used in the where clause.
				string result
					= ElementFinder.CreateStopConditionSkeleton(
						utilityFClass.GeomFeatureClass,
						new[] { utilityFClass.AttrFeatureClass },
						out objectIdParameter);

				ISqlBuilder builder
					= Factory.GetInstance(utilityFClass.Connection).CreateSqlBuilder(utilityFClass.Connection);
				StringBuilder stopConditionBuilder = new StringBuilder();

				stopConditionBuilder.Append("select 1 from ");

				// The table is looked up by the attribute feature class's name, not the geometry
				// class's, because the user's attribute belongs to it.
				ITable schemaTable = utilityFClass.Connection.GetSchemaInfo().GetTable(utilityFClass.AttrFeatureClass.Name);

				builder.AppendTableName(
					stopConditionBuilder,
					schemaTable);

				stopConditionBuilder.Append(" where ");

				// PK
				var attr = schemaTable.GetAttribute(
					utilityFClass.AttrFeatureClass.Attributes.PrimaryKey.Name);
				builder.AppendAttributeName(
					stopConditionBuilder,
					attr);

				stopConditionBuilder.Append('=');

				stopConditionBuilder.Append(objectIdParameter);

				stopConditionBuilder.Append(" and ");


				// The filter column must exist in the attribute feature class's schema table. It
				// is looked up by the name of the user's chosen attribute.
				IAttribute filterAttribute = schemaTable.GetAttribute(
					UserCreatedStopCondition.Attribute.Name);


				// simple case -- null check
				if (string.IsNullOrEmpty(UserCreatedStopCondition.AttrCondition) &&
					((UserCreatedStopCondition.DomainEntries == null) ||
					 (UserCreatedStopCondition.DomainEntries.Count == 0)))
				{
					// then this is a null check that has to be done
					builder.AppendAttributeName(
						stopConditionBuilder,
						filterAttribute);
					stopConditionBuilder.Append(" is null");
				}
				else
				{
					// Attribute Value
					if (UserCreatedStopCondition.DomainEntries != null)
					{
						// The branch choice matches the plain creator: any non-null entry list,
						// even an empty one, produces an IN condition, and AttrCondition is then
						// not used.
						List<long> values = new List<long>();

						foreach (var entry in UserCreatedStopCondition.DomainEntries)
						{
							values.Add(entry.ID);
						}

						string inCondition = builder.BuildInCondition(
							filterAttribute,
							values);
						stopConditionBuilder.Append(inCondition);
					}
					else
					{
						// bracket the condition
						stopConditionBuilder.Append('(');

						builder.AppendAttributeName(
							stopConditionBuilder,
							filterAttribute);

						stopConditionBuilder.Append(' ');

						stopConditionBuilder.Append(UserCreatedStopCondition.AttrCondition);

						stopConditionBuilder.Append(')');
					}
				}

				// The skeleton acts as the format string, and the built subquery fills its
				// placeholder.
				result = string.Format(result, stopConditionBuilder);

				return AddStopConditionComment(result);
			}
		}
	}
}

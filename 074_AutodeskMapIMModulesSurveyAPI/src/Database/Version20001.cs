/*
 * Brings a survey document to version 2.0.1 by removing the relations between representations and
 * the "TB SURVEY" topic through LocationDefs. It throws StructureUpdateException when that topic
 * cannot be found.
 */
using System;

using System.Resources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Modules.Survey.API.Database
{
	public class Version20001 : DocumentStructureUpdateVersionBase
	{
		public override VersionNumber Version
		{
			get { return new VersionNumber(2, 0, 1); }
		}

		public override string Commentary
		{
			get { return Resources.Version20001Description; }
		}

		public override bool UpdateCondition
		{
			get { return true; }
		}

		public override void UpdateStructure()
		{
			if (TBConnection == null)
			{
				throw new TBSurveyConnectionNullException();
			}

			// The topic is looked up by its exact name "TB SURVEY".
			Topic _survTopic = TBConnection.Topics["TB SURVEY"];

			if (_survTopic == null)
			{
				throw new StructureUpdateException(Resources.SurveyTopicWasNotFound);
			}

			TBConnection.LocationDefs.RemoveTBRelationsBetweenRepresentationsAndTopic(_survTopic);
		}
	}
}

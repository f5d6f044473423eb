/*
 * Factory for the map layer's dialogs: error message collection, the insert-entities decision,
 * label-definition choice, and a choice among nearby points given their distances.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map
{
    internal interface IFormProvider
	{
		IErrorMessagesForm CreateErrorMessageForm(TBConnection tbConnection, MessageDelegate messageDelegate);
		IInsertEntitiesActionForm CreateInsertEntitiesActionForm(Application application);
		IChooseLabelDefForm CreateChooseLabelDefForm(Application application, IDynamicSelectionProvider selectionProvider);
		IChoosePointInVicinityForm CreateChoosePointInVicinityForm(DistanceAndFeature[] distancesAndPoints,Application application);
	}
}

/*
 * Enumerations for a project setup flow: the navigation buttons, two save locations, and the
 * wizard steps listed in declaration order from ProjectSetupBegin to ProjectSetupFinish.
 */
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Core.Persistence;
using Autodesk.Takeoff.Plugin;

namespace Autodesk.Takeoff.Core.ProjectSetup
{
	public enum ButtonType
	{
		Back,
		Next,
		Cancel
	}

	public enum EnumSaveLocation
	{
		SaveToFileSystem,
		SaveToBuzzsaw
	}

	public enum EnumStep
	{
		ProjectSetupBegin,
		SetProjectNameFileSystem,
		SetProjectNameBuzzsawLogOn,
		SetProjectNameBuzzsawLocation,
		ProjectSetting,
		SetTemplate,
		ImportDWFs,
		FinishCalculateTime,
		FinishCongratulation,
		ProjectSetupFinish
	}
}

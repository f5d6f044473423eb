namespace Autodesk.Pelvotor.Api.Timeliner
{
	/// <summary>
	/// How a task's items appear in a simulation; the values are the native status's own, and no
	/// file names a member.
	/// </summary>
	public enum SimulationAppearanceMode
	{
	}
}

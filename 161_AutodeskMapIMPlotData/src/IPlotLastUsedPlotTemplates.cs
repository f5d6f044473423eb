namespace Autodesk.Map.IM.Plot.Data {
	using System.Collections.Generic;

	/// <summary>
	/// <para>Contains last recently used plot templates. </para>
	/// </summary><remarks>FID for stack-save purposes. The template is reloaded upon each GetTemplateFid response.</remarks>
	public interface IPlotLastUsedPlotTemplates {
		/// <summary>
		/// Returns list of template fids sorted from last to first added stack pattern.
		/// </summary>
		/// <returns>List of template fids</returns>
		ICollection<long> TemplateFIDs();

		/// <summary>
		/// Adds template fid to end of sorted stack if distinct from last last added, else does nothing.
		/// </summary>
		/// <param name="fid">Fid of template to be added</param>
		void PushTemplateFID(long fid);
	}
}

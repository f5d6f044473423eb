namespace Autodesk.Map.IM.Plot.Data {
	/// <summary>
	/// Contains the initial values for new plots and plottemplates.
	/// </summary>
	public interface IPlotInitialSettings {
		/// <summary>
		/// Gets the initial plot scale.
		/// </summary>
		/// <returns>the scale</returns>
		double GetScale();

		/// <summary>
		/// Sets the initial plot scale.
		/// </summary>
		/// <param name="scaleValue">the scale value.</param>
		void SetScale(double scaleValue);

		/// <summary>
		/// Return the initial X coordinate of the plot insertion point.
		/// </summary>
		double GetOriginX();

		/// <summary>
		/// Sets the initial value for X coordinate of the plot insertion point.
		/// </summary>
		/// <param name="originXValue">the new X value.</param>
		void SetOriginX(double originXValue);

		/// <summary>
		/// Return the initial Y coordinate of the plot insertion point.
		/// </summary>
		double GetOriginY();

		/// <summary>
		/// Sets the initial value for Y coordinate of the plot insertion point.
		/// </summary>
		/// <param name="originYValue">the new Y value.</param>
		void SetOriginY(double originYValue);
	}
}

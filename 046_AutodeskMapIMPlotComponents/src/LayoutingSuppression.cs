namespace Autodesk.Map.IM.Plot.Components
{
  using Autodesk.Map.IM.Plot.Api;
  using System;
  using System.Windows.Forms;

  /// <summary>
  /// Class defines an IDisposable based construct to help resume the main form 
  /// layouting in an accurate manner that is suited for priority remoting implementations.
  /// </summary>
  public sealed class LayoutingSuppression : IDisposable
  {
    #region - data -

    private bool showCover;
    private bool unsetOnDispose;

    #endregion

    /// <summary>
    /// Creates an instance passing argument values to members
    /// <see cref="MainFormController"/>.
    /// </summary>
    /// <param name="mainFormController">The main form controller instance providing data access to 
    /// enclosed UI functionality, such a changing the view.</param>
    public LayoutingSuppression(PltMainFormController mainFormController) : this(mainFormController, false)
    {
    }

    /// <summary>
    /// Creates an instance passing argument values to members
    /// <see cref="MainFormController"/>.
    /// </summary>
    /// <param name="mainFormController">The main form controller instance providing data access to 
    /// enclosed UI functionality, such a changing the view.</param>
    /// <param name="showCover">Specifies whether the UI is to be covered visually.</param>
    public LayoutingSuppression(PltMainFormController mainFormController, bool showCover)
    {
      if (null == mainFormController)
      {
        throw new ArgumentNullException("mainFormController");
      }

      this.showCover = showCover;

      this.MainFormController = mainFormController;

      // Only the instance that turned suppression on turns it off, so nested uses leave the outer
      // one in charge.
      if (false == this.MainFormController.Form.SuppressLayouting)
      {
        unsetOnDispose = true;
        this.MainFormController.Form.SuppressLayouting = true;

        if (showCover)
        {
          this.MainFormController.Covered = true;
          // Pumps messages so the cover is painted before the long operation blocks the UI thread.
          Application.DoEvents();
        }
      }
    }

    #region - IDisposable implementation -

    /// <summary>
    /// Implementation of IDisposable interface.
    /// </summary>
    public void Dispose()
    {
      // Dispose does not guard against repeated calls; a second call sets the same values again.
      if (unsetOnDispose)
      {
        this.MainFormController.Form.SuppressLayouting = false;
        if (showCover)
        {
          this.MainFormController.Covered = false;
        }
      }
    }

    #endregion

    #region - data access -

    /// <summary>
    /// Gets the reference to the main form controller that mediates data
    /// access to the encapsuled functionality, such as changing the view.
    /// </summary>
    public PltMainFormController MainFormController
    {
      get;
      private set;
    }

    #endregion
  }
}

using System;
using Autodesk.Map.IM.Data.DAL.Schema;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Jobs.Common
{
	///<summary>Base class for job installation in IMG-1.</summary>
	public class CommonJobs : IJobs
	{
		/// <summary>
		/// Never null; the constructor rejects null and the field is readonly.
		/// </summary>
		private readonly TBConnection tbConnection;

		///<summary>Instantiates a new CommonJobs-Object</summary>
		///<param name="tbConnection">The tbConnection to install to.</param>
		///<exception cref="ArgumentNullException">If the given tbConnection is null</exception>
		public CommonJobs([NotNull] TBConnection tbConnection)
		{
			if (tbConnection == null)
				throw new ArgumentNullException("tbConnection");

			this.tbConnection = tbConnection;
		}

		///<summary>Recompiles pre-parsed geostore functions.</summary>
		public virtual void ReCompileJobPackage()
		{
		}

		///<summary>Gets the tbConnection to install everything to</summary>
		[NotNull]
		public TBConnection TbConnection
		{
			get { return tbConnection; }
		}
	}
}

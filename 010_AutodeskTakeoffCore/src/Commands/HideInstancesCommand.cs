/*
 * A command that starts disabled, with an empty execution body, and a recursive helper that
 * collects an entity's ancestors paired with one boolean.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.Core.Commands
{
	class HideInstancesCommand : ACommand
	{
		#region Constructors

        public HideInstancesCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // The command starts disabled, so it is unavailable until something sets Enabled to
            // true.
            this.Enabled = false;
        }

		#endregion

        #region Overrides
        public override void DoExecute()
        {
        }

        #endregion

        #region Other

        /// <summary>
        /// Walks up the parent chain, adding each ancestor nearest-first with the same value; for C
        /// under B under A, the list gets (B, value) then (A, value), and a root adds nothing.
        /// </summary>
        private void CheckParentEntity(ITakeoffEntity entity, bool value, IList<KeyValuePair<ITakeoffEntity, bool>> keyValuePairList)
        {
            if (entity.Parent == null)
            {
                return;
            }
            keyValuePairList.Add(new KeyValuePair<ITakeoffEntity,bool>(entity.Parent, value));
            CheckParentEntity(entity.Parent, value, keyValuePairList);
        }

		#endregion
    }
}

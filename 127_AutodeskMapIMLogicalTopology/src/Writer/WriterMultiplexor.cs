/*
 * Forwards every IDbWriter call to each wrapped writer in list order. If one writer throws, the
 * writers after it never receive that call.
 */
using System;
using Autodesk.Map.IM.Data.DAL;
using System.Collections.Generic;

namespace Autodesk.Map.IM.LogicalTopology.Writer
{
    internal class WriterMultiplexor : IDbWriter
    {
        private List<IDbWriter> writers;

        public WriterMultiplexor(params IDbWriter[] writers)
        {
            // Copied into a new list, so later changes to the caller's array do not reach this
            // instance.
            this.writers = new List<IDbWriter>(writers);
        }
        
        public WriterMultiplexor(IEnumerable<IDbWriter> writers)
        {
            this.writers = new List<IDbWriter>(writers);
        }

        #region IDbWriter Members

        public void AddLink(LinkData data)
        {
            foreach (IDbWriter writer in this.writers)
            {
                writer.AddLink(data);
            }
        }

        public void UpdateLink(LinkData data)
        {
            foreach (IDbWriter writer in this.writers)
            {
                writer.UpdateLink(data);
            }
        }

        public void DeleteLink(long fid)
        {
            foreach (IDbWriter writer in this.writers)
            {
                writer.DeleteLink(fid);
            }
        }

        public void SetJob(long jobId)
        {
            foreach (IDbWriter writer in this.writers)
            {
                writer.SetJob(jobId);
            }
        }

        public void WaitForCompletion()
        {
            foreach (IDbWriter writer in this.writers)
            {
                // A LinksLockedException from one writer stops the later writers from completing.
                writer.WaitForCompletion();
            }
        }

        public Autodesk.Map.IM.Data.DAL.FidGetter FidGetter
        {
            // No single fid getter stands for all wrapped writers, so this always throws.
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// The wrapped writers are not disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // nothing to do
        }

        #endregion
    }
}

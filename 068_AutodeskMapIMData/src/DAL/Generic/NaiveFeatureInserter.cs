/*
 * Implements a BulkInserter that writes each feature the moment it is handed over, through the
 * feature class's own insert. Nothing is buffered or left pending, so the finish and wait hooks
 * have no work to do and return at once.
 */
using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Generic
{
    /// <summary>
    /// Inserts each feature at once, one insert per feature, on the calling thread
    /// (<see cref="BulkInserter.InsertMethod.NoOptimizations"/>).
    /// </summary>
    public class NaiveFeatureInserter : BulkInserter
    {
        private readonly TBConnection connection;

        public NaiveFeatureInserter([NotNull] TBConnection connection)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        public override InsertMethod Method
        {
            get { return InsertMethod.NoOptimizations; }
        }

        public override TBConnection Connection
        {
            get { return connection; }
        }

        public override void HandleFeature(Feature feature)
        {
            if (feature == null) throw new ArgumentNullException("feature");
            // The feature is passed by ref, so InsertFeature may reassign the local parameter, but
            // the caller of HandleFeature never sees that change. The two false flags are passed
            // as they stand.
            feature.FeatureClass.InsertFeature(ref feature, false, false);
        }

        public override void FeatureClassFinished(FeatureClass featureClass)
        {
        }

        public override void WaitForCompletion(FeatureClass featureClass)
        {
        }

        public override void WaitForCompletion()
        {
        }
    }
}

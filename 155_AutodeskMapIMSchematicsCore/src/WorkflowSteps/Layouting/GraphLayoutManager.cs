namespace Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting
{
    using System;
    using Autodesk.Map.IM.Schematics.Core.Properties;
    using Autodesk.Map.IM.Tools.Localization;

    /// <summary>
    /// Manager class for GraphLayouters.
    /// The manager should provide thread-safty lazy instanciation of layouters
    /// </summary>
    internal class GraphLayoutManager
    {
        /// <summary>
        /// instance of <see cref="GeoSchematicLayouter"/>
        /// </summary>
        private GeoSchematicLayouter geoLayouter;
        /// <summary>
        /// instance of <see cref="OrthogonalLayouter"/>
        /// </summary>
        private OrthogonalLayouter orthoLayouter;

        /// <summary>
        /// Switches between the different layouters with guaranty that there is every layouter type only instanciated once
        /// </summary>
        /// <param name="type">specify the layouter you want to get</param>
        /// <returns>an interface to the requested layouter</returns>
        /// <exception cref="NotSupportedException"></exception>
        internal IGraphLayouter GetLayouter(SchemaTypes type)
        {
            switch (type)
            {
                case SchemaTypes.Geoschematic:
                    return this.GeoSchematicLayouter;

                case SchemaTypes.Orthogonal:
                    return this.OrthogonalLayouter;

                default:
                    // Only the geoschematic and orthogonal types have layouters; every other type
                    // throws with its localized name.
                    throw new NotSupportedException(
                        String.Format(Resources.SchemaTypeNotSupported,
                            Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription(type)
                        )
                    );
            }
        }

        /// <summary>
        /// returns an instance of <see cref="GeoSchematicLayouter"/> with the guaranty that there is only on instance of one layouter type
        /// </summary>
        private GeoSchematicLayouter GeoSchematicLayouter
        {
            get
            {
                if (geoLayouter == null)
                {
                    // Locks on the manager itself, so both lazy properties share one lock.
                    lock (this)
                    {
                        // The second null test stops a second layouter from being created when two
                        // threads passed the outer test together.
                        if (geoLayouter == null)
                        {
                            geoLayouter = new GeoSchematicLayouter();
                        }
                    }
                }
                return geoLayouter;
            }
        }

        /// <summary>
        /// returns an instance of <see cref="OrthogonalLayouter"/> with the guaranty that there is only on instance of one layouter type
        /// </summary>
        private OrthogonalLayouter OrthogonalLayouter
        {
            get
            {
                if (orthoLayouter == null)
                {
                    lock (this)
                    {
                        // The same double-checked pattern keeps a single orthogonal layouter per
                        // manager.
                        if (orthoLayouter == null)
                        {
                            orthoLayouter = new OrthogonalLayouter();
                        }
                    }
                }
                return orthoLayouter;
            }
        }
    }
}

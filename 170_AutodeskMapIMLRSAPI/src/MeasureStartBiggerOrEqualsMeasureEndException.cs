/*
 * Reports a start measure that is not below the end measure. It carries an optional ID and both
 * measures, and chooses the message format by whether an ID is present.
 */
using System;
using IM = Autodesk.Map.IM;
using PlaneGeometry = Autodesk.Map.IM.PlaneGeometry;
using Graphic = Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using Props = Autodesk.Map.IM.LRS.API.Properties;

namespace Autodesk.Map.IM.LRS.API
{
    [Serializable]
    public class MeasureStartBiggerOrEqualsMeasureEndException : LRSApiException
    {
        public long? Id { get; private set; }
        public double MeasureStart { get; private set; }
        public double MeasureEnd { get; private set; }

        /// <summary>
        /// With id 7, the WithID formatter receives (measureStart, measureEnd, 7). With a null id,
        /// the formatter without an ID is used. The choice is made inline because base-constructor
        /// arguments must be expressions.
        /// </summary>
        public MeasureStartBiggerOrEqualsMeasureEndException(long? id, double measureStart, double measureEnd) : 
            base(id != null ? Props.Resources.MeasureStartBiggerMeasureEndException_Text_WithID(measureStart, measureEnd, (long)id) : Props.Resources.MeasureStartBiggerMeasureEndException_Text(measureStart, measureEnd))
        {
            this.Id = id;
            this.MeasureStart = measureStart;
            this.MeasureEnd = measureEnd;
        }
    }
}

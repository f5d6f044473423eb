// Stands in for the scheduling server's user-defined field service proxies (see ServiceStandIn).
using System;
using System.ComponentModel;

namespace Primavera.Ws.P6.Code
{
    public enum UDFTypeDataType
    {
        Text,
        StartDate,
        FinishDate,
        Cost,
        Double,
        Integer,
        Date,
        Number,
    }

    public partial class UDFType
    {
        public int ObjectId { get; set; }
        public string Title { get; set; }
        public string Label { get; set; }
        public UDFTypeDataType DataType { get; set; }
    }

    public enum UDFTypeFieldType
    {
        Label,
        ObjectId,
        DataType,
        LookupEntriesList,
    }

    public partial class UDFValue
    {
        public int UDFTypeObjectId { get; set; }
        public int ForeignObjectId { get; set; }
        public int? Integer { get; set; }
        public double? Double { get; set; }
        public double? Cost { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? FinishDate { get; set; }
        public string Text { get; set; }
    }

    public enum UDFValueFieldType
    {
        ForeignObjectId,
        ObjectId,
        UDFTypeObjectId,
        UDFTypeTitle,
        UDFTypeLabel,
        UDFTypeDataType,
        UDFTypeSubjectArea,
        CostValue,
        DateTimeValue,
        DoubleValue,
        IndicatorValue,
        IntegerValue,
        TextValue,
    }

    public partial class ReadUDFTypes
    {
        public string Filter { get; set; }
        public UDFTypeFieldType[] Field { get; set; }
    }

    public partial class ReadUDFValues
    {
        public string Filter { get; set; }
        public UDFValueFieldType[] Field { get; set; }
    }

    public partial class ReadUDFTypesCompletedEventArgs : AsyncCompletedEventArgs
    {
        public ReadUDFTypesCompletedEventArgs(UDFType[] result, Exception error) : base(error, false, null) { Result = result; }
        /// <summary>
        /// Result gives null when Error is set, whereas a generated proxy's Result throws instead.
        /// ReadUDFValuesCompletedEventArgs behaves the same way.
        /// </summary>
        public UDFType[] Result { get; private set; }
    }

    public partial class ReadUDFValuesCompletedEventArgs : AsyncCompletedEventArgs
    {
        public ReadUDFValuesCompletedEventArgs(UDFValue[] result, Exception error) : base(error, false, null) { Result = result; }
        public UDFValue[] Result { get; private set; }
    }

    public delegate void ReadUDFTypesCompletedEventHandler(object sender, ReadUDFTypesCompletedEventArgs e);

    public delegate void ReadUDFValuesCompletedEventHandler(object sender, ReadUDFValuesCompletedEventArgs e);

    public partial class UDFTypePortBinding : ServiceStandIn
    {
        public event ReadUDFTypesCompletedEventHandler ReadUDFTypesCompleted;

        public void ReadUDFTypesAsync(ReadUDFTypes request)
        {
            // The event fires synchronously, before this call returns, and the request is ignored.
            // ReadUDFValuesAsync does the same.
            ReadUDFTypesCompleted?.Invoke(this, new ReadUDFTypesCompletedEventArgs(null, Unreachable()));
        }
    }

    public partial class UDFValuePortBinding : ServiceStandIn
    {
        public event ReadUDFValuesCompletedEventHandler ReadUDFValuesCompleted;

        public void ReadUDFValuesAsync(ReadUDFValues request)
        {
            ReadUDFValuesCompleted?.Invoke(this, new ReadUDFValuesCompletedEventArgs(null, Unreachable()));
        }
    }
}

/*
 * Stands for a time-stamp function that the database evaluates, and estimates its current value
 * locally so the server is not asked on every read. EvaluateFunctionOnServer gets the server value
 * through the subclass's InnerEvaluate, stores it with the local time of the call as an
 * Evaluation, and returns it, cut to midnight for date types. EstimatedValue reuses that stored
 * pair for under one hour, adding the server-minus-local offset to the local clock; with no stored
 * pair, or an older one, it evaluates on the server again. The IConvertible members convert the
 * estimate, except ToString(provider), which gives the function name.
 */
using System;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Schema.Common
{
    public abstract class CommonServerTimeStamp : IServerTimeStamp, IConvertible, ICloneable
    {
        /// <summary>
        /// Only functionName is checked for null; connection is stored as given.
        /// </summary>
        protected CommonServerTimeStamp(Connection connection, string functionName)
        {
            if (functionName == null)
                throw new ArgumentNullException("functionName");

            this.connection = connection;
            this.functionName = functionName;
        }

        /// <summary>
        /// Copies the cached evaluation as well, so a clone can estimate from the same server
        /// reading without asking the server again.
        /// </summary>
        protected CommonServerTimeStamp(CommonServerTimeStamp toClone)
        {
            if(toClone == null)
                throw new ArgumentNullException("toClone");
            this.connection = toClone.connection;
            this.functionName = toClone.functionName;
            this.lastEvaluation = toClone.lastEvaluation;
        }


        #region IServerTimeStamp Members

        public string FunctionName
        {
            get { return this.functionName; }
        }

        public virtual DateTime EstimatedValue
        {
            get
            {
                // Works on one local reference, so every check and calculation below uses the same
                // Evaluation even if a server evaluation replaces the field meanwhile.
                var paramsCached = this.lastEvaluation;
                if (paramsCached != null)
                {
                    DateTime localNow = System.DateTime.Now;
                    // Example: evaluated at 10:00 local, read at 10:40, the span is 40 minutes and
                    // the estimate is used; read at 11:00, CompareTo returns 0, not below 0, so
                    // the server is asked again.
                    TimeSpan localRunningTimeSpan = localNow.Subtract(paramsCached.LocalTimeStamp);
                    TimeSpan valueGuaranteedLiveTime = TimeSpan.FromHours(1);
                    if (localRunningTimeSpan.CompareTo(valueGuaranteedLiveTime) < 0)
                    {
                        // If no time has passed, the exact server value is returned as it was
                        // read, cut to midnight for date types.
                        if (localNow.Equals(paramsCached.LocalTimeStamp))
                            return (this.FunctionType == TimeStampType.ServerDate || this.FunctionType == TimeStampType.ClientDate)
                                ? paramsCached.ServerTimeStamp.Date
                                : paramsCached.ServerTimeStamp;
                        // Takes the local clock's ticks with the server value's Kind, then shifts
                        // them by the stored offset. Example: the server gave 12:05:00 when the
                        // local clock read 12:00:00, so the offset is +5 minutes, and at local
                        // 12:30 the estimate is 12:35.
                        var newTimeStamp = new DateTime(localNow.Ticks, paramsCached.ServerTimeStamp.Kind);
                        newTimeStamp = newTimeStamp.Add(paramsCached.ServerOffset);

                        // A FunctionType outside these cases leaves the switch without returning
                        // and falls through to a fresh server evaluation.
                        switch (this.FunctionType)
                        {
                            case TimeStampType.ServerDateTime:
                            case TimeStampType.ServerTime:
                            case TimeStampType.ClientDateTime:
                            case TimeStampType.ClientTime:
                                return newTimeStamp;
                            case TimeStampType.ServerDate:
                            case TimeStampType.ClientDate:
                                return newTimeStamp.Date;
                            case TimeStampType.Other:
                                return newTimeStamp;
                        }
                    }
                }
                // Reached with no evaluation yet, one an hour or more old, or an unlisted
                // FunctionType.
                return this.EvaluateFunctionOnServer();
            }
        }

        public DateTime EvaluateFunctionOnServer()
        {
            // The local time is read after the server call returns, so the stored offset also
            // absorbs how long the call took.
            DateTime serverTimeStamp = this.InnerEvaluate();
            DateTime localTimeStamp = DateTime.Now;
            // The cache keeps the full server value, not the date-cut one, so later estimates
            // start from the real time of day.
            this.lastEvaluation = new Evaluation(localTimeStamp, serverTimeStamp);
            switch (this.FunctionType)
            {
                case TimeStampType.ServerDate:
                case TimeStampType.ClientDate:
                    return serverTimeStamp.Date;
                default:
                    return serverTimeStamp;
            }
        }

        /// <summary>
        /// Decides whether results are cut to midnight; EstimatedValue's estimate applies only to
        /// the listed types.
        /// </summary>
        public abstract TimeStampType FunctionType { get; }

        protected abstract DateTime InnerEvaluate();
        protected abstract CommonServerTimeStamp InnerClone();

        #endregion
        #region Instance fields and their accessors
        private readonly Connection connection;
        private readonly String functionName;


        public Connection Connection
        {
            get { return this.connection; }
        }

        /// <summary>
        /// One server reading paired with the local clock at that moment; it is never changed after
        /// creation.
        /// </summary>
        protected class Evaluation
        {
            private readonly DateTime localTimeStamp;
            private readonly DateTime serverTimeStamp;

            public Evaluation(DateTime localTimeStamp, DateTime serverTimeStamp)
            {
                this.localTimeStamp = localTimeStamp;
                this.serverTimeStamp = serverTimeStamp;
            }

            public DateTime LocalTimeStamp
            {
                get { return this.localTimeStamp; }
            }

            public DateTime ServerTimeStamp
            {
                get { return this.serverTimeStamp; }
            }

            /// <summary>
            /// Positive when the server clock is ahead of the local one, negative when behind.
            /// </summary>
            public TimeSpan ServerOffset
            {
                get
                {
                    return this.ServerTimeStamp.Subtract(this.LocalTimeStamp);
                }
            }
        }

        /// <summary>
        /// Null until the first EvaluateFunctionOnServer call, which is what makes EstimatedValue
        /// go to the server the first time.
        /// </summary>
        private Evaluation lastEvaluation = null;
        protected Evaluation LastEvaluation
        {
            get { return this.lastEvaluation; }
        }


        #endregion

        #region Implementation of IConvertible
        /// <summary>
        /// Reports the DateTime type code without evaluating anything; the current time read here
        /// only supplies that code.
        /// </summary>
        public TypeCode GetTypeCode()
        {
            DateTime time = DateTime.Now;
            return time.GetTypeCode();
        }

        [Exception.DelegationMethod()]
        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            // Each conversion first computes EstimatedValue, which may query the server, then
            // hands the DateTime to its own IConvertible, which throws InvalidCastException for
            // boolean, numeric and char targets.
            IConvertible value = this.EstimatedValue;
            return value.ToBoolean(provider);
        }

        [Exception.DelegationMethod()]
        byte IConvertible.ToByte(IFormatProvider provider)
        {
            IConvertible value = this.EstimatedValue;
            return value.ToByte(provider);
        }

        [Exception.DelegationMethod()]
        char IConvertible.ToChar(IFormatProvider provider)
        {
            IConvertible value = this.EstimatedValue;
            return value.ToChar(provider);
        }

        [Exception.DelegationMethod()]
        public DateTime ToDateTime(IFormatProvider provider)
        {
            // The provider is not used; the estimate is returned as is.
            return this.EstimatedValue;
        }

        [Exception.DelegationMethod()]
        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            IConvertible value = this.EstimatedValue;
            return value.ToDecimal(provider);
        }

        [Exception.DelegationMethod()]
        double IConvertible.ToDouble(IFormatProvider provider)
        {
            IConvertible value = this.EstimatedValue;
            return value.ToDouble(provider);
        }

        [Exception.DelegationMethod()]
        short IConvertible.ToInt16(IFormatProvider provider)
        {
            IConvertible value = this.EstimatedValue;
            return value.ToInt16(provider);
        }

        [Exception.DelegationMethod()]
        int IConvertible.ToInt32(IFormatProvider provider)
        {
            IConvertible value = this.EstimatedValue;
            return value.ToInt32(provider);
        }

        [Exception.DelegationMethod()]
        long IConvertible.ToInt64(IFormatProvider provider)
        {
            IConvertible value = this.EstimatedValue;
            return value.ToInt64(provider);
        }

        [Exception.DelegationMethod()]
        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            IConvertible value = this.EstimatedValue;
            return value.ToSByte(provider);
        }

        [Exception.DelegationMethod()]
        float IConvertible.ToSingle(IFormatProvider provider)
        {
            IConvertible value = this.EstimatedValue;
            return value.ToSingle(provider);
        }

        [Exception.DelegationMethod()]
        public string ToString(IFormatProvider provider)
        {
            // Returns the function name, not a time; the provider has no effect on a string's own
            // value.
            return this.FunctionName.ToString(provider);
        }

        [Exception.DelegationMethod()]
        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            // Converting to a given type is left to DateTime's own rules, applied to the estimate.
            IConvertible value = this.EstimatedValue;
            return value.ToType(conversionType, provider);
        }

        [Exception.DelegationMethod()]
        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            IConvertible value = this.EstimatedValue;
            return value.ToUInt16(provider);
        }

        [Exception.DelegationMethod()]
        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            IConvertible value = this.EstimatedValue;
            return value.ToUInt32(provider);
        }

        [Exception.DelegationMethod()]
        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            IConvertible value = this.EstimatedValue;
            return value.ToUInt64(provider);
        }
        #endregion

        #region Implementation of ICloneable
        object ICloneable.Clone()
        {
            // The copy is made by the subclass; the copy constructor above lets it carry over the
            // cached evaluation.
            return this.InnerClone();
        }
        #endregion

        #region Overridden methods
        public override string ToString()
        {
            // The text form of this object is the function name, not the time value.
            return this.FunctionName;
        }
        #endregion
    }
}

using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>
    /// A timestamp with two string forms: a culture-dependent display string and a fixed "en-us"
    /// data string used for storage and parsing.
    /// </summary>
    [Serializable]
    public class LastModifiedTime : System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Culture info of default data serialization.
        /// </summary>
        private static string mDataCulture = "en-us";

        /// <summary>
        /// Culture info of data serialization.
        /// </summary>
        private static IFormatProvider mDataCultureFormat = CultureInfo.CreateSpecificCulture(mDataCulture);

        /// <summary>
        /// Culture info of UI show.
        /// </summary>
        private static CultureInfo mUICulture = CultureInfo.CurrentCulture;

        /// <summary>
        /// The format of day data and time will managed by UICulture.
        /// </summary>
        private static string mDayFormat = "ddd";
        /// <summary>
        /// Standard format strings: "d" gives the short date and "t" the short time of the display
        /// culture.
        /// </summary>
        private static string mDateFormat = "d";
        private static string mTimeFormat = "t";

        public enum StringType
        {
            UIString = 1,
            DataString = 2
        }
        private DateTime mDateTime;

        #region Construct
        public LastModifiedTime(DateTime dateTime)
        {
            mDateTime = dateTime;
        }

        /// <summary>
        /// If the text cannot be parsed with the "en-us" data culture, the value silently becomes
        /// the current local time instead of throwing.
        /// </summary>
        public LastModifiedTime(string dataDateTimeString)
        {
            SetDateTimeSucceed(dataDateTimeString);
        }
        #endregion

        #region Property

        /// <summary>
        /// The activity time of document and user.
        /// </summary>
        public DateTime DateTime
        {
            get { return mDateTime;	}
            set { mDateTime = value; }
        }

        #endregion
        #region Overridden method
        /// <summary>
        /// Translate the string of datetime contents to UI string.
        /// </summary>
        public override string ToString()
        {
            return ToString(StringType.UIString);
        }

        /// <summary>
        /// Compare two time. It is much similar with compareTo method but with time null manage.
        /// </summary>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <returns></returns>
        public static int Compare(LastModifiedTime time1, LastModifiedTime time2)
        {
            int nResult = -1;
            // DateTime is a struct, so only the null checks on the two instances have any effect.
            if(time1 != null && time1.DateTime != null
                && time2 != null && time2.DateTime != null)
                nResult = DateTime.Compare(time1.DateTime,time2.DateTime);
            // If either argument is null the result is -1, even when both are null, so null never
            // compares as equal.
            return nResult;
        }

        /// <summary>
        /// Transalte the content to string both serialization and UI showing.
        /// </summary>
        /// <param name="stringType"></param>
        /// <returns></returns>
        public string ToString(StringType stringType)
        {
            string szResult = string.Empty;
            switch(stringType)
            {
                case StringType.UIString:
                    szResult = ToUIString();
                    break;
                case StringType.DataString:
                    szResult = ToDataString();
                    break;

            }
            return szResult;
        }

        /// <summary>
        /// Translate the content to UI string.
        /// </summary>
        /// <returns></returns>
        private string ToUIString()
        {
            // Builds the display text as day name, short date and short time separated by spaces,
            // all in the culture captured at startup.
            return mDateTime.ToString(mDayFormat,mUICulture) + " " + mDateTime.ToString
                                (mDateFormat,mUICulture) + " " + mDateTime.ToString(mTimeFormat,mUICulture);
        }

        /// <summary>
        /// Transalte the content to serialization date time string.
        /// </summary>
        /// <returns></returns>
        private string ToDataString()
        {
            // With the fixed "en-us" culture, the stored text reads the same on every machine,
            // whatever its regional settings.
            return mDateTime.ToString(mDataCultureFormat);
        }

        /// <summary>
        /// Set the date time from input date time.
        /// </summary>
        /// <param name="timeString"></param>
        /// <returns></returns>
        private bool SetDateTimeSucceed(string timeString)
        {
            bool bSucceed = false;
            try
            {
                DateTime dateTime;
                if(DateTime.TryParse(timeString,mDataCultureFormat,DateTimeStyles.None,out dateTime))
                {
                    mDateTime = dateTime;
                    bSucceed= true;
                }
                else
                {
                    mDateTime = DateTime.Now;		
                }
            }
            catch(ArgumentException)
            {
                mDateTime = DateTime.Now;		
            }
            return bSucceed;
        }
        #endregion

        #region ISerializable member
        /// <summary>
        /// These fields are static, so restoring any one instance replaces the culture and formats
        /// used by every instance in the process.
        /// </summary>
        protected LastModifiedTime(SerializationInfo info, StreamingContext context)
        {
            mDateTime = (DateTime)info.GetValue(IdentifyDateTime,typeof(DateTime));
            mDataCulture = (string)info.GetValue(IdentifyDataCulture,typeof(string));
            // Mono cannot format with a culture read back from a stream, so each culture is made again from the name it was stored with.
            mDataCultureFormat = new CultureInfo(((CultureInfo)info.GetValue(IdentifyDataCultureFormat,typeof(IFormatProvider))).Name);
            mUICulture = new CultureInfo(((CultureInfo)info.GetValue(IdentifyUICulture,typeof(CultureInfo))).Name);
            mDayFormat = (string)info.GetValue(IdentifyDayFormat,typeof(string));
            mDateFormat = (string)info.GetValue(IdentifyDateFormat,typeof(string));
            mTimeFormat = (string)info.GetValue(IdentifyTimeFormat,typeof(string));
        }

        private const string IdentifyDateTime = "DateTime";
        private const string IdentifyDataCulture = "DataCulture";
        private const string IdentifyDataCultureFormat = "DataCultureFormat";
        private const string IdentifyUICulture = "UICulture";
        private const string IdentifyDayFormat = "DayFormat";
        private const string IdentifyDateFormat = "DateFormat";
        /// <summary>
        /// This key text is stored in serialized data as written, so changing it stops existing
        /// data from being read.
        /// </summary>
        private const string IdentifyTimeFormat = "TimeForamt";

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(IdentifyDateTime,mDateTime);
            info.AddValue(IdentifyDataCulture,mDataCulture);
            info.AddValue(IdentifyDataCultureFormat,mDataCultureFormat);
            info.AddValue(IdentifyUICulture,mUICulture);
            info.AddValue(IdentifyDayFormat,mDayFormat);
            info.AddValue(IdentifyDateFormat,mDateFormat);
            info.AddValue(IdentifyTimeFormat,mTimeFormat);
        }
        #endregion
    }
}

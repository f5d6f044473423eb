using DictionaryEntry = System.Collections.DictionaryEntry;
using Hashtable = System.Collections.Hashtable;

namespace Autodesk.Map.IM.Forms.Web
{
    /// <summary>
    /// Holds one request's session, query string and form values, and the text or binary response
    /// built for it.
    /// </summary>
    public class Page
    {
        private System.Text.StringBuilder mResponseBuffer;
        private byte[] mBinaryResponseBuffer;
        private string mResponseContentType;
        private Hashtable mSession;
        private Hashtable mQueryString;
        private Hashtable mForm;
        private string mRawUrl;
        private Hashtable mRegister;
        private int mOffsetX;
        private int mOffsetY;

        public Page() : base()
        {
            mResponseBuffer = new System.Text.StringBuilder();
            mSession = new Hashtable();
            mQueryString = new Hashtable();
            mForm = new Hashtable();
            mRegister = new Hashtable();
            mOffsetX = 0;
            mOffsetY = 0;
        }

        internal Hashtable Register
        {
            get
            {
                return mRegister;
            }
        }

        // Returns the Session Array
        public Hashtable GetSessionData()
        {
            return mSession;
        }

        // Clear the page
        public void Clear()
        {
            // Both responses and the content type are reset; RawUrl, OffsetX and OffsetY keep
            // their values.
            mSession.Clear();
            mQueryString.Clear();
            mForm.Clear();
            mRegister.Clear();
            mResponseBuffer = null;
            mResponseBuffer = new System.Text.StringBuilder();
            mBinaryResponseBuffer = null;
            mResponseContentType = null;
        }

        // Get or Set the URL
        public string RawUrl
        {
            get
            {
                return mRawUrl;
            }

            set
            {
                mRawUrl = value;
            }
        }

        #region Indexers

        /// <summary>
        /// Get or Set a Session value
        /// </summary>
        /// <param name="key">The session key</param>
        /// <returns>The session value</returns>
        /// <remarks>Return "" if not found</remarks>
        [System.Runtime.CompilerServices.IndexerName("Session")]
        public string this[string key]
        {
            get
            {
                // Keys are trimmed and upper-cased with the current culture, so ' tbsid' and
                // 'TBSID' are one entry; a null key throws.
                key = key.Trim().ToUpper();
                string functionReturnValue;
                if (mSession.ContainsKey(key))
                {
                    // Adding "" turns a stored null into an empty string.
                    functionReturnValue = System.Convert.ToString(mSession[key] + "");
                }
                else
                {
                    functionReturnValue = "";
                }
                return functionReturnValue;
            }

            set
            {
                key = key.Trim().ToUpper();
                // A new key stores null as "", an existing key stores null as given; the getter
                // returns "" either way.
                if (mSession.ContainsKey(key))
                {
                    mSession[key] = value;
                }
                else
                {
                    mSession.Add(key, value == null ? "" : value);
                }
            }
        }

        #endregion
        #region Response

        // Write a string to the response
        public void Write(string value)
        {
            mResponseBuffer.Append(value);
        }

        // Write a string to the response
        public void WriteLine(string value)
        {
            mResponseBuffer.Append(value + "\r\n");
        }

        public void BinaryWrite(byte[] bytes)
        {
            // Keeps only the latest array, by reference; earlier calls are not appended.
            mBinaryResponseBuffer = bytes;
        }

        // Get the data
        public string GetResponseData()
        {
            return mResponseBuffer.ToString();
        }

        public byte[] GetBinaryResponseData()
        {
            return mBinaryResponseBuffer;
        }

        // Clear the response buffer
        internal void ClearResponseData()
        {
            // Only the text response is cleared; binary data and content type remain.
            mResponseBuffer = null;
            mResponseBuffer = new System.Text.StringBuilder();
        }

        #endregion
        #region QueryString

        /// <summary>
        /// Get a QueryString value.
        /// </summary>
        /// <param name="key">The name of the querystring</param>
        /// <returns>The query string value</returns>
        /// <remarks>Return "" if not found</remarks>
        public string get_QueryString(string key)
        {
            // Same key rule as the session indexer: trimmed, upper-cased, null throws.
            key = key.Trim().ToUpper();
            string functionReturnValue;
            if (mQueryString.ContainsKey(key))
            {
                functionReturnValue = System.Convert.ToString(mQueryString[key] + "");
            }
            else
            {
                functionReturnValue = "";
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Set a querystring value.
        /// </summary>
        /// <param name="key">The querystring name</param>
        /// <param name="Value">The value to put</param>
        /// <remarks></remarks>
        public void set_QueryString(string key, string Value)
        {
            // As with session values, null is turned into "" only when the key is new.
            key = key.Trim().ToUpper();
            if (mQueryString.ContainsKey(key))
            {
                mQueryString[key] = Value;
            }
            else
            {
                mQueryString.Add(key, Value == null ? "" : Value);
            }
        }

        #endregion
        #region Form

        /// <summary>
        /// Get the value of a variable in the Post
        /// </summary>
        /// <param name="key">The variable name</param>
        /// <returns>The variable value</returns>
        /// <remarks></remarks>
        public string get_Form(string key)
        {
            // Same key rule as get_QueryString, so callers may pass any case.
            key = key.Trim().ToUpper();
            string functionReturnValue;
            if (mForm.ContainsKey(key))
            {
                functionReturnValue = System.Convert.ToString(mForm[key] + "");
            }
            else
            {
                functionReturnValue = "";
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Set a value in the form
        /// </summary>
        /// <param name="key">The key name</param>
        /// <param name="Value">The value</param>
        /// <remarks></remarks>
        public void set_Form(string key, string Value)
        {
            key = key.Trim().ToUpper();
            if (mForm.ContainsKey(key))
            {
                mForm[key] = Value;
            }
            else
            {
                mForm.Add(key, Value == null ? "" : Value);
            }
        }

        /// <summary>
        /// Gets the form as a string.  This was added for web diagnostics purposes.
        /// </summary>
        /// <value>Returns the string</value>
        /// <returns>The form as one string</returns>
        /// <remarks></remarks>

        public string RawFormData
        {
            get
            {
                string functionReturnValue;
                DictionaryEntry entry;
                string resultString = "";

                {
                    var withBlock = mForm.GetEnumerator();
                    while (withBlock.MoveNext())
                    {
                        entry = (DictionaryEntry)withBlock.Current;
                        // Each entry becomes five spaces, key, ' = ', value and CRLF, for example
                        // '     TBSID = 7\r\n'; Hashtable order is not defined.
                        resultString = System.Convert.ToString(resultString + "     " + entry.Key + " = " + entry.Value + "\r\n");
                    }

                }
                functionReturnValue = resultString;
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Determine if the page was a postback
        /// </summary>
        /// <value>True or False</value>
        /// <returns>Returns a true if the page was a postback.</returns>
        /// <remarks>Determine this by checking the TBSID= value.</remarks>
        public bool IsPostBack
        {
            get
            {
                // Any non-empty TBSID form value counts as a postback; a missing one reads as ""
                // and does not.
                bool functionReturnValue = string.CompareOrdinal(get_Form("TBSID"), "") > 0 ? true : false;
                return functionReturnValue;
            }
        }

        #endregion
        #region Properties

        public int OffsetX
        {
            get
            {
                return mOffsetX;
            }

            set
            {
                mOffsetX = value;
            }
        }

        public int OffsetY
        {
            get
            {
                return mOffsetY;
            }

            set
            {
                mOffsetY = value;
            }
        }

        /// <summary>
        /// The MIME type of the response to be displayed to the requesting client
        /// </summary>
        public string ResponseContentType
        {
            get { return mResponseContentType; }
            set { mResponseContentType = value; }
        }

        #endregion
    }
}

using System;
using System.Collections;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// Class for document map settings
	/// </summary>
	public class DocumentMapSettings : MapSettings
   {
      /// <summary>
      /// Vicinity search mode
      /// </summary>
      public enum VicinitySearch
      {
         /// <summary>
         /// Only the current feature class is searched for nearby points.
         /// </summary>
         CurrentClassOnly,
         AllPointClasses,
         /// <summary>
         /// Only the classes listed in VicinitySearchClasses are searched.
         /// </summary>
         ClassesInList
      }

      #region Private Members

      /// <summary>
      /// AllPointClasses is the default, and also the value used when the stored type cannot be
      /// parsed.
      /// </summary>
      internal VicinitySearch _vicinitySearchType = VicinitySearch.AllPointClasses;
      /// <summary>
      /// Null means no class list; VicinitySearchClassesLength reports it as 0.
      /// </summary>
      internal string[] _vicinitySearchClasses = null;
      
      #endregion
		
		#region KEYS
      
      #region Document Template Settings Keys (from Database Settings)

      /// <summary>
      /// Settings key for vicinity search type
      /// </summary>
      protected internal const string KEY_VICINITY_SEARCH_TYPE = "VICINITY_SEARCH_TYPE";
      
      /// <summary>
      /// Settings key for number of vicinity search classes
      /// </summary>
      protected internal const string KEY_VICINITY_SEARCH_NO_CLASSES = "VICINITY_SEARCH_NO_CLASSES";
      
      /// <summary>
      /// Settings key for base of vicinity search classes
      /// </summary>
      protected internal const string KEY_VICINITY_SEARCH_CLASS = "VICINITY_SEARCH_CLASS_";
		
		#endregion
		
		#endregion
		
		#region Constructors
		
		/// <summary>
		/// Default Constructor
		/// </summary>
		public DocumentMapSettings() : base() 
      {}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="databaseSettings">Database settings</param>
		public DocumentMapSettings(Settings.Database databaseSettings) : base(databaseSettings)
      {
         SetDocumentSpecificSettings(databaseSettings);
      }
		
		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="theSettings">Settings to copy from</param>
		public DocumentMapSettings(DocumentMapSettings theSettings) : base(theSettings)
		{
         // The array is shared, not copied, so changing its elements in one settings object also
         // changes them in the other.
         this._vicinitySearchType = theSettings.VicinitySearchType;
         this._vicinitySearchClasses = theSettings.VicinitySearchClasses;
		}
		#endregion



      /// <summary>
      /// Vicinity search type
      /// </summary>
      public VicinitySearch VicinitySearchType
      {
         get { return _vicinitySearchType; }
         set 
         {
            // Records the change in the mask only while tracking is on; the value is stored either
            // way.
            if (trackChanges)
               _changedMask |= ChangedMask.VicinitySearchType;

            _vicinitySearchType = value;
         }
      }

      /// <summary>
      /// Number of vicinity search classes
      /// </summary>
      public int VicinitySearchClassesLength
      {
         // Null counts as zero so that WriteDifferences can compare lengths without null checks.
         get { return (_vicinitySearchClasses == null) ? 0 : _vicinitySearchClasses.Length; }
      }

      /// <summary>
      /// List of vicinity search classes
      /// </summary>
      public string[] VicinitySearchClasses
      {
         get { return _vicinitySearchClasses; }
         set
         {
            // The mask is marked even when the new array equals the old one.
            if (trackChanges)
               _changedMask |= ChangedMask.VicinitySearchClasses;

            _vicinitySearchClasses = value;
         }
      }

      /// <summary>
      /// Refreshes the Map Settings with new values from a database
      /// <para>
      /// This method will force a reload of the settings info from the database connection 
      /// used when the map settings where created. If the map settings are linked with a 
      /// Map Logic the Map Logic will also reset or reload its settings, but that connection
      /// may not be the same connection used to read the settings, so it is not guaranteed
      /// that reading the map settings form one database and the dmc and themas from a another
      /// (or the same) database will be mixed correctly.
      /// </para>
      /// </summary>
      /// <param name="databaseSettings">Database settings</param>
      public override void OverwriteFromDb(Settings.Database databaseSettings)
      {
         // Base settings load first, then the document-specific keys are read on top of them.
         base.OverwriteFromDb(databaseSettings);
         
         SetDocumentSpecificSettings(databaseSettings);
      }


      #region Private methods

      /// <summary>
      /// Loads the document specific settings.
      /// </summary>
      /// <param name="databaseSettings">The document settings database.</param>
      private void SetDocumentSpecificSettings(Settings.Database databaseSettings)
      {
         Settings.Dependency counter = Settings.Dependency.VARIABLE;

         string strTemp = databaseSettings.ReadString(THEMA, KEY_VICINITY_SEARCH_TYPE, counter);
         // An empty stored type leaves the current value as it is; parsing ignores case.
         if (strTemp.Length > 0)
         {
            try
            {
               _vicinitySearchType = (VicinitySearch) Enum.Parse(typeof (VicinitySearch), strTemp, true);
            }
            catch (ArgumentException)
            {
               // An unknown name falls back to the default instead of failing the whole load.
               _vicinitySearchType = VicinitySearch.AllPointClasses;
            }
         }

         int n = 0;
         strTemp = databaseSettings.ReadString(THEMA, KEY_VICINITY_SEARCH_NO_CLASSES, counter);
         // A value that is not a number makes Convert.ToInt32 throw a FormatException, which is
         // not caught here.
         if (strTemp.Length > 0)
            n = Convert.ToInt32(strTemp);

         // A count below 1 returns early, so any existing class list is kept rather than cleared.
         if (n < 1) return;

         ArrayList alist = new ArrayList();
         for (int i = 0; i < n; i++)
         {
            // Keys are numbered from zero, for example VICINITY_SEARCH_CLASS_0 up to
            // VICINITY_SEARCH_CLASS_2 when the count is 3.
            string keytoread = KEY_VICINITY_SEARCH_CLASS + i.ToString();
            strTemp = databaseSettings.ReadString(THEMA, keytoread, counter);
            // Empty entries are skipped, so the resulting array can be shorter than the stored
            // count and later indexes shift down.
            if (strTemp.Length > 0)
               alist.Add(strTemp);
         }

         // Replaces the whole list; with a count of 3 and one empty entry, the array holds 2
         // names.
         this._vicinitySearchClasses = (string[]) alist.ToArray(typeof (string));

      }

      #endregion


      /// <summary>
      /// Compares the two MapSettings objects and writes the differences to the 
      /// Settings database object
      /// <para>Only compares and writes the DocumentMapsettings knows about, no value for article settings 
      /// etc. in otherSettings are compared to anything.</para>
      /// </summary>
      /// <param name="databaseSettings">Database settings</param>
      /// <param name="otherSettings">Settings object to compare this to and write differences from</param>
      public override void WriteDifferences(Settings.Database databaseSettings, MapSettings otherSettings)
      {
         // Base differences are written first; document keys are only compared when the other
         // object is also a DocumentMapSettings.
         base.WriteDifferences(databaseSettings, otherSettings);

         DocumentMapSettings mapSettings = otherSettings as DocumentMapSettings;
         if (mapSettings == null) return;

         Settings.Dependency dependCurrDoc = Settings.Dependency.VARIABLE;
            
         // Each setting is compared to the other, and only if they are different
         // the value is written to settings
         
         // DocumentMapSettings settings
         if (this.VicinitySearchType != mapSettings.VicinitySearchType)
            databaseSettings.Write(THEMA, KEY_VICINITY_SEARCH_TYPE, dependCurrDoc, this.VicinitySearchType.ToString());
         
         // A shorter list writes the new count, but keys beyond that count in storage are never
         // removed; loading ignores them because it reads only up to the count.
         int thislength = this.VicinitySearchClassesLength;
         int otherlength = mapSettings.VicinitySearchClassesLength;

         if (thislength != otherlength)
            databaseSettings.Write(THEMA, KEY_VICINITY_SEARCH_NO_CLASSES, dependCurrDoc,thislength.ToString());

         // An empty or null list writes no class keys, only the count, if it changed.
         if (thislength < 1) return;

         for (int i = 0; i < thislength; i++)
         {
            // Only entries that are new or changed at the same index are written; for example,
            // lists of 3 and 2 names write index 2 plus any index that differs.
            if (i < otherlength && this._vicinitySearchClasses[i] == mapSettings._vicinitySearchClasses[i]) continue;

            string keytoset = KEY_VICINITY_SEARCH_CLASS + i.ToString();
            databaseSettings.Write(THEMA, keytoset, dependCurrDoc, this._vicinitySearchClasses[i]);
         }
      }
	}

   
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;

using Autodesk.Map.IM.AreaTopology;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.Update.Properties;
using Autodesk.Map.IM.Update.Xml.Utils;
using Autodesk.Map.IM.Utilities;

using JetBrains.Annotations;

using log4net;

namespace Autodesk.Map.IM.Update
{
    using AreaTopology = Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;
    using Attribute = Autodesk.Map.IM.Data.Attribute;
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
    using Version = Autodesk.Map.IM.Data.Version;

    /// <summary>
    /// Collection of helper methods for updateing the topic and feature calss structure of a data model.
    /// </summary>
    public class DocumentStructure : SimpleStructure
    {
        #region static fields

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region constants

        private const string DOMAIN_TABLE_SUFFIX = "_TBD";

        protected const string DEFAULT_LABEL_SELECT_STMT = "SELECT {0} FROM {1} WHERE fid = $id";

        protected const string DEFAULT_LABEL_GEOM_STMT = "SELECT fid, geom FROM {0} WHERE {1} = ?";

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentStructure"/> class.
        /// </summary>
        public DocumentStructure()
        {
        }

        #endregion

        /// <summary>
        /// Assigns the connection to the <see cref="DocumentStructure"/> instance and retrieves metadata used in 
        /// generic methods.
        /// </summary>
        /// <param name="structureUpdatePlugIn">The <see cref="DocumentStructureUpdatePlugIn"/> instance the methods should work upon.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="structureUpdatePlugIn"/> is null.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="structureUpdatePlugIn"/> has not yet been assigned to the <see cref="TBConnection"/>.</exception>
        public virtual void Init([NotNull] DocumentStructureUpdatePlugIn structureUpdatePlugIn)
        {
            if (structureUpdatePlugIn == null)
            {
                throw new ArgumentNullException("structureUpdatePlugIn");
            }
            if (structureUpdatePlugIn.TBConnection == null)
            {
                throw new ArgumentException("The connection has to be assigned to the plug-in instance.", "structureUpdatePlugIn");
            }

            Init(structureUpdatePlugIn.TBConnection, structureUpdatePlugIn.CaptionPrefixFallback, structureUpdatePlugIn.CommonNodeHelper);
        }

        /// <summary>
        /// Assigns the connection to the <see cref="DocumentStructure"/> instance and retrieves metadata used in 
        /// generic methods.
        /// </summary>
        /// <param name="connection">A established connection.</param>
        /// <param name="captionPrefixFallback">The value to use as prefix if <see cref="MetaDataEntry.Caption"/> conflicts with unique meta data entries.
        /// Must not be longer then 10 characters.</param>
        /// <param name="commonNodeHelper">A common node helper providing information about stuff like business objects and 
        /// workflow scripts.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="connection"/> is null.</exception>
        public virtual void Init([NotNull] TBConnection connection, [CanBeNull] string captionPrefixFallback, [CanBeNull] CommonNodeHelper commonNodeHelper)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // The base Init runs first. TBConnection is then assigned here as well, because its
            // setter is private to this class.
            Init(connection, commonNodeHelper);
            TBConnection = connection;

            // A null, empty or whitespace prefix is replaced by "_". The caption clash loops
            // prepend this prefix until a caption is unique, so an empty prefix would never make
            // progress.
            if (string.IsNullOrWhiteSpace(captionPrefixFallback))
            {
                CaptionPrefixFallback = "_";
            }
            else
            {
                CaptionPrefixFallback = captionPrefixFallback;
            }
        }

        /// <summary>
        /// Gets the <see cref="TBConnection"/> assigned to this <see cref="DocumentStructure"/>. Use the <see cref="Init(TBConnection,CommonNodeHelper)"/> method to assign the connection.
        /// </summary>
        /// <value>The connection to the spatial database.</value>
        [NotNull]
        public TBConnection TBConnection { get; private set; }

        #region properties

        /// <summary>
        /// Part of a value which gets used when a column is created and the referencing <see cref="MetaDataEntry.Caption"/> must be unique for the referencing 
        /// data type.
        /// </summary>
        [NotNull]
        protected string CaptionPrefixFallback { get; private set; } 

        /// <summary>
        /// Gets the folder in which the assembly of the current class is residing in.
        /// </summary>
        /// <value>A directory in which the current assembly resides in..</value>
        public DirectoryInfo AssemblyDirectory
        {
            get
            {
                // Only assemblies loaded from a local file are supported; other locations throw
                // NotSupportedException.
                var u = new Uri(GetType().Assembly.Location);
                if (!u.IsFile)
                {
                    throw new NotSupportedException();
                }

                var dirInfo = new FileInfo(u.LocalPath).Directory;
                return dirInfo;
            }
        }

        #endregion

        #region Data model

        /// <summary>
        /// Sets the data model code.
        /// </summary>
        /// <param name="versionNumber">The new version number.</param>
        public void AddDataModelCodeInformation([NotNull] VersionNumber versionNumber, [NotNull] DMCodeNumber code, [CanBeNull] string dataModelName = null)
        {
            if (versionNumber == null)
            {
                throw new ArgumentNullException("versionNumber");
            }

            if (code == null)
            {
                throw new ArgumentNullException("code");
            }

            if (TBConnection == null)
            {
                throw new InvalidOperationException("The TBConnection has to be assigned before a data model code can be set or updated.");
            }

            DMCode dmCode;
            // A missing code is registered first, so a version record always has a matching data
            // model code.
            if (!TBConnection.DataModelCodes.TryGetValue(code, out dmCode))
            {
                dmCode = new DMCode(code);

                TBConnection.DataModelCodes.Add(dmCode);
            }

            // Names longer than 255 characters are cut to 255 with a warning, to fit the database
            // column. Null and empty names pass through unchanged.
            if (!string.IsNullOrEmpty(dataModelName) && dataModelName.Length > 255)
            {
                logger.WarnFormat("The data model name of the data model code '{0}' is shortened due to a max length constraint on the database.", dmCode.Code);
                dataModelName = dataModelName.Substring(0, 255);
            }

            // An existing version is overwritten with the new number, the current time and the
            // given name. A null name therefore clears the stored module name.
            Version v = TBConnection.Versions[dmCode.Code];
            if (v == null)
            {
                v = new Version(versionNumber, DateTime.Now, dmCode.Code) { ModuleName = dataModelName };
                TBConnection.Versions.Add(v);
            }
            else
            {
                v.VersionNumber = versionNumber;
                v.VersionDate = DateTime.Now;
                v.ModuleName = dataModelName;
                v.Update();
            }
        }

        /// <summary>
        /// Removes the data model code.
        /// </summary>
        public void DeleteDataModelCodeInformation([NotNull] DMCodeNumber code)
        {
            if (code == null)
            {
                throw new ArgumentNullException("code");
            }

            if (TBConnection == null)
            {
                throw new InvalidOperationException("The TBConnection has to be assigned before a data model code can be removed.");
            }

            DMCode dmCode;
            // The code and its version record are removed independently; either may be missing
            // without an error.
            if (TBConnection.DataModelCodes.TryGetValue(code, out dmCode))
            {
                TBConnection.DataModelCodes.Remove(dmCode);
            }

            Version ver = TBConnection.Versions[code];
            if (ver != null)
            {
                TBConnection.Versions.Remove(ver);
            }
        }

        /// <summary>
        /// Sets the version number of the <paramref name="dataModelCode"/>.
        /// </summary>
        /// <param name="version">The version number formatted as 'maj.min.rev.bld'.</param>
        /// <param name="dataModelCode">The data model code whose version number should be updated.</param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
		public void SetDataModelCodeVersion([NotNull] string version, [NotNull] string dataModelCode)
		{
			SetDataModelCodeVersion(new VersionNumber(version), new DMCodeNumber(dataModelCode));
		}

		/// <summary>
		/// Sets the version number of the <paramref name="dataModelCode" />.
		/// </summary>
		/// <param name="version">The version number.</param>
		/// <param name="dataModelCode">The data model code whose version number should be updated.</param>
		public void SetDataModelCodeVersion([NotNull] VersionNumber version, [NotNull] DMCodeNumber dataModelCode)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            if (dataModelCode == null)
            {
                throw new ArgumentNullException("dataModelCode");
            }

            // Unlike AddDataModelCodeInformation, this method does not create missing entries. An
            // unknown code is reported as an error and then thrown.
            Version versionObj = TBConnection.Versions[dataModelCode];
            if (versionObj == null)
            {
                string msg = string.Format(Resources.msgNoEntriesFoundForDataModelCode1, dataModelCode);
                SendUpdateInfoMessage(UpdateMessageType.Error, msg);
                throw new StructureUpdateException(msg);
            }

            versionObj.VersionDate = DateTime.Now;
            versionObj.VersionNumber = version;

            versionObj.Update();
        }

        #endregion

        #region structure methods

        /// <summary>
        /// Creates a new topic if it does not exists yet.
        /// </summary>
        /// <param name="topicName">The name of the new topic</param>
        /// <returns>The created topic</returns>
        public virtual Topic AddTopic(string topicName)
        {
            return AddTopic(StructureUpdateExceptionHandling.Skip, topicName, null, -1);
        }

        /// <summary>
        /// Creates a new topic at the current root level if it does not exists yet.
        /// </summary>
        /// <param name="topicName">The name of the tpoic.</param>
        /// <param name="caption">The caption of the topic.</param>
        /// <returns>The created topic</returns>
        public virtual Topic AddTopic(string topicName, string caption)
        {
            return AddTopic(StructureUpdateExceptionHandling.Skip, topicName, caption, -1);
        }

        /// <summary>
        /// Adds a new topic in the tree below a given parent topic.
        /// </summary>
        /// <param name="topicName">The name of the topic.</param>
        /// <param name="caption">The caption of the topic.</param>
        /// <param name="parentTopic">The parent topic.</param>
        /// <returns>The new topic.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="parentTopic"/> is null.</exception>
        public virtual Topic AddTopic(string topicName, string caption, Topic parentTopic)
        {
            if (parentTopic == null)
            {
                throw new ArgumentNullException("parentTopic");
            }

            return AddTopic(StructureUpdateExceptionHandling.Skip, topicName, caption, parentTopic.ID);
        }

        /// <summary>
        /// Adds a new topic in the tree below a given parent topic.
        /// </summary>
        /// <param name="topicName">The name of the topic.</param>
        /// <param name="caption">The caption of the topic.</param>
        /// <param name="parentTopicId">The id of the parent topic. Must not be 0.</param>
        /// <returns>The new topic.</returns>
        public virtual Topic AddTopic(string topicName, string caption, long parentTopicId)
        {
            return AddTopic(StructureUpdateExceptionHandling.Skip, topicName, caption, parentTopicId);
        }

        /// <summary>
        /// Adds a new topic in the tree below a given parent topic.
        /// </summary>
        /// <param name="topicName">The name of the topic.</param>
        /// <param name="parentTopic">The parent topic.</param>
        /// <returns>The new topic.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="parentTopic"/> is null.</exception>
        public virtual Topic AddTopic(string topicName, Topic parentTopic)
        {
            if (parentTopic == null)
            {
                throw new ArgumentNullException("parentTopic");
            }

            return AddTopic(StructureUpdateExceptionHandling.Skip, topicName, topicName, parentTopic.ID);
        }

        /// <summary>
        /// Adds a new topic in the tree below a given parent topic.
        /// </summary>
        /// <param name="topicName">The name of the topic.</param>
        /// <param name="parentTopicId">The id of the parent topic. Must not be 0.</param>
        /// <returns>The new topic.</returns>
        public virtual Topic AddTopic(string topicName, long parentTopicId)
        {
            return AddTopic(StructureUpdateExceptionHandling.Skip, topicName, topicName, parentTopicId);
        }

        /// <summary>
        /// Creates a new topic if it does not exists yet.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="topicName">The name of the new topic.</param>
        /// <returns>The created topic.</returns>
        public virtual Topic AddTopic(StructureUpdateExceptionHandling handling, string topicName)
        {
            return AddTopic(handling, topicName, null, -1);
        }

        /// <summary>
        /// Creates a new topic if it does not exists yet.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="topicName">The name of the new topic.</param>
        /// <param name="caption">The caption of the new topic.</param>
        /// <returns>The created topic.</returns>
        public virtual Topic AddTopic(StructureUpdateExceptionHandling handling, string topicName, string caption)
        {
            return AddTopic(handling, topicName, caption, -1);
        }

        /// <summary>
        /// Adds a new topic in the tree below a given parent topic.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="topicName">The name of the topic.</param>
        /// <param name="caption">The caption of the topic.</param>
        /// <param name="parentTopic">The parent topic.</param>
        /// <returns>The new topic.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="parentTopic"/> is null.</exception>
        public virtual Topic AddTopic(StructureUpdateExceptionHandling handling, string topicName, string caption, Topic parentTopic)
        {
            if (parentTopic == null)
            {
                throw new ArgumentNullException("parentTopic");
            }

            return AddTopic(handling, topicName, caption, parentTopic.ID);
        }

        /// <summary>
        /// Adds a new topic in the tree below a given parent topic.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="topicName">The name of the topic.</param>
        /// <param name="caption">The caption of the topic.</param>
        /// <param name="parentTopicId">The id of the parent topic. Must not be 0.</param>
        /// <returns>The created topic.</returns>
        public virtual Topic AddTopic(StructureUpdateExceptionHandling handling, string topicName, string caption, long parentTopicId)
        {
            if (string.IsNullOrEmpty(topicName))
            {
                throw new ArgumentNullException("topicName");
            }

            // -1 means "no parent, place at root level". 0 and any value below -1 are rejected;
            // positive values are taken as topic IDs.
            if (parentTopicId == 0 || parentTopicId < -1)
            {
                throw new ArgumentException("parentTopicId is not valid.", "parentTopicId");
            }

            // The flag records whether the caller gave a caption. For an existing topic the
            // caption is only overwritten when one was passed, so a default caption taken from the
            // name never replaces a stored caption.
            bool isDefaultCaption = String.IsNullOrEmpty(caption);
            if (isDefaultCaption)
            {
                caption = topicName;
            }

            // Check if caption already exists - if so prepend some character combination to avoid an error
            for (int n = 0; n < TBConnection.Topics.Count; n++)
            {
                Topic topic = TBConnection.Topics[n];
                // A clash counts only when the caption matches case-insensitively and the topic
                // has a different name, so re-adding a topic under its own caption keeps that
                // caption unchanged.
                if (String.Equals(topic.Caption, caption, StringComparison.CurrentCultureIgnoreCase) && !String.Equals(topic.Name, topicName, StringComparison.CurrentCultureIgnoreCase))
                {
                    caption = CaptionPrefixFallback + caption;
                    // Setting n to -1 makes the loop increment land on 0, so the scan starts over
                    // from the first topic.
                    n = -1;
                }
            }

            try
            {
                Topic top = TBConnection.Topics[topicName];
                if (top == null)
                {
                    top = TBConnection.Topics.Add(topicName, caption, parentTopicId);
                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgTopicAdded1, top.Caption));
                }
                else
                {
                    if (handling == StructureUpdateExceptionHandling.ThrowException)
                    {
                        throw new TopicAlreadyExistsException(topicName);
                    }

                    if (!isDefaultCaption)
                    {
                        top.Caption = caption;
                    }

                    // On update the parent is always reassigned, so calling an overload without a
                    // parent moves an existing topic back to root level (-1).
                    top.ParentTopicID = parentTopicId;
                    top.Update();
                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgTopicUpdated1, top.Caption));
                }

                return top;
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                // Any other failure is wrapped with the caption, which at this point may already
                // carry the clash prefix.
                throw new StructureUpdateException(String.Format(Resources.msgAddingTopicFailed1, caption), ex);
            }
        }

        /// <summary>
        /// Drops a topic.
        /// </summary>
        /// <param name="topicName">The name of the topic which should be removed.</param>
        public virtual void DropTopic(string topicName)
        {
            DropTopic(StructureUpdateExceptionHandling.Skip, topicName);
        }

        public virtual void DropTopic(StructureUpdateExceptionHandling handling, string topicName)
        {
            if (string.IsNullOrEmpty(topicName))
            {
                throw new ArgumentNullException("topicName");
            }

            try
            {
                Topic top = TBConnection.Topics[topicName];
                if (top != null)
                {
                    TBConnection.Topics.Delete(top);
                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgTopicRemoved, topicName));
                }
                else if (StructureUpdateExceptionHandling.ThrowException == handling)
                {
                    throw new TopicNotExistsException(topicName);
                }
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(String.Format(Resources.msgRemovingTopicFailed, topicName), ex);
            }
        }


        /// <summary>
        /// Creates a new featureclass and inserts it into the document structure.
        /// </summary>
        /// <param name="parentTopicName">The name of the topic where the featureclass gets added. Must not be null.</param>
        /// <param name="fcName">The tablename of the featureclass. Must not be null.</param>
        /// <param name="fcType">The type of the featureclass.</param>
        /// <returns>The created featureclass.</returns>
        [NotNull]
        public virtual FeatureClass AddFeatureClass([NotNull] string parentTopicName, string fcName, FeatureClassType fcType)
        {
            return AddFeatureClass(StructureUpdateExceptionHandling.Skip, parentTopicName, fcName, fcName, fcType, null);
        }

        /// <summary>
        /// Creates a new featureclass and inserts it into the document structure.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="parentTopicName">Name of the parent topic to which the feature class should be added.</param>
        /// <param name="fcName">Name of the feature class.</param>
        /// <param name="fcType">Type of the feature class.</param>
        /// <returns>The created featureclass.</returns>
        [NotNull]
        public virtual FeatureClass AddFeatureClass(StructureUpdateExceptionHandling handling, [NotNull] string parentTopicName, string fcName, FeatureClassType fcType)
        {
            return AddFeatureClass(handling, parentTopicName, fcName, fcName, fcType, null);
        }

        /// <summary>
        /// Creates a new featureclass and inserts it into the document structure.
        /// </summary>
        /// <param name="parentTopicName">The name of the topic where the featureclass gets added. Must not be null.</param>
        /// <param name="fcName">The tablename of the feature class. Must not be null.</param>
        /// <param name="fcType">The type of the featureclass.</param>
        /// <param name="parentFCName">Name of the parent featureclass.</param>
        /// <returns>The created featureclass.</returns>
        [NotNull]
        public virtual FeatureClass AddFeatureClass([NotNull] string parentTopicName, string fcName, FeatureClassType fcType, [CanBeNull] string parentFCName)
        {
            return AddFeatureClass(StructureUpdateExceptionHandling.Skip, parentTopicName, fcName, fcName, fcType, parentFCName);
        }

        /// <summary>
        /// Creates a new featureclass and inserts it into the document structure.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="parentTopicName">The name of the topic where the featureclass gets added. Must not be null.</param>
        /// <param name="fcName">The tablename of the feature class. Must not be null.</param>
        /// <param name="fcType">The type of the featureclass.</param>
        /// <param name="parentFCName">Name of the parent featureclass.</param>
        /// <returns>The created featureclass.</returns>
        [NotNull]
        public virtual FeatureClass AddFeatureClass(StructureUpdateExceptionHandling handling, [NotNull] string parentTopicName, string fcName, FeatureClassType fcType, [CanBeNull] string parentFCName)
        {
            return AddFeatureClass(handling, parentTopicName, fcName, fcName, fcType, parentFCName);
        }

        /// <summary>
        /// Creates a new featureclass and inserts it into the document structure.
        /// </summary>
        /// <param name="parentTopicName">Name of the parent topic to which the feature class should be added.</param>
        /// <param name="fcName">Name of the feature class.</param>
        /// <param name="caption">The caption of the feature class. If empty the feature class name is used.</param>
        /// <param name="fcType">Type of the feature class.</param>
        /// <param name="parentFCName">Name of the parent featureclass.</param>
        /// <returns>The created featureclass.</returns>
        [NotNull]
        public virtual FeatureClass AddFeatureClass([NotNull] string parentTopicName, string fcName, string caption, FeatureClassType fcType, [CanBeNull] string parentFCName)
        {
            return AddFeatureClass(StructureUpdateExceptionHandling.Skip, parentTopicName, fcName, caption, fcType, parentFCName);
        }

        /// <summary>
        /// Creates a new featureclass and inserts it into the document structure.
        /// </summary>
        /// <param name="parentTopicName">Name of the parent topic to which the feature class should be added.</param>
        /// <param name="fcName">Name of the feature class.</param>
        /// <param name="caption">The caption of the feature class. If empty the feature class name is used.</param>
        /// <param name="fcType">Type of the feature class.</param>
        /// <returns>The created featureclass.</returns>
        [NotNull]
        public virtual FeatureClass AddFeatureClass([NotNull] string parentTopicName, string fcName, string caption, FeatureClassType fcType)
        {
            return AddFeatureClass(StructureUpdateExceptionHandling.Skip, parentTopicName, fcName, caption, fcType, null);
        }

        /// <summary>
        /// Creates a new featureclass and inserts it into the document structure.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="parentTopicName">Name of the parent topic to which the feature class should be added.</param>
        /// <param name="fcName">Name of the feature class.</param>
        /// <param name="caption">The caption of the feature class. If empty the feature class name is used.</param>
        /// <param name="fcType">Type of the feature class.</param>
        /// <param name="parentFCName">Name of the parent featureclass.</param>
        /// <returns>The created featureclass.</returns>
        [NotNull]
        public virtual FeatureClass AddFeatureClass(StructureUpdateExceptionHandling handling, [NotNull] string parentTopicName, string fcName, string caption, FeatureClassType fcType, [CanBeNull] string parentFCName)
        {
            if (string.IsNullOrEmpty(parentTopicName))
            {
                throw new ArgumentNullException("parentTopicName");
            }

            if (string.IsNullOrEmpty(fcName))
            {
                throw new ArgumentNullException("fcName");
            }

            try
            {
                Topic parentTopic = TBConnection.Topics[parentTopicName];
                if (parentTopic == null)
                {
                    throw new TopicNotExistsException(parentTopicName);
                }

                // -1 stands for "no parent feature class". It is also kept when the named parent
                // does not exist and handling is Skip, so a missing parent is silently ignored.
                long parentFC = -1;
                if (!String.IsNullOrEmpty(parentFCName))
                {
                    FeatureClass parentClass = TBConnection.FeatureClasses[parentFCName];
                    if (parentClass == null)
                    {
                        if (handling == StructureUpdateExceptionHandling.ThrowException)
                        {
                            throw new FeatureClassNotExistsException(parentFCName);
                        }
                    }
                    else
                    {
                        parentFC = parentClass.ID;
                    }
                }

                FeatureClass fc = TBConnection.FeatureClasses[fcName];
                if (fc == null)
                {
                    if (string.IsNullOrEmpty(caption))
                    {
                        caption = fcName;
                    }

                    ITable table;
                    // The table lookup decides whether Create builds a new table or attaches to an
                    // existing one. A view is marked as TableDoesNotExist so that no table is
                    // created for it.
                    bool existsTable = SchemaInfo.TryGetTable(fcName, out table);

                    fc = new FeatureClass(TBConnection, fcName, caption, fcType, parentTopic, parentFC);
                    if (existsTable && table.IsView)
                    {
                        fc.TableDoesNotExist = true;
                    }

                    fc.Create(existsTable);


                    SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgFeatureClassAdded1, fc.Caption));
                }
                else
                {
                    if (handling == StructureUpdateExceptionHandling.ThrowException)
                    {
                        throw new FeatureClassAlreadyExistsException(fcName);
                    }


                    // An existing feature class is moved to the given topic, and its parent
                    // feature class is reset to parentFC. Because of that, omitting parentFCName
                    // clears an existing parent link (-1).
                    fc.ParentTopicID = parentTopic.ID;
                    if (!string.IsNullOrEmpty(caption))
                    {
                        fc.Caption = caption;
                    }

                    fc.ParentFeatureClassID = parentFC;
                    fc.Update();
                    // ViewUpdated is called after Update on every re-add, including for plain
                    // tables.
                    fc.ViewUpdated();
                    SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgFeatureClassUpdated1, fc.Caption));
                }

                return fc;
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.msgAddingFeatureClassFailed1, caption), ex);
            }
        }
        /// <summary>
        /// Removes a featureclass and all associated parts from the document structure and the associated database table.
        /// </summary>
        /// <param name="fcName">The tablename of the featureclass.</param>
        public void DropFeatureClass(string fcName)
        {
            DropFeatureClass(StructureUpdateExceptionHandling.Skip, fcName);
        }

        /// <summary>
        /// Removes a featureclass and all associated parts from the document structure and the associated database table.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="fcName">The tablename of the featureclass.</param>
        public void DropFeatureClass(StructureUpdateExceptionHandling handling, string fcName)
        {
            if (string.IsNullOrEmpty(fcName))
            {
                throw new ArgumentNullException("fcName");
            }

            try
            {
                if (TBConnection.FeatureClasses.Contains(fcName))
                {
                    TBConnection.FeatureClasses[fcName].Drop();
                    SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgFeatureClassRemoved1, fcName));
                }
                else if (StructureUpdateExceptionHandling.ThrowException == handling)
                {
                    throw new FeatureClassNotExistsException(fcName);
                }
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.msgRemovingFeatureClassFailed, fcName), ex);
            }
        }

        /// <summary>
        /// Changes the model feature class of <paramref name="parentFeatureClassName"/> to <paramref name="modelFeatureClassName"/>.
        /// </summary>
        /// <param name="parentFeatureClassName">The name of the main feature class where the model shall be changed. Must not be null.</param>
        /// <param name="modelFeatureClassName">The name of the model feature class to be updated and set as model for the <paramref name="parentFeatureClassName"/>. If <see langword="null"/>
        /// or <see cref="String.Empty"/> is provided the model feature class will be removed from <paramref name="parentFeatureClassName"/>.</param>
        public virtual void UpdateModelFeatureClass(string parentFeatureClassName, string modelFeatureClassName)
        {
            UpdateModelFeatureClass(StructureUpdateExceptionHandling.Skip, parentFeatureClassName, modelFeatureClassName);
        }

        /// <summary>
        /// Changes the model feature class of <paramref name="parentFeatureClassName"/> to <paramref name="modelFeatureClassName"/>.
        /// </summary>
        /// <param name="handling">Determines the handling of potential exceptions on update.</param>
        /// <param name="parentFeatureClassName">The name of the main feature class where the model shall be changed. Must not be null.</param>
        /// <param name="modelFeatureClassName">The name of the model feature class to be updated and set as model for the <paramref name="parentFeatureClassName"/>. If <see langword="null"/>
        /// or <see cref="String.Empty"/> is provided the model feature class will be removed from <paramref name="parentFeatureClassName"/>.</param>
        public virtual void UpdateModelFeatureClass(StructureUpdateExceptionHandling handling, string parentFeatureClassName, string modelFeatureClassName)
        {
            // Under Skip, a missing main or model feature class makes this method return without
            // any change and without a message.
            bool throwExceptionOnMissingFc = handling == StructureUpdateExceptionHandling.ThrowException;
            FeatureClass mainFeatureClass = GetFeatureClass(parentFeatureClassName, throwExceptionOnMissingFc);
            if (mainFeatureClass == null)
            {
                return;
            }

            FeatureClass modelFeatureClass;
            bool changed = false;
            // A null or empty model name means "remove the model link". Nothing is written if no
            // link was set.
            if (String.IsNullOrEmpty(modelFeatureClassName))
            {
                if (mainFeatureClass.ModelFeatureClassID.HasValue)
                {
                    changed = true;
                    mainFeatureClass.ModelFeatureClassID = null;
                }
            }
            else
            {
                modelFeatureClass = GetFeatureClass(modelFeatureClassName, throwExceptionOnMissingFc);
                if (modelFeatureClass == null)
                {
                    return;
                }

                long? parentModelFeatureClassId = mainFeatureClass.ModelFeatureClassID;
                // Update runs only when the stored model ID differs from the requested one, so
                // repeating the call with the same model does not write and does not send a
                // message.
                if (!(parentModelFeatureClassId.HasValue && parentModelFeatureClassId.GetValueOrDefault() == modelFeatureClass.ID))
                {
                    changed = true;
                    mainFeatureClass.ModelFeatureClassID = modelFeatureClass.ID;
                }
            }

            if (changed)
            {
                mainFeatureClass.Update();
                SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.msgUpdatedModelFeatureClass, parentFeatureClassName));
            }
        }

        /// <summary>
        /// Returns a specific feature class and optionally can throw an exception if it is not found.
        /// </summary>
        /// <param name="fcName">The name of the feature class.</param>
        /// <returns>The requested feature class of the collection. If a feature class with name <paramref name="fcName"/> does not exists and <paramref name="throwException"/> is set to
        /// <see langword="false"/> then <see langword="null"/> is returned.</returns>
        public FeatureClass GetFeatureClass(string fcName)
        {
            return GetFeatureClass(fcName, true);
        }

        /// <summary>
        /// Returns a specific feature class and optionally can throw an exception if it is not found.
        /// </summary>
        /// <param name="fcName">The name of the feature class.</param>
        /// <param name="throwException"><see langword="true"/> to indicate that the requested feature class should throw an error if it does not exist.</param>
        /// <returns>The requested feature class of the collection. If a feature class with name <paramref name="fcName"/> does not exists and <paramref name="throwException"/> is set to
        /// <see langword="false"/> then <see langword="null"/> is returned.</returns>
        /// <exception cref="FeatureClassNotExistsException"><paramref name="throwException"/> is set to <see langword="true"/> and the feature class <paramref name="fcName"/>
        /// does not exist.</exception>
        public FeatureClass GetFeatureClass(string fcName, bool throwException)
        {
            if (String.IsNullOrEmpty(fcName))
            {
                throw new ArgumentNullException("fcName");
            }

            FeatureClass fc = TBConnection.FeatureClasses[fcName];
            if (fc == null && throwException)
            {
                throw new FeatureClassNotExistsException(fcName);
            }

            return fc;
        }

        #endregion

        #region add/drop/modify column methods

        /// <summary>
        /// Adds a column to a database table. If the column already exists, an exception will be thrown.
        /// </summary>
        /// <param name="tableName">The table name the column will be added to.</param>
        /// <param name="attributeName">The name of the column.</param>
        /// <param name="dataType">The new column data type</param>
        /// <param name="lengthOrPrecision">Either the char-length for strings 
        /// or the precision for decimal values.</param>
        /// <returns>The created <see cref="Attribute"/> instance.</returns>
        public Attribute AddColumn(string tableName, string attributeName, DataType dataType, int lengthOrPrecision)
        {
            return AddColumn(StructureUpdateExceptionHandling.Skip, tableName, attributeName, dataType, lengthOrPrecision, 0);
        }

        /// <summary>
        /// Adds a column to a database table. If the column already exists, an exception will be thrown.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="tableName">The table name the column will be added to.</param>
        /// <param name="attributeName">The name of the column.</param>
        /// <param name="dataType">The new column data type</param>
        /// <param name="lengthOrPrecision">Either the char-length for strings 
        /// or the precision for decimal values.</param>
        /// <returns>The created <see cref="Attribute"/> instance.</returns>
        public Attribute AddColumn(StructureUpdateExceptionHandling handling, string tableName, string attributeName, DataType dataType, int lengthOrPrecision)
        {
            return AddColumn(handling, tableName, attributeName, dataType, lengthOrPrecision, 0);
        }

        /// <summary>
        /// Adds a column to a database table. If the column already exists, an exception will be thrown.
        /// </summary>
        /// <param name="tableName">The tablename the column will be added to.</param>
        /// <param name="attributeName">The name of the column.</param>
        /// <param name="dataType">The new column data type</param>
        /// <param name="lengthOrPrecision">Either the char-length for strings 
        /// or the precision for decimal values.</param>
        /// <param name="scale"></param>
        /// <returns>The created <see cref="Attribute"/> instance.</returns>
        public Attribute AddColumn(string tableName, string attributeName, DataType dataType, int lengthOrPrecision, int scale)
        {
            return AddColumn(StructureUpdateExceptionHandling.Skip, tableName, attributeName, dataType, lengthOrPrecision, scale, true, null);
        }

        /// <summary>
        /// Adds a column to a database table. If the column already exists, an exception will be thrown.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="tableName">The tablename the column will be added to.</param>
        /// <param name="attributeName">The name of the column.</param>
        /// <param name="dataType">The new column data type</param>
        /// <param name="lengthOrPrecision">Either the char-length for strings 
        /// or the precision for decimal values.</param>
        /// <param name="scale"></param>
        /// <returns></returns>
        public Attribute AddColumn(StructureUpdateExceptionHandling handling, string tableName, string attributeName, DataType dataType, int lengthOrPrecision, int scale)
        {
            return AddColumn(handling, tableName, attributeName, dataType, lengthOrPrecision, scale, true, null);
        }

        /// <summary>
        /// Adds a column to a database table. If the column already exists, an exception will be thrown.
        /// </summary>
        /// <param name="tableName">The tablename the column will be added to.</param>
        /// <param name="attributeName">The name of the column.</param>
        /// <param name="dataType">The new column data type</param>
        /// <param name="lengthOrPrecision">Either the char-length for strings 
        /// or the precision for decimal values.</param>
        /// <param name="scale"></param>
        /// <param name="nullable"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public Attribute AddColumn(string tableName, string attributeName, DataType dataType, int lengthOrPrecision, int scale, bool nullable, object defaultValue)
        {
            return AddColumn(StructureUpdateExceptionHandling.Skip, tableName, attributeName, dataType, lengthOrPrecision, scale, nullable, defaultValue, null, null, MeasuringUnit.Unknown);
        }


        /// <summary>
        /// Adds a column to a database table. If the column already exists, an exception will be thrown.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="tableName">The tablename the column will be added to.</param>
        /// <param name="attributeName">The name of the column.</param>
        /// <param name="dataType">The new column data type</param>
        /// <param name="lengthOrPrecision">Either the char-length for strings 
        /// or the precision for decimal values.</param>
        /// <param name="scale"></param>
        /// <param name="nullable"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public Attribute AddColumn(StructureUpdateExceptionHandling handling, string tableName, string attributeName, DataType dataType, int lengthOrPrecision, int scale, bool nullable, object defaultValue)
        {
            return AddColumn(handling, tableName, attributeName, dataType, lengthOrPrecision, scale, nullable, defaultValue, null, null, MeasuringUnit.Unknown);
        }

        /// <summary>
        /// Adds a column to a database table. If the column already exists, an exception will be thrown.
        /// </summary>
        /// <param name="tableName">The tablename the column will be added to.</param>
        /// <param name="attributeName">The name of the column.</param>
        /// <param name="dataType">The new column data type</param>
        /// <param name="lengthOrPrecision">Either the char-length for strings 
        /// or the precision for decimal values.</param>
        /// <param name="scale"></param>
        /// <param name="nullable"></param>
        /// <param name="caption"></param>
        /// <param name="description"></param>
        /// <param name="unit"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public Attribute AddColumn(string tableName, string attributeName, DataType dataType, int lengthOrPrecision, int scale, bool nullable, object defaultValue, string caption, string description, MeasuringUnit unit)
        {
            return AddColumn(StructureUpdateExceptionHandling.Skip, tableName, attributeName, dataType, lengthOrPrecision, scale, nullable, defaultValue, caption, description, unit);
        }

        /// <summary>
        /// Adds a column to a database table. If the column already exists, an exception will be thrown.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="tableName">The tablename the column will be added to.</param>
        /// <param name="attributeName">The name of the column.</param>
        /// <param name="dataType">The new column data type</param>
        /// <param name="lengthOrPrecision">Either the char-length for strings 
        /// or the precision for decimal values.</param>
        /// <param name="scale"></param>
        /// <param name="nullable"></param>
        /// <param name="caption"></param>
        /// <param name="description"></param>
        /// <param name="unit"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public Attribute AddColumn(StructureUpdateExceptionHandling handling, string tableName, string attributeName, DataType dataType, int lengthOrPrecision, int scale, bool nullable, object defaultValue, string caption, string description, MeasuringUnit unit)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentNullException("tableName");
            }

            // Names are looked up first as feature classes. If not found, they are treated as a
            // plain database table, which must already exist.
            Table table = TBConnection.FeatureClasses[tableName];
            if (table == null)
            {
                table = new DBTable(TBConnection, tableName);
                if (!table.Exists())
                {
                    throw new TableNotExistsException(tableName);
                }
            }

            return AddColumn(handling, table, attributeName, dataType, lengthOrPrecision, scale, nullable, defaultValue, caption, description, unit);
        }

        /// <summary>
        /// Passes through to the Table overload; the cast only picks that overload.
        /// </summary>
        public Attribute AddColumn(StructureUpdateExceptionHandling handling, FeatureClass fc, string attributeName, DataType dataType, int lengthOrPrecision, int scale, bool nullable, object defaultValue, string caption, string description, MeasuringUnit unit)
        {
            return AddColumn(handling, (Table) fc, attributeName, dataType, lengthOrPrecision, scale, nullable, defaultValue, caption, description, unit);
        }

        private Attribute AddColumn(StructureUpdateExceptionHandling handling, Table table, string attributeName, DataType dataType, int lengthOrPrecision, int scale, bool nullable, object defaultValue, string caption, string description, MeasuringUnit unit)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            if (string.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }

            // An empty caption falls back to the attribute name, and a null description becomes
            // empty, before the attribute is created or updated.
            if (string.IsNullOrEmpty(caption))
            {
                caption = attributeName;
            }

            if (description == null)
            {
                description = "";
            }

            // Add attribute to table, check type and length
            try
            {
                Attribute attr = table.Attributes[attributeName];
                if (attr == null)
                {
                    attr = table.Attributes.Add(attributeName, caption, description, unit, dataType, lengthOrPrecision, scale, nullable, defaultValue);
                    SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgAttributeAddedTo2, attributeName, table.Name));
                }
                else
                {
                    if (StructureUpdateExceptionHandling.ThrowException == handling)
                    {
                        throw new AttributeAlreadyExistsException(table.Name, attributeName);
                    }

                    // An existing column on a plain database table is left untouched under Skip.
                    // Caption, description and unit are only updated on feature classes. Type,
                    // length and nullability are never changed here; ModifyColumn is used for
                    // that.
                    if (table is FeatureClass)
                    {
                        attr.Caption = caption;
                        attr.Description = description;
                        // The measuring unit is stored as its numeric enum value.
                        attr.UnitID = (long) unit;
                        attr.Update();

                        SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgAttributeUpdatedIn2, attributeName, table.Name));
                    }
                }

                return attr;
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.msgAddingAttributeFailed2, attributeName, table.Name), ex);
            }
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="fcName">Table (or feature class) Name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="length">Length of new VARCHAR2 columns</param>
        public Attribute AddFeatureClassAttributeVarchar2(string fcName, string attributeName, int length)
        {
            return AddFeatureClassAttributeVarchar2(fcName, attributeName, length, null, null);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="fcName">Table (or feature class) Name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="length">Length of new VARCHAR2 columns</param>
        public Attribute AddFeatureClassAttributeVarchar2(StructureUpdateExceptionHandling handling, string fcName, string attributeName, int length)
        {
            return AddFeatureClassAttributeVarchar2(handling, fcName, attributeName, length, null, null);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="fcName">Table (or feature class) Name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="length">Length of new VARCHAR2 columns</param>
        /// <param name="caption">Caption for the new attribute in the database. If null or empty string given, the attribute name will be used.</param>
        /// <param name="description">Description of the new attribute. Leave empty if not needed.</param>
        public Attribute AddFeatureClassAttributeVarchar2(string fcName, string attributeName, int length, string caption, string description)
        {
            return AddFeatureClassAttributeVarchar2(StructureUpdateExceptionHandling.Skip, fcName, attributeName, length, caption, description);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="fcName">Table (or feature class) Name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="length">Length of new VARCHAR2 columns</param>
        /// <param name="caption">Caption for the new attribute in the database. If null or empty string given, the attribute name will be used.</param>
        /// <param name="description">Description of the new attribute. Leave empty if not needed.</param>
        public Attribute AddFeatureClassAttributeVarchar2(StructureUpdateExceptionHandling handling, string fcName, string attributeName, int length, string caption, string description)
        {
            if (string.IsNullOrEmpty(fcName))
            {
                throw new ArgumentNullException("fcName");
            }

            if (string.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }

            // Only 0 is rejected; negative lengths pass this check and go to the column creation.
            if (length == 0)
            {
                throw new ArgumentException("The length must not be 0.", "length");
            }

            FeatureClass fc = TBConnection.FeatureClasses[fcName];
            if (fc == null)
            {
                throw new FeatureClassNotExistsException(fcName);
            }

            return AddColumn(handling, fc, attributeName, DataType.Varchar2, length, 0, true, null, caption, description, MeasuringUnit.Unknown);
        }


        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="fcName">Table (or feature class) Name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="length">Length of new NVARCHAR2 columns</param>
        public Attribute AddFeatureClassAttributeNVarchar2(string fcName, string attributeName, int length)
        {
            return AddFeatureClassAttributeNVarchar2(fcName, attributeName, length, null, null);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="fcName">Table (or feature class) Name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="length">Length of new NVARCHAR2 columns</param>
        public Attribute AddFeatureClassAttributeNVarchar2(StructureUpdateExceptionHandling handling, string fcName, string attributeName, int length)
        {
            return AddFeatureClassAttributeNVarchar2(handling, fcName, attributeName, length, null, null);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="fcName">Table (or feature class) Name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="length">Length of new NVARCHAR2 columns</param>
        /// <param name="caption">Caption for the new attribute in the database. If null or empty string given, the attribute name will be used.</param>
        /// <param name="description">Description of the new attribute. Leave empty if not needed.</param>
        public Attribute AddFeatureClassAttributeNVarchar2(string fcName, string attributeName, int length, string caption, string description)
        {
            return AddFeatureClassAttributeNVarchar2(StructureUpdateExceptionHandling.Skip, fcName, attributeName, length, caption, description);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="fcName">Table (or feature class) Name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="length">Length of new NVARCHAR2 columns</param>
        /// <param name="caption">Caption for the new attribute in the database. If null or empty string given, the attribute name will be used.</param>
        /// <param name="description">Description of the new attribute. Leave empty if not needed.</param>
        public Attribute AddFeatureClassAttributeNVarchar2(StructureUpdateExceptionHandling handling, string fcName, string attributeName, int length, string caption, string description)
        {
            if (string.IsNullOrEmpty(fcName))
            {
                throw new ArgumentNullException("fcName");
            }

            // Unlike the VARCHAR2 variant, an empty attributeName is not checked here and only
            // fails later, inside AddColumn.
            if (length == 0)
            {
                throw new ArgumentException("The length must not be 0.", "length");
            }

            FeatureClass fc = TBConnection.FeatureClasses[fcName];
            if (fc == null)
            {
                throw new FeatureClassNotExistsException(fcName);
            }

            return AddColumn(handling, fc, attributeName, DataType.NVarchar2, length, 0, true, null, caption, description, MeasuringUnit.Unknown);
        }



        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="fcName">Table (or feature class) name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="precision">Precision of new NUMBER columns</param>
        public Attribute AddFeatureClassAttributeNumber(string fcName, string attributeName, int precision)
        {
            return AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Skip, fcName, attributeName, precision, 0);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="fcName">Table (or feature class) name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="precision">Precision of new NUMBER columns</param>
        public Attribute AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling handling, string fcName, string attributeName, int precision)
        {
            return AddFeatureClassAttributeNumber(handling, fcName, attributeName, precision, 0);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="fcName">Table (or feature class) name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="precision">Precision of new NUMBER columns</param>
        /// <param name="scale">Scale of new NUMBER columns</param>
        public Attribute AddFeatureClassAttributeNumber(string fcName, string attributeName, int precision, int scale)
        {
            return AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Skip, fcName, attributeName, precision, scale);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="fcName">Table (or feature class) name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="precision">Precision of new NUMBER columns</param>
        /// <param name="scale">Scale of new NUMBER columns</param>
        public Attribute AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling handling, string fcName, string attributeName, int precision, int scale)
        {
            // The attribute name is passed as the caption, so these overloads never leave the
            // caption empty.
            return AddFeatureClassAttributeNumber(handling, fcName, attributeName, precision, scale, attributeName, "", MeasuringUnit.Unknown);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="fcName">Table (or feature class) name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="precision">Precision of new NUMBER columns</param>
        /// <param name="scale">Scale of new NUMBER columns</param>
        /// <param name="caption">Caption for the new attribute in the database. If null or empty string given, the attribute name will be used.</param>
        /// <param name="description">Description of the new attribute. Leave empty if not needed.</param>
        /// <param name="unit">The measuring unit of the new attribute.</param>
        public Attribute AddFeatureClassAttributeNumber(string fcName, string attributeName, int precision, int scale, string caption, string description, MeasuringUnit unit)
        {
            return AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Skip, fcName, attributeName, precision, scale, caption, description, unit);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="fcName">Table (or feature class) name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="precision">Precision of new NUMBER columns</param>
        /// <param name="scale">Scale of new NUMBER columns</param>
        /// <param name="caption">Caption for the new attribute in the database. If null or empty string given, the attribute name will be used.</param>
        /// <param name="description">Description of the new attribute. Leave empty if not needed.</param>
        /// <param name="unit">The measuring unit of the new attribute.</param>
        public Attribute AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling handling, string fcName, string attributeName, int precision, int scale, string caption, string description, MeasuringUnit unit)
        {
            if (string.IsNullOrEmpty(fcName))
            {
                throw new ArgumentNullException("fcName");
            }

            // Only a precision of 0 is rejected. The scale is passed through unchecked.
            if (precision == 0)
            {
                throw new ArgumentException("The precision must not be 0.", "precision");
            }

            FeatureClass fc = TBConnection.FeatureClasses[fcName];
            if (fc == null)
            {
                throw new FeatureClassNotExistsException(fcName);
            }

            return AddColumn(handling, fc, attributeName, DataType.Number, precision, scale, true, null, caption, description, unit);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="fcName">Table (or feature class) name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        public Attribute AddFeatureClassAttributeDate(string fcName, string attributeName)
        {
            return AddFeatureClassAttributeDate(StructureUpdateExceptionHandling.Skip, fcName, attributeName, null, null);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="fcName">Table (or feature class) name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        public Attribute AddFeatureClassAttributeDate(StructureUpdateExceptionHandling handling, string fcName, string attributeName)
        {
            return AddFeatureClassAttributeDate(handling, fcName, attributeName, null, null);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="fcName">Table (or feature class) name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="caption">Caption for the new attribute in the database. If null or empty string given, the attribute name will be used.</param>
        /// <param name="description">Description of the new attribute. Leave empty if not needed.</param>
        public Attribute AddFeatureClassAttributeDate(string fcName, string attributeName, string caption, string description)
        {
            return AddFeatureClassAttributeDate(StructureUpdateExceptionHandling.Skip, fcName, attributeName, caption, description);
        }

        /// <summary>
        /// Universal attribute adding method
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="fcName">Table (or feature class) name</param>
        /// <param name="attributeName">Name of new attribute (column)</param>
        /// <param name="caption">Caption for the new attribute in the database. If null or empty string given, the attribute name will be used.</param>
        /// <param name="description">Description of the new attribute. Leave empty if not needed.</param>
        public Attribute AddFeatureClassAttributeDate(StructureUpdateExceptionHandling handling, string fcName, string attributeName, string caption, string description)
        {
            if (string.IsNullOrEmpty(fcName))
            {
                throw new ArgumentNullException("fcName");
            }

            FeatureClass fc = TBConnection.FeatureClasses[fcName];
            if (fc == null)
            {
                throw new FeatureClassNotExistsException(fcName);
            }

            // Date columns take 0 for both length and scale.
            return AddColumn(handling, fc, attributeName, DataType.DateTime, 0, 0, true, null, caption, description, MeasuringUnit.Unknown);
        }


        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item>
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="defaultValue">New default value for the column. Use <see cref="DBNull.Value"/> or "null" to not set a new default value.</param>
        public void ModifyColumn(string tableName, string columnName, string defaultValue)
        {
            ModifyColumn(StructureUpdateExceptionHandling.Skip, tableName, columnName, null, null, null, null, defaultValue);
        }

        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item> 
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="defaultValue">New default value for the column. Use <see cref="DBNull.Value"/> or "null" to not set a new default value.</param>
        public void ModifyColumn(StructureUpdateExceptionHandling handling, string tableName, string columnName, string defaultValue)
        {
            ModifyColumn(handling, tableName, columnName, null, null, null, null, defaultValue);
        }

        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item>
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="newType">New data type of the column.</param>
        /// <param name="length">New length of the column.</param>
        public void ModifyColumn(string tableName, string columnName, DataType newType, int length)
        {
            ModifyColumn(StructureUpdateExceptionHandling.Skip, tableName, columnName, newType, length, null, null, null);
        }

        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item>
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="newType">New data type of the column.</param>
        /// <param name="length">New length of the column.</param> 
        public void ModifyColumn(StructureUpdateExceptionHandling handling, string tableName, string columnName, DataType newType, int length)
        {
            ModifyColumn(handling, tableName, columnName, newType, length, null, null, null);
        }

        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item>
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="newType">New data type of the column.</param>
        public void ModifyColumn(string tableName, string columnName, DataType newType)
        {
            ModifyColumn(StructureUpdateExceptionHandling.Skip, tableName, columnName, newType, null, null, null, null);
        }

        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item>
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="newType">New data type of the column.</param>
        public void ModifyColumn(StructureUpdateExceptionHandling handling, string tableName, string columnName, DataType newType)
        {
            ModifyColumn(handling, tableName, columnName, newType, null, null, null, null);
        }

        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item>
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="newType">New data type of the column.</param>
        /// <param name="length">New length of the column.</param>
        /// <param name="precision">New precision of the column.</param>
        public void ModifyColumn(string tableName, string columnName, DataType newType, int length, int precision)
        {
            ModifyColumn(StructureUpdateExceptionHandling.Skip, tableName, columnName, newType, length, precision, null, null);
        }

        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item>
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="newType">New data type of the column.</param>
        /// <param name="length">New length of the column.</param>
        /// <param name="precision">New precision of the column.</param>
        public void ModifyColumn(StructureUpdateExceptionHandling handling, string tableName, string columnName, DataType newType, int length, int precision)
        {
            ModifyColumn(handling, tableName, columnName, newType, length, precision, null, null);
        }

        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item>
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="nullable">Indicate if the value should be nullable.</param>
        public void ModifyColumn(string tableName, string columnName, bool nullable)
        {
            ModifyColumn(StructureUpdateExceptionHandling.Skip, tableName, columnName, null, null, null, nullable, null);
        }

        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item>
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="nullable">Indicate if the value should be nullable.</param>
        public void ModifyColumn(StructureUpdateExceptionHandling handling, string tableName, string columnName, bool nullable)
        {
            ModifyColumn(handling, tableName, columnName, null, null, null, nullable, null);
        }

        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item>
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="length">New length of the column.</param>
        public void ModifyColumn(string tableName, string columnName, int length)
        {
            ModifyColumn(StructureUpdateExceptionHandling.Skip, tableName, columnName, null, length, null, null, null);
        }

        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item>
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="length">New length of the column.</param>
        public void ModifyColumn(StructureUpdateExceptionHandling handling, string tableName, string columnName, int length)
        {
            ModifyColumn(handling, tableName, columnName, null, length, null, null, null);
        }

        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item>
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="length">New length of the column.</param>
        /// <param name="precision">New precision of the column.</param>
        public void ModifyColumn(string tableName, string columnName, int length, int precision)
        {
            ModifyColumn(StructureUpdateExceptionHandling.Skip, tableName, columnName, null, length, precision, null, null);
        }

        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item>
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="length">New length of the column.</param>
        /// <param name="precision">New precision of the column.</param>
        public void ModifyColumn(StructureUpdateExceptionHandling handling, string tableName, string columnName, int length, int precision)
        {
            ModifyColumn(handling, tableName, columnName, null, length, precision, null, null);
        }

        /// <summary>
        /// Modifies a column in a given database table. In <see cref="TBConnection.StrictConstraints"/> validation is running; the following restrictions exists:
        /// <list type="bullet">
        /// <item>Not convertable data types e.g.: float to date</item>
        /// <item>Setting text columns to null and not-null - Use the <see cref="ModifyColumn(string,string,bool)"/> method with a null safe value as default value.</item>
        /// <item>Number length constraints</item>
        /// <item>String length constraints</item>
        /// <item>Converting varchar2 to nvarchar2 and vice versa</item>
        /// <item><see cref="UpdateName"/> and <see cref="ReferenceName"/> can not be modified</item>
        /// <item>Modify attributes which are used as OID can not be modified</item>
        /// </list>
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="tableName">Name of the table with the column to be modified. Must not be null or empty.</param>
        /// <param name="columnName">Name of the column that should be modified.</param>
        /// <param name="newType">New data type of the column.</param>
        /// <param name="lengthOrPrecision">New length or precision of the column.</param>
        /// <param name="scale">New scale of the column. This parameter is only relevant when <paramref name="lengthOrPrecision"/> describes the precision (ignored if <paramref name="newType"/> is differen from <see cref="DataType.Number"/>).</param>
        /// <param name="nullable">Indicate if the value should be nullable.</param>
        /// <param name="defaultValue">New default value for the column. Use <see cref="DBNull.Value"/> or "null" to not set a new default value.</param>
        private void ModifyColumn(StructureUpdateExceptionHandling handling, string tableName, string columnName, object newType, object lengthOrPrecision, object scale, object nullable, object defaultValue)
        {
            // The parameters are typed object so that null can mean "leave this property
            // unchanged". Only non-null values are written to the attribute.
            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentNullException("tableName");
            }

            if (string.IsNullOrEmpty(columnName))
            {
                throw new ArgumentNullException("columnName");
            }

            Table table = TBConnection.FeatureClasses[tableName];
            if (table == null)
            {
                table = new DBTable(TBConnection, tableName);
                if (!table.Exists())
                {
                    throw new TableNotExistsException(tableName);
                }
            }

            Attribute attr = table.Attributes[columnName];
            if (attr == null)
            {
                if (StructureUpdateExceptionHandling.ThrowException == handling)
                {
                    throw new AttributeNotExistsException(tableName, columnName);
                }

                return;
            }

            try
            {
                if (newType != null)
                {
                    attr.Type = (DataType) newType;
                }

                // When both precision and scale are given, the column is treated as numeric:
                // length is cleared to 0. When only one value is given, it is taken as a length,
                // and precision and scale are cleared. For example, (10, 2) gives precision 10 and
                // scale 2, while (40, null) gives length 40.
                if (lengthOrPrecision != null && scale != null)
                {
                    attr.Length = 0;
                    attr.Precision = Convert.ToInt32(lengthOrPrecision);
                    attr.Scale = Convert.ToInt32(scale);
                }
                else if (lengthOrPrecision != null)
                {
                    attr.Scale = 0;
                    attr.Precision = 0;
                    attr.Length = Convert.ToInt32(lengthOrPrecision);
                }

                // Nullable is written only when it differs from the current value, so an unchanged
                // flag does not produce a schema change.
                if (nullable != null
                    && attr.Nullable != Convert.ToBoolean(nullable))
                {
                    attr.Nullable = Convert.ToBoolean(nullable);
                }

                if (defaultValue != null)
                {
                    // The text "null", in any case, sets the default to DBNull.
                    if (string.Compare(defaultValue.ToString(), "null", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        attr.Default = DBNull.Value;
                    }
                    else
                    {
                        //remove single quote marks
                        defaultValue = defaultValue.ToString().Trim('\'');
                        attr.Default = defaultValue;
                    }
                }

                //Check if DefaultValue is not null and match with the type format
                if (attr.Default != null)
                {
                    switch (attr.Type)
                    {
                        // Every value can be shown as text, so string columns need no check.
                        case DataType.Varchar2:
                            //all the types are convertable to strings
                            break;
                        case DataType.DateTime:
                        case DataType.Date:
                            try
                            {
                                DateTime.Parse(attr.Default.ToString());
                            }
                            catch (FormatException e)
                            {
                                throw new StructureUpdateException(String.Format(Resources.msgDefaultValueNotFitIntoType2, attr.Default, attr.Type), e);
                            }
                            catch (ArgumentException e)
                            {
                                throw new StructureUpdateException(String.Format(Resources.msgDefaultValueNotFitIntoType2, attr.Default, attr.Type), e);
                            }
                            break;
                        case DataType.Number:
                            try
                            {
                                // Decimal and integer defaults only need to parse as a double. A
                                // fractional value such as "1.5" therefore passes for an integer
                                // column.
                                Convert.ToDouble(attr.Default);
                            }
                            catch (FormatException e)
                            {
                                throw new StructureUpdateException(String.Format(Resources.msgDefaultValueNotFitIntoType2, attr.Default, attr.Type), e);
                            }
                            catch (OverflowException e)
                            {
                                throw new StructureUpdateException(String.Format(Resources.msgDefaultValueNotFitIntoType2, attr.Default, attr.Type), e);
                            }
                            break;
                        case DataType.Boolean:
                            try
                            {
                                // Only FormatException is caught here. Other conversion failures
                                // go to the outer generic handler.
                                Convert.ToBoolean(attr.Default);
                            }
                            catch (FormatException e)
                            {
                                throw new StructureUpdateException(String.Format(Resources.msgDefaultValueNotFitIntoType2, attr.Default, attr.Type), e);
                            }
                            break;
                    }
                }

                attr.Update();
            }
            catch (IMException ex)
            {
                throw new StructureUpdateException(string.Format(Resources.msgCouldNotModifyColumnOfTable2, columnName, tableName)
                                                    + "\n" + string.Format(Resources.msgSQLCommand1, ex.CommandText)
                                                    + "\n" + Resources.sErrorMessage
                                                    + "\n" + ex.Message, ex);
            }
            catch (System.Exception ex)
            {
                // StructureUpdateException is rethrown as it is. It is caught here too because it
                // is raised by the default value checks inside the same try block.
                if (ex is StructureUpdateException)
                {
                    throw;
                }

                throw new StructureUpdateException(string.Format(Resources.msgCouldNotModifyColumnOfTable2, columnName, tableName), ex);
            }
        }

        /// <summary>
        /// Drops a column from a database table.
        /// </summary>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public void DropColumn(string tableName, string columnName)
        {
            DropColumn(StructureUpdateExceptionHandling.Skip, tableName, columnName);
        }

        /// <summary>
        /// Drops a column from a database table.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="tableName">The tablename.</param>
        /// <param name="columnName">The column name which should be removed.</param>
        public void DropColumn(StructureUpdateExceptionHandling handling, string tableName, string columnName)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentNullException("tableName");
            }

            if (string.IsNullOrEmpty(columnName))
            {
                throw new ArgumentNullException("columnName");
            }

            Table table = TBConnection.FeatureClasses[tableName];
            if (table == null)
            {
                table = new DBTable(TBConnection, tableName);
                if (!table.Exists())
                {
                    throw new TableNotExistsException(tableName);
                }
            }

            Attribute attr = table.Attributes[columnName];
            if (attr == null)
            {
                if (StructureUpdateExceptionHandling.ThrowException == handling)
                {
                    throw new AttributeNotExistsException(tableName, columnName);
                }

                return;
            }

            // Unlike the other drop methods, this removal is not wrapped in try/catch, so database
            // errors come through unwrapped.
            table.Attributes.Remove(attr);
            // attr.Name is read after the removal, from the object already held.
            SendUpdateInfoMessage(Resources.msgAttributeRemoved2, new object[] { attr.Name, table.Name });
        }
        #endregion

        #region label methods

        public virtual FeatureClass AddLabelFeatureClass(string parentFCName, string labelFCName)
        {
            return AddLabelFeatureClass(StructureUpdateExceptionHandling.Skip, parentFCName, labelFCName, null);
        }

        public virtual FeatureClass AddLabelFeatureClass(string parentFCName, string labelFCName, string caption)
        {
            return AddLabelFeatureClass(StructureUpdateExceptionHandling.Skip, parentFCName, labelFCName, caption);
        }

        public virtual FeatureClass AddLabelFeatureClass(StructureUpdateExceptionHandling handling, string parentFCName, string labelFCName)
        {
            return AddLabelFeatureClass(handling, parentFCName, labelFCName, null);
        }

        public virtual FeatureClass AddLabelFeatureClass(StructureUpdateExceptionHandling handling, string parentFCName, string labelFCName, string caption)
        {
            if (string.IsNullOrEmpty(parentFCName))
            {
                throw new ArgumentNullException("parentFCName");
            }

            if (string.IsNullOrEmpty(labelFCName))
            {
                throw new ArgumentNullException("labelFCName");
            }

            if (string.IsNullOrEmpty(caption))
            {
                caption = labelFCName;
            }

            // Check if caption already exists - if so prepend some character combination to avoid an error
            for (int n = 0; n < TBConnection.FeatureClasses.Count; n++)
            {
                FeatureClass fc = TBConnection.FeatureClasses[n];
                if (String.Equals(fc.Caption, caption, StringComparison.CurrentCultureIgnoreCase) && !String.Equals(fc.Name, labelFCName, StringComparison.CurrentCultureIgnoreCase))
                {
                    caption = CaptionPrefixFallback + caption;
                    // Setting n to -1 makes the next increment restart the scan at index 0.
                    n = -1;
                }
            }

            try
            {
                FeatureClass parentFC = TBConnection.FeatureClasses[parentFCName];
                if (parentFC == null)
                {
                    throw new FeatureClassNotExistsException(parentFCName);
                }

                FeatureClass fc = TBConnection.FeatureClasses[labelFCName];
                if (fc == null)
                {
                    // A new label feature class is placed in the parent's topic and linked to the
                    // parent feature class through its ID.
                    fc = new FeatureClass(TBConnection, labelFCName, caption, FeatureClassType.Label, parentFC.ParentTopic, parentFC.ID);
                    fc.Create();
                    SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgLabelFeatureclassAdded1, caption));
                }
                else
                {
                    if (handling == StructureUpdateExceptionHandling.ThrowException)
                    {
                        throw new FeatureClassAlreadyExistsException(labelFCName);
                    }

                    // On update the caption is always overwritten, possibly with a prefixed
                    // caption or with the label name when none was given.
                    fc.Caption = caption;
                    fc.ParentFeatureClassID = parentFC.ID;
                    fc.Update();
                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgLabelFeatureClassUpdated1, caption));
                }

                return fc;
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.msgAddingLabelFeatureClassFailed, caption), ex);
            }
        }

        public virtual LabelDef AddLabelDef(long labelDefId, string labelFCName, string name, string selectStatement)
        {
            return AddLabelDef(StructureUpdateExceptionHandling.Skip, labelDefId, labelFCName, name, selectStatement, null);
        }

        public virtual LabelDef AddLabelDef(StructureUpdateExceptionHandling handling, long labelDefId, string labelFCName, string name, string selectStatement)
        {
            return AddLabelDef(handling, labelDefId, labelFCName, name, selectStatement, null);
        }

        public virtual LabelDef AddLabelDef(long labelDefId, string labelFCName, string name, string selectStatement, string geomSelectStatement)
        {
            return AddLabelDef(StructureUpdateExceptionHandling.Skip, labelDefId, labelFCName, name, selectStatement, geomSelectStatement);
        }

        public virtual LabelDef AddLabelDef(StructureUpdateExceptionHandling handling, long labelDefId, string labelFCName, string name, string selectStatement, string geomSelectStatement)
        {
            if (string.IsNullOrEmpty(labelFCName))
            {
                throw new ArgumentNullException("labelFCName");
            }

            try
            {
                FeatureClass labelFC = TBConnection.FeatureClasses[labelFCName];
                if (labelFC == null)
                {
                    throw new FeatureClassNotExistsException(labelFCName);
                }

                if (labelFC.Type != FeatureClassType.Label)
                {
                    throw new WrongFeatureClassTypeException(labelFCName, labelFC.Type, FeatureClassType.Label);
                }

                LabelDef labelDef = null;
                // Only IDs of 1 or more are looked up. Smaller values always lead to a new
                // definition with an ID assigned automatically.
                if (labelDefId >= 1L)
                {
                    labelDef = TBConnection.LabelDefs[labelDefId];
                }

                // The flag is true when no definition was found, so the first branch creates a new
                // definition despite the name.
                bool exists = (labelDef == null);
                if (exists)
                {
                    // A new definition needs both a name and a SELECT statement. On update, empty
                    // values simply leave the stored fields unchanged.
                    if (string.IsNullOrEmpty(name))
                    {
                        throw new ArgumentException("Creating a new label definition requires a name to be specified", "name");
                    }

                    if (string.IsNullOrEmpty(selectStatement))
                    {
                        throw new ArgumentException("Creating a new label definition requires a SELECT statement to be specified", "selectStatement");
                    }

                    if (labelDefId >= 1L)
                    {
                        labelDef = new LabelDef(TBConnection, labelDefId, labelFC.LabelID, name, selectStatement);
                    }
                    else
                    {
                        labelDef = new LabelDef(TBConnection, labelFC.LabelID, name, selectStatement, true);
                    }

                    if (!string.IsNullOrEmpty(geomSelectStatement))
                    {
                        labelDef.GeomSelectStatement = geomSelectStatement;
                    }

                    TBConnection.LabelDefs.Add(labelDef);
                    SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgAddedLabelDefinitionToLabelFeatureClass2, name, labelFCName));
                }
                else
                {
                    if (handling == StructureUpdateExceptionHandling.ThrowException)
                    {
                        // On a duplicate, the message reports the stored name, not the name passed
                        // in.
                        throw new LabelDefAlreadyExistsException(labelDef.Name, labelFCName);
                    }

                    if (!string.IsNullOrEmpty(name))
                    {
                        labelDef.Name = name;
                    }

                    if (!string.IsNullOrEmpty(selectStatement))
                    {
                        labelDef.SelectStatement = selectStatement;
                    }

                    if (!string.IsNullOrEmpty(geomSelectStatement))
                    {
                        labelDef.GeomSelectStatement = geomSelectStatement;
                    }

                    labelDef.Update();
                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgUpdatedLabelDefinitionOfLabelfeatureClass2, name, labelFCName));
                }

                return labelDef;
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.msgAddingLabelDefinitionToLabelFeatureClassFailed2, name, labelFCName), ex);
            }
        }

        public virtual LabelDef AddDefaultLabelDef(long labelDefId, string parentFCName, string labelFCName)
        {
            if (string.IsNullOrEmpty(parentFCName))
            {
                throw new ArgumentNullException("parentFCName");
            }

            if (string.IsNullOrEmpty(labelFCName))
            {
                throw new ArgumentNullException("labelFCName");
            }

            FeatureClass parentFC = TBConnection.FeatureClasses[parentFCName];
            string goIDColumn = "FID";
            // A NAME_NUMBER column is preferred over FID as the label text, when the parent has
            // one. parentFC is used without a null check, so a missing parent fails with a
            // NullReferenceException.
            if (parentFC.Attributes.Contains("NAME_NUMBER"))
            {
                goIDColumn = "NAME_NUMBER";
            }

            string selectStatement;
            string geomSelectStatement;
            UtilityEntity utility = TBConnection.Utilities[parentFC];
            // For a utility, the label text is read from the attribute class and the geometry from
            // the geometry class joined on fid_attr. For example, with a utility whose classes are
            // W_ATTR and W_GEOM, this gives "SELECT FID FROM W_ATTR WHERE fid = $id" and "SELECT
            // fid, geom FROM W_GEOM WHERE fid_attr = ?".
            if (utility != null)
            {
                selectStatement = string.Format(DEFAULT_LABEL_SELECT_STMT, goIDColumn, utility.AttrFeatureClass.Name);
                geomSelectStatement = string.Format(DEFAULT_LABEL_GEOM_STMT, utility.GeomFeatureClass.Name, "fid_attr");
            }
            else
            {
                selectStatement = string.Format(DEFAULT_LABEL_SELECT_STMT, goIDColumn, parentFCName);
                geomSelectStatement = string.Format(DEFAULT_LABEL_GEOM_STMT, parentFCName, "fid");
            }

            // AddLabelDef runs under Skip, so an existing definition with this ID is updated and
            // then reset to the default display settings below.
            LabelDef labelDef = AddLabelDef(StructureUpdateExceptionHandling.Skip, labelDefId, labelFCName, Resources.DefaultLabelDefName, selectStatement, geomSelectStatement);
            if (labelDef == null)
            {
                return null;
            }

            labelDef.AutoLabel = true;
            labelDef.UserSelectsPosition = false;
            labelDef.TextReadable = true;
            labelDef.Active = true;
            // The orientation is converted from 0 into the connection's angular unit, so the
            // stored value matches the model's unit.
            labelDef.Orientation = Conversion.ToAzimuth(0, TBConnection.GetUnit(MeasuringUnitType.Angle), 0);
            labelDef.IsRelativeOrientation = true;
            labelDef.RelativeOffsetX = 0;
            labelDef.RelativeOffsetY = 1;
            labelDef.PositionAlongObject = 2;
            labelDef.HorizontalAlignment = "Center";
            labelDef.VerticalAlignment = "Bottom";
            labelDef.Update();

            return labelDef;
        }

        /// <summary>
        /// Removes a label definition.
        /// </summary>
        /// <param name="id">The label definition id to remove.</param>
        /// <returns><see langword="true"/> if a label definition with the id existed and was removed. If
        /// a definition with the id does not exist, no action is performed and <see langword="false"/> is returned.</returns>
        public bool DropLabelDef(long id)
        {
            // IDs that do not exist return false and do not throw.
            LabelDef labelDef = TBConnection.LabelDefs[id];
            if (labelDef == null)
            {
                return false;
            }

            DropLabelDef(new[] {labelDef});
            return true;
        }

        /// <summary>
        /// Removes a label definition.
        /// </summary>
        /// <param name="name">Name of the label definition.</param>
        /// <param name="labelFeatureClassName">Class name of the label feature class containing the label definition <paramref name="name"/>.</param>
        /// <returns><see langword="true"/> if a label definition with the name and <paramref name="labelFeatureClassName"/> existed and was removed. If
        /// a definition with the name and <paramref name="labelFeatureClassName"/> does not exist, no action is performed and <see langword="false"/> is returned.</returns>
        public bool DropLabelDef([NotNull] string name, [NotNull] string labelFeatureClassName)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (labelFeatureClassName == null)
            {
                throw new ArgumentNullException("labelFeatureClassName");
            }

            FeatureClass labelFc = TBConnection.FeatureClasses[labelFeatureClassName];
            if (labelFc == null)
            {
                return false;
            }

            // Names match case-insensitively, and every definition with a matching name is
            // dropped, not just the first.
            IEnumerable<LabelDef> delLabelDefs = from lDef in labelFc.LabelDefinitions
                                                 where lDef.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)
                                                 select lDef;
            // The query is lazy: it is counted here and enumerated again in DropLabelDef.
            if (delLabelDefs.Count() == 0)
            {
                return false;
            }

            DropLabelDef(delLabelDefs);
            return true;
        }

        /// <summary>
        /// Removes the given label definitions. The collection is processed and all {label definitions => not null} are removed.
        /// </summary>
        /// <param name="existing">Must not be null.</param>
        private void DropLabelDef([NotNull] IEnumerable existing)
        {
            foreach (LabelDef labelDef in existing)
            {
                // Null entries in the collection are skipped.
                if (labelDef != null)
                {
                    TBConnection.LabelDefs.Remove(labelDef);
                    SendUpdateInfoMessage(Resources.MsgDroppedLabelDefinition, labelDef.ID, labelDef.Name);
                }
            }
        }


        #endregion

        #region relation methods

        /// <summary>
        /// Creates a relation of type 'Attribute-Join'.
        /// </summary>
        /// <param name="childFCName">Name of the child feature class.</param>
        /// <param name="childAttrName">Name of the attribute of the child feature class.</param>
        /// <param name="parentFCName">Name of the parent feature class.</param>
        /// <param name="parentAttrName">Name of the attribute of the parent feature class.</param>
        public virtual Relation AddAttributeRelation(string childFCName, string childAttrName, string parentFCName, string parentAttrName)
        {
            return AddAttributeRelation(StructureUpdateExceptionHandling.Skip, childFCName, childAttrName, parentFCName, parentAttrName, "D", RelationSplitMode.None, RelationMergeMode.None);
        }

        /// <summary>
        /// Creates a relation of type 'Attribute-Join'.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="childFCName">Name of the child feature class.</param>
        /// <param name="childAttrName">Name of the attribute of the child feature class.</param>
        /// <param name="parentFCName">Name of the parent feature class.</param>
        /// <param name="parentAttrName">Name of the attribute of the parent feature class.</param>
        public virtual Relation AddAttributeRelation(StructureUpdateExceptionHandling handling, string childFCName, string childAttrName, string parentFCName, string parentAttrName)
        {
            return AddAttributeRelation(handling, childFCName, childAttrName, parentFCName, parentAttrName, "D", RelationSplitMode.None, RelationMergeMode.None);
        }

        /// <summary>
        /// A more generalized way to creat a relation with special relation type.
        /// </summary>
        /// <param name="childFCName">Name of the child feature class.</param>
        /// <param name="childAttrName">Name of the attribute of the child feature class.</param>
        /// <param name="parentFCName">Name of the parent feature class.</param>
        /// <param name="parentAttrName">Name of the attribute of the parent feature class.</param>
        /// <param name="type">Relation type.</param>
        /// <returns></returns>
        public virtual Relation AddAttributeRelation(string childFCName, string childAttrName, string parentFCName, string parentAttrName, string type)
        {
            return AddAttributeRelation(childFCName, childAttrName, parentFCName, parentAttrName, type, RelationSplitMode.None, RelationMergeMode.None);
        }

        /// <summary>
        /// A more generalized way to creat a relation with special relation type.
        /// </summary>
        /// <param name="childFCName">Name of the child feature class.</param>
        /// <param name="childAttrName">Name of the attribute of the child feature class.</param>
        /// <param name="parentFCName">Name of the parent feature class.</param>
        /// <param name="parentAttrName">Name of the attribute of the parent feature class.</param>
        /// <param name="type">Relation type.</param>
        /// <param name="splitMode"></param>
        /// <param name="mergeMode"></param>
        /// <returns></returns>
        public virtual Relation AddAttributeRelation(string childFCName, string childAttrName, string parentFCName, string parentAttrName, string type, RelationSplitMode splitMode, RelationMergeMode mergeMode)
        {
            return AddAttributeRelation(StructureUpdateExceptionHandling.Skip, childFCName, childAttrName, parentFCName, parentAttrName, type, splitMode, mergeMode);
        }

        /// <summary>
        /// A more generalized way to creat a relation with special relation type.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="childFCName">Name of the child feature class.</param>
        /// <param name="childAttrName">Name of the attribute of the child feature class.</param>
        /// <param name="parentFCName">Name of the parent feature class.</param>
        /// <param name="parentAttrName">Name of the attribute of the parent feature class.</param>
        /// <param name="type">Relation type.</param>
        /// <returns></returns>
        public virtual Relation AddAttributeRelation(StructureUpdateExceptionHandling handling, string childFCName, string childAttrName, string parentFCName, string parentAttrName, string type)
        {
            return AddAttributeRelation(handling, childFCName, childAttrName, parentFCName, parentAttrName, type, RelationSplitMode.None, RelationMergeMode.None);
        }

        /// <summary>
        /// A more generalized way to creat a relation with special relation type.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="childFCName">Name of the child feature class.</param>
        /// <param name="childAttrName">Name of the attribute of the child feature class.</param>
        /// <param name="parentFCName">Name of the parent feature class.</param>
        /// <param name="parentAttrName">Name of the attribute of the parent feature class.</param>
        /// <param name="type">Relation type.</param>
        /// <param name="splitMode"></param>
        /// <param name="mergeMode"></param>
        /// <returns></returns>
        public virtual Relation AddAttributeRelation(StructureUpdateExceptionHandling handling, string childFCName, string childAttrName, string parentFCName, string parentAttrName, string type, RelationSplitMode splitMode, RelationMergeMode mergeMode)
        {
            if (string.IsNullOrEmpty(childFCName))
            {
                throw new ArgumentNullException("childFCName");
            }

            if (string.IsNullOrEmpty(childAttrName))
            {
                throw new ArgumentNullException("childAttrName");
            }

            if (string.IsNullOrEmpty(parentFCName))
            {
                throw new ArgumentNullException("parentFCName");
            }

            if (string.IsNullOrEmpty(parentAttrName))
            {
                throw new ArgumentNullException("parentAttrName");
            }

            if (string.IsNullOrEmpty(type))
            {
                throw new ArgumentNullException("type");
            }

            try
            {
                // Relations are keyed by child class and attribute together with parent class and
                // attribute. The same pair of classes can therefore have several relations on
                // different attributes.
                Relation rel = TBConnection.Relations[childFCName, childAttrName, parentFCName, parentAttrName];
                if (rel == null)
                {
                    rel = TBConnection.Relations.Add(childFCName, childAttrName, parentFCName, parentAttrName, type, splitMode, mergeMode);
                    SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgRelationFromToAdded3, childFCName, childAttrName, parentFCName));
                }
                else
                {
                    if (handling == StructureUpdateExceptionHandling.ThrowException)
                    {
                        throw new RelationAlreadyExistsException(childFCName, childAttrName, parentFCName);
                    }

                    // On update, type, split mode and merge mode are overwritten. The overloads
                    // without these arguments therefore reset an existing relation to split and
                    // merge mode None.
                    rel.RelationType = type;
                    rel.SplitMode = splitMode;
                    rel.MergeMode = mergeMode;
                    rel.Update();
                    SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgRelationFromToUpdated3, childFCName, childAttrName, parentFCName));
                }

                return rel;
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.msgAddingRelationFromToFailed3, childFCName, childAttrName, parentFCName), ex);
            }
        }

        /// <summary>
        /// Create a relation between a domain table and some other table's attribute.
        /// </summary>
        /// <param name="domainName">Name of the domain table.</param>
        /// <param name="childFCName">Name of the child feature class.</param>
        /// <param name="childAttrName">Name of the attribute of the child feature class.</param>
        public virtual Relation AddRelationToDomain(string domainName, string childFCName, string childAttrName)
        {
            return AddRelationToDomain(StructureUpdateExceptionHandling.Skip, domainName, "ID", childFCName, childAttrName);
        }

        /// <summary>
        /// Create a relation between a domain table and some other table's attribute.
        /// </summary>
        /// <param name="domainName">Name of the domain table.</param>
        /// <param name="domainAttrName">Name of the attribute of the domain table.</param>
        /// <param name="childFCName">Name of the child feature class.</param>
        /// <param name="childAttrName">Name of the attribute of the child feature class.</param>
        public virtual Relation AddRelationToDomain(string domainName, string domainAttrName, string childFCName, string childAttrName)
        {
            return AddRelationToDomain(StructureUpdateExceptionHandling.Skip, domainName, domainAttrName, childFCName, childAttrName);
        }

        /// <summary>
        /// Create a relation between a domain table and some other table's attribute.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="domainName">Name of the domain table.</param>
        /// <param name="childFCName">Name of the child feature class.</param>
        /// <param name="childAttrName">Name of the attribute of the child feature class.</param>
        public virtual Relation AddRelationToDomain(StructureUpdateExceptionHandling handling, string domainName, string childFCName, string childAttrName)
        {
            return AddRelationToDomain(handling, domainName, "ID", childFCName, childAttrName);
        }

        /// <summary>
        /// Create a relation between a domain table and some other table's attribute.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="domainName">Name of the domain table.</param>
        /// <param name="domainAttrName">Name of the attribute of the domain table.</param>
        /// <param name="childFCName">Name of the child feature class.</param>
        /// <param name="childAttrName">Name of the attribute of the child feature class.</param>
        public virtual Relation AddRelationToDomain(StructureUpdateExceptionHandling handling, string domainName, string domainAttrName, string childFCName, string childAttrName)
        {
            if (string.IsNullOrEmpty(domainName))
            {
                throw new ArgumentNullException("domainName");
            }

            if (string.IsNullOrEmpty(childFCName))
            {
                throw new ArgumentNullException("childFCName");
            }

            if (string.IsNullOrEmpty(childAttrName))
            {
                throw new ArgumentNullException("childAttrName");
            }

            try
            {
                // The "_TBD" suffix is stripped before the lookup. The relation is then built
                // against the stored domain name, with relation type "L".
                domainName = TrimDomainName(domainName);
                Domain domain = TBConnection.Domains[domainName];
                if (domain == null)
                {
                    throw new DomainNotExistsException(domainName);
                }

                return AddAttributeRelation(handling, childFCName, childAttrName, domain.Name, domainAttrName, "L", RelationSplitMode.None, RelationMergeMode.None);
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.msgAddingRelationFromToDomainFailed3, childFCName, childAttrName, domainName), ex);
            }
        }

        /// <param name="parentTableName">The tablename of the parent in the relation.</param>
        /// <param name="parentColumnName">The column name of the parent in the relation.</param>
        /// <param name="childTableName">The tablename of the child in the relation.</param>
        /// <param name="childColumnName">The column name of the child in the relation.</param>
        public virtual void RemoveRelation(string parentTableName, string parentColumnName, string childTableName, string childColumnName)
        {
            RemoveRelation(StructureUpdateExceptionHandling.Skip, parentTableName, parentColumnName, childTableName, childColumnName);
        }

        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="parentTableName">The tablename of the parent in the relation.</param>
        /// <param name="parentColumnName">The column name of the parent in the relation.</param>
        /// <param name="childTableName">The tablename of the child in the relation.</param>
        /// <param name="childColumnName">The column name of the child in the relation.</param>
        public virtual void RemoveRelation(StructureUpdateExceptionHandling handling, string parentTableName, string parentColumnName, string childTableName, string childColumnName)
        {
            // The lookup argument order is child first, then parent, which is the reverse of this
            // method's parameters.
            Relation rel = TBConnection.Relations[childTableName, childColumnName, parentTableName, parentColumnName];
            if (rel != null)
            {
                TBConnection.Relations.Remove(rel);

                SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(CultureInfo.CurrentCulture, "Relation from '{0}.{1}' to '{2}' removed.", childTableName, childColumnName, parentTableName));
            }
            else if (handling == StructureUpdateExceptionHandling.ThrowException)
            {
                throw new RelationNotExistsException(childTableName, childColumnName, parentTableName);
            }
        }

        #endregion

        #region domain methods

        /// <summary>
        /// Creates a new domaintable if it does not exists yet. The name of the domain will be automatically extended by '_TBD'.
        /// </summary>
        /// <param name="domainName">The name of the new domain.</param>
        /// <param name="caption">Caption of the new domain.</param>
        /// <returns>The created domain.</returns>
        public virtual Domain AddDomainTable(string domainName, string caption)
        {
            return AddDomainTable(StructureUpdateExceptionHandling.Skip, domainName, caption);
        }

        /// <summary>
        /// Creates a new domaintable if it does not exists yet. The name of the domain will be automatically extended by '_TBD'.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="domainName">The name of the new domain.</param>
        /// <param name="caption">Caption of the new domain.</param>
        /// <returns>The created domain.</returns>
        public virtual Domain AddDomainTable(StructureUpdateExceptionHandling handling, string domainName, string caption)
        {
            if (string.IsNullOrEmpty(domainName))
            {
                throw new ArgumentNullException("domainName");
            }

            // The stored domain name never has the suffix, so the caption default and the lookup
            // both use the trimmed name.
            domainName = TrimDomainName(domainName);
            if (string.IsNullOrEmpty(caption))
            {
                caption = domainName;
            }

            // Check if caption already exists - if so prepend some character combination to avoid an error
            for (int n = 0; n < TBConnection.Domains.Count; n++)
            {
                Domain domain = TBConnection.Domains[n];
                if (String.Equals(domain.Caption, caption, StringComparison.CurrentCultureIgnoreCase) && !String.Equals(TrimDomainName(domain.Name), domainName, StringComparison.CurrentCultureIgnoreCase))
                {
                    caption = CaptionPrefixFallback + caption;
                    // Setting n to -1 restarts the scan at index 0 after each prefixing, because
                    // the longer caption may clash with a domain already checked.
                    n = -1;
                }
            }

            try
            {
                Domain domain = TBConnection.Domains[domainName];
                if (domain == null)
                {
                    domain = TBConnection.Domains.Add(domainName, caption);
                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgDomainTableAdded1, caption));
                }
                else
                {
                    if (handling == StructureUpdateExceptionHandling.ThrowException)
                    {
                        throw new DomainAlreadyExistsException(domain.Name);
                    }

                    // On update the caption is always overwritten, possibly with a prefixed
                    // caption.
                    domain.Caption = caption;
                    domain.Update();
                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgDomainTableUpdated1, caption));
                }

                return domain;
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.msgAddingDomainTableFailed1, domainName), ex);
            }
        }

        /// <summary>
        /// Drops a domaintable.
        /// </summary>
        /// <param name="domainName">The name of the domain which should be removed. '_TBD' will be cut.</param>
        public void DropDomainTable(string domainName)
        {
            DropDomainTable(StructureUpdateExceptionHandling.Skip, domainName);
        }

        public void DropDomainTable(StructureUpdateExceptionHandling handling, string domainName)
        {
            if (string.IsNullOrEmpty(domainName))
            {
                throw new ArgumentNullException("domainName");
            }

            try
            {
                domainName = TrimDomainName(domainName);
                if (TBConnection.Domains.Contains(domainName))
                {
                    TBConnection.Domains.Remove(domainName);
                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgDroppedDomainTable1, domainName));
                }
                else if (StructureUpdateExceptionHandling.ThrowException == handling)
                {
                    throw new DomainNotExistsException(domainName);
                }
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                // The error message adds the suffix back, so it shows the table name, while
                // success messages show the trimmed domain name.
                throw new StructureUpdateException(String.Format(Resources.msgDroppingDomainTableFailed1, domainName + DOMAIN_TABLE_SUFFIX), ex);
            }
        }

        /// <summary>
        /// Adds a domainentry to a domain.
        /// </summary>
        /// <param name="domainName">The name of the domain in which the new entry shall be added.</param>
        /// <param name="val">The value of the domainentry.</param>
        /// <returns>The new domainentry.</returns>
        public virtual DomainEntry AddDomainEntry(string domainName, string val)
        {
            return AddDomainEntry(StructureUpdateExceptionHandling.Skip, domainName, -1L, val, "", "", true);
        }

        /// <summary>
        /// Adds a domainentry to a domain.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="domainName">The name of the domain in which the new entry shall be added.</param>
        /// <param name="val">The value of the domainentry.</param>
        /// <returns>The new domainentry.</returns>
        public virtual DomainEntry AddDomainEntry(StructureUpdateExceptionHandling handling, string domainName, string val)
        {
            return AddDomainEntry(handling, domainName, -1L, val, "", "", true);
        }

        /// <summary>
        /// Adds a domainentry to a domain.
        /// </summary>
        /// <param name="domainName">The name of the domain in which the new entry shall be added.</param>
        /// <param name="val">The value of the domainentry.</param>
        /// <param name="shortValue">The short value of the domainetry.</param>
        /// <returns>The new domainentry.</returns>
        public virtual DomainEntry AddDomainEntry(string domainName, string val, string shortValue)
        {
            return AddDomainEntry(StructureUpdateExceptionHandling.Skip, domainName, -1L, val, shortValue, "", true);
        }

        /// <summary>
        /// Adds a domainentry to a domain.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="domainName">The name of the domain in which the new entry shall be added.</param>
        /// <param name="val">The value of the domainentry.</param>
        /// <param name="shortValue">The short value of the domainetry.</param>
        /// <returns>The new domainentry.</returns>
        public virtual DomainEntry AddDomainEntry(StructureUpdateExceptionHandling handling, string domainName, string val, string shortValue)
        {
            return AddDomainEntry(handling, domainName, -1L, val, shortValue, "", true);
        }

        /// <summary>
        /// Adds a domainentry to a domain.
        /// </summary>
        /// <param name="domainName">The name of the domain in which the new entry shall be added.</param>
        /// <param name="val">The value of the domainentry.</param>
        /// <param name="shortValue">The short value of the domainetry.</param>
        /// <param name="commentary">Comments about the domainentry.</param>
        /// <returns>The new domainentry.</returns>
        public virtual DomainEntry AddDomainEntry(string domainName, string val, string shortValue, string commentary)
        {
            return AddDomainEntry(StructureUpdateExceptionHandling.Skip, domainName, -1L, val, shortValue, commentary, true);
        }

        /// <summary>
        /// Adds a domainentry to a domain.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="domainName">The name of the domain in which the new entry shall be added.</param>
        /// <param name="val">The value of the domainentry.</param>
        /// <param name="shortValue">The short value of the domainetry.</param>
        /// <param name="commentary">Comments about the domainentry.</param>
        /// <returns>The new domainentry.</returns>
        public virtual DomainEntry AddDomainEntry(StructureUpdateExceptionHandling handling, string domainName, string val, string shortValue, string commentary)
        {
            return AddDomainEntry(handling, domainName, -1L, val, shortValue, commentary, true);
        }

        /// <summary>
        /// Adds a domainentry to a domain.
        /// </summary>
        /// <param name="domainName">The name of the domain in which the new entry shall be added.</param>
        /// <param name="val">The value of the domainentry.</param>
        /// <param name="shortValue">The short value of the domainetry.</param>
        /// <param name="commentary">Comments about the domainentry.</param>
        /// <param name="active">Indicates if the domainentry is active</param>
        /// <returns>The new domainentry.</returns>
        public virtual DomainEntry AddDomainEntry(string domainName, string val, string shortValue, string commentary, bool active)
        {
            return AddDomainEntry(StructureUpdateExceptionHandling.Skip, domainName, -1L, val, shortValue, commentary, active);
        }

        /// <summary>
        /// Adds a domainentry to a domain.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="domainName">The name of the domain in which the new entry shall be added.</param>
        /// <param name="val">The value of the domainentry.</param>
        /// <param name="shortValue">The short value of the domainetry.</param>
        /// <param name="commentary">Comments about the domainentry.</param>
        /// <param name="active">Indicates if the domainentry is active</param>
        /// <returns>The new domainentry.</returns>
        public virtual DomainEntry AddDomainEntry(StructureUpdateExceptionHandling handling, string domainName, string val, string shortValue, string commentary, bool active)
        {
            return AddDomainEntry(handling, domainName, -1L, val, shortValue, commentary, active);
        }

        /// <summary>
        /// Adds a domainentry to a domain. If an entry with this Id exists already, it will be updated.
        /// </summary>
        /// <param name="domainName">The name of the domain in which the new entry shall be added.</param>
        /// <param name="id">The id of the domainentry. Set it to -1 or smaller to add a new entry with autoincremented id
        /// or if this entry is already added to the domain, it will be updated.</param>
        /// <param name="val">The value of the domainentry.</param>
        /// <param name="shortValue">The short value of the domainetry.</param>
        /// <param name="commentary">Comments about the domainentry.</param>
        /// <param name="active">Indicates if the domainentry is active</param>
        /// <returns>The new or updated domainentry.</returns>
        public virtual DomainEntry AddDomainEntry(string domainName, long id, string val, string shortValue, string commentary, bool active)
        {
            return AddDomainEntry(StructureUpdateExceptionHandling.Skip, domainName, id, val, shortValue, commentary, active);
        }

        /// <summary>
        /// Adds a domainentry to a domain. If an entry with this Id exists already, it will be updated.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="domainName">The name of the domain in which the new entry shall be added.</param>
        /// <param name="id">The id of the domainentry. Set it to -1 or smaller to add a new entry with autoincremented id
        /// or if this entry is already added to the domain, it will be updated.</param>
        /// <param name="val">The value of the domainentry.</param>
        /// <param name="shortValue">The short value of the domainetry.</param>
        /// <param name="commentary">Comments about the domainentry.</param>
        /// <param name="active">Indicates if the domainentry is active</param>
        /// <returns>The new or updated domainentry.</returns>
        public virtual DomainEntry AddDomainEntry(StructureUpdateExceptionHandling handling, string domainName, long id, string val, string shortValue, string commentary, bool active)
        {
            return AddDomainEntry(handling, domainName, id, val, shortValue, (DateTime?) null, (string) null, commentary, active, null);
        }

        /// <summary>
        /// Adds a domainentry to a domain. If an entry with this Id exists already, it will be updated.
        /// </summary>
        /// <param name="domainName">The name of the domain in which the new entry shall be added.</param>
        /// <param name="id">The id of the domainentry. Set it to -1 or smaller to add a new entry with autoincremented id
        /// or if this entry is already added to the domain, it will be updated.</param>
        /// <param name="val">The value of the domainentry.</param>
        /// <param name="shortValue">The short value of the domainentry.</param>
        /// <param name="dateOfCreation"></param>
        /// <param name="designer"></param>
        /// <param name="commentary">Comments about the domainentry.</param>
        /// <param name="active">Indicates if the domainentry is active</param>
        /// <param name="priority"></param>
        /// <returns>The new or updated domainentry.</returns>
        public virtual DomainEntry AddDomainEntry(string domainName, long id, string val, string shortValue, DateTime? dateOfCreation, string designer, string commentary, bool active, long? priority)
        {
            return AddDomainEntry(StructureUpdateExceptionHandling.Skip, domainName, id, val, shortValue, dateOfCreation, designer, commentary, active, priority);
        }

        /// <summary>
        /// Adds a domainentry to a domain. If an entry with this Id exists already, it will be updated.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="domainName">The name of the domain in which the new entry shall be added.</param>
        /// <param name="id">The id of the domainentry. Set it to -1 or smaller to add a new entry with autoincremented id
        /// or if this entry is already added to the domain, it will be updated.</param>
        /// <param name="val">The value of the domainentry.</param>
        /// <param name="shortValue">The short value of the domainentry.</param>
        /// <param name="dateOfCreation"></param>
        /// <param name="designer"></param>
        /// <param name="commentary">Comments about the domainentry.</param>
        /// <param name="active">Indicates if the domainentry is active</param>
        /// <param name="priority"></param>
        /// <returns>The new or updated domainentry.</returns>
        public virtual DomainEntry AddDomainEntry(StructureUpdateExceptionHandling handling, string domainName, long id, string val, string shortValue, DateTime? dateOfCreation, string designer, string commentary, bool active, long? priority)
        {
            if (string.IsNullOrEmpty(domainName))
            {
                throw new ArgumentNullException("domainName");
            }

            Domain domain = TBConnection.Domains[TrimDomainName(domainName)];
            if (domain == null)
            {
                throw new DomainNotExistsException(domainName);
            }

            try
            {
                DomainEntry entry = null;
                // A positive ID finds the entry by ID. Otherwise the first entry whose value
                // matches case-insensitively is reused, so a repeated value updates that entry
                // instead of adding a duplicate.
                if (id > 0)
                {
                    entry = domain.Entries[id];
                }
                else if (!string.IsNullOrEmpty(val))
                {
                    foreach (DomainEntry domainEntry in domain.Entries)
                    {
                        if (string.Compare(val, domainEntry.Value, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            entry = domainEntry;
                            break;
                        }
                    }
                }

                if (entry == null)
                {
                    if (id > 0)
                    {
                        // A positive ID is used as the new entry's ID. Otherwise the ID is
                        // assigned when the entry is created.
                        entry = new DomainEntry(domain, id, val, commentary, active);
                    }
                    else
                    {
                        entry = new DomainEntry(domain, val, commentary, active);
                    }

                    entry.ShortValue = shortValue;
                    entry.Designer = designer;
                    if (dateOfCreation != null)
                    {
                        entry.DateOfCreation = dateOfCreation.Value;
                    }
                    else
                    {
                        // A missing creation date is stored as DateTime.MinValue, and a missing
                        // priority as -1. This applies to both new and updated entries, so an
                        // update without these values clears them.
                        entry.DateOfCreation = DateTime.MinValue;
                    }

                    if (priority != null)
                    {
                        entry.Priority = priority.Value;
                    }
                    else
                    {
                        entry.Priority = -1;
                    }

                    domain.Entries.Add(entry);
                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgDomainEntryOfTableAdded2, entry.ID, domain.Name));
                }
                else
                {
                    if (handling == StructureUpdateExceptionHandling.ThrowException)
                    {
                        // When the match was made by value, id is -1 or less, and the exception
                        // carries that number rather than the entry's ID.
                        throw new DomainEntryAlreadyExistsException(domain.Name, id);
                    }

                    // On update, a null value or commentary keeps the stored text. ShortValue and
                    // Designer are always overwritten, even with null.
                    if (val != null)
                    {
                        entry.Value = val;
                    }

                    entry.ShortValue = shortValue;

                    if (commentary != null)
                    {
                        entry.Commentary = commentary;
                    }

                    entry.Active = active;

                    entry.Designer = designer;
                    if (dateOfCreation != null)
                    {
                        entry.DateOfCreation = dateOfCreation.Value;
                    }
                    else
                    {
                        entry.DateOfCreation = DateTime.MinValue;
                    }

                    if (priority != null)
                    {
                        entry.Priority = priority.Value;
                    }
                    else
                    {
                        entry.Priority = -1;
                    }

                    entry.Update();
                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgDomainEntryOfTableUpdated2, id, domain.Name));
                }

                return entry;
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.msgAddingDomainTableFailed1, domainName), ex);
            }
        }

        /// <summary>
        /// Removes a domainentry from a domain.
        /// </summary>
        /// <param name="domainName">The name of the domain in which the entry shall be removed.</param>
        /// <param name="id">The id of the tempdomainentry.</param>
        public virtual void DeleteDomainEntry(string domainName, long id)
        {
            DeleteDomainEntry(StructureUpdateExceptionHandling.Skip, domainName, id);
        }

        /// <summary>
        /// Removes a domainentry from a domain.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="domainName">The name of the domain in which the entry shall be removed.</param>
        /// <param name="id">The id of the tempdomainentry.</param>
        public virtual void DeleteDomainEntry(StructureUpdateExceptionHandling handling, string domainName, long id)
        {
            if (string.IsNullOrEmpty(domainName))
            {
                throw new ArgumentNullException("domainName");
            }

            domainName = TrimDomainName(domainName);
            Domain domain = TBConnection.Domains[domainName];
            if (domain == null)
            {
                if (handling == StructureUpdateExceptionHandling.ThrowException)
                {
                    throw new DomainNotExistsException(domainName);
                }

                return;
            }

            // A missing entry is ignored, whatever the handling.
            DomainEntry entry = domain.Entries[id];
            if (entry != null)
            {
                domain.Entries.Remove(entry);
                SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgDomainEntryOfTableRemoved, id, domainName));
            }
        }

        #endregion

        #region utility and attribution methods

        /// <summary>
        /// Creates a new utility object.
        /// </summary>
        /// <param name="utilityName">The name of the utility</param>
        /// <param name="lineFCName">The featureclassname of the line featureclass - core object of the (network) topology</param>
        /// <param name="attrLineFCNames">Featureclass names of other featureclasses in the model (has to link to the lineFCName via relation)</param>
        /// <param name="pointFCName">Featureclassname of the pointfeatureclass - core object of the (network) topology</param>
        /// <param name="attrPointFCNames">Featureclass names of other featureclasses in the model (has to link to the pointFCName via relation)</param>
        /// <param name="defaultPointSnap"></param>
        /// <param name="topologyName"></param>
        /// <param name="initTopology"></param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual Utility CreateUtility(string utilityName, string lineFCName, ICollection<string> attrLineFCNames, string pointFCName, ICollection<string> attrPointFCNames, double defaultPointSnap, string topologyName, bool initTopology)
        {
            return CreateUtility(utilityName, lineFCName, attrLineFCNames, pointFCName, attrPointFCNames, defaultPointSnap, topologyName, null, initTopology);
        }

        public Utility CreateUtility(string utilityName, string lineFCName, ICollection<string> attrLineFCNames, string pointFCName, ICollection<string> attrPointFCNames, double defaultPointSnap, string topologyName, string topologyCaption, bool initTopology)
        {
            if (string.IsNullOrEmpty(utilityName))
            {
                throw new ArgumentNullException("utilityName");
            }

            if (string.IsNullOrEmpty(lineFCName))
            {
                throw new ArgumentNullException("lineFCName");
            }

            if (string.IsNullOrEmpty(pointFCName))
            {
                throw new ArgumentNullException("pointFCName");
            }

            if (string.IsNullOrEmpty(topologyName))
            {
                throw new ArgumentNullException("topologyName");
            }

            if (attrLineFCNames == null)
            {
                throw new ArgumentNullException("attrLineFCNames");
            }

            if (attrPointFCNames == null)
            {
                throw new ArgumentNullException("attrPointFCNames");
            }

            FeatureClass linefc = TBConnection.FeatureClasses[lineFCName];
            if (linefc == null)
            {
                throw new FeatureClassNotExistsException(lineFCName);
            }

            FeatureClass pointfc = TBConnection.FeatureClasses[pointFCName];
            if (pointfc == null)
            {
                throw new FeatureClassNotExistsException(pointFCName);
            }

            Utility utility;
            try
            {
                utility = TBConnection.Utilities[utilityName];
                if (utility == null)
                {
                    // New utilities are created with bidirectional flow.
                    utility = Autodesk.Map.IM.Utilities.Maintainance.CreateUtility(TBConnection, utilityName, topologyName, topologyCaption, defaultPointSnap, LogicalTopology.Flow.Both, pointfc, linefc);

                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgUtilityAdded1, utilityName));
                }
                else
                {
                    // For an existing utility, only the topology caption is refreshed. The snap,
                    // the flow and the core line and point classes are not changed.
                    if (utility.Topology != null && !string.IsNullOrEmpty(topologyCaption))
                    {
                        utility.Topology.Caption = topologyCaption;
                        utility.Topology.Update();
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (ex is StructureUpdateException)
                {
                    throw;
                }

                throw new StructureUpdateException(String.Format(Resources.msgCreatingUtilityModelFailed1, utilityName), ex);
            }

            try
            {
                bool changed = false;
                foreach (string fcName in attrPointFCNames)
                {
                    FeatureClass fc = TBConnection.FeatureClasses[fcName];
                    if (fc == null)
                    {
                        throw new FeatureClassNotExistsException(fcName);
                    }

                    // Attribute classes already in the utility dictionary are skipped, so repeated
                    // calls add only new classes. A name not found aborts partway, and the classes
                    // added before it stay in place.
                    if (!utility.Dictionary.Contains(fc))
                    {
                        changed = true;
                        utility.Dictionary.Add(fc.ID, FeatureClassType.Point);
                    }
                }

                foreach (string fcName in attrLineFCNames)
                {
                    FeatureClass fc = TBConnection.FeatureClasses[fcName];
                    if (fc == null)
                    {
                        throw new FeatureClassNotExistsException(fcName);
                    }

                    if (!utility.Dictionary.Contains(fc))
                    {
                        changed = true;
                        utility.Dictionary.Add(fc.ID, FeatureClassType.LineString);
                    }
                }

                if (changed)
                {
                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgAttributeFeatureClassesAddedToUtilityModel1, utilityName));
                }
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(String.Format(Resources.msgAddingFeatureClassestoUtilityModelFailed1, utilityName), ex);
            }

            try
            {
                // Default feature rules are added on every call, for new and for existing
                // utilities alike.
                utility.AddDefaultFeatureRules();
                SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgAddedRuleBaseToUtilityModel1, utilityName));
            }
            catch (System.Exception ex)
            {
                if (ex is StructureUpdateException)
                {
                    throw;
                }

                throw new StructureUpdateException(String.Format(Resources.msgAddingRuleBaseToUtilityModelFailed1, utilityName), ex);
            }

            // Initialisation returns at once when the topology is already initialised.
            if (initTopology)
            {
                InitLogicalTopology(utility.Topology);
            }

            return utility;
        }

        /// <summary>
        /// Creates a new arealink topology, if no topology with that name is present.
        /// If there is one an instance of that topology is returned. 
        /// If another topology type with that name exists, an (Structure)Exception will be thrown.
        /// </summary>
        /// <param name="topologyName">The name of the arealink topology.</param>
        /// <param name="lineFCName">The line featureclass used in the topolgy.</param>
        /// <param name="sqlStatementLine">A where clause to select subsets of lines.</param>
        /// <param name="centroidFCName">The point featureclass used in the topology.</param>
        /// <param name="sqlStatementCentroid">A where clause to select subsets of poiunts.</param>
        /// <param name="arcLinearize">Tolerance value for linearization of two point arcs; minimum 0.0.</param>
        /// <param name="areaModificationTolerance">Value which is used after modifying line data to preserve area centroids; minimum 0.0, maximum: (line snap / 2.0)</param>
        /// <remarks> 
        /// If you create a arealink topology you have to ensure that the line feature class has snap rasters (for your needs).
        /// </remarks>
        /// <returns>Returns an instance of the area topology.</returns>
        public virtual AreaTopology CreateAreaTopology(string topologyName, string lineFCName, string sqlStatementLine, string centroidFCName, string sqlStatementCentroid, double arcLinearize, double areaModificationTolerance)
        {
            return CreateAreaTopology(topologyName, null, lineFCName, sqlStatementLine, centroidFCName, sqlStatementCentroid, arcLinearize, areaModificationTolerance);
        }

        public virtual AreaTopology CreateAreaTopology(string topologyName, string topologyCaption, string lineFCName, string lineFilterExpression, string centroidFCName, string centroidFilerExpression, double arcLinearize, double areaModificationTolerance)
        {
            if (string.IsNullOrEmpty(topologyName))
            {
                throw new ArgumentNullException("topologyName");
            }

            if (string.IsNullOrEmpty(lineFCName))
            {
                throw new ArgumentNullException("lineFCName");
            }

            if (string.IsNullOrEmpty(centroidFCName))
            {
                throw new ArgumentNullException("centroidFCName");
            }

            // Negative tolerances are rejected. The upper limit of half the line snap, given in
            // the remarks, is not checked here.
            if (arcLinearize < 0)
            {
                throw new ArgumentException("Negative values are not allowed for arc linearize value.", "arcLinearize");
            }

            if (areaModificationTolerance < 0)
            {
                throw new ArgumentException("Negative values are not allowed for the area modification tolerance.", "areaModificationTolerance");
            }

            try
            {
                FeatureClass lineGeoClass = TBConnection.FeatureClasses[lineFCName];
                FeatureClass centroidFC = TBConnection.FeatureClasses[centroidFCName];
                if (lineGeoClass == null)
                {
                    throw new FeatureClassNotExistsException(lineFCName);
                }

                if (centroidFC == null)
                {
                    throw new FeatureClassNotExistsException(centroidFCName);
                }

                if (lineGeoClass.Type != FeatureClassType.LineString)
                {
                    throw new WrongFeatureClassTypeException(lineFCName, lineGeoClass.Type, FeatureClassType.LineString);
                }

                if (centroidFC.Type != FeatureClassType.Centroid)
                {
                    throw new WrongFeatureClassTypeException(centroidFCName, centroidFC.Type, FeatureClassType.Centroid);
                }

                Topology topologyTmp = TBConnection.Topologies[topologyName];
                AreaTopology t = topologyTmp as AreaTopology;
                // A topology of another type with the same name is an error. It is not replaced.
                if (topologyTmp != null && t == null)
                {
                    throw new TopologyOfWrongTypeExistsException(topologyName);
                }

                if (t == null)
                {
                    if (string.IsNullOrEmpty(topologyCaption))
                    {
                        topologyCaption = topologyName;
                    }

                    using (Autodesk.Map.IM.AreaTopology.Maintainance au = new Autodesk.Map.IM.AreaTopology.Maintainance(TBConnection))
                    {
                        t = au.CreateTopology(topologyName, topologyCaption, lineGeoClass, centroidFC, arcLinearize, areaModificationTolerance, lineFilterExpression, centroidFilerExpression);
                    }

                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgAreaTopologyAdded1, topologyCaption));
                    return t;
                }

                // Update caption and AreaModificationTolerance, if not already set in DB, it needs to be
                if (!string.IsNullOrEmpty(topologyCaption))
                {
                    t.Caption = topologyCaption;
                    t.Update();
                }

                // The tolerance is written only while the database holds null, so a value already
                // stored is never overwritten by this call.
                if (t.IsAreaModificationToleranceNullInDB)
                {
                    t.AreaModificationTolerance = areaModificationTolerance;
                    t.Update();
                }

                return t;
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.msgCreatingAreaTopologyFailed, topologyName), ex);
            }
        }

        #endregion

        #region topology methods

        /// <summary>
        /// Performes the topology initialization for the given topology object without progress display.
        /// </summary>
        /// <param name="topo">The topology which should be initialized.</param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual void InitLogicalTopology(LogicalTopology topo)
        {
            InitLogicalTopology(topo, new DummyStatusDisplay());
        }

        /// <summary>
        /// Performes the topology initialization for the given topology object.
        /// </summary>
        /// <param name="topo">The topology which should be initialized.</param>
        /// <param name="status">Implementation for displaying status information and progress.</param>
        public virtual void InitLogicalTopology(LogicalTopology topo, IStatusDisplay status)
        {
            if (topo == null)
            {
                throw new ArgumentNullException("topo");
            }

            if (status == null)
            {
                throw new ArgumentNullException("status");
            }

            // Initialisation is skipped when already done, so repeated update runs do not rebuild
            // the topology.
            if (topo.Initialized)
            {
                return;
            }

            try
            {
                using (Autodesk.Map.IM.LogicalTopology.Maintainance au = new Autodesk.Map.IM.LogicalTopology.Maintainance(TBConnection))
                {
                    au.InitializeTopology(topo, status);
                }

                SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgLogicalTopologyInitialized1, topo.Name));
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.msgInitializationLogicalTopologyFailed1, topo.Name), ex);
            }
        }

        /// <summary>
        /// Performes the topology initialization for the given topology object.
        /// </summary>
        /// <param name="topo">The topology which should be initialized.</param>
        public virtual void InitAreaTopology(AreaTopology topo)
        {
            InitAreaTopology(topo, new DummyStatusDisplay());
        }

        /// <summary>
        /// Performes the topology initialization for the given topology object.
        /// </summary>
        /// <param name="topo">The topology which should be initialized.</param>
        /// <param name="status">Implementation for displaying status information and progress.</param>
        public virtual void InitAreaTopology(AreaTopology topo, IStatusDisplay status)
        {
            if (topo == null)
            {
                throw new ArgumentNullException("topo");
            }

            if (status == null)
            {
                throw new ArgumentNullException("status");
            }

            if (topo.Initialized)
            {
                return;
            }

            try
            {
                // Area topology maintenance uses the topology's own connection rather than
                // TBConnection.
                using (Autodesk.Map.IM.AreaTopology.Maintainance au = new Autodesk.Map.IM.AreaTopology.Maintainance(topo.Connection))
                {
                    au.InitializeTopology(topo, status);
                }

                SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgAreaTopologyInitialized1, topo.Name));
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.msgInitializationAreaTopologyFailed1, topo.Name), ex);
            }
        }

        /// <summary>
        /// Creates a new logical topology object if it is not present in the database. 
        /// If a topology with specified name is already present, if will be returned. 
        /// If the name is reserved for another type of topolgy, an exception will be thrown.
        /// </summary>
        /// <param name="topologyName">The name of the topology. Must not be null.</param>
        /// <param name="defaultPointSnap">The default point snap which is used when points are snapped to lines.</param>
        /// <param name="defaultFlow">The default Flow of the topology.</param>
        /// <param name="featureClassNames">A list of feature class names indicating which feature class should be part of the new topology. These are only names! 
        /// The featureclasses must exist within the busnisses logic. Must not be null.</param>
        /// <param name="allowedConnectionNames">Indicates allowed connections by defining 'FromClassName'-'ToClassName' pairs (each second entry in a pair can conain multiple entries seperated by '\n'). Must not be null.</param>
        /// <returns>Returns a new instance of a logical topology object.</returns>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual LogicalTopology CreateLogicalTopology(string topologyName, double defaultPointSnap, LogicalTopology.Flow defaultFlow, string[] featureClassNames, string[,] allowedConnectionNames)
        {
            return CreateLogicalTopology(topologyName, null, defaultPointSnap, defaultFlow, featureClassNames, allowedConnectionNames);
        }

        /// <summary>
        /// Creates a new logical topology object if it is not present in the database. 
        /// If a topology with specified name is already present, if will be returned. 
        /// If the name is reserved for another type of topolgy, an exception will be thrown.
        /// </summary>
        /// <param name="topologyName">The name of the topology. Must not be null.</param>
        /// <param name="caption">The caption of the topology.</param>
        /// <param name="defaultPointSnap">The default point snap which is used when points are snapped to lines.</param>
        /// <param name="defaultFlow">The default Flow of the topology.</param>
        /// <param name="featureClassNames">A list of feature class names indicating which feature class should be part of the new topology. These are only names! 
        /// The featureclasses must exist within the busnisses logic. Must not be null.</param>
        /// <param name="allowedConnectionNames">Indicates allowed connections by defining 'FromClassName'-'ToClassName' pairs (each second entry in a pair can conain multiple entries seperated by '\n'). Must not be null.</param>
        /// <returns>Returns a new instance of a logical topology object.</returns>
        public virtual LogicalTopology CreateLogicalTopology(string topologyName, string caption, double defaultPointSnap, LogicalTopology.Flow defaultFlow, ICollection<String> featureClassNames, string[,] allowedConnectionNames)
        {
            // The array must have exactly two columns: row i is one pair, (from class, to class).
            // A three-column array is rejected.
            if (allowedConnectionNames.Rank != 2 || allowedConnectionNames.GetLength(1) != 2)
            {
                throw new StructureUpdateException(Resources.ArrayHasNotCorrectSizePleaseSubmitAMultiDimensionArrayOfX2);
            }

            // The capacity uses Length, which counts both columns, so it is twice the number of
            // pairs. This affects only preallocation.
            List<UnorderedPair<FeatureClass>> finalAllowedConnections = new List<UnorderedPair<FeatureClass>>(allowedConnectionNames.Length);
            for (int i = 0; i < allowedConnectionNames.GetLength(0); i++)
            {
                string p1FCName = allowedConnectionNames[i, 0];
                string p2FCName = allowedConnectionNames[i, 1];

                if (!TBConnection.FeatureClasses.Contains(p1FCName))
                {
                    throw new FeatureClassNotExistsException(p1FCName);
                }

                if (!TBConnection.FeatureClasses.Contains(p2FCName))
                {
                    throw new FeatureClassNotExistsException(p2FCName);
                }

                FeatureClass p1FC = TBConnection.FeatureClasses[p1FCName];
                FeatureClass p2FC = TBConnection.FeatureClasses[p2FCName];
                finalAllowedConnections.Add(new UnorderedPair<FeatureClass>(p1FC, p2FC));
            }

            List<FeatureClass> finalFeatureClasses = new List<FeatureClass>(featureClassNames.Count);
            foreach (string featureClassName in featureClassNames)
            {
                if (!TBConnection.FeatureClasses.Contains(featureClassName))
                {
                    throw new FeatureClassNotExistsException(featureClassName);
                }

                finalFeatureClasses.Add(TBConnection.FeatureClasses[featureClassName]);
            }

            return CreateLogicalTopology(topologyName, caption, defaultPointSnap, defaultFlow, finalFeatureClasses, finalAllowedConnections);
        }


        /// <summary>
        /// Creates a new logical topology object if it is not present in the database. 
        /// If a topology with specified name is already present, if will be returned. 
        /// If the name is reserved for another type of topolgy, an exception will be thrown.
        /// </summary>
        /// <param name="topologyName">The name of the topology. Must not be null.</param>
        /// <param name="defaultPointSnap">The default point snap which is used when points are snapped to lines.</param>
        /// <param name="defaultFlow">The default Flow of the topology.</param>
        /// <param name="featureClasses">A list of feature class names indicating which feature class should be part of the new topology. These are only names! 
        /// The featureclasses must exist within the busnisses logic. Must not be null.</param>
        /// <param name="allowedConnections">Each entry of this multi dimensional array consists of pairs of FC-codes of feature classes which are allowed to be connected (to each other).</param>
        /// <returns>Returns a new instance of a logical topology object.</returns>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual LogicalTopology CreateLogicalTopology(string topologyName, double defaultPointSnap, LogicalTopology.Flow defaultFlow, ICollection<FeatureClass> featureClasses, ICollection<UnorderedPair<FeatureClass>> allowedConnections)
        {
            return CreateLogicalTopology(topologyName, null, defaultPointSnap, defaultFlow, featureClasses, allowedConnections);
        }

        /// <summary>
        /// Creates a new logical topology object if it is not present in the database. 
        /// If a topology with specified name is already present, if will be returned. 
        /// If the name is reserved for another type of topolgy, an exception will be thrown.
        /// </summary>
        /// <param name="topologyName">The name of the topology. Must not be null.</param>
        /// <param name="caption">The caption of the topology.</param>
        /// <param name="defaultPointSnap">The default point snap which is used when points are snapped to lines.</param>
        /// <param name="defaultFlow">The default Flow of the topology.</param>
        /// <param name="featureClasses">A list of feature class names indicating which feature class should be part of the new topology. These are only names! 
        /// The featureclasses must exist within the busnisses logic. Must not be null.</param>
        /// <param name="allowedConnections">Each entry of this multi dimensional array consists of pairs of FC-codes of feature classes which are allowed to be connected (to each other).</param>
        /// <returns>Returns a new instance of a logical topology object.</returns>
        public virtual LogicalTopology CreateLogicalTopology(string topologyName, string caption, double defaultPointSnap, LogicalTopology.Flow defaultFlow, ICollection<FeatureClass> featureClasses, ICollection<UnorderedPair<FeatureClass>> allowedConnections)
        {
            if (string.IsNullOrEmpty(topologyName))
            {
                throw new ArgumentNullException("topologyName");
            }

            if (string.IsNullOrEmpty(caption))
            {
                caption = topologyName;
            }

            try
            {
                Topology t = TBConnection.Topologies[topologyName];
                if (t != null && !(t is LogicalTopology))
                {
                    throw new TopologyOfWrongTypeExistsException(topologyName);
                }

                // An existing logical topology is returned unchanged; caption, snap, flow, classes
                // and connections are not applied.
                if (t != null)
                {
                    return (LogicalTopology) t;
                }

                using (Autodesk.Map.IM.LogicalTopology.Maintainance au = new Autodesk.Map.IM.LogicalTopology.Maintainance(TBConnection))
                {
                    t = au.CreateTopology(topologyName, caption, defaultPointSnap, defaultFlow, featureClasses, allowedConnections);
                }

                SendUpdateInfoMessage(UpdateMessageType.Log, Resources.LogicalTopology0Added, new object[] { topologyName });
                return (LogicalTopology) t;
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.CreatingTheLogicalTopology0Failed, topologyName), ex);
            }
        }

        public virtual void DropTopology(string topologyName)
        {
            if (string.IsNullOrEmpty(topologyName))
            {
                throw new ArgumentNullException("topologyName");
            }

            try
            {
                // A missing topology is ignored; there is no handling option here.
                Topology t = TBConnection.Topologies[topologyName];
                if (t != null)
                {
                    string displayName;
                    // The caption is preferred for the message, and the name is used when the
                    // caption is empty.
                    if (string.IsNullOrEmpty(t.Caption))
                    {
                        displayName = topologyName;
                    }
                    else
                    {
                        displayName = t.Caption;
                    }

                    TBConnection.Topologies.Remove(t);
                    SendUpdateInfoMessage(UpdateMessageType.Log, Resources.msgRemovedTopology, new object[] { displayName });
                }
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(CultureInfo.CurrentCulture, Resources.RemovingOfTopologyFailed, topologyName), ex);
            }
        }

        #endregion

        #region Workflows

        /// <summary>
        /// Creates a workflow script body (in TBScript) to execute the given <paramref name="calleeType"/>'s runnable method.
        /// </summary>
        /// <param name="calleeType">The type implementing <see cref="IRunnableClass.Run"/> and which shall be called when the workflow executes. Must implement <see cref="IRunnableClass"/>. Must not be null.</param>
        [NotNull]
        public static string CreateWorkflowScripForRunnableClass([NotNull]Type calleeType)
        {
            if (calleeType == null)
            {
                throw new ArgumentNullException("calleeType");
            }

            // The generated TBScript calls ExecuteRunnableClass with the module file name and the
            // full type name. For a type N.T in module X.dll this gives: Sub Run, then a tab, then
            // Me.ExecuteRunnableClass("X.dll", "N.T"), then End Sub.
            return String.Format(System.Globalization.CultureInfo.InvariantCulture, "Sub Run\r\n{2}Me.ExecuteRunnableClass(\"{0}\", \"{1}\")\r\nEnd Sub\r\n", calleeType.Module.Name, calleeType.FullName, '\t');
        }

        /// <summary>
        /// The delegate type.
        /// </summary>
        public delegate void WorkflowMethod();

        /// <summary>
        /// Creates a workflow script body (in TBScript) to execute the given <paramref name="method"/>. The <paramref name="method"/> will be invoked on the first instance
        /// of the type the method is defined in. Note that this method reference has not be called static and it follows the same instantiation pattern as the methods of <see cref="IRunnableClass"/> are invoked.
        /// </summary>
        /// <param name="method">The method to invoke.</param>
        [NotNull]
        public static string CreateWorkflowScriptForMethod([NotNull] WorkflowMethod method)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }

            // The script names the module, the declaring type and the method name, so only methods
            // reachable by name on that type can be called. The delegate target is not encoded.
            return String.Format(System.Globalization.CultureInfo.InvariantCulture, "Sub Run\r\n{3}Me.RunMethod(\"{0}\", \"{1}\", \"{2}\")\r\nEnd Sub\r\n", method.Method.Module.Name, method.Method.DeclaringType.FullName, method.Method.Name, '\t');
        }

        /// <summary>
        /// Adds or updates a workflow to the feature class.
        /// </summary>
        /// <param name="workflowName">The name of the workflow. Must not be null.</param>
        /// <param name="caption">The caption of the workflow. The caption must be unique within the data model. Must not be null.</param>
        /// <param name="picture">Name of the workflow specific icon file. Must not be null.</param>
        /// <param name="priority">Sort order of the menu entry.</param>
        /// <param name="scriptCode">The workflow logic. If <see langword="null"/> is passed the script code will not be updated.</param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual Workflow AddOrUpdateWorkflow([NotNull] string workflowName, [NotNull] string caption, [CanBeNull] string picture, long priority, [CanBeNull] string scriptCode)
        {
            return AddOrUpdateWorkflow(StructureUpdateExceptionHandling.Skip, workflowName, caption, picture, priority, scriptCode);
        }

        /// <summary>
        /// Adds or updates a workflow to the feature class.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="workflowName">Name of the workflow. Must not be null.</param>
        /// <param name="caption">The caption of the workflow. If another workflow with the same name exists but a different <see cref="Workflow.ID"/> a different value as the <see cref="CaptionPrefixFallback"/>
        /// is prepended to prevent a exception. Must not be null.</param>
        /// <param name="picture">Name of the workflow specific icon file. Must not be null.</param>
        /// <param name="priority">Sort order of the menu entry.</param>
        /// <param name="scriptCode">The new workflow script. If <see langword="null"/> is passed the script will not be updated.</param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual Workflow AddOrUpdateWorkflow(StructureUpdateExceptionHandling handling, [NotNull] string workflowName, [NotNull] string caption, [CanBeNull] string picture, long priority, [CanBeNull] string scriptCode)
        {
            return AddOrUpdateWorkflow(handling, workflowName, caption, picture, priority, scriptCode, false);
        }

        /// <summary>
        /// Adds or updates a workflow to the feature class.
        /// </summary>
        /// <param name="workflowName">The name of the workflow. Must not be null.</param>
        /// <param name="caption">The caption of the workflow. The caption must be unique within the data model. Must not be null.</param>
        /// <param name="picture">Name of the workflow specific icon file. Must not be null.</param>
        /// <param name="priority">Sort order of the menu entry.</param>
        /// <param name="scriptCode">The new workflow script. If <see langword="null"/> is passed the script will not be updated.</param>
        /// <param name="isSystem">Indicates if the workflow is a system workflow and does not belong to a localization (<see langword="true"/> value) or belongs to localization (<see langword="false"/>).</param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual Workflow AddOrUpdateWorkflow([NotNull] string workflowName, [NotNull] string caption, [CanBeNull] string picture, long priority, [CanBeNull] string scriptCode, bool isSystem)
        {
            return AddOrUpdateWorkflow(StructureUpdateExceptionHandling.Skip, workflowName, caption, picture, priority, scriptCode, isSystem, Workflow.ExecutionTarget.Client);
        }

        /// <summary>
        /// Adds or updates a workflow to the feature class.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="workflowName">The name of the workflow. Must not be null.</param>
        /// <param name="caption">The caption of the workflow. The caption must be unique within the data model. Must not be null.</param>
        /// <param name="picture">Name of the workflow specific icon file. Must not be null.</param>
        /// <param name="priority">Sort order of the menu entry.</param>
        /// <param name="scriptCode">The new workflow script. If <see langword="null"/> is passed the script will not be updated.</param>
        /// <param name="isSystem">Indicates if the workflow is a system workflow and does not belong to a localization (<see langword="true"/> value) or belongs to localization (<see langword="false"/>).</param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual Workflow AddOrUpdateWorkflow(StructureUpdateExceptionHandling handling, [NotNull] string workflowName, [NotNull] string caption, [CanBeNull] string picture, long priority, [CanBeNull] string scriptCode, bool isSystem)
        {
            return AddOrUpdateWorkflow(handling, workflowName, caption, picture, priority, scriptCode, isSystem, Workflow.ExecutionTarget.Client);
        }

        /// <summary>
        /// Adds or updates a workflow to the feature class.
        /// </summary>
        /// <param name="workflowName">The name of the workflow. Must not be null.</param>
        /// <param name="caption">The caption of the workflow. The caption must be unique within the business object. Must not be null.</param>
        /// <param name="picture">Name of the workflow specific icon file. Must not be null.</param>
        /// <param name="priority">Sort order of the menu entry.</param>
        /// <param name="scriptCode">The new workflow script. If <see langword="null"/> is passed the script will not be updated.</param>
        /// <param name="isSystem">Indicates if the workflow is a system workflow and does not belong to a localization (<see langword="true"/> value) or belongs to localization (<see langword="false"/>).</param>
        /// <param name="target">Specifies the execution target/location of this workflow; see description of <see cref="Workflow.Target"></see></param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual Workflow AddOrUpdateWorkflow([NotNull] string workflowName, [NotNull] string caption, [CanBeNull] string picture, long priority, [CanBeNull] string scriptCode, bool isSystem, Workflow.ExecutionTarget target)
        {
            return AddOrUpdateWorkflow(StructureUpdateExceptionHandling.Skip, workflowName, caption, picture, priority, scriptCode, isSystem, target);
        }

        /// <summary>
        /// Adds or updates a workflow to the feature class.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="workflowName">The name of the workflow. Must not be null.</param>
        /// <param name="caption">The caption of the workflow. The caption must be unique within the business object. Must not be null.</param>
        /// <param name="picture">Name of the workflow specific icon file. Must not be null.</param>
        /// <param name="priority">Sort order of the menu entry.</param>
        /// <param name="scriptCode">The new workflow script. If <see langword="null"/> is passed the script will not be updated.</param>
        /// <param name="isSystem">Indicates if the workflow is a system workflow and does not belong to a localization (<see langword="true"/> value) or belongs to localization (<see langword="false"/>).</param>
        /// <param name="target">Specifies the execution target/location of this workflow; see description of <see cref="Workflow.Target"></see></param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual Workflow AddOrUpdateWorkflow(StructureUpdateExceptionHandling handling, [NotNull] string workflowName, [NotNull] string caption, [CanBeNull] string picture, long priority, [CanBeNull] string scriptCode, bool isSystem, Workflow.ExecutionTarget target)
        {
            return AddOrUpdateWorkflow(handling, workflowName, caption, null, picture, priority, scriptCode, isSystem, target);
        }

        /// <summary>
        /// Adds or updates a workflow to the feature class.
        /// </summary>
        /// <param name="workflowName">The name of the workflow. Must not be null.</param>
        /// <param name="caption">The caption of the workflow. The caption must be unique within the data model. Must not be null.</param>
        /// <param name="parentWorkflow">The parent menu node. Use the Workflows parent property to change a workflow's structure.</param>
        /// <param name="picture">Name of the workflow specific icon file. Must not be null.</param>
        /// <param name="priority">Sort order of the menu entry.</param>
        /// <param name="scriptCode">The new workflow script. If <see langword="null"/> is passed the script will not be updated.</param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual Workflow AddOrUpdateWorkflow([NotNull] string workflowName, [NotNull] string caption, [CanBeNull] Workflow parentWorkflow, [CanBeNull] string picture, long priority, [CanBeNull] string scriptCode)
        {
            return AddOrUpdateWorkflow(StructureUpdateExceptionHandling.Skip, workflowName, caption, parentWorkflow, picture, priority, scriptCode);
        }

        /// <summary>
        /// Adds or updates a workflow to the feature class.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="workflowName">Name of the workflow.</param>
        /// <param name="caption">The caption of the workflow. If another workflow with the same name exists but a different <see cref="Workflow.ID"/> a different value as the <see cref="CaptionPrefixFallback"/>
        /// is prepended to prevent a exception. Must not be null.</param>
        /// <param name="parentWorkflow">The parent menu node. Use the Workflows parent property to change a workflow's structure.</param>
        /// <param name="picture">Name of the workflow specific icon file. Must not be null.</param>
        /// <param name="priority">Sort order of the menu entry.</param>
        /// <param name="scriptCode">The new workflow script. If <see langword="null"/> is passed the script will not be updated.</param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual Workflow AddOrUpdateWorkflow(StructureUpdateExceptionHandling handling, [NotNull] string workflowName, [NotNull] string caption, [CanBeNull] Workflow parentWorkflow, [CanBeNull] string picture, long priority, [CanBeNull] string scriptCode)
        {
            return AddOrUpdateWorkflow(handling, workflowName, caption, parentWorkflow, picture, priority, scriptCode, false);
        }


        /// <summary>
        /// Adds or updates a workflow to the feature class.
        /// </summary>
        /// <param name="workflowName">The name of the workflow. Must not be null.</param>
        /// <param name="caption">The caption of the workflow. The caption must be unique within the data model. Must not be null.</param>
        /// <param name="parentWorkflow">The parent menu node. Use the Workflows parent property to change a workflow's structure.</param>
        /// <param name="picture">Name of the workflow specific icon file. Must not be null.</param>
        /// <param name="priority">Sort order of the menu entry.</param>
        /// <param name="scriptCode">The new workflow script. If <see langword="null"/> is passed the script will not be updated.</param>
        /// <param name="target">Specifies the execution target/location of this workflow; see description of <see cref="Workflow.Target"></see></param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual Workflow AddOrUpdateWorkflow([NotNull] string workflowName, [NotNull] string caption, [CanBeNull] Workflow parentWorkflow, [CanBeNull] string picture, long priority, [CanBeNull] string scriptCode, Workflow.ExecutionTarget target)
        {
            return AddOrUpdateWorkflow(StructureUpdateExceptionHandling.Skip, workflowName, caption, parentWorkflow, picture, priority, scriptCode, target);
        }

        /// <summary>
        /// Adds or updates a workflow to the feature class.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="workflowName">Name of the workflow.</param>
        /// <param name="caption">The caption of the workflow. If another workflow with the same name exists but a different <see cref="Workflow.ID"/> a different value as the <see cref="CaptionPrefixFallback"/>
        /// is prepended to prevent a exception. Must not be null.</param>
        /// <param name="parentWorkflow">The parent menu node. Use the Workflows parent property to change a workflow's structure.</param>
        /// <param name="picture">Name of the workflow specific icon file. Must not be null.</param>
        /// <param name="priority">Sort order of the menu entry.</param>
        /// <param name="scriptCode">The new workflow script. If <see langword="null"/> is passed the script will not be updated.</param>
        /// <param name="target">Specifies the execution target/location of this workflow; see description of <see cref="Workflow.Target"></see></param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual Workflow AddOrUpdateWorkflow(StructureUpdateExceptionHandling handling, [NotNull] string workflowName, [NotNull] string caption, [CanBeNull] Workflow parentWorkflow, [CanBeNull] string picture, long priority, [CanBeNull] string scriptCode, Workflow.ExecutionTarget target)
        {
            return AddOrUpdateWorkflow(handling, workflowName, caption, parentWorkflow, picture, priority, scriptCode, false, target);
        }

        /// <summary>
        /// Adds or updates a workflow to the feature class.
        /// </summary>
        /// <param name="workflowName">The name of the workflow. Must not be null.</param>
        /// <param name="caption">The caption of the workflow. The caption must be unique within the data model. Must not be null.</param>
        /// <param name="parentWorkflow">The parent menu node. Use the Workflows parent property to change a workflow's structure.</param>
        /// <param name="picture">Name of the workflow specific icon file. Must not be null.</param>
        /// <param name="priority">Sort order of the menu entry.</param>
        /// <param name="scriptCode">The new workflow script. If <see langword="null"/> is passed the script will not be updated.</param>
        /// <param name="isSystem">Indicates if the workflow is a system workflow and does not belong to a localization (<see langword="true"/> value) or belongs to localization (<see langword="false"/>).</param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual Workflow AddOrUpdateWorkflow([NotNull] string workflowName, [NotNull] string caption, [CanBeNull] Workflow parentWorkflow, [CanBeNull] string picture, long priority, [CanBeNull] string scriptCode, bool isSystem)
        {
            return AddOrUpdateWorkflow(StructureUpdateExceptionHandling.Skip, workflowName, caption, parentWorkflow, picture, priority, scriptCode, isSystem, Workflow.ExecutionTarget.Client);
        }

        /// <summary>
        /// Adds or updates a workflow to the feature class.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="workflowName">Name of the workflow.</param>
        /// <param name="caption">The caption of the workflow. If another workflow with the same name exists but a different <see cref="Workflow.ID"/> a different value as the <see cref="CaptionPrefixFallback"/>
        /// is prepended to prevent a exception. Must not be null.</param>
        /// <param name="parentWorkflow">The parent menu node. Use the Workflows parent property to change a workflow's structure.</param>
        /// <param name="picture">Name of the workflow specific icon file. Must not be null.</param>
        /// <param name="priority">Sort order of the menu entry.</param>
        /// <param name="scriptCode">The new workflow script. If <see langword="null"/> is passed the script will not be updated.</param>
        /// <param name="isSystem">Indicates if the workflow is a system workflow and does not belong to a localization (<see langword="true"/> value) or belongs to localization (<see langword="false"/>).</param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual Workflow AddOrUpdateWorkflow(StructureUpdateExceptionHandling handling, [NotNull] string workflowName, [NotNull] string caption, [CanBeNull] Workflow parentWorkflow, [CanBeNull] string picture, long priority, [CanBeNull] string scriptCode, bool isSystem)
        {
            return AddOrUpdateWorkflow(handling, workflowName, caption, parentWorkflow, picture, priority, scriptCode, isSystem, Workflow.ExecutionTarget.Client);
        }

        /// <summary>
        /// Adds or updates a workflow to the feature class.
        /// </summary>
        /// <param name="workflowName">The name of the workflow. Must not be null.</param>
        /// <param name="caption">The caption of the workflow. The caption must be unique within the data model. Must not be null.</param>
        /// <param name="parentWorkflow">The parent menu node. Use the Workflows parent property to change a workflow's structure.</param>
        /// <param name="picture">Name of the workflow specific icon file. Must not be null.</param>
        /// <param name="priority">Sort order of the menu entry.</param>
        /// <param name="scriptCode">The new workflow script. If <see langword="null"/> is passed the script will not be updated.</param>
        /// <param name="isSystem">Indicates if the workflow is a system workflow and does not belong to a localization (<see langword="true"/> value) or belongs to localization (<see langword="false"/>).</param>
        /// <param name="target">Specifies the execution target/location of this workflow; see description of <see cref="Workflow.Target"></see></param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual Workflow AddOrUpdateWorkflow([NotNull] string workflowName, [NotNull] string caption, [CanBeNull] Workflow parentWorkflow, [CanBeNull] string picture, long priority, [CanBeNull] string scriptCode, bool isSystem, Workflow.ExecutionTarget target)
        {
            return AddOrUpdateWorkflow(StructureUpdateExceptionHandling.Skip, workflowName, caption, parentWorkflow, picture, priority, scriptCode, isSystem, target);
        }

        /// <summary>
        /// Adds or updates a workflow to the feature class.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="workflowName">Name of the workflow.</param>
        /// <param name="caption">The caption of the workflow. If another workflow with the same name exists but a different <see cref="Workflow.ID"/> a different value as the <see cref="CaptionPrefixFallback"/>
        /// is prepended to prevent a exception. Must not be null.</param>
        /// <param name="parentWorkflow">The parent menu node. Use the Workflows parent property to change a workflow's structure.</param>
        /// <param name="picture">Name of the workflow specific icon file. Must not be null.</param>
        /// <param name="priority">Sort order of the menu entry.</param>
        /// <param name="scriptCode">The new workflow script. If <see langword="null"/> is passed the script will not be updated.</param>
        /// <param name="isSystem">Indicates if the workflow is a system workflow and does not belong to a localization (<see langword="true"/> value) or belongs to localization (<see langword="false"/>).</param>
        /// <param name="target">Specifies the execution target/location of this workflow; see description of <see cref="Workflow.Target"></see></param>
        public virtual Workflow AddOrUpdateWorkflow(StructureUpdateExceptionHandling handling, [NotNull] string workflowName, [NotNull] string caption, [CanBeNull] Workflow parentWorkflow, [CanBeNull] string picture, long priority, [CanBeNull] string scriptCode, bool isSystem, Workflow.ExecutionTarget target)
        {
            if (string.IsNullOrEmpty(workflowName))
            {
                throw new ArgumentNullException("workflowName");
            }

            if (string.IsNullOrEmpty(caption))
            {
                throw new ArgumentNullException("caption");
            }

			// The target is checked against the defined enum members, so a value cast from an
			// integer outside the enum is rejected before anything is written.
			if (!Enum.IsDefined(typeof(Workflow.ExecutionTarget), target))
			{
				throw new ArgumentOutOfRangeException("target", target, Resources.ExceptionTextInvalidEnumValue);
			}
			
			Workflow workflow = TBConnection.Workflows[workflowName];
            if (workflow == null)
            {
                // For a new workflow, any caption already in use is prefixed repeatedly until no
                // workflow holds it. With prefix "_" and captions "Run" and "_Run" taken, "Run"
                // becomes "__Run".
                while (TBConnection.Workflows.ContainsCaption(caption))
                {
                    // Caption is already in use. prepend a combination of characters to allow a successful database insert.
                    caption = CaptionPrefixFallback + caption;
                }

                SendUpdateInfoMessage(string.Format(Resources.msgAddWorkflow1, caption));

                Workflow newWorkflow;
                if (parentWorkflow == null)
                {
                    long parentWorkflowID = -1;
                    newWorkflow = TBConnection.Workflows.Add(workflowName, caption, parentWorkflowID, picture, priority, scriptCode, isSystem, target);
                }
                else
                {
                    newWorkflow = TBConnection.Workflows.Add(workflowName, caption, parentWorkflow.ID, picture, priority, scriptCode, isSystem, target);
                }

                // A null result from Add is treated as a name collision and reported as an already
                // existing workflow.
                if (newWorkflow == null)
                {
                    throw new WorkflowAlreadyExistsException(workflowName);
                }

                return newWorkflow;
            }

            // Update existing workflow
            {
                if (handling == StructureUpdateExceptionHandling.ThrowException)
                {
                    throw new WorkflowAlreadyExistsException(workflowName);
                }

                // For an existing workflow, its own caption does not count as a clash. Prefixing
                // goes on only while a workflow with a different ID holds the caption.
                while (true)
                {
                    Workflow otherWorkflow = TBConnection.Workflows.GetByCaption(caption);
                    if (otherWorkflow == null || workflow.ID == otherWorkflow.ID)
                    {
                        break;
                    }

                    // Caption is already in use. prepend a combination of characters to allow a successful database insert.
                    caption = CaptionPrefixFallback + caption;
                }

                SendUpdateInfoMessage(string.Format(Resources.msgUpdateWorkflow1, caption));

                // All fields are overwritten, so a null parentWorkflow moves the workflow to the
                // root. A null picture or script becomes an empty string here, even though the
                // parameter documentation says a null script is left unchanged.
                workflow.Name = workflowName;
                workflow.Caption = caption;
                workflow.ParentWorkflow = parentWorkflow;
                workflow.Picture = picture ?? string.Empty;
                workflow.Priority = priority;
                workflow.ScriptCode = scriptCode ?? string.Empty;
                workflow.IsSystem = isSystem;
                workflow.Target = target;
                workflow.Update();

                return workflow;
            }
        }

        /// <summary>
        /// Updates or creates a workflow based on the values provided by the <see cref="WorkflowMethodDescriptionAttribute"/>.
        /// </summary>
        /// <param name="workflowMethod">The method of the source locale plug-in marked with the <see cref="WorkflowMethodDescriptionAttribute"/> and which should be registered. Must not be null.</param>
        /// <param name="resourceManager">The resource manager from the source locale plug-in.</param>
        /// <returns>Returns the new workflow; <see langword="null"/> is not returned.</returns>
        public virtual Workflow AddOrUpdateWorkflow([NotNull] WorkflowMethod workflowMethod, [NotNull] ResourceManager resourceManager)
        {
            if (workflowMethod == null)
            {
                throw new ArgumentNullException("workflowMethod");
            }

            if (resourceManager == null)
            {
                throw new ArgumentNullException("resourceManager");
            }

            WorkflowMethodDescriptionAttribute[] attributes = (WorkflowMethodDescriptionAttribute[]) workflowMethod.Method.GetCustomAttributes(typeof (WorkflowMethodDescriptionAttribute), false);
            if (attributes.Length < 1)
            {
                throw new ArgumentException(Resources.ExceptionTextWorkflowMethodAttributeMissing, "workflowMethod");
            }

            WorkflowMethodDescriptionAttribute workflowDescriptor = attributes[0];

            // Resolve caption from parameters
            string caption = resourceManager.GetString(workflowDescriptor.CaptionResourceString, Resources.Culture);
            if (string.IsNullOrEmpty(caption))
            {
                caption = workflowDescriptor.Name;
            }

            // The parent is looked up by name; an unknown parent name gives null, which places the
            // workflow at the root.
            return AddOrUpdateWorkflow(workflowDescriptor.Name, caption, TBConnection.Workflows[workflowDescriptor.ParentWorkflowName],
                                       workflowDescriptor.Picture, workflowDescriptor.Priority, CreateWorkflowScriptForMethod(workflowMethod),
                                       workflowDescriptor.IsSystem, workflowDescriptor.Target);
        }


        /// <summary>
        /// Removes a given wokflow from a featureclass.
        /// </summary>
        /// <param name="workflowName">Name of the workflow.</param>
        /// <param name="deleteChildren">Should the children be deleted to?!</param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual void RemoveWorkflow(string workflowName, bool deleteChildren)
        {
            RemoveWorkflow(StructureUpdateExceptionHandling.Skip, workflowName, deleteChildren);
        }

        /// <summary>
        /// Removes a given wokflow from a featureclass.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="workflowName">Name of the workflow.</param>
        /// <param name="deleteChildren">Should the children be deleted to?!</param>
        public virtual void RemoveWorkflow(StructureUpdateExceptionHandling handling, string workflowName, bool deleteChildren)
        {
            if (string.IsNullOrEmpty(workflowName))
            {
                throw new ArgumentNullException("workflowName");
            }

            // RemoveWorkflow sends no progress message, unlike the other drop methods.
            Workflow workflow = TBConnection.Workflows[workflowName];
            if (workflow != null)
            {
                TBConnection.Workflows.Remove(workflow, deleteChildren);
            }
            else if (StructureUpdateExceptionHandling.ThrowException == handling)
            {
                throw new WorkflowNotExistsException(workflowName);
            }
        }

        #endregion

        #region intersections

        /// <summary>
        /// Adds or updates an intersection.
        /// </summary>
        /// <param name="intersection">The intersection.</param>
        /// <remarks>If an intersection with the given name exists it will be overwritten with the caption, the
        /// BufferSelectionPrimFC, the JobStates and the update statements.</remarks>
        /// <exception cref="ArgumentNullException">intersection is null.</exception>
        public virtual void AddOrUpdateIntersection(Intersection intersection)
        {
            if (intersection == null)
            {
                throw new ArgumentNullException("intersection");
            }

            // Intersections are matched by name. The object passed in is added only when no
            // intersection with that name exists; otherwise its values are copied onto the stored
            // one.
            Intersection existing = TBConnection.Intersections[intersection.Name];
            if (existing == null)
            {
                TBConnection.Intersections.Add(intersection);
                SendUpdateInfoMessage(string.Format(CultureInfo.CurrentCulture, Resources.AddedIntersectionToDB, intersection.Name));
            }
            else
            {
                existing.Caption = intersection.Caption;
                existing.BufferSelectionPrimFC = intersection.BufferSelectionPrimFC;
                existing.JobStates = intersection.JobStates;
                existing.IsAdjustArea = intersection.IsAdjustArea;
                existing.IsStoreGeometry = intersection.IsStoreGeometry;
                existing.PrimJobID = intersection.PrimJobID;
                existing.SecJobID = intersection.SecJobID;
                existing.ToleranceAdjustAreaNominal = intersection.ToleranceAdjustAreaNominal;
                existing.UpdateStatementPrimFC = intersection.UpdateStatementPrimFC;
                existing.UpdateStatementSecFC = intersection.UpdateStatementSecFC;
                existing.WhereClauseExclude = intersection.WhereClauseExclude;
                existing.WhereClausePrimFC = intersection.WhereClausePrimFC;
                existing.WhereClauseSecFC = intersection.WhereClauseSecFC;
                existing.Update();

                // The caption of the intersection feature class is copied as well, when that class
                // exists.
                FeatureClass intersectionFC = existing.IntersectionFeatureClass;
                if (intersectionFC != null)
                {
                    intersectionFC.Caption = intersection.IntersectionFeatureClassCaption;
                    intersectionFC.Update();
                }

                SendUpdateInfoMessage(string.Format(CultureInfo.CurrentCulture, Resources.UpdatedIntersection, intersection.Name));
            }
        }

        /// <summary>
        /// Removes the given intersection from the data model.
        /// </summary>
        /// <param name="intersectionName">Name of the intersection that should be removed.</param>
        public void DropIntersection(string intersectionName)
        {
            DropIntersection(StructureUpdateExceptionHandling.Skip, intersectionName);
        }

        /// <summary>
        /// Removes the given intersection from the data model.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="intersectionName">Name of the intersection that should be removed.</param>
        public void DropIntersection(StructureUpdateExceptionHandling handling, string intersectionName)
        {
            if (string.IsNullOrEmpty(intersectionName))
            {
                throw new ArgumentNullException("intersectionName");
            }

            try
            {
                // A name not found is ignored under Skip, and reported as an error under
                // ThrowException.
                if (TBConnection.Intersections.Contains(intersectionName))
                {
                    TBConnection.Intersections[intersectionName].Drop();
                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgIntersectionRemoved, intersectionName));
                }
                else if (StructureUpdateExceptionHandling.ThrowException == handling)
                {
                    throw new IntersectionNotExistsException(intersectionName);
                }
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(String.Format(Resources.msgRemovingIntersectionFailed, intersectionName), ex);
            }
        }


        #endregion

        #region Execute non-query

        /// <summary>
        /// Executes the new command against the database (using <see cref="Command.Command(String, Autodesk.Map.IM.Data.Provider.Connection)"/>
        /// constructor) on the <see cref="TBConnection"/>.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <returns>The number of affected rows.</returns>
        public virtual int ExecuteNonQuery(string command)
        {
            // The command is executed as given, in autocommit unless a transaction is already
            // open. The full text is written into the log message.
            if (string.IsNullOrEmpty(command))
            {
                throw new ArgumentNullException("command");
            }

            try
            {
                int rowCount;
                using (Command cmd = new Command(command, TBConnection))
                {
                    rowCount = cmd.ExecuteNonQuery();
                }

                SendUpdateInfoMessage(UpdateMessageType.Log, Resources.msgExecutedCommandOnDatabase + "\r\n" + command);

                return rowCount;
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(Resources.errorExecuteCommand + "\r\n" + command, ex);
            }
        }

        #endregion

        #region Feature rules


        /// <summary>
        /// Adds a feature rule the the given feature class.
        /// </summary>
        /// <param name="featureRuleDelegate">The FeatureRule method</param>
        /// <param name="featureClass">
        /// The feature class.
        /// </param>
        [Autodesk.Map.IM.Exception.BlameCallerForException(typeof(System.ArgumentNullException))]
        public virtual void AddFeatureRule(BeforeInsertUpdateFeatureRuleDelegate featureRuleDelegate, FeatureClass featureClass)
        {
            // Each overload accepts only one delegate signature, so the rule kind is fixed at
            // compile time. All of them share the same registration below.
            if(featureRuleDelegate == null)
            {
                throw new ArgumentNullException("featureRuleDelegate");
            }

            AddFeatureRule(featureRuleDelegate.Method, featureRuleDelegate.Target, featureClass);
        }

        /// <summary>
        /// Adds a feature rule the the given feature class.
        /// </summary>
        /// <param name="featureRuleDelegate">The FeatureRule method</param>
        /// <param name="featureClass">
        /// The feature class.
        /// </param>
        [Autodesk.Map.IM.Exception.BlameCallerForException(typeof(System.ArgumentNullException))]
        public virtual void AddFeatureRule(AfterInsertUpdateFeatureRuleDelegate featureRuleDelegate, FeatureClass featureClass)
        {
            if(featureRuleDelegate == null)
            {
                throw new ArgumentNullException("featureRuleDelegate");
            }

            AddFeatureRule(featureRuleDelegate.Method, featureRuleDelegate.Target, featureClass);
        }

        /// <summary>
        /// Adds a feature rule the the given feature class.
        /// </summary>
        /// <param name="featureRuleDelegate">The FeatureRule method</param>
        /// <param name="featureClass">
        /// The feature class.
        /// </param>
        [Autodesk.Map.IM.Exception.BlameCallerForException(typeof(System.ArgumentNullException))]
        public virtual void AddFeatureRule(BeforeDeleteFeatureRuleDelegate featureRuleDelegate, FeatureClass featureClass)
        {
            if(featureRuleDelegate == null)
            {
                throw new ArgumentNullException("featureRuleDelegate");
            }

            AddFeatureRule(featureRuleDelegate.Method, featureRuleDelegate.Target, featureClass);
        }

        /// <summary>
        /// Adds a feature rule the the given feature class.
        /// </summary>
        /// <param name="featureRuleDelegate">The FeatureRule method</param>
        /// <param name="featureClass">
        /// The feature class.
        /// </param>
        [Autodesk.Map.IM.Exception.BlameCallerForException(typeof(System.ArgumentNullException))]
        public virtual void AddFeatureRule(AfterDeleteFeatureRuleDelegate featureRuleDelegate, FeatureClass featureClass)
        {
            if(featureRuleDelegate == null)
            {
                throw new ArgumentNullException("featureRuleDelegate");
            }

            AddFeatureRule(featureRuleDelegate.Method, featureRuleDelegate.Target, featureClass);
        }

        /// <summary>
        /// Adds a feature rule the the given feature class.
        /// </summary>
        /// <param name="featureRuleDelegate">The FeatureRule method</param>
        /// <param name="featureClass">
        /// The feature class
        /// </param>
        [Autodesk.Map.IM.Exception.BlameCallerForException(typeof(System.ArgumentNullException))]
        private void AddFeatureRule(MethodInfo featureRuleDelegate, object target, FeatureClass featureClass)
        {
            if(featureRuleDelegate == null)
            {
                throw new ArgumentNullException("featureRuleDelegate");
            }

            if(target == null)
            {
                throw new ArgumentNullException("target");
            }

            // Only the first FeatureRuleDefAttribute is used. A method without one registers
            // nothing, silently. The rule is looked up by the module and type of the delegate's
            // target, not by the method's declaring type.
            object[] att = featureRuleDelegate.GetCustomAttributes(typeof(FeatureRuleDefAttribute), false);
            Type t = target.GetType();
            foreach(FeatureRuleDefAttribute attribute in att)
            {
                AddFeatureRule(attribute.Name, t.Module.Name, t.FullName, featureClass);
                return;
            }
        }

        /// <summary>
        /// Adds a feature rule to the given feature class.
        /// </summary>
        /// <param name="ruleName">Rule name</param>
        /// <param name="ruleAssemblyName">The rule assembly.</param>
        /// <param name="ruleClassName">The fully qualified rule class.</param>
        /// <param name="featureClass">
        /// The feature class.
        /// </param>
        public virtual void AddFeatureRule(string ruleName, string ruleAssemblyName, string ruleClassName, FeatureClass featureClass)
        {
            if(string.IsNullOrEmpty(ruleName))
            {
                throw new ArgumentNullException("ruleName");
            }

            if(string.IsNullOrEmpty(ruleAssemblyName))
            {
                throw new ArgumentNullException("ruleAssemblyName");
            }

            if(string.IsNullOrEmpty(ruleClassName))
            {
                throw new ArgumentNullException("ruleClassName");
            }

            if(featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }

            try
            {
                // The rule definition must already exist; this method only links it to the feature
                // class.
                RuleDef def = TBConnection.RuleDefs[ruleName, ruleAssemblyName, ruleClassName];
                if(def == null)
                {
                    // Raising StructureUpdateException here lets the catch below rethrow it
                    // unchanged, so it is not wrapped a second time.
                    throw new StructureUpdateException(string.Format(Resources.errorCouldNotAddFeatureRuleMissingRuleDefinition, ruleName, featureClass.Caption));
                }

                TBConnection.RuleBases.Add(def, featureClass);

                SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgFeatureRuleAdded, ruleName, featureClass.Caption));
            }
            catch(StructureUpdateException)
            {
                throw;
            }
            catch(System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.errorCouldNotAddFeatureRule, ruleName, featureClass.Caption), ex);
            }
        }

        /// <summary>
        /// Removes a feature rule definition.
        /// </summary>
        /// <param name="name">Name of the feature rule that should be removed.</param>
        /// <param name="definingType">The type that implements the rule.</param>
        public void DropRuleDef(string name, Type definingType)
        {
            // A null name or defining type is rejected; an unknown rule definition returns without
            // a message.
            if(name == null)
            {
                throw new ArgumentNullException("name");
            }

            if(definingType == null)
            {
                throw new ArgumentNullException("definingType");
            }

            string type = definingType.FullName;
            string assembly = definingType.Module.Name;

            RuleDef def = TBConnection.RuleDefs[name, assembly, type];
            if(def == null)
            {
                return;
            }

            // The rule bases are copied into a list before removal, so the collection being
            // enumerated is not changed during the loop.
            List<RuleBase> rules = new List<RuleBase>();
            foreach(RuleBase existingRuleBase in TBConnection.RuleBases[def])
            {
                rules.Add(existingRuleBase);
            }

            foreach(RuleBase existingRule in rules)
            {
                TBConnection.RuleBases.Remove(existingRule);
            }

            // The group ID is saved before the definition is removed. The group is deleted only
            // when no remaining definition refers to it.
            long? groupID = def.HasGroup ? def.GroupID : null;
            TBConnection.RuleDefs.Remove(def);

            if(groupID.HasValue)
            {
                RuleGroup group = TBConnection.RuleGroups[groupID.Value];
                if(group != null)
                {
                    bool any = false;
                    foreach(RuleDef existingRuleDef in TBConnection.RuleDefs)
                    {
                        if(existingRuleDef.HasGroup && (existingRuleDef.GroupID == groupID.Value))
                        {
                            any = true;
                            break;
                        }
                    }

                    if(!any)
                    {
                        TBConnection.RuleGroups.Remove(group);
                    }
                }
            }

            SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgRemovedRuleDefinition1, name));
        }

        /// <summary>
        /// Removes all feature rules which are registered but do not exist/belong to the given instance.
        /// </summary>
        /// <remarks>
        /// This method can be used to remove feature rules of a plug-in which changed/removed feature rules that are
        /// not longer in the namespace of the current feature rule plug-in, but of another plug-in (use <see cref="DropRuleDef(string,Type)"/> if you know the plug-in)
        /// </remarks>
        /// <param name="instance">The feature rule plug-in instance. Must not be null.</param>
        public void DropMissingRuleDef(FeatureRulePlugIn instance)
        {
            if(instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            FeatureRuleDef[] rules = instance.GetRules();
            // Rule names are compared case-insensitively, matching the comparison used for the
            // stored definitions below.
            Autodesk.Map.IM.Collections.Generic.HashSet<string> names = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(rules.Length, StringComparer.InvariantCultureIgnoreCase);
            foreach(FeatureRuleDef def in rules)
            {
                names.Add(def.Name);
            }

            Type typ = instance.GetType();
            string moduleName = typ.Module.Name;
            string typeName = typ.FullName;

            // The obsolete definitions are collected first and removed afterwards, because
            // DropRuleDef changes TBConnection.RuleDefs.
            List<RuleDef> toRemove = new List<RuleDef>();
            foreach(RuleDef ruleDef in TBConnection.RuleDefs)
            {
                // Only definitions registered under this plug-in's module and type are considered.
                // Those whose name is not among the current rules are removed.
                if(string.Equals(ruleDef.Assembly, moduleName, StringComparison.InvariantCultureIgnoreCase) && string.Equals(ruleDef.ClassName, typeName, StringComparison.InvariantCultureIgnoreCase) && !names.Contains(ruleDef.Name))
                {
                    toRemove.Add(ruleDef);
                }
            }

            foreach(RuleDef obsoleteDef in toRemove)
            {
                DropRuleDef(obsoleteDef.Name, typ);
            }
        }
        #endregion

        #region report methods

        /// <summary>
        /// Imports report definitions from xml document to the current structure. Xsl is used for transformation of the
        /// given structure.
        /// </summary>
        /// <param name="directoryPath">absolut path to directory which contains the xml files</param>
        /// <param name="useLanguageExtension">If this flag is set an language path extension will be used. i.e. the
        /// directoryPath of the plug-in is /bus/PlugIns/reports_baw/, then use /bus/PlugIns/reports_baw/EN/</param>
        public virtual void ImportReportDefinition(string directoryPath, bool useLanguageExtension)
        {
            ImportReportDefinition(StructureUpdateExceptionHandling.Skip, directoryPath, null, useLanguageExtension);
        }

        /// <summary>
        /// Imports report definitions from xml document to the current structure. Xsl is used for transformation of the
        /// given structure.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="directoryPath">absolut path to directory which contains the xml files</param>
        /// <param name="fileName">The name of the report definition file. If this parameter is set, the parameter directoryPath will be ignored.</param>
        /// <param name="useLanguageExtension">If this flag is set an language path extension will be used. i.e. the
        /// directoryPath of the plug-in is /bus/PlugIns/reports_baw/, then use /bus/PlugIns/reports_baw/EN/</param>
        public virtual void ImportReportDefinition(StructureUpdateExceptionHandling handling, string directoryPath, string fileName, bool useLanguageExtension)
        {
            // The XmlExchange is created before the path checks, so it exists even when the
            // arguments are invalid.
            XmlExchange ex = new XmlExchange(TBConnection);
            try
            {
                if (string.IsNullOrEmpty(directoryPath))
                {
                    throw new ArgumentNullException("directoryPath");
                }

                if (useLanguageExtension)
                {
                    directoryPath = ResolveLanguagePath(directoryPath);
                }

                if (string.IsNullOrEmpty(fileName))
                {
                    // Every file in the directory is loaded, whatever its extension. Files already
                    // known to the exchange are skipped, so re-running imports only new files.
                    string[] files = Directory.GetFiles(directoryPath);
                    foreach (string currentFileName in files)
                    {
                        FileInfo info = new FileInfo(currentFileName);
                        if (!ex.Contains(info))
                        {
                            ex.Load(currentFileName);
                            SendUpdateInfoMessage(Resources.msgReportDefinitionImported, currentFileName);
                        }
                    }
                }
                else
                {
                    // fileName is joined to directoryPath, so the directory is still used when a
                    // file name is given.
                    fileName = Path.Combine(directoryPath, fileName);
                    FileInfo info = new FileInfo(fileName);
                    if (!ex.Contains(info))
                    {
                        // A single file is loaded within a transaction that is committed only
                        // after the load succeeds. Directory loads run without a transaction.
                        using (Transaction t = TBConnection.BeginTransaction())
                        {
                            ex.Load(fileName);
                            t.Commit();
                        }

                        SendUpdateInfoMessage(Resources.msgReportDefinitionImported, fileName);
                    }
                }
            }
            catch (FileNotFoundException)
            {
                if (handling == StructureUpdateExceptionHandling.ThrowException)
                {
                    throw new FileNotExistsException(fileName);
                }

                SendUpdateInfoMessage(UpdateMessageType.Error, string.Format(Resources.errorFileNotFound, fileName));
            }
        }

        private string ResolveLanguagePath(string directoryPath)
        {
            // directoryPath must end with a separator, because the language code is appended
            // directly. For example, "C:\r\" with the UI culture de-DE gives "C:\r\de\", falling
            // back to "C:\r\EN\".
            string path = directoryPath + Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName + "\\";
            if (!Directory.Exists(path))
            {
                SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgLanguageSpecificPathNotExists, path));
                path = directoryPath + "EN\\";
            }

            return path;
        }
        #endregion

        #region Model data converter

        /// <summary>
        /// Gets a model table converter using the <see cref="TBConnection"/> of this plug-in.
        /// </summary>
        /// <returns>A model table converter.</returns>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public virtual ModelTableConverter GetModelTableConverter(string mainFcName, string modelFcName)
        {
            // Converter messages are forwarded to the update log as Log messages.
            GenericDelegate<string> mtcDelegate = delegate(string message)
            {
                SendUpdateInfoMessage(UpdateMessageType.Log, message);
            };
            return new ModelTableConverter(TBConnection, mainFcName, modelFcName, mtcDelegate);
        }

        #endregion

        #region Views

        /// <summary>
        /// Creates a new view and insert it into the document structure. 
        /// </summary>
        /// <param name="parentTopicName">The name of the topic where the featureclass gets added.</param>
        /// <param name="viewName">The tablename of the featureclass.</param>
        /// <param name="sql">The SQL to create this view.</param>
        /// <param name="fcType">The type of the featureclass.</param>
        /// <returns>The created featureclass.</returns>
        public virtual FeatureClass AddOrUpdateView(string parentTopicName, string viewName, string sql, FeatureClassType fcType)
        {
            return AddOrUpdateView(StructureUpdateExceptionHandling.Skip, parentTopicName, viewName, viewName, sql, fcType, null);
        }

        /// <summary>
        /// Creates a new view and insert it into the document structure. 
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="parentTopicName">The name of the topic where the featureclass gets added.</param>
        /// <param name="viewName">The tablename of the featureclass.</param>
        /// <param name="sql">The SQL to create this view.</param>
        /// <param name="fcType">The type of the featureclass.</param>
        /// <returns>The created featureclass.</returns>
        public virtual FeatureClass AddOrUpdateView(StructureUpdateExceptionHandling handling, string parentTopicName, string viewName, string sql, FeatureClassType fcType)
        {
            return AddOrUpdateView(handling, parentTopicName, viewName, viewName, sql, fcType, null);
        }

        /// <summary>
        /// Creates a new view and insert it into the document structure.
        /// </summary>
        /// <param name="parentTopicName">The name of the topic where the featureclass gets added.</param>
        /// <param name="viewName">The tablename of the featureclass.</param>
        /// <param name="sql">The SQL to create this view.</param>
        /// <param name="fcType">The type of the featureclass.</param>
        /// <param name="parentFCName">Name of the parent featureclass.</param>
        /// <returns>The created featureclass.</returns>
        public virtual FeatureClass AddOrUpdateView(string parentTopicName, string viewName, string sql, FeatureClassType fcType, string parentFCName)
        {
            return AddOrUpdateView(StructureUpdateExceptionHandling.Skip, parentTopicName, viewName, viewName, sql, fcType, parentFCName);
        }

        /// <summary>
        /// Creates a new view and insert it into the document structure.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="parentTopicName">The name of the topic where the featureclass gets added.</param>
        /// <param name="viewName">The tablename of the featureclass.</param>
        /// <param name="sql">The SQL to create this view.</param>
        /// <param name="fcType">The type of the featureclass.</param>
        /// <param name="parentFCName">Name of the parent featureclass.</param>
        /// <returns>The created featureclass.</returns>
        public virtual FeatureClass AddOrUpdateView(StructureUpdateExceptionHandling handling, string parentTopicName, string viewName, string sql, FeatureClassType fcType, string parentFCName)
        {
            return AddOrUpdateView(handling, parentTopicName, viewName, viewName, sql, fcType, parentFCName);
        }


        /// <summary>
        /// Creates a new view and insert it into the document structure.
        /// </summary>
        /// <param name="parentTopicName">Name of the parent topic.</param>
        /// <param name="viewName">Name/technical name of the view.</param>
        /// <param name="caption">Caption of the view.</param>
        /// <param name="sql"></param>
        /// <param name="fcType">Type of the featureclass of this view.</param>
        /// <param name="parentFCName">Name of the parent featureclass.</param>
        /// <returns></returns>
        public virtual FeatureClass AddOrUpdateView(string parentTopicName, string viewName, string caption, string sql, FeatureClassType fcType, string parentFCName)
        {
            return AddOrUpdateView(StructureUpdateExceptionHandling.Skip, parentTopicName, viewName, caption, sql, fcType, parentFCName);
        }

        /// <summary>
        /// Creates a new view and insert it into the document structure.
        /// </summary>
        /// <param name="parentTopicName">Name of the parent topic.</param>
        /// <param name="viewName">Name of the view.</param>
        /// <param name="caption">Caption of the view.</param>
        /// <param name="sql">The SQL to create this view.</param>
        /// <param name="fcType">Type of the featureclass of this view.</param>
        /// <returns></returns>
        public virtual FeatureClass AddOrUpdateView(string parentTopicName, string viewName, string caption, string sql, FeatureClassType fcType)
        {
            return AddOrUpdateView(StructureUpdateExceptionHandling.Skip, parentTopicName, viewName, caption, sql, fcType, null);
        }

        /// <summary>
        /// Creates a new view and insert it into the document structure.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="parentTopicName">Name of the parent topic.</param>
        /// <param name="viewName">Name of the view.</param>
        /// <param name="caption">Caption of the view.</param>
        /// <param name="sql"></param>
        /// <param name="fcType">Type of the featureclass of this view.</param>
        /// <param name="parentFCName">Name of the parent featureclass.</param>
        /// <returns></returns>
        public virtual FeatureClass AddOrUpdateView(StructureUpdateExceptionHandling handling, string parentTopicName, string viewName, string caption, string sql, FeatureClassType fcType, string parentFCName)
        {
            if (string.IsNullOrEmpty(parentTopicName))
            {
                throw new ArgumentNullException("parentTopicName");
            }

            if (string.IsNullOrEmpty(viewName))
            {
                throw new ArgumentNullException("viewName");
            }

            if (string.IsNullOrEmpty(sql))
            {
                throw new ArgumentNullException("sql");
            }

            if (string.IsNullOrEmpty(caption))
            {
                caption = viewName;
            }

            try
            {
                Topic parentTopic = TBConnection.Topics[parentTopicName];
                if (parentTopic == null)
                {
                    throw new TopicNotExistsException(parentTopicName);
                }

                long parentFC = -1;
                if (!String.IsNullOrEmpty(parentFCName))
                {
                    FeatureClass parentClass = TBConnection.FeatureClasses[parentFCName];
                    if (parentClass == null)
                    {
                        if (handling == StructureUpdateExceptionHandling.ThrowException)
                        {
                            throw new FeatureClassNotExistsException(parentFCName);
                        }
                    }
                    else
                    {
                        parentFC = parentClass.ID;
                    }
                }

                try
                {
                    // The view is created on every call, also when its feature class already
                    // exists, so the SQL must be accepted for a view that is already present.
                    var sch = TBConnection.GetSchemaInfo();
                    sch.CreateView(viewName, sql);
                    SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgViewCreated1, viewName));
                }
                catch (System.Exception ex)
                {
                    if (ex is StructureUpdateException)
                    {
                        throw;
                    }

                    throw new StructureUpdateException(String.Format(Resources.msgCreatingViewFailed1, viewName), ex);
                }

                FeatureClass fc = TBConnection.FeatureClasses[viewName];
                if (fc == null)
                {
                    fc = new FeatureClass(TBConnection, viewName, caption, fcType, parentTopic, parentFC);
                    fc.Create(true);

                    SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgViewAdded1, caption));
                }
                else
                {
                    bool changed = false;

                    if (fc.ParentTopicID != parentTopic.ID)
                    {
                        fc.ParentTopicID = parentTopic.ID;
                        changed = true;
                    }

                    if (fc.Caption != caption)
                    {
                        fc.Caption = caption;
                        changed = true;
                    }

                    // The parent link is compared only when either side has one. long.MinValue is
                    // taken as the stored "no parent" marker, so an unset parent and -1 do not
                    // count as a change.
                    if ((fc.ParentFeatureClassID != long.MinValue) || (parentFC != -1))
                    {
                        if (fc.ParentFeatureClassID != parentFC)
                        {
                            fc.ParentFeatureClassID = parentFC;
                            changed = true;
                        }
                    }

                    // Update and the message happen only when the topic, caption or parent
                    // actually changed.
                    if (changed)
                    {
                        fc.Update();
                        SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgViewUpdated1, caption));
                    }
                }

                return fc;
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(string.Format(Resources.msgAddingViewFailed1, caption), ex);
            }
        }

        /// <summary>
        /// Removes a view from document structure and drop it from the database.
        /// </summary>
        /// <param name="viewName">The name of the view.</param>
        public void DropView(string viewName)
        {
            DropView(StructureUpdateExceptionHandling.Skip, viewName);
        }

        /// <summary>
        /// Removes a view from document structure and drop it from the database.
        /// </summary>
        /// <param name="handling">Determines how to handle exception on update.</param>
        /// <param name="viewName">The name of the view.</param>
        public void DropView(StructureUpdateExceptionHandling handling, string viewName)
        {
            if (string.IsNullOrEmpty(viewName))
            {
                throw new ArgumentNullException("viewName");
            }

            try
            {
                if (TBConnection.FeatureClasses.Contains(viewName))
                {
                    // The feature class is dropped before the database view. If the view drop
                    // fails, the metadata is already gone.
                    TBConnection.FeatureClasses[viewName].Drop();

                    ISchemaInfo sch = TBConnection.GetSchemaInfo();
                    ITable viewTable;
                    if (sch.TryGetTable(viewName, out viewTable))
                    {
                        try
                        {
                            viewTable.Drop(true);

                            SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgViewDroped1, viewName));
                        }
                        catch (System.Exception ex)
                        {
                            if (ex is StructureUpdateException)
                            {
                                throw;
                            }

                            throw new StructureUpdateException(String.Format(Resources.msgDropingViewFailed1, viewName), ex);
                        }
                    }

                    SendUpdateInfoMessage(UpdateMessageType.Log, String.Format(Resources.msgViewRemoved1, viewName));
                }
                else if (StructureUpdateExceptionHandling.ThrowException == handling)
                {
                    throw new FeatureClassNotExistsException(viewName);
                }
            }
            catch (StructureUpdateException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StructureUpdateException(String.Format(Resources.msgRemovingViewFailed, viewName), ex);
            }
        }

        #endregion

        #region Helper methods

        private static string TrimDomainName(string domainName)
        {
            // The suffix is cut at its first occurrence, ordinal and case-sensitive. A name that
            // starts with "_TBD" (index 0) is kept as it is. For example, "PIPE_TBD" becomes
            // "PIPE" and "A_TBD_X" becomes "A".
            int ind = domainName.IndexOf(DOMAIN_TABLE_SUFFIX, StringComparison.Ordinal);
            if (ind > 0)
            {
                domainName = domainName.Substring(0, ind);
            }

            return domainName;
        }
        #endregion
    }
}

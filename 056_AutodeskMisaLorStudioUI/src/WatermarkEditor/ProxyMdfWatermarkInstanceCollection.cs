/*
 * Keeps an editable list of watermark proxies in step with the watermark list of a map definition
 * model. Three parallel lists (names, proxies, model watermarks) share one order, and every public
 * edit applies the same add, insert, remove or move to all three at the same index. The
 * isChangingCollection flag is raised around those edits so the model's CollectionChanged handler
 * ignores echoes of them; other changes to the model list make the handler rebuild the proxies
 * from scratch. The nested proxy wraps one model watermark instance, holds working copies of its
 * appearance and both position kinds, and writes them into the model as overrides on the first
 * edit.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    /// <summary>
    /// Collection change events are forwarded from the proxy list, so listeners see exactly the
    /// adds, inserts, removes and moves made by the methods below.
    /// </summary>
    public class ProxyMdfWatermarkInstanceCollection : IWatermarkInstanceCollection, INotifyCollectionChanged
    {
        /// <summary>
        /// Proxies in the same order as mMapDef.Watermarks; index i here, in mInstanceNames and in
        /// the model list always refers to the same watermark.
        /// </summary>
        private readonly ObservableCollection<ProxyMdfWatermarkInstance> mInstances = new ObservableCollection<ProxyMdfWatermarkInstance>();

        /// <summary>
        /// Names of the proxies at matching indexes, used by GetWatermarkInstanceName to detect
        /// taken names; kept current on rename by mapDefinition_ModelChanged.
        /// </summary>
        private readonly List<string> mInstanceNames = new List<string>();

        private readonly MdfMapDefinition mMapDef;

        private readonly SiteConnection mSiteConnection;

        /// <summary>
        /// Subscribes to the model before wrapping its existing watermarks, so later renames and
        /// outside list changes are picked up; the loop calls the private overload, which wraps
        /// each entry without adding it to the model again.
        /// </summary>
        public ProxyMdfWatermarkInstanceCollection(SiteConnection siteConnection, MdfMapDefinition mapDefinition)
        {
            mSiteConnection = siteConnection;
            mMapDef = mapDefinition;

            mMapDef.ModelChanged += new MapDefinitionChangedEventHandler(mapDefinition_ModelChanged);
            mMapDef.Watermarks.CollectionChanged += new MDFCollectionChangedEventHandler(Watermarks_CollectionChanged);

            foreach (MdfWatermarkInstance wi in mMapDef.Watermarks)
            {
                AddWatermarkInstance(wi);
            }
        }

        /// <summary>
        /// The handlers are removed with new delegate objects, which works because delegate
        /// equality compares target and method, not the delegate instance.
        /// </summary>
        ~ProxyMdfWatermarkInstanceCollection()
        {
            mMapDef.ModelChanged -= new MapDefinitionChangedEventHandler(mapDefinition_ModelChanged);
            mMapDef.Watermarks.CollectionChanged -= new MDFCollectionChangedEventHandler(Watermarks_CollectionChanged);
        }

        /// <summary>
        /// Runs for every change to the model's watermark list; changes made by this class are
        /// skipped through the flag, and any other change discards all proxies and names and
        /// rebuilds them in model order.
        /// </summary>
        private void Watermarks_CollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            if (isChangingCollection)
                return;

            mInstances.Clear();
            mInstanceNames.Clear();

            foreach (MdfWatermarkInstance wi in mMapDef.Watermarks)
            {
                AddWatermarkInstance(wi);
            }
        }

        /// <summary>
        /// Only property changes carrying PropertyData are handled, and of those only "Name" raised
        /// by a watermark instance; other events are ignored.
        /// </summary>
        void mapDefinition_ModelChanged(object pSource, MapDefinitionChangedEventArgs pArgs)
        {
            PropertyData pData = pArgs.EventData as PropertyData;

            if (pData == null)
                return;

            switch (pData.PropertyName)
            {
                case "Name":
                    {
                        MdfWatermarkInstance instance = pSource as MdfWatermarkInstance;

                        if (instance == null)
                            return;

                        // The proxy is found by reference identity with its wrapped model
                        // instance, not by name, so two watermarks with equal names cannot be
                        // confused.
                        ProxyMdfWatermarkInstance proxyInstance = mInstances.FirstOrDefault(inst => inst.Watermark == instance);

                        if (proxyInstance != null)
                        {
                            // The name list is updated at the proxy's index to keep it parallel,
                            // then the proxy's Name is set so its PropertyChanged reaches the UI.
                            mInstanceNames[mInstances.IndexOf(proxyInstance)] = instance.Name;
                            proxyInstance.Name = instance.Name;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The sender seen by subscribers is the inner ObservableCollection, and the items in the
        /// event args are the private proxy objects.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                mInstances.CollectionChanged += value;
            }
            remove
            {
                mInstances.CollectionChanged -= value;
            }
        }

        public int Count
        {
            get { return mInstances.Count; }
        }

        public IWatermarkInstanceEditable GetInstance(int index)
        {
            return mInstances[index];
        }

        /// <summary>
        /// Returns -1 for null or for any implementation other than this class's own proxy, since
        /// only those can be in the list.
        /// </summary>
        public int IndexOf(IWatermarkInstanceEditable instance)
        {
            ProxyMdfWatermarkInstance mdfInstance = instance as ProxyMdfWatermarkInstance;

            if (mdfInstance != null)
            {
                return mInstances.IndexOf(mdfInstance);
            }
            return -1;
        }

        /// <summary>
        /// Creates a new model watermark for the given definition under a name made unique against
        /// the current list, then appends it everywhere. The old flag value is saved and restored
        /// rather than cleared, so a call made while another edit holds the flag does not end that
        /// suppression early.
        /// </summary>
        public IWatermarkInstanceEditable AddWatermarkInstance(WatermarkInfo info)
        {
            bool tempFlag = isChangingCollection;
            isChangingCollection = true;

            ProxyMdfWatermarkInstance instance = new ProxyMdfWatermarkInstance(info, GetWatermarkInstanceName(info.Name));

            mInstanceNames.Add(instance.Name);
            mInstances.Add(instance);
            mMapDef.Watermarks.Add(instance.Watermark);

            isChangingCollection = tempFlag;

            return instance;
        }

        /// <summary>
        /// Accepts only proxies made by this class, such as one from GetNewWatermark, and appends
        /// it as is; its name is not checked against the list here.
        /// </summary>
        public void AddWatermarkInstance(IWatermarkInstanceEditable watermark)
        {
            ProxyMdfWatermarkInstance instance = watermark as ProxyMdfWatermarkInstance;

            if (instance == null)
            {
                throw new NotSupportedException(LocalizedStrings.GetString("ProxyMdfWatermarkInstanceCollection.NotSupportAddOtherType"));
            }

            bool tempFlag = isChangingCollection;
            isChangingCollection = true;

            mInstanceNames.Add(instance.Name);
            mInstances.Add(instance);
            mMapDef.Watermarks.Add(instance.Watermark);

            isChangingCollection = tempFlag;
        }

        /// <summary>
        /// Wraps a watermark already present in the model, so unlike the public overloads it
        /// touches only the name and proxy lists.
        /// </summary>
        private void AddWatermarkInstance(MdfWatermarkInstance watermark)
        {
            bool tempFlag = isChangingCollection;
            isChangingCollection = true;

            ProxyMdfWatermarkInstance instance = new ProxyMdfWatermarkInstance(mSiteConnection, watermark);

            mInstanceNames.Add(instance.Name);
            mInstances.Add(instance);

            isChangingCollection = tempFlag;
        }

        /// <summary>
        /// Same as the WatermarkInfo overload of AddWatermarkInstance, but places the new watermark
        /// at index in all three lists; index may equal Count to append.
        /// </summary>
        public IWatermarkInstanceEditable InsertWatermarkInstance(int index, WatermarkInfo info)
        {
            bool tempFlag = isChangingCollection;
            isChangingCollection = true;

            ProxyMdfWatermarkInstance mdf = new ProxyMdfWatermarkInstance(info, GetWatermarkInstanceName(info.Name));

            mInstanceNames.Insert(index, mdf.Name);
            mInstances.Insert(index, mdf);
            mMapDef.Watermarks.Insert(index, mdf.Watermark);

            isChangingCollection = tempFlag;

            return mdf;
        }

        /// <summary>
        /// Inserts an existing proxy at index in all three lists; other implementations are refused
        /// with NotSupportedException before anything changes.
        /// </summary>
        public void InsertWatermarkInstance(int index, IWatermarkInstanceEditable watermark)
        {
            ProxyMdfWatermarkInstance instance = watermark as ProxyMdfWatermarkInstance;

            if (instance == null)
            {
                throw new NotSupportedException(LocalizedStrings.GetString("ProxyMdfWatermarkInstanceCollection.NotSupportAddOtherType"));
            }

            bool tempFlag = isChangingCollection;
            isChangingCollection = true;

            mInstanceNames.Insert(index, instance.Name);

            mInstances.Insert(index, instance);
            mMapDef.Watermarks.Insert(index, instance.Watermark);

            isChangingCollection = tempFlag;
        }

        /// <summary>
        /// The name list is changed first, so an index out of range throws from List.RemoveAt
        /// before the proxy and model lists are touched.
        /// </summary>
        public void Remove(int index)
        {
            bool tempFlag = isChangingCollection;
            isChangingCollection = true;

            mInstanceNames.RemoveAt(index);
            mInstances.RemoveAt(index);
            mMapDef.Watermarks.RemoveAt(index);

            isChangingCollection = tempFlag;
        }

        /// <summary>
        /// Moves the item after index in front of it in each list, swapping the two; for example
        /// [A, B, C] with index 1 becomes [A, C, B]. The last index has no next sibling and returns
        /// unchanged.
        /// </summary>
        public void ReplaceWithNextSibling(int index)
        {
            if (index == mInstances.Count - 1)
            {
                return;
            }

            bool tempFlag = isChangingCollection;
            isChangingCollection = true;

            string name1 = mInstanceNames[index + 1];
            mInstanceNames.RemoveAt(index + 1);
            mInstanceNames.Insert(index, name1);
            ProxyMdfWatermarkInstance temp = mInstances[index + 1];
            mInstances.RemoveAt(index + 1);
            mInstances.Insert(index, temp);
            // The model list indexer needs a cast back to the watermark instance type before it
            // can be reinserted.
            MdfWatermarkInstance wi = (MdfWatermarkInstance)mMapDef.Watermarks[index + 1];
            mMapDef.Watermarks.RemoveAt(index + 1);
            mMapDef.Watermarks.Insert(index, wi);

            isChangingCollection = tempFlag;
        }

        /// <summary>
        /// Builds a copy of the given proxy under a name unique in this list; the copy is not
        /// added, so the caller passes it to AddWatermarkInstance or InsertWatermarkInstance
        /// afterwards.
        /// </summary>
        public IWatermarkInstanceEditable GetNewWatermark(IWatermarkInstanceEditable watermark)
        {
            ProxyMdfWatermarkInstance instance = watermark as ProxyMdfWatermarkInstance;

            if (instance == null)
            {
                throw new NotSupportedException(LocalizedStrings.GetString("ProxyMdfWatermarkInstanceCollection.NotSupportAddOtherType"));
            }

            return instance.Clone(GetWatermarkInstanceName(instance.Name));
        }

        /// <summary>
        /// Returns the candidate as is when no name in this list equals it, using the
        /// case-sensitive comparison of List.Contains. Otherwise the localized template is
        /// formatted with the candidate and a counter starting at 1, and the first unused result is
        /// returned. For example, if the candidate and the results for 1 and 2 are all taken, the
        /// result for 3 is returned.
        /// </summary>
        public string GetWatermarkInstanceName(string candidateName)
        {
            if (!mInstanceNames.Contains(candidateName))
            {
                return candidateName;
            }

            int index = 1;

            string template = LocalizedStrings.GetString("WatermarkInstanceListControl.NameTemplate");
            string newName = string.Empty;
            while (true)
            {
                newName = string.Format(template, candidateName, index);
                if (!mInstanceNames.Contains(newName))
                {
                    break;
                }
                index ++;
            }

            return newName;
        }

        /// <summary>
        /// Asks every proxy to drop overrides that match its watermark definition, so the model
        /// keeps only values that differ.
        /// </summary>
        public void RemoveDuplicateOverride()
        {
            foreach (ProxyMdfWatermarkInstance instance in mInstances)
            {
                instance.RemoveDuplicateOverride();
            }
        }

        /// <summary>
        /// True while this class is changing the model list itself; Watermarks_CollectionChanged
        /// returns early while it is set.
        /// </summary>
        private bool isChangingCollection = false;

        /// <summary>
        /// Adapts one model watermark instance to the editor interfaces. Appearance and both
        /// position kinds are held as working objects; at most one position object is the model's
        /// PositionOverride at a time, and mIsXYPosition selects which. Any edit first makes the
        /// working object the model's override, so unchanged watermarks keep the definition's
        /// values.
        /// </summary>
        private class ProxyMdfWatermarkInstance : IWatermarkInstanceEditable, IAppearanceEditable, IPositionEditable, IWatermarkPreviewable, System.ComponentModel.INotifyPropertyChanged
        {
            private readonly MdfWatermarkInstance mInstance;

            private readonly ProxyWatermarkDefinition mWdef;

            /// <summary>
            /// Either the model's AppearanceOverride itself or a detached copy seeded from the
            /// definition until the first appearance edit attaches it.
            /// </summary>
            private MdfWatermarkAppearance mAppearance;

            /// <summary>
            /// XY values kept even while tile mode is active, so switching kinds back restores
            /// earlier edits.
            /// </summary>
            private MdfXYWatermarkPosition mXYPosition;

            /// <summary>
            /// Tile values, kept for the same reason as mXYPosition when XY mode is active.
            /// </summary>
            private MdfTileWatermarkPosition mTilePosition;

            private readonly WatermarkInfo mInfo;

            /// <summary>
            /// True when the XY position kind is in use, false for tile.
            /// </summary>
            private bool mIsXYPosition;

            /// <summary>
            /// Resolves the watermark's resource id into its definition info; the cast throws
            /// InvalidCastException if the returned info is not a WatermarkInfo.
            /// </summary>
            public ProxyMdfWatermarkInstance(SiteConnection connection, MdfWatermarkInstance watermark)
                : this((WatermarkInfo)connection.NewResourceInfo(watermark.ResourceId), watermark)
            {
            }

            /// <summary>
            /// Makes a brand new model instance that points at the given definition through
            /// info.ToString() and uses the given name.
            /// </summary>
            public ProxyMdfWatermarkInstance(WatermarkInfo info, string name)
                : this(info, new MdfWatermarkInstance { Name = name, ResourceId = info.ToString() })
            {
            }

            /// <summary>
            /// With no appearance override, a fresh appearance is filled from the definition, so
            /// reads show definition values without changing the model. For position, the
            /// definition's kind decides the active kind when there is no override, XY being the
            /// choice when it is neither; with an override, the override object becomes the active
            /// working object and the other kind is filled from the definition or from defaults.
            /// </summary>
            private ProxyMdfWatermarkInstance(WatermarkInfo info, MdfWatermarkInstance watermark)
            {
                mInstance = watermark;
                mInfo = info;

                mWdef = new ProxyWatermarkDefinition(info);

                if (mInstance.AppearanceOverride == null)
                {
                    mAppearance = new MdfWatermarkAppearance();
                    this.InitalizeAppearance(mWdef.GetInternalWatermark().Appearance);
                }
                else
                {
                    mAppearance = mInstance.AppearanceOverride;
                }

                Autodesk.Gis.ObjectModels.WatermarkDefinition.Position position = mWdef.GetInternalWatermark().Position.Position;
                Autodesk.Gis.ObjectModels.WatermarkDefinition.XYPosition pXYPosition = position as Autodesk.Gis.ObjectModels.WatermarkDefinition.XYPosition;
                Autodesk.Gis.ObjectModels.WatermarkDefinition.TilePosition pTilePosition = position as Autodesk.Gis.ObjectModels.WatermarkDefinition.TilePosition;

                if (mInstance.PositionOverride == null)
                {
                    if (pXYPosition != null)
                    {
                        mIsXYPosition = true;
                        mXYPosition = GetXYPosition(pXYPosition);
                        mTilePosition = GetDefaultTilePosition();
                    }
                    else if (pTilePosition != null)
                    {
                        mIsXYPosition = false;
                        mXYPosition = GetDefaultXYPosition();
                        mTilePosition = GetTilePosition(pTilePosition);
                    }
                    else
                    {
                        mIsXYPosition = true;
                        mXYPosition = GetDefaultXYPosition();
                        mTilePosition = GetDefaultTilePosition();
                    }
                }
                else
                {
                    MdfXYWatermarkPosition position1 = mInstance.PositionOverride as MdfXYWatermarkPosition;
                    MdfTileWatermarkPosition position2 = mInstance.PositionOverride as MdfTileWatermarkPosition;
                    if (position1 != null)
                    {
                        mIsXYPosition = true;
                        mXYPosition = position1;
                        mTilePosition = pTilePosition == null ? GetDefaultTilePosition() : GetTilePosition(pTilePosition);
                    }
                    else if (position2 != null)
                    {
                        mIsXYPosition = false;
                        mXYPosition = pXYPosition == null ? GetDefaultXYPosition() : GetXYPosition(pXYPosition);
                        mTilePosition = position2;
                    }
                }
            }


            /// <summary>
            /// The model instance is cloned and renamed, and the constructor takes whatever
            /// overrides the clone carries. Working objects that are not the model's override hold
            /// values only this proxy knows, such as XY edits made while tile mode is active, so
            /// each is cloned into the copy separately. The kind flag is copied directly.
            /// </summary>
            public ProxyMdfWatermarkInstance Clone(string name)
            {
                MdfWatermarkInstance instance = (MdfWatermarkInstance)mInstance.Clone();

                instance.Name = name;

                ProxyMdfWatermarkInstance ret = new ProxyMdfWatermarkInstance(mInfo, instance);

                if (mInstance.AppearanceOverride != mAppearance)
                {
                    ret.mAppearance = (MdfWatermarkAppearance)mAppearance.Clone();
                }

                ret.mIsXYPosition = this.mIsXYPosition;

                if (mInstance.PositionOverride != mXYPosition)
                {
                    ret.mXYPosition = (MdfXYWatermarkPosition)mXYPosition.Clone();
                }

                if (mInstance.PositionOverride != mTilePosition)
                {
                    ret.mTilePosition = (MdfTileWatermarkPosition)mTilePosition.Clone();
                }

                return ret;
            }

            /// <summary>
            /// Only transparency and rotation are taken from the definition's appearance.
            /// </summary>
            private void InitalizeAppearance(Autodesk.Gis.ObjectModels.WatermarkDefinition.WatermarkAppearance appearance)
            {
                mAppearance.Transparency = appearance.Transparency;
                mAppearance.Rotation = appearance.Rotation;
            }

            /// <summary>
            /// Offsets built with their default constructors; used when the definition supplies no
            /// XY position.
            /// </summary>
            private static MdfXYWatermarkPosition GetDefaultXYPosition()
            {
                return new MdfXYWatermarkPosition()
                {
                    XPosition = new MdfWatermarkXOffset(),
                    YPosition = new MdfWatermarkYOffset()
                };
            }

            /// <summary>
            /// Centered horizontally and at the bottom, with zero pixel offsets; tile width and
            /// height keep their defaults.
            /// </summary>
            private static MdfTileWatermarkPosition GetDefaultTilePosition()
            {
                return new MdfTileWatermarkPosition()
                {
                    HorizontalPosition = new MdfWatermarkXOffset()
                    {
                        Alignment = MdfWatermarkXOffset.MdfHorizontalAlignment.Middle,
                        Offset = 0,
                        Unit = MdfWatermarkOffset.MdfWatermarkOffsetUnit.PIXELS,
                    },
                    VerticalPosition = new MdfWatermarkYOffset()
                    {
                        Unit = MdfWatermarkOffset.MdfWatermarkOffsetUnit.PIXELS,
                        Alignment = MdfWatermarkYOffset.MdfVerticalAlignment.Bottom,
                        Offset = 0
                    }
                };
            }

            /// <summary>
            /// Converts the definition's XY position into new model objects, mapping enums through
            /// WatermarkUtil; the result is not linked to the definition, so edits to it leave the
            /// definition unchanged.
            /// </summary>
            private static MdfXYWatermarkPosition GetXYPosition(Autodesk.Gis.ObjectModels.WatermarkDefinition.XYPosition xyPosition)
            {
                return new MdfXYWatermarkPosition()
                {
                    XPosition = new MdfWatermarkXOffset()
                    {
                        Alignment = WatermarkUtil.ToMDFModelEnum(xyPosition.XPosition.Alignment),
                        Offset = xyPosition.XPosition.Offset,
                        Unit = WatermarkUtil.ToMDFModelEnum(xyPosition.XPosition.Unit)
                    },

                    YPosition = new MdfWatermarkYOffset()
                    {
                        Alignment = WatermarkUtil.ToMDFModelEnum(xyPosition.YPosition.Alignment),
                        Offset = xyPosition.YPosition.Offset,
                        Unit = WatermarkUtil.ToMDFModelEnum(xyPosition.YPosition.Unit)
                    }
                };
            }

            /// <summary>
            /// Converts the definition's tile position, including tile width and height, into new
            /// model objects not linked to the definition.
            /// </summary>
            private static MdfTileWatermarkPosition GetTilePosition(Autodesk.Gis.ObjectModels.WatermarkDefinition.TilePosition tilePosition)
            {
                return new MdfTileWatermarkPosition()
                {
                    HorizontalPosition = new MdfWatermarkXOffset()
                    {
                        Alignment = WatermarkUtil.ToMDFModelEnum(tilePosition.HorizontalPosition.Alignment),
                        Offset = tilePosition.HorizontalPosition.Offset,
                        Unit = WatermarkUtil.ToMDFModelEnum(tilePosition.HorizontalPosition.Unit)
                    },

                    VerticalPosition = new MdfWatermarkYOffset()
                    {
                        Alignment = WatermarkUtil.ToMDFModelEnum(tilePosition.VerticalPosition.Alignment),
                        Offset = tilePosition.VerticalPosition.Offset,
                        Unit = WatermarkUtil.ToMDFModelEnum(tilePosition.VerticalPosition.Unit)
                    },
                    TileWidth = tilePosition.TileWidth,
                    TileHeight = tilePosition.TileHeight
                };
            }

            public MdfWatermarkInstance Watermark
            {
                get
                {
                    return mInstance;
                }
            }

            public Autodesk.Gis.ObjectModels.WatermarkDefinition.Usage Usage
            {
                get
                {
                    return WatermarkUtil.ToObjectModelEnum(mInstance.Usage);
                }
            }

            /// <summary>
            /// Compares the model's overrides with the definition and sets each one that matches to
            /// null; the working objects stay in this proxy, so a later edit attaches them again.
            /// </summary>
            public void RemoveDuplicateOverride()
            {
                if (mInstance.AppearanceOverride != null
                    && WatermarkUtil.EqualsAppearance(mInstance.AppearanceOverride, mWdef.GetInternalWatermark().Appearance))
                {
                    mInstance.AppearanceOverride = null;
                }

                if (mInstance.PositionOverride != null
                    && WatermarkUtil.EqualsPosition(mInstance.PositionOverride, mWdef.GetInternalWatermark().Position.Position))
                {
                    mInstance.PositionOverride = null;
                }
            }


            #region IWatermarkInstanceEditable Members

            /// <summary>
            /// The setter writes to the model and notifies listeners; the collection's name list is
            /// updated only through its ModelChanged handler.
            /// </summary>
            public string Name
            {
                get
                {
                    return mInstance.Name;
                }
                set
                {
                    mInstance.Name = value;

                    FirePropertyChanged("Name");
                }
            }

            public string ResourceID
            {
                get
                {
                    return mInstance.ResourceId;
                }
            }

            #endregion

            #region INotifyPropertyChanged Members

            private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;

            /// <summary>
            /// Synchronized accessors lock on this instance while adding or removing handlers.
            /// </summary>
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add
                {
                    PropertyChangedEvent += value;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    PropertyChangedEvent -= value;
                }
            }

            private void FirePropertyChanged(string propertyName)
            {
                // The null check skips raising when no handler is attached.
                if (PropertyChangedEvent != null)
                {
                    PropertyChangedEvent(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }

            }

            #endregion

            #region IWatermarkPreviewable Members

            public bool IsTextContent
            {
                get { return mWdef.IsTextContent; }
            }

            public System.Drawing.Image Image
            {
                get { return mWdef.Image; }
            }

            public string Text
            {
                get { return mWdef.Text; }
            }

            public bool IsBold
            {
                get { return mWdef.IsBold; }
            }

            public bool IsItalic
            {
                get { return mWdef.IsItalic; }
            }

            public bool IsUnderlined
            {
                get { return mWdef.IsUnderlined; }
            }

            public TextHorizontalAlignment TextAlignment
            {
                get { return mWdef.TextAlignment; }
            }

            public System.Drawing.Font TextFont
            {
                get { return mWdef.TextFont; }
            }

            public System.Drawing.Color TextColor
            {
                get { return mWdef.TextColor; }
            }

            #endregion

            #region IAppearanceEditable Members

            /// <summary>
            /// Reads come from the working appearance, so they show definition values until an
            /// override exists; values pass through NormalizeTransparency both ways.
            /// </summary>
            public int Transparency
            {
                get
                {
                    return WatermarkUtil.NormalizeTransparency((int)mAppearance.Transparency);
                }
                set
                {
                    // Attaching the working object as the override before writing makes the model
                    // store the value; this happens even when the value turns out unchanged.
                    if (mInstance.AppearanceOverride == null)
                    {
                        mInstance.AppearanceOverride = mAppearance;
                    }
                    int transparency = WatermarkUtil.NormalizeTransparency(value);

                    // Compares normalized values, so two inputs that normalize to the same number
                    // raise no event.
                    if (Transparency == transparency)
                        return;

                    mInstance.AppearanceOverride.Transparency = transparency;

                    FirePropertyChanged("Transparency");
                }
            }

            /// <summary>
            /// Follows the same attach, normalize, compare and notify steps as Transparency, using
            /// NormalizeRotation.
            /// </summary>
            public int Rotation
            {
                get
                {
                    return WatermarkUtil.NormalizeRotation((int)mAppearance.Rotation);
                }
                set
                {
                    if (mInstance.AppearanceOverride == null)
                    {
                        mInstance.AppearanceOverride = mAppearance;
                    }
                    int tmp = WatermarkUtil.NormalizeRotation(value);

                    if (tmp == Rotation)
                        return;

                    mInstance.AppearanceOverride.Rotation = tmp;

                    FirePropertyChanged("Rotation");
                }
            }

            #endregion

            #region IPositionEditable Members

            /// <summary>
            /// Setting the current kind only makes sure a position override exists; setting the
            /// other kind makes that kind's working object the override while keeping both objects'
            /// values.
            /// </summary>
            public bool IsXYPosition
            {
                get { return mIsXYPosition; }
                set
                {
                    if (mIsXYPosition == value)
                    {
                        if (mInstance.PositionOverride == null)
                        {
                            mInstance.PositionOverride = mIsXYPosition ? (MdfWatermarkPosition)mXYPosition : mTilePosition;
                        }

                        return;
                    }

                    mIsXYPosition = value;
                    mInstance.PositionOverride = mIsXYPosition ? (MdfWatermarkPosition)mXYPosition : mTilePosition;

                    FirePropertyChanged("IsXYPosition");
                }
            }

            /// <summary>
            /// Offsets, unit and alignments always read and write the XY working object, even in
            /// tile mode; the setter still attaches whichever kind is active as the override.
            /// </summary>
            public double XOffset
            {
                get { return mXYPosition.XPosition.Offset; }
                set
                {
                    if (mInstance.PositionOverride == null)
                    {
                        mInstance.PositionOverride = mIsXYPosition ? (MdfWatermarkPosition)mXYPosition : mTilePosition;
                    }
                    if (XOffset == value)
                        return;

                    mXYPosition.XPosition.Offset = value;

                    FirePropertyChanged("XOffset");
                }
            }

            /// <summary>
            /// The getter copies the X unit onto Y before returning it, so both axes report and
            /// keep one shared unit.
            /// </summary>
            public Autodesk.Gis.ObjectModels.WatermarkDefinition.Unit Unit
            {
                get
                {
                    mXYPosition.YPosition.Unit = mXYPosition.XPosition.Unit;
                    return WatermarkUtil.ToObjectModelEnum(mXYPosition.XPosition.Unit);
                }
                set
                {
                    if (mInstance.PositionOverride == null)
                    {
                        mInstance.PositionOverride = mIsXYPosition ? (MdfWatermarkPosition)mXYPosition : mTilePosition;
                    }

                    // Returns early only when both axes already have the requested unit; otherwise
                    // both are set together.
                    if (mXYPosition.YPosition.Unit == WatermarkUtil.ToMDFModelEnum(value)
                            && mXYPosition.XPosition.Unit == WatermarkUtil.ToMDFModelEnum(value))
                    {
                        return;
                    }

                    mXYPosition.YPosition.Unit = mXYPosition.XPosition.Unit = WatermarkUtil.ToMDFModelEnum(value);

                    FirePropertyChanged("Unit");
                }
            }

            /// <summary>
            /// Reads and writes the X axis alignment of the XY working object, converted between
            /// object model and model enums.
            /// </summary>
            public Autodesk.Gis.ObjectModels.WatermarkDefinition.WatermarkHorizontalAlignment HorizontalAlignment
            {
                get
                {
                    return WatermarkUtil.ToObjectModelEnum(mXYPosition.XPosition.Alignment);
                }
                set
                {
                    if (mInstance.PositionOverride == null)
                    {
                        mInstance.PositionOverride = mIsXYPosition ? (MdfWatermarkPosition)mXYPosition : mTilePosition;
                    }
                    if (HorizontalAlignment == value)
                        return;

                    mXYPosition.XPosition.Alignment = WatermarkUtil.ToMDFModelEnum(value);

                    FirePropertyChanged("HorizontalAlignment");
                }
            }

            /// <summary>
            /// Same attach and compare steps as XOffset, applied to the Y axis.
            /// </summary>
            public double YOffset
            {
                get { return mXYPosition.YPosition.Offset; }
                set
                {
                    if (mInstance.PositionOverride == null)
                    {
                        mInstance.PositionOverride = mIsXYPosition ? (MdfWatermarkPosition)mXYPosition : mTilePosition;
                    }
                    if (YOffset == value)
                        return;

                    mXYPosition.YPosition.Offset = value;

                    FirePropertyChanged("YOffset");
                }
            }

            /// <summary>
            /// Reads and writes the Y axis alignment of the XY working object.
            /// </summary>
            public Autodesk.Gis.ObjectModels.WatermarkDefinition.WatermarkVerticalAlignment VerticalAlignment
            {
                get
                {
                    return WatermarkUtil.ToObjectModelEnum(mXYPosition.YPosition.Alignment);
                }
                set
                {
                    if (mInstance.PositionOverride == null)
                    {
                        mInstance.PositionOverride = mIsXYPosition ? (MdfWatermarkPosition)mXYPosition : mTilePosition;
                    }
                    if (VerticalAlignment == value)
                        return;

                    mXYPosition.YPosition.Alignment = WatermarkUtil.ToMDFModelEnum(value);

                    FirePropertyChanged("VerticalAlignment");
                }
            }

            /// <summary>
            /// The getter copies the width onto the height so tiles stay square, then returns the
            /// width cast to int, which drops any fraction.
            /// </summary>
            public int TileSize
            {
                get
                {
                    mTilePosition.TileHeight = mTilePosition.TileWidth;
                    return (int)mTilePosition.TileWidth;
                }
                set
                {
                    if (mInstance.PositionOverride == null)
                    {
                        mInstance.PositionOverride = mIsXYPosition ? (MdfWatermarkPosition)mXYPosition : mTilePosition;
                    }

                    // Sizes of zero or less become 150; for example 0 or -5 gives 150, while 200
                    // stays 200.
                    int tmp = TileSizeNormalize(value);
                    if (mTilePosition.TileWidth == tmp && mTilePosition.TileHeight == tmp)
                        return;

                    mTilePosition.TileWidth = mTilePosition.TileHeight = tmp;

                    FirePropertyChanged("TileSize");
                }
            }

            /// <summary>
            /// Positive sizes pass through unchanged; there is no upper limit.
            /// </summary>
            private int TileSizeNormalize(int value)
            {
                if (value <= 0)
                {
                    return 150;
                }

                return value;
            }

            #endregion
        }
    }
}

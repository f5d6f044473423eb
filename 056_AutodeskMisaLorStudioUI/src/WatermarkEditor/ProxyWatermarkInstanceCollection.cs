/*
 * Presents a WatermarkCollection from the object model as an editable, observable list of proxy
 * items, each pairing a Watermark with its WatermarkInfo definition. Three parallel lists are kept
 * at the same indexes: display names, proxies and the underlying watermarks. Every mutating method
 * writes to all three while isChangingCollection is raised, so the underlying collection's own
 * change event does not trigger a rebuild. Changes made to the underlying collection from outside
 * rebuild the proxies from scratch. Each proxy keeps local appearance and position objects and
 * attaches them to the watermark as overrides only on the first edit; RemoveDuplicateOverride
 * later drops overrides that equal the definition's defaults.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Specialized;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    /// <summary>
    /// Subscribers to CollectionChanged see changes to the proxy list, not to the underlying
    /// WatermarkCollection.
    /// </summary>
    public class ProxyWatermarkInstanceCollection : IWatermarkInstanceCollection, INotifyCollectionChanged
    {
        /// <summary>
        /// Used only to resolve resource info when wrapping watermarks that already exist in the
        /// collection.
        /// </summary>
        private readonly SiteConnection mSiteConnection;
        private readonly WatermarkCollection mActualInstances;
        /// <summary>
        /// Index i here, in mInstanceNames and in mActualInstances always refer to the same
        /// watermark.
        /// </summary>
        private readonly ObservableCollection<ProxyWatermarkInstance> mInstances = new ObservableCollection<ProxyWatermarkInstance>();
        /// <summary>
        /// Cached names used for uniqueness checks; proxy_PropertyChanged keeps it current when a
        /// proxy is renamed.
        /// </summary>
        private readonly List<string> mInstanceNames = new List<string>();
        /// <summary>
        /// True while this class is editing mActualInstances itself, so its CollectionChanged
        /// handler skips the rebuild.
        /// </summary>
        private bool isChangingCollection;

        /// <summary>
        /// Subscribes before wrapping the existing watermarks; the private AddWatermarkInstance
        /// raises the flag, so the rebuild is not triggered during construction.
        /// </summary>
        public ProxyWatermarkInstanceCollection(SiteConnection siteConnection, WatermarkCollection collection)
        {
            mSiteConnection = siteConnection;
            mActualInstances = collection;
            mActualInstances.CollectionChanged += mActualInstances_CollectionChanged;

            foreach (Watermark watermark in collection)
            {
                AddWatermarkInstance(watermark);
            }
        }
        ~ProxyWatermarkInstanceCollection()
        {
            mActualInstances.CollectionChanged -= mActualInstances_CollectionChanged;
        }
        /// <summary>
        /// Any outside change (add, remove, move or reset) discards all proxies and rebuilds them
        /// from the current contents, so any local appearance or position edits that were not yet
        /// attached as overrides are lost.
        /// </summary>
        void mActualInstances_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (isChangingCollection)
                return;

            mInstances.Clear();
            mInstanceNames.Clear();
            foreach (Watermark watermark in mActualInstances)
            {
                AddWatermarkInstance(watermark);
            }
        }
        /// <summary>
        /// Returns the candidate unchanged if no current name matches; otherwise fills the
        /// localized template with the candidate and a counter starting at 1 until the result is
        /// unused. Example: with "A" taken, it tries the formatted "A" with 1; if that is also
        /// taken, it tries 2, and so on. Only names in this collection are checked.
        /// </summary>
        public string GetWatermarkInstanceName(string candidateName)
        {
            if (!mInstanceNames.Contains(candidateName))
                return candidateName;
            
            int index = 1;
            string template = LocalizedStrings.GetString("WatermarkInstanceListControl.NameTemplate");
            string name = string.Empty;
            while(true)
            {
                name = string.Format(template, candidateName, index);
                if (!mInstanceNames.Contains(name))
                    break;

                index++;
            }
            return name;
        }

        /// <summary>
        /// Forwards subscriptions straight to the ObservableCollection of proxies.
        /// </summary>
        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { mInstances.CollectionChanged+=value; }
            remove { mInstances.CollectionChanged-=value; }
        }
        public int Count
        {
            get { return mInstances.Count; }
        }
        public IWatermarkInstanceEditable GetInstance(int index)
        {
            return mInstances[index];
        }

        public int IndexOf(IWatermarkInstanceEditable instance)
        {
            ProxyWatermarkInstance proxy = instance as ProxyWatermarkInstance;
            if (proxy != null)
                return mInstances.IndexOf(proxy);

            return -1;
        }

        /// <summary>
        /// Creates a new Watermark for the given definition, names it uniquely, and appends it to
        /// all three lists.
        /// </summary>
        public IWatermarkInstanceEditable AddWatermarkInstance(WatermarkInfo info)
        {
            // Saves the previous flag value and restores it at the end, so a nested call does not
            // lower the flag too early.
            bool changing = isChangingCollection;
            isChangingCollection = true;

            string name = GetWatermarkInstanceName(info.Name);
            ProxyWatermarkInstance instance = new ProxyWatermarkInstance(info, name);
            instance.PropertyChanged += proxy_PropertyChanged;
            mInstanceNames.Add(instance.Name);
            mInstances.Add(instance);
            // Added last, so the underlying collection's change event arrives while the flag is
            // still set and is ignored.
            mActualInstances.Add(instance.Watermark);

            isChangingCollection = changing;
            return instance;
        }

        /// <summary>
        /// Used only for watermarks already in mActualInstances (construction and rebuild), so it
        /// does not add to that collection again.
        /// </summary>
        private void AddWatermarkInstance(Watermark watermark)
        {
            bool changing = isChangingCollection;
            isChangingCollection = true;

            ProxyWatermarkInstance instance = new ProxyWatermarkInstance(mSiteConnection, watermark);
            instance.PropertyChanged += proxy_PropertyChanged;
            mInstanceNames.Add(instance.Name);
            mInstances.Add(instance);

            isChangingCollection = changing;
        }

        /// <summary>
        /// Accepts only proxies created by this class, such as one returned by GetNewWatermark; any
        /// other implementation throws NotSupportedException. The proxy's name is stored as it is,
        /// without a uniqueness check.
        /// </summary>
        public void AddWatermarkInstance(IWatermarkInstanceEditable watermark)
        {
            ProxyWatermarkInstance proxy = watermark as ProxyWatermarkInstance;
            if (proxy == null)
            {
                throw new NotSupportedException(LocalizedStrings.GetString("ProxyWatermarkInstanceCollection.NotSupportAddOtherType"));
            }

            bool changing = isChangingCollection;
            isChangingCollection = true;

            proxy.PropertyChanged += proxy_PropertyChanged;
            mInstanceNames.Add(proxy.Name);
            mInstances.Add(proxy);
            mActualInstances.Add(proxy.Watermark);

            isChangingCollection = changing;
        }

        /// <summary>
        /// Same as the appending overload but at a given position; index must be between 0 and
        /// Count, or the list insert throws before all three lists are updated.
        /// </summary>
        public IWatermarkInstanceEditable InsertWatermarkInstance(int index, WatermarkInfo info)
        {
            bool changing = isChangingCollection;
            isChangingCollection = true;

            string name = GetWatermarkInstanceName(info.Name);
            ProxyWatermarkInstance instance = new ProxyWatermarkInstance(info, name);
            instance.PropertyChanged += proxy_PropertyChanged;
            mInstanceNames.Insert(index, instance.Name);
            mInstances.Insert(index, instance);
            mActualInstances.Insert(index, instance.Watermark);

            isChangingCollection = changing;
            return instance;
        }

        /// <summary>
        /// Inserts an existing proxy at the given position; non-proxy instances throw
        /// NotSupportedException and the name is not made unique.
        /// </summary>
        public void InsertWatermarkInstance(int index, IWatermarkInstanceEditable watermark)
        {
            ProxyWatermarkInstance proxy = watermark as ProxyWatermarkInstance;
            if (proxy == null)
            {
                throw new NotSupportedException(LocalizedStrings.GetString("ProxyWatermarkInstanceCollection.NotSupportAddOtherType"));
            }

            bool changing = isChangingCollection;
            isChangingCollection = true;

            proxy.PropertyChanged += proxy_PropertyChanged;
            mInstanceNames.Insert(index, proxy.Name);
            mInstances.Insert(index, proxy);
            mActualInstances.Insert(index, proxy.Watermark);

            isChangingCollection = changing;
        }
        /// <summary>
        /// Removes the entry at index from all three lists in step.
        /// </summary>
        public void Remove(int index)
        {
            bool changing = isChangingCollection;
            isChangingCollection = true;

            mInstanceNames.RemoveAt(index);
            mInstances.RemoveAt(index);
            mActualInstances.RemoveAt(index);

            isChangingCollection = changing;
        }

        /// <summary>
        /// Moves the item after index up into its place, which moves the item at index down by one.
        /// Example: [A, B, C] with index 1 becomes [A, C, B]. Each list is updated by a remove
        /// followed by an insert.
        /// </summary>
        public void ReplaceWithNextSibling(int index)
        {
            // The last item has no next sibling, so nothing happens; a larger index throws when
            // the list is read.
            if (index == mInstances.Count - 1)
                return;
            
            bool changing = isChangingCollection;
            isChangingCollection = true;

            string name = mInstanceNames[index + 1];
            mInstanceNames.RemoveAt(index + 1);
            mInstanceNames.Insert(index, name);

            ProxyWatermarkInstance instance = mInstances[index + 1];
            mInstances.RemoveAt(index + 1);
            mInstances.Insert(index, instance);

            Watermark watermark = mActualInstances[index + 1];
            mActualInstances.RemoveAt(index + 1);
            mActualInstances.Insert(index, watermark);

            isChangingCollection = changing;
        }

        /// <summary>
        /// Returns a copy of the given proxy under a unique name but does not add it; the caller
        /// must pass it to AddWatermarkInstance or InsertWatermarkInstance.
        /// </summary>
        public IWatermarkInstanceEditable GetNewWatermark(IWatermarkInstanceEditable watermark)
        {
            ProxyWatermarkInstance proxy = watermark as ProxyWatermarkInstance;
            if (proxy == null)
            {
                throw new NotSupportedException(LocalizedStrings.GetString("ProxyWatermarkInstanceCollection.NotSupportAddOtherType"));
            }

            string name = GetWatermarkInstanceName(proxy.Name);
            return proxy.Clone(name);
        }

        /// <summary>
        /// Keeps the cached name list in step when a proxy's Name setter fires; other property
        /// changes are ignored.
        /// </summary>
        private void proxy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Name")
                return;
            ProxyWatermarkInstance proxy = (ProxyWatermarkInstance)sender;
            int index = mInstances.IndexOf(proxy);
            if (index >= 0)
                mInstanceNames[index] = proxy.Name;
        }

        /// <summary>
        /// Applies the check to every proxy; overrides that match the definition are cleared on the
        /// underlying watermarks.
        /// </summary>
        public void RemoveDuplicateOverride()
        {
            foreach (ProxyWatermarkInstance instance in mInstances)
            {
                instance.RemoveDuplicateOverride();
            }
        }

        /// <summary>
        /// Wraps one Watermark and exposes its definition's content together with its appearance
        /// and position, which are either the watermark's overrides or local copies of the
        /// definition's values.
        /// </summary>
        private class ProxyWatermarkInstance : IWatermarkInstanceEditable, IAppearanceEditable, IPositionEditable, IWatermarkPreviewable, INotifyPropertyChanged
        {
            private readonly Watermark mInstance;
            private readonly ProxyWatermarkDefinition mWdef;
            /// <summary>
            /// Either the watermark's AppearanceOverride object itself or a local object not yet
            /// attached to the watermark.
            /// </summary>
            private WatermarkAppearance mAppearance;
            /// <summary>
            /// The XY and tile positions are both kept so IsXYPosition can switch between them
            /// without losing edits to the other.
            /// </summary>
            private XYPosition mXYPosition;
            private TilePosition mTilePosition;
            private readonly WatermarkInfo mInfo;
            /// <summary>
            /// Selects which of the two positions is active and placed in the position override.
            /// </summary>
            private bool mIsXYPosition;

            /// <summary>
            /// Wraps an existing watermark, getting its definition info by looking up its
            /// ResourceId on the site connection.
            /// </summary>
            public ProxyWatermarkInstance(SiteConnection connection, Watermark watermark)
                : this((WatermarkInfo)connection.NewResourceInfo(watermark.ResourceId), watermark)
            {
            }
            /// <summary>
            /// Builds a new Watermark with no overrides whose ResourceId is the info's string form.
            /// </summary>
            public ProxyWatermarkInstance(WatermarkInfo info, string name)
                : this(info, new Watermark() 
                        { 
                            ResourceId = info.ToString(),
                            Name = name
                        })
            {
            }
            private ProxyWatermarkInstance(WatermarkInfo info, Watermark watermark)
            {
                this.mInstance = watermark;
                this.mInfo = info;
                this.mWdef = new ProxyWatermarkDefinition(info);
                
                // Without an override, a local appearance is filled with the definition's
                // transparency and rotation and stays unattached until a setter runs.
                if (mInstance.AppearanceOverride == null)
                {
                    mAppearance = new WatermarkAppearance();
                    InitalizeAppearance(mWdef.GetInternalWatermark().Appearance);
                }
                else
                {
                    mAppearance = mInstance.AppearanceOverride;
                }
                
                // The definition's default position decides the active mode and supplies a clone
                // for the stored position of that type.
                Position defaultPosition = mWdef.GetInternalWatermark().Position.Position;
                XYPosition defaultXYPosition = defaultPosition as XYPosition;
                TilePosition defaultTilePosition = defaultPosition as TilePosition;

                // Each branch stores clones of the defaults, so edits never change the
                // definition's own objects.
                if (mInstance.PositionOverride == null)
                {
                    if (defaultXYPosition != null)
                    {
                        this.mIsXYPosition = true;
                        mXYPosition = (XYPosition)defaultXYPosition.Clone();
                        mTilePosition = GetDefaultTilePosition();
                    }
                    else if (defaultTilePosition != null)
                    {
                        this.mIsXYPosition = false;
                        mXYPosition = GetDefaultXYPosition();
                        mTilePosition = (TilePosition)defaultTilePosition.Clone();
                    }
                    else
                    {
                        // The default position is neither XY nor tile, so XY mode is chosen with
                        // both positions built from the static defaults.
                        this.mIsXYPosition = true;
                        mXYPosition = GetDefaultXYPosition();
                        mTilePosition = GetDefaultTilePosition();
                    }
                }
                else
                {
                    // The override's position is used directly, so edits to it change the
                    // watermark; the other kind comes from the definition or the static defaults.
                    XYPosition specifiedIsXYPosition = mInstance.PositionOverride.Position as XYPosition;
                    TilePosition specifiedIsTilePosition = mInstance.PositionOverride.Position as TilePosition;

                    if (specifiedIsXYPosition != null)
                    {
                        this.mIsXYPosition = true;
                        mXYPosition = specifiedIsXYPosition;
                        mTilePosition = (defaultTilePosition == null) ? GetDefaultTilePosition() : (TilePosition)defaultTilePosition.Clone();
                    }
                    else if (specifiedIsTilePosition != null)
                    {
                        this.mIsXYPosition = false;
                        mXYPosition = (defaultXYPosition == null) ? GetDefaultXYPosition() : (XYPosition)defaultXYPosition.Clone();
                        mTilePosition = specifiedIsTilePosition;

                    }
                }
            }
            
            /// <summary>
            /// Creates a proxy over a cloned watermark with a new name. The constructor rebuilds
            /// its state from the clone's overrides, and local values that are not attached as
            /// overrides are then copied over so edits not yet saved carry across.
            /// </summary>
            public ProxyWatermarkInstance Clone(string name)
            {
                Watermark watermark = (Watermark)mInstance.Clone();
                watermark.Name = name;

                ProxyWatermarkInstance instance = new ProxyWatermarkInstance(mInfo, watermark);
                // Reference comparison: they differ only when mAppearance is the local, unattached
                // object.
                if (mInstance.AppearanceOverride != mAppearance)
                {
                    instance.mAppearance = (WatermarkAppearance)mAppearance.Clone();
                }

                instance.mIsXYPosition = mIsXYPosition;

                // Copies each position unless it is the object held in the override, which the
                // cloned watermark already provides.
                if (mInstance.PositionOverride == null || mInstance.PositionOverride.Position != mXYPosition)
                {
                    instance.mXYPosition = (XYPosition)mXYPosition.Clone();
                }
                if (mInstance.PositionOverride == null || mInstance.PositionOverride.Position != mTilePosition)
                {
                    instance.mTilePosition = (TilePosition)mTilePosition.Clone();
                }

                return instance;
            }
            /// <summary>
            /// Copies only transparency and rotation from the definition into the local appearance.
            /// </summary>
            private void InitalizeAppearance(WatermarkAppearance appearance)
            {
                mAppearance.Transparency = appearance.Transparency;
                mAppearance.Rotation = appearance.Rotation;
            }
            /// <summary>
            /// An XY position with new, default-constructed horizontal and vertical parts.
            /// </summary>
            private static XYPosition GetDefaultXYPosition()
            {
                return new XYPosition()
                {
                    XPosition = new HorizontalPosition(),
                    YPosition = new VerticalPosition()
                };
            }
            /// <summary>
            /// A tile position anchored at the top-left with zero pixel offsets; its tile size is
            /// left at the type's default.
            /// </summary>
            private static TilePosition GetDefaultTilePosition()
            {
                return new TilePosition()
                {
                    HorizontalPosition = new HorizontalPosition()
                    {
                        Offset =0.0,
                        Alignment = WatermarkHorizontalAlignment.Left,
                        Unit = Unit.Pixels
                    },
                    VerticalPosition = new VerticalPosition()
                    {
                        Offset =0.0,
                        Alignment = WatermarkVerticalAlignment.Top,
                        Unit = Unit.Pixels
                    }
                };
            }

            #region IWatermarkInstanceEditable Members
            public Watermark Watermark
            {
                get { return mInstance; }
            }
            public Usage Usage
            {
                get { return mInstance.Usage; }
            }
            /// <summary>
            /// Clears each override that WatermarkUtil finds equal to the definition's appearance
            /// or position, so only real differences remain on the watermark.
            /// </summary>
            public void RemoveDuplicateOverride()
            {
                if (mInstance.AppearanceOverride != null)
                {
                    if (WatermarkUtil.EqualsAppearance(mInstance.AppearanceOverride, mWdef.GetInternalWatermark().Appearance))
                    {
                        mInstance.AppearanceOverride = null;
                    }
                }

                if (mInstance.PositionOverride != null)
                {
                    if (WatermarkUtil.EqualsPosition(mInstance.PositionOverride.Position, mWdef.GetInternalWatermark().Position.Position))
                    {
                        mInstance.PositionOverride = null;
                    }
                }
            }
            #endregion IWatermarkInstanceEditable Members

            #region IWatermarkInstanceEditable Members

            /// <summary>
            /// Renaming fires "Name", which the owning collection uses to update its cached name
            /// list.
            /// </summary>
            public string Name
            {
                get { return mInstance.Name; }
                set 
                { 
                    mInstance.Name = value;
                    FirePropertyChanged("Name");
                }
            }

            public string ResourceID
            {
                get { return mInstance.ResourceId; }
            }

            #endregion

            #region INotifyPropertyChanged Members

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raises PropertyChanged only when there are subscribers.
            /// </summary>
            private void FirePropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion

            #region IWatermarkInstance
            /// <summary>
            /// Content and text formatting come from the definition and are read-only here.
            /// </summary>
            public bool IsTextContent
            {
                get { return mWdef.IsTextContent; } 
            }
            
            public Image Image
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
            public Font TextFont
            {
                get { return mWdef.TextFont; }
            }
            public Color TextColor
            {
                get { return mWdef.TextColor; }
            }

            #region IWatermarkAppearance

            /// <summary>
            /// Reads and writes both pass through WatermarkUtil.NormalizeTransparency.
            /// </summary>
            public int Transparency
            {
                get 
                {
                    return WatermarkUtil.NormalizeTransparency((int)mAppearance.Transparency);
                }
                set 
                {
                    // First edit attaches the local appearance as the override, so this and later
                    // changes go to the watermark.
                    if (mInstance.AppearanceOverride == null)
                    {
                        mInstance.AppearanceOverride = mAppearance;
                    }

                    int normalized = WatermarkUtil.NormalizeTransparency(value);
                    // The override is attached even when the normalized value is unchanged and no
                    // event fires.
                    if (Transparency == normalized)
                        return;

                    mInstance.AppearanceOverride.Transparency = normalized;
                    FirePropertyChanged("Transparency");
                }
            }

            /// <summary>
            /// Works like Transparency, using WatermarkUtil.NormalizeRotation.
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
                    
                    int normalized = WatermarkUtil.NormalizeRotation(value);
                    if (normalized == Rotation)
                        return;

                    mInstance.AppearanceOverride.Rotation = normalized;
                    FirePropertyChanged("Rotation");
                }
            }

            #endregion IWatermarkAppearance

            #region IWatermarkPosition
            
            /// <summary>
            /// Setting this always leaves a position override on the watermark that holds the
            /// active position.
            /// </summary>
            public bool IsXYPosition
            {
                get { return mIsXYPosition; }
                set 
                {
                    //is same
                    if (mIsXYPosition == value)
                    {
                        // Same mode: no event fires, but an override is created if missing,
                        // holding the currently active position.
                        if (mInstance.PositionOverride == null)
                            mInstance.PositionOverride = new PositionOverride()
                            {
                                Position = mIsXYPosition ? (Position)mXYPosition : (Position)mTilePosition
                            };
                        
                        return;
                    }

                    //is not same
                    mIsXYPosition = value;
                    
                    // Mode changed: the override is pointed at the other stored position object
                    // and the change is reported.
                    if (mInstance.PositionOverride == null)
                        mInstance.PositionOverride = new PositionOverride();
                    mInstance.PositionOverride.Position = mIsXYPosition ? (Position)mXYPosition : (Position)mTilePosition;

                    FirePropertyChanged("IsXYPosition");
                }
            }
            /// <summary>
            /// Edits the XY position even while tile mode is active, so the value is kept for a
            /// later switch.
            /// </summary>
            public double XOffset
            {
                get { return mXYPosition.XPosition.Offset; }
                set 
                {
                    // Each position setter attaches an override holding the active position before
                    // the equality check, so a no-op set still creates it.
                    if (mInstance.PositionOverride == null)
                        mInstance.PositionOverride = new PositionOverride()
                        {
                            Position = mIsXYPosition ? (Position)mXYPosition : (Position)mTilePosition
                        };

                    if (XOffset == value)
                        return;
                    
                    mXYPosition.XPosition.Offset = value;
                    FirePropertyChanged("XOffset");
                }
            }

            /// <summary>
            /// A single unit is used for both axes.
            /// </summary>
            public Unit Unit
            {
                get
                {
                    // Reading also forces the vertical unit to match the horizontal one.
                    mXYPosition.YPosition.Unit = mXYPosition.XPosition.Unit;

                    return mXYPosition.XPosition.Unit;
                }
                set
                {
                    if (mInstance.PositionOverride == null)
                        mInstance.PositionOverride = new PositionOverride()
                        {
                            Position = mIsXYPosition ? (Position)mXYPosition : (Position)mTilePosition
                        };

                    if (mXYPosition.YPosition.Unit == value && mXYPosition.XPosition.Unit == value)
                        return;

                    mXYPosition.YPosition.Unit = mXYPosition.XPosition.Unit = value;
                    FirePropertyChanged("Unit");
                }
            }

            /// <summary>
            /// Horizontal alignment of the XY position; the setter attaches the override first,
            /// like XOffset.
            /// </summary>
            public WatermarkHorizontalAlignment HorizontalAlignment
            {
                get { return mXYPosition.XPosition.Alignment; }
                set
                {
                    if (mInstance.PositionOverride == null)
                        mInstance.PositionOverride = new PositionOverride()
                        {
                            Position = mIsXYPosition ? (Position)mXYPosition : (Position)mTilePosition
                        };
                    
                    if (HorizontalAlignment == value)
                        return;

                    mXYPosition.XPosition.Alignment = value;
                    FirePropertyChanged("HorizontalAlignment");
                }
            }
            /// <summary>
            /// Vertical offset of the XY position, handled like XOffset.
            /// </summary>
            public double YOffset
            {
                get { return mXYPosition.YPosition.Offset; }
                set
                {
                    if (mInstance.PositionOverride == null)
                        mInstance.PositionOverride = new PositionOverride()
                        {
                            Position = mIsXYPosition ? (Position)mXYPosition : (Position)mTilePosition
                        };

                    if (YOffset == value)
                        return;

                    mXYPosition.YPosition.Offset = value;
                    FirePropertyChanged("YOffset");
                }
            }
            /// <summary>
            /// Vertical alignment of the XY position, handled like HorizontalAlignment.
            /// </summary>
            public WatermarkVerticalAlignment VerticalAlignment
            {
                get { return mXYPosition.YPosition.Alignment; }
                set 
                {
                    if (mInstance.PositionOverride == null)
                        mInstance.PositionOverride = new PositionOverride()
                        {
                            Position = mIsXYPosition ? (Position)mXYPosition : (Position)mTilePosition
                        };

                    if (VerticalAlignment == value)
                        return;

                    mXYPosition.YPosition.Alignment = value;
                    FirePropertyChanged("VerticalAlignment");
                }
            }

            /// <summary>
            /// Tiles are square, and the width is taken as the size.
            /// </summary>
            public int TileSize
            {
                get 
                {
                    // Reading sets the height equal to the width and truncates the width to an
                    // int.
                    mTilePosition.TileHeight = mTilePosition.TileWidth;

                    return (int)mTilePosition.TileWidth;
                }
                set 
                {
                    if (mInstance.PositionOverride == null)
                        mInstance.PositionOverride = new PositionOverride()
                        {
                            Position = mIsXYPosition ? (Position)mXYPosition : (Position)mTilePosition
                        };

                    // Example: setting 0 or -5 stores 150 as width and height; setting 200 stores
                    // 200 for both.
                    int normalized = TileSizeNormalize(value);
                    if (mTilePosition.TileWidth == normalized && mTilePosition.TileHeight == normalized)
                        return;
                    
                    mTilePosition.TileWidth = mTilePosition.TileHeight = normalized;
                    FirePropertyChanged("TileSize");
                }
            }
            
            /// <summary>
            /// Any positive value is kept; zero or negative values become 150.
            /// </summary>
            private int TileSizeNormalize(int value)
            {
                if (value > 0)
                    return value;

                //Default value
                return 150;
            }
            #endregion IWatermarkPosition
            #endregion IWatermarkInstance
        }
    }
}

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The LcOpLightItem provides the common behavior for all lights.
  /// 
  /// The basic parameters for a light are Position, Target, Intensity, Color, 
  /// and Faloff Type.
  /// </summary>
  public partial class LcOpLightItem : SavedItem
  {
    /// <summary>
    /// This is the constructor used by InternalFactory().
    /// Do not use outside of this class.
    /// </summary>
#if CODE_ANALYSIS
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
#endif
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    protected LcOpLightItem ( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init ) : base( ref init )
    {

    }
    /// <summary>
    /// This is used by the managed wrapper factory framework, you should not invoke 
    /// this function yourself, create a managed wrapper via the managed wrapper 
    /// constructor instead.
    /// </summary>
    /// <param name="reserved">Internal use only</param>
#if CODE_ANALYSIS
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
#endif
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    public static NativeHandle InternalFactory ( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved )
    {
      LcOpLightItem handle = new LcOpLightItem( ref reserved );
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership( handle );
      return handle;
    }

    /// <summary>
    /// This Item is never read-only, always writable.
    /// </summary>
    public override bool IsReadOnly
    {

      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        
        return false;
        
      }
    }

    internal unsafe global::LcOpLightItem* GetNativePtr ()
    {
      global::LcOpLightItem* __retval=(global::LcOpLightItem*)GetHandle().ToPointer();
      System.GC.KeepAlive(this);
      return __retval;
      
    }

    /// <summary>
    /// Set light intensity
    /// </summary>
    /// <param name="intensity">Double intensity, check ranges by unit light type</param>
    public unsafe void SetIntensity (System.Double intensity )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetIntensity( thisPtr, intensity );
      System.GC.KeepAlive(this);
      System.GC.KeepAlive(intensity);

    }

    /// <summary>
    /// @brief Returns light's intensity value
    /// </summary>
    /// <returns>light's intensity value</returns>
    public unsafe System.Double GetIntensity ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      System.Double __retval= UnsafeNativeMethods.LcOpLightItem_GetIntensity( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// Set the filter color, multiplied by light color.
    /// </summary>
    /// <param name="color">color</param>
    public unsafe void SetFilterColor (Autodesk.Pelvotor.Api.Color color )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      if (null==(object)color)
        throw new System.ArgumentNullException("color", "Argument 'color' is null");
      if (null!=(object)color && color.IsDisposed)
        throw new System.ArgumentException("Argument 'color' has been Disposed", "color");
      global::LcLColor3f* _color=(global::LcLColor3f*)color.GetHandle().ToPointer();

      UnsafeNativeMethods.LcOpLightItem_SetFilterColor( thisPtr, _color );
      System.GC.KeepAlive(color);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// Set if the light has a Target reference.
    /// </summary>
    /// <param name="targeted">targeted</param>
    public unsafe void SetTargeted ( [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean targeted )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetTargeted( thisPtr, targeted );
      System.GC.KeepAlive(targeted);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Gets if lights has a Target reference
    /// </summary>
    /// <returns>if light  has target</returns>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean Gettargeted ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      System.Boolean __retval= UnsafeNativeMethods.LcOpLightItem_Gettargeted( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// Set glyph plotting for the light
    /// </summary>
    /// <param name="enabled">if set to <c>true</c> [enabled].</param>
    public unsafe void SetPlotGlyph ( [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean enabled )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetPlotGlyph( thisPtr, enabled );
      System.GC.KeepAlive(enabled);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Gets light's glyph plotting
    /// </summary>
    /// <returns>if glyph is plotted</returns>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean GetPlotGlyph ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      System.Boolean __retval= UnsafeNativeMethods.LcOpLightItem_GetPlotGlyph( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// Set Glyph Display for the light
    /// </summary>
    /// <param name="enabled">if set to <c>true</c> [enabled].</param>
    public unsafe void SetGlyphDisplay ( [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean enabled )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetGlyphDisplay( thisPtr, enabled );
      System.GC.KeepAlive(enabled);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Gets light's glyph display
    /// </summary>
    /// <returns>if glyph is displayed</returns>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean GetGlyphDisplay ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      System.Boolean __retval= UnsafeNativeMethods.LcOpLightItem_GetGlyphDisplay( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// Set the hotspot angle of the light.
    /// </summary>
    /// <param name="angle">angle</param>
    public unsafe void SetHotspotAngle (System.Double angle )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetHotspotAngle( thisPtr, angle );
      System.GC.KeepAlive(angle);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Gets light's hot spot angle
    /// </summary>
    /// <returns>light's hot spot angle</returns>
    public unsafe System.Double GetHotspotAngle ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      System.Double __retval= UnsafeNativeMethods.LcOpLightItem_GetHotspotAngle( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// Set the falloff angle of the light.
    /// </summary>
    /// <param name="angle">angle</param>
    public unsafe void SetFalloffAngle (System.Double angle )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetFalloffAngle( thisPtr, angle );
      System.GC.KeepAlive(angle);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Gets light's falloff angle
    /// </summary>
    /// <returns>light's falloff angle</returns>
    public unsafe System.Double GetFalloffAngle ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      System.Double __retval= UnsafeNativeMethods.LcOpLightItem_GetFalloffAngle( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// @brief Set the way the intensity of the light decays with distance
    /// </summary>
    /// <param name="decay_type">one of the values in enum LcOpLightItemLightDecayType</param>
    public unsafe void SetDecayType (LcOpLightItemLightDecayType decay_type )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetDecayType( thisPtr, decay_type );
      System.GC.KeepAlive(decay_type);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Gets the way the intensity of the light decays with distance
    /// </summary>
    /// <returns>one of the values in enum LcOpLightItemLightDecayType</returns>
    public unsafe LcOpLightItemLightDecayType GetDecayType ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      LcOpLightItemLightDecayType __retval= (LcOpLightItemLightDecayType)UnsafeNativeMethods.LcOpLightItem_GetDecayType( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// @brief Sets the intensity multiplier of the light.
    ///        </summary>
    /// <param name="multiplier">intenstiy multiplier for light</param>
    public unsafe void SetMultiplier (System.Double multiplier )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetMultiplier( thisPtr, multiplier );
      System.GC.KeepAlive(multiplier);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Gets the light multiplier value
    /// </summary>
    /// <returns>multiplier value</returns>
    public unsafe System.Double GetMultiplier ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      System.Double __retval= UnsafeNativeMethods.LcOpLightItem_GetMultiplier( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// @brief Sets the units for light color
    /// </summary>
    /// <param name="light_unit">color unit for light</param>
    public unsafe void SetColorUnits (LcOpLightItemLightColorUnits light_unit )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetColorUnits( thisPtr, light_unit );
      System.GC.KeepAlive(light_unit);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Gets the units for light color
    /// </summary>
    /// <returns>color unit for light</returns>
    public unsafe LcOpLightItemLightColorUnits GetColorUnits ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      LcOpLightItemLightColorUnits __retval= (LcOpLightItemLightColorUnits)UnsafeNativeMethods.LcOpLightItem_GetColorUnits( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// @brief Sets the intensity units of the light
    /// </summary>
    /// <param name="inten_units">intensity unit for light</param>
    public unsafe void SetIntensityUnits (LcOpLightItemLightIntensityUnits inten_units )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetIntensityUnits( thisPtr, inten_units );
      System.GC.KeepAlive(inten_units);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Gets the intensity units of the light
    /// </summary>
    /// <returns>intensity unit for light</returns>
    public unsafe LcOpLightItemLightIntensityUnits GetIntensityUnits ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      LcOpLightItemLightIntensityUnits __retval= (LcOpLightItemLightIntensityUnits)UnsafeNativeMethods.LcOpLightItem_GetIntensityUnits( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// Sets the web offsets of the light
    /// </summary>
    /// <param name="offset">x,y,z offset</param>
    public unsafe void SetWebOffsets (Point3D offset )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      if (null==(object)offset)
        throw new System.ArgumentNullException("offset", "Argument 'offset' is null");
      if (null!=(object)offset && offset.IsDisposed)
        throw new System.ArgumentException("Argument 'offset' has been Disposed", "offset");
      global::LcLPos3f* _offset=(global::LcLPos3f*)offset.GetHandle().ToPointer();

      UnsafeNativeMethods.LcOpLightItem_SetWebOffsets( thisPtr, _offset );
      System.GC.KeepAlive(offset);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// Set lux distance of the light.
    /// </summary>
    /// <param name="distant">distant in lux</param>
    public unsafe void SetLuxDistance (System.Double distant )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetLuxDistance( thisPtr, distant );
      System.GC.KeepAlive(distant);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Returns light's Distant value in lux
    /// </summary>
    /// <returns>Distant value</returns>
    public unsafe System.Double GetLuxDistance ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      System.Double __retval= UnsafeNativeMethods.LcOpLightItem_GetLuxDistance( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// Set electrical Efficiency of the light.
    ///  </summary>
    /// <param name="efficiency">efficiency</param>
    public unsafe void SetElectricalEfficiency (System.Double efficiency )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetElectricalEfficiency( thisPtr, efficiency );
      System.GC.KeepAlive(efficiency);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Returns light's electrical efficiency
    /// </summary>
    /// <returns>light's electrical efficiency</returns>
    public unsafe System.Double GetElectricalEfficiency ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      System.Double __retval= UnsafeNativeMethods.LcOpLightItem_GetElectricalEfficiency( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// Sets the temperature preset of the light.
    /// </summary>
    /// <param name="preset">preset</param>
    public unsafe void SetTempPresets (LcOpLightItemLightTempPresets preset )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetTempPresets( thisPtr, preset );
      System.GC.KeepAlive(preset);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Returns the temperature preset selected for the light
    /// </summary>
    /// <returns>temperature preset</returns>
    public unsafe LcOpLightItemLightTempPresets GetTempPresets ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      LcOpLightItemLightTempPresets __retval= (LcOpLightItemLightTempPresets)UnsafeNativeMethods.LcOpLightItem_GetTempPresets( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// Sets light temperature.
    /// </summary>
    /// <param name="temperature">temperature</param>
    public unsafe void SetLightTemperature (System.Double temperature )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetLightTemperature( thisPtr, temperature );
      System.GC.KeepAlive(temperature);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Gets the temperature value of the light
    /// </summary>
    /// <returns>the temperature value</returns>
    public unsafe System.Double GetLightTemperature ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      System.Double __retval= UnsafeNativeMethods.LcOpLightItem_GetLightTemperature( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// Sets the value of the RGB parameter of the light.
    /// </summary>
    /// <param name="color">color</param>
    public unsafe void SetLightRGBColor (Autodesk.Pelvotor.Api.Color color )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      if (null==(object)color)
        throw new System.ArgumentNullException("color", "Argument 'color' is null");
      if (null!=(object)color && color.IsDisposed)
        throw new System.ArgumentException("Argument 'color' has been Disposed", "color");
      global::LcLColor3f* _color=(global::LcLColor3f*)color.GetHandle().ToPointer();

      UnsafeNativeMethods.LcOpLightItem_SetLightRGBColor( thisPtr, _color );
      System.GC.KeepAlive(color);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// Sets distribution of the light.
    /// </summary>
    /// <param name="distribution">distribution</param>
    public unsafe void SetDistribution (LcOpLightItemLightDistribution distribution )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetDistribution( thisPtr, distribution );
      System.GC.KeepAlive(distribution);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// Returns distribution of the light.
    /// </summary>
    /// <returns>distribution</returns>
    public unsafe LcOpLightItemLightDistribution GetDistribution ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      LcOpLightItemLightDistribution __retval= (LcOpLightItemLightDistribution)UnsafeNativeMethods.LcOpLightItem_GetDistribution( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// Sets light on or off.
    /// True means light on.
    /// </summary>
    /// <param name="on">on</param>
    public unsafe void SetLightOn ( [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean on )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      UnsafeNativeMethods.LcOpLightItem_SetLightOn( thisPtr, on );
      System.GC.KeepAlive(on);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Gets light on or off
    /// </summary>
    /// <returns>true if the light is on</returns>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean GetLightOn ()
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      System.Boolean __retval= UnsafeNativeMethods.LcOpLightItem_GetLightOn( thisPtr );
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// @brief returns a string for a temperature preset
    /// </summary>
    /// <param name="preset">temperature type</param>
    /// <returns>preset value in string</returns>
    public unsafe System.String GetPresetString (LcOpLightItemLightTempPresets preset )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      System.Char* __result=UnsafeNativeMethods.LcOpLightItem_GetPresetString( thisPtr, preset );
      System.GC.KeepAlive(preset);
      System.String __retval=new System.String(__result);
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// @brief Returns light intensity converted to the specified unit
    /// </summary>
    /// <param name="units">intensity unit enum value</param>
    /// <returns>Light intensity converted to the specified unit</returns>
    public unsafe System.Double GetIntensityByUnits (LcOpLightItemLightIntensityUnits units )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      System.Double __retval= UnsafeNativeMethods.LcOpLightItem_GetIntensityByUnits( thisPtr, units );
      System.GC.KeepAlive(units);
      System.GC.KeepAlive(this);
      
      return __retval;
      
    }

    /// <summary>
    /// Set the position of the light.
    /// </summary>
    /// <param name="pos">position</param>
    public unsafe void SetPosition (Point3D pos )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      if (null==(object)pos)
        throw new System.ArgumentNullException("pos", "Argument 'pos' is null");
      if (null!=(object)pos && pos.IsDisposed)
        throw new System.ArgumentException("Argument 'pos' has been Disposed", "pos");
      global::LcLPos3f* _pos=(global::LcLPos3f*)pos.GetHandle().ToPointer();

      UnsafeNativeMethods.LcOpLightItem_SetPosition( thisPtr, _pos );
      System.GC.KeepAlive(pos);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// Set the target of the light.
    /// </summary>
    /// <param name="target">target</param>
    public unsafe void SetTarget (Point3D target )
    {
      RuntimeChecks();
      global::LcOpLightItem* thisPtr=(global::LcOpLightItem*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      if (null==(object)target)
        throw new System.ArgumentNullException("target", "Argument 'target' is null");
      if (null!=(object)target && target.IsDisposed)
        throw new System.ArgumentException("Argument 'target' has been Disposed", "target");
      global::LcLPos3f* _target=(global::LcLPos3f*)target.GetHandle().ToPointer();

      UnsafeNativeMethods.LcOpLightItem_SetTarget( thisPtr, _target );
      System.GC.KeepAlive(target);
      System.GC.KeepAlive(this);

    }

    /// <summary>
    /// @brief Returns the Saved Item Parts Flag corresponding to the Light Parts Type
    /// </summary>
    public static Autodesk.Pelvotor.Api.Interop.SavedItemParts GetSavedItemPart(LcOpLightItemLightParts light_part)
    {
      int __retval = (int) light_part;
      System.GC.KeepAlive(light_part);
      return (Autodesk.Pelvotor.Api.Interop.SavedItemParts) __retval;
    }
  }
}

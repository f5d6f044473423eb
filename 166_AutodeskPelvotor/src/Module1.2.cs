/*
 * Unsafe helpers of the partial Module1 class that work on native structures through raw pointers.
 * They reinterpret one vector or position type as another, read or write the field at offset zero,
 * forward to other helpers, and test tool values against fixed numeric ranges. The pointer-vector
 * helpers find a slot as the base pointer stored at the start of the vector plus 8 bytes per
 * index. The URL-definition and property removal and replacement helpers pass the old item to szc
 * or szr with 1 before the slot changes. Name handles raise a 32-bit counter at offset zero of
 * each LcUName when they store it, and hand the old name to szp when they drop it.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
  /// <summary>
  /// Reinterprets the same address as a position; nothing is copied or converted, so the result
  /// aliases the input.
  /// </summary>
  internal static unsafe LcLPos3f* nla(LcLVec3f* self)
  {
    return (LcLPos3f*)self;
  }

  internal static unsafe void nlb(LcLUnitVec3f* self)
  {
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool nle(LcLVec3f* vector0, LcLVec3f* vector1, double tolerance)
  {
    return zns(vector0, vector1, tolerance);
  }

  internal static unsafe double nli(LcLVec3f* self)
  {
    // Reads the double at offset zero of the vector, which is its first component.
    return *(double*)self;
  }

  internal static unsafe LcLVec3f* nlj(LcLVec3f* self)
  {
    return self;
  }

  internal static unsafe LcLBaseVec3f* nll(LcLBaseVec3f* self)
  {
    return self;
  }

  internal static unsafe void nlo(LcLBaseVec3f* self)
  {
  }

  internal static unsafe void nlp(LcLVec3f* self)
  {
  }

  internal static unsafe uint nlr(LcLPos2f* self)
  {
    // Views the position's storage through the 2D base-vector layout and returns whatever ssj
    // computes for it.
    return ssj((LcLBaseVec2f*)self);
  }

  internal static unsafe double nlx(LcLPos2f* self)
  {
    // Views the position as a vector so that nnp can run on the same memory.
    return nnp((LcLVec2f*)self);
  }

  internal static unsafe LcLVec2f* nly(LcLPos2f* self)
  {
    return (LcLVec2f*)self;
  }

  internal static unsafe double nlz(LcLPos2f* self)
  {
    return ssp((LcLVec2f*)self);
  }

  internal static unsafe double nma(LcLPos2f* self)
  {
    return ssp((LcLVec2f*)self);
  }

  /// <summary>
  /// Clears the first 32-bit field before ssd sees the object, so ssd starts from a zeroed field.
  /// It returns self so the call can be chained.
  /// </summary>
  internal static unsafe LcUData* nmb(LcUData* self, LcUData* data)
  {
    *(int*)self = 0;
    ssd(self, data);
    return self;
  }

  internal static unsafe void nmc(void* p)
  {
    // The byte count passed to ssl is fixed at 16, whatever p points to.
    ssl(p, 16ul);
  }

  internal static unsafe void* nmd(ulong size)
  {
    // Forwards the requested size to sse with the flag false. The other size-only helpers in this
    // class do the same.
    return sse(size, false);
  }

  internal static unsafe void* nme(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void nmg(LcUData* self)
  {
    ssg(self);
  }

  /// <summary>
  /// Overload with no source object: it only zeroes the first 32-bit field and returns self.
  /// </summary>
  internal static unsafe LcUData* nmb(LcUData* self)
  {
    *(int*)self = 0;
    return self;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool nml(LcLPos2f* self)
  {
    return nmk(self);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool nmm(LcLPos2f* point0, LcLPos2f* point1, double tolerance)
  {
    // Tolerance comparison of two positions is delegated entirely to znx.
    return znx(point0, point1, tolerance);
  }

  internal static unsafe double nmo(LcLPos2f* self)
  {
    return *(double*)self;
  }

  internal static unsafe LcLVec2f* znv(LcLPos2f* self)
  {
    return (LcLVec2f*)self;
  }

  internal static unsafe void nmq(LcLPos2f* self)
  {
    // Runs nob on the position's memory viewed as a 2D vector.
    nob((LcLVec2f*)self);
  }

  internal static unsafe LcLPos2f* nmp(LcLPos2f* self)
  {
    return self;
  }

  internal static unsafe void nms(LcLPos2f* self)
  {
  }

  internal static unsafe uint nmv(LcLVec2f* self)
  {
    return ssj((LcLBaseVec2f*)self);
  }

  /// <summary>
  /// The count is in characters, and each C# char is 2 bytes. Freeing 10 characters passes 20 bytes
  /// to ssl.
  /// </summary>
  internal static unsafe void nmx(char* p, ulong num_elements)
  {
    ssl((void*)p, num_elements * 2ul);
  }

  internal static unsafe double nnq(LcLVec2f* self)
  {
    return ssp(self);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool nns(LcLVec2f* self)
  {
    return nnr(self);
  }

  internal static unsafe LcLPos2f* nnt(LcLVec2f* self)
  {
    // Same-address cast from vector to position, the inverse of nly and znv.
    return (LcLPos2f*)self;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool nnu(LcLVec2f* vector0, LcLVec2f* vector1, double tolerance)
  {
    return znz(vector0, vector1, tolerance);
  }

  internal static unsafe double nnx(LcLVec2f* self)
  {
    return *(double*)self;
  }

  internal static unsafe LcLVec2f* nny(LcLVec2f* self)
  {
    return self;
  }

  internal static unsafe LcLBaseVec2f* noc(LcLBaseVec2f* self)
  {
    return self;
  }

  internal static unsafe void nof(LcLBaseVec2f* self)
  {
  }

  internal static unsafe void nog(LcLVec2f* self)
  {
  }

  /// <summary>
  /// Forwards the jump_cut flag unchanged to stn.
  /// </summary>
  internal static unsafe void nop(LcNvNavBase* self, [MarshalAs(UnmanagedType.U1)] bool jump_cut)
  {
    stn(self, jump_cut);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool npl(LcNvViewPoint* self, LcNvViewPoint.Parts p)
  {
    byte flag;
    if ((*(int*)self & (int)p) == 0)
      flag = 0;
    else
      flag = 1;

    byte result = flag;
    return result != 0;
  }

  internal static unsafe uint npm(LcNvViewPoint* self)
  {
    // Returns the whole flag word at offset zero as an unsigned value, with no mask applied.
    return (uint)(*(int*)self);
  }

  /// <summary>
  /// Stores r as the double at offset zero of the viewer; nqv reads the same slot back.
  /// </summary>
  internal static unsafe void nqu(LcNvViewer* self, double r)
  {
    *(double*)self = r;
  }

  internal static unsafe double nqv(LcNvViewer* self)
  {
    return *(double*)self;
  }

  internal static unsafe LcUString* nqy(LcUString* self, sbyte* s)
  {
    // Hands the narrow string s to qxq for this object and returns self for chaining.
    qxq(self, s);
    return self;
  }

  internal static unsafe void nrb(LcUString* self)
  {
    // Passes the 64-bit value at the start of the string object to suv, not the object's own
    // address.
    suv(*(long*)self);
  }

  internal static unsafe void nrd(LcNvCamera* self, LcNvCamera* camera)
  {
    nrc(self, camera);
  }

  /// <summary>
  /// The projection enum is stored as a 32-bit int at offset zero; nrv casts the same int back.
  /// </summary>
  internal static unsafe void nrj(LcNvCamera* self, LcNvCamera.Projection proj)
  {
    *(int*)self = (int)proj;
  }

  internal static unsafe LcNvCamera.Projection nrv(LcNvCamera* self)
  {
    return (LcNvCamera.Projection)(*(int*)self);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool nsb(LcNvTool.Tool tool)
  {
    int result;
    // True for tool 0 or for any value from 400 to 612 inclusive. For example, 500 passes both
    // bounds and gives true, 700 is at least 613 and gives false, and 0 is accepted by the first
    // test before the range is checked.
    if ((int)tool != 0 && ((int)tool < 400 || (int)tool >= 613))
      result = 0;
    else
      result = 1;

    return (byte)result != 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool nsc(LcNvTool.Tool tool)
  {
    int result;
    // Subtracting 600 and comparing as unsigned tests 600 to 612 in one step. For example, 599
    // becomes -1, which as uint is 4294967295 and exceeds 12, giving false; 612 becomes 12, giving
    // true.
    if ((uint)((int)tool - 600) > 12u)
      result = 0;
    else
      result = 1;

    return (byte)result != 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool nsd(LcNvTool.Tool tool)
  {
    int result;
    // Same unsigned-range trick for 500 to 509 inclusive.
    if ((uint)((int)tool - 500) > 9u)
      result = 0;
    else
      result = 1;

    return (byte)result != 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool nse(LcNvTool.Tool tool)
  {
    int result;
    // Accepts 400 to 406 inclusive.
    if ((uint)((int)tool - 400) > 6u)
      result = 0;
    else
      result = 1;

    return (byte)result != 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool nsf(LcNvTool.Tool tool)
  {
    int result;
    // Accepts 300 to 306 inclusive.
    if ((uint)((int)tool - 300) > 6u)
      result = 0;
    else
      result = 1;

    return (byte)result != 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool nsg(LcNvTool.Tool tool)
  {
    int result;
    // Accepts 200 to 210 inclusive.
    if ((uint)((int)tool - 200) > 10u)
      result = 0;
    else
      result = 1;

    return (byte)result != 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool nsh(LcNvTool.Tool tool)
  {
    int result;
    // Accepts 2 to 5 inclusive. Tool 1 gives -1 as uint, which exceeds 3 and yields false.
    if ((uint)((int)tool - 2) > 3u)
      result = 0;
    else
      result = 1;

    return (byte)result != 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool nsi(LcNvTool.Tool tool)
  {
    // Matches exactly one value, 700. Note that nsb rejects this value.
    return (byte)((LcNvTool.Tool)700 == tool ? 1 : 0) != 0;
  }

  internal static unsafe void* nsz(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void* ntb(ulong size)
  {
    return sse(size, false);
  }

  /// <summary>
  /// Reads the base pointer from the first 8 bytes of self and adds 8 bytes per index. For example,
  /// n = 3 gives base + 24. Nothing here checks n against a count, so the caller must keep it in
  /// range.
  /// </summary>
  internal static unsafe LcOaPathLink** nti(ic* self, int n)
  {
    return (LcOaPathLink**)(n * 8L + *(long*)self);
  }

  internal static unsafe void ntl(LcOaViewerStereoCameraInterface* self, LcNvCamera* base_camera, LcOaViewer.StereoProjection stereo_proj, LcNvViewPoint* view_point_props, LcNvCamera* stereo_camera)
  {
  }

  /// <summary>
  /// Returns the pointer stored in the first 8 bytes of self, not self itself.
  /// </summary>
  internal static unsafe LcNvNavigator* nua(std.nr* self)
  {
    return *(LcNvNavigator**)self;
  }

  internal static unsafe void nuc(LcOaClipPlaneSet* self, LcOaClipPlaneSet* other)
  {
    swk(self, other);
  }

  internal static unsafe void* nud(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void nue(void* p)
  {
    // The 1056 passed to ssl is a fixed size, independent of p.
    ssl(p, 1056ul);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool nuf(LcOaClipPlane* self)
  {
    // Delegates the clip-plane test to sya.
    return sya(self);
  }

  internal static unsafe void* nug(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void nuh(void* p)
  {
    ssl(p, 128ul);
  }

  internal static unsafe void* nul(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void nuq(void* p)
  {
    ssl(p, 32ul);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool nvd(char* s)
  {
    int result;
    // True when s is null or its first UTF-16 unit is zero. A null pointer and an empty string are
    // both treated as empty, and s is only dereferenced after the null check.
    if (s != null && *(ushort*)s != 0)
      result = 0;
    else
      result = 1;

    return (byte)result != 0;
  }

  internal static unsafe LcUWideString* nwb(LcUWideString* self, char* s)
  {
    // Hands the wide string s to raq for this object and returns self for chaining.
    raq(self, s);
    return self;
  }

  internal static unsafe void nwe(void* p)
  {
    ssl(p, 144ul);
  }

  internal static unsafe void* nwf(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void nwg(LcOaURLDefList* self)
  {
    // Forwards to nxc, viewing the list through the vector layout used by the nw helpers.
    nxc((oa*)self);
  }

  internal static unsafe int nwi(LcOaURLDefList* self, LcOaURLDef* v)
  {
    return nwh((oa*)self, v);
  }

  internal static unsafe LcOaURLDef** nwj(oa* self, LcOaURLDef** position, LcOaURLDef* x)
  {
    // Requests a 48-byte block for the copy of x. The 48 matches the size nxt passes to ssl, so
    // the cleanup path releases a block of the same size.
    LcOaURLDef* buffer = (LcOaURLDef*)sse(48ul, false);
    bool constructed = false;
    LcOaURLDef* item = null;
    try
    {
      // The copy is built only when sse returned a non-null block. Otherwise item stays null, and
      // null is what gets inserted.
      if (buffer != null)
        item = sza(buffer, x);

      // The flag is set only after sza returns. If sza throws, the finally block sees false and
      // gives the raw buffer back through nxt before the exception propagates.
      constructed = true;
    }
    finally
    {
      if (!constructed)
        nxt((void*)buffer);
    }

    // Inserts the new copy at position through szg and returns the slot pointer szg produces. The
    // caller's x is copied, never stored directly.
    return (LcOaURLDef**)szg((LcUVoidPtrVector*)self, (void**)position, (void*)item);
  }

  internal static unsafe void nwk(LcOaURLDefList* self, int i, LcOaURLDef* v)
  {
    // Converts index i into a slot address with the same base-plus-8-bytes rule as nwq, then
    // inserts there.
    nwj((oa*)self, (LcOaURLDef**)(i * 8L + *(long*)self), v);
  }

  internal static unsafe void nwl(oa* self, LcOaURLDef** position)
  {
    // The item in the slot is read before snx runs, because snx is handed the slot for removal. A
    // null slot skips szc.
    LcOaURLDef* item = *position;
    if (item != null)
      szc(item, 1u);

    snx((LcUVoidPtrVector*)self, (void**)position);
  }

  internal static unsafe void nwm(LcOaURLDefList* self, int i)
  {
    LcOaURLDef* item;
    // Index form of nwl. The slot is the base pointer at self plus i × 8, so i = 2 means base +
    // 16.
    LcOaURLDef** position = (LcOaURLDef**)(i * 8L + *(long*)self);
    item = *position;
    if (item != null)
      szc(item, 1u);

    snx((LcUVoidPtrVector*)self, (void**)position);
  }

  internal static unsafe void nwn(LcOaURLDefList* self, LcOaURLDef* v)
  {
    // Appends a copy of v through nwv, which allocates and constructs the copy itself.
    nwv((oa*)self, v);
  }

  internal static unsafe void nwo(oa* self, LcOaURLDef** position, LcOaURLDef* x)
  {
    LcOaURLDef* buffer;
    LcOaURLDef* item = null;
    // Passes the current occupant to szc with 1 before building the replacement. A null slot skips
    // this step. The copy of x is then built in a new 48-byte block and written into the same
    // slot.
    LcOaURLDef* previous = *position;
    if (previous != null)
      szc(previous, 1u);

    buffer = (LcOaURLDef*)sse(48ul, false);
    bool constructed = false;
    try
    {
      if (buffer != null)
        item = sza(buffer, x);

      constructed = true;
    }
    finally
    {
      // On a failed construction the new block is returned through nxt. The slot is still assigned
      // the null item afterwards, because the old occupant was already handed to szc.
      if (!constructed)
        nxt((void*)buffer);
    }

    *position = item;
  }

  internal static unsafe void nwp(LcOaURLDefList* self, int i, LcOaURLDef* v)
  {
    // Index form of nwo. It replaces the element at i rather than inserting, so the count does not
    // change here.
    nwo((oa*)self, (LcOaURLDef**)(i * 8L + *(long*)self), v);
  }

  internal static unsafe LcOaURLDef** nwq(oa* self, int n)
  {
    return (LcOaURLDef**)(n * 8L + *(long*)self);
  }

  internal static unsafe void nwt(oa* self, int n)
  {
    // Forwards n unchanged to szh on the same vector layout.
    szh((LcUVoidPtrVector*)self, n);
  }

  internal static unsafe void nwv(oa* self, LcOaURLDef* x)
  {
    // Same allocate, construct and cleanup sequence as nwj, but the copy is appended with snt
    // instead of inserted at a position.
    LcOaURLDef* buffer = (LcOaURLDef*)sse(48ul, false);
    bool constructed = false;
    LcOaURLDef* item = null;
    try
    {
      if (buffer != null)
        item = sza(buffer, x);

      constructed = true;
    }
    finally
    {
      if (!constructed)
        nxt((void*)buffer);
    }

    snt((LcUVoidPtrVector*)self, (void*)item);
  }

  internal static unsafe LcOaURLDef** nwy(oa* self)
  {
    // Returns the raw base pointer of the slot array, which is the first element slot.
    return *(LcOaURLDef***)self;
  }

  internal static unsafe void* nxb(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe LcOaURLDef** zoe(oa* self)
  {
    return *(LcOaURLDef***)self;
  }

  internal static unsafe void nxf(void* p)
  {
    // Fixed 32-byte release through ssl.
    ssl(p, 32ul);
  }

  internal static unsafe char* nxh(LcOaURLDef* self)
  {
    // Returns the wide-character pointer stored at offset zero of the URL definition.
    return *(char**)self;
  }

  internal static unsafe void* nxi(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void nxj(LcUWideString* self)
  {
    // Passes the first 64-bit field of the wide string to szb.
    szb(*(long*)self);
  }

  internal static unsafe std.oc* nxk(std.ob* self)
  {
    return (std.oc*)self;
  }

  internal static unsafe std.oc* nxl(std.od* self)
  {
    return (std.oc*)self;
  }

  internal static unsafe void nxm(LcLPos3f* _Location)
  {
    // Calls srg with 0 on the position at _Location.
    srg(_Location, 0u);
  }

  internal static unsafe void nxn(std.oc* allocator, LcLPos3f* _Ptr)
  {
    // The allocator argument is not read; only _Ptr reaches srg.
    srg(_Ptr, 0u);
  }

  internal static unsafe LcLPos3f* nxo(LcLPos3f* _Ptr)
  {
    return _Ptr;
  }

  internal static unsafe void nxq(std.oc* self, LcLPos3f* _Ptr, ulong _Count)
  {
    // Each element counts as 24 bytes, so 4 elements pass 96 bytes to mun.
    mun((void*)_Ptr, _Count * 24ul);
  }

  internal static unsafe void nxs(std.od* self)
  {
    nxr(self);
  }

  internal static unsafe void nxt(void* p)
  {
    // Release size of 48 paired with the 48-byte requests in nwj, nwo and nwv.
    ssl(p, 48ul);
  }

  internal static unsafe void nxu(LcOaPropertyVector* self)
  {
    nyq((nm*)self);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool nxv(LcOaProperty* self, LcOaProperty* s)
  {
    // Comparison of two properties is delegated to szf.
    return szf(self, s);
  }

  internal static unsafe int nxx(LcOaPropertyVector* self, LcOaProperty* v)
  {
    return nxw((nm*)self, v);
  }

  internal static unsafe void nxz(LcOaPropertyVector* self, int i, LcOaProperty* v)
  {
    // Index i becomes a slot address as base + i × 8 before nxy is called.
    nxy((nm*)self, (LcOaProperty**)(i * 8L + *(long*)self), v);
  }

  internal static unsafe void nya(nm* self, LcOaProperty** position)
  {
    // Passes the removed property to szr with 1 before snx takes the slot out. This mirrors nwl,
    // which uses szc for URL definitions.
    LcOaProperty* item = *position;
    if (item != null)
      szr(item, 1u);

    snx((LcUVoidPtrVector*)self, (void**)position);
  }

  internal static unsafe void nyb(LcOaPropertyVector* self, int i)
  {
    LcOaProperty* item;
    // Index form of nya: the slot is computed from the base pointer at self plus i × 8.
    LcOaProperty** position = (LcOaProperty**)(i * 8L + *(long*)self);
    item = *position;
    if (item != null)
      szr(item, 1u);

    snx((LcUVoidPtrVector*)self, (void**)position);
  }

  internal static unsafe void nyc(LcOaPropertyVector* self, LcOaProperty* v)
  {
    nyk((nm*)self, v);
  }

  internal static unsafe void nye(LcOaPropertyVector* self, int i, LcOaProperty* v)
  {
    nyd((nm*)self, (LcOaProperty**)(i * 8L + *(long*)self), v);
  }

  internal static unsafe void** zng(LcUVoidPtrVector* self, int n)
  {
    // Generic form of the slot arithmetic used by the typed accessors, with the same unchecked
    // index.
    return (void**)(n * 8L + *(long*)self);
  }

  internal static unsafe LcOaProperty** nyf(nm* self, int n)
  {
    return (LcOaProperty**)(n * 8L + *(long*)self);
  }

  internal static unsafe void nyi(nm* self, int n)
  {
    szh((LcUVoidPtrVector*)self, n);
  }

  internal static unsafe LcOaProperty** nyn(nm* self)
  {
    return *(LcOaProperty***)self;
  }

  internal static unsafe LcOaPropertyVector* nyp(LcOaPropertyVector* self, LcOaPropertyVector* from)
  {
    // Copies from into self through nyo and returns self, as an assignment operator would.
    nyo((nm*)self, (nm*)from);
    return self;
  }

  internal static unsafe LcOaProperty** zog(nm* self)
  {
    return *(LcOaProperty***)self;
  }

  internal static unsafe void nyt(void* p)
  {
    // Fixed 24-byte release.
    ssl(p, 24ul);
  }

  internal static unsafe LcUName* nyv(hw* self)
  {
    return *(LcUName**)self;
  }

  internal static unsafe LcUName* nyw(LcOaProperty* self)
  {
    return *(LcUName**)self;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool nyz(hw* self)
  {
    int result;
    // True when the handle holds a non-null name pointer in its first 8 bytes.
    if (*(long*)self == 0L)
      result = 0;
    else
      result = 1;

    return (byte)result != 0;
  }

  internal static unsafe LcUName* nzb(hw* self)
  {
    return *(LcUName**)self;
  }

  /// <summary>
  /// Increments the 32-bit counter at offset zero of the name without any null check, so self must
  /// not be null.
  /// </summary>
  internal static unsafe void nzd(LcUName* self)
  {
    *(int*)self = *(int*)self + 1;
  }

  /// <summary>
  /// Only the name's counter changes; the handle self is neither read nor written.
  /// </summary>
  internal static unsafe void nze(hw* self, LcUName* ptr)
  {
    if (ptr != null)
      *(int*)ptr = *(int*)ptr + 1;
  }

  /// <summary>
  /// Stores p into the handle first, then raises p's counter if p is non-null. Any previous pointer
  /// is overwritten without going to szp, so this suits an uninitialized handle.
  /// </summary>
  internal static unsafe hw* nzf(hw* self, LcUName* p)
  {
    *(LcUName**)self = p;
    if (p != null)
      *(int*)p = *(int*)p + 1;

    return self;
  }

  /// <summary>
  /// Default form: the handle starts out holding null.
  /// </summary>
  internal static unsafe hw* nzf(hw* self)
  {
    *(long*)self = 0L;
    return self;
  }

  internal static unsafe void* nzh(ulong size)
  {
    return sse(size, false);
  }

  /// <summary>
  /// Hands ptr to szp only when it is non-null; self is not touched.
  /// </summary>
  internal static unsafe void nzi(hw* self, LcUName* ptr)
  {
    if (ptr != null)
      szp(ptr);
  }

  internal static unsafe void nzj(hw* self)
  {
    // Gives the held name to szp if there is one. The stored pointer itself is not cleared here.
    LcUName* name = *(LcUName**)self;
    if (name != null)
      szp(name);
  }

  internal static unsafe void nzl(void* p)
  {
    ssl(p, 24ul);
  }

  internal static unsafe LcOaModelItem* nzv(LcOaModelGeometry* self)
  {
    return (LcOaModelItem*)self;
  }

  internal static unsafe LcOaModelItem* oap(LcOaPathLinkHandle* handle)
  {
    // Same-address cast from the handle to the model item.
    return (LcOaModelItem*)handle;
  }

  internal static unsafe LcOaModelItem* oaq(LcOaModel* self)
  {
    return (LcOaModelItem*)self;
  }

  internal static unsafe LcOaPathLinkImplicitFragPathIt* oar(LcOaPathLink* self, LcOaPathLinkImplicitFragPathIt* iterator)
  {
    // Runs oea on the iterator with the link and returns the iterator for chaining.
    oea(iterator, self);
    return iterator;
  }

  internal static unsafe LcOaPathLinkGuidIt* oaw(LcOaPathLinkGuidIt* self, LcOaPathLinkGuidIt* p)
  {
    tct(self, p);
    return self;
  }

  internal static unsafe LcOaNode* oce(LcOaPathLink* self)
  {
    return *(LcOaNode**)self;
  }

  internal static unsafe char* ocn(LcUWideString* self)
  {
    return *(char**)self;
  }

  internal static unsafe sbyte* ocq(LcUStringBuffer* self)
  {
    return *(sbyte**)self;
  }

  internal static unsafe void ocs(void* p)
  {
    ssl(p, 24ul);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ocu(LcOaPathLinkIt* self, LcOaPathLinkIt* p)
  {
    // Two iterators are equal when the 64-bit values at their start are equal. nothing else is
    // compared.
    return (byte)(*(long*)self == *(long*)p ? 1 : 0) != 0;
  }

  /// <summary>
  /// Resets the iterator by zeroing its first 8 bytes, which makes odc report false.
  /// </summary>
  internal static unsafe void oda(LcOaPathLinkIt* self)
  {
    *(long*)self = 0L;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool odb(LcOaPathLinkIt* self, LcOaPathLinkIt* p)
  {
    return (byte)(*(long*)self == *(long*)p ? 1 : 0) != 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool odc(LcOaPathLinkIt* self)
  {
    int result;
    if (*(long*)self == 0L)
      result = 0;
    else
      result = 1;

    return (byte)result != 0;
  }

  internal static unsafe LcOaPathLink* odd(LcOaPathLinkIt* self)
  {
    // Returns the link pointer the iterator currently holds, which may be null.
    return *(LcOaPathLink**)self;
  }

  internal static unsafe LcOaModelItem* oap(LcOaPathLink* link)
  {
    // Unlike the cast overload above, this one goes through tdj and returns its result as a model
    // item.
    return (LcOaModelItem*)tdj(link);
  }

  internal static unsafe void odu(LcOaPathLinkImplicitFragPathIt* self)
  {
    *(long*)self = 0L;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool odv(LcOaPathLinkImplicitFragPathIt* self, LcOaPathLinkImplicitFragPathIt* p)
  {
    return (byte)(*(long*)self == *(long*)p ? 1 : 0) != 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool odw(LcOaPathLinkImplicitFragPathIt* self)
  {
    int result;
    if (*(long*)self == 0L)
      result = 0;
    else
      result = 1;

    return (byte)result != 0;
  }

  internal static unsafe LcOaModelGeometry* odx(LcOaFragPath* frag_path)
  {
    // Reuses tdj by viewing the fragment path as a path link.
    return (LcOaModelGeometry*)tdj((LcOaPathLink*)frag_path);
  }

  internal static unsafe LcOaFragPath* ody(LcOaPathLinkImplicitFragPathIt* self)
  {
    return *(LcOaFragPath**)self;
  }

  internal static unsafe LcOaPathLinkImplicitFragPathIt* oea(LcOaPathLinkImplicitFragPathIt* self)
  {
    *(long*)self = 0L;
    return self;
  }

  internal static unsafe char* oeg(LcUWideStringBuffer* self)
  {
    return *(char**)self;
  }

  internal static unsafe LcUWideStringBuffer* mzw(LcUWideStringBuffer* self, char* s)
  {
    // Calls snf on the buffer before pxc copies s in. nmz skips the snf step.
    snf(self);
    pxc(self, s);
    return self;
  }

  internal static unsafe void* ogj(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void ogl(je* self, int n)
  {
    szh((LcUVoidPtrVector*)self, n);
  }

  internal static unsafe int ogn(je* self, LcOwDocument* to_find)
  {
    // Returns tdx's int result for the document pointer in the vector.
    return tdx((LcUVoidPtrVector*)self, (void*)to_find);
  }

  internal static unsafe void ogq(je* self, LcOwDocument* x)
  {
    // Appends the document pointer itself through snt; no copy is made, unlike the URL-definition
    // helpers.
    snt((LcUVoidPtrVector*)self, (void*)x);
  }

  internal static unsafe void* ogu(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void ogw(jd* self, int n)
  {
    szh((LcUVoidPtrVector*)self, n);
  }

  internal static unsafe int ogy(jd* self, LcOwViewer* to_find)
  {
    return tdx((LcUVoidPtrVector*)self, (void*)to_find);
  }

  internal static unsafe void ohb(jd* self, LcOwViewer* x)
  {
    snt((LcUVoidPtrVector*)self, (void*)x);
  }

  internal static unsafe LcOwDocument** ohe(je* self, int n)
  {
    // Slot address for document n, computed as base + n × 8.
    return (LcOwDocument**)(n * 8L + *(long*)self);
  }

  internal static unsafe LcOwViewer** ohf(jd* self, int n)
  {
    return (LcOwViewer**)(n * 8L + *(long*)self);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ohp(LcOwDIB* self)
  {
    int result;
    // True when the first 8 bytes of the DIB are non-zero.
    if (*(long*)self == 0L)
      result = 0;
    else
      result = 1;

    return (byte)result != 0;
  }

  internal static unsafe void ohq(LcOmWin32BuiltinDataObjectFormat* self)
  {
  }

  internal static unsafe LcUWideStringBuffer* nmz(LcUWideStringBuffer* self, char* s)
  {
    pxc(self, s);
    return self;
  }

  internal static unsafe LcUStringBuffer* oht(LcUStringBuffer* self, sbyte* s)
  {
    // Hands the narrow string s to rxw for this buffer and returns self for chaining.
    rxw(self, s);
    return self;
  }

  internal static unsafe void ohu(void* p)
  {
    ssl(p, 24ul);
  }

  internal static unsafe void ohw(void* p)
  {
    ssl(p, 24ul);
  }

  /// <summary>
  /// Always returns null, so callers receive no progress object and must handle null.
  /// </summary>
  internal static unsafe LcOpProgress* oia(LcOwApiCB* self, char* message, char* title)
  {
    return null;
  }

  internal static unsafe void oib(LcOwApiCB* self, LcOpProgress* progress)
  {
  }

  internal static unsafe void oic(LcOwApiCB* self, LcOwViewer* viewer)
  {
  }

  internal static unsafe LcUNameVector* ood(LcUNameVector* self, LcUNameVector* other)
  {
    // Copies other into self through owg and returns self.
    owg((std.qn*)self, (std.qn*)other);
    return self;
  }

  internal static unsafe LcUDataVector* ooe(LcUDataVector* self, LcUDataVector* from)
  {
    owf((std.qm*)self, (std.qm*)from);
    return self;
  }

  internal static unsafe void oqb(LcOpOptValidFindSelValidator* self)
  {
    // Passes the validator to ueb through its base-type view.
    ueb((LcUOptionValidator*)self);
  }

  internal static unsafe void ose(LcOpAutoSaveHandler* self)
  {
  }

  internal static unsafe void oug(LcOpSwigFileProtocol* self)
  {
    // Passes the protocol to tnc through its base file-protocol view.
    tnc((LcUFileProtocol*)self);
  }

  internal static unsafe void* ouh(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void* ouj(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void* oum(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void* oup(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void* ous(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void* ouw(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void* ouy(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void* ova(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void* ovc(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe iv* ovd(iv* self)
  {
    *(long*)self = 0L;
    return self;
  }

  internal static unsafe ir* ovf(ir* self)
  {
    *(long*)self = 0L;
    return self;
  }

  internal static unsafe iq* ovg(iq* self)
  {
    *(long*)self = 0L;
    return self;
  }

  internal static unsafe void* ovj(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe im* ovk(im* self, im* x)
  {
    // Move assignment: the node currently held is passed to psi, self takes x's pointer, and x is
    // zeroed. Only self keeps the node and x cannot pass it on again.
    LcOpBoolASTNode* node = *(LcOpBoolASTNode**)self;
    if (node != null)
    {
      psi((LcOpBoolRefCountedBase*)node);
    }

    *(long*)self = *(long*)x;
    *(long*)x = 0L;
    return self;
  }

  internal static unsafe im* ovl(im* self)
  {
    *(long*)self = 0L;
    return self;
  }

  internal static unsafe il* ovm(il* self)
  {
    *(long*)self = 0L;
    return self;
  }

  internal static unsafe void* ovq(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void* ovt(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void* ovw(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe void* owa(ulong size)
  {
    return sse(size, false);
  }

  internal static unsafe LcUOptionSet* owd(ql* self)
  {
    return *(LcUOptionSet**)self;
  }

  internal static unsafe ql* owe(ql* self, ql* x)
  {
    // Same move pattern as ovk: the option set held by self goes to uhd, self takes x's pointer,
    // and x is left null.
    LcUOptionSet* options = *(LcUOptionSet**)self;
    if (options != null)
      uhd(options);

    *(long*)self = *(long*)x;
    *(long*)x = 0L;
    return self;
  }

  internal static unsafe std.qn* owi(std.qn* _Val)
  {
    return _Val;
  }

  internal static unsafe void owj(std.qp* _Left, std.qp* _Right)
  {
  }

  internal static unsafe LcOpDiffDetail** owl(jc* self, int n)
  {
    // Slot address for the element at index n, computed as base + n × 8 with no range check. owm
    // through ows use the same arithmetic.
    return (LcOpDiffDetail**)(n * 8L + *(long*)self);
  }

  internal static unsafe LcOpDiffInfo** owm(jb* self, int n)
  {
    return (LcOpDiffInfo**)(n * 8L + *(long*)self);
  }

  internal static unsafe LcOpPropertyCategoryInfo** own(ja* self, int n)
  {
    return (LcOpPropertyCategoryInfo**)(n * 8L + *(long*)self);
  }

  internal static unsafe LcOpPropertyInfo** owo(iz* self, int n)
  {
    return (LcOpPropertyInfo**)(n * 8L + *(long*)self);
  }

  internal static unsafe LcOpElementItemPath** owq(ik* self, int n)
  {
    return (LcOpElementItemPath**)(n * 8L + *(long*)self);
  }

  internal static unsafe LcOpRedline** owr(ij* self, int n)
  {
    return (LcOpRedline**)(n * 8L + *(long*)self);
  }

  internal static unsafe LcOpMaterialOverride** ows(ii* self, int n)
  {
    return (LcOpMaterialOverride**)(n * 8L + *(long*)self);
  }

  internal static unsafe hw* owt(hw** _It)
  {
    // Dereferences the iterator to give the handle pointer at that position.
    return *_It;
  }

  internal static unsafe LcOpFindSelection** owy(qi* self)
  {
    // Returns the base pointer stored at the start of the selection vector.
    return *(LcOpFindSelection***)self;
  }

  internal static unsafe std.qq* owz(std.qq* self)
  {
    return self;
  }

  internal static unsafe uint oxt(LcOpRenderHandler* self)
  {
    // Returns the constant 1 whatever handler is passed.
    return 1u;
  }

  internal static unsafe void oxu(hw* self, LcUName* p)
  {
    // Raises the new name's counter before the old one reaches szp. When p is the pointer already
    // held, its count therefore goes up before it is handed to szp, not after.
    if (p != null)
      *(int*)p = *(int*)p + 1;

    LcUName* previous = *(LcUName**)self;
    if (previous != null)
      szp(previous);

    *(LcUName**)self = p;
  }

  internal static unsafe hw* oxv(hw* self, hw* x)
  {
    // Assigning a handle to itself returns at once and leaves the counters untouched.
    if (self == x)
      return self;

    // Copy assignment: reads the name held by x, raises its counter, hands self's old name to szp,
    // then stores the shared pointer, so both handles refer to the same name.
    LcUName* incoming = *(LcUName**)x;
    if (incoming != null)
      *(int*)incoming = *(int*)incoming + 1;

    LcUName* previous = *(LcUName**)self;
    if (previous != null)
      szp(previous);

    *(LcUName**)self = incoming;
    return self;
  }

  internal static unsafe void oxw(LcOaPropOverrideCatVec* self)
  {
    // Forwards to oyr, viewing the category vector through its two-letter vector layout.
    oyr((qg*)self);
  }

  internal static unsafe int oxy(LcOaPropOverrideCatVec* self, LcOaPropOverrideCategory* v)
  {
    // Returns oxx's int result for adding the category v.
    return oxx((qg*)self, v);
  }
}

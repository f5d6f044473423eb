internal partial class Module1 {
    /// <summary>
    /// Returns the pointer stored in the first eight bytes of the object at a; the object's own
    /// address is not returned.
    /// </summary>
    internal static unsafe std.la* mtz(std.lb* a) {
        return *(std.la**)a;
    }
    internal static unsafe void mua(std.lb* a) {
        muc(a);
    }
    internal static unsafe std.la* mub(std.la* _Ptr) {
        return _Ptr;
    }
    internal static unsafe std.lc* mue(std.lb* a) {
        return (std.lc*)a;
    }
    /// <summary>
    /// Releases a block that holds _Count elements of 40 bytes each through mun; a, the allocator,
    /// is not used. For example, 3 elements release 120 bytes.
    /// </summary>
    internal static unsafe void muf(std.lc* a, std.la* _Ptr, ulong _Count) {
        mun((void*)_Ptr, _Count * 40ul);
    }
    internal static unsafe std.la* mug(std.la* _Ptr) {
        return _Ptr;
    }
    /// <summary>
    /// The cast treats the object at a as starting with a std.lc at offset zero, so no address
    /// adjustment happens.
    /// </summary>
    internal static unsafe std.lc* mui(std.le* a) {
        return (std.lc*)a;
    }
    internal static unsafe void mul(std._Container_base0* a) {
    }
    /// <summary>
    /// Releases _Count UTF-16 units of 2 bytes each through mun. A count of 5 releases 10 bytes.
    /// </summary>
    internal static unsafe void muo(std.lg* a, char* _Ptr, ulong _Count) {
        mun((void*)_Ptr, _Count * 2ul);
    }
    /// <summary>
    /// Releases one more unit than _Capacity, because the buffer held a terminator beyond its
    /// capacity. This matches the size that mwg requests: capacity 7 releases 16 bytes. Passing a
    /// different capacity than the one used at allocation gives mun a different size.
    /// </summary>
    internal static unsafe void mup(std.lg* _Al, char* _Old_ptr, ulong _Capacity) {
        mun((void*)_Old_ptr, (_Capacity + 1ul) * 2ul);
    }
    internal static unsafe void muq(char** _Obj) {
    }
    internal static unsafe void mur(std.li._Bxty* a) {
    }
    /// <summary>
    /// Copies a single 16-bit unit from _Right to _Left; mut does the same copy.
    /// </summary>
    internal static unsafe void mus(char* _Left, char* _Right) {
        *(ushort*)_Left = *(ushort*)_Right;
    }
    internal static unsafe void mut(char* _Left, char* _Right) {
        *(ushort*)_Left = *(ushort*)_Right;
    }
    internal static unsafe std.lg* muw(std.lg* _Arg) {
        return _Arg;
    }
    internal static unsafe std.lg* mva(std.lg* a, std.lg* _Al) {
        return a;
    }
    internal static unsafe void mvb(std.li._Bxty* a) {
    }
    internal static unsafe void mvc(std.li* a) {
    }
    internal static unsafe void mvd(std.ll* a) {
    }
    internal static unsafe std.lg* mvf(std.ll* a) {
        return (std.lg*)a;
    }
    internal static unsafe std.lg* mvg(std.lh* a) {
        return (std.lg*)a;
    }
    internal static unsafe std._Fake_proxy_ptr_impl* mvh(std._Fake_proxy_ptr_impl* a, std._Fake_allocator* A_0, std._Container_base0* A_1) {
        return a;
    }
    /// <summary>
    /// Returns long.MaxValue as an unsigned count, whatever A_0 points to. This is the upper bound
    /// that mwc, mwd and mwe test before they double a count.
    /// </summary>
    internal static unsafe ulong mvj(std.lg* A_0) {
        return 9223372036854775807ul;
    }
    internal static unsafe std.lg* znb(std.ll* a) {
        return (std.lg*)a;
    }
    internal static unsafe std.lg* znc(std.lh* a) {
        return (std.lg*)a;
    }
    /// <summary>
    /// Returns whichever pointer refers to the larger value. The values are read as long and
    /// compared after a cast to ulong, so the comparison is unsigned. On a tie, _Left is returned.
    /// </summary>
    internal static unsafe ulong* mvk(ulong* _Left, ulong* _Right) {
        ulong* a;
        if ((ulong)(*(long*)_Left) >= (ulong)(*(long*)_Right)) {
            a = _Left;
        } else {
            a = _Right;
        }
        return a;
    }
    /// <summary>
    /// Returns whichever pointer refers to the smaller value, using the same unsigned comparison as
    /// mvk. On a tie, _Left is returned, because the test is _Right &gt;= _Left.
    /// </summary>
    internal static unsafe ulong* mvl(ulong* _Left, ulong* _Right) {
        ulong* a;
        if ((ulong)(*(long*)_Right) >= (ulong)(*(long*)_Left)) {
            a = _Left;
        } else {
            a = _Right;
        }
        return a;
    }
    internal static long mvm() {
        return long.MaxValue;
    }
    /// <summary>
    /// Returns long.MaxValue minus one, whatever a points to. This is one below the bound that mvj
    /// returns.
    /// </summary>
    internal static unsafe ulong mvn(std.lh* a) {
        return 9223372036854775806ul;
    }
    internal static unsafe void* mvp(ulong _Bytes) {
        return @new(_Bytes);
    }
    internal static unsafe void* mvq(ulong _Bytes) {
        if (_Bytes == 0ul) {
            return null;
        }
        if (_Bytes >= 4096ul) {
            return mvo(_Bytes);
        }
        return @new(_Bytes);
    }
    /// <summary>
    /// Converts a count of 2-byte units to a byte size. mwb is called when the count exceeds
    /// long.MaxValue. Up to that bound the product fits in a ulong: the largest allowed count gives
    /// 18446744073709551614.
    /// </summary>
    internal static ulong mwc(ulong _Count) {
        if (_Count > 9223372036854775807ul) {
            mwb();
        }
        return _Count * 2ul;
    }
    /// <summary>
    /// Checks the count against the same bound as mwc, then allocates _Count * 2 bytes through mvq.
    /// A zero count therefore yields null.
    /// </summary>
    internal static unsafe char* mwd(std.lg* a, ulong _Count) {
        if (_Count > 9223372036854775807ul) {
            mwb();
        }
        return (char*)mvq(_Count * 2ul);
    }
    /// <summary>
    /// Behaves like mwd, but reads the count through a pointer. The eight bytes are read as long
    /// and cast to ulong before the bound check.
    /// </summary>
    internal static unsafe char* mwe(std.lg* _Al, ulong* _Count) {
        ulong a = (ulong)(*(long*)_Count);
        if (a > 9223372036854775807ul) {
            mwb();
        }
        return (char*)mvq(a * 2ul);
    }
    /// <summary>
    /// Allocates room for _Capacity units plus one terminator unit. It does this by raising the
    /// stored capacity by one, sizing the block from it, then lowering it again, so the caller's
    /// value is unchanged on return. For example, capacity 7 requests 16 bytes, and mup later frees
    /// that same size.
    /// </summary>
    internal static unsafe char* mwg(std.lg* _Al, ulong* _Capacity) {
        *(long*)_Capacity = *(long*)_Capacity + 1L;
        ulong a = (ulong)(*(long*)_Capacity);
        if (a > 9223372036854775807ul) {
            mwb();
        }
        void* b = mvq(a * 2ul);
        *(long*)_Capacity = *(long*)_Capacity + -1L;
        return (char*)b;
    }
    /// <summary>
    /// Copies the pointer held at a into _Location and returns _Location, so the result can be used
    /// directly.
    /// </summary>
    internal static unsafe char** mwh(char** _Location, char** a) {
        *(long*)_Location = *(long*)a;
        return _Location;
    }
    internal static unsafe void* @new(ulong _Size, void* _Where) {
        return _Where;
    }
    internal static unsafe char** mwi(char** _Val) {
        return _Val;
    }
    internal static unsafe char** mwj(char** _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Overwrites *_Obj with the pointer stored at a, as an eight-byte copy.
    /// </summary>
    internal static unsafe void mwk(char** _Obj, char** a) {
        *(long*)_Obj = *(long*)a;
    }
    /// <summary>
    /// Always returns false; the MarshalAs attribute exposes the result as a one-byte boolean.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool mwl() {
        return false;
    }
    internal static unsafe void mwn(std._Fake_proxy_ptr_impl* a) {
    }
    internal static unsafe char* mwr(char* _Ptr) {
        return _Ptr;
    }
    /// <summary>
    /// Reinterprets a as std.li and returns whatever mws yields for it.
    /// </summary>
    internal static unsafe char* mwt(std.lh* a) {
        return mws((std.li*)a);
    }
    /// <summary>
    /// Returns the first pointer field of the object at a, read as the start of an array of plugin
    /// pointers.
    /// </summary>
    internal static unsafe LcOpPointInfoPlugin** mww(std.lv* a) {
        return *(LcOpPointInfoPlugin***)a;
    }
    internal static unsafe void mwx(std.lv* a) {
        mxf(a);
    }
    internal static unsafe std.lh* mxa(std.lw* a) {
        return *(std.lh**)a;
    }
    internal static unsafe void mxb(std.lw* a) {
        mxi(a);
    }
    internal static unsafe LcOpPointInfoPlugin** mxd(LcOpPointInfoPlugin** _Ptr) {
        return _Ptr;
    }
    internal static unsafe std.lh* mxe(std.lh* _Ptr) {
        return _Ptr;
    }
    internal static unsafe void mxg(std.lv* a, LcOpPointInfoPlugin** _Val) {
        mxk(a, _Val);
    }
    internal static unsafe void mxj(LcOpPointInfoPlugin** _First, LcOpPointInfoPlugin** _Last, std.lx* _Al) {
    }
    internal static unsafe std.lx* mxl(std.lx* _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Exchanges a stored pointer. It writes *_New_val into *_Val and returns the value that *_Val
    /// held before the write.
    /// </summary>
    internal static unsafe LcOpPointInfoPlugin** mxm(LcOpPointInfoPlugin*** _Val, void** _New_val) {
        long a = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (LcOpPointInfoPlugin**)a;
    }
    internal static unsafe std.lx* mxq(std.lv* a) {
        return (std.lx*)a;
    }
    /// <summary>
    /// Releases _Count plugin pointers of 8 bytes each through mun. Four pointers release 32 bytes.
    /// </summary>
    internal static unsafe void mxr(std.lx* a, LcOpPointInfoPlugin** _Ptr, ulong _Count) {
        mun((void*)_Ptr, _Count * 8ul);
    }
    internal static unsafe std.lz* mxs(std.lw* a) {
        return (std.lz*)a;
    }
    /// <summary>
    /// Releases _Count elements of 32 bytes each through mun, so 2 elements release 64 bytes.
    /// </summary>
    internal static unsafe void mxt(std.lz* a, std.lh* _Ptr, ulong _Count) {
        mun((void*)_Ptr, _Count * 32ul);
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.lx* mxu(std.lx* a, std.lx* A_0) {
        return a;
    }
    internal static unsafe LcOpPointInfoPlugin** mxv(LcOpPointInfoPlugin** _Arg) {
        return _Arg;
    }
    internal static unsafe std.lx* mxy(std.lx* _Arg) {
        return _Arg;
    }
    internal static unsafe LcOpPointInfoPlugin*** mxz(LcOpPointInfoPlugin*** _Arg) {
        return _Arg;
    }
    internal static unsafe std.lh* mya(std.lh* _Ptr) {
        return _Ptr;
    }
    internal static unsafe std.lz* myc(std.mb* a) {
        return (std.lz*)a;
    }
    internal static unsafe std.lx* myd(std.ly* a) {
        return (std.lx*)a;
    }
    internal static unsafe std.lx* mxu(std.lx* a) {
        return a;
    }
    internal static unsafe void myf(LcOpPointInfoPlugin** _Obj, LcOpPointInfoPlugin** a) {
        *(long*)_Obj = *(long*)a;
    }
    /// <summary>
    /// Reads a count through the pointer and calls mwb when it exceeds 2305843009213693951 (2^61 -
    /// 1). That bound keeps the 8-byte-per-element product within ulong. It then allocates through
    /// mvq, which returns null for a zero count.
    /// </summary>
    internal static unsafe LcOpPointInfoPlugin** myg(std.lx* _Al, ulong* _Count) {
        ulong a = (ulong)(*(long*)_Count);
        if (a > 2305843009213693951ul) {
            mwb();
        }
        return (LcOpPointInfoPlugin**)mvq(a * 8ul);
    }
    internal static unsafe LcOpPointInfoPlugin** myh(LcOpPointInfoPlugin** _Ptr) {
        return _Ptr;
    }
    /// <summary>
    /// Stores the pointer held at a into *_Ptr; the allocator argument is not read.
    /// </summary>
    internal static unsafe void myi(std.lx* __unnamed000, LcOpPointInfoPlugin** _Ptr, LcOpPointInfoPlugin** a) {
        *(long*)_Ptr = *(long*)a;
    }
    internal static unsafe LcOpPointInfoPlugin** myj(LcOpPointInfoPlugin*** _It) {
        return *_It;
    }
    internal static unsafe void myn(std.lv* a, LcOpPointInfoPlugin** A_0, LcOpPointInfoPlugin** A_1) {
    }
    /// <summary>
    /// Returns 2^61 - 1, the largest count of 8-byte pointers that myg, mze and mzl accept.
    /// </summary>
    internal static unsafe ulong myr(std.lv* a) {
        return 2305843009213693951ul;
    }
    internal static unsafe LcOpPointInfoPlugin** myt(LcOpPointInfoPlugin** _Val) {
        return _Val;
    }
    internal static unsafe LcOpPointInfoPlugin** myu(LcOpPointInfoPlugin** _Location, LcOpPointInfoPlugin** a) {
        *(long*)_Location = *(long*)a;
        return _Location;
    }
    internal static unsafe LcOpPointInfoPlugin** myv(LcOpPointInfoPlugin** _Arg) {
        return _Arg;
    }
    internal static unsafe LcOpPointInfoPlugin** myx(LcOpPointInfoPlugin*** _Val) {
        return *_Val;
    }
    internal static unsafe void mza(std.me* a) {
    }
    internal static unsafe ulong mzc(std.lx* A_0) {
        return 2305843009213693951ul;
    }
    internal static unsafe std.lx* znd(std.lv* a) {
        return (std.lx*)a;
    }
    /// <summary>
    /// Takes the count by value but applies the same 2^61 - 1 check and 8-byte sizing as myg. For
    /// example, 10 pointers request 80 bytes.
    /// </summary>
    internal static unsafe LcOpPointInfoPlugin** mze(std.lx* a, ulong _Count) {
        if (_Count > 2305843009213693951ul) {
            mwb();
        }
        return (LcOpPointInfoPlugin**)mvq(_Count * 8ul);
    }
    internal static unsafe LcOpPointInfoPlugin** mzf(LcOpPointInfoPlugin** _Val) {
        return _Val;
    }
    internal static unsafe LcOpPointInfoPlugin*** mzg(LcOpPointInfoPlugin*** _Arg) {
        return _Arg;
    }
    internal static unsafe LcOpPointInfoPlugin** mzi(LcOpPointInfoPlugin** _Arg) {
        return _Arg;
    }
    internal static unsafe void mzj(std.lx* __unnamed000, LcOpPointInfoPlugin** _Ptr, LcOpPointInfoPlugin** a) {
        *(long*)_Ptr = *(long*)a;
    }
    internal static unsafe std.lx* zne(std.ly* a) {
        return (std.lx*)a;
    }
    internal static unsafe LcOpPointInfoPlugin** mzk(LcOpPointInfoPlugin** _Location, LcOpPointInfoPlugin** a) {
        *(long*)_Location = *(long*)a;
        return _Location;
    }
    /// <summary>
    /// Converts a pointer count to bytes after the 2^61 - 1 check. For example, 3 becomes 24.
    /// </summary>
    internal static ulong mzl(ulong _Count) {
        if (_Count > 2305843009213693951ul) {
            mwb();
        }
        return _Count * 8ul;
    }
    internal static unsafe void mzm(std._Container_base0* a, std._Container_base0* A_0) {
    }
    internal static unsafe void mzn(std._Container_base0* a, std._Fake_allocator* A_0) {
    }
    internal static unsafe LcOpPlugin** mzp(LcOpPlugin** _Ptr) {
        return _Ptr;
    }
    /// <summary>
    /// Returns the first pointer field of the object at a, read as an array of LcOpPlugin pointers.
    /// </summary>
    internal static unsafe LcOpPlugin** mzq(std.mg* a) {
        return *(LcOpPlugin***)a;
    }
    internal static unsafe sbyte* mzr(LcUString* a) {
        return *(sbyte**)a;
    }
    /// <summary>
    /// Reads the first pointer field of the string object and passes that character pointer to the
    /// sbyte* overload of mzs.
    /// </summary>
    internal static unsafe int mzs(LcUString* a) {
        return mzs(*(sbyte**)a);
    }
    internal static unsafe char* mzt(LcUWideStringBuffer* a) {
        return *(char**)a;
    }
    /// <summary>
    /// Calls snf on the buffer and returns the same pointer, so the call can be chained.
    /// </summary>
    internal static unsafe LcUWideStringBuffer* mzw(LcUWideStringBuffer* a) {
        snf(a);
        return a;
    }
    /// <summary>
    /// Builds KeyModifiers from mouse flag bits: 4 sets Shift, 8 adds Ctrl and 32 adds Alt. Any
    /// other bit is ignored. For example, flags 0x0C give Shift|Ctrl, flags 0x24 give Shift|Alt,
    /// and 0 gives None.
    /// </summary>
    internal static Autodesk.Pelvotor.Api.KeyModifiers mzx(uint mouse_flags) {
        Autodesk.Pelvotor.Api.KeyModifiers a = Autodesk.Pelvotor.Api.KeyModifiers.None;
        Autodesk.Pelvotor.Api.KeyModifiers b;
        if ((mouse_flags & 4u) == 0u) {
            b = a;
        } else {
            b = Autodesk.Pelvotor.Api.KeyModifiers.Shift;
        }
        a = b;
        if ((mouse_flags & 8u) != 0u) {
            a = a | Autodesk.Pelvotor.Api.KeyModifiers.Ctrl;
        }
        if ((mouse_flags & 32u) != 0u) {
            a = a | Autodesk.Pelvotor.Api.KeyModifiers.Alt;
        }
        return a;
    }
    internal static unsafe LcUStringBuffer* mzy(LcUStringBuffer* a) {
        snk(a);
        return a;
    }
    /// <summary>
    /// Both nab and nae forward the size to sse with false as the second argument.
    /// </summary>
    internal static unsafe void* nab(ulong size) {
        return sse(size, false);
    }
    internal static unsafe void* nae(ulong size) {
        return sse(size, false);
    }
    /// <summary>
    /// Treats the first field of a as an array base and returns the address of element n. No range
    /// check is made here, so n must lie within the stored elements. The same holds for nah and
    /// nai.
    /// </summary>
    internal static unsafe LcLPos3f** nag(hz* a, int n) {
        return *(LcLPos3f***)a + n;
    }
    internal static unsafe void** nah(LcUVoidPtrVector* a, int n) {
        return *(void***)a + n;
    }
    internal static unsafe LcLPos2f** nai(hy* a, int n) {
        return *(LcLPos2f***)a + n;
    }
    internal static unsafe void naj(hz* a, LcLPos3f* x) {
        LcLPos3f* b = (LcLPos3f*)@new(24ul);
        bool d = false;
        LcLPos3f* c;
        try {
            if (b != null) {
                c = nhw(b, x);
            } else {
                c = null;
            }
            d = true;
        } finally {
            if (!d) {
                delete((void*)b, 24ul);
            }
        }
        snt((LcUVoidPtrVector*)a, (void*)c);
    }
    /// <summary>
    /// Adds a point to the list by reinterpreting the list as hz and going through naj.
    /// </summary>
    internal static unsafe void nak(LcLPos3fList* a, LcLPos3f* point) {
        naj((hz*)a, point);
    }
    internal static unsafe LcLPos3f** nap(hz* a) {
        return *(LcLPos3f***)a;
    }
    /// <summary>
    /// Hands p to ssl with a size of 24 bytes, which matches the 24-byte blocks that naj allocates.
    /// </summary>
    internal static unsafe void nas(void* p) {
        ssl(p, 24ul);
    }
    /// <summary>
    /// Follows the same pattern as naj for 2D points. It allocates 16 bytes and builds the point
    /// with nmp. It frees the block with delete only if nmp throws, and otherwise appends the
    /// result, or null when allocation gave null, through snt.
    /// </summary>
    internal static unsafe void nat(hy* a, LcLPos2f* x) {
        LcLPos2f* b = (LcLPos2f*)@new(16ul);
        bool d = false;
        LcLPos2f* c;
        try {
            if (b != null) {
                c = nmp(b, x);
            } else {
                c = null;
            }
            d = true;
        } finally {
            if (!d) {
                delete((void*)b, 16ul);
            }
        }
        snt((LcUVoidPtrVector*)a, (void*)c);
    }
    internal static unsafe void nau(LcLPos2fList* a, LcLPos2f* point) {
        nat((hy*)a, point);
    }
    internal static unsafe void** naz(LcUVoidPtrVector* a) {
        return *(void***)a;
    }
    internal static unsafe void** zni(LcUVoidPtrVector* a) {
        return *(void***)a;
    }
    internal static unsafe LcLPos2f** nbe(hy* a) {
        return *(LcLPos2f***)a;
    }
    /// <summary>
    /// Hands p to ssl with a 24-byte size, the same as nas.
    /// </summary>
    internal static unsafe void nbh(void* p) {
        ssl(p, 24ul);
    }
    /// <summary>
    /// A proj value of zero selects soa; any other value selects sob. Both receive the same six
    /// bounds, in the same order.
    /// </summary>
    internal static unsafe void nbj(LcLFrustum3f* a, LcLFrustum3f.FrustumType proj, double left, double right, double bottom, double top, double neard, double fard) {
        if ((int)proj == 0) {
            soa(a, left, right, bottom, top, neard, fard);
        } else {
            sob(a, left, right, bottom, top, neard, fard);
        }
    }
    internal static unsafe void nbk(LcLFrustum3f* a) {
    }
    internal static unsafe LcLUnitVec3f* ncb(LcLPlane3f* a) {
        return (LcLUnitVec3f*)a;
    }
    /// <summary>
    /// Writes the normal into the leading unit-vector part of the plane through nis. That part is
    /// at offset zero, as ncb and ncg also show.
    /// </summary>
    internal static unsafe void ncc(LcLPlane3f* a, LcLUnitVec3f* normal) {
        nis((LcLUnitVec3f*)a, normal);
    }
    internal static unsafe LcLUnitVec3f* ncg(LcLPlane3f* a) {
        return (LcLUnitVec3f*)a;
    }
    internal static unsafe LcLPlane3f* nci(LcLPlane3f* a) {
        return a;
    }
    internal static unsafe void ncj(LcLPlane3f* a) {
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool nco(LcLBox3f* a, LcLPos3f* point) {
        return sov(a, point);
    }
    internal static unsafe double ncp(LcLBox3f* a) {
        return sox(a);
    }
    internal static unsafe double ncq(LcLBox3f* a) {
        return sow(a);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool nct(LcLBox3f* a) {
        byte b;
        if (sox(a) != 0d) {
            b = 1;
        } else {
            b = 0;
        }
        return b != 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ncu(LcLBox3f* a) {
        byte b;
        if (sox(a) != 0d) {
            b = 1;
        } else {
            b = 0;
        }
        return b != 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ncw(LcLBox3f* a) {
        return ncv(a);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ncy(LcLBox3f* a) {
        return ncx(a);
    }
    /// <summary>
    /// The box's first member is read as a LcLPos3f at offset zero.
    /// </summary>
    internal static unsafe LcLPos3f* nda(LcLBox3f* a) {
        return (LcLPos3f*)a;
    }
    internal static unsafe void ndf(LcLBox3f* a) {
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ndj(LcLBox2f* a, LcLPos2f* point) {
        return spc(a, point);
    }
    internal static unsafe double ndk(LcLBox2f* a) {
        return spd(a);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ndo(LcLBox2f* a) {
        return ndn(a);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ndq(LcLBox2f* a) {
        return ndp(a);
    }
    /// <summary>
    /// The 2D box's first member is read as a LcLPos2f at offset zero.
    /// </summary>
    internal static unsafe LcLPos2f* nds(LcLBox2f* a) {
        return (LcLPos2f*)a;
    }
    internal static unsafe void ndy(LcLBox2f* a) {
    }
    /// <summary>
    /// Clears the first eight bytes of the target and returns it. The A_0 argument is ignored, so
    /// the source's value is not carried over.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe LcUWeakReferenceTarget* nek(LcUWeakReferenceTarget* a, LcUWeakReferenceTarget* A_0) {
        *(long*)a = 0L;
        return a;
    }
    /// <summary>
    /// Returns a unchanged and does not read A_0.
    /// </summary>
    internal static unsafe LcUWeakReferenceTarget* nel(LcUWeakReferenceTarget* a, LcUWeakReferenceTarget* A_0) {
        return a;
    }
    internal static unsafe LcUWeakReferenceTarget* nek(LcUWeakReferenceTarget* a) {
        *(long*)a = 0L;
        return a;
    }
    /// <summary>
    /// Copies transform into a with nfh first, then calls the translation overload of neq.
    /// Reversing the order would let the copy overwrite the translation step.
    /// </summary>
    internal static unsafe LcLTransform3f* neq(LcLTransform3f* a, LcLVec3f* translation, LcLTransform3f* transform) {
        nfh(a, transform);
        neq(a, translation);
        return a;
    }
    /// <summary>
    /// Copies leftTransform into a with nfh, then calls spp with rightTransform. The left operand
    /// must be copied first, because spp works on a.
    /// </summary>
    internal static unsafe LcLTransform3f* ner(LcLTransform3f* a, LcLTransform3f* leftTransform, LcLTransform3f* rightTransform) {
        nfh(a, leftTransform);
        spp(a, rightTransform);
        return a;
    }
    internal static unsafe LcLTransform3f* nes(LcLTransform3f* b, LcLTransform3f* a) {
        nfh(b, a);
        return b;
    }
    internal static unsafe LcLVec3f* net(LcLTransform3f* a) {
        return znk(a);
    }
    /// <summary>
    /// Tests bit 5 of the leading int of the transform. For example, 0x20 or 0x21 gives true, while
    /// 0x1F gives false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool nev(LcLTransform3f* a) {
        byte b = (byte)((*(int*)a >> 5) & 1);
        return b != 0;
    }
    internal static unsafe LcLMatrix3f* ney(LcLTransform3f* a) {
        return znl(a);
    }
    /// <summary>
    /// Passes only when no bit is set except those of 1, 2, 4 and 16, because -24 masks off exactly
    /// those four bits. For example, 17 passes, while 8 or 32 fails.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool nfa(LcLTransform3f* a) {
        return (*(int*)a & -24) == 0;
    }
    /// <summary>
    /// Passes only when no bit other than 1, 2 or 4 is set. For example, 6 passes, while 16 fails.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool nfb(LcLTransform3f* a) {
        return (*(int*)a & -8) == 0;
    }
    /// <summary>
    /// nfc, nfd, nfe and nff compare the whole leading int for equality, with 2, 1, 16 and 0
    /// respectively. A value that combines bits, such as 3, matches none of them.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool nfc(LcLTransform3f* a) {
        return *(int*)a == 2;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool nfd(LcLTransform3f* a) {
        return *(int*)a == 1;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool nfe(LcLTransform3f* a) {
        return *(int*)a == 16;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool nff(LcLTransform3f* a) {
        return *(int*)a == 0;
    }
    /// <summary>
    /// Writes linear into the matrix part of the affine through ngi. nfl shows that this part sits
    /// at offset zero of LcLAffine3f.
    /// </summary>
    internal static unsafe void nfg(LcLAffine3f* a, LcLMatrix3f* linear) {
        ngi((LcLMatrix3f*)a, (j.mz*)linear);
    }
    internal static unsafe LcLMatrix3f* nfl(LcLAffine3f* a) {
        return (LcLMatrix3f*)a;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe LcLTransform3f* nfi(LcLTransform3f* a, LcLTransform3f* transform) {
        nfh(a, transform);
        return a;
    }
    internal static unsafe void nfo(LcLAffine3f* a) {
    }
    /// <summary>
    /// Calls spy on a with p before forwarding to the five-argument nfp overload, so that overload
    /// sees a after spy has run.
    /// </summary>
    internal static unsafe void nfp(LcLMatrix4f* a, LcLVec3f* s, LcLRotation3f* so, LcLRotation3f* r, LcLVec3f* t, LcLMatrix4f* p) {
        spy(a, p);
        nfp(a, s, so, r, t);
    }
    internal static unsafe void nfp(LcLMatrix4f* a, LcLVec3f* s, LcLMatrix3f* so, LcLMatrix3f* r, LcLVec3f* t, LcLMatrix4f* p) {
        spy(a, p);
        nfp(a, s, so, r, t);
    }
    internal static unsafe void nfr(LcLMatrix4f* a, LcLRotation3f* r) {
        nga(a, r);
    }
    internal static unsafe void nft(LcLMatrix4f* a, LcLAffine3f* affine) {
        nga(a, affine);
    }
    internal static unsafe void nft(LcLMatrix4f* a, LcLMatrix3f* linear, LcLVec3f* trans) {
        nga(a, linear, trans);
    }
    /// <summary>
    /// Calls sqt on b, then znm with a and b, and returns b. The second call therefore receives b
    /// after sqt has already been applied.
    /// </summary>
    internal static unsafe LcLMatrix3f* nfw(LcLMatrix4f* a, LcLMatrix3f* b) {
        sqt(b);
        znm(a, b);
        return b;
    }
    internal static unsafe LcLMatrix3f* nfx(LcLMatrix3f* b, LcLMatrix3f* a) {
        ngi(b, (j.mz*)a);
        return b;
    }
    /// <summary>
    /// Forwards all sixteen entries to nga in row-then-column order, from e00 through e33, and
    /// returns a.
    /// </summary>
    internal static unsafe LcLMatrix4f* ngb(LcLMatrix4f* a, double e00, double e01, double e02, double e03, double e10, double e11, double e12, double e13, double e20, double e21, double e22, double e23, double e30, double e31, double e32, double e33) {
        nga(a, e00, e01, e02, e03, e10, e11, e12, e13, e20, e21, e22, e23, e30, e31, e32, e33);
        return a;
    }
    internal static unsafe void ngc(LcLMatrix3f* a, LcLRotation3f* r) {
        ngi(a, r);
    }
    /// <summary>
    /// Passes the source matrix to nga reinterpreted as j.my. The other LcLMatrix4f copy helpers in
    /// this group use the same cast.
    /// </summary>
    internal static unsafe LcLMatrix4f* nge(LcLMatrix4f* b, LcLMatrix4f* a) {
        nga(b, (j.my*)a);
        return b;
    }
    internal static unsafe LcLMatrix4f* ngb(LcLMatrix4f* a, LcLAffine3f* affine) {
        nga(a, affine);
        return a;
    }
    internal static unsafe LcLMatrix4f* ngb(LcLMatrix4f* a, LcLMatrix3f* linear, LcLVec3f* trans) {
        nga(a, linear, trans);
        return a;
    }
    internal static unsafe LcLMatrix4f* ngb(LcLMatrix4f* a, LcLRotation3f* r) {
        nga(a, r);
        return a;
    }
    internal static unsafe void nga(LcLMatrix4f* b, LcLMatrix4f* a) {
        nga(b, (j.my*)a);
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe LcLMatrix4f* ngb(LcLMatrix4f* b, LcLMatrix4f* a) {
        nga(b, (j.my*)a);
        return b;
    }
    internal static unsafe LcLMatrix4f* ngb(LcLMatrix4f* a) {
        return a;
    }
    internal static unsafe LcLMatrix3f* ngh(LcLMatrix3f* a, LcLRotation3f* rotation) {
        ngi(a, rotation);
        return a;
    }
    /// <summary>
    /// Applies sqt to a and returns it; nfw calls the same function on its result matrix.
    /// </summary>
    internal static unsafe LcLMatrix3f* ngh(LcLMatrix3f* a) {
        sqt(a);
        return a;
    }
    internal static unsafe void ngi(LcLMatrix3f* b, LcLMatrix3f* a) {
        ngi(b, (j.mz*)a);
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe LcLMatrix3f* ngh(LcLMatrix3f* b, LcLMatrix3f* a) {
        ngi(b, (j.mz*)a);
        return b;
    }
    /// <summary>
    /// Passes the source rotation to ngx as a raw double pointer, so its leading doubles are read
    /// directly.
    /// </summary>
    internal static unsafe LcLRotation3f* ngq(LcLRotation3f* a, LcLRotation3f* r) {
        ngx(a, (double*)r);
        return a;
    }
    /// <summary>
    /// Returns the first double stored in the rotation. nhv, nja and nju read the first double of
    /// their own types in the same way.
    /// </summary>
    internal static unsafe double ngv(LcLRotation3f* a) {
        return *(double*)a;
    }
    internal static unsafe LcLRotation3f* ngw(LcLRotation3f* a, LcLUnitVec3f* axis, LcLUnitVec3f* vector1, LcLUnitVec3f* vector2) {
        ngx(a, axis, vector1, vector2);
        return a;
    }
    internal static unsafe LcLRotation3f* ngw(LcLRotation3f* a, LcLUnitVec3f* vector1, LcLUnitVec3f* vector2) {
        ngx(a, vector1, vector2);
        return a;
    }
    internal static unsafe LcLRotation3f* ngw(LcLRotation3f* a, LcLUnitVec3f* axis, double angle) {
        ngx(a, axis, angle);
        return a;
    }
    internal static unsafe LcLRotation3f* ngw(LcLRotation3f* a) {
        return a;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe LcLRotation3f* ngw(LcLRotation3f* a, LcLRotation3f* r) {
        ngx(a, (double*)r);
        return a;
    }
    internal static unsafe void ngz(LcLRotation3f* a) {
    }
    /// <summary>
    /// Reinterprets the point as LcLBaseVec3f and returns the uint that srt computes from it.
    /// </summary>
    internal static unsafe uint nhb(LcLPos3f* a) {
        return srt((LcLBaseVec3f*)a);
    }
    internal static unsafe double nhj(LcLPos3f* a) {
        return nku((LcLVec3f*)a);
    }
    internal static unsafe LcLVec3f* nhk(LcLPos3f* a) {
        return (LcLVec3f*)a;
    }
    /// <summary>
    /// nhl and nhm both reinterpret the point as a vector and return srz of it, so they give the
    /// same value.
    /// </summary>
    internal static unsafe double nhl(LcLPos3f* a) {
        return srz((LcLVec3f*)a);
    }
    internal static unsafe double nhm(LcLPos3f* a) {
        return srz((LcLVec3f*)a);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool nhr(LcLPos3f* a) {
        return nhq(a);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool nhs(LcLPos3f* point0, LcLPos3f* point1, double tolerance) {
        return zno(point0, point1, tolerance);
    }
    internal static unsafe double nhv(LcLPos3f* a) {
        return *(double*)a;
    }
    internal static unsafe LcLVec3f* znn(LcLPos3f* a) {
        return (LcLVec3f*)a;
    }
    /// <summary>
    /// Reinterprets the point as a vector and calls nlk on it in place.
    /// </summary>
    internal static unsafe void nhx(LcLPos3f* a) {
        nlk((LcLVec3f*)a);
    }
    internal static unsafe LcLPos3f* nhw(LcLPos3f* a) {
        return a;
    }
    internal static unsafe void nhz(LcLPos3f* a) {
    }
    internal static unsafe uint nib(LcLUnitVec3f* a) {
        return srt((LcLBaseVec3f*)a);
    }
    internal static unsafe LcLVec3f* nij(LcLUnitVec3f* a) {
        return (LcLVec3f*)a;
    }
    /// <summary>
    /// Treats the unit vector as a general vector and returns nki of it with vector.
    /// </summary>
    internal static unsafe double nil(LcLUnitVec3f* a, LcLVec3f* vector) {
        return nki((LcLVec3f*)a, vector);
    }
    internal static unsafe LcLUnitVec3f* nit(LcLUnitVec3f* a) {
        return a;
    }
    internal static unsafe LcLVec3f* niu(LcLUnitVec3f* a) {
        return (LcLVec3f*)a;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool niw(LcLUnitVec3f* a) {
        return niv(a);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool nix(LcLUnitVec3f* vector0, LcLUnitVec3f* vector1, double tolerance) {
        return znq(vector0, vector1, tolerance);
    }
    internal static unsafe double nja(LcLUnitVec3f* a) {
        return *(double*)a;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool njp(LcLColor3f* a) {
        return njo(a);
    }
    internal static unsafe LcLVec3f* njq(LcLColor3f* a) {
        return (LcLVec3f*)a;
    }
    internal static unsafe double nju(LcLColor3f* a) {
        return *(double*)a;
    }
    internal static unsafe LcLColor3f* njx(LcLColor3f* a) {
        return a;
    }
    internal static unsafe void njz(LcLColor3f* a) {
    }
    internal static unsafe uint nkc(LcLVec3f* a) {
        return srt((LcLBaseVec3f*)a);
    }
    internal static unsafe double nkv(LcLVec3f* a) {
        return srz(a);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool nkx(LcLVec3f* a) {
        return nkw(a);
    }
    /// <summary>
    /// Returns the same address reinterpreted as a color. njq makes the reverse cast, from color to
    /// vector.
    /// </summary>
    internal static unsafe LcLColor3f* nkz(LcLVec3f* a) {
        return (LcLColor3f*)a;
    }
}

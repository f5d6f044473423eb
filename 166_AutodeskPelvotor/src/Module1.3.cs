/*
 * Wraps pointer vectors, single-owner holders and raw structures in small static helpers that
 * reinterpret pointers and forward to other Module1 members. The category-vector helpers allocate
 * a 32-byte block with oyw, build a copy of the given category in it with tir, and hand the result
 * to szg, snt or the slot itself; if tir throws, the block is passed back through oyx. Indexed
 * helpers find slot i by reading the buffer address from the vector's first 8 bytes and adding i
 * times 8, so callers must keep i within the vector's length. Removal and replacement helpers read
 * the current entry and pass it to tja or ttv before the slot changes. Many members for grid,
 * autosave, simulation, target and UI types do nothing or return a fixed bool.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal unsafe partial class Module1 {
    /// <summary>
    /// Builds a copy of x in a new 32-byte block and passes it with position to szg, returning
    /// szg's result as a slot pointer; if oyw returns null, tir is skipped and a null entry is
    /// passed instead.
    /// </summary>
    internal static LcOaPropOverrideCategory** oxz(qg* a, LcOaPropOverrideCategory** position, LcOaPropOverrideCategory* x) {
        // The 32 here matches the size oyx passes to ssl when the block is handed back after a
        // failed construction.
        var memory = (LcOaPropOverrideCategory*)oyw(32);
        // Stays false only when tir throws, which is how the finally block tells a failed
        // construction from a finished one.
        var constructed = false;
        LcOaPropOverrideCategory* category;
        try {
            category = memory == null ? null : tir(memory, x);
            constructed = true;
        } finally {
            // On a throw from tir, the block is passed with oyx to ___CxxCallUnwindDelDtor before
            // the exception leaves this method, so szg is never reached.
            if (!constructed)
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)&oyx, memory);
        }
        return (LcOaPropOverrideCategory**)szg((LcUVoidPtrVector*)a, (void**)position, category);
    }
    /// <summary>
    /// Slot i is the buffer address held in the vector's first 8 bytes plus i*8; for i = 3 that is
    /// the buffer start plus 24, and oxz receives that slot as its position.
    /// </summary>
    internal static void oya(LcOaPropOverrideCatVec* a, int i, LcOaPropOverrideCategory* v) =>
        oxz((qg*)a, (LcOaPropOverrideCategory**)(i * 8L + *(long*)a), v);

    /// <summary>
    /// Reads the entry before snx runs, so the pointer passed to tja is the one that was in the
    /// slot; a null entry skips tja and still goes to snx.
    /// </summary>
    internal static void oyb(qg* a, LcOaPropOverrideCategory** position) {
        LcOaPropOverrideCategory* existing = *position;
        if (existing != null)
            tja(existing, 1);
        snx((LcUVoidPtrVector*)a, (void**)position);
    }
    /// <summary>
    /// Index form of oyb: the slot is found with the same i*8 offset from the buffer start, then
    /// handled exactly as oyb does.
    /// </summary>
    internal static void oyc(LcOaPropOverrideCatVec* a, int i) {
        var slot = (LcOaPropOverrideCategory**)(i * 8L + *(long*)a);
        LcOaPropOverrideCategory* existing = *slot;
        if (existing != null)
            tja(existing, 1);
        snx((LcUVoidPtrVector*)a, (void**)slot);
    }
    /// <summary>
    /// Appends through oyl, which stores its own 32-byte copy of v rather than v itself.
    /// </summary>
    internal static void oyd(LcOaPropOverrideCatVec* a, LcOaPropOverrideCategory* v) =>
        oyl((qg*)a, v);

    /// <summary>
    /// Replaces in place: the old entry goes to tja with 1, then a fresh copy of x from tir is
    /// written straight into the slot with no vector call, so the vector's length does not change.
    /// </summary>
    internal static void oye(qg* a, LcOaPropOverrideCategory** position, LcOaPropOverrideCategory* x) {
        LcOaPropOverrideCategory* existing = *position;
        if (existing != null)
            tja(existing, 1);
        var memory = (LcOaPropOverrideCategory*)oyw(32);
        var constructed = false;
        LcOaPropOverrideCategory* category;
        try {
            category = memory == null ? null : tir(memory, x);
            constructed = true;
        } finally {
            if (!constructed)
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)&oyx, memory);
        }
        *position = category;
    }
    /// <summary>
    /// Index form of oye, using the same buffer-start-plus-i*8 slot address.
    /// </summary>
    internal static void oyf(LcOaPropOverrideCatVec* a, int i, LcOaPropOverrideCategory* v) =>
        oye((qg*)a, (LcOaPropOverrideCategory**)(i * 8L + *(long*)a), v);

    /// <summary>
    /// Returns the address of slot n, not its contents; n = 0 gives the buffer start itself.
    /// </summary>
    internal static LcOaPropOverrideCategory** oyg(qg* a, int n) =>
        (LcOaPropOverrideCategory**)(n * 8L + *(long*)a);

    internal static void oyj(qg* a, int n) =>
        szh((LcUVoidPtrVector*)a, n);

    /// <summary>
    /// Appends a new copy of x; if tir throws, snt is never called, and a null block from oyw
    /// appends a null entry.
    /// </summary>
    internal static void oyl(qg* a, LcOaPropOverrideCategory* x) {
        var memory = (LcOaPropOverrideCategory*)oyw(32);
        var constructed = false;
        LcOaPropOverrideCategory* category;
        try {
            category = memory == null ? null : tir(memory, x);
            constructed = true;
        } finally {
            if (!constructed)
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)&oyx, memory);
        }
        snt((LcUVoidPtrVector*)a, category);
    }
    /// <summary>
    /// Reads the first 8 bytes, the element buffer start that every index calculation in this class
    /// adds its offset to.
    /// </summary>
    internal static LcOaPropOverrideCategory** oyo(qg* a) =>
        *(LcOaPropOverrideCategory***)a;

    /// <summary>
    /// Forwards both vectors to oyp, then returns the left operand so calls can be chained like an
    /// assignment.
    /// </summary>
    [SpecialName]
    internal static LcOaPropOverrideCatVec* oyq(LcOaPropOverrideCatVec* a, LcOaPropOverrideCatVec* vec) {
        oyp((qg*)a, (qg*)vec);
        return a;
    }
    internal static LcOaPropOverrideCategory** zoj(qg* a) =>
        *(LcOaPropOverrideCategory***)a;

    internal static void oyt(void* p) =>
        ssl(p, 24);

    /// <summary>
    /// The name pointer is read from offset 0 of the category.
    /// </summary>
    internal static LcUName* oyv(LcOaPropOverrideCategory* a) =>
        *(LcUName**)a;

    /// <summary>
    /// Every allocation helper in this class calls sse with false as its second argument.
    /// </summary>
    internal static void* oyw(ulong size) =>
        sse(size, false);

    internal static void oyx(void* p) =>
        ssl(p, 32);

    internal static LcUString* oyz() =>
        (LcUString*)tjv();

    /// <summary>
    /// Takes the list, index and system but does nothing; the same holds for ozh through ozk, so
    /// callers see no change to the list.
    /// </summary>
    internal static void ozg(LcOpGridSystemList* a, int i, LcOpGridSystem* system) {
    }
    internal static void ozh(LcOpGridSystemList* a, LcOpGridSystem* system) {
    }
    internal static void ozi(LcOpGridSystemList* a, int i, LcOpGridSystem* system) {
    }
    internal static void ozj(LcOpGridSystemList* a, int i) {
    }
    internal static void ozk(LcOpGridSystemList* a) {
    }
    /// <summary>
    /// Returns whatever tdx reports for to_find; ozm gives the same answer from the list pointer,
    /// since both view the same memory as LcUVoidPtrVector.
    /// </summary>
    internal static int ozl(qv* a, LcOpGridSystem* to_find) =>
        tdx((LcUVoidPtrVector*)a, (void*)to_find);

    internal static int ozm(LcOpGridSystemList* a, LcOpGridSystem* v) =>
        tdx((LcUVoidPtrVector*)a, (void*)v);

    /// <summary>
    /// The position is read from offset 0 of the frame, so the frame pointer itself is returned
    /// with a new type.
    /// </summary>
    internal static LcLPos3f* ozx(LcLFrame3f* a) =>
        (LcLPos3f*)a;

    /// <summary>
    /// Does nothing with its arguments, as do pac through paf, leaving the line vector unchanged.
    /// </summary>
    internal static void pab(LcOpGridLineVector* a, int i, LcOpGridLine* system) {
    }
    internal static void pac(LcOpGridLineVector* a, LcOpGridLine* system) {
    }
    internal static void pad(LcOpGridLineVector* a, int i, LcOpGridLine* system) {
    }
    internal static void pae(LcOpGridLineVector* a, int i) {
    }
    internal static void paf(LcOpGridLineVector* a) {
    }
    /// <summary>
    /// pag and pah both forward to tdx on the same memory, so they return the same value for the
    /// same line.
    /// </summary>
    internal static int pag(qw* a, LcOpGridLine* to_find) =>
        tdx((LcUVoidPtrVector*)a, (void*)to_find);

    internal static int pah(LcOpGridLineVector* a, LcOpGridLine* v) =>
        tdx((LcUVoidPtrVector*)a, (void*)v);

    /// <summary>
    /// Does nothing with its arguments, as do par through pau, leaving the level vector unchanged.
    /// </summary>
    internal static void paq(LcOpGridLevelVector* a, int i, LcOpGridLevel* system) {
    }
    internal static void par(LcOpGridLevelVector* a, LcOpGridLevel* system) {
    }
    internal static void pas(LcOpGridLevelVector* a, int i, LcOpGridLevel* system) {
    }
    internal static void pat(LcOpGridLevelVector* a, int i) {
    }
    internal static void pau(LcOpGridLevelVector* a) {
    }
    internal static int pav(qx* a, LcOpGridLevel* to_find) =>
        tdx((LcUVoidPtrVector*)a, (void*)to_find);

    internal static int paw(LcOpGridLevelVector* a, LcOpGridLevel* v) =>
        tdx((LcUVoidPtrVector*)a, (void*)v);

    internal static LcUString* pbi() =>
        (LcUString*)tmh();

    /// <summary>
    /// Forwards uri and the buffer unchanged to tna.
    /// </summary>
    internal static void pbs(char* uri, LcUWideStringBuffer* display_name) =>
        tna(uri, display_name);

    internal static LcUString* pbw() =>
        (LcUString*)tnk();

    internal static LcUString* pbx() =>
        (LcUString*)tnk();

    internal static LcUString* pco() =>
        (LcUString*)toy();

    internal static LcUString* pcp() =>
        (LcUString*)toy();

    /// <summary>
    /// Casts by numeric value, so each LightParts value becomes the Parts member with the same
    /// number.
    /// </summary>
    internal static LcOpSavedItem.Parts pct(LcOpLightItem.LightParts light_part) =>
        (LcOpSavedItem.Parts)light_part;

    internal static void peo(void* p) =>
        ssl(p, 8);

    /// <summary>
    /// Reads the first 8 bytes of the holder as the start of its string-pointer buffer.
    /// </summary>
    internal static LcUString** per(ra* a) =>
        *(LcUString***)a;

    internal static LcOpDiffDetail** pew(jc* a) =>
        *(LcOpDiffDetail***)a;

    internal static void pez(void* p) =>
        ssl(p, 24);

    internal static LcOaPathLink* pfc(LcOpDiffDetail* a) =>
        *(LcOaPathLink**)a;

    internal static LcOpDiffInfo** pfi(jb* a) =>
        *(LcOpDiffInfo***)a;

    internal static void pfl(void* p) =>
        ssl(p, 24);

    /// <summary>
    /// The diff type is stored as a 4-byte int at offset 0.
    /// </summary>
    internal static LcOpDiffInfo.DiffType pfq(LcOpDiffInfo* a) =>
        (LcOpDiffInfo.DiffType)(*(int*)a);

    /// <summary>
    /// Reads the same int as pfq and calls the pfr overload that takes a DiffType, so the result
    /// depends only on that stored type.
    /// </summary>
    internal static void pfr(LcOpDiffInfo* a, LcUWideStringBuffer* buffer) {
        pfr((LcOpDiffInfo.DiffType)(*(int*)a), buffer);
    }
    internal static LcOpPropertyCategoryInfo** pfu(ja* a) =>
        *(LcOpPropertyCategoryInfo***)a;

    internal static void pfx(void* p) =>
        ssl(p, 24);

    /// <summary>
    /// The transform is taken to sit at offset 0 of the geometry, so the same address is returned.
    /// </summary>
    internal static LcLTransform3f* pfz(LcOpDiffInfoGeometry* a) =>
        (LcLTransform3f*)a;

    /// <summary>
    /// The name characters are reached through a pointer stored at offset 0.
    /// </summary>
    internal static char* pgc(LcOpPropertyCategoryInfo* a) =>
        *(char**)a;

    internal static LcOpPropertyInfo** pgg(iz* a) =>
        *(LcOpPropertyInfo***)a;

    internal static void pgj(void* p) =>
        ssl(p, 24);

    internal static LcUName* pgn(LcOpPropertyInfo* a) =>
        *(LcUName**)a;

    /// <summary>
    /// Forwards key to tru on the memory viewed as LcUVoidPtrDict and returns tru's slot pointer
    /// unchanged.
    /// </summary>
    internal static void** pgr(rb* a, LcOaPathLink* key) =>
        tru((LcUVoidPtrDict*)a, (void*)key);

    internal static LcOpSelection* pgv(LcOpDiffResult* a) =>
        (LcOpSelection*)a;

    internal static LcUString* phd() =>
        (LcUString*)tsh();

    internal static LcUString* phe() =>
        (LcUString*)tsh();

    internal static LcUString* phk() =>
        (LcUString*)tsx();

    internal static LcUString* phl() =>
        (LcUString*)tsx();

    /// <summary>
    /// Moves other's 8-byte handle into a: a's old handle goes to szb, a takes other's value, and
    /// other is set to 0. Example: a holds H1 and other holds H2, giving szb(H1), a = H2, other =
    /// 0.
    /// </summary>
    internal static LcUWideString* nwb(LcUWideString* a, LcUWideString* other) {
        // The self check matters: without it a's handle would go to szb, be copied back onto
        // itself, and then be zeroed through other, leaving a holding 0.
        if (a != other) {
            szb(*(long*)a);
            *(long*)a = *(long*)other;
            *(long*)other = 0L;
        }
        return a;
    }
    /// <summary>
    /// Unlike oxz, the rule pointer x is stored as given, with no copy made.
    /// </summary>
    internal static LcOpRule** phq(qh* a, LcOpRule** position, LcOpRule* x) =>
        (LcOpRule**)szg((LcUVoidPtrVector*)a, (void**)position, (void*)x);

    /// <summary>
    /// Inserts at slot i, found as the buffer start plus i*8, storing the rule pointer itself.
    /// </summary>
    internal static void phr(LcOpRuleVec* a, int i, LcOpRule* rule) =>
        szg((LcUVoidPtrVector*)a, (void**)(i * 8L + *(long*)a), (void*)rule);

    internal static void phs(qh* a, LcOpRule* x) =>
        snt((LcUVoidPtrVector*)a, (void*)x);

    internal static void pht(LcOpRuleVec* a, LcOpRule* rule) =>
        snt((LcUVoidPtrVector*)a, (void*)rule);

    /// <summary>
    /// Passes the old rule to ttv with 1, then writes x into the same slot without copying it and
    /// without changing the vector's length.
    /// </summary>
    internal static void phu(qh* a, LcOpRule** position, LcOpRule* x) {
        LcOpRule* existing = *position;
        if (existing != null)
            ttv(existing, 1);
        *position = x;
    }
    /// <summary>
    /// Index form of phu, using the buffer-start-plus-i*8 slot.
    /// </summary>
    internal static void phv(LcOpRuleVec* a, int i, LcOpRule* rule) {
        var slot = (LcOpRule**)(i * 8L + *(long*)a);
        LcOpRule* existing = *slot;
        if (existing != null)
            ttv(existing, 1);
        *slot = rule;
    }
    /// <summary>
    /// Reads the rule before snx runs so ttv gets the pointer that was in the slot; a null entry
    /// skips ttv.
    /// </summary>
    internal static void phw(qh* a, LcOpRule** position) {
        LcOpRule* existing = *position;
        if (existing != null)
            ttv(existing, 1);
        snx((LcUVoidPtrVector*)a, (void**)position);
    }
    /// <summary>
    /// Index form of phw with the same slot arithmetic.
    /// </summary>
    internal static void phx(LcOpRuleVec* a, int i) {
        var slot = (LcOpRule**)(i * 8L + *(long*)a);
        LcOpRule* existing = *slot;
        if (existing != null)
            ttv(existing, 1);
        snx((LcUVoidPtrVector*)a, (void**)slot);
    }
    internal static void phy(LcOpRuleVec* a) =>
        pij((qh*)a);

    internal static int phz(qh* a, LcOpRule* to_find) =>
        tdx((LcUVoidPtrVector*)a, (void*)to_find);

    internal static int pia(LcOpRuleVec* a, LcOpRule* v) =>
        tdx((LcUVoidPtrVector*)a, (void*)v);

    /// <summary>
    /// Returns the address of slot n, not the rule stored there.
    /// </summary>
    internal static LcOpRule** pib(qh* a, int n) =>
        (LcOpRule**)(n * 8L + *(long*)a);

    internal static LcOpRule** pii(qh* a) =>
        *(LcOpRule***)a;

    internal static void pil(void* p) =>
        ssl(p, 24);

    internal static LcOpRuleParam** piy(rh* a) =>
        *(LcOpRuleParam***)a;

    internal static LcUString* pjn() =>
        (LcUString*)tuc();

    internal static LcUString* pjo() =>
        (LcUString*)tuc();

    internal static void pju(void* p) =>
        ssl(p, 216);

    internal static void* pjv(ulong size) =>
        sse(size, false);

    /// <summary>
    /// Flags live in the first 4 bytes as an int; the uint-to-int cast keeps all 32 bits, so
    /// 0x80000000 is stored as int.MinValue and pkd turns it back into 0x80000000.
    /// </summary>
    internal static void pkc(LcOpFileResolver* a, uint flags) =>
        *(int*)a = (int)flags;

    internal static uint pkd(LcOpFileResolver* a) =>
        (uint)(*(int*)a);

    /// <summary>
    /// Does nothing, as do pkm through pko; pkp below reports false without reading the handler.
    /// </summary>
    internal static void pkl(LcOpAutoSaveHandler* a) {
    }
    internal static void pkm(LcOpAutoSaveHandler* a) {
    }
    internal static void pkn(LcOpAutoSaveHandler* a) {
    }
    internal static void pko(LcOpAutoSaveHandler* a) {
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool pkp(LcOpAutoSaveHandler* a) =>
        false;

    internal static LcOpGizmo** pks(iy* a) =>
        *(LcOpGizmo***)a;

    internal static void pkv(void* p) =>
        ssl(p, 24);

    /// <summary>
    /// Ignores both arguments, as do pla and plf for their notify types.
    /// </summary>
    internal static void pkz(LcOpSimulationSourceGUINotify* a, LcOpAnimationControllerBase* player) {
    }
    internal static void pla(LcOpSimulationSourceGUINotify* a) {
    }
    internal static void plf(LcOpSwigSimulationSourceNotify* a, LcOpSimulationEvent.Type type) {
    }
    /// <summary>
    /// Returns false without reading the handler; plo and plt do the same, and plp through pls do
    /// nothing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool plm(LcOpSwigTargetHandler* a) =>
        false;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool plo(LcOpSwigTargetHandler* a, LcOaFragment* fragment) =>
        false;

    internal static void plp(LcOpSwigTargetHandler* a) {
    }
    internal static void plq(LcOpSwigTargetHandler* a, LcLTransform3f* transform) {
    }
    internal static void plr(LcOpSwigTargetHandler* a) {
    }
    internal static void pls(LcOpSwigTargetHandler* a, LcLTransform3f* transform) {
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool plt(LcOpSwigTargetHandler* a) =>
        false;

    internal static LcUString* pma() =>
        (LcUString*)tyh();

    internal static LcUString* pmb() =>
        (LcUString*)tyh();

    internal static LcLTransform3f** pmj(qk* a) =>
        *(LcLTransform3f***)a;

    internal static void pmn(void* p) =>
        ssl(p, 256);

    internal static void* pmo(ulong size) =>
        sse(size, false);

    internal static void pmp(void* p) =>
        ssl(p, 72);

    internal static void* pmq(ulong size) =>
        sse(size, false);

    /// <summary>
    /// Reads the first 8 bytes of the holder as the animation set pointer.
    /// </summary>
    internal static LcOpAnimSet* pms(iv* a) =>
        *(LcOpAnimSet**)a;

    internal static void pmy(void* p) =>
        ssl(p, 72);

    internal static void* pmz(ulong size) =>
        sse(size, false);

    /// <summary>
    /// Appends the observer pointer itself, not a copy.
    /// </summary>
    internal static void pna(ix* a, LcOpAnimationControllerObserver* x) =>
        snt((LcUVoidPtrVector*)a, (void*)x);

    internal static void pnf(void* p) =>
        ssl(p, 24);

    internal static void* pnk(ulong size) =>
        sse(size, false);

    internal static void pnl(void* p) =>
        ssl(p, 112);

    /// <summary>
    /// Writes the flag into the first byte; pnr reads it back and treats any nonzero byte as true.
    /// </summary>
    internal static void pnq(LcOpAnimationKeyFrameContext* a, [MarshalAs(UnmanagedType.U1)] bool value) =>
        *(bool*)a = value;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool pnr(LcOpAnimationKeyFrameContext* a) =>
        *(byte*)a is not 0;

    internal static void pns(iw* a) =>
        snw((LcUVoidPtrVector*)a);

    internal static void pnu(void* p) =>
        ssl(p, 24);

    internal static void* pnx(ulong size) =>
        sse(size, false);

    internal static void pny(void* p) =>
        ssl(p, 8);

    /// <summary>
    /// Passes ptr to ucw only when it is non-null and never reads or changes the holder a.
    /// </summary>
    internal static void pnz(iv* a, LcOpAnimSet* ptr) {
        if (ptr != null)
            ucw((LcOpAnimBase*)ptr);
    }
    /// <summary>
    /// Reads the pointer the holder keeps at offset 0 and passes it to ucw when non-null; the
    /// holder's field is left as it is.
    /// </summary>
    internal static void poa(iv* a) {
        LcOpAnimSet* animSet = *(LcOpAnimSet**)a;
        if (animSet != null)
            ucw((LcOpAnimBase*)animSet);
    }
    /// <summary>
    /// Each animation is viewed as LcOpAnimation and its key frame as LcOpKeyFrame, so ppk, ppm and
    /// ppo share one ucf path.
    /// </summary>
    internal static void ppk(LcOpSectionAnimation* a, LcOpSectionKeyFrame* frame) =>
        ucf((LcOpAnimation*)a, (LcOpKeyFrame*)frame);

    internal static void ppm(LcOpCameraAnimation* a, LcOpCameraKeyFrame* frame) =>
        ucf((LcOpAnimation*)a, (LcOpKeyFrame*)frame);

    internal static void ppo(LcOpSavedViewAnimation* a, LcOpSavedViewKeyFrame* frame) =>
        ucf((LcOpAnimation*)a, (LcOpKeyFrame*)frame);

    /// <summary>
    /// Same pattern as pnz: a null ptr is skipped, otherwise it goes to ucw, and a is untouched.
    /// </summary>
    internal static void pps(ir* a, LcOpViewAnimation* ptr) {
        if (ptr != null)
            ucw((LcOpAnimBase*)ptr);
    }
    internal static void ppt(ir* a) {
        LcOpViewAnimation* animation = *(LcOpViewAnimation**)a;
        if (animation != null)
            ucw((LcOpAnimBase*)animation);
    }
    internal static void ppy(iq* a, LcOpAnimation* ptr) {
        if (ptr != null)
            ucw((LcOpAnimBase*)ptr);
    }
    /// <summary>
    /// Reads the stored animation from offset 0 and passes it to ucw when non-null, leaving the
    /// field set.
    /// </summary>
    internal static void ppz(iq* a) {
        LcOpAnimation* animation = *(LcOpAnimation**)a;
        if (animation != null)
            ucw((LcOpAnimBase*)animation);
    }
    /// <summary>
    /// Returns the address of key frame slot n, the buffer start plus n*8.
    /// </summary>
    internal static LcOpKeyFrame** pqf(io* a, int n) =>
        (LcOpKeyFrame**)(n * 8L + *(long*)a);

    internal static LcOpKeyFrame** prg(io* a) =>
        *(LcOpKeyFrame***)a;

    internal static void prj(void* p) =>
        ssl(p, 24);

    internal static void* pru(ulong size) =>
        sse(size, false);

    internal static LcOpBoolLineItem** prx(rp* a) =>
        *(LcOpBoolLineItem***)a;

    internal static void psa(void* p) =>
        ssl(p, 24);

    internal static void* psb(ulong size) =>
        sse(size, false);

    internal static void psc(void* p) =>
        ssl(p, 16);

    internal static LcOpBoolASTNode* psd(im* a) =>
        *(LcOpBoolASTNode**)a;

    /// <summary>
    /// A non-null node is passed to psi as LcOpBoolRefCountedBase; the holder is neither read nor
    /// changed.
    /// </summary>
    internal static void pse(im* a, LcOpBoolASTNode* ptr) {
        if (ptr != null)
            psi((LcOpBoolRefCountedBase*)ptr);
    }
    /// <summary>
    /// Reads the node pointer from the holder's first 8 bytes and passes it to psi when non-null.
    /// </summary>
    internal static void psf(im* a) {
        LcOpBoolASTNode* node = *(LcOpBoolASTNode**)a;
        if (node != null)
            psi((LcOpBoolRefCountedBase*)node);
    }
    /// <summary>
    /// Returns false without touching display_data; psk likewise returns false and leaves both
    /// bounds unset.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool psj(LcUOptionValidator* a, LcUOptionSet* set, int index, LcUData* display_data) =>
        false;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool psk(LcUOptionValidator* a, LcUOptionSet* set, int index, LcUData* min_valid, LcUData* max_valid) =>
        false;

    /// <summary>
    /// Accepts every value: returns true without reading data or writing error_msg.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool psl(LcUOptionValidator* a, LcUOptionSet* set, int index, LcUData* data, LcUWideStringBuffer* error_msg) =>
        true;

    internal static void psm(void* p) =>
        ssl(p, 16);

    internal static void psp(void* p) =>
        ssl(p, 16);

    internal static void* psq(ulong size) =>
        sse(size, false);

    internal static void psr(void* p) =>
        ssl(p, 24);

    internal static void* pss(ulong size) =>
        sse(size, false);

    /// <summary>
    /// A non-null option set is passed to uhd viewed as LcUOptionSet; a null one is skipped.
    /// </summary>
    internal static void pst(il* a, LcOpOptionSet* ptr) {
        if (ptr != null)
            uhd((LcUOptionSet*)ptr);
    }
    internal static void psu(il* a) {
        LcOpOptionSet* optionSet = *(LcOpOptionSet**)a;
        if (optionSet != null)
            uhd((LcUOptionSet*)optionSet);
    }
    internal static void psw(void* p) =>
        ssl(p, 80);

    /// <summary>
    /// Sets the first 8 bytes to 0 before qxq runs, so the field holds 0 rather than whatever the
    /// memory held, then returns a for chaining.
    /// </summary>
    internal static LcUString* psy(LcUString* a, sbyte* s) {
        *(long*)a = 0L;
        qxq(a, s);
        return a;
    }
    internal static void pta(void* p) =>
        ssl(p, 64);

    internal static LcUOptionData** ptd(rs* a) =>
        *(LcUOptionData***)a;

    internal static void pth(void* p) =>
        ssl(p, 128);

    internal static void* pti(ulong size) =>
        sse(size, false);

    internal static LcOpElementItemPath** ptl(ik* a) =>
        *(LcOpElementItemPath***)a;

    internal static void pto(void* p) =>
        ssl(p, 24);

    /// <summary>
    /// The path is taken to begin with its string, so the path pointer is returned as a string
    /// pointer.
    /// </summary>
    internal static LcUString* ptp(LcOpElementItemPath* a) =>
        (LcUString*)a;

    /// <summary>
    /// Reports true when the 8-byte value at offset 0 is 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool pts(LcUWideString* a) =>
        *(long*)a is 0;

    internal static LcUString* ptz() =>
        (LcUString*)ufj();

    internal static LcUString* pua() =>
        (LcUString*)ufj();

    /// <summary>
    /// Returns null without creating anything; puh does the same.
    /// </summary>
    internal static HWND__* pug(LcOpClicUI* a, int height, int width, int position) => null;

    internal static HWND__* puh(LcOpClicUI* a, int height, int width, int position) => null;

    /// <summary>
    /// Does nothing, as do puj through pur, whatever windows or UI objects are passed.
    /// </summary>
    internal static void pui(LcOpClicUI* a, HWND__* main_window) {
    }
    internal static void puj(LcOpClicUI* a, sbyte* id, HWND__* parent_window, HWND__* dialog_window, HWND__* html_render_window, HWND__* owner_window, [MarshalAs(UnmanagedType.U1)] bool stuck_to_owner, int position) {
    }
    internal static void puk(LcOpClicUI* a, HWND__* hwnd) {
    }
    internal static void pul(LcOpClicUI* a, LcOpSecurityTemporalUI* temp_ui) {
    }
    internal static void pum(LcOpClicUI* a, LcOpSecurityFixedUI* fixed_ui) {
    }
    internal static void pun(LcOpClicUI* a) {
    }
    internal static void puo(LcOpClicUI* a) {
    }
    internal static void pup(LcOpClicUI* a) {
    }
    internal static void puq(LcOpClicUI* a) {
    }
    internal static void pur(LcOpClicUI* a) {
    }
    /// <summary>
    /// Returns the address of menu item slot n, the buffer start plus n*8.
    /// </summary>
    internal static LcOpSecurityUIMenuItem** put(rv* a, int n) =>
        (LcOpSecurityUIMenuItem**)(n * 8L + *(long*)a);

    /// <summary>
    /// Any nonzero first byte counts as true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool pvc(LcOpSecurityFixedUI* a) =>
        *(byte*)a is not 0;

    internal static LcOpSecurityUIMenuItem** pvh(rv* a) =>
        *(LcOpSecurityUIMenuItem***)a;

    internal static char* pvl(LcOpSecurityUIMenuItem* a) =>
        *(char**)a;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool pwa(LcOpSecurityTemporalUI* a) =>
        *(byte*)a is not 0;

    internal static char* pwi(LcOpSecurityUIStyle* a) =>
        *(char**)a;

    internal static LcOpSecurityTemporalUIColor* pwn(LcOpSecurityTemporalUIElementColors* a) =>
        (LcOpSecurityTemporalUIColor*)a;

    internal static LcOpSecurityTemporalUIElementColors* pwo(LcOpSecurityTemporalUIElementColors* a) =>
        a;

    internal static void pwp(LcOpSecurityTemporalUIElementColors* a) {
    }
    /// <summary>
    /// The colour value is the int at offset 0 reinterpreted as uint, keeping all 32 bits.
    /// </summary>
    internal static uint pwt(LcOpSecurityTemporalUIColor* a) =>
        (uint)(*(int*)a);

    internal static LcOpSecurityTemporalUIColor* pwu(LcOpSecurityTemporalUIColor* a) =>
        a;

    internal static void pwv(LcOpSecurityTemporalUIColor* a) {
    }
    /// <summary>
    /// Returns true without reading the plugin.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool pwz(LcOpExportPlugin* a) =>
        true;

    /// <summary>
    /// Forwards the 8-byte value at offset 0 of s to the pxc overload that takes a long.
    /// </summary>
    internal static void pxc(LcUWideStringBuffer* a, LcUWideString* s) =>
        pxc(a, *(long*)s);

    internal static void pxf(ql* a, LcUOptionSet* ptr) {
        if (ptr != null)
            uhd(ptr);
    }
    internal static void pxg(ql* a) {
        LcUOptionSet* optionSet = *(LcUOptionSet**)a;
        if (optionSet != null)
            uhd(optionSet);
    }
    /// <summary>
    /// Sets the holder's pointer field to 0 and returns a, so the holder starts out empty.
    /// </summary>
    internal static ql* pxh(ql* a) {
        *(long*)a = 0L;
        return a;
    }
    /// <summary>
    /// Forwards both lists to pxk and returns the left operand so calls can be chained.
    /// </summary>
    internal static LcOpCommentList* pxl(LcOpCommentList* a, LcOpCommentList* A_0) {
        pxk((ry*)a, (ry*)A_0);
        return a;
    }
    internal static LcUString* pxs() =>
        (LcUString*)uig();

    internal static LcUString* pxt() =>
        (LcUString*)uig();

    internal static LcUString* pxy() =>
        (LcUString*)uik();

    internal static LcUString* pyd() =>
        (LcUString*)ujd();

    internal static LcUString* pyi() =>
        (LcUString*)ujz();

    internal static LcUString* pyo() =>
        (LcUString*)ukb();

    internal static LcUString* pyp() =>
        (LcUString*)ukb();

    /// <summary>
    /// Swaps the argument order: the set goes first to ukl, then the state.
    /// </summary>
    internal static void pyt(LcOpState* state, LcOpSelectionSet* set) =>
        ukl(set, state);

    internal static LcUString* pzh() =>
        (LcUString*)ukf();

    internal static LcUString* pzi() =>
        (LcUString*)ukf();

    internal static LcUString* pzs() =>
        (LcUString*)ukj();

    internal static LcOpSelection* qaa(LcOpImplicitSelection* a) =>
        (LcOpSelection*)a;

    internal static void qah(void* p) =>
        ssl(p, 304);

    internal static void* qai(ulong size) =>
        sse(size, false);

    /// <summary>
    /// Forwards the flag to uyo on the same memory viewed as LcOpSelection.
    /// </summary>
    internal static void qaj(LcOpImplicitSelection* a, [MarshalAs(UnmanagedType.U1)] bool b) =>
        uyo((LcOpSelection*)a, b);

    internal static LcUString* qan() =>
        (LcUString*)ukp();

    internal static LcUString* qao() =>
        (LcUString*)ukp();

    internal static LcUString* qat() =>
        (LcUString*)ukv();

    internal static LcUString* qbc() =>
        (LcUString*)uky();

    internal static LcUString* qbf() =>
        (LcUString*)ula();

    /// <summary>
    /// Passes 0L as the second argument to ulf and forwards the rest in order; qbp, qbs and qbu do
    /// the same with ulg, ulh and uli.
    /// </summary>
    internal static LcOpSavedItemsElement.Status qbn(LcOpState* state, int class_index, LcOpGroupItem* parent, int index, LcOpSavedItem* item) =>
        ulf(state, 0L, class_index, parent, index, item);

    internal static LcOpSavedItemsElement.Status qbp(LcOpState* state, int class_index, LcOpGroupItem* parent, int index, LcOpSavedItem* item) =>
        ulg(state, 0L, class_index, parent, index, item);

    internal static LcOpSavedItemsElement.Status qbs(LcOpState* state, int class_index, LcOpGroupItem* parent, int index) =>
        ulh(state, 0L, class_index, parent, index);

    internal static LcOpSavedItemsElement.Status qbu(LcOpState* state, int class_index, LcOpGroupItem* parent, int index, LcOpSavedItem* item) =>
        uli(state, 0L, class_index, parent, index, item);

    internal static LcUString* qce() =>
        (LcUString*)ulk();

    internal static LcUString* qcf() =>
        (LcUString*)ulk();

    internal static void qdb(void* p) =>
        ssl(p, 144);

    internal static void* qdc(ulong size) =>
        sse(size, false);

    internal static void qdf(void* p) =>
        ssl(p, 120);

    internal static void* qdg(ulong size) =>
        sse(size, false);

    /// <summary>
    /// Calls ssl with 1608 for a block of that size; the other ssl wrappers likewise each pass one
    /// fixed size.
    /// </summary>
    internal static void qdk(void* p) =>
        ssl(p, 1608);

    internal static void* qdl(ulong size) =>
        sse(size, false);

    internal static void* qds(ulong size) =>
        sse(size, false);

    internal static void qdu(void* p) =>
        ssl(p, 96);

    internal static void* qea(ulong size) =>
        sse(size, false);

    /// <summary>
    /// Passes the ellipse to umu viewed as LcOpRedline; qem does the same for arrows.
    /// </summary>
    internal static void qeb(LcOpRedlineEllipse* a) =>
        umu((LcOpRedline*)a);

    internal static void qec(void* p) =>
        ssl(p, 72);

    internal static void* qee(ulong size) =>
        sse(size, false);

    internal static void qef(void* p) =>
        ssl(p, 64);

    /// <summary>
    /// Appends pnt by forwarding it to nat with the list viewed through nat's parameter type.
    /// </summary>
    internal static void qeg(LcOpRedlinePointList* a, LcLPos2f* pnt) =>
        nat((hy*)a, pnt);

    /// <summary>
    /// Forwards the list to umg viewed as LcLPos2fList.
    /// </summary>
    internal static void qei(LcOpRedlinePointList* a) =>
        umg((LcLPos2fList*)a);

    internal static void* qel(ulong size) =>
        sse(size, false);

    internal static void qem(LcOpRedlineArrow* a) =>
        umu((LcOpRedline*)a);
}

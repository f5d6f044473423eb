// Stands in for the host's take-off naming data behind part 024's LcTkUtility: the native slots
// that hold the take-off database's table, column, view, prefix and function names, and the view
// and reference-column name functions. The host's take-off database cannot be had: each slot
// holds a pointer to an empty name, and the functions answer an empty name.
public static unsafe partial class Module1
{
    private static readonly char* s_noName = NoName();

    private static char* NoName()
    {
        char* name = (char*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(char));
        *name = '\0';
        return name;
    }

    private static char** NameSlot()
    {
        char** slot = (char**)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(char*));
        *slot = s_noName;
        return slot;
    }

    public static char* bpf(LcTkUtility.ConfigTableName table) { return s_noName; }
    public static char* bpd(LcTkUtility.ConfigTableName parent, LcTkUtility.ConfigTableName child) { return s_noName; }

    public static readonly char** ajp = NameSlot();
    public static readonly char** ajq = NameSlot();
    public static readonly char** ajr = NameSlot();
    public static readonly char** ajs = NameSlot();
    public static readonly char** ajt = NameSlot();
    public static readonly char** aju = NameSlot();
    public static readonly char** ajv = NameSlot();
    public static readonly char** ajw = NameSlot();
    public static readonly char** ajx = NameSlot();
    public static readonly char** ajy = NameSlot();
    public static readonly char** ajz = NameSlot();
    public static readonly char** aka = NameSlot();
    public static readonly char** akb = NameSlot();
    public static readonly char** akc = NameSlot();
    public static readonly char** akd = NameSlot();
    public static readonly char** ake = NameSlot();
    public static readonly char** akf = NameSlot();
    public static readonly char** akg = NameSlot();
    public static readonly char** akh = NameSlot();
    public static readonly char** aki = NameSlot();
    public static readonly char** akj = NameSlot();
    public static readonly char** akk = NameSlot();
    public static readonly char** akl = NameSlot();
    public static readonly char** akm = NameSlot();
    public static readonly char** akn = NameSlot();
    public static readonly char** ako = NameSlot();
    public static readonly char** akp = NameSlot();
    public static readonly char** akq = NameSlot();
    public static readonly char** akr = NameSlot();
    public static readonly char** aks = NameSlot();
    public static readonly char** akt = NameSlot();
    public static readonly char** aku = NameSlot();
    public static readonly char** akv = NameSlot();
    public static readonly char** akw = NameSlot();
    public static readonly char** akx = NameSlot();
    public static readonly char** aky = NameSlot();
    public static readonly char** akz = NameSlot();
    public static readonly char** ala = NameSlot();
    public static readonly char** alb = NameSlot();
    public static readonly char** alc = NameSlot();
    public static readonly char** ald = NameSlot();
    public static readonly char** ale = NameSlot();
    public static readonly char** alf = NameSlot();
    public static readonly char** alg = NameSlot();
    public static readonly char** alh = NameSlot();
    public static readonly char** ali = NameSlot();
    public static readonly char** alj = NameSlot();
    public static readonly char** alk = NameSlot();
    public static readonly char** all = NameSlot();
    public static readonly char** alm = NameSlot();
    public static readonly char** aln = NameSlot();
    public static readonly char** alo = NameSlot();
    public static readonly char** alp = NameSlot();
    public static readonly char** alq = NameSlot();
    public static readonly char** alr = NameSlot();
    public static readonly char** als = NameSlot();
    public static readonly char** alt = NameSlot();
    public static readonly char** alu = NameSlot();
    public static readonly char** alv = NameSlot();
    public static readonly char** alw = NameSlot();
    public static readonly char** alx = NameSlot();
    public static readonly char** aly = NameSlot();
    public static readonly char** alz = NameSlot();
    public static readonly char** ama = NameSlot();
    public static readonly char** amb = NameSlot();
    public static readonly char** amc = NameSlot();
    public static readonly char** amd = NameSlot();
    public static readonly char** ame = NameSlot();
    public static readonly char** amf = NameSlot();
    public static readonly char** amg = NameSlot();
    public static readonly char** amh = NameSlot();
    public static readonly char** ami = NameSlot();
    public static readonly char** amj = NameSlot();
    public static readonly char** amk = NameSlot();
    public static readonly char** aml = NameSlot();
    public static readonly char** amm = NameSlot();
    public static readonly char** amn = NameSlot();
    public static readonly char** amo = NameSlot();
    public static readonly char** amp = NameSlot();
    public static readonly char** amq = NameSlot();
    public static readonly char** amr = NameSlot();
    public static readonly char** ams = NameSlot();
    public static readonly char** amt = NameSlot();
    public static readonly char** amu = NameSlot();
    public static readonly char** amv = NameSlot();
    public static readonly char** amw = NameSlot();
    public static readonly char** amx = NameSlot();
    public static readonly char** amy = NameSlot();
    public static readonly char** amz = NameSlot();
    public static readonly char** ana = NameSlot();
    public static readonly char** anb = NameSlot();
    public static readonly char** anc = NameSlot();
    public static readonly char** ane = NameSlot();
    public static readonly char** anf = NameSlot();
    public static readonly char** ang = NameSlot();
    public static readonly char** anh = NameSlot();
    public static readonly char** ani = NameSlot();
    public static readonly char** anj = NameSlot();
    public static readonly char** ank = NameSlot();
    public static readonly char** anl = NameSlot();
    public static readonly char** anm = NameSlot();
    public static readonly char** ann = NameSlot();
    public static readonly char** ano = NameSlot();
    public static readonly char** anp = NameSlot();
    public static readonly char** anq = NameSlot();
    public static readonly char** anr = NameSlot();
    public static readonly char** ans = NameSlot();
    public static readonly char** ant = NameSlot();
    public static readonly char** anu = NameSlot();
    public static readonly char** anv = NameSlot();
    public static readonly char** anw = NameSlot();
    public static readonly char** anx = NameSlot();
    public static readonly char** any = NameSlot();
    public static readonly char** anz = NameSlot();
    public static readonly char** aoa = NameSlot();
}

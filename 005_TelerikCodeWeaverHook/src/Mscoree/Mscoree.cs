/*
 * Declares COM interop bindings for the CLR's unmanaged hosting object, so managed code can create
 * a runtime host, start it, and work with application domains, garbage collection settings, IL
 * validation and debugger hooks. Writing `new CorRuntimeHost()` is redirected by the CoClass
 * attribute to CorRuntimeHostClass, whose extern methods are dispatched to the native object
 * through the interfaces that class lists. The structs carry GC statistics and verification error
 * details across the boundary with fixed sequential layouts. The callback interfaces are
 * implemented by the caller and handed to the host through ICorConfiguration or Validate, after
 * which the native side calls back into them. No member has a managed body, so all behavior lives
 * in the native runtime.
 */
using System;
using System.Runtime.InteropServices;

namespace Telerik.CodeWeaver.Hook.Mscoree
{
    /// <summary>
    /// The creatable COM class behind CorRuntimeHost. Because it is ComImport with only extern
    /// InternalCall members, the runtime creates the native object by this class GUID. Each call is
    /// then routed to the vtable of whichever listed interface declares a matching member. The
    /// order of members inside the class does not affect dispatch; only the interface declarations
    /// fix slot positions.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.GuidAttribute("CB2F6723-AB3A-11D2-9C40-00C04FA30A3E")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    internal class CorRuntimeHostClass : CorRuntimeHost, ICorRuntimeHost, IGCHost, ICorConfiguration, IValidator, IDebuggerInfo
    {
        /// <summary>
        /// These members mirror ICorRuntimeHost. Keep each signature identical to its interface
        /// counterpart, or the class method no longer maps onto that interface slot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CreateLogicalThreadState();
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void DeleteLogicalThreadState();
        /// <summary>
        /// The cookie is passed by ref with In, so the marshaler sends a pointer to the caller's
        /// uint rather than a copy of the value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SwitchInLogicalThreadState([System.Runtime.InteropServices.InAttribute()] ref System.UInt32 pFiberCookie);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SwitchOutLogicalThreadState([System.Runtime.InteropServices.OutAttribute()] System.IntPtr pFiberCookie);
        /// <summary>
        /// The lock count comes back through the out parameter. No member uses PreserveSig, so a
        /// failing HRESULT from any call in this file surfaces as an exception, not a return code.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void LocksHeldByLogicalThread(out System.UInt32 pCount);
        /// <summary>
        /// Both the file handle and the mapped address cross as raw IntPtr values. Nothing in this
        /// file wraps or releases them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void MapFile([System.Runtime.InteropServices.InAttribute()] System.IntPtr hFile, out System.IntPtr hMapAddress);
        /// <summary>
        /// Returns an ICorConfiguration for the same host. The class also exposes those
        /// configuration methods directly further down.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetConfiguration([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out ICorConfiguration pConfiguration);
        /// <summary>
        /// Start brings up the runtime inside the host object. Domain calls such as
        /// GetDefaultDomain are normally made only after it succeeds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Start();
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Stop();
        /// <summary>
        /// The friendly name is marshaled as a null-terminated UTF-16 string (LPWStr). The new
        /// domain comes back as an IUnknown held in a plain object, and the caller must cast it to
        /// a usable type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CreateDomain([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pwzFriendlyName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pIdentityArray, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pAppDomain);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetDefaultDomain([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pAppDomain);
        /// <summary>
        /// Enumeration is handle based. The IntPtr from EnumDomains is opaque to managed code and
        /// must be passed unchanged to each NextDomain call, then released with CloseEnum.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnumDomains(out System.IntPtr hEnum);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void NextDomain([System.Runtime.InteropServices.InAttribute()] System.IntPtr hEnum, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pAppDomain);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CloseEnum([System.Runtime.InteropServices.InAttribute()] System.IntPtr hEnum);
        /// <summary>
        /// The setup and evidence arguments are the IUnknown objects produced by CreateDomainSetup
        /// and CreateEvidence. Create those first, then pass them here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CreateDomainEx([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pwzFriendlyName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pSetup, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pEvidence, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pAppDomain);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CreateDomainSetup([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pAppDomainSetup);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CreateEvidence([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pEvidence);
        /// <summary>
        /// Takes the same IUnknown domain object that CreateDomain, CreateDomainEx,
        /// GetDefaultDomain or NextDomain returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UnloadDomain([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pAppDomain);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CurrentDomain([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pAppDomain);

        /// <summary>
        /// IGCHost members start here. Both limits cross as 32-bit unsigned values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetGCStartupLimits([System.Runtime.InteropServices.InAttribute()] uint SegmentSize, [System.Runtime.InteropServices.InAttribute()] uint MaxGen0Size);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Collect([System.Runtime.InteropServices.InAttribute()] int Generation);
        /// <summary>
        /// The struct is passed by ref with In and Out, so it is copied to native memory and back
        /// again. Anything the caller sets in it, such as Flags, goes in with the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetStats([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref _COR_GC_STATS pStats);
        /// <summary>
        /// Uses the same uint cookie type as SwitchInLogicalThreadState and fills a
        /// _COR_GC_THREAD_STATS in place.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetThreadStats([System.Runtime.InteropServices.InAttribute()] ref System.UInt32 pFiberCookie, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref _COR_GC_THREAD_STATS pStats);
        /// <summary>
        /// ComAliasName only records the ULONG_PTR alias. The parameter itself is marshaled as a
        /// 32-bit uint.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetVirtualMemLimit([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("Telerik.CodeWeaver.Hook.Mscorlib.ULONG_PTR")] uint sztMaxVirtualMemMB);

        /// <summary>
        /// ICorConfiguration members start here. A managed object passed in is marshaled as a COM
        /// interface, so the native runtime calls it through a COM-callable wrapper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetGCThreadControl([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] IGCThreadControl pGCThreadControl);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetGCHostControl([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] IGCHostControl pGCHostControl);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetDebuggerThreadControl([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] IDebuggerThreadControl pDebuggerThreadControl);
        /// <summary>
        /// The special thread is identified by a native thread id passed as uint.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void AddDebuggerSpecialThread([System.Runtime.InteropServices.InAttribute()] uint dwSpecialThreadId);

        /// <summary>
        /// The image travels as `ref byte` plus ulSize. Callers pass the first element of a byte
        /// array, which the marshaler pins and hands over as a pointer, so ulSize must not exceed
        /// that array's length. Example: for a 4096-byte buffer, pass ref data[0] and 4096.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Validate([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] IVEHandler veh, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pAppDomain, [System.Runtime.InteropServices.InAttribute()] uint ulFlags, [System.Runtime.InteropServices.InAttribute()] uint ulMaxError, [System.Runtime.InteropServices.InAttribute()] uint Token, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string fileName, [System.Runtime.InteropServices.InAttribute()] ref byte pe, [System.Runtime.InteropServices.InAttribute()] uint ulSize);
        /// <summary>
        /// hVECode is marshaled as an HRESULT (UnmanagedType.Error), and the tag_VerError context
        /// goes by value. The argument array crosses as a SAFEARRAY of VARIANTs, and ulMaxLength
        /// bounds how much text the native side may produce.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void FormatEventInfo([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Error)] int hVECode, [System.Runtime.InteropServices.InAttribute()] tag_VerError Context, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string msg, [System.Runtime.InteropServices.InAttribute()] uint ulMaxLength, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] psa);

        /// <summary>
        /// The BOOL result is written to an int: nonzero means attached, zero means not attached.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void IsDebuggerAttached(out int pbAttached);
    }

    /// <summary>
    /// Vtable order is the contract. After IUnknown's three slots, CreateLogicalThreadState is slot
    /// 3 and CurrentDomain is slot 21, across 19 methods. Inserting, removing or reordering any
    /// member shifts every later slot, and calls would land on the wrong native method.
    /// ComConversionLoss marks that some signature detail was lost when this was converted from a
    /// type library.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("CB2F6722-AB3A-11D2-9C40-00C04FA30A3E")]
    [ComImport()]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [ComConversionLoss()]
    internal interface ICorRuntimeHost
    {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateLogicalThreadState();
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DeleteLogicalThreadState();
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SwitchInLogicalThreadState([System.Runtime.InteropServices.InAttribute()] ref System.UInt32 pFiberCookie);
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SwitchOutLogicalThreadState([System.Runtime.InteropServices.OutAttribute()] System.IntPtr pFiberCookie);
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LocksHeldByLogicalThread(out System.UInt32 pCount);
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void MapFile([System.Runtime.InteropServices.InAttribute()] System.IntPtr hFile, out System.IntPtr hMapAddress);
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetConfiguration([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out ICorConfiguration pConfiguration);
		/// <summary>
		/// Start and Stop occupy slots 10 and 11. Their position between GetConfiguration and
		/// CreateDomain must stay as declared.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Start();
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Stop();
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateDomain([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pwzFriendlyName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pIdentityArray, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pAppDomain);
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDefaultDomain([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pAppDomain);
		/// <summary>
		/// Enumeration spans three consecutive slots, 14 to 16, in the order of open, advance,
		/// close.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnumDomains(out System.IntPtr hEnum);
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void NextDomain([System.Runtime.InteropServices.InAttribute()] System.IntPtr hEnum, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pAppDomain);
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CloseEnum([System.Runtime.InteropServices.InAttribute()] System.IntPtr hEnum);
		/// <summary>
		/// CreateDomainEx sits at slot 17, after CloseEnum and before the setup and evidence
		/// factories it depends on.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateDomainEx([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pwzFriendlyName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pSetup, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pEvidence, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pAppDomain);
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateDomainSetup([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pAppDomainSetup);
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateEvidence([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pEvidence);
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UnloadDomain([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pAppDomain);
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CurrentDomain([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pAppDomain);
    }

    /// <summary>
    /// GC host interface with five slots, from 3 (SetGCStartupLimits) to 7 (SetVirtualMemLimit).
    /// CorRuntimeHostClass reaches these members by casting to this interface.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("FAC34F6E-0DCD-47B5-8021-531BC5ECCA63")]
    [ComImport()]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IGCHost
    {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetGCStartupLimits([System.Runtime.InteropServices.InAttribute()] uint SegmentSize, [System.Runtime.InteropServices.InAttribute()] uint MaxGen0Size);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Collect([System.Runtime.InteropServices.InAttribute()] int Generation);
        /// <summary>
        /// Passed by ref with In and Out, so the 52-byte _COR_GC_STATS layout below must match the
        /// native struct exactly for the copy back to land correctly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetStats([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref _COR_GC_STATS pStats);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetThreadStats([System.Runtime.InteropServices.InAttribute()] ref System.UInt32 pFiberCookie, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref _COR_GC_THREAD_STATS pStats);
        /// <summary>
        /// As on the class, the ULONG_PTR alias is recorded only as metadata; the value crosses as
        /// uint.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetVirtualMemLimit([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("Telerik.CodeWeaver.Hook.Mscorlib.ULONG_PTR")] uint sztMaxVirtualMemMB);
    }

    /// <summary>
    /// Verification interface with two slots. Validate receives an IVEHandler whose VEHandler
    /// method takes the same error code, context struct and VARIANT array that FormatEventInfo
    /// turns into text, so one handler and one formatter work as a pair.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("63DF8730-DC81-4062-84A2-1FF943F59FAC")]
    [ComImport()]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IValidator
    {
        /// <summary>
        /// The image buffer and its length must agree, as described on the class member. fileName
        /// crosses as LPWStr.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Validate([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] IVEHandler veh, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pAppDomain, [System.Runtime.InteropServices.InAttribute()] uint ulFlags, [System.Runtime.InteropServices.InAttribute()] uint ulMaxError, [System.Runtime.InteropServices.InAttribute()] uint Token, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string fileName, [System.Runtime.InteropServices.InAttribute()] ref byte pe, [System.Runtime.InteropServices.InAttribute()] uint ulSize);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void FormatEventInfo([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Error)] int hVECode, [System.Runtime.InteropServices.InAttribute()] tag_VerError Context, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string msg, [System.Runtime.InteropServices.InAttribute()] uint ulMaxLength, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] psa);
    }

    /// <summary>
    /// Implemented by the caller, not by the host. The native side calls VEHandler at slot 3 and
    /// SetReporterFtn at slot 4, so a managed implementation must keep this member order.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("856CA1B2-7DAB-11D3-ACEC-00C04F86C309")]
    [ComImport()]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IVEHandler
    {
        /// <summary>
        /// Receives one verification error: code as HRESULT, tag_VerError by value, and extra
        /// arguments as a SAFEARRAY of VARIANTs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void VEHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Error)] int VECode, [System.Runtime.InteropServices.InAttribute()] tag_VerError Context, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] psa);
        /// <summary>
        /// The reporter function pointer crosses as a 64-bit integer rather than as a delegate, so
        /// no managed callback is kept alive by this call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetReporterFtn([System.Runtime.InteropServices.InAttribute()] long lFnPtr);
    }

    /// <summary>
    /// With Pack 4 and only 4-byte fields, no padding is inserted: 4 (Flags) + 4 (ExplicitGCCount)
    /// + 12 (three inline counts) + 8 × 4 for the remaining fields gives 52 bytes. Adding, removing
    /// or retyping a field changes that size and every later offset.
    /// </summary>
    [StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
    internal struct _COR_GC_STATS
    {
        /// <summary>
        /// Flags sits at offset 0 and travels into GetStats along with the rest of the struct.
        /// </summary>
        public uint Flags;
        [System.Runtime.InteropServices.ComAliasNameAttribute("Telerik.CodeWeaver.Hook.Mscorlib.ULONG_PTR")]
        public uint ExplicitGCCount;
        /// <summary>
        /// ByValArray with SizeConst 3 embeds exactly three uint slots inline, at offsets 8 to 19.
        /// A default-constructed struct leaves this managed array null; native code sees only the
        /// inline slots, never this reference.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 3)]
        public uint[] GenCollectionsTaken;
        /// <summary>
        /// Each ULONG_PTR-aliased field here is declared uint, so each takes 4 bytes in the 52-byte
        /// layout computed above.
        /// </summary>
        [System.Runtime.InteropServices.ComAliasNameAttribute("Telerik.CodeWeaver.Hook.Mscorlib.ULONG_PTR")]
        public uint CommittedKBytes;
        [System.Runtime.InteropServices.ComAliasNameAttribute("Telerik.CodeWeaver.Hook.Mscorlib.ULONG_PTR")]
        public uint ReservedKBytes;
        [System.Runtime.InteropServices.ComAliasNameAttribute("Telerik.CodeWeaver.Hook.Mscorlib.ULONG_PTR")]
        public uint Gen0HeapSizeKBytes;
        [System.Runtime.InteropServices.ComAliasNameAttribute("Telerik.CodeWeaver.Hook.Mscorlib.ULONG_PTR")]
        public uint Gen1HeapSizeKBytes;
        [System.Runtime.InteropServices.ComAliasNameAttribute("Telerik.CodeWeaver.Hook.Mscorlib.ULONG_PTR")]
        public uint Gen2HeapSizeKBytes;
        [System.Runtime.InteropServices.ComAliasNameAttribute("Telerik.CodeWeaver.Hook.Mscorlib.ULONG_PTR")]
        public uint LargeObjectHeapSizeKBytes;
        /// <summary>
        /// The two promotion counters are the last two fields, at offsets 44 and 48.
        /// </summary>
        [System.Runtime.InteropServices.ComAliasNameAttribute("Telerik.CodeWeaver.Hook.Mscorlib.ULONG_PTR")]
        public uint KBytesPromotedFromGen0;
        [System.Runtime.InteropServices.ComAliasNameAttribute("Telerik.CodeWeaver.Hook.Mscorlib.ULONG_PTR")]
        public uint KBytesPromotedFromGen1;
    }

    /// <summary>
    /// With Pack 8, PerThreadAllocation sits at offset 0 and Flags at offset 8. The struct is
    /// padded to 16 bytes, a multiple of its 8-byte alignment.
    /// </summary>
    [StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8)]
    internal struct _COR_GC_THREAD_STATS
    {
        public ulong PerThreadAllocation;
        /// <summary>
        /// Flags follows the 64-bit counter. Moving it before PerThreadAllocation would change both
        /// offsets.
        /// </summary>
        public uint Flags;
    }

    /// <summary>
    /// With Pack 4, the five uints fill 20 bytes, and each IntPtr takes 4 or 8 bytes. In a 32-bit
    /// process the struct is 32 bytes. In a 64-bit process item1_data sits at 20, item2_flags at 28
    /// and item2_data at 32, for 40 bytes. FormatEventInfo and VEHandler both receive it by value.
    /// </summary>
    [StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
    [ComConversionLoss()]
    internal struct tag_VerError
    {
        public uint Flags;
        public uint opcode;
        public uint uOffset;
        public uint Token;
        /// <summary>
        /// The error context carries two items, each as a flags word followed by a data pointer.
        /// </summary>
        public uint item1_flags;
        [System.Runtime.InteropServices.ComConversionLoss()]
        public System.IntPtr item1_data;
        public uint item2_flags;
        [System.Runtime.InteropServices.ComConversionLoss()]
        public System.IntPtr item2_data;
    }

    /// <summary>
    /// Single-method interface; IsDebuggerAttached is slot 3.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("BF24142D-A47D-4D24-A66D-8C2141944E44")]
    [ComImport()]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IDebuggerInfo
    {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsDebuggerAttached(out int pbAttached);
    }

    /// <summary>
    /// Callback the caller implements and registers through SetGCHostControl. The requested limit
    /// arrives by value, and the ref In/Out parameter lets the implementation write back a
    /// different limit.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("5513D564-8374-4CB9-AED9-0083F4160A1D")]
    [ComImport()]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IGCHostControl
    {
        /// <summary>
        /// psztNewMaxVirtualMemMB is copied in and back out, so whatever the implementation leaves
        /// in it is what native code reads after the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RequestVirtualMemLimit([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("Telerik.CodeWeaver.Hook.Mscorlib.ULONG_PTR")] uint sztMaxVirtualMemMB, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("Telerik.CodeWeaver.Hook.Mscorlib.ULONG_PTR")] ref uint psztNewMaxVirtualMemMB);
    }

    /// <summary>
    /// Callback the caller implements and registers through SetGCThreadControl. The native runtime
    /// calls its three members in slot order 3 to 5, so reordering them breaks a managed
    /// implementation.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("F31D1788-C397-4725-87A5-6AF3472C2791")]
    [ComImport()]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IGCThreadControl
    {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ThreadIsBlockingForSuspension();
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SuspensionStarting();
        /// <summary>
        /// The generation number arrives as uint.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SuspensionEnding(uint Generation);
    }

    /// <summary>
    /// The coclass interface of the runtime host: its default interface is ICorRuntimeHost, and
    /// CorRuntimeHostClass creates it.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("CB2F6722-AB3A-11D2-9C40-00C04FA30A3E")]
    [ComImport()]
    [CoClass(typeof(CorRuntimeHostClass))]
    internal interface CorRuntimeHost : ICorRuntimeHost
    {
    }

    /// <summary>
    /// Member order is the vtable layout, as for ICorRuntimeHost.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("5C2B07A5-1E98-11D3-872F-00C04F79ED0D")]
    [ComImport()]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ICorConfiguration
    {
        /// <summary>
        /// These four members occupy slots 3 to 6 and must keep the same signatures as their copies
        /// on CorRuntimeHostClass.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetGCThreadControl([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] IGCThreadControl pGCThreadControl);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetGCHostControl([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] IGCHostControl pGCHostControl);
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDebuggerThreadControl([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] IDebuggerThreadControl pDebuggerThreadControl);
        /// <summary>
        /// Last slot of ICorConfiguration; the thread id crosses as uint.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddDebuggerSpecialThread([System.Runtime.InteropServices.InAttribute()] uint dwSpecialThreadId);
    }

    /// <summary>
    /// Callback interface that the caller implements and registers through
    /// SetDebuggerThreadControl.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("23D86786-0BB5-4774-8FB5-E3522ADD6246")]
    [ComImport()]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IDebuggerThreadControl
    {
        /// <summary>
        /// Slots 3 to 5 of the debugger callback. A managed implementation registered through
        /// SetDebuggerThreadControl must keep this order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ThreadIsBlockingForDebugger();
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ReleaseAllRuntimeThreads();
        /// <summary>
        /// The single argument crosses as uint.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StartBlockingForDebugger(uint dwUnused);
    }
}

/*
 * Keeps the load and unload bookkeeping for a mixed native and managed module, and offers a flat,
 * handle-based API over native server objects. Module load runs through Initialize: it stores an
 * error message in a GC-handle string root, raises the shared active-domain count and then
 * initializes the module. If that fails, Cleanup lowers the count again and runs the exit
 * callbacks. DomainUnload does the same work once per domain when the domain unloads. The server
 * functions take integer handles that are raw CServerInstanceContainer pointers, and they do
 * nothing unless g_pstServers is set. Native objects are read through fixed byte offsets from
 * their base pointer.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Threading;
using CrtImplementationDetails;
using std;

internal partial class Module1
{
    /// <summary>
    /// DomainUnload sets this to 1 with Interlocked.Exchange, so its unload work runs at most once
    /// until ResetUninitialized clears the flag.
    /// </summary>
    [FixedAddressValueType]
    internal static int _uninitialized;

    /// <summary>
    /// ResetVtableState returns this to ToBeBegun.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress.State _vtableState;

    /// <summary>
    /// ResetIsDefaultDomain sets this back to false.
    /// </summary>
    [FixedAddressValueType]
    internal static bool _isDefaultDomain;

    [FixedAddressValueType]
    internal static Progress.State _nativeState;

    /// <summary>
    /// DomainUnload does nothing while this is 0; ResetInitialized clears it.
    /// </summary>
    [FixedAddressValueType]
    internal static int _initialized;

    [FixedAddressValueType]
    internal static Progress.State _processState;

    [FixedAddressValueType]
    internal static Progress.State _appDomainState;

    /// <summary>
    /// Holds the capacity of the app-domain exit list in entries. _initatexit_app_domain sets it to
    /// 32, and 32 four-byte entries fill the 128-byte block it allocates.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// ObjectRoot values keep a GC handle in their first 4 bytes; GetHandle reads such a root back
    /// and treats 0 as no handle.
    /// </summary>
    [FixedAddressValueType]
    internal static ObjectRoot _exitHandleRoot;

    /// <summary>
    /// Holds the start of the app-domain exit list, allocated with Marshal.AllocHGlobal; while it
    /// equals __onexitend_app_domain the list is empty.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* __onexitbegin_app_domain;

    [FixedAddressValueType]
    internal static unsafe void* __onexitend_app_domain;

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public static unsafe extern void* _getFiberPtrId();

    /// <summary>
    /// These imports bind to CRT and kernel32 exports by name and take raw pointers, so any buffer
    /// passed to them must be native memory or pinned.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_amsg_exit", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void _amsg_exit(int p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public static extern void __security_init_cookie();

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "Sleep", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void Sleep(uint p0);

    /// <summary>
    /// Initialize uses this form to wrap a failure with the stage message read back from the string
    /// root.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static partial void ThrowModuleLoadException(string p0, Exception p1);

    [SuppressUnmanagedCodeSecurity]
    public static partial void ThrowModuleLoadException(string p0);

    /// <summary>
    /// Cleanup uses this when cleanup itself throws, so the original exception and the cleanup
    /// exception are reported together.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static partial void ThrowNestedModuleLoadException(Exception p0, Exception p1);

    /// <summary>
    /// InitializeUninitializer passes DomainUnload here as the unload handler.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static partial void RegisterModuleUninitializer(EventHandler p0);

    [SuppressUnmanagedCodeSecurity]
    public static partial void _cexit();

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "terminate", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void terminate();

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__FrameUnwindFilter", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// IsEqualGUID calls this to compare two GUIDs byte by byte over 16 bytes.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial int memcmp(void* p0, void* p1, uint p2);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "realloc", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe extern void* realloc(void* p0, uint p1);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "memset", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe extern void* memset(void* p0, int p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void free(void* p0);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial char* SysAllocString(char* p0);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void* malloc(uint p0);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "WideCharToMultiByte", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "FindClose", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe extern int FindClose(void* p0);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "FindNextFileA", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe extern int FindNextFileA(void* p0, _WIN32_FIND_DATAA* p1);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_makepath", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe extern void _makepath(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "strcmp", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe extern int strcmp(sbyte* p0, sbyte* p1);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_splitpath", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe extern void _splitpath(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "FindFirstFileA", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe extern void* FindFirstFileA(sbyte* p0, _WIN32_FIND_DATAA* p1);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "strcat", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe extern sbyte* strcat(sbyte* p0, sbyte* p1);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial uint strlen(sbyte* p0);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial sbyte* strcpy(sbyte* p0, sbyte* p1);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial int FreeLibrary(HINSTANCE__* p0);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void* @new(uint p0);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "stricmp", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe extern int stricmp(sbyte* p0, sbyte* p1);

    /// <summary>
    /// CMLString buffers come from AllocBytes, and ResetString releases them with FreeBytes, so any
    /// pointer stored in a CMLString must come from this allocator.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void* AllocBytes(uint p0);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "LoadLibraryA", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe extern HINSTANCE__* LoadLibraryA(sbyte* p0);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void FreeBytes(void* p0);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial void delete(void* p0);

    /// <summary>
    /// AddRef uses this to bump the reference count at offset 4 of a CRefObject atomically.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial int InterlockedDecrement(int* p0);

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial int InterlockedIncrement(int* p0);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_purecall", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern int _purecall();

    [SuppressUnmanagedCodeSecurity]
    public static unsafe partial HINSTANCE__* LoadLibraryW(char* p0);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "GetLastError", PreserveSig = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern uint GetLastError();

    /// <summary>
    /// A __native_dllmain_reason of uint.MaxValue always gives true. Otherwise the result is still
    /// true when __native_vcclrit_reason differs from uint.MaxValue. Only in the remaining case
    /// does the dllmain reason decide, giving false for 0 or 1 and true for any other value, such
    /// as 2.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode()
    {
        bool result;
        if (__native_dllmain_reason == uint.MaxValue)
        {
            result = true;
        }
        else
        {
            if (__native_vcclrit_reason != uint.MaxValue)
            {
                result = true;
            }
            else
            {
                result = __native_dllmain_reason != 1 && __native_dllmain_reason != 0;
            }
        }
        return result;
    }

    internal static unsafe int _onexit(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// Returns true while native init is needed but not yet entered. It also returns true while
    /// process init is needed, not yet entered, and native startup is still __uninitialized.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool cctor_is_in_progress()
    {
        return (NeedsNativeInit() && !_nativeInitEntered) || (NeedsProcessInit() && !_processInitEntered && __native_startup_state == __enative_startup_state.__uninitialized);
    }

    /// <summary>
    /// Each Reset method below puts one field back to its starting value: 0, false or
    /// Progress.State.ToBeBegun.
    /// </summary>
    internal static void ResetInitialized()
    {
        _initialized = 0;
    }

    internal static void ResetUninitialized()
    {
        _uninitialized = 0;
    }

    internal static void ResetIsDefaultDomain()
    {
        _isDefaultDomain = false;
    }

    internal static void ResetProcessState()
    {
        _processState = Progress.State.ToBeBegun;
    }

    internal static void ResetNativeState()
    {
        _nativeState = Progress.State.ToBeBegun;
    }

    internal static void ResetAppDomainState()
    {
        _appDomainState = Progress.State.ToBeBegun;
    }

    internal static void ResetVtableState()
    {
        _vtableState = Progress.State.ToBeBegun;
    }

    /// <summary>
    /// The message is stored before the work runs, so a failure reported through get_string, as
    /// Initialize's handlers do, names this step.
    /// </summary>
    internal static unsafe void InitializeDefaultDomain(LanguageSupport* this_)
    {
        set_string((StringRoot*)this_, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        FinishDefaultDomainInit();
    }

    /// <summary>
    /// The message names the registration step, in case RegisterModuleUninitializer throws before
    /// DomainUnload is hooked up.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void InitializeUninitializer(LanguageSupport* this_)
    {
        set_string((StringRoot*)this_, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(DomainUnload));
    }

    internal static void CallAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the native exit callback and clears _nativeInitEntered. If the CRT was started, it
    /// calls _cexit and returns the startup state to __uninitialized, so cctor_is_in_progress and
    /// later startup treat the CRT as not started. It clears _processInitEntered last and always
    /// returns 0.
    /// </summary>
    internal static unsafe int NativeExitCallback(void* cookie)
    {
        _exit_callback();
        _nativeInitEntered = false;
        if (_crtStarted)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            _crtStarted = false;
        }
        _processInitEntered = false;
        return 0;
    }

    /// <summary>
    /// Only the first call after initialization does any work, because Interlocked.Exchange returns
    /// the old value of _uninitialized. For example, with two active domains the count drops from 2
    /// to 1 and only the exit callback runs. The domain that takes it from 1 to 0 also runs
    /// OnLastDomainUnload.
    /// </summary>
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        if (_initialized != 0 && Interlocked.Exchange(ref _uninitialized, 1) == 0)
        {
            // The count is decremented before the callback runs, so bLastDomain records whether
            // this domain was the last one, whatever the callback does.
            bool bLastDomain = Interlocked.Decrement(ref _activeDomainCount) == 0;
            _app_exit_callback();
            if (bLastDomain)
            {
                OnLastDomainUnload();
            }
        }
    }

    /// <summary>
    /// Undoes the count raise from Initialize after a failed load, with the same last-domain logic
    /// as DomainUnload. Any exception thrown here is reported as nested with innerException, so the
    /// original failure is not lost.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal static unsafe void Cleanup(LanguageSupport* this_, Exception innerException)
    {
        try
        {
            bool bLastDomain = Interlocked.Decrement(ref _activeDomainCount) == 0;
            CallAppExitCallback();
            if (bLastDomain)
            {
                OnLastDomainUnload();
            }
        }
        catch (Exception t)
        {
            ThrowNestedModuleLoadException(innerException, t);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Initialize(LanguageSupport* this_)
    {
        // Tracks whether _activeDomainCount was raised, so the handlers lower it only when it was.
        bool bCountRaised = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            set_string((StringRoot*)this_, "The C++ module failed to load.\n");
            // The increment sits in a finally block, so the count change and bCountRaised are set
            // together: a thread abort is not delivered in the middle of a finally block.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref _activeDomainCount);
                bCountRaised = true;
            }
            // If InitializeModule throws, the message last stored by set_string tells the handlers
            // below which stage failed.
            InitializeModule(this_);
        }
        catch (Exception ex)
        {
            // If set_string threw before the increment, Cleanup is skipped so the count is not
            // lowered below what was added.
            if (bCountRaised)
            {
                Cleanup(this_, ex);
            }
            // ThrowModuleLoadException is reached even after a successful Cleanup, so a failed
            // load always ends in a module load exception.
            ThrowModuleLoadException(get_string((StringRoot*)this_), ex);
        }
        catch
        {
            if (bCountRaised)
            {
                Cleanup(this_, null);
            }
            ThrowModuleLoadException(get_string((StringRoot*)this_), null);
        }
    }

    /// <summary>
    /// A LanguageSupport starts with a StringRoot; Construct gives it an empty GC handle, and
    /// Destruct frees it.
    /// </summary>
    internal unsafe static LanguageSupport* Construct(LanguageSupport* this_)
    {
        initialize_handle((StringRoot*)this_);
        return this_;
    }

    internal unsafe static void Destruct(LanguageSupport* this_)
    {
        free_handle((StringRoot*)this_);
    }

    /// <summary>
    /// Allocates a handle with a null target and stores its value, truncated to int, in the first 4
    /// bytes of the root. set_string and get_string rebuild the GCHandle from that word.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static StringRoot* initialize_handle(StringRoot* this_)
    {
        *(int*)this_ = (int)(IntPtr)GCHandle.Alloc(null);
        return this_;
    }

    /// <summary>
    /// Frees the handle and then zeroes the stored word.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void free_handle(StringRoot* this_)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)this_);
        handle.Free();
        *(int*)this_ = 0;
    }

    /// <summary>
    /// Replaces the target of the existing handle instead of allocating a new one, so
    /// initialize_handle must have run first.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static StringRoot* set_string(StringRoot* this_, string value)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)this_);
        handle.Target = value;
        return this_;
    }

    /// <summary>
    /// Returns null until set_string has stored a value, because the handle is allocated with a
    /// null target.
    /// </summary>
    internal unsafe static string get_string(StringRoot* this_)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)this_);
        return (string)handle.Target;
    }

    /// <summary>
    /// Registers the address of AtExitHandler through _atexit_m_appdomain.
    /// </summary>
    internal unsafe static void RegisterAtExitHandler()
    {
        _atexit_m_appdomain(&AtExitHandler);
    }

    /// <summary>
    /// Tries InitializeState only when the state is not ready, then checks again. The result is
    /// false if initialization still did not make the state ready.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool init_module_state()
    {
        if (!IsStateReady())
        {
            InitializeState();
        }
        return IsStateReady();
    }

    /// <summary>
    /// Allocates a 128-byte list for 32 entries and sets begin equal to end, which marks the list
    /// empty. It returns 1 only if the module state is ready and 0 otherwise.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_m()
    {
        int result = 0;
        if (init_module_state())
        {
            __onexitbegin_m = (delegate*<void>*)Marshal.AllocHGlobal(128).ToPointer();
            __onexitend_m = __onexitbegin_m;
            __exit_list_size_m = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Unlike _initatexit_m, this returns 1 even when the state is not ready and no list is
    /// allocated.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        if (init_module_state())
        {
            __onexitbegin_app_domain = (delegate*<void>*)Marshal.AllocHGlobal(128).ToPointer();
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    /// <summary>
    /// Reads the first 4 bytes of the root as a handle value. Zero gives null; any other value
    /// gives a boxed GCHandle, which is why the return type is ValueType.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static ValueType GetHandle(ObjectRoot* ptr)
    {
        uint hRoot = *(uint*)ptr;
        if (hRoot != 0)
        {
            return GCHandle.FromIntPtr(new IntPtr(hRoot));
        }
        return null;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetCurrentModuleHandle()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The incoming pointer value is read as a method metadata token, resolved in this module and
    /// turned into the method's entry address.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> GetMemberFunctionPointer(delegate*<void*> methodToken)
    {
        IntPtr functionPointer = GetCurrentModuleHandle().ResolveMethodHandle((int)(void*)methodToken).GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }

    /// <summary>
    /// The reference count sits at byte offset 4; the return value is the count after the
    /// increment.
    /// </summary>
    internal unsafe static uint AddRef(CRefObject* this_)
    {
        return (uint)InterlockedIncrement((int*)((byte*)this_ + 4));
    }

    internal unsafe static char* MyMakeBSTR(sbyte* pszChar)
    {
        // With a -1 length the call returns the wide length including the terminator, so pszWide
        // receives a null-terminated copy.
        int iLength = MultiByteToWideChar(0u, 0u, pszChar, -1, null, 0);
        // Allocates one char more than MultiByteToWideChar reported. For "abc", iLength is 4, so
        // 10 bytes (5 chars) are allocated.
        char* pszWide = (char*)malloc((uint)((iLength + 1) * 2));
        MultiByteToWideChar(0u, 0u, pszChar, -1, pszWide, iLength);
        // SysAllocString copies the wide text into a new BSTR, so the temporary buffer can be
        // freed here and the caller owns the returned BSTR.
        char* bstr = SysAllocString(pszWide);
        if (pszWide != null)
        {
            free(pszWide);
        }
        return bstr;
    }

    internal unsafe static void AddRule(RuleList* this_, CRule* Entry)
    {
    }

    /// <summary>
    /// Each array type in this class keeps its object count at byte offset 4.
    /// </summary>
    internal unsafe static int GetNumObjects(RuleArray* this_)
    {
        return *(int*)((byte*)this_ + 4);
    }

    internal unsafe static void Add(RuleArray* this_, CRule* Entry)
    {
    }

    internal unsafe static void AddActive(RuleArray* this_, CRule* Entry)
    {
    }

    /// <summary>
    /// GetString and Get both return the buffer pointer stored at offset 4, which is null when no
    /// text is set.
    /// </summary>
    internal unsafe static sbyte* GetString(CMLString* this_)
    {
        return (sbyte*)*(int*)((byte*)this_ + 4);
    }

    internal unsafe static int InlineIsEqualGUID(_GUID* rguidOne, _GUID* rguidOther)
    {
        return IsEqualGUID(rguidOne, rguidOther);
    }

    /// <summary>
    /// Compares all 16 bytes and returns 1 on equality and 0 otherwise, in the int form of a C
    /// boolean.
    /// </summary>
    internal unsafe static int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        return (memcmp(rguid1, rguid2, 16u) == 0) ? 1 : 0;
    }

    internal unsafe static sbyte* Get(CMLString* this_)
    {
        return (sbyte*)*(int*)((byte*)this_ + 4);
    }

    internal unsafe static CMLString* Append(CMLString* this_, sbyte* pszString)
    {
        // The stored text and pszString are copied into one new buffer; an empty string just
        // takes pszString.
        sbyte* pszOld = Get(this_);
        // When the string is empty, the argument is copied in as the whole value. When the
        // argument is null and the string is not empty, nothing changes.
        if (pszOld == null)
        {
            SetString(this_, pszString);
        }
        else if (pszString != null)
        {
            // Sizes the buffer for both texts plus one terminator: "ab" and "cde" need 2 + 3 + 1 =
            // 6 bytes.
            sbyte* pszNew = (sbyte*)AllocBytes(strlen(pszOld) + strlen(pszString) + 1u);
            strcpy(pszNew, pszOld);
            // The second copy starts at the first text's terminator and overwrites it, leaving a
            // single terminator at the end.
            strcpy(pszNew + strlen(pszOld), pszString);
            // The old buffer is freed only after both copies are done, because pszOld points into
            // it.
            ResetString(this_);
            *(int*)((byte*)this_ + 4) = (int)pszNew;
        }
        return this_;
    }

    /// <summary>
    /// The new text is copied before the old buffer is freed, so a pszString that points into the
    /// current buffer is still valid when it is read. A null argument just clears the string.
    /// </summary>
    internal unsafe static void SetString(CMLString* this_, sbyte* pszString)
    {
        if (pszString != null)
        {
            sbyte* pszNew = (sbyte*)AllocBytes(strlen(pszString) + 1u);
            strcpy(pszNew, pszString);
            ResetString(this_);
            *(int*)((byte*)this_ + 4) = (int)pszNew;
        }
        else
        {
            ResetString(this_);
        }
    }

    /// <summary>
    /// Frees the buffer at offset 4 if there is one, and always leaves the field zeroed, so Get
    /// returns null afterwards.
    /// </summary>
    internal unsafe static void ResetString(CMLString* this_)
    {
        if (*(int*)((byte*)this_ + 4) != 0)
        {
            FreeBytes((void*)*(int*)((byte*)this_ + 4));
        }
        *(int*)((byte*)this_ + 4) = 0;
    }

    /// <summary>
    /// Reports ready whatever the state of the manager.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsReady(CDLLServerManager* this_)
    {
        return true;
    }

    /// <summary>
    /// ServerManagerPtr keeps the raw manager pointer in its first word. Get and get_first read it,
    /// while Release hands it back and clears the word.
    /// </summary>
    internal unsafe static ServerManagerPtr* Construct(ServerManagerPtr* this_, CDLLServerManager* _Ptr)
    {
        *(int*)this_ = (int)_Ptr;
        return this_;
    }

    internal unsafe static CDLLServerManager* Get(ServerManagerPtr* this_)
    {
        return get_first(this_);
    }

    internal unsafe static CDLLServerManager* Release(ServerManagerPtr* this_)
    {
        CDLLServerManager* value = (CDLLServerManager*)(*(int*)this_);
        *(int*)this_ = 0;
        return value;
    }

    internal unsafe static CDLLServerManager* get_first(ServerManagerPtr* this_)
    {
        return (CDLLServerManager*)(*(int*)this_);
    }

    /// <summary>
    /// The server manager pointer sits at byte offset 8 of the container.
    /// </summary>
    internal unsafe static CServerManager* GetServerManager(CServerContainer* this_)
    {
        return (CServerManager*)(*(int*)((byte*)this_ + 8));
    }

    /// <summary>
    /// Always runs finalize; bit 0 of flags decides whether the memory is also freed. For example,
    /// flags 1 finalizes and deletes, while flags 0 only finalizes. The pointer is returned either
    /// way.
    /// </summary>
    internal unsafe static void* SafeDelete(CAssetCache* this_, uint flags)
    {
        finalize(this_);
        if ((flags & 1) != 0)
        {
            delete(this_);
        }
        return this_;
    }

    /// <summary>
    /// Fails when no server list exists or when iServerHandle is not below the server count; with 3
    /// servers, handle 3 fails. On success the new instance pointer is stored as an int, and that
    /// int is the handle the other functions take.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CreateServerInstance(int iServerHandle, int* iInstanceHandle)
    {
        bool result;
        if (g_pstServers == null)
        {
            result = false;
        }
        else if (iServerHandle >= GetNumObjects((ServerArray*)g_pstServers))
        {
            result = false;
        }
        else
        {
            *iInstanceHandle = (int)CreateInstance(get_internal((ServerArray*)g_pstServers, iServerHandle));
            result = true;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ConnectInstance(int iInstanceHandle, char** bstrCurrentFolder, char** bstrCurrentID)
    {
        bool result;
        if (g_pstServers == null)
        {
            result = false;
        }
        else if (iInstanceHandle == 0)
        {
            result = false;
        }
        else
        {
            // The handle is cast straight back to the instance pointer; 0 is the only value
            // rejected.
            CServerInstanceContainer* psInstance = (CServerInstanceContainer*)iInstanceHandle;
            bool bConnected = Connect(psInstance);
            if (bConnected)
            {
                // The folder outputs are filled only after a successful connect. Their result is
                // not part of the return value, which is the connect result alone.
                GetCurrentFolderItem(psInstance, bstrCurrentFolder, bstrCurrentID);
            }
            result = bConnected;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetServerCurrentFolderItem(int iInstanceHandle, char** bstrFolderName, char** bstrFolderID)
    {
        bool result;
        if (g_pstServers == null)
        {
            result = false;
        }
        else if (iInstanceHandle == 0)
        {
            result = false;
        }
        else
        {
            CServerInstanceContainer* psInstance = (CServerInstanceContainer*)iInstanceHandle;
            // Follows the same checks as ConnectInstance, then returns the current folder lookup
            // directly.
            result = GetCurrentFolderItem(psInstance, bstrFolderName, bstrFolderID);
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool SetServerPathID(int iInstanceHandle, char* bstrFolderID)
    {
        bool result;
        if (g_pstServers == null)
        {
            result = false;
        }
        else if (iInstanceHandle == 0)
        {
            result = false;
        }
        else
        {
            CServerInstanceContainer* psInstance = (CServerInstanceContainer*)iInstanceHandle;
            // Sets the folder by its ID, with the same null-list and zero-handle checks.
            result = SetPathID(psInstance, bstrFolderID);
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetServerFolderItem(int iInstanceHandle, int iNr, char** bstrItem, char** bstrItemID)
    {
        bool result;
        if (g_pstServers == null)
        {
            result = false;
        }
        else if (iInstanceHandle == 0)
        {
            result = false;
        }
        else
        {
            CServerInstanceContainer* psInstance = (CServerInstanceContainer*)iInstanceHandle;
            // iNr is passed through unchecked to the instance's folder lookup.
            result = GetFolderItem(psInstance, iNr, bstrItem, bstrItemID);
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetServerItem(int iInstanceHandle, int iNr, char** bstrItem, char** bstrItemID)
    {
        bool result;
        if (g_pstServers == null)
        {
            result = false;
        }
        else if (iInstanceHandle == 0)
        {
            result = false;
        }
        else
        {
            CServerInstanceContainer* psInstance = (CServerInstanceContainer*)iInstanceHandle;
            // Same pattern as GetServerFolderItem, but for items instead of folders.
            result = GetItem(psInstance, iNr, bstrItem, bstrItemID);
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetItemMetaData(int iInstanceHandle, char* bstrItemID, char* bstrMetaID, char** bstrMetaData)
    {
        bool result;
        if (g_pstServers == null)
        {
            result = false;
        }
        else if (iInstanceHandle == 0)
        {
            result = false;
        }
        else
        {
            CServerInstanceContainer* psInstance = (CServerInstanceContainer*)iInstanceHandle;
            // This calls the overload that takes a CServerInstanceContainer pointer; overload
            // resolution picks it by the first parameter type.
            result = GetItemMetaData(psInstance, bstrItemID, bstrMetaID, bstrMetaData);
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ReleaseInstance(int* iInstanceHandle)
    {
        bool result;
        if (g_pstServers == null)
        {
            result = false;
        }
        else if (*iInstanceHandle == 0)
        {
            result = false;
        }
        else
        {
            CServerInstanceContainer* psInstance = (CServerInstanceContainer*)(*iInstanceHandle);
            // Reads the owning server container from offset 8 of the instance before the instance
            // is destroyed.
            CServerContainer* pServer = (CServerContainer*)(*(int*)((byte*)psInstance + 8));
            *iInstanceHandle = 0;
            DestroyInstance(pServer, psInstance);
            result = true;
        }
        return result;
    }

    internal unsafe static void Add(StringList* this_, CMLString* Entry)
    {
    }

    internal unsafe static int GetNumObjects(StringArray* this_)
    {
        return *(int*)((byte*)this_ + 4);
    }

    internal unsafe static void Add(StringArray* this_, CMLString* Entry)
    {
    }

    internal unsafe static void AddActive(StringArray* this_, CMLString* Entry)
    {
    }

    /// <summary>
    /// Skips null entries; flags 1 makes SafeDelete both finalize and free the entry.
    /// </summary>
    internal unsafe static void DeleteEntry(AssetCacheList* this_, CAssetCache* Entry)
    {
        if (Entry != null)
        {
            SafeDelete(Entry, 1u);
        }
    }

    internal unsafe static void AddActive(AssetCacheList* this_, CAssetCache* Entry)
    {
    }

    internal unsafe static int GetNumObjects(AssetCacheArray* this_)
    {
        return *(int*)((byte*)this_ + 4);
    }

    internal unsafe static void Add(AssetCacheArray* this_, CAssetCache* Entry)
    {
    }

    internal unsafe static void AddActive(AssetCacheArray* this_, CAssetCache* Entry)
    {
    }

    internal unsafe static void ReleaseEntry(InstanceList* this_, CServerInstanceContainer* Entry)
    {
        // Drops a reference through the generic release instead of deleting the entry; the same
        // holds for ServerList below.
        Release((CGenericRefObject*)Entry);
    }

    internal unsafe static void AddActive(InstanceList* this_, CServerInstanceContainer* Entry)
    {
    }

    internal unsafe static int GetNumObjects(InstanceArray* this_)
    {
        return *(int*)((byte*)this_ + 4);
    }

    internal unsafe static void Add(InstanceArray* this_, CServerInstanceContainer* Entry)
    {
    }

    internal unsafe static void AddActive(InstanceArray* this_, CServerInstanceContainer* Entry)
    {
    }

    internal unsafe static void ReleaseEntry(ServerList* this_, CServerContainer* Entry)
    {
        Release((CGenericRefObject*)Entry);
    }

    internal unsafe static void AddActive(ServerList* this_, CServerContainer* Entry)
    {
    }

    internal unsafe static int GetNumObjects(ServerArray* this_)
    {
        return *(int*)((byte*)this_ + 4);
    }

    internal unsafe static void Add(ServerArray* this_, CServerContainer* Entry)
    {
    }

    internal unsafe static void AddActive(ServerArray* this_, CServerContainer* Entry)
    {
    }

    /// <summary>
    /// Clears the field at offset 4 and, when a library handle is stored at offset 8, calls
    /// FreeLibrary on it. Offset 8 is zeroed in every case.
    /// </summary>
    internal unsafe static void Release(CCMLAPIContainer* this_)
    {
        *(int*)((byte*)this_ + 4) = 0;
        if (*(int*)((byte*)this_ + 8) != 0)
        {
            FreeLibrary((HINSTANCE__*)(*(int*)((byte*)this_ + 8)));
        }
        *(int*)((byte*)this_ + 8) = 0;
    }
}

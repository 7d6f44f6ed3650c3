// Stands in for the C++/CLI runtime's module start-up and exit machinery that Module1's Initialize, Cleanup,
// DomainUnload, NativeExitCallback and exit lists call: the module constructor, the start-up stages,
// the start-up state and the exit lists.
using System;
using System.Runtime.InteropServices;
using CrtImplementationDetails;

internal enum __enative_startup_state
{
    __uninitialized,
    __initializing,
    __initialized
}

internal partial class Module1
{
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    internal static bool _nativeInitEntered;
    internal static bool _processInitEntered;
    internal static bool _crtStarted;
    internal static int _activeDomainCount;
    internal static uint __exit_list_size_m;
    // Exit lists are kept as void*: Mono cannot compile code touching a field typed delegate*<void>*.
    internal static unsafe void* __onexitbegin_m;
    internal static unsafe void* __onexitend_m;

    /// <summary>The module's type initializer: runs once, before the first export of the library runs.</summary>
    internal static unsafe void ModuleConstructor()
    {
        LanguageSupport languageSupport;
        Construct(&languageSupport);
        try
        {
            Initialize(&languageSupport);
        }
        finally
        {
            Destruct(&languageSupport);
        }
    }

    /// <summary>The start-up stages; the message set before each stage names it if the stage fails.</summary>
    internal static unsafe void InitializeModule(LanguageSupport* this_)
    {
        if (AppDomain.CurrentDomain.IsDefaultAppDomain())
            InitializeDefaultDomain(this_);

        set_string((StringRoot*)this_, "The C++ module failed to load during native initialization.\n");
        _nativeState = Progress.State.Started;
        _nativeInitEntered = true;
        if (__native_startup_state == __enative_startup_state.__uninitialized)
        {
            __native_startup_state = __enative_startup_state.__initializing;
            _crtStarted = true;
            __native_startup_state = __enative_startup_state.__initialized;
        }
        _nativeState = Progress.State.Finished;

        set_string((StringRoot*)this_, "The C++ module failed to load during process initialization.\n");
        _processState = Progress.State.Started;
        _processInitEntered = true;
        if (_initatexit_m() == 0)
            throw new InvalidOperationException("The exit list could not be set up.");
        _processState = Progress.State.Finished;

        set_string((StringRoot*)this_, "The C++ module failed to load during appdomain initialization.\n");
        _appDomainState = Progress.State.Started;
        _initatexit_app_domain();
        RegisterAtExitHandler();
        _appDomainState = Progress.State.Finished;

        InitializeUninitializer(this_);
        _initialized = 1;
    }

    internal static void FinishDefaultDomainInit()
    {
        _isDefaultDomain = true;
    }

    internal static bool NeedsNativeInit()
    {
        return __native_startup_state != __enative_startup_state.__initialized;
    }

    internal static bool NeedsProcessInit()
    {
        return _processState != Progress.State.Finished;
    }

    /// <summary>The state is ready once the exit lists' lock object is rooted.</summary>
    internal static unsafe bool IsStateReady()
    {
        fixed (ObjectRoot* root = &_exitHandleRoot)
            return GetHandle(root) != null;
    }

    internal static unsafe void InitializeState()
    {
        fixed (ObjectRoot* root = &_exitHandleRoot)
            *(int*)root = (int)GCHandle.ToIntPtr(GCHandle.Alloc(new object()));
    }

    private static unsafe object ExitListLock()
    {
        fixed (ObjectRoot* root = &_exitHandleRoot)
            return ((GCHandle)GetHandle(root)).Target;
    }

    /// <summary>Adds func to the app domain's exit list, doubling the list when it is full.</summary>
    internal static unsafe int _atexit_m_appdomain(delegate*<void> func)
    {
        if (__onexitbegin_app_domain == null)
            return -1;
        lock (ExitListLock())
        {
            // The list was sized for 4-byte entries, as in a 32-bit process; an entry here takes IntPtr.Size.
            uint used = (uint)((void**)__onexitend_app_domain - (void**)__onexitbegin_app_domain);
            if ((used + 1) * IntPtr.Size > __exit_list_size_app_domain * 4)
            {
                __exit_list_size_app_domain *= 2;
                __onexitbegin_app_domain = Marshal.ReAllocHGlobal((IntPtr)__onexitbegin_app_domain,
                    (IntPtr)(__exit_list_size_app_domain * 4)).ToPointer();
                __onexitend_app_domain = (void**)__onexitbegin_app_domain + used;
            }
            *(void**)__onexitend_app_domain = func;
            __onexitend_app_domain = (void**)__onexitend_app_domain + 1;
        }
        return 0;
    }

    internal static unsafe void _app_exit_callback()
    {
        RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);
    }

    internal static unsafe void _exit_callback()
    {
        RunExitList(ref __onexitbegin_m, ref __onexitend_m);
    }

    /// <summary>Calls the list's functions, last added first, then frees the list.</summary>
    private static unsafe void RunExitList(ref void* begin, ref void* end)
    {
        if (begin == null)
            return;
        while (end > begin)
        {
            end = (void**)end - 1;
            ((delegate*<void>)(*(void**)end))();
        }
        Marshal.FreeHGlobal((IntPtr)begin);
        begin = null;
        end = null;
    }

    internal static unsafe void OnLastDomainUnload()
    {
        if (_nativeInitEntered)
            NativeExitCallback(null);
    }

    /// <summary>The module's global objects go at exit: whatever the library still holds is released.</summary>
    internal static void AtExitHandler()
    {
        ReleaseServers();
    }
}

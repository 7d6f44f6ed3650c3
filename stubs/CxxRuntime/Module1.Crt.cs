// Stands in for the C runtime and Win32 functions behind the imports of Module1 that the library calls
// (malloc, free, new, delete, AllocBytes, FreeBytes, memcmp, strlen, strcpy, the interlocked counters,
// MultiByteToWideChar, SysAllocString, LoadLibraryW, FreeLibrary, _cexit and the module-load exceptions),
// and for the Win32 types its imports name. Memory comes from LowHeap, below 2 GiB; a "library" is a
// managed assembly.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using CrtImplementationDetails;

/// <summary>A loaded library's handle: its 1-based number in the module table.</summary>
internal struct HINSTANCE__
{
    public int unused;
}

internal struct _GUID
{
    public uint Data1;
    public ushort Data2;
    public ushort Data3;
    public unsafe fixed byte Data4[8];
}

internal struct _EXCEPTION_POINTERS
{
    public unsafe void* ExceptionRecord;
    public unsafe void* ContextRecord;
}

internal struct _WIN32_FIND_DATAA
{
    public uint dwFileAttributes;
    public ulong ftCreationTime;
    public ulong ftLastAccessTime;
    public ulong ftLastWriteTime;
    public uint nFileSizeHigh;
    public uint nFileSizeLow;
    public uint dwReserved0;
    public uint dwReserved1;
    public unsafe fixed sbyte cFileName[260];
    public unsafe fixed sbyte cAlternateFileName[14];
}

internal partial class Module1
{
    private const uint CP_UTF8 = 65001;

    private static readonly List<string> s_modulePaths = new List<string>();
    private static readonly List<Assembly> s_modules = new List<Assembly>();
    private static readonly List<int> s_moduleRefs = new List<int>();

    public static partial void ThrowModuleLoadException(string p0, Exception p1)
    {
        throw new ModuleLoadException(p0, p1);
    }

    public static partial void ThrowModuleLoadException(string p0)
    {
        throw new ModuleLoadException(p0, null);
    }

    public static partial void ThrowNestedModuleLoadException(Exception p0, Exception p1)
    {
        throw new ModuleLoadExceptionHandlerException("The C++ module failed to load, and its clean-up failed too.\n", p0, p1);
    }

    public static partial void RegisterModuleUninitializer(EventHandler p0)
    {
        AppDomain.CurrentDomain.DomainUnload += p0;
        AppDomain.CurrentDomain.ProcessExit += p0;
    }

    public static partial void _cexit()
    {
        Console.Out.Flush();
        Console.Error.Flush();
    }

    public static unsafe partial void* malloc(uint p0) => LowHeap.Alloc(p0);

    public static unsafe partial void free(void* p0) => LowHeap.Free(p0);

    public static unsafe partial void* @new(uint p0)
    {
        void* p = LowHeap.Alloc(p0);
        if (p == null)
            throw new OutOfMemoryException();
        return p;
    }

    public static unsafe partial void delete(void* p0) => LowHeap.Free(p0);

    public static unsafe partial void* AllocBytes(uint p0) => @new(p0);

    public static unsafe partial void FreeBytes(void* p0) => LowHeap.Free(p0);

    public static unsafe partial int memcmp(void* p0, void* p1, uint p2)
    {
        for (uint i = 0; i < p2; i++)
        {
            int d = ((byte*)p0)[i] - ((byte*)p1)[i];
            if (d != 0)
                return d;
        }
        return 0;
    }

    public static unsafe partial uint strlen(sbyte* p0)
    {
        uint n = 0;
        while (p0[n] != 0)
            n++;
        return n;
    }

    public static unsafe partial sbyte* strcpy(sbyte* p0, sbyte* p1)
    {
        uint i = 0;
        do
            p0[i] = p1[i];
        while (p1[i++] != 0);
        return p0;
    }

    public static unsafe partial int InterlockedIncrement(int* p0) => Interlocked.Increment(ref *p0);

    public static unsafe partial int InterlockedDecrement(int* p0) => Interlocked.Decrement(ref *p0);

    /// <summary>Code page 0 (the system's narrow code page) is Encoding.Default here.</summary>
    public static unsafe partial int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5)
    {
        Encoding encoding = p0 == CP_UTF8 ? Encoding.UTF8 : Encoding.Default;
        int nBytes = p3 < 0 ? (int)strlen(p2) + 1 : p3;
        int nChars = encoding.GetCharCount((byte*)p2, nBytes);
        if (p5 == 0)
            return nChars;
        if (nChars > p5)
            return 0;
        return encoding.GetChars((byte*)p2, nBytes, p4, p5);
    }

    public static unsafe partial char* SysAllocString(char* p0)
    {
        if (p0 == null)
            return null;
        return (char*)Marshal.StringToBSTR(new string(p0));
    }

    /// <summary>Loads the assembly at the path; loading the same path again counts up its references.</summary>
    public static unsafe partial HINSTANCE__* LoadLibraryW(char* p0)
    {
        if (p0 == null)
            return null;
        lock (s_modules)
        {
            string path;
            try
            {
                path = System.IO.Path.GetFullPath(new string(p0));
                int i = s_modulePaths.IndexOf(path);
                if (i < 0)
                {
                    Assembly assembly = Assembly.LoadFrom(path);
                    i = s_modulePaths.IndexOf(null);
                    if (i < 0)
                    {
                        i = s_modulePaths.Count;
                        s_modulePaths.Add(null);
                        s_modules.Add(null);
                        s_moduleRefs.Add(0);
                    }
                    s_modulePaths[i] = path;
                    s_modules[i] = assembly;
                }
                s_moduleRefs[i]++;
                return (HINSTANCE__*)(i + 1);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>Drops one reference; the last one frees the handle (an assembly itself stays loaded).</summary>
    public static unsafe partial int FreeLibrary(HINSTANCE__* p0)
    {
        int i = (int)p0 - 1;
        lock (s_modules)
        {
            if (i < 0 || i >= s_modules.Count || s_modules[i] == null)
                return 0;
            if (--s_moduleRefs[i] == 0)
            {
                s_modulePaths[i] = null;
                s_modules[i] = null;
            }
            return 1;
        }
    }

    /// <summary>
    /// What GetProcAddress and the call of a library's factory export do together: a new object of the
    /// first public class of the library that implements type, or null.
    /// </summary>
    internal static unsafe object CreateModuleObject(HINSTANCE__* hModule, Type type)
    {
        Assembly assembly;
        lock (s_modules)
        {
            int i = (int)hModule - 1;
            if (i < 0 || i >= s_modules.Count || s_modules[i] == null)
                return null;
            assembly = s_modules[i];
        }
        try
        {
            foreach (Type t in assembly.GetExportedTypes())
                if (t.IsClass && !t.IsAbstract && type.IsAssignableFrom(t))
                    return Activator.CreateInstance(t);
        }
        catch (Exception)
        {
        }
        return null;
    }
}

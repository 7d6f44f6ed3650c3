/*
 * Holds at most one preset editor: the first DLL in a folder, in case-insensitive name order,
 * whose module object is an IDirectAPI. It forwards the exported calls to that editor.
 * StartUseDirectAPI sets g_pDirectAPI and g_hDirectAPI together, and ReleaseDirectAPI clears them
 * together. Each forwarding call needs g_pstServers and g_pDirectAPI to be non-null. The calls
 * that take an editor handle reject 0.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using NexusNWInterface;

/// <summary>
/// The DirectAPI: the transcoding server's preset editor, a library in the folder given to StartUseDirectAPI.
/// </summary>
internal partial class Module1
{
    internal static IDirectAPI g_pDirectAPI;

    internal unsafe static HINSTANCE__* g_hDirectAPI;

    /// <summary>
    /// The interface reference is dropped before FreeLibrary unloads the library behind it; with no
    /// editor loaded, the call returns at once.
    /// </summary>
    internal unsafe static void ReleaseDirectAPI()
    {
        if (g_pDirectAPI == null)
        {
            return;
        }
        g_pDirectAPI = null;
        FreeLibrary(g_hDirectAPI);
        g_hDirectAPI = null;
    }

    /// <summary>Loads the editor once; it stays until StopUseDirectAPI.</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool StartUseDirectAPI(char* bstrAPIPath)
    {
        if (g_pstServers == null || bstrAPIPath == null)
        {
            return false;
        }
        // A loaded editor stays in use: a later call returns true without reading the path, even
        // one naming another folder, until StopUseDirectAPI.
        if (g_pDirectAPI != null)
        {
            return true;
        }
        string strPath = new string(bstrAPIPath);
        if (!Directory.Exists(strPath))
        {
            return false;
        }
        string[] astrFiles = Directory.GetFiles(strPath, "*.dll");
        Array.Sort(astrFiles, StringComparer.OrdinalIgnoreCase);
        foreach (string strFile in astrFiles)
        {
            HINSTANCE__* hModule;
            fixed (char* pszFile = strFile)
            {
                hModule = LoadLibraryW(pszFile);
            }
            // A file that fails to load is skipped, so one bad DLL does not end the search.
            if (hModule == null)
            {
                continue;
            }
            IDirectAPI api = CreateModuleObject(hModule, typeof(IDirectAPI)) as IDirectAPI;
            if (api == null)
            {
                // A library without an IDirectAPI is freed at once, so only the chosen library
                // stays loaded.
                FreeLibrary(hModule);
                continue;
            }
            g_pDirectAPI = api;
            g_hDirectAPI = hModule;
            return true;
        }
        return false;
    }

    internal static void StopUseDirectAPI()
    {
        ReleaseDirectAPI();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool DirectAPICommand(char* bstrCommand, char** bstrResult)
    {
        string strResult;
        if (g_pstServers == null || g_pDirectAPI == null || bstrCommand == null
            || !g_pDirectAPI.Command(new string(bstrCommand), out strResult))
        {
            return false;
        }
        *bstrResult = MakeBSTR(strResult);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool DirectAPIInitEditor(char* bstrBasePath, int* iInstanceHandle, char** bstrModuleDesc)
    {
        int iHandle;
        string strModuleDesc;
        if (g_pstServers == null || g_pDirectAPI == null
            || !g_pDirectAPI.InitEditor((bstrBasePath == null) ? null : new string(bstrBasePath), out iHandle, out strModuleDesc))
        {
            return false;
        }
        *iInstanceHandle = iHandle;
        *bstrModuleDesc = MakeBSTR(strModuleDesc);
        return true;
    }

    /// <summary>The result is the dialog's answer also when nothing changed (false).</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool DirectAPIShowPIDialog(int iInstanceHandle, char* bstrConfig, char** bstrResult, IntPtr iWindow)
    {
        if (g_pstServers == null || g_pDirectAPI == null || iInstanceHandle == 0 || bstrConfig == null)
        {
            return false;
        }
        string strResult;
        // The result BSTR is written whatever the dialog answers, so the caller frees it even on
        // false; a null strResult gives a null BSTR.
        bool result = g_pDirectAPI.ShowPIDialog(iInstanceHandle, new string(bstrConfig), out strResult, iWindow);
        *bstrResult = MakeBSTR(strResult);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool DirectAPIPresetCommand(int iInstanceHandle, char* bstrConfig, char** bstrResult)
    {
        string strResult;
        if (g_pstServers == null || g_pDirectAPI == null || iInstanceHandle == 0 || bstrConfig == null
            || !g_pDirectAPI.PresetCommand(iInstanceHandle, new string(bstrConfig), out strResult))
        {
            return false;
        }
        *bstrResult = MakeBSTR(strResult);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool DirectAPICloseEditor(int iInstanceHandle)
    {
        // Short-circuit evaluation means CloseEditor runs only with a loaded editor and a non-zero
        // handle.
        return g_pstServers != null && g_pDirectAPI != null && iInstanceHandle != 0 && g_pDirectAPI.CloseEditor(iInstanceHandle);
    }
}

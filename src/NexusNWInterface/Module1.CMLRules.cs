/*
 * Builds a catalogue of CML rules from rule libraries and serves it by index. StartUseCMLRules
 * drops any previous catalogue, creates the two global lists and passes each DLL of a folder to
 * AddRuleDLL in case-insensitive name order. CMLRuleAddDLL adds single files to the same lists.
 * AddRuleDLL loads a library, asks it for an ICMLRuleProvider and copies each rule's strings into
 * native CRule entries. It records the library's name so that no library is read twice. The three
 * exported entry points return false while g_pstServers is null.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using NexusNWInterface;

/// <summary>
/// The CML rule catalogue: the rules of the rule libraries in the folder given to StartUseCMLRules and of those
/// added with CMLRuleAddDLL.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Holds CRule pointers in the order the rules were added; this order is the index
    /// CMLRuleGetRule uses.
    /// </summary>
    internal unsafe static RuleList* g_pstRules;

    /// <summary>The libraries whose rules are in g_pstRules, as they were given.</summary>
    internal unsafe static StringList* g_pstRuleDLLs;

    /// <summary>
    /// Each rule owns its five strings, so they are reset before the entry is deleted. Then the
    /// array and the name list are deleted, and both globals become null, so a second call returns
    /// at once.
    /// </summary>
    internal unsafe static void ReleaseCMLRules()
    {
        if (g_pstRules == null)
        {
            return;
        }
        for (int i = 0; i < GetNumObjects((RuleArray*)g_pstRules); i++)
        {
            CRule* rule = get_internal((RuleArray*)g_pstRules, i);
            ResetString(&rule->m_GUID);
            ResetString(&rule->m_Title);
            ResetString(&rule->m_Description);
            ResetString(&rule->m_Arguments);
            ResetString(&rule->m_DLL);
            delete(rule);
        }
        DeleteArray(g_pstRules);
        DeleteStrings(g_pstRuleDLLs);
        g_pstRules = null;
        g_pstRuleDLLs = null;
    }

    /// <summary>Adds the rules of a rule library once; false when it is none.</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AddRuleDLL(string strDLL)
    {
        // A library that is already recorded returns true without being loaded again, so its rules
        // are never duplicated.
        for (int i = 0; i < GetNumObjects((StringArray*)g_pstRuleDLLs); i++)
        {
            // Two names of one file count as one, whichever separators they were joined with.
            if (string.Equals(GetManagedString(get_internal((StringArray*)g_pstRuleDLLs, i)).Replace('\\', '/'), strDLL.Replace('\\', '/'), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }
        // api is a stack container used only during this call: m_hModule holds the loaded library,
        // and m_hProvider holds a GCHandle while the rules are copied.
        CCMLAPIContainer api;
        api.m_pVtbl = 0;
        api.m_hProvider = 0;
        fixed (char* pszDLL = strDLL)
        {
            api.m_hModule = (int)LoadLibraryW(pszDLL);
        }
        // A 0 module means loading failed; nothing has been allocated yet, so nothing needs
        // undoing.
        if (api.m_hModule == 0)
        {
            return false;
        }
        // The as-cast yields null when the module object is not a rule provider; such a library
        // contributes no rules and is not recorded.
        ICMLRuleProvider provider = CreateModuleObject((HINSTANCE__*)api.m_hModule, typeof(ICMLRuleProvider)) as ICMLRuleProvider;
        bool result = provider != null;
        if (result)
        {
            api.m_hProvider = RootObject(provider);
            foreach (CMLRule rule in provider.Rules)
            {
                // Each field starts as an empty CMLString, so every SetString works on a zeroed
                // string rather than on whatever @new returned.
                CRule* entry = (CRule*)@new((uint)sizeof(CRule));
                entry->m_GUID = default(CMLString);
                entry->m_Title = default(CMLString);
                entry->m_Description = default(CMLString);
                entry->m_Arguments = default(CMLString);
                entry->m_DLL = default(CMLString);
                SetString(&entry->m_GUID, rule.GUID);
                SetString(&entry->m_Title, rule.Title);
                SetString(&entry->m_Description, rule.Description);
                SetString(&entry->m_Arguments, rule.Arguments);
                // Every rule carries the library path exactly as it was given, so CMLRuleGetRule
                // reports which library supplied it.
                SetString(&entry->m_DLL, strDLL);
                AppendEntry(g_pstRules, entry);
            }
            // The name is recorded only after its rules are appended, so a library that yielded no
            // provider is tried again on a later add.
            AppendEntry(g_pstRuleDLLs, NewString(strDLL));
            // The GCHandle was needed only while provider.Rules was enumerated; the rules are now
            // plain native copies.
            FreeRoot(api.m_hProvider);
        }
        // Reached on every path after a successful load, with m_hProvider already freed or still
        // 0.
        Release(&api);
        return result;
    }

    /// <summary>Starts a new catalogue with the rule libraries of the folder; false when there is none.</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool StartUseCMLRules(char* bstrAPIPath)
    {
        // Requires InitServers but no existing catalogue, unlike CMLRuleAddDLL.
        if (g_pstServers == null || bstrAPIPath == null)
        {
            return false;
        }
        string strPath = new string(bstrAPIPath);
        if (!Directory.Exists(strPath))
        {
            return false;
        }
        // The old catalogue is released only after the folder is known to exist, so a bad path
        // keeps the previous rules.
        ReleaseCMLRules();
        g_pstRules = (RuleList*)NewArray();
        g_pstRuleDLLs = (StringList*)NewArray();
        string[] astrFiles = Directory.GetFiles(strPath, "*.dll");
        // Sorting fixes the order of the libraries, and with it each rule's index, whatever order
        // the file system lists the files in.
        Array.Sort(astrFiles, StringComparer.OrdinalIgnoreCase);
        bool result = false;
        foreach (string strFile in astrFiles)
        {
            // The |= keeps every file loading. The result is true if at least one library was a
            // rule provider or was already recorded.
            result |= AddRuleDLL(strFile);
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CMLRuleAddDLL(char* bstrDLL)
    {
        // g_pstRules is null until StartUseCMLRules succeeds, so single libraries can only be
        // added to an existing catalogue.
        if (g_pstServers == null || g_pstRules == null || bstrDLL == null)
        {
            return false;
        }
        return AddRuleDLL(new string(bstrDLL));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CMLRuleGetRule(int iNr, char** bstrGUID, char** bstrTitle, char** bstrDesc, char** bstrArguments, char** bstrDLL)
    {
        if (g_pstServers == null || g_pstRules == null)
        {
            return false;
        }
        // get_internal gives null for an index below 0 or at or beyond the count, and this method
        // turns that into false.
        CRule* rule = get_internal((RuleArray*)g_pstRules, iNr);
        if (rule == null)
        {
            return false;
        }
        *bstrGUID = MyMakeBSTR(Get(&rule->m_GUID));
        *bstrTitle = MyMakeBSTR(Get(&rule->m_Title));
        *bstrDesc = MyMakeBSTR(Get(&rule->m_Description));
        *bstrArguments = MyMakeBSTR(Get(&rule->m_Arguments));
        *bstrDLL = MyMakeBSTR(Get(&rule->m_DLL));
        return true;
    }
}

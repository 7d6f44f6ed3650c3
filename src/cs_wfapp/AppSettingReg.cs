/*
 * Keeps a handful of application settings as values under a subkey of HKEY_LOCAL_MACHINE, and
 * caches the last value read in private fields. Each getter that uses the registry opens or
 * creates the subkey, writes a default when the value is absent, then calls itself once to read it
 * back, so a first read also seeds the registry. Each setter writes its value and then calls the
 * matching getter only to refresh the cached field. The API port is handled apart: it is looked up
 * in three fixed keys in order, falling back to the cached value.
 */
using System;
using Microsoft.Win32;

namespace cs_wfapp
{
    public class AppSettingReg
    {
        /// <summary>
        /// Base path under HKEY_LOCAL_MACHINE; GetAdminBaseReg opens it alone, while the setting
        /// accessors append m_strName to it.
        /// </summary>
        private string m_strReg;
        private string m_strName;
        /// <summary>
        /// Cached copy of LastRole, filled by GetLastRoleGiven, which the constructor calls.
        /// </summary>
        private string m_strLastRoleGiven;
        private bool m_bVerifyUpdate;
        private bool m_bManageRemote;
        private bool m_bCarbonate;
        private bool m_bSupportRules;
        private bool m_bShowIcons;
        private bool showDescription;
        /// <summary>
        /// Stays 0 until GetListViewPrvTimer is called, because the constructor never reads this
        /// setting.
        /// </summary>
        private int listPreviewTimer;
        /// <summary>
        /// Holds 500 from the constructor until GetMaxJobQueryCount first reads the registry.
        /// </summary>
        private int iMaxJobQueryCount;
        /// <summary>
        /// Last port found by GetNexusAPIPort, or 1120 from the constructor; it is returned
        /// whenever no key holds a port or the lookup throws.
        /// </summary>
        private int iNexusAPIPort;

        /// <summary>
        /// strRegBase and strName are joined with a backslash to form the subkey path used by every
        /// accessor except the port's.
        /// </summary>
        public AppSettingReg(string strRegBase, string strName)
        {
            iMaxJobQueryCount = 500;
            m_strReg = strRegBase;
            m_strName = strName;
            // These calls fill the cached fields; the ones that touch the registry also write
            // missing defaults, so construction needs write access to HKEY_LOCAL_MACHINE or
            // CreateSubKey throws.
            GetVerifyUpdate();
            GetShowDescription();
            GetManageRemote();
            GetSupportRules();
            GetLastRoleGiven();
            // The port is not read here; it stays 1120 until GetNexusAPIPort finds a stored value.
            iNexusAPIPort = 1120;
        }
        public string GetLastRoleGiven()
        {
            // CreateSubKey opens the subkey writable and creates it if absent, so even a read can
            // create keys.
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                // When the value is missing, the default "SERVER" is stored and the method
                // recurses once; the nested call finds the value, caches it and closes its own
                // handle, then this outer handle is closed.
                if (regKey.GetValue("LastRole") == null)
                {
                    regKey.SetValue("LastRole", "SERVER");
                    GetLastRoleGiven();
                }
                else
                {
                    // The cast expects a string value; a value of another registry type would
                    // throw InvalidCastException.
                    m_strLastRoleGiven = (string)regKey.GetValue("LastRole");
                }
                regKey.Close();
            }
            return m_strLastRoleGiven;
        }
        public void SetLastRoleGiven(string strValue)
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                regKey.SetValue("LastRole", strValue);
                // Called only to refresh m_strLastRoleGiven; its return value is dropped.
                GetLastRoleGiven();
                regKey.Close();
            }
        }
        public Boolean GetShowDescription()
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                if (regKey.GetValue("ShowDescription") == null)
                {
                    // SetValue stores a bool through its ToString, so the registry holds the
                    // string "False", which the else branch parses back.
                    regKey.SetValue("ShowDescription", false);
                    GetShowDescription();
                }
                else
                {
                    Boolean regStatus;
                    System.ComponentModel.BooleanConverter convertReg = new System.ComponentModel.BooleanConverter();
                    // Needs a string that BooleanConverter accepts, such as "True" or "false"; a
                    // DWORD fails the string cast, and other text makes ConvertFromString throw.
                    regStatus = (Boolean)convertReg.ConvertFromString((string)regKey.GetValue("ShowDescription"));
                    showDescription = regStatus;
                }
                regKey.Close();
            }
            return showDescription;
        }
        public void SetShowDescription(Boolean bValue)
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                regKey.SetValue("ShowDescription", bValue);
                GetShowDescription();
                regKey.Close();
            }
        }
        public int GetListViewPrvTimer()
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                if (regKey.GetValue("ListViewPrvTimer") == null)
                {
                    // An int is stored as a DWORD, which the (int) cast in the else branch reads
                    // back.
                    int timer = 100;
                    regKey.SetValue("ListViewPrvTimer", timer);
                    GetListViewPrvTimer();
                }
                else
                {
                    // Requires a DWORD value; for example, a stored 250 is cached and returned as
                    // 250.
                    listPreviewTimer = (int)regKey.GetValue("ListViewPrvTimer");
                }
                regKey.Close();
            }
            return listPreviewTimer;
        }
        public void SetListViewPrvTimer(int iTimer)
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                regKey.SetValue("ListViewPrvTimer", iTimer);
                GetListViewPrvTimer();
                regKey.Close();
            }
        }
        public int GetMaxJobQueryCount()
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                if (regKey.GetValue("MaxJobQueryCount") == null)
                {
                    int iMaxCount = 500;
                    regKey.SetValue("MaxJobQueryCount", iMaxCount);
                    GetMaxJobQueryCount();
                }
                else
                {
                    // Same DWORD rule as the timer; the constructor's 500 is returned only if
                    // regKey is null.
                    iMaxJobQueryCount = (int)regKey.GetValue("MaxJobQueryCount");
                }
                regKey.Close();
            }
            return iMaxJobQueryCount;
        }
        public void SetMaxJobQueryCount(int iMaxCount)
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                regKey.SetValue("MaxJobQueryCount", iMaxCount);
                GetMaxJobQueryCount();
                regKey.Close();
            }
        }
        public Boolean GetVerifyUpdate()
        {
            // Returns a fixed true and reads no registry value.
            return true;
        }
        public void SetVerifyUpdate(Boolean bValue)
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                regKey.SetValue("VerifyUpdate", bValue);
                GetVerifyUpdate();
                regKey.Close();
            }
        }
        public Boolean GetManageRemote()
        {

            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                if (regKey.GetValue("ManageRemote") == null)
                {
                    // Same string-stored boolean scheme as ShowDescription: "False" is written,
                    // then parsed on the recursive read.
                    regKey.SetValue("ManageRemote", false);
                    GetManageRemote();
                }
                else
                {
                    Boolean regStatus;
                    System.ComponentModel.BooleanConverter convertReg = new System.ComponentModel.BooleanConverter();
                    regStatus = (Boolean)convertReg.ConvertFromString((string)regKey.GetValue("ManageRemote"));
                    m_bManageRemote = regStatus;
                }
                regKey.Close();
            }
            return m_bManageRemote;
            
        }
        public void SetManageRemote(Boolean bValue)
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                regKey.SetValue("ManageRemote", bValue);
                GetManageRemote();
                regKey.Close();
            }
        }
        public Boolean GetCarbonate()
        {
            // Returns a fixed false and reads no registry value.
            return false;
        }
        public void SetCarbonate(Boolean bValue)
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                regKey.SetValue("Carbonate", bValue);
                GetCarbonate();
                regKey.Close();
            }
        }
        public Boolean GetShowIconView()
        {
            // Returns a fixed true and reads no registry value.
            return true;
        }
        public void SetShowIconView(Boolean bValue)
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                regKey.SetValue("ShowIconView", bValue);
                GetShowIconView();
                regKey.Close();
            }
        }
        public Boolean GetSupportRules()
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                if (regKey.GetValue("SupportRules") == null)
                {
                    // The default false is written as the string "False" and parsed on the
                    // recursive read.
                    regKey.SetValue("SupportRules", false);
                    GetSupportRules();
                }
                else
                {
                    Boolean regStatus;
                    System.ComponentModel.BooleanConverter convertReg = new System.ComponentModel.BooleanConverter();
                    regStatus = (Boolean)convertReg.ConvertFromString((string)regKey.GetValue("SupportRules"));
                    m_bSupportRules = regStatus;
                }
                regKey.Close();
            }
            return m_bSupportRules;
        }
        public void SetSupportRules(Boolean bValue)
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            (m_strReg + "\\" + m_strName);
            if (regKey != null)
            {
                regKey.SetValue("SupportRules", bValue);
                GetSupportRules();
                regKey.Close();
            }
        }

        public int GetNexusAPIPort()
        {
            // Handles are kept in an array so the finally block can close whichever ones were
            // opened, on every exit path.
            RegistryKey[] rks = new RegistryKey[3];
            try
            {

                // Keys are opened read-only; OpenSubKey returns null for a missing key, and the
                // loop skips nulls.
                rks[0] = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Lorridex\\CarbonServer Farm\\Nexus", false);
                rks[1] = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Lorridex\\CarbonCoder\\Nexus", false);
                rks[2] = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Lorridex\\CarbonAgent\\Nexus", false);

                // Keys are tried in array order and the first one holding a port value wins; for
                // example, if only the second and third hold 2000 and 3000, the result is 2000 and
                // it is cached.
                for (int i = 0; i < 3; i++)
                {
                    if (rks[i] != null)
                    {
                        if (rks[i].GetValue("CarbonAPIPort") != null)
                        {
                            // The value must be a DWORD; any other type throws, and the catch then
                            // returns the cached port.
                            iNexusAPIPort = (int)rks[i].GetValue("CarbonAPIPort");
                            return iNexusAPIPort;
                        }
                    }
                }
            }
            catch
            {
                // Any failure, such as a denied open or a failed cast, falls back to the cached
                // port, which starts as 1120.
                return iNexusAPIPort;
            }
            finally
            {
                // The finally block also runs after the returns inside the try, so every key that
                // was opened gets closed.
                foreach (RegistryKey rk in rks)
                    if (rk != null) rk.Close();
            }
            return iNexusAPIPort;
        }
        public void SetNexusAPIPort(int NexusAPIPort)
        {
            // Written to the server farm key, the first one the getter reads.
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey
            ("SOFTWARE\\Lorridex\\CarbonServer Farm\\Nexus");
            if (regKey != null)
            {
                regKey.SetValue("CarbonAPIPort", NexusAPIPort);
                // Refreshes the cached iNexusAPIPort; the returned port is dropped.
                GetNexusAPIPort();
                regKey.Close();
            }
        }
        public RegistryKey GetAdminBaseReg()
        {
            // Returns a writable handle to the base key, created if absent; the caller owns the
            // handle and must close it.
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey(m_strReg);
            return regKey;
        }
    }
}

/*
 * Keeps a most-recently-used list in the local-machine registry under the base path plus name, as
 * one subkey per slot named Mru_0, Mru_1 and so on, each holding Key, Value and a LastAccessed
 * QWord. AddMRU fills the first free slot, refreshes the slot whose Value matches, or overwrites
 * the slot with the oldest LastAccessed once every slot up to the maximum is taken. UpdateMRU only
 * refreshes a timestamp and GetMRU reads one slot. Each scan starts at 0 and stops at the first
 * missing index, so the slots are expected to stay contiguous.
 */
using System;
using Microsoft.Win32;

namespace cs_wfapp
{
	class CMRUReg
	{
		private string m_strReg;
		private string m_strName;
		/// <summary>
		/// Slot cap: slot indexes run from 0 to m_iMaxMRUs - 1.
		/// </summary>
		private int m_iMaxMRUs;
		public CMRUReg(string strRegBase, string strName, int iMaxMRUs)
		{
			m_strReg = strRegBase;
			m_strName = strName;
			m_iMaxMRUs = iMaxMRUs;
		}
		public bool AddMRU(string strKey, string strValue)
		{
			RegistryKey subMRUKey = Registry.LocalMachine.CreateSubKey(m_strReg + "\\" + m_strName);

			if (subMRUKey != null)
			{
				// Starting point for the oldest-slot search; the first stored timestamp below it
				// replaces it.
				long OldestTime = DateTime.MaxValue.ToBinary();
				string strIndexName = "Mru_";
				int i = 0;
				RegistryKey subMRUItemKey;
				RegistryKey keywinner = null;
				while (true)
				{
					// OpenSubKey opens read-only, so it only tests whether the slot exists and
					// reads Value; a chosen slot is reopened with CreateSubKey to get a writable
					// handle.
					subMRUItemKey = subMRUKey.OpenSubKey(strIndexName + i.ToString());
					// if this one is not existing, we just write the values here
					if (subMRUItemKey == null)
					{
						subMRUItemKey = subMRUKey.CreateSubKey(strIndexName + i.ToString());
						keywinner = subMRUItemKey;
						break;
					}
					else
					{
						string Value = (string)subMRUItemKey.GetValue("Value");
						subMRUItemKey.Close();
						if (Value.Equals(strValue))
						{
							// if this one is there, we update
							subMRUItemKey = subMRUKey.CreateSubKey(strIndexName + i.ToString());
							keywinner = subMRUItemKey;
							break;
						}
						else
						{
							i++;
							if (i >= m_iMaxMRUs)
							{
								// we search for the oldest one --> replace
								i--;
								while (i >= 0)
								{
									subMRUItemKey = subMRUKey.CreateSubKey(strIndexName + i.ToString());
									long MRUTime = (long)subMRUItemKey.GetValue("LastAccessed");
									if (MRUTime < OldestTime)
									{
										OldestTime = MRUTime;
										// Only the current best candidate stays open; a displaced
										// candidate and every losing slot are closed.
										if (keywinner != null) keywinner.Close();
										keywinner = subMRUItemKey;
									}
									else
										subMRUItemKey.Close();
									i--;
								}
								break;
							}
						}
					}
				}
				subMRUKey.Close();
				subMRUItemKey = keywinner;
				if (subMRUItemKey != null)
				{
					// DateTime.Today gives day resolution, so entries touched on the same day tie
					// in the oldest-slot search.
					subMRUItemKey.SetValue("LastAccessed", DateTime.Today.ToBinary(), RegistryValueKind.QWord);
					subMRUItemKey.SetValue("Key", strKey);
					subMRUItemKey.SetValue("Value", strValue);
					subMRUItemKey.Close();

					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Sets LastAccessed to today on the first slot whose Value equals ValueTag; it stops at
		/// the first missing slot or at the maximum and never creates a slot.
		/// </summary>
		public void UpdateMRU(string ValueTag)
		{
			RegistryKey subMRUKey = Registry.LocalMachine.CreateSubKey(m_strReg + "\\" + m_strName);
			if (subMRUKey != null)
			{
				string strIndexName = "Mru_";
				int i = 0;
				while (true)
				{
					RegistryKey subMRUItemKey = subMRUKey.OpenSubKey(strIndexName + i.ToString());
					if (subMRUItemKey == null)
						break;
					subMRUItemKey.Close();
					// Reopened through CreateSubKey because the timestamp may be written to it.
					subMRUItemKey = subMRUKey.CreateSubKey(strIndexName + i.ToString());
					string Value = (string)subMRUItemKey.GetValue("Value");
					if (Value.Equals(ValueTag))
					{
						subMRUItemKey.SetValue("LastAccessed", DateTime.Today.ToBinary(), RegistryValueKind.QWord);
						subMRUItemKey.Close();
						break;
					}
					subMRUItemKey.Close();
					i++;
					if (i >= m_iMaxMRUs)
					{
						break;
					}

				}
				subMRUKey.Close();
			}
		}
		/// <summary>
		/// Reads slot iIndex without creating it; returns false when the slot or either value is
		/// missing, though the outputs keep whatever was read.
		/// </summary>
		public bool GetMRU(int iIndex, out string strKey, out string strValue)
		{
			strKey = null;strValue = null;
			RegistryKey subMRUKey = Registry.LocalMachine.CreateSubKey(m_strReg + "\\" + m_strName);
			if (subMRUKey != null)
			{
				string strIndexName = "Mru_";
				RegistryKey subMRUItemKey = subMRUKey.OpenSubKey(strIndexName + iIndex.ToString());
				subMRUKey.Close();
				if (subMRUItemKey != null)
				{
					strKey = (string)subMRUItemKey.GetValue("Key");
					strValue = (string)subMRUItemKey.GetValue("Value");
					subMRUItemKey.Close();
					if (strKey != null && strValue != null)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}

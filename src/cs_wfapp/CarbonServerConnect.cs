/*
 * Connects the form code to the server classes reported by NexusDLL and to a connection history
 * kept in the registry. GetServers enumerates each server class with its connection and metadata
 * key lists and, when given a base key, the history that SaveHistory wrote. ConnectServer then
 * creates and connects an instance from the connection values, and GetItems and GetFolderItems
 * list that instance's assets. Native lists are walked by index from 0 until a call returns false.
 * Exceptions are shown in a message box instead of being thrown, so callers get empty or partial
 * arrays.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;

namespace cs_wfapp
{
	public static class CarbonServerConnect
	{
		/// <summary>
		/// One saved connection: a label plus the key/value pairs used with it.
		/// </summary>
		public struct HISTORY_ITEM
		{
			public string strHistoryEntry;
			public KV_PAIR[] aValues;
		};
		/// <summary>
		/// Per-server data: stServerConnect carries the GUID, name and connection values, and
		/// apInstances grows by one in ConnectServer.
		/// </summary>
		public struct SERVER_CLASS_ENTRY
		{
			public SERVER_CONNECT_ENTRY stServerConnect;
			public IntPtr pHandle;
			public HISTORY_ITEM[] aConnectionHistory;
			public KV_PAIR[] aMetaDataValues;

			public SERVER_INSTANCE_ENTRY[] apInstances;
		};
		public struct SERVER_INSTANCE_ENTRY
		{
			public IntPtr pInstanceHandle;
			public SERVER_ASSET_ITEM aiCurrentFolder;
		};

		/// <summary>
		/// Writes ServerHistory\&lt;GUID&gt;\LastServer_i for each history item, with the label
		/// stored as Entry and each value under its internal key; it does nothing when the GUID is
		/// null.
		/// </summary>
		public static void SaveHistory(RegistryKey myBaseKey, SERVER_CLASS_ENTRY server)
		{
			if (server.stServerConnect.strServerGUID == null) return;
			RegistryKey keySavedServers   = myBaseKey.CreateSubKey("ServerHistory");
			RegistryKey keyActiveServerGUID = keySavedServers.CreateSubKey(server.stServerConnect.strServerGUID);
			// Entries of an earlier, longer history are removed, so none of them is restored.
			foreach (string strOldName in keyActiveServerGUID.GetSubKeyNames())
				keyActiveServerGUID.DeleteSubKeyTree(strOldName);
			// Writing stops at the first item with null aValues, so later items are not saved;
			// RestoreFromHistory likewise stops at the first missing LastServer_i.
			for (int i = 0; ((i < server.aConnectionHistory.Length) && ((server.aConnectionHistory[i].aValues != null))); i++)
			{
                string strBaseName = "LastServer_" + i.ToString();
				RegistryKey keyActiveServer= keyActiveServerGUID.CreateSubKey(strBaseName);

				keyActiveServer.SetValue("Entry", server.aConnectionHistory[i].strHistoryEntry);

				for (int j = 0;j < server.aConnectionHistory[i].aValues.Length;j++)
				{
					// A null value is stored as an empty string, so a restore reads "" rather than
					// finding nothing.
					if (server.aConnectionHistory[i].aValues[j].strValue != null)
                        keyActiveServer.SetValue(server.aConnectionHistory[i].aValues[j].strInternalKey, server.aConnectionHistory[i].aValues[j].strValue);
					else
						keyActiveServer.SetValue(server.aConnectionHistory[i].aValues[j].strInternalKey, "");
				}
				keyActiveServer.Close();
			}
			keyActiveServerGUID.Close();
			keySavedServers.Close();
		}
		/// <summary>
		/// Rebuilds the history list with refValues as the template for keys and their order:
		/// values stored under keys that are no longer in refValues are ignored, and keys added
		/// since then read as "".
		/// </summary>
		public static HISTORY_ITEM[] RestoreFromHistory(RegistryKey myBaseKey, string strServerGUID, KV_PAIR[] refValues)
		{
			RegistryKey keySavedServers = myBaseKey.CreateSubKey("ServerHistory");
			RegistryKey keyActiveServerGUID = keySavedServers.CreateSubKey(strServerGUID);
            HISTORY_ITEM[] aHistoryEntries = new HISTORY_ITEM[0];

            try
            {
                int i = 0;
                while (true)
				{
					string strBaseName = "LastServer_" + i.ToString();
					RegistryKey keyActiveServer = keyActiveServerGUID.OpenSubKey(strBaseName, RegistryKeyPermissionCheck.ReadWriteSubTree);
					if (keyActiveServer == null) break;
					// The array grows by one for each slot found, so index i always addresses the
					// newest element.
					Array.Resize(ref aHistoryEntries, aHistoryEntries.Length + 1);
					aHistoryEntries[i].strHistoryEntry = (string)keyActiveServer.GetValue("Entry");
					// An entry without an Entry value keeps null aValues, which makes the next
					// SaveHistory stop at that position.
					if (aHistoryEntries[i].strHistoryEntry != null)
					{
						aHistoryEntries[i].aValues = new KV_PAIR[refValues.Length];
						refValues.CopyTo(aHistoryEntries[i].aValues, 0);
						for (int j = 0; j < refValues.Length; j++)
						{
							string strInternalKey = refValues[j].strInternalKey;
							string strValue = (string)keyActiveServer.GetValue(strInternalKey);
							if (strValue != null)
							{
								aHistoryEntries[i].aValues[j].strValue = strValue;
							}
							else
							{
								aHistoryEntries[i].aValues[j].strValue = "";
							}
						}
					}
					keyActiveServer.Close();
					i++;
				}
			} catch { }
			// An exception ends the scan silently, and the entries read so far, possibly with the
			// last one partly filled, are returned.
			keyActiveServerGUID.Close();
			keySavedServers.Close();

            return aHistoryEntries;
		}
		/// <summary>
		/// server is a struct passed by value, so the slot that Array.Resize appends lands in a new
		/// array on this local copy only; the caller gets the instance through stEntry alone.
		/// </summary>
		public static bool ConnectServer(SERVER_CLASS_ENTRY server, out SERVER_INSTANCE_ENTRY stEntry)
		{
			IntPtr pInstanceHandle = (IntPtr)0;

			if (server.apInstances == null) server.apInstances = new SERVER_INSTANCE_ENTRY[0];

			Array.Resize(ref server.apInstances, server.apInstances.Length + 1);
			// The slot starts with a zero handle and gets the real one only after ConnectInstance
			// succeeds; on either failure path the returned entry carries IntPtr.Zero.
			server.apInstances[server.apInstances.Length - 1].pInstanceHandle = pInstanceHandle;

			try
			{
				if (NexusDLL.CreateServerInstance(server.pHandle, ref pInstanceHandle) != false)
				{
					// Every connection value is handed to the new instance under its internal key
					// before ConnectInstance is called.
					for (int i = 0; i < server.stServerConnect.aConnectionValues.Length; i++)
					{
						NexusDLL.SetServerInstanceKLV(
							pInstanceHandle,
							server.stServerConnect.aConnectionValues[i].strInternalKey,
							server.stServerConnect.aConnectionValues[i].strValue);
					}
					if (NexusDLL.ConnectInstance(
						pInstanceHandle,
						out server.apInstances[server.apInstances.Length - 1].aiCurrentFolder.strAssetName,
						out server.apInstances[server.apInstances.Length - 1].aiCurrentFolder.stAssetID
						) != false)
					{
						server.apInstances[server.apInstances.Length - 1].pInstanceHandle = pInstanceHandle;
						stEntry = server.apInstances[server.apInstances.Length - 1];
						return true;
					}
					// The created instance is released before returning false; the current folder
					// that ConnectInstance wrote may still be in the returned slot.
					NexusDLL.ReleaseInstance(ref pInstanceHandle);
					stEntry = server.apInstances[server.apInstances.Length - 1];
					return false;
				}
				stEntry = server.apInstances[server.apInstances.Length - 1];
				return false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// pInstanceHandle is nonzero only if CreateServerInstance set it, so only a
				// created instance is released.
				if (pInstanceHandle != IntPtr.Zero)
					NexusDLL.ReleaseInstance(ref pInstanceHandle);
			}
			stEntry = new SERVER_INSTANCE_ENTRY();
			return false;
		}

		/// <summary>
		/// Collects items by index until GetServerItem returns false; if it succeeds for 0, 1 and 2
		/// and fails at 3, three items are returned.
		/// </summary>
		public static SERVER_ASSET_ITEM[] GetItems(SERVER_INSTANCE_ENTRY stEntry)
		{
			int i = 0;
			string strServerAssetName; string strServerAssetID;

			SERVER_ASSET_ITEM[] arItems = new SERVER_ASSET_ITEM[0];

			try
			{
				while (NexusDLL.GetServerItem(stEntry.pInstanceHandle, i, out strServerAssetName, out strServerAssetID))
				{
					Array.Resize(ref arItems, arItems.Length + 1);
					arItems[arItems.Length - 1].strAssetName = strServerAssetName;
					arItems[arItems.Length - 1].stAssetID = strServerAssetID;
					i++;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return arItems;
		}

		/// <summary>
		/// Lists folder items the same way, then sets aiCurrFolder to the listed item whose ID and
		/// name both match the instance's current folder; with no match it keeps empty strings.
		/// </summary>
		public static SERVER_ASSET_ITEM[] GetFolderItems(SERVER_INSTANCE_ENTRY stEntry, out SERVER_ASSET_ITEM aiCurrFolder)
		{
			aiCurrFolder = new SERVER_ASSET_ITEM();
			aiCurrFolder.stAssetID = "";
			aiCurrFolder.strAssetName = "";

			int i = 0;
			string strServerAssetName; string strServerAssetID;

			SERVER_ASSET_ITEM[] arItems = new SERVER_ASSET_ITEM[0];

			try
			{
				while (NexusDLL.GetServerFolderItem(stEntry.pInstanceHandle, i, out strServerAssetName, out strServerAssetID))
				{
					Array.Resize(ref arItems, arItems.Length + 1);
					arItems[arItems.Length - 1].strAssetName = strServerAssetName;
					arItems[arItems.Length - 1].stAssetID = strServerAssetID;
					i++;
				}
				// get current folder
				string strServerFolderAssetID, strServerFolderAssetName;
				NexusDLL.GetServerCurrentFolderItem(stEntry.pInstanceHandle, out strServerFolderAssetName, out strServerFolderAssetID);
				foreach (SERVER_ASSET_ITEM svrItem in arItems)
				{
					if (svrItem.stAssetID.Equals(strServerFolderAssetID) && svrItem.strAssetName.Equals(strServerFolderAssetName))
					{
						aiCurrFolder = svrItem;
						break;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return arItems;
		}

		public static SERVER_CLASS_ENTRY[] GetServers(RegistryKey myBaseKey)
		{
			int i = 0;
			try
			{
				string strServerGUID;
				IntPtr pServerHandle;
				// The first pass only counts the server classes so the array can be sized; the
				// second pass fills it by the same indexes.
				while (NexusDLL.GetServerGUID(i, out strServerGUID, out pServerHandle))
				{
					i++;
				}
				SERVER_CLASS_ENTRY[] server = new SERVER_CLASS_ENTRY[i];
				i = 0;
				while (NexusDLL.GetServerGUID(i, out strServerGUID, out pServerHandle))
				{
					server[i].stServerConnect.strServerGUID = strServerGUID;
					IntPtr pServerName;
					NexusDLL.GetServerName(i, out server[i].stServerConnect.strServerName, out pServerName);
					server[i].pHandle = pServerHandle;
					server[i].stServerConnect.aConnectionValues = new KV_PAIR[0];
					int j = 0;
					string strKey; string strName; string strDescription;
					while (NexusDLL.GetServerConnectKLV(server[i].pHandle, j, out strKey, out strName, out strDescription))
					{
						Array.Resize(ref server[i].stServerConnect.aConnectionValues, j + 1);
						server[i].stServerConnect.aConnectionValues[j].strInternalKey = strKey;
						server[i].stServerConnect.aConnectionValues[j].strReadableName = strName;
						// A description is stored only when one is returned, otherwise the field
						// keeps its default.
						if (strDescription != null)
							server[i].stServerConnect.aConnectionValues[j].strDescription = strDescription;
						j++;
					}
					// With a null base key no registry is read and aConnectionHistory stays null;
					// CMigrateCarbon calls it this way.
					if (myBaseKey != null) server[i].aConnectionHistory = RestoreFromHistory(
						myBaseKey, strServerGUID, server[i].stServerConnect.aConnectionValues);

					server[i].aMetaDataValues = new KV_PAIR[0];
					j = 0;
					while (NexusDLL.GetServerAssetMetadataKLV(server[i].pHandle, j, out strKey, out strName, out strDescription))
					{
						Array.Resize(ref server[i].aMetaDataValues, j + 1);
						server[i].aMetaDataValues[j].strInternalKey = strKey;
						server[i].aMetaDataValues[j].strReadableName = strName;
						if (strDescription != null)
							server[i].aMetaDataValues[j].strDescription = strDescription;
						j++;
					}
					i++;
				}
				return server;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Reached only after an exception.
			return new SERVER_CLASS_ENTRY[0];
		}
	}
}

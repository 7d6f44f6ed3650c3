/*
 * Copies watch-folder settings from a Carbon Server 2.x installation into the matching watch
 * folders on the server named by strcurrentServer. It reads DropBoxes and their DropBoxTargets
 * from the local SQL Server database pcs and notification email templates from the registry. Then,
 * for every legacy folder whose GUID the current server still knows, it overwrites title, sources,
 * FTP delivery and notification emails and submits the watch back through CarbonIntWatches. The
 * Webinterface registry key gates the run and holds a Migrated flag. The user confirms before any
 * change, and again if the flag is already set.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;

namespace cs_wfapp
{
	class CMigrateCarbon
	{
		/// <summary>
		/// One legacy watch folder row, with its targets in TargetsNumber order.
		/// </summary>
		public struct WatchListElement
		{
			public string WatchGuid;
			public string LeadingSource;
			public string TrailingSource;
			public string Title;
			public string Description;
			public WatchListTarget[] Targets;
		};
		/// <summary>
		/// One legacy target row; the text fields come from the column ToString, so a database null
		/// becomes an empty string.
		/// </summary>
		public struct WatchListTarget
		{
			public int UniqueID;
			public string Name;
			public string PresetGuid;
			public bool UseFTP;
			public string FTPFilename;
			public string FTPDirectory;
			public string FTPHostname;
			public string FTPPortNr;
			public string FTPLogin;
			public string FTPPassword;
			public string EmailStart;
			public string EmailCompletion;
			public string EmailError;
		};

		public static void MigrateToCarbon3(string strcurrentServer)
		{
			RegistryKey keyLocalMachine = Registry.LocalMachine;
			// Opened writable because Migrated is written to it after each converted folder; if it
			// is absent nothing is changed.
			RegistryKey keyWebConfig = keyLocalMachine.OpenSubKey("SOFTWARE\\Lorridex\\CarbonServer\\Webinterface", true);
			if (keyWebConfig == null)
			{
				System.Windows.Forms.MessageBox.Show("No prior version of Carbon Server 2.5 including its Web interface could be found.", "Carbon Server Migration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
            if (MessageBox.Show("This process will modify your watch folders.\r\n" +
                " If you made modification to your watch folders after upgrading Carbon to 3.x, such modifications may be deleted.\r\n\r\n" +
                " Do you want to proceed?", "Carbon Server Migration", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
			{
				keyWebConfig.Close();
				return;
			}

			// perform migration?
			int lMigrated = (keyWebConfig != null) ? (int)keyWebConfig.GetValue("Migrated", 0) : 0;
			if (lMigrated != 0)
			{
				DialogResult doMigrate = System.Windows.Forms.MessageBox.Show("Warning: migration was attempted or performed already.\r\n" +
                    " If you perform it again, changes applied after the last migration will be lost.\r\n" +
                    " Do you want to perform migration anyway?", "Carbon Server Migration", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				// Only Yes goes on; any other answer closes the key and returns before any data is
				// read.
				if (doMigrate == DialogResult.Cancel || doMigrate == DialogResult.No)
				{
					keyWebConfig.Close();
					return;
				}
			}

			// load channel entries
			string strDatabaseName = "pcs";
			string strServer = "(local)";
			// Uses Windows authentication against the local default instance.
			string strConnection = "server='" + strServer + "'; trusted_connection=true; database='" + strDatabaseName + "'";
			ArrayList slWatchFolders = new ArrayList();
			int nWatchFolders = 0;int i = 0;
			// open database connection
			SqlConnection cn = new SqlConnection(strConnection);
			try
			{
				cn.Open();
				// list channels ordered by title
				SqlCommand cm = new SqlCommand("SELECT * FROM DropBoxes WHERE 1 = 1 ORDER BY Title", cn);
				// CloseConnection makes closing rs close cn as well.
				IDataReader rs = cm.ExecuteReader(CommandBehavior.CloseConnection);
				// create folder entries
				while (rs.Read())
				{
					WatchListElement oEntry = new WatchListElement();
					oEntry.Title = rs["Title"].ToString();
					oEntry.Description = rs["Description"].ToString();
					oEntry.WatchGuid = rs["DropBoxID"].ToString();
					oEntry.LeadingSource = rs["LeadingSource"].ToString();
					oEntry.TrailingSource = rs["TrailingSource"].ToString();
					ArrayList listTargets = new ArrayList();
					// query targets
					using (SqlConnection cn2 = new SqlConnection(strConnection))
					{
						cn2.Open();
						SqlCommand cm2 = new SqlCommand("SELECT * FROM DropBoxTargets WHERE DropBoxesNumber = @DropBoxesNumber ORDER BY TargetsNumber", cn2);
						cm2.Parameters.Add("@DropBoxesNumber", rs["DropBoxesNumber"].ToString());
						IDataReader rs2 = cm2.ExecuteReader(CommandBehavior.CloseConnection);
						while (rs2.Read())
						{
							WatchListTarget oTarget = new WatchListTarget();
							// int.Parse throws on a non-numeric value, which ends the whole run in
							// the catch below.
							oTarget.UniqueID = int.Parse(rs2["TargetsNumber"].ToString());
							oTarget.PresetGuid = rs2["TargetGuid"].ToString();
							oTarget.Name = rs2["TargetName"].ToString();
							// UseFTP is true only when the column text is exactly "1".
							oTarget.UseFTP = (rs2["UseFTP"].ToString() == "1");
							oTarget.FTPFilename = rs2["FTPFilename"].ToString();
							oTarget.FTPDirectory = rs2["FTPDirectory"].ToString();
							oTarget.FTPHostname = rs2["FTPHostname"].ToString();
							oTarget.FTPPortNr = rs2["FTPPortNr"].ToString();
							oTarget.FTPLogin = rs2["FTPLogin"].ToString();
							oTarget.FTPPassword = rs2["FTPPassword"].ToString();
							oTarget.EmailStart = rs2["EmailStart"].ToString();
							oTarget.EmailCompletion = rs2["EmailCompletion"].ToString();
							oTarget.EmailError = rs2["EmailError"].ToString();
							listTargets.Add(oTarget);
						}
						rs2.Close();
						cn2.Close();
					}
					oEntry.Targets = new WatchListTarget[listTargets.Count];
					for (i = 0; i < listTargets.Count; i++)
					{
						oEntry.Targets[i] = (WatchListTarget)listTargets[i];
					}
					slWatchFolders.Add(oEntry);
					nWatchFolders++;
				}
				rs.Close();
				if (slWatchFolders.Count == 0)
				{
					System.Windows.Forms.MessageBox.Show("No watch folder could be located in the Carbon Server 2.x database.",
						"Carbon Server Migration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// Nothing has been changed yet; the finally block still closes the connection
					// and the key.
					return;
				}
				WatchListElement[] oFolderIds = new WatchListElement[slWatchFolders.Count];
				// notification emails
                string strCompletionMailBody = "";
				string strCompletionMailSubject = "";
                string strErrorMailSubject = "";
                string strErrorMailBody = "";
                string strStartMailSubject = "";
                string strStartMailBody = "";
				if (keyLocalMachine != null)
				{
					// The templates are read once and shared by every target; a missing key leaves
					// them all empty.
					RegistryKey keyNotifiers = keyLocalMachine.OpenSubKey("SOFTWARE\\Lorridex\\CarbonServer\\Webinterface\\NotificationEmails", false);
					if (keyNotifiers != null)
					{
						// Each template value is taken only when it is present and non-empty; the
						// GetValue default of "" covers a missing value.
						if (keyNotifiers.GetValue("StartSubject", "").ToString() != "")
							strStartMailSubject = keyNotifiers.GetValue("StartSubject").ToString();
						if (keyNotifiers.GetValue("StartBody", "").ToString() != "")
						{
							strStartMailBody = keyNotifiers.GetValue("StartBody").ToString();
							// Stored bodies contain the two characters backslash and n where a
							// line break belongs, and each such pair becomes CR LF.
							strStartMailBody = strStartMailBody.Replace("\\n", "\r\n");
						}
						if (keyNotifiers.GetValue("CompletionSubject", "").ToString() != "")
							strCompletionMailSubject = keyNotifiers.GetValue("CompletionSubject").ToString();
						if (keyNotifiers.GetValue("CompletionBody", "").ToString() != "")
						{
							strCompletionMailBody = keyNotifiers.GetValue("CompletionBody").ToString();
							strCompletionMailBody = strCompletionMailBody.Replace("\\n", "\r\n");
						}
						if (keyNotifiers.GetValue("ErrorSubject", "").ToString() != "")
							strErrorMailSubject = keyNotifiers.GetValue("ErrorSubject").ToString();
						if (keyNotifiers.GetValue("ErrorBody", "").ToString() != "")
						{
							strErrorMailBody = keyNotifiers.GetValue("ErrorBody").ToString();
							strErrorMailBody = strErrorMailBody.Replace("\\n", "\r\n");
						}
						keyNotifiers.Close();
					}
					keyLocalMachine.Close();
				}
				int nConverted = 0;
				int nMissingTargets = 0;
				for (i = 0; i < slWatchFolders.Count; i++)
				{
					oFolderIds[i] = (WatchListElement)slWatchFolders[i];
					CarbonIntWatches cWatches = new CarbonIntWatches();
					// Looks up the current watch by the legacy GUID; null means the current server
					// no longer has it, and the folder only counts as not migrated.
					CarbonIntWatches.CCompleteWatch refWatch = cWatches.GetWatchStruct(strcurrentServer, oFolderIds[i].WatchGuid);

					// Title and sources are overwritten only by non-empty legacy values, so empty
					// legacy columns keep the current settings.
					if (refWatch != null)
					{                        // overwrite existing data in folder to be converted
						// general stuff
						if (
							(oFolderIds[i].TrailingSource != null) &&
							(oFolderIds[i].TrailingSource.Length > 0)
							)
							refWatch.m_OneWatch.strTrailingSource = oFolderIds[i].TrailingSource;
						if (
							(oFolderIds[i].LeadingSource != null) &&
							(oFolderIds[i].LeadingSource.Length > 0)
							)
							refWatch.m_OneWatch.strLeadingSource = oFolderIds[i].LeadingSource;
						if (
							(oFolderIds[i].Title != null) &&
							(oFolderIds[i].Title.Length > 0)
							)
							refWatch.m_OneWatch.strWatchName = oFolderIds[i].Title;

						// Loaded for every folder without history (null base key); it supplies the
						// FTP server class name and its connection key list.
						CarbonServerConnect.SERVER_CLASS_ENTRY[] aServers = CarbonServerConnect.GetServers(null);

						// load targets
						for (int j = 0; j < oFolderIds[i].Targets.Length; j++)
						{
							// Targets are paired by position: legacy target j updates current
							// target j. Legacy targets past the current count or at null slots are
							// skipped and counted; for example 4 legacy targets against 3 current
							// ones add 1 to nMissingTargets.
							if (j < refWatch.m_Targets.Length && refWatch.m_Targets[j] != null)
							{
								// update servers
								if (oFolderIds[i].Targets[j].UseFTP)
								{
									// Any existing deliveries are replaced by one FTP delivery
									// whose target folder and current folder are both
									// FTPDirectory, for ID and name alike.
									refWatch.m_Targets[j].m_ServerDelivery = new CarbonIntWatches.CServerDelivery[1];
									refWatch.m_Targets[j].m_ServerDelivery[0] = new CarbonIntWatches.CServerDelivery();
									refWatch.m_Targets[j].m_ServerDelivery[0].cServerConnect.aConnectionValues = new KV_PAIR[0];
									refWatch.m_Targets[j].m_ServerDelivery[0].aiTargetFolder.stAssetID = oFolderIds[i].Targets[j].FTPDirectory;
									refWatch.m_Targets[j].m_ServerDelivery[0].aiTargetFolder.strAssetName = oFolderIds[i].Targets[j].FTPDirectory;

									refWatch.m_Targets[j].m_ServerDelivery[0].cServerConnect.aiCurrentFolder.strAssetName = 
										oFolderIds[i].Targets[j].FTPDirectory;
									refWatch.m_Targets[j].m_ServerDelivery[0].cServerConnect.aiCurrentFolder.stAssetID =
										oFolderIds[i].Targets[j].FTPDirectory;

									refWatch.m_Targets[j].m_ServerDelivery[0].cServerConnect.strServerGUID = "{F3BCBFC6-5B8E-446d-A3F2-B44052E82189}"; // ftp:
									for (int k = 0; k < aServers.Length; k++)
									{
										// GUIDs are compared case-insensitively through ToUpper;
										// if no server class matches, the delivery keeps an empty
										// value list and no server name.
										if (aServers[k].stServerConnect.strServerGUID.ToUpper().Equals(refWatch.m_Targets[j].m_ServerDelivery[0].cServerConnect.strServerGUID.ToUpper()))
										{
											refWatch.m_Targets[j].m_ServerDelivery[0].cServerConnect.strServerName = aServers[k].stServerConnect.strServerName;

											if (aServers[k].stServerConnect.aConnectionValues.Length > 0)
											{
												// Each delivery gets its own copy of the server's
												// values, so every target keeps its own host and login.
												refWatch.m_Targets[j].m_ServerDelivery[0].cServerConnect.aConnectionValues = 
													(KV_PAIR[])aServers[k].stServerConnect.aConnectionValues.Clone();

												// Only these five keys receive legacy values; every
												// other connection key keeps the server's value.
												for (int l=0;l<refWatch.m_Targets[j].m_ServerDelivery[0].cServerConnect.aConnectionValues.Length;l++)
												{
													string key = refWatch.m_Targets[j].m_ServerDelivery[0].cServerConnect.aConnectionValues[l].strInternalKey;
													if (key.Equals("ServerPrimaryAddress"))
														refWatch.m_Targets[j].m_ServerDelivery[0].cServerConnect.aConnectionValues[l].strValue =
															oFolderIds[i].Targets[j].FTPHostname;
													if (key.Equals("ServerPrimaryLoginName"))
														refWatch.m_Targets[j].m_ServerDelivery[0].cServerConnect.aConnectionValues[l].strValue =
															oFolderIds[i].Targets[j].FTPLogin;
													if (key.Equals("ServerPrimaryLoginPassword"))
														refWatch.m_Targets[j].m_ServerDelivery[0].cServerConnect.aConnectionValues[l].strValue =
															oFolderIds[i].Targets[j].FTPPassword;
													if (key.Equals("ServerPrimaryPort"))
														refWatch.m_Targets[j].m_ServerDelivery[0].cServerConnect.aConnectionValues[l].strValue =
															oFolderIds[i].Targets[j].FTPPortNr;
													if (key.Equals("RemoteServerFolder"))
														refWatch.m_Targets[j].m_ServerDelivery[0].cServerConnect.aConnectionValues[l].strValue =
															oFolderIds[i].Targets[j].FTPDirectory;
												}
											}
										}
									}

								}

								// update notification emails
								if (oFolderIds[i].Targets[j].EmailCompletion != null && oFolderIds[i].Targets[j].EmailCompletion.Length > 0)
								{
									// Runs only for a non-empty legacy address; an existing
									// notifier object is reused, but its email list is replaced by
									// one entry with the shared completion subject and body.
									if (refWatch.m_Targets[j].m_CompletedNotifiers == null)
										refWatch.m_Targets[j].m_CompletedNotifiers = new CarbonIntWatches.CNotifiers();

									refWatch.m_Targets[j].m_CompletedNotifiers.m_NotifyEmail = new CarbonIntWatches.CNotifyEmail[1];
									refWatch.m_Targets[j].m_CompletedNotifiers.m_NotifyEmail[0] = new CarbonIntWatches.CNotifyEmail();
									refWatch.m_Targets[j].m_CompletedNotifiers.m_NotifyEmail[0].strBody		=	strCompletionMailBody;
									refWatch.m_Targets[j].m_CompletedNotifiers.m_NotifyEmail[0].strReceipient = oFolderIds[i].Targets[j].EmailCompletion;
									refWatch.m_Targets[j].m_CompletedNotifiers.m_NotifyEmail[0].strSubject		= strCompletionMailSubject;
								}
								if (oFolderIds[i].Targets[j].EmailError != null && oFolderIds[i].Targets[j].EmailError.Length > 0)
								{
									// Same replacement for error notifications, using the error
									// template.
									if (refWatch.m_Targets[j].m_ErrorNotifiers == null)
										refWatch.m_Targets[j].m_ErrorNotifiers = new CarbonIntWatches.CNotifiers();

									refWatch.m_Targets[j].m_ErrorNotifiers.m_NotifyEmail = new CarbonIntWatches.CNotifyEmail[1];
									refWatch.m_Targets[j].m_ErrorNotifiers.m_NotifyEmail[0] = new CarbonIntWatches.CNotifyEmail();
									refWatch.m_Targets[j].m_ErrorNotifiers.m_NotifyEmail[0].strBody		= strErrorMailBody;
									refWatch.m_Targets[j].m_ErrorNotifiers.m_NotifyEmail[0].strReceipient = oFolderIds[i].Targets[j].EmailError;
									refWatch.m_Targets[j].m_ErrorNotifiers.m_NotifyEmail[0].strSubject		= strErrorMailSubject;
								}
								if (oFolderIds[i].Targets[j].EmailStart != null && oFolderIds[i].Targets[j].EmailStart.Length > 0)
								{
									// Same replacement for start notifications, using the start
									// template.
									if (refWatch.m_Targets[j].m_StartNotifiers == null)
										refWatch.m_Targets[j].m_StartNotifiers = new CarbonIntWatches.CNotifiers();

									refWatch.m_Targets[j].m_StartNotifiers.m_NotifyEmail = new CarbonIntWatches.CNotifyEmail[1];
									refWatch.m_Targets[j].m_StartNotifiers.m_NotifyEmail[0] = new CarbonIntWatches.CNotifyEmail();
									refWatch.m_Targets[j].m_StartNotifiers.m_NotifyEmail[0].strBody = strStartMailBody;
									refWatch.m_Targets[j].m_StartNotifiers.m_NotifyEmail[0].strReceipient = oFolderIds[i].Targets[j].EmailStart;
									refWatch.m_Targets[j].m_StartNotifiers.m_NotifyEmail[0].strSubject = strStartMailSubject;
								}
							}
							else
								nMissingTargets++;
						}
						// save watch struct
						cWatches.SubmitWatchStruct(strcurrentServer, refWatch, oFolderIds[i].WatchGuid);
						// Counted after submission; Migrated is set as soon as the first folder is
						// submitted, so a later failure still leaves the flag set.
						nConverted++;
						if (keyWebConfig != null)
							keyWebConfig.SetValue("Migrated", 1);
					}
				}
				// Example: 5 legacy folders with 3 found on the current server give "3 out of 5",
				// and the clause below reports 2 not migrated.
				string strMessage = nConverted.ToString() + " out of " + slWatchFolders.Count.ToString() + " Carbon Server 2.x watch folders were migrated successfully.";
				if (nMissingTargets != 0)
					strMessage += "\r\n" + nMissingTargets.ToString() + " targets of watch folders could not be migrated (missing in current watch folders, likely they were removed after upgrading to 3.0)";
				if (nConverted != slWatchFolders.Count)
				{
					int nNotMigrated = slWatchFolders.Count - nConverted;
					strMessage += "\r\n" + nNotMigrated.ToString() + " watch folders could not be migrated because the current Carbon installation has no references to those legacy watch folders." +
						"\r\nMost likely they were removed after upgrading to Carbon 3.0.";
				}

				System.Windows.Forms.MessageBox.Show(strMessage, "Carbon Server Migration", MessageBoxButtons.OK);
				cn.Close();

			}
			catch
			{
				// Any exception, from the database, a parse or a watch submission, ends the run
				// with this one message; folders submitted before it stay changed.
				System.Windows.Forms.MessageBox.Show("Migration failed. Either the database of the prior installation is inaccessible or the " +
					"current Carbon Server version does not run properly.", "Carbon Server Migration", MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}
			finally
			{
				// Runs on every path inside the try, including the early return for an empty
				// folder list.
				cn.Close();
				keyWebConfig.Close();
			}
		}
	}
}

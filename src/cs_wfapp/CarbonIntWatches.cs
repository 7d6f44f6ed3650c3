/*
 * Translates watch-folder definitions between nested in-memory classes and the cnpsXML request and
 * Reply documents exchanged with a server through CarbonDLLIntClass.CallCarbonAPI.
 * SubmitWatchStruct walks a CCompleteWatch into WatchSource, ProjectSettings, Rules, Destinations
 * and AquisitionWatches sections. GetWatchStruct queries one watch and rebuilds the same classes
 * through the private Parse and Retrieve helpers, so writer and reader must agree on every element
 * and attribute name. Repeated items use numbered element names such as Module_0 and Module_1, and
 * each such run is read by counting from index 0 up to the first missing index before arrays are
 * sized. Smaller calls list, detail, enable, remove, copy and status-check watches, test folder
 * access, and turn mapped drive letters into network paths.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using cs_wfapp;
using System.Management;
using System.IO;
using System.Net.NetworkInformation;


namespace cs_wfapp
{
    /// <summary>
    /// Builds, reads and changes watch-folder definitions on a server by exchanging cnpsXML request
    /// strings and Reply documents through CarbonDLLIntClass.CallCarbonAPI.
    /// </summary>
    public class CarbonIntWatches
    {
        //Struct to save or send to the Carbon API for eventual watch-status (e.g. flashing tray) 
        public struct WATCH_STATUS
        {
            /// <summary>
            /// One display string per retrieval, where index i comes from the reply's Retrieval_i
            /// element; GetWatchStatus leaves this null when the status request, its parse or the
            /// Action.DWD lookup on WatchStatus does not succeed.
            /// </summary>
            public string[] strAcqAction;
            /// <summary>
            /// Display text for the watch as a whole, produced by ActionValueToString from the
            /// Action.DWD code on the WatchStatus element of the reply.
            /// </summary>
            public string strWatchAction;            
        }
        /// <summary>
        /// Maps the server's numeric watch-activity code 0 to 7 to display text; any other value
        /// gives "Unknow Status".
        /// </summary>
        public string ActionValueToString(int iAction)
        {
            // The default is what callers see for any code outside 0 to 7, including the -1 that
            // GetWatchStatus passes for a retrieval element that carries no Action.DWD attribute.
            string strAction = "Unknow Status";
            switch (iAction)
            {
                case 0:
                    strAction = "Inactive (startup failed)";
                    break;
                case 1:
                    strAction = "Initializing (generating initial database)";
                    break;
                case 2:
                    strAction = "Working";
                    break;
                case 3:
                    strAction = "Waiting for next Enumeration";
                    break;
                case 4:
                    strAction = "Listening to File System notifiers";
                    break;
                case 5:
                    strAction = "Stopped (shutting down)";
                    break;
                case 6:
                    strAction = "Re-trying initial database creation - previous access failed";
                    break;
                case 7:
                    strAction = "Waiting for next Enumeration (last enumeration failed)";
                    break;

            }
            return strAction;
        }


        //Stuctures used for submitting new watches -------------------
        public class CWatchRule
        {
            /// <summary>
            /// RuleGUID is written as given. strDLL may be shortened in place by SubmitWatchStruct
            /// and lengthened by GetWatchStruct. GetWatchStruct sets strRuleDescription to an empty
            /// string, and SubmitWatchStruct does not send it.
            /// </summary>
            public string strRuleGUID;
            public string strDLL;
            public string strRuleDescription;
            public string strRuleArguments;
        }

        /// <summary>
        /// One process notifier, written as ProcessNotify_n with NotifyCommand from strCommandLine
        /// and CreateJob.DWD "1" or "0"; ParseNotifier also accepts a Command attribute in place of
        /// NotifyCommand.
        /// </summary>
        public class CNotifyProcess
        {
            public string strCommandLine;
            public bool bCreateNewJob;
        }

        /// <summary>
        /// One web notifier, written as WebNotify_n whose WebServiceCall attribute holds strURL
        /// unchanged.
        /// </summary>
        public class CNotifyWeb
        {
            public string strURL;
        }

        /// <summary>
        /// One email notifier, written as EmailNotify_n; Recipient is set from strReceipient for
        /// every entry, while Body and Subject are added only when they are non-null.
        /// </summary>
        public class CNotifyEmail
        {
            public string strReceipient;
            public string strSubject;
            public string strBody;
        }

        /// <summary>
        /// Notifiers for one phase (start, completion or error). Each array becomes its own run of
        /// numbered elements under PreTaskNotify, PostTaskNotify or TaskErrorNotify, and a null
        /// array writes nothing for that kind.
        /// </summary>
        public class CNotifiers
        {
            public CNotifyProcess[] m_NotifyProcesses;
            public CNotifyWeb[] m_NotifyWeb;
            public CNotifyEmail[] m_NotifyEmail;
        }

        /// <summary>
        /// A single filter reference; strGUID is written to both PresetGUID and ModuleGUID and read
        /// back from PresetGUID first, then ModuleGUID.
        /// </summary>
        public class CSingleFilter
        {
            public string strGUID;
        }

        /// <summary>
        /// Audio filters travel under Filter_1 and video filters under Filter_0, both for the watch
        /// source and for each target.
        /// </summary>
        public class CFilterCollection
        {
            public CSingleFilter[] m_AudioFilters;
            public CSingleFilter[] m_VideoFilters;
        }

        /// <summary>
        /// One delivery target, written as Module_n under Destinations. The constructor's empty
        /// strings are what GetWatchStruct leaves in place when neither the reply nor the preset
        /// supplies a folder or base file name.
        /// </summary>
        public class COneTargetContainer
        {
            public COneTargetContainer()
            {
                strGUID = "";
                strFolder = "";
                strLocalFileName = "";
                strTargetTags = "";
                bDeleteAfterDelivery = false;
            }
            /// <summary>
            /// Preset GUID of the target, sent as both PresetGUID and ModuleGUID on Module_n;
            /// GetWatchStruct rejects the whole watch if a target carries neither.
            /// </summary>
            public string strGUID;
            /// <summary>
            /// Written as CML_P_Path on the target's ModuleData child.
            /// </summary>
            public string strFolder;
            /// <summary>
            /// Written as CML_P_BaseFileName on the target's ModuleData child.
            /// </summary>
            public string strLocalFileName;
            /// <summary>
            /// Sent as AssignedTags on Module_n; GetWatchStruct reads an absent attribute back as
            /// an empty string.
            /// </summary>
            public string strTargetTags;
            /// <summary>
            /// True adds an empty FileDelete element at the end of PostconversionTasks;
            /// GetWatchStruct sets it from that element's presence alone.
            /// </summary>
            public bool bDeleteAfterDelivery;
            /// <summary>
            /// Each delivery array is numbered from 0 per target inside PostconversionTasks, as
            /// FileCopy_n, FTPUpload_n and ServerUpload_n, and read back by counting from 0 to the
            /// first gap.
            /// </summary>
            public CFileDelivery[] m_FileDelivery;
            public CLegacyFTPDelivery[] m_FTPDelivery;
            public CServerDelivery[] m_ServerDelivery;
            /// <summary>
            /// Notifier sets for the target's own Notify element; GetWatchStruct leaves any phase
            /// null whose element is absent, and SubmitWatchStruct then writes that phase as an
            /// empty element.
            /// </summary>
            public CNotifiers m_StartNotifiers;
            public CNotifiers m_CompletedNotifiers;
            public CNotifiers m_ErrorNotifiers;
            /// <summary>
            /// Filters placed directly under Module_n as Filter_1 and Filter_0.
            /// </summary>
            public CFilterCollection m_TargetFilters;
        }

        /// <summary>
        /// Settings common to every retrieval kind, written as one WatchSettings element inside
        /// each AquisitionWatch_n and read back from that element by
        /// RetrieveAquisitionWatchesToStruct.
        /// </summary>
        public class CRetrievalSharedSettings
        {
            public bool bWatchSubFolders;
            public bool bPropagateSubFolders;
            public bool bRetrievetoAgent;
            public bool bDeleteAfterTranscode;
            /// <summary>
            /// Written as decimal text in WatchInterval.DWD; the reader parses it back with
            /// Convert.ToInt32 and keeps 0 when the attribute is absent.
            /// </summary>
            public int iWatchInterval;
            /// <summary>
            /// Written as decimal text in TriggerFileSizeKB.DWD, read back the same way as the
            /// interval.
            /// </summary>
            public int iMinFileSizeKB;
            /// <summary>
            /// Set only by the reader, to the AquisitionWatch_n index the retrieval came from;
            /// SubmitWatchStruct does not read it and numbers retrievals afresh with its own
            /// counter.
            /// </summary>
            public int iOrgAcqNr;
            /// <summary>
            /// The empty default means WatchWildCard is written as an empty attribute when no
            /// wildcard is set, and the reader keeps this value when the attribute is absent.
            /// </summary>
            public string str_WildCard = "";
        }

        /// <summary>
        /// A folder retrieval, written as AquisitionWatch_n with WatchMethod WatchFolder and a
        /// FileDownload child holding the source folder, shortcut flag and share credentials.
        /// </summary>
        public class CFileRetrieval
        {
            public CRetrievalSharedSettings cSharedSettings;
            public string strSourceFolder;
            public bool bWriteShortcut;
            public string strShareUser;
            public string strSharePassword;
        }


        /// <summary>
        /// An FTP retrieval, written with WatchMethod WatchFTP; strRemoteFolder goes on FTPDownload
        /// and server, user, password and port go on its FTPSettings child.
        /// </summary>
        public class CLegacyFTPRetrieval
        {
            public CRetrievalSharedSettings cSharedSettings;
            public string strRemoteFolder;
            public string strServer;
            public string strUser;
            public string strPassword;
            /// <summary>
            /// The port is kept as text and copied into FTPPort.DWD as given, without any numeric
            /// check.
            /// </summary>
            public string strPort;
        }

        /// <summary>
        /// A server retrieval, written with WatchMethod WatchServer; cServerConnect supplies the
        /// ServerGUID, one attribute per connection value and the folder in
        /// aiCurrentFolder.stAssetID.
        /// </summary>
        public class CServerRetrieval
        {
            public CRetrievalSharedSettings cSharedSettings;
            public SERVER_CONNECT_ENTRY cServerConnect;
        }

        /// <summary>
        /// One file-copy delivery, written as FileCopy_n with TargetFolder, ShareUser and
        /// SharePassword; the reader needs all three attributes.
        /// </summary>
        public class CFileDelivery
        {
            public string strTargetFolder;
            public string strUsrName;
            public string strPswrd;
        }

        /// <summary>
        /// One FTP upload delivery, written as FTPUpload_n with RemoteFolder and an FTPSettings
        /// child holding server, port, user and password.
        /// </summary>
        public class CLegacyFTPDelivery
        {
            public string strRemoteFolder;
            public string strFTPServer;
            public string strUser;
            public string strPassword;
            public string strFTPPort;
        }

        /// <summary>
        /// One server upload delivery; aiTargetFolder.stAssetID becomes RemoteServerFolder and
        /// cServerConnect fills the nested ModuleData element.
        /// </summary>
        public class CServerDelivery
        {
            public SERVER_CONNECT_ENTRY cServerConnect;
            public SERVER_ASSET_ITEM aiTargetFolder;
        }

        /// <summary>
        /// Watch-level settings. Most go on WatchSource, while bOneJobPerTarget, bAllowGridEncoding
        /// and iNrOfSegments go on ProjectSettings.
        /// </summary>
        public class COneWatch
        {
            public string strWatchName;
            public string strWatchFolder;
            public bool bDeleteSource;
            public bool bDeleteLinkedSource;
            public bool bWatchSub;
            /// <summary>
            /// Only 0 and 1 survive a round trip: SubmitWatchStruct sends "1" for 1 and "0" for
            /// anything else, and GetWatchStruct reads back 1 or 0.
            /// </summary>
            public int iOverWriteMode;
            public bool bAppendSubFolder;
            /// <summary>
            /// Sent as written in Priority.DWD; GetWatchStruct clamps what it reads to 1..9 and
            /// uses 5 when the attribute is absent.
            /// </summary>
            public int iPriority;
            public bool bAllowsFolderAsAsset;
            public bool bPrefetchSource;
            public bool bOneJobPerTarget;
            public bool bAllowGridEncoding;
            /// <summary>
            /// Sent as written in MacroGridSegments.DWD; GetWatchStruct clamps what it reads back
            /// and uses 8 when the attribute is absent.
            /// </summary>
            public int iNrOfSegments;
            /// <summary>
            /// Null leaves the LeadingSource or TrailingSource attribute out of the request;
            /// GetWatchStruct leaves these null when the attributes are absent, so they round-trip
            /// as absent.
            /// </summary>
            public string strLeadingSource;
            public string strTrailingSource;
            /// <summary>
            /// GetWatchStruct turns an absent InclusionList into "*" and an absent ExclusionList
            /// into an empty string, so a watch read and then resubmitted carries both attributes.
            /// </summary>
            public string strFileInclusionList;
            public string strFileExclusionList;
        }

        /// <summary>
        /// Complete in-memory form of one watch: GetWatchStruct produces it from a Query reply and
        /// SubmitWatchStruct turns it back into a WatchCreate request.
        /// </summary>
        public class CCompleteWatch
        {
            /// <summary>
            /// SubmitWatchStruct returns null without building or sending anything when this is
            /// null.
            /// </summary>
            public COneWatch m_OneWatch;
            /// <summary>
            /// Notifiers and filters for the watch source itself, written under
            /// WatchSource/SourceModuleTemplate and read back from the same path.
            /// </summary>
            public CNotifiers m_StartSourceNotifiers;
            public CNotifiers m_CompletedSourceNotifiers;
            public CNotifiers m_ErrorSourceNotifiers;
            public CFilterCollection m_SourceFilters;
            /// <summary>
            /// Each entry becomes Module_n, where n is its array index.
            /// </summary>
            public COneTargetContainer[] m_Targets;
            /// <summary>
            /// The three retrieval arrays share one AquisitionWatch_n sequence on submit: file
            /// retrievals first, then FTP, then server retrievals.
            /// </summary>
            public CFileRetrieval[] m_FileRetrievals;
            public CLegacyFTPRetrieval[] m_FTPRetrievals;
            public CServerRetrieval[] m_ServerRetrievals;
            /// <summary>
            /// Rules become Rule_n under a Rules element that is placed after ProjectSettings and
            /// before Destinations.
            /// </summary>
            public CWatchRule[] m_WatchRules;
        }
        //------- End of submit watch structs


        /***************************
         * Structures used for display of watch details and manipulation
         * ***************************/
        public struct WATCH_DESCRIPTOR
        {
            /// <summary>
            /// Identifies a watch; str_guid is what the enable, remove, query, status and copy
            /// commands send as the GUID attribute.
            /// </summary>
            public string str_guid;
            public string str_WatchName;
            public string str_WatchPath;
        }

        /// <summary>
        /// Summary row for one watch, built by GetWatchDetails from a Query reply and stored by
        /// callers in a list item's Tag.
        /// </summary>
        public struct WATCH_ITEM
        {
            public WATCH_DESCRIPTOR watch_descriptor;
            public string str_description;
            public string str_watchpriority;
            /// <summary>
            /// Count of AquisitionWatch_n elements from index 0 up to the first gap.
            /// </summary>
            public int i_noOfRetrievals;
            /// <summary>
            /// Count of Module_n and then Preset_n elements, counted as shown in GetWatchDetails.
            /// </summary>
            public int i_nrOfTargets;
            /// <summary>
            /// Taken from Enabled.DWD, where an absent attribute counts as enabled.
            /// </summary>
            public bool bEnabled;
            /// <summary>
            /// The whole Query reply text, kept exactly as received.
            /// </summary>
            public string str_watchXML;
        }
        /***** Submit new watch folder with the API *************/

        // external call to submit watch folder
        public string SubmitWatchStruct(string strServer, CCompleteWatch watch, string str_guid)
        {
            // Builds the whole WatchCreate request in one XmlDocument, sends it once, and reports
            // the reply through message boxes. A null watch or a null m_OneWatch returns here
            // before any request is built. When str_guid is non-empty it becomes the GUID
            // attribute of WatchSource.
            if (watch == null)
                return null;

            if (watch.m_OneWatch == null)
                return null;
            //First build the complete structure
            string strBase = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"WatchCreate\"></cnpsXML>";
            
            // The fixed base string supplies the cnpsXML root with TaskType WatchCreate, to which
            // every section below is appended.
            XmlDocument submitWatchXmlDoc = new XmlDocument();
            try
            {
                submitWatchXmlDoc.LoadXml(strBase);
            }
            catch(XmlException)
            {
                return null;
            }

            /* <WatchSource
            * GUID=""
            * WatchPath="" Name="" AppendSubFolder.DWD="1" AcceptsFolders.DWD="1"  WatchSubFolder.DWD="0" OverWrite.DWD="0" WatchDeleteProcessedSource.DWD="0" /> */
            XmlNode msrc;
            // Every top-level section is appended after the root's current last child, so the
            // request order is WatchSource, ProjectSettings, Rules, Destinations,
            // AquisitionWatches. The FTPDelete lookup further down relies on Destinations already
            // being in the document by then.
            msrc = submitWatchXmlDoc.SelectSingleNode("cnpsXML");

            // WatchSource comes first and carries the watch-level attributes that GetWatchStruct
            // reads back from Reply/Watch/WatchSource.
            XmlElement ws = submitWatchXmlDoc.CreateElement("WatchSource");
            msrc.InsertAfter(ws, msrc.LastChild);
            // A null or empty GUID leaves the GUID attribute off the request entirely.
            if ((str_guid != null) && (str_guid.Length > 0))
            {
                XmlAttribute GUID = submitWatchXmlDoc.CreateAttribute("GUID");
                GUID.Value = str_guid;
                ws.SetAttributeNode(GUID);
            }
            // One variable, WatchPath, is reused for every attribute; each CreateAttribute call
            // returns a new node, so earlier attributes stay on the element. Booleans go out as
            // "1" or "0", which GetWatchStruct compares against "1".
            XmlAttribute WatchPath = submitWatchXmlDoc.CreateAttribute("WatchPath");
            WatchPath.Value = watch.m_OneWatch.strWatchFolder;
            ws.SetAttributeNode(WatchPath);
            WatchPath = submitWatchXmlDoc.CreateAttribute("Name");
            WatchPath.Value = watch.m_OneWatch.strWatchName;
            ws.SetAttributeNode(WatchPath);
            WatchPath = submitWatchXmlDoc.CreateAttribute("AppendSubFolder.DWD");
            if (watch.m_OneWatch.bAppendSubFolder)
                WatchPath.Value = "1";
            else
                WatchPath.Value = "0";
            ws.SetAttributeNode(WatchPath);
            WatchPath = submitWatchXmlDoc.CreateAttribute("AcceptsFolders.DWD");
            if (watch.m_OneWatch.bAllowsFolderAsAsset)
                WatchPath.Value = "1";
            else
                WatchPath.Value = "0";
            ws.SetAttributeNode(WatchPath);
            WatchPath = submitWatchXmlDoc.CreateAttribute("WatchSubFolder.DWD");
            if (watch.m_OneWatch.bWatchSub)
                WatchPath.Value = "1";
            else
                WatchPath.Value = "0";
            ws.SetAttributeNode(WatchPath);
            WatchPath = submitWatchXmlDoc.CreateAttribute("OverWrite.DWD");
            // Only mode 1 is sent as "1"; every other overwrite mode, including 2 or higher, goes
            // out as "0".
            if (watch.m_OneWatch.iOverWriteMode == 1)
                WatchPath.Value = "1";
            else
                WatchPath.Value = "0";
            ws.SetAttributeNode(WatchPath);
            WatchPath = submitWatchXmlDoc.CreateAttribute("WatchDeleteProcessedSource.DWD");
            if (watch.m_OneWatch.bDeleteSource)
                WatchPath.Value = "1";
            else
                WatchPath.Value = "0";
            ws.SetAttributeNode(WatchPath);
            // WatchDeleteRealAsset.DWD is written only together with WatchDeleteProcessedSource,
            // so bDeleteLinkedSource has no effect unless bDeleteSource is set.
            if (watch.m_OneWatch.bDeleteSource)
            {
                WatchPath = submitWatchXmlDoc.CreateAttribute("WatchDeleteRealAsset.DWD");
                if (watch.m_OneWatch.bDeleteLinkedSource)
                    WatchPath.Value = "1";
                else
                    WatchPath.Value = "0";
                ws.SetAttributeNode(WatchPath);
            }
            WatchPath = submitWatchXmlDoc.CreateAttribute("WatchPrefetchSource.DWD");
            if (watch.m_OneWatch.bPrefetchSource)
                WatchPath.Value = "1";
            else
                WatchPath.Value = "0";
            ws.SetAttributeNode(WatchPath);
            WatchPath = submitWatchXmlDoc.CreateAttribute("Priority.DWD");
            // The priority is sent unclamped, so 12 goes out as "12" and GetWatchStruct later
            // reads it back as 9.
            WatchPath.Value = watch.m_OneWatch.iPriority.ToString();
            ws.SetAttributeNode(WatchPath);

            // A null string leaves the attribute out, but an empty string is still written as an
            // empty attribute. The same applies to the next three optional lists.
            if (watch.m_OneWatch.strLeadingSource != null)
            {
                WatchPath = submitWatchXmlDoc.CreateAttribute("LeadingSource");
                WatchPath.Value = watch.m_OneWatch.strLeadingSource;
                ws.SetAttributeNode(WatchPath);
            }
            if (watch.m_OneWatch.strTrailingSource != null)
            {
                WatchPath = submitWatchXmlDoc.CreateAttribute("TrailingSource");
                WatchPath.Value = watch.m_OneWatch.strTrailingSource;
                ws.SetAttributeNode(WatchPath);
            }

            if (watch.m_OneWatch.strFileExclusionList != null)
            {
                WatchPath = submitWatchXmlDoc.CreateAttribute("ExclusionList");
                WatchPath.Value = watch.m_OneWatch.strFileExclusionList;
                ws.SetAttributeNode(WatchPath);
            }

            if (watch.m_OneWatch.strFileInclusionList != null)
            {
                WatchPath = submitWatchXmlDoc.CreateAttribute("InclusionList");
                WatchPath.Value = watch.m_OneWatch.strFileInclusionList;
                ws.SetAttributeNode(WatchPath);
            }


            //Notifiers for entire watch folder with no targets defined - ONLY relevant for preconditions
            //Setup filter tags
            XmlElement mSrcT = submitWatchXmlDoc.CreateElement("SourceModuleTemplate");
            ws.InsertAfter(mSrcT, ws.LastChild);
            // Filters go in before Notify, so SourceModuleTemplate holds Filter_1, Filter_0 and
            // Notify in that order.
            CreateFilterXML(ref watch.m_SourceFilters, submitWatchXmlDoc, mSrcT);

            // The three notify phases are appended in the order PreTaskNotify, PostTaskNotify,
            // TaskErrorNotify. Each phase element is created even when its notifier set is null,
            // in which case it stays empty.
            XmlElement moNot = submitWatchXmlDoc.CreateElement("Notify");
            mSrcT.InsertAfter(moNot, mSrcT.LastChild);
            XmlElement moStartN = submitWatchXmlDoc.CreateElement("PreTaskNotify");
            moNot.InsertAfter(moStartN, moNot.LastChild);
            CreateNotifierXML(ref watch.m_StartSourceNotifiers, submitWatchXmlDoc, moStartN);
            XmlElement moCompletedN = submitWatchXmlDoc.CreateElement("PostTaskNotify");
            moNot.InsertAfter(moCompletedN, moNot.LastChild);
            CreateNotifierXML(ref watch.m_CompletedSourceNotifiers, submitWatchXmlDoc, moCompletedN);
            XmlElement moErrorN = submitWatchXmlDoc.CreateElement("TaskErrorNotify");
            moNot.InsertAfter(moErrorN, moNot.LastChild);
            CreateNotifierXML(ref watch.m_ErrorSourceNotifiers, submitWatchXmlDoc, moErrorN);

            //Projectsettingsa
            XmlElement psource = submitWatchXmlDoc.CreateElement("ProjectSettings");
            msrc.InsertAfter(psource, msrc.LastChild);
            WatchPath = submitWatchXmlDoc.CreateAttribute("MultiTargetSplitting.DWD");
            if (watch.m_OneWatch.bOneJobPerTarget)
                WatchPath.Value = "1";
            else
                WatchPath.Value = "0";
            psource.SetAttributeNode(WatchPath);
            WatchPath = submitWatchXmlDoc.CreateAttribute("RenderMacroGrid.DWD");
            if (watch.m_OneWatch.bAllowGridEncoding)
                WatchPath.Value = "1";
            else
                WatchPath.Value = "0";
            psource.SetAttributeNode(WatchPath);
            // The segment count is sent unclamped; for example, 0 goes out as "0" and
            // GetWatchStruct turns it into 8.
            WatchPath = submitWatchXmlDoc.CreateAttribute("MacroGridSegments.DWD");
            WatchPath.Value = watch.m_OneWatch.iNrOfSegments.ToString();
            psource.SetAttributeNode(WatchPath);


            // Rules are submitted for watch folders (new recommended feature)
            if (watch.m_WatchRules != null && watch.m_WatchRules.Length > 0)//If there are Watchfolder Rules
            {
                // Rule elements are numbered from Rule_0 without gaps. GetWatchStruct counts
                // consecutive indices from 0, so any gap would hide the rules after it.
                XmlElement rls = submitWatchXmlDoc.CreateElement("Rules");
                // With a null or empty rule array, no Rules element is written, and GetWatchStruct
                // then leaves m_WatchRules null.
                msrc.InsertAfter(rls, msrc.LastChild);                

                for (int i = 0; i < watch.m_WatchRules.Length; i++)
                {
                    // For example, three rules give Rule_0, Rule_1 and Rule_2 in array order.
                    string tmprule = "Rule_" + i.ToString();
                    XmlElement rl = submitWatchXmlDoc.CreateElement(tmprule);
                    rls.InsertAfter(rl, rls.LastChild);

                    // RuleGUID is set for each rule; GetWatchStruct reads the other rule fields
                    // only when this attribute is present.
                    XmlAttribute rlGUID = submitWatchXmlDoc.CreateAttribute("RuleGUID");
                    rlGUID.Value = watch.m_WatchRules[i].strRuleGUID;
                    rl.SetAttributeNode(rlGUID);

                    // RuleDLL is written only when a DLL is set and the API folder lookup
                    // succeeds; otherwise the rule goes out without a DLL. This also rewrites
                    // strDLL in the caller's struct. For example, with folder "C:\API",
                    // "C:\API\Rules\x.dll" becomes "Rules\x.dll".
                    if ((watch.m_WatchRules[i].strDLL != null) && (CarbonDLLIntClass.GetAPIFolders(strServer, out string strFolders)))
                    {
                        //If API directory is part of the file path - remove it as API will automatically prefix it.
                        if (watch.m_WatchRules[i].strDLL.Contains(strFolders))
                        {
                            // Replace removes every occurrence of the folder text, and Trim then
                            // drops any leading or trailing slashes or backslashes left at the
                            // joint.
                            watch.m_WatchRules[i].strDLL = watch.m_WatchRules[i].strDLL.Replace(strFolders, "");
                            watch.m_WatchRules[i].strDLL = watch.m_WatchRules[i].strDLL.Trim(new char[] { '\\', '/' });
                        }

                        XmlAttribute rlDLL = submitWatchXmlDoc.CreateAttribute("RuleDLL");
                        rlDLL.Value = watch.m_WatchRules[i].strDLL;
                        rl.SetAttributeNode(rlDLL);
                    }

              
                    // Arguments are optional here; GetWatchStruct reads an absent RuleArguments
                    // attribute as an empty string.
                    if (watch.m_WatchRules[i].strRuleArguments != null)
                    {
                        XmlAttribute rlRule = submitWatchXmlDoc.CreateAttribute("RuleArguments");
                        rlRule.Value = watch.m_WatchRules[i].strRuleArguments;
                        rl.SetAttributeNode(rlRule);
                    }
                }
            }
            //Destinations
            XmlElement dest = submitWatchXmlDoc.CreateElement("Destinations");
            // Destinations is created even when m_Targets is null, so the request contains the
            // element in every case.
            msrc.InsertAfter(dest, msrc.LastChild);
            if (watch.m_Targets != null)
            {
            

                //Targets
                for (int i = 0; i < watch.m_Targets.Length; i++)
                {
                    // Deliveries are assembled as raw markup and parsed later through InnerXml.
                    // Every value must therefore pass through EscapeAttr, or a quote or '<' in it
                    // would break the parse.
                    string additionalPathElements = "";
                    // PostconversionTasks is emitted for every target, left empty if there are no
                    // deliveries and no FileDelete.
                    additionalPathElements = "<PostconversionTasks>";
                    if (watch.m_Targets[i].m_FileDelivery != null && watch.m_Targets[i].m_FileDelivery.Length > 0)
                    {
                        for (int j = 0; j < watch.m_Targets[i].m_FileDelivery.Length; j++)
                        {
                            // FileCopy numbering restarts at 0 for each target; for two copies the
                            // markup reads FileCopy_0 then FileCopy_1, which
                            // RetrieveFileDeliveries counts from 0 to the first gap.
                            additionalPathElements += "<FileCopy_";
                            additionalPathElements += j.ToString();
                            additionalPathElements += " TargetFolder=\"";
                            additionalPathElements += EscapeAttr(watch.m_Targets[i].m_FileDelivery[j].strTargetFolder);
                            additionalPathElements += "\" ShareUser=\"";
                            additionalPathElements += EscapeAttr(watch.m_Targets[i].m_FileDelivery[j].strUsrName);
                            additionalPathElements += "\" SharePassword=\"";
                            additionalPathElements += EscapeAttr(watch.m_Targets[i].m_FileDelivery[j].strPswrd);
                            additionalPathElements += "\" />";
                        }
                    }
                    if (watch.m_Targets[i].m_FTPDelivery != null && watch.m_Targets[i].m_FTPDelivery.Length > 0)
                    {
                        for (int j = 0; j < watch.m_Targets[i].m_FTPDelivery.Length; j++)
                        {
                            // The FTP upload wraps an FTPSettings child, the shape
                            // RetrieveLegacyFTPDeliveries expects: RemoteFolder on FTPUpload_n and
                            // server, port, user and password on FTPSettings.
                            additionalPathElements += "<FTPUpload_";
                            additionalPathElements += j.ToString();
                            additionalPathElements += " RemoteFolder=\"";
                            additionalPathElements += EscapeAttr(watch.m_Targets[i].m_FTPDelivery[j].strRemoteFolder);
                            additionalPathElements += "\" >";
                            additionalPathElements += "<FTPSettings ";
                            additionalPathElements += " FTPServer=\"";
                            additionalPathElements += EscapeAttr(watch.m_Targets[i].m_FTPDelivery[j].strFTPServer);
                            additionalPathElements += "\" FTPPort.DWD=\"";
                            additionalPathElements += EscapeAttr(watch.m_Targets[i].m_FTPDelivery[j].strFTPPort);
                            additionalPathElements += "\" FTPUser=\"";
                            additionalPathElements += EscapeAttr(watch.m_Targets[i].m_FTPDelivery[j].strUser);
                            additionalPathElements += "\" FTPPassword=\"";
                            additionalPathElements += EscapeAttr(watch.m_Targets[i].m_FTPDelivery[j].strPassword);
                            additionalPathElements += "\" />";
                            additionalPathElements += "</FTPUpload_";
                            additionalPathElements += j.ToString();
                            additionalPathElements += ">";
                        }
                    }
                    // An empty array needs no separate test here, because the loop runs zero
                    // times.
                    if (watch.m_Targets[i].m_ServerDelivery != null)
                    {
                        for (int j = 0; j < watch.m_Targets[i].m_ServerDelivery.Length; j++)
                        {
                            string strConnectionAttrs = "";
                            // aConnectionValues must be non-null, since its Length is read for
                            // every server delivery. Each entry adds key="value" followed by a
                            // space, so two values give two attributes on ModuleData.
                            for (int k = 0; k < watch.m_Targets[i].m_ServerDelivery[j].cServerConnect.aConnectionValues.Length; k++)
                            {
                                // The connection key is used as an attribute name without
                                // escaping, so it must already be a valid XML name.
                                strConnectionAttrs = strConnectionAttrs + watch.m_Targets[i].m_ServerDelivery[j].cServerConnect.aConnectionValues[k].strInternalKey + "=\"" + EscapeAttr(watch.m_Targets[i].m_ServerDelivery[j].cServerConnect.aConnectionValues[k].strValue) + "\" ";
                            }
                            // RetrieveServerDeliveries finds this ModuleData under ServerUpload_n
                            // and looks up the connection attributes by the same key names.
                            string strModuleData = " <ModuleData ServerGUID=\"" + EscapeAttr(watch.m_Targets[i].m_ServerDelivery[j].cServerConnect.strServerGUID) + "\" " + strConnectionAttrs + " ></ModuleData>";
                            // For example, with j 0 and asset ID "/out" this produces
                            // ServerUpload_0 with RemoteServerFolder "/out" wrapping the
                            // ModuleData element.
                            string strServerUpload = " <ServerUpload_" + j.ToString() + " RemoteServerFolder=\"" + EscapeAttr(watch.m_Targets[i].m_ServerDelivery[j].aiTargetFolder.stAssetID) + "\">" + strModuleData + "</ServerUpload_" + j.ToString() + ">";
                            additionalPathElements += strServerUpload;
                        }
                    }
                    if (watch.m_Targets[i].bDeleteAfterDelivery)
                        additionalPathElements += "<FileDelete />";
                    additionalPathElements += "</PostconversionTasks>";

                    // The target is first assembled as text and then parsed into this fragment, so
                    // filters and notifiers can be added to it with DOM calls before it is
                    // attached to Destinations.
                    XmlDocumentFragment xmlFrag = submitWatchXmlDoc.CreateDocumentFragment();
                    // The same GUID goes into both PresetGUID and ModuleGUID. The reader prefers
                    // PresetGUID and falls back to ModuleGUID.
                    string moduleString = "<Module_" + i.ToString() + " PresetGUID=\"" + EscapeAttr(watch.m_Targets[i].strGUID) + "\" ModuleGUID=\"" + EscapeAttr(watch.m_Targets[i].strGUID) + "\" AssignedTags=\"" + EscapeAttr(watch.m_Targets[i].strTargetTags) + "\">";
                    // Folder and base file name go on a ModuleData child; GetWatchStruct reads
                    // ModuleData first and falls back to attributes on Module_n itself.
                    moduleString = moduleString + "<ModuleData CML_P_Path=\"" + EscapeAttr(watch.m_Targets[i].strFolder) + "\" CML_P_BaseFileName=\"" + EscapeAttr(watch.m_Targets[i].strLocalFileName) + "\" />";
                    moduleString = moduleString + additionalPathElements;
                    moduleString = moduleString + "</Module_" + i.ToString() + ">";

                    // InnerXml throws XmlException on malformed markup. That exception is not
                    // caught in this method.
                    xmlFrag.InnerXml = moduleString;
                    if (xmlFrag != null)
                    {

                        //Setup filter tags
                        CreateFilterXML(ref watch.m_Targets[i].m_TargetFilters, submitWatchXmlDoc, xmlFrag.LastChild);

                        //Setup notifier tags
                        XmlElement tNot = submitWatchXmlDoc.CreateElement("Notify");
                        xmlFrag.LastChild.InsertAfter(tNot, xmlFrag.LastChild.LastChild);
                        XmlElement eleTStartNotifier = submitWatchXmlDoc.CreateElement("PreTaskNotify");
                        tNot.InsertAfter(eleTStartNotifier, tNot.LastChild);

                        CreateNotifierXML(ref watch.m_Targets[i].m_StartNotifiers, submitWatchXmlDoc, eleTStartNotifier);

                        XmlElement eleTCompletedNotifier = submitWatchXmlDoc.CreateElement("PostTaskNotify");
                        tNot.InsertAfter(eleTCompletedNotifier, tNot.LastChild);
                        CreateNotifierXML(ref watch.m_Targets[i].m_CompletedNotifiers, submitWatchXmlDoc, eleTCompletedNotifier);

                        XmlElement eleTErrorNotifier = submitWatchXmlDoc.CreateElement("TaskErrorNotify");
                        tNot.InsertAfter(eleTErrorNotifier, tNot.LastChild);
                        CreateNotifierXML(ref watch.m_Targets[i].m_ErrorNotifiers, submitWatchXmlDoc, eleTErrorNotifier);

                        // AppendChild moves the fragment's children into Destinations and leaves
                        // the fragment empty.
                        dest.AppendChild(xmlFrag);
                    }
                }
            }

            //if there are retrievals setup those
            XmlElement tacqs = submitWatchXmlDoc.CreateElement("AquisitionWatches");
            msrc.InsertAfter(tacqs, msrc.LastChild);
            // One counter numbers file, FTP and server retrievals together, so the indices stay
            // consecutive. For example, 2 file and 1 FTP retrieval become AquisitionWatch_0 and _1
            // (folder) and _2 (FTP).
            int iAcqNr = 0;
            if (watch.m_FileRetrievals != null && watch.m_FileRetrievals.Length > 0)
            {
                for (int i = 0; i < watch.m_FileRetrievals.Length; i++)
                {
                    XmlDocumentFragment xmlFragRetr = submitWatchXmlDoc.CreateDocumentFragment();
                    // Shared settings come back as markup rather than nodes and are spliced into
                    // the same string as the method-specific child.
                    string watchsettingsString = CreateRetrievalSettingsXML(watch.m_FileRetrievals[i].cSharedSettings, ref submitWatchXmlDoc);

                    XmlDocumentFragment xmlFileD = submitWatchXmlDoc.CreateDocumentFragment();
                    // The WriteShortcut value string already contains its surrounding quotes, so
                    // no quote is added around it here.
                    string filedwnString = " <FileDownload " + " SourceFolder=\"" + EscapeAttr(watch.m_FileRetrievals[i].strSourceFolder) + "\" WriteShortcut.DWD=" + (watch.m_FileRetrievals[i].bWriteShortcut ? "\"1\"" : "\"0\"") + " ShareUser=\"" + EscapeAttr(watch.m_FileRetrievals[i].strShareUser) + "\" SharePassword=\"" + EscapeAttr(watch.m_FileRetrievals[i].strSharePassword) + "\" />";

                    // WatchMethod decides which of the three arrays
                    // RetrieveAquisitionWatchesToStruct places this retrieval into when it is read
                    // back.
                    string wholeStringRetr = "<AquisitionWatch_" + iAcqNr.ToString() + " WatchMethod=\"WatchFolder\" >" + watchsettingsString + filedwnString + "</AquisitionWatch_" + iAcqNr.ToString() + ">";


                    // Parsing and appending happen per retrieval, so an XmlException from InnerXml
                    // reaches the caller with earlier retrievals already in the document and
                    // nothing sent.
                    xmlFragRetr.InnerXml = wholeStringRetr;

                    tacqs.AppendChild(xmlFragRetr);
                    iAcqNr++;
                }
            }
            if (watch.m_FTPRetrievals != null && watch.m_FTPRetrievals.Length > 0)
            {
                for (int i = 0; i < watch.m_FTPRetrievals.Length; i++)
                {
                    XmlDocumentFragment xmlFragRetr = submitWatchXmlDoc.CreateDocumentFragment();
                    string watchsettingsString = CreateRetrievalSettingsXML(watch.m_FTPRetrievals[i].cSharedSettings, ref submitWatchXmlDoc);

                    XmlDocumentFragment xmlFileD = submitWatchXmlDoc.CreateDocumentFragment();
                    string ftpsettingsString = " <FTPSettings " + " FTPServer=\"" + EscapeAttr(watch.m_FTPRetrievals[i].strServer) + "\" FTPPassword=\"" + EscapeAttr(watch.m_FTPRetrievals[i].strPassword) + "\" FTPUser=\"" + EscapeAttr(watch.m_FTPRetrievals[i].strUser) + "\" FTPPort.DWD=\"" + EscapeAttr(watch.m_FTPRetrievals[i].strPort) + "\" />";

                    // FTPDownload carries RemoteFTPFolder and wraps FTPSettings, the layout that
                    // RetrieveAquisitionWatchesToStruct reads back.
                    string fileftpdwnString = " <FTPDownload " + " RemoteFTPFolder=\"" + EscapeAttr(watch.m_FTPRetrievals[i].strRemoteFolder) + "\">" + ftpsettingsString + "</FTPDownload>";

                    string wholeStringRetr = "<AquisitionWatch_" + iAcqNr.ToString() + " WatchMethod=\"WatchFTP\" >" + watchsettingsString + fileftpdwnString + "</AquisitionWatch_" + iAcqNr.ToString() + ">";

                    xmlFragRetr.InnerXml = wholeStringRetr;

                    tacqs.AppendChild(xmlFragRetr);
                    iAcqNr++;
                }
            }
            if (watch.m_ServerRetrievals != null && watch.m_ServerRetrievals.Length > 0)
            {
                // FTPDelete tasks get their own counter, separate from the acquisition counter, so
                // only retrievals that meet the delete condition below advance it.
                int iFTPDeleteNr = 0;

                for (int i = 0; i < watch.m_ServerRetrievals.Length; i++)
                {
                    XmlDocumentFragment xmlFragRetr = submitWatchXmlDoc.CreateDocumentFragment();
                    string watchsettingsString = CreateRetrievalSettingsXML(watch.m_ServerRetrievals[i].cSharedSettings, ref submitWatchXmlDoc);

                    XmlDocumentFragment xmlFileD = submitWatchXmlDoc.CreateDocumentFragment();
                    string strConnectionAttrs = "";
                    for (int k = 0; k < watch.m_ServerRetrievals[i].cServerConnect.aConnectionValues.Length; k++)
                    {
                        strConnectionAttrs = strConnectionAttrs + watch.m_ServerRetrievals[i].cServerConnect.aConnectionValues[k].strInternalKey + "=\"" + EscapeAttr(watch.m_ServerRetrievals[i].cServerConnect.aConnectionValues[k].strValue) + "\" ";
                    }
                    // BasePath is added after the connection values and holds the same folder ID
                    // that also goes out as RemoteServerFolder on ServerDownload.
                    strConnectionAttrs = strConnectionAttrs + "BasePath=\"" + EscapeAttr(watch.m_ServerRetrievals[i].cServerConnect.aiCurrentFolder.stAssetID) + "\"";
                    string strModuleData = "<ModuleData ServerGUID=\"" + EscapeAttr(watch.m_ServerRetrievals[i].cServerConnect.strServerGUID) + "\" " + strConnectionAttrs + "></ModuleData>";
                    string fileftpdwnString = "<ServerDownload " + " RemoteServerFolder=\"" + EscapeAttr(watch.m_ServerRetrievals[i].cServerConnect.aiCurrentFolder.stAssetID) + "\">" + strModuleData + "</ServerDownload>";

                    string wholeStringRetr = "<AquisitionWatch_" + iAcqNr.ToString() + " WatchMethod=\"WatchServer\" >" + watchsettingsString + fileftpdwnString + "</AquisitionWatch_" + iAcqNr.ToString() + ">";

                    xmlFragRetr.InnerXml = wholeStringRetr;

                    tacqs.AppendChild(xmlFragRetr);
                    iAcqNr++;

                    // The FTPDelete task is attached to Module_0, so at least one target must
                    // exist. It also reads aConnectionValues[0] to [4] as server, user, password,
                    // port and passive mode, so all five entries must be present in that order.
                    if (watch.m_ServerRetrievals[i].cSharedSettings.bDeleteAfterTranscode && watch.m_ServerRetrievals[i].cSharedSettings.bRetrievetoAgent && watch.m_ServerRetrievals[i].cServerConnect.strServerGUID.Equals("{F3BCBFC6-5B8E-446D-A3F2-B44052E82189}"))//Guid for Remote FTP server
                    {
                        XmlDocumentFragment xmlFragFTPDelete = submitWatchXmlDoc.CreateDocumentFragment();
                        xmlFragFTPDelete.InnerXml = "<FTPDelete_" + iFTPDeleteNr.ToString() + "><FTPSettings FTPServer=\"" + EscapeAttr(watch.m_ServerRetrievals[i].cServerConnect.aConnectionValues[0].strValue) + "\" FTPPassiveMode=\"" + EscapeAttr(watch.m_ServerRetrievals[i].cServerConnect.aConnectionValues[4].strValue) + "\" FTPPassiveMode.DWD=\"" + EscapeAttr(watch.m_ServerRetrievals[i].cServerConnect.aConnectionValues[4].strValue) + "\" FTPPassword=\"" + EscapeAttr(watch.m_ServerRetrievals[i].cServerConnect.aConnectionValues[2].strValue) + "\" FTPUser=\"" + EscapeAttr(watch.m_ServerRetrievals[i].cServerConnect.aConnectionValues[1].strValue) + "\" FTPPort.DWD=\"" + EscapeAttr(watch.m_ServerRetrievals[i].cServerConnect.aConnectionValues[3].strValue) + "\" FTPPort=\"" + EscapeAttr(watch.m_ServerRetrievals[i].cServerConnect.aConnectionValues[3].strValue) + "\" RemoteFTPFolder=\"" + EscapeAttr(watch.m_ServerRetrievals[i].cServerConnect.aiCurrentFolder.stAssetID) + "\" RemoteFolder=\"" + EscapeAttr(watch.m_ServerRetrievals[i].cServerConnect.aiCurrentFolder.stAssetID) + "\" /></FTPDelete_" + iFTPDeleteNr.ToString() + ">";
                        iFTPDeleteNr++;
                        submitWatchXmlDoc.SelectSingleNode("/cnpsXML/Destinations/Module_0/PostconversionTasks").AppendChild(xmlFragFTPDelete);
                    }
                }
            }
            // OuterXml serializes the whole document, including the XML declaration from the base
            // string, as the request text.
            string strSubmitXML = submitWatchXmlDoc.OuterXml;
            //Submit the entire thing
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, strSubmitXML, out string strReply))
                return null;

            XmlDocument replyWatchXmlDoc = new XmlDocument();
            try
            {
                replyWatchXmlDoc.LoadXml(strReply);
                XmlNode replyNode = replyWatchXmlDoc.SelectSingleNode("/Reply");
                // Only the exact value "TRUE" counts as success; a missing or different value is
                // reported as an error.
                if ((replyNode.Attributes["Success"] == null) || (replyNode.Attributes["Success"].Value != "TRUE"))
                {
                    if (replyNode.Attributes["Error"] != null)
                        MessageBox.Show("Error in creating Watch Folder: " + replyNode.Attributes["Error"].Value, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    else
                        MessageBox.Show("Error in creating Watch Folder.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else if (replyNode.Attributes["Warning"] != null)
                {
                    MessageBox.Show("Watch Folder was created but is inactive due to:\r\n" + replyNode.Attributes["Warning"].Value, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

            }
            catch(XmlException)
            {
                return null;
            }
            // Null is the result on every path, so the outcome reaches the user only through the
            // message boxes above.
            return null;
        }

        /// <summary>
        /// Resubmits the watch and then restores the enabled state taken from the caller.
        /// a_Item.Tag must hold a WATCH_ITEM, or the cast throws. It returns false only when an
        /// exception is thrown; a failed submit still returns true.
        /// </summary>
        public bool SubmitWatchStructWithPrevCheckedStatus(string a_strServer, CCompleteWatch a_watch, string a_strGUID, ListViewItem a_Item, bool a_bEnabled)
        {
            // The enable command runs after the submit, so the state chosen by the caller is
            // applied to the watch after it has been resubmitted. The GUID for that command comes
            // from the list item's tag, not from a_strGUID.
            try
            {
                SubmitWatchStruct(a_strServer, a_watch, a_strGUID);

                WATCH_ITEM a_ri = (WATCH_ITEM)a_Item.Tag;
                EnableWatch(a_strServer, a_ri.watch_descriptor, a_bEnabled);
            }
            catch(Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Audio filters go under Filter_1 and video filters under Filter_0, mirroring
        /// ParseFilters. Filter_1 is always created, even for a null collection, while Filter_0 is
        /// created only when the collection is non-null.
        /// </summary>
        private static void CreateFilterXML(ref CFilterCollection cFilters, XmlDocument submitWatchXmlDoc, XmlNode eleFilterRoot)
        {
            // Filter_1 is appended before Filter_0, so the filter root receives them in that order
            // after whatever children it already has.
            XmlElement eleFilt1 = submitWatchXmlDoc.CreateElement("Filter_1");
            eleFilterRoot.InsertAfter(eleFilt1, eleFilterRoot.LastChild);
            if (cFilters != null)
            {
                if (cFilters.m_AudioFilters != null)
                {
                    if (cFilters.m_AudioFilters.Length > 0)
                    {
                        for (int i = 0; i < cFilters.m_AudioFilters.Length; i++)
                        {
                            // Module numbering restarts at 0 in each filter group; for example,
                            // two audio filters give Module_0 and Module_1 under Filter_1,
                            // matching the count in ParseFilters.
                            string tmpFilterStr = "Module_" + i.ToString();
                            XmlElement eleFiltr = submitWatchXmlDoc.CreateElement(tmpFilterStr);
                            eleFilt1.InsertAfter(eleFiltr, eleFilt1.LastChild);
                            XmlAttribute attrFilt = submitWatchXmlDoc.CreateAttribute("PresetGUID");
                            attrFilt.Value = cFilters.m_AudioFilters[i].strGUID;
                            eleFiltr.SetAttributeNode(attrFilt);

                            // Both GUID attributes carry the same value; ParseFilters prefers
                            // PresetGUID and falls back to ModuleGUID.
                            XmlAttribute attrFilt1 = submitWatchXmlDoc.CreateAttribute("ModuleGUID");
                            attrFilt1.Value = cFilters.m_AudioFilters[i].strGUID;
                            eleFiltr.SetAttributeNode(attrFilt1);
                        }
                    }
                }
                XmlElement eleFilt0 = submitWatchXmlDoc.CreateElement("Filter_0");
                eleFilterRoot.InsertAfter(eleFilt0, eleFilterRoot.LastChild);
                if (cFilters.m_VideoFilters != null)
                {
                    if (cFilters.m_VideoFilters.Length > 0)
                    {
                        for (int i = 0; i < cFilters.m_VideoFilters.Length; i++)
                        {
                            string tmpFilterStr = "Module_" + i.ToString();
                            XmlElement eleFiltr = submitWatchXmlDoc.CreateElement(tmpFilterStr);
                            eleFilt0.InsertAfter(eleFiltr, eleFilt0.LastChild);
                            XmlAttribute attrFilt = submitWatchXmlDoc.CreateAttribute("PresetGUID");
                            attrFilt.Value = cFilters.m_VideoFilters[i].strGUID;
                            eleFiltr.SetAttributeNode(attrFilt);

                            XmlAttribute attrFilt1 = submitWatchXmlDoc.CreateAttribute("ModuleGUID");
                            attrFilt1.Value = cFilters.m_VideoFilters[i].strGUID;
                            eleFiltr.SetAttributeNode(attrFilt1);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends process, then email, then web notifiers, each numbered from 0. Null or empty
        /// arrays add nothing.
        /// </summary>
        private static void CreateNotifierXML(ref CNotifiers cNotifiers, XmlDocument submitWatchXmlDoc, XmlElement eleNotifierRoot)
        {
            if (cNotifiers != null)
            {
                if (cNotifiers.m_NotifyProcesses != null)
                {
                    if (cNotifiers.m_NotifyProcesses.Length > 0)
                    {
                        if (cNotifiers.m_NotifyProcesses != null)
                        {
                            for (int i = 0; i < cNotifiers.m_NotifyProcesses.Length; i++)
                            {
                                // For example, two processes give ProcessNotify_0 and
                                // ProcessNotify_1, which ParseNotifier counts back from index 0.
                                string tmpNotifyStr = "ProcessNotify_" + i.ToString();
                                XmlElement eleNotifr = submitWatchXmlDoc.CreateElement(tmpNotifyStr);
                                eleNotifierRoot.InsertAfter(eleNotifr, eleNotifierRoot.LastChild);
                                XmlAttribute attrNoti = submitWatchXmlDoc.CreateAttribute("NotifyCommand");
                                attrNoti.Value = cNotifiers.m_NotifyProcesses[i].strCommandLine;
                                eleNotifr.SetAttributeNode(attrNoti);
                                attrNoti = submitWatchXmlDoc.CreateAttribute("CreateJob.DWD");
                                // bCreateNewJob becomes "1" or "0", which ParseNotifier reads back
                                // by comparing with "1".
                                attrNoti.Value = cNotifiers.m_NotifyProcesses[i].bCreateNewJob ? "1" : "0";
                                eleNotifr.SetAttributeNode(attrNoti);
                            }
                        }
                    }
                }
                if (cNotifiers.m_NotifyEmail != null)
                {
                    if (cNotifiers.m_NotifyEmail.Length > 0)
                    {
                        for (int i = 0; i < cNotifiers.m_NotifyEmail.Length; i++)
                        {
                            string tmpNotifyStr = "EmailNotify_" + i.ToString();
                            XmlElement eleNotifr = submitWatchXmlDoc.CreateElement(tmpNotifyStr);
                            eleNotifierRoot.InsertAfter(eleNotifr, eleNotifierRoot.LastChild);
                            // Recipient is written for every email entry; Body and Subject follow
                            // only when set.
                            XmlAttribute attrNoti = submitWatchXmlDoc.CreateAttribute("Recipient");
                            attrNoti.Value = cNotifiers.m_NotifyEmail[i].strReceipient;
                            eleNotifr.SetAttributeNode(attrNoti);
                            if (cNotifiers.m_NotifyEmail[i].strBody != null)
                            {
                                attrNoti = submitWatchXmlDoc.CreateAttribute("Body");
                                attrNoti.Value = cNotifiers.m_NotifyEmail[i].strBody;
                                eleNotifr.SetAttributeNode(attrNoti);
                            }
                            if (cNotifiers.m_NotifyEmail[i].strSubject != null)
                            {
                                attrNoti = submitWatchXmlDoc.CreateAttribute("Subject");
                                attrNoti.Value = cNotifiers.m_NotifyEmail[i].strSubject;
                                eleNotifr.SetAttributeNode(attrNoti);
                            }
                        }
                    }
                }
                if (cNotifiers.m_NotifyWeb != null)
                {
                    if (cNotifiers.m_NotifyWeb.Length > 0)
                    {
                        for (int i = 0; i < cNotifiers.m_NotifyWeb.Length; i++)
                        {
                            string tmpNotifyStr = "WebNotify_" + i.ToString();
                            XmlElement eleNotifr = submitWatchXmlDoc.CreateElement(tmpNotifyStr);
                            eleNotifierRoot.InsertAfter(eleNotifr, eleNotifierRoot.LastChild);
                            // The URL goes out unchanged as the WebServiceCall attribute.
                            XmlAttribute attrNoti = submitWatchXmlDoc.CreateAttribute("WebServiceCall");
                            attrNoti.Value = cNotifiers.m_NotifyWeb[i].strURL;
                            eleNotifr.SetAttributeNode(attrNoti);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns WatchSettings markup for one retrieval as text for the caller to splice into its
        /// AquisitionWatch_n string. Booleans become "1" or "0" and integers their decimal text;
        /// for example, subfolders on, interval 30 and size 0 yield WatchSubFolders.DWD="1",
        /// WatchInterval.DWD="30" and TriggerFileSizeKB.DWD="0". Only the wildcard passes through
        /// EscapeAttr, since the other values are digits or fixed text.
        /// </summary>
        private static string CreateRetrievalSettingsXML(CRetrievalSharedSettings cSettings, ref XmlDocument submitWatchXmlDoc)
        {
            XmlDocumentFragment xmlFragRetrSet = submitWatchXmlDoc.CreateDocumentFragment();
            string watchsettingsString = " <WatchSettings " + " WatchSubFolders.DWD=" + (cSettings.bWatchSubFolders ? "\"1\"" : "\"0\"") + " PropagateSubFolders.DWD=" + (cSettings.bPropagateSubFolders ? "\"1\"" : "\"0\"") + " RetrieveToRenderNode.DWD=" + (cSettings.bRetrievetoAgent ? "\"1\"" : "\"0\"") + " WatchDeleteProcessedSource.DWD=" + (cSettings.bDeleteAfterTranscode ? "\"1\"" : "\"0\"") + " WatchInterval.DWD=\"" + cSettings.iWatchInterval.ToString() + "\" TriggerFileSizeKB.DWD=\"" + cSettings.iMinFileSizeKB.ToString() + "\" WatchWildCard=\"" + EscapeAttr(cSettings.str_WildCard) + "\" />";

            return watchsettingsString;
        }

        /// <summary>
        /// Null becomes an empty string. SecurityElement.Escape replaces &amp; &lt; &gt; " and ',
        /// so "a&amp;b" becomes "a&amp;amp;b".
        /// </summary>
        private static string EscapeAttr(string strValue)
        {
            if (strValue == null)
                return "";
            return System.Security.SecurityElement.Escape(strValue);
        }


        //External call to get watch folder complete lists from the API
        public CCompleteWatch GetWatchStruct(string strServer, string str_guid)
        {
            // Sends a Query for one GUID and rebuilds the whole CCompleteWatch from the reply.
            // Null comes back for a failed call, an unparseable reply, a missing WatchSource,
            // WatchPath or AppendSubFolder.DWD, a target without a GUID, or a gap in the target
            // sequence.
            string strQuery = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"WatchCommand\"><WatchCommand Command=\"Query\" GUID=\"" + EscapeAttr(str_guid) + "\" /></cnpsXML>";

            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, strQuery, out string strReply))
                return null;
            //XML f or complete watch
            XmlDocument wsrcDoc = new XmlDocument();
            try
            {
                wsrcDoc.LoadXml(strReply);
            }
            catch(XmlException)
            {
                return null;
            }
            //Start filling the CCompleteWatch structure
            CCompleteWatch cWatch = new CCompleteWatch();
            cWatch.m_OneWatch = new COneWatch();
            // Paths here are relative to the document node, so the reply root must be Reply for
            // any of them to match.
            XmlNode msrcNode = wsrcDoc.SelectSingleNode("Reply/Watch/WatchSource");
            if (msrcNode == null)
                return null;
            if (msrcNode.Attributes["WatchPath"] == null)
                return null;
            //if it gets here, we have at lease the start of an integration, so fill struct
            //strWatchFolder
            cWatch.m_OneWatch.strWatchFolder = msrcNode.Attributes["WatchPath"].Value;
            //strWatchName
            if (msrcNode.Attributes["Name"] == null)
                cWatch.m_OneWatch.strWatchName = cWatch.m_OneWatch.strWatchFolder;
            else
                cWatch.m_OneWatch.strWatchName = msrcNode.Attributes["Name"].Value;

            //bAppendSubFolder
            if (msrcNode.Attributes["AppendSubFolder.DWD"] == null)
                return null;
            // AppendSubFolder.DWD is required; the other watch flags below default to false when
            // their attributes are absent.
            cWatch.m_OneWatch.bAppendSubFolder = (msrcNode.Attributes["AppendSubFolder.DWD"].Value.Equals("1"));

            //bAllowsFolderAsAsset
            if (msrcNode.Attributes["AcceptsFolders.DWD"] != null)
                cWatch.m_OneWatch.bAllowsFolderAsAsset = (msrcNode.Attributes["AcceptsFolders.DWD"].Value.Equals("1"));
            else
                cWatch.m_OneWatch.bAllowsFolderAsAsset = false;
            //bWatchSub
            if (msrcNode.Attributes["WatchSubFolder.DWD"] != null)
                cWatch.m_OneWatch.bWatchSub = (msrcNode.Attributes["WatchSubFolder.DWD"].Value.Equals("1"));
            else
                cWatch.m_OneWatch.bWatchSub = false;

            //iOverWriteMode
            cWatch.m_OneWatch.iOverWriteMode = 0;
            // Any value other than "1", including "2", leaves the mode at 0.
            if (msrcNode.Attributes["OverWrite.DWD"] != null)
            {
                if (msrcNode.Attributes["OverWrite.DWD"].Value.Equals("1"))
                    cWatch.m_OneWatch.iOverWriteMode = 1;
            }

            //bDeleteSource
            if (msrcNode.Attributes["WatchDeleteProcessedSource.DWD"] != null)
                cWatch.m_OneWatch.bDeleteSource = (msrcNode.Attributes["WatchDeleteProcessedSource.DWD"].Value.Equals("1"));
            else
                cWatch.m_OneWatch.bDeleteSource = false;

            //bDeleteLinkedSource
            if (msrcNode.Attributes["WatchDeleteRealAsset.DWD"] != null)
                cWatch.m_OneWatch.bDeleteLinkedSource = (msrcNode.Attributes["WatchDeleteRealAsset.DWD"].Value.Equals("1"));
            else
                cWatch.m_OneWatch.bDeleteLinkedSource = false;

            //bPrefetchSource
            if (msrcNode.Attributes["WatchPrefetchSource.DWD"] != null)
                cWatch.m_OneWatch.bPrefetchSource = (msrcNode.Attributes["WatchPrefetchSource.DWD"].Value.Equals("1"));
            else
                cWatch.m_OneWatch.bPrefetchSource = false;

            //Priority.DWD
            if (msrcNode.Attributes["Priority.DWD"] != null)
            {
                // Convert.ToInt32 throws on non-numeric text. Values are clamped to 1..9 (12
                // becomes 9, 0 becomes 1), and a missing attribute gives 5.
                cWatch.m_OneWatch.iPriority = Convert.ToInt32(msrcNode.Attributes["Priority.DWD"].Value);
                if (cWatch.m_OneWatch.iPriority > 9)
                    cWatch.m_OneWatch.iPriority = 9;
                else if (cWatch.m_OneWatch.iPriority < 1)
                    cWatch.m_OneWatch.iPriority = 1;
            }
            else
            {
                // The default of 5 lies inside the 1..9 range that the branch above enforces.
                cWatch.m_OneWatch.iPriority = 5;
            }
            //leading source
            if(msrcNode.Attributes["LeadingSource"]!=null)
                cWatch.m_OneWatch.strLeadingSource = msrcNode.Attributes["LeadingSource"].Value;
            //trailing source
            if (msrcNode.Attributes["TrailingSource"] != null)
                cWatch.m_OneWatch.strTrailingSource = msrcNode.Attributes["TrailingSource"].Value;
            //ExclusionList
            if (msrcNode.Attributes["ExclusionList"] != null)
                cWatch.m_OneWatch.strFileExclusionList = msrcNode.Attributes["ExclusionList"].Value;
            else
                cWatch.m_OneWatch.strFileExclusionList = "";

            //InclusionList
            if (msrcNode.Attributes["InclusionList"] != null)
                cWatch.m_OneWatch.strFileInclusionList = msrcNode.Attributes["InclusionList"].Value;
            else
                cWatch.m_OneWatch.strFileInclusionList = "*";


            //Check for notifiers for the source - i.e preconditions
            XmlNode msrcTNode;
            // Each notify phase is parsed only if its element exists, so an absent phase leaves
            // its notifier set null.
            msrcTNode = wsrcDoc.SelectSingleNode("Reply/Watch/SourceModuleTemplate/Notify/PreTaskNotify");
            if (msrcTNode != null)
                ParseNotifier(ref cWatch.m_StartSourceNotifiers, msrcTNode);

            msrcTNode = wsrcDoc.SelectSingleNode("Reply/Watch/SourceModuleTemplate/Notify/PostTaskNotify");
            if (msrcTNode != null)
                ParseNotifier(ref cWatch.m_CompletedSourceNotifiers, msrcTNode);

            msrcTNode = wsrcDoc.SelectSingleNode("Reply/Watch/SourceModuleTemplate/Notify/TaskErrorNotify");
            if (msrcTNode != null)
                ParseNotifier(ref cWatch.m_ErrorSourceNotifiers, msrcTNode);

            // ParseFilters replaces m_SourceFilters whenever SourceModuleTemplate exists, even
            // with no Filter elements, and sets it back to null if a filter has neither GUID
            // attribute.
            msrcTNode = wsrcDoc.SelectSingleNode("Reply/Watch/SourceModuleTemplate");
            if (msrcTNode != null)
                ParseFilters(ref cWatch.m_SourceFilters, msrcTNode);

            //Check for multi target split and macro grid
            XmlNode projectSettingsNode;
            // Without ProjectSettings the two project flags keep their default of false.
            projectSettingsNode = wsrcDoc.SelectSingleNode("Reply/Watch/ProjectSettings");
            if (projectSettingsNode != null)
            {
                if (projectSettingsNode.Attributes["MultiTargetSplitting.DWD"] != null)
                    cWatch.m_OneWatch.bOneJobPerTarget = (projectSettingsNode.Attributes["MultiTargetSplitting.DWD"].Value.Equals("1"));
                else
                    cWatch.m_OneWatch.bOneJobPerTarget = false;

                if (projectSettingsNode.Attributes["RenderMacroGrid.DWD"] != null)
                    cWatch.m_OneWatch.bAllowGridEncoding = (projectSettingsNode.Attributes["RenderMacroGrid.DWD"].Value.Equals("1"));
                else
                    cWatch.m_OneWatch.bAllowGridEncoding = false;

                if (projectSettingsNode.Attributes["MacroGridSegments.DWD"] != null)
                {
                    // Segments above 31 become 31, but values below 1 become 8 rather than 1. If
                    // ProjectSettings is absent, the count stays 0.
                    cWatch.m_OneWatch.iNrOfSegments = Convert.ToInt32(projectSettingsNode.Attributes["MacroGridSegments.DWD"].Value);
                    if (cWatch.m_OneWatch.iNrOfSegments > 31)
                        cWatch.m_OneWatch.iNrOfSegments = 31;
                    else if (cWatch.m_OneWatch.iNrOfSegments < 1)
                        cWatch.m_OneWatch.iNrOfSegments = 8;
                }
                else
                { 
                    // An absent segment attribute gives the same 8 used for values below 1.
                    cWatch.m_OneWatch.iNrOfSegments = 8;
                }                    
            }


           
            //Check if there are watch folder rules and retrieve them (new recommended method)
            XmlNode rulesNode;
            // Rules are read in two passes: the first counts Rule_0, Rule_1 and so on up to the
            // first gap, and the second allocates and fills that many entries.
            rulesNode = wsrcDoc.SelectSingleNode("Reply/Watch/Rules");  
            if (rulesNode != null)            
            {
                //Determine how many watch rules are there
                int iNrOfRules = 0;
                string strSearch = "Rule_" + iNrOfRules.ToString();
                XmlNode srcRuleNode = rulesNode.SelectSingleNode(strSearch);

                while (srcRuleNode != null)
                {
                    iNrOfRules++;
                    strSearch = "Rule_" + iNrOfRules.ToString();
                    srcRuleNode = rulesNode.SelectSingleNode(strSearch);
                }

                if (iNrOfRules > 0)
                {
                    cWatch.m_WatchRules = new CWatchRule[iNrOfRules];

                    iNrOfRules = 0;
                    strSearch = "Rule_" + iNrOfRules.ToString();
                    srcRuleNode = rulesNode.SelectSingleNode(strSearch);

                    while (srcRuleNode != null)
                    {
                        cWatch.m_WatchRules[iNrOfRules] = new CWatchRule();

                        // A rule without RuleGUID is still allocated, but all its fields stay
                        // null.
                        if (srcRuleNode.Attributes["RuleGUID"] != null)
                        {
                            cWatch.m_WatchRules[iNrOfRules].strRuleGUID = srcRuleNode.Attributes["RuleGUID"].Value;

                            //Takes full path in RuleDLL - if no "\", then just give 
                            if (srcRuleNode.Attributes["RuleDLL"] != null)
                            {
                                //If'no full path is given assume it is relative to the carbon api folder
                                if (!srcRuleNode.Attributes["RuleDLL"].Value.Contains("/") && !srcRuleNode.Attributes["RuleDLL"].Value.Contains("\\"))
                                {                                    
                                    // A bare DLL name is prefixed with the server's API folder,
                                    // for example "x.dll" with folder "C:\API" becomes
                                    // "C:\API\x.dll"; SubmitWatchStruct strips that prefix again.
                                    // The change is made to the attribute in the local reply
                                    // document and then copied into strDLL.
                                    if (CarbonDLLIntClass.GetAPIFolders(strServer, out string strDLLPath))
                                    {                                       
                                        strDLLPath = strDLLPath + "\\";
                                        srcRuleNode.Attributes["RuleDLL"].Value = srcRuleNode.Attributes["RuleDLL"].Value.Insert(0, strDLLPath);
                                    }
                                }
                                cWatch.m_WatchRules[iNrOfRules].strDLL = srcRuleNode.Attributes["RuleDLL"].Value;
                            }
                            else
                                cWatch.m_WatchRules[iNrOfRules].strDLL = "";

                            if (srcRuleNode.Attributes["RuleArguments"] != null)
                                cWatch.m_WatchRules[iNrOfRules].strRuleArguments = srcRuleNode.Attributes["RuleArguments"].Value;
                            else
                                cWatch.m_WatchRules[iNrOfRules].strRuleArguments = "";

                            cWatch.m_WatchRules[iNrOfRules].strRuleDescription = "";
                        }

                        iNrOfRules++;
                        strSearch = "Rule_" + iNrOfRules.ToString();
                        srcRuleNode = rulesNode.SelectSingleNode(strSearch);
                    }
                }

            }

            //Root for destinations
            XmlNode destinationsNode = wsrcDoc.SelectSingleNode("Reply/Watch/Destinations");


            if (destinationsNode != null)
            {
                
                //Determine how many destinations there are
                int iNrOfDests = 0;
                // Counting uses the same Module_n then Preset_n lookup as the fill loop below, so
                // both passes agree on which indices exist.
                string strSearch = "Module_" + iNrOfDests.ToString();
                XmlNode tDestNode = destinationsNode.SelectSingleNode(strSearch);
                // Each index tries Module_n first and then Preset_n, so a list that mixes both
                // names is still counted as one run.
                if (tDestNode == null)
                {
                    strSearch = "Preset_" + iNrOfDests.ToString();
                    tDestNode = destinationsNode.SelectSingleNode(strSearch);
                }
                while (tDestNode != null)
                {
                    iNrOfDests++;
                    strSearch = "Module_" + iNrOfDests.ToString();
                    tDestNode = destinationsNode.SelectSingleNode(strSearch);
                    if (tDestNode == null)
                    {
                        strSearch = "Preset_" + iNrOfDests.ToString();
                        tDestNode = destinationsNode.SelectSingleNode(strSearch);
                    }
                    
                }

                // One CarbonIntPresets instance serves every preset lookup in the loop below.
                CarbonIntPresets pres = new CarbonIntPresets();
                // With neither Module_0 nor Preset_0 present, the array is created with length 0
                // rather than left null.
                cWatch.m_Targets = new COneTargetContainer[iNrOfDests];

                for (int i = 0; i < iNrOfDests; i++)
                {
                    strSearch = "Module_" + i.ToString();
                    tDestNode = destinationsNode.SelectSingleNode(strSearch);
                    if (tDestNode == null)
                    {
                        strSearch = "Preset_" + i.ToString();
                        tDestNode = destinationsNode.SelectSingleNode(strSearch);
                    }
                    // A missing target fails the whole watch, not just that target.
                    if (tDestNode == null)
                        return null;

                    cWatch.m_Targets[i] = new COneTargetContainer();
                    // preset GUID
                    if (tDestNode.Attributes["PresetGUID"] != null)
                        cWatch.m_Targets[i].strGUID = tDestNode.Attributes["PresetGUID"].Value;
                    else
                    {
                        if (tDestNode.Attributes["ModuleGUID"] != null)
                            cWatch.m_Targets[i].strGUID = tDestNode.Attributes["ModuleGUID"].Value;
                        else
                            return null;
                    }
                    //Tags to apply
                    if (tDestNode.Attributes["AssignedTags"] != null)
                        cWatch.m_Targets[i].strTargetTags = tDestNode.Attributes["AssignedTags"].Value;
                    else
                        cWatch.m_Targets[i].strTargetTags = "";

                    // get the preset's folder and base filename
                    pres.GetTargetPresetDefaultFolderandFilename(strServer, cWatch.m_Targets[i].strGUID, out string strPresFolder, out string strPresFile);

                    strSearch = "ModuleData";
                    XmlNode tModuleDataNode = tDestNode.SelectSingleNode(strSearch);

                    //base folder
                    if (tModuleDataNode != null && tModuleDataNode.Attributes["CML_P_Path"] != null)
                        cWatch.m_Targets[i].strFolder = tModuleDataNode.Attributes["CML_P_Path"].Value;
                    else 
                        if (tDestNode.Attributes["CML_P_Path"] != null)
                            cWatch.m_Targets[i].strFolder = tDestNode.Attributes["CML_P_Path"].Value;
                        else
                            if (strPresFolder != null)
                                cWatch.m_Targets[i].strFolder = strPresFolder;

                    //base filename
                    if (tModuleDataNode != null && tModuleDataNode.Attributes["CML_P_BaseFileName"] != null)
                        cWatch.m_Targets[i].strLocalFileName = tModuleDataNode.Attributes["CML_P_BaseFileName"].Value;
                    else
                        if (tDestNode.Attributes["CML_P_BaseFileName"] != null)
                            cWatch.m_Targets[i].strLocalFileName = tDestNode.Attributes["CML_P_BaseFileName"].Value;
                        else
                            if (strPresFile != null)
                                cWatch.m_Targets[i].strLocalFileName = strPresFile;

                    //notifiers for end of transcode task
                    ParseFilters(ref cWatch.m_Targets[i].m_TargetFilters, tDestNode);

                    XmlNode notifyNode;
                    // Each phase is parsed only when present, so the target's other notifier sets
                    // stay null.
                    notifyNode = tDestNode.SelectSingleNode("Notify/PostTaskNotify");
                    if (notifyNode != null)
                        ParseNotifier(ref cWatch.m_Targets[i].m_CompletedNotifiers, notifyNode);

                    //notifiers for start of transcode task
                    notifyNode = tDestNode.SelectSingleNode("Notify/PreTaskNotify");
                    if (notifyNode != null)
                        ParseNotifier(ref cWatch.m_Targets[i].m_StartNotifiers, notifyNode);

                    //notifiers for failed transcode task
                    notifyNode = tDestNode.SelectSingleNode("Notify/TaskErrorNotify");
                    if (notifyNode != null)
                        ParseNotifier(ref cWatch.m_Targets[i].m_ErrorNotifiers, notifyNode);

                    //Delivery details
                    XmlNode tPostNode = tDestNode.SelectSingleNode("PostconversionTasks");
                    // Without PostconversionTasks the delivery arrays stay null and
                    // bDeleteAfterDelivery keeps its false default from the constructor.
                    if (tPostNode != null)
                    {
                        //file copies
                        RetrieveFileDeliveries(tPostNode, cWatch.m_Targets[i]);
                        //ftp copies
                        RetrieveLegacyFTPDeliveries(tPostNode, cWatch.m_Targets[i]);
                        //xms server copies
                        RetrieveServerDeliveries(tPostNode, cWatch.m_Targets[i]);
                        //delete source file after delivery
                        RetrieveFileDelete(tPostNode, cWatch.m_Targets[i]);
                    }

                }

            }


            //Retrievals
            RetrieveAquisitionWatchesToStruct(wsrcDoc, ref cWatch);


            //if we get this far it is OK
            return cWatch;
        }

        /// <summary>
        /// Replaces the caller's object with a fresh CNotifiers and fills each kind from
        /// consecutive _n elements. Kinds that are absent stay null.
        /// </summary>
        private static void ParseNotifier(ref CNotifiers cNotifiers, XmlNode msrcTNode)
        {
            if (msrcTNode != null)
            {
                cNotifiers = new CNotifiers();

                // Each notifier kind is counted from index 0 up to the first gap and then filled;
                // for example, ProcessNotify_0 and ProcessNotify_2 without ProcessNotify_1 give
                // one entry.
                int iNrOfNotfiers = 0;
                string strSearch = "ProcessNotify_" + iNrOfNotfiers.ToString();
                XmlNode msrcTNodeNotifyProc = msrcTNode.SelectSingleNode(strSearch);

                while (msrcTNodeNotifyProc != null)
                {
                    iNrOfNotfiers++;
                    strSearch = "ProcessNotify_" + iNrOfNotfiers.ToString();
                    msrcTNodeNotifyProc = msrcTNode.SelectSingleNode(strSearch);
                }
                if (iNrOfNotfiers != 0)
                {

                    cNotifiers.m_NotifyProcesses = new CNotifyProcess[iNrOfNotfiers];
                    for (int j = 0; j < iNrOfNotfiers; j++)
                    {                     
                        strSearch = "ProcessNotify_" + j.ToString();

                        msrcTNodeNotifyProc = msrcTNode.SelectSingleNode(strSearch);
                        if (msrcTNodeNotifyProc != null)
                        {
                            cNotifiers.m_NotifyProcesses[j] = new CNotifyProcess();
                            // NotifyCommand is preferred; an element with only Command still
                            // loads, and one with neither leaves strCommandLine null.
                            if (msrcTNodeNotifyProc.Attributes["NotifyCommand"] != null)
                                cNotifiers.m_NotifyProcesses[j].strCommandLine = msrcTNodeNotifyProc.Attributes["NotifyCommand"].Value;
                            else
                                if (msrcTNodeNotifyProc.Attributes["Command"] != null)
                                    cNotifiers.m_NotifyProcesses[j].strCommandLine = msrcTNodeNotifyProc.Attributes["Command"].Value;


                            // An absent CreateJob.DWD means no new job, matching the "0" that
                            // CreateNotifierXML writes for false.
                            if (msrcTNodeNotifyProc.Attributes["CreateJob.DWD"] != null)
                                cNotifiers.m_NotifyProcesses[j].bCreateNewJob = (msrcTNodeNotifyProc.Attributes["CreateJob.DWD"].Value.Equals("1"));
                            else
                                cNotifiers.m_NotifyProcesses[j].bCreateNewJob = false;
                        }
                    }
                }

                iNrOfNotfiers = 0;
                strSearch = "WebNotify_" + iNrOfNotfiers.ToString();
                XmlNode wsrcWebNotifyNode = msrcTNode.SelectSingleNode(strSearch);

                while (wsrcWebNotifyNode != null)
                {
                    iNrOfNotfiers++;
                    strSearch = "WebNotify_" + iNrOfNotfiers.ToString();
                    wsrcWebNotifyNode = msrcTNode.SelectSingleNode(strSearch);
                }
                if (iNrOfNotfiers != 0)
                {                   
                    cNotifiers.m_NotifyWeb = new CNotifyWeb[iNrOfNotfiers];
                    for (int j = 0; j < iNrOfNotfiers; j++)
                    {
                        strSearch = "WebNotify_" + j.ToString();
                        wsrcWebNotifyNode = msrcTNode.SelectSingleNode(strSearch);
                        if (wsrcWebNotifyNode != null)
                        {
                            cNotifiers.m_NotifyWeb[j] = new CNotifyWeb();
                            // A WebNotify element without WebServiceCall leaves strURL null.
                            if (wsrcWebNotifyNode.Attributes["WebServiceCall"] != null)
                                cNotifiers.m_NotifyWeb[j].strURL = wsrcWebNotifyNode.Attributes["WebServiceCall"].Value;
                        }
                    }
                }


                iNrOfNotfiers = 0;
                strSearch = "EmailNotify_" + iNrOfNotfiers.ToString();
                XmlNode wsrcEmailNotifyNode = msrcTNode.SelectSingleNode(strSearch);

                while (wsrcEmailNotifyNode != null)
                {
                    iNrOfNotfiers++;
                    strSearch = "EmailNotify_" + iNrOfNotfiers.ToString();
                    wsrcEmailNotifyNode = msrcTNode.SelectSingleNode(strSearch);
                }
                if (iNrOfNotfiers != 0)
                {                    
                    // Email entries are read in the same count-then-fill way as the other two
                    // kinds.
                    cNotifiers.m_NotifyEmail = new CNotifyEmail[iNrOfNotfiers];
                    for (int j = 0; j < iNrOfNotfiers; j++)
                    {
                        strSearch = "EmailNotify_" + j.ToString();
                        wsrcEmailNotifyNode = msrcTNode.SelectSingleNode(strSearch);
                        // Email entries are allocated even when their node is missing, so the
                        // array never holds null entries.
                        cNotifiers.m_NotifyEmail[j] = new CNotifyEmail();
                        if (wsrcEmailNotifyNode != null)
                        {
                            if (wsrcEmailNotifyNode.Attributes["Recipient"] != null)
                                cNotifiers.m_NotifyEmail[j].strReceipient = wsrcEmailNotifyNode.Attributes["Recipient"].Value;
                            if (wsrcEmailNotifyNode.Attributes["Body"] != null)
                                cNotifiers.m_NotifyEmail[j].strBody = wsrcEmailNotifyNode.Attributes["Body"].Value;
                            if (wsrcEmailNotifyNode.Attributes["Subject"] != null)
                                cNotifiers.m_NotifyEmail[j].strSubject = wsrcEmailNotifyNode.Attributes["Subject"].Value;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the filter collection from Filter_1 (audio) and Filter_0 (video), each a run of
        /// Module_n children counted from 0. A filter needs PresetGUID or ModuleGUID; one with
        /// neither sets the caller's collection to null and stops, so a bad audio entry also
        /// discards the video filters. An absent Filter_n leaves that array null.
        /// </summary>
        private static void ParseFilters(ref CFilterCollection cFilters, XmlNode msrcTNode)
        {
            if (msrcTNode != null)
            {
                cFilters = new CFilterCollection();

                //preconditions
                string strSearch;
                strSearch = "Filter_1";
                XmlNode msrcFilters = msrcTNode.SelectSingleNode(strSearch);
                if (msrcFilters != null)
                {
                    int iNrOfFilters = 0;
                    strSearch = "Module_" + iNrOfFilters.ToString();
                    XmlNode msrcFilter = msrcFilters.SelectSingleNode(strSearch);
                    while (msrcFilter != null)
                    {
                        iNrOfFilters++;
                        strSearch = "Module_" + iNrOfFilters.ToString();
                        msrcFilter = msrcFilters.SelectSingleNode(strSearch);
                    }
                    if (iNrOfFilters != 0)
                    {
                        cFilters.m_AudioFilters = new CSingleFilter[iNrOfFilters];
                        for (int j = 0; j < iNrOfFilters; j++)
                        {
                            strSearch = "Module_" + j.ToString();
                            msrcFilter = msrcFilters.SelectSingleNode(strSearch);
                            if (msrcFilter != null)
                            {
                                cFilters.m_AudioFilters[j] = new CSingleFilter();
                                if (msrcFilter.Attributes["PresetGUID"] != null)
                                    cFilters.m_AudioFilters[j].strGUID = msrcFilter.Attributes["PresetGUID"].Value.ToString();
                                else
                                    if (msrcFilter.Attributes["ModuleGUID"] != null)
                                        cFilters.m_AudioFilters[j].strGUID = msrcFilter.Attributes["ModuleGUID"].Value.ToString();
                                    else
                                    {
                                        cFilters = null;
                                        return;
                                    }
                            }
                        }
                    }
                }

                //postconditions
                strSearch = "Filter_0";
                msrcFilters = msrcTNode.SelectSingleNode(strSearch);
                if (msrcFilters != null)
                {
                    int iNrOfFilters = 0;
                    strSearch = "Module_" + iNrOfFilters.ToString();
                    XmlNode msrcFilter = msrcFilters.SelectSingleNode(strSearch);
                    while (msrcFilter != null)
                    {
                        iNrOfFilters++;
                        strSearch = "Module_" + iNrOfFilters.ToString();
                        msrcFilter = msrcFilters.SelectSingleNode(strSearch);
                    }
                    if (iNrOfFilters != 0)
                    {
                        cFilters.m_VideoFilters = new CSingleFilter[iNrOfFilters];
                        for (int j = 0; j < iNrOfFilters; j++)
                        {
                            strSearch = "Module_" + j.ToString();
                            msrcFilter = msrcFilters.SelectSingleNode(strSearch);
                            if (msrcFilter != null)
                            {
                                cFilters.m_VideoFilters[j] = new CSingleFilter();
                                if (msrcFilter.Attributes["PresetGUID"] != null)
                                    cFilters.m_VideoFilters[j].strGUID = msrcFilter.Attributes["PresetGUID"].Value.ToString();
                                else
                                    if (msrcFilter.Attributes["ModuleGUID"] != null)
                                        cFilters.m_VideoFilters[j].strGUID = msrcFilter.Attributes["ModuleGUID"].Value.ToString();
                                    else
                                    {
                                        cFilters = null;
                                        return;
                                    }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads FileCopy_n elements counted from 0 into the target. A copy element lacking
        /// TargetFolder, ShareUser or SharePassword stops the read, leaving that entry with empty
        /// strings for the fields not yet read and later entries null.
        /// </summary>
        private static void RetrieveFileDeliveries(XmlNode PostNode, COneTargetContainer target)
        {
            int iNrOfFCopy = 0;
            string strSearch = "FileCopy_" + iNrOfFCopy.ToString();
            XmlNode eleFCopy = PostNode.SelectSingleNode(strSearch);
            while (eleFCopy != null)
            {
                iNrOfFCopy++;
                strSearch = "FileCopy_" + iNrOfFCopy.ToString();
                eleFCopy = PostNode.SelectSingleNode(strSearch);
            }
            // The array is sized to the full count before parsing. An early return below leaves
            // the remaining entries null.
            target.m_FileDelivery = new CFileDelivery[iNrOfFCopy];
            for (int j = 0; j < iNrOfFCopy; j++)
            {
                strSearch = "FileCopy_" + j.ToString();
                eleFCopy = PostNode.SelectSingleNode(strSearch);
                if (eleFCopy == null)
                    return;

                target.m_FileDelivery[j] = new CFileDelivery();

                // These defaults mean an early return below leaves empty strings rather than null
                // in the current entry.
                target.m_FileDelivery[j].strTargetFolder = "";
                target.m_FileDelivery[j].strUsrName = "";
                target.m_FileDelivery[j].strPswrd = "";

                if (eleFCopy.Attributes["TargetFolder"] != null)
                    target.m_FileDelivery[j].strTargetFolder = eleFCopy.Attributes["TargetFolder"].Value;
                else
                    return;
                if (eleFCopy.Attributes["ShareUser"] != null)
                    target.m_FileDelivery[j].strUsrName = eleFCopy.Attributes["ShareUser"].Value;
                else
                    return;
                if (eleFCopy.Attributes["SharePassword"] != null)
                    target.m_FileDelivery[j].strPswrd = eleFCopy.Attributes["SharePassword"].Value;
                else
                    return;
            }
        }
        /// <summary>
        /// Only the presence of FileDelete matters; its content and attributes are not read.
        /// </summary>
        private static void RetrieveFileDelete(XmlNode PostNode, COneTargetContainer target)
        {
            string strSearch = "FileDelete";
            XmlNode eleFDel = PostNode.SelectSingleNode(strSearch);
            if (eleFDel != null)
                target.bDeleteAfterDelivery = true;
            else
                target.bDeleteAfterDelivery = false;
        }

        /// <summary>
        /// Reads FTPUpload_n elements counted from 0, taking server, port, user and password from
        /// the FTPSettings child and RemoteFolder from the upload element. An absent port gives
        /// "21" and an absent RemoteFolder gives "/". An absent server, user or password stops the
        /// read, and because RemoteFolder is read last, that entry keeps a null strRemoteFolder.
        /// </summary>
        private static void RetrieveLegacyFTPDeliveries(XmlNode PostNode, COneTargetContainer target)
        {
            int iNrOfFCopy = 0;
            string strSearch = "FTPUpload_" + iNrOfFCopy.ToString();
            XmlNode eleFTPCopy = PostNode.SelectSingleNode(strSearch);
            while (eleFTPCopy != null)
            {
                iNrOfFCopy++;
                strSearch = "FTPUpload_" + iNrOfFCopy.ToString();
                eleFTPCopy = PostNode.SelectSingleNode(strSearch);
            }
            target.m_FTPDelivery = new CLegacyFTPDelivery[iNrOfFCopy];
            for (int j = 0; j < iNrOfFCopy; j++)
            {
                strSearch = "FTPUpload_" + j.ToString();
                eleFTPCopy = PostNode.SelectSingleNode(strSearch);
                if (eleFTPCopy == null)
                    return;

                XmlNode eleFTPSettings = eleFTPCopy.SelectSingleNode("FTPSettings");
                // Without FTPSettings the entry is not created, leaving a null slot for this and
                // every later index.
                if (eleFTPSettings == null)
                    return;


                target.m_FTPDelivery[j] = new CLegacyFTPDelivery();
                if (eleFTPSettings.Attributes["FTPServer"] != null)
                    target.m_FTPDelivery[j].strFTPServer = eleFTPSettings.Attributes["FTPServer"].Value;
                else
                    return;
                if (eleFTPSettings.Attributes["FTPPort.DWD"] != null)
                    target.m_FTPDelivery[j].strFTPPort = eleFTPSettings.Attributes["FTPPort.DWD"].Value;
                else
                    target.m_FTPDelivery[j].strFTPPort = "21";

                if (eleFTPSettings.Attributes["FTPUser"] != null)
                    target.m_FTPDelivery[j].strUser = eleFTPSettings.Attributes["FTPUser"].Value;
                else
                    return;
                if (eleFTPSettings.Attributes["FTPPassword"] != null)
                    target.m_FTPDelivery[j].strPassword = eleFTPSettings.Attributes["FTPPassword"].Value;
                else
                    return;
                if (eleFTPCopy.Attributes["RemoteFolder"] != null)
                    target.m_FTPDelivery[j].strRemoteFolder = eleFTPCopy.Attributes["RemoteFolder"].Value;
                else
                    target.m_FTPDelivery[j].strRemoteFolder = "/";
            }
        }

        /// <summary>
        /// Reads ServerUpload_n elements counted from 0; each one needs a ModuleData child, or the
        /// read stops with this slot and later slots null.
        /// </summary>
        private static void RetrieveServerDeliveries(XmlNode PostNode, COneTargetContainer target)
        {
            int iNrOfFCopy = 0;
            string strSearch = "ServerUpload_" + iNrOfFCopy.ToString();
            XmlNode eleServerCopy = PostNode.SelectSingleNode(strSearch);
            while (eleServerCopy != null)
            {
                iNrOfFCopy++;
                strSearch = "ServerUpload_" + iNrOfFCopy.ToString();
                eleServerCopy = PostNode.SelectSingleNode(strSearch);
            }
            target.m_ServerDelivery = new CServerDelivery[iNrOfFCopy];
            for (int j = 0; j < iNrOfFCopy; j++)
            {
                strSearch = "ServerUpload_" + j.ToString();
                eleServerCopy = PostNode.SelectSingleNode(strSearch);
                if (eleServerCopy == null)
                    return;

                XmlNode eleServerSettings = eleServerCopy.SelectSingleNode("ModuleData");
                if (eleServerSettings == null)
                    return;


                target.m_ServerDelivery[j] = new CServerDelivery();
                if (eleServerSettings != null)
                {
                    if (eleServerSettings.Attributes["ServerGUID"] != null)
                    {
                        //Get the server type for the asset
                        string strServerGUID = eleServerSettings.Attributes["ServerGUID"].Value;
                        // The server GUID is matched case-insensitively against the locally known
                        // server classes. Only keys defined by that class are read from
                        // ModuleData.
                        CarbonServerConnect.SERVER_CLASS_ENTRY[] stServerItem = CarbonServerConnect.GetServers(null);
                        for (int k = 0; k < stServerItem.Length; k++)
                        {
                            if (stServerItem[k].stServerConnect.strServerGUID.ToUpper().Equals(strServerGUID.ToUpper()))
                            {
                                // The GUID is stored in upper case, so it can differ in case from
                                // the reply text.
                                target.m_ServerDelivery[j].cServerConnect.strServerGUID = strServerGUID.ToUpper();
                                target.m_ServerDelivery[j].cServerConnect.strServerName = stServerItem[k].stServerConnect.strServerName;

                                if (stServerItem[k].stServerConnect.aConnectionValues.Length > 0)
                                {
                                    // Connection values take the key list of the matching server
                                    // class; each value is then overwritten only where ModuleData
                                    // has an attribute of that key, leaving the existing value
                                    // otherwise.
                                    target.m_ServerDelivery[j].cServerConnect.aConnectionValues = stServerItem[k].stServerConnect.aConnectionValues;
                                    for (int l = 0; l < stServerItem[k].stServerConnect.aConnectionValues.Length; l++)
                                    {
                                        string strKey = stServerItem[k].stServerConnect.aConnectionValues[l].strInternalKey;
                                        if(eleServerSettings.Attributes[strKey] != null)
                                            target.m_ServerDelivery[j].cServerConnect.aConnectionValues[l].strValue = eleServerSettings.Attributes[strKey].Value;                                        
                                    }
                                }
                            }
                        }
                    }
                }

                // An absent RemoteServerFolder gives the root folder "/".
                if (eleServerCopy.Attributes["RemoteServerFolder"] != null)
                    target.m_ServerDelivery[j].aiTargetFolder.stAssetID = eleServerCopy.Attributes["RemoteServerFolder"].Value;
                else
                    target.m_ServerDelivery[j].aiTargetFolder.stAssetID = "/";

                // The connection's current folder is set to the delivery target folder.
                target.m_ServerDelivery[j].cServerConnect.aiCurrentFolder = target.m_ServerDelivery[j].aiTargetFolder;
            }
        }

        /// <summary>
        /// Counts retrievals by WatchMethod, sizes the three arrays, then fills them. iOrgAcqNr
        /// keeps each retrieval's original AquisitionWatch index. An unknown method is skipped, as
        /// is an entry without WatchSettings, which leaves a null slot.
        /// </summary>
        private static void RetrieveAquisitionWatchesToStruct(XmlDocument replyWatchXmlDoc, ref CCompleteWatch cWatch)
        {
            int iNrOfRetrievals = 0;

            XmlNode eleAqus = replyWatchXmlDoc.SelectSingleNode("Reply/Watch/AquisitionWatches");


            if (eleAqus != null)
            {

                //Determine how many retrievals there are
                iNrOfRetrievals = 0;
                int iNrOfFTPRetrievals = 0;
                int iNrOfFileRetrievals = 0;
                int iNrOfServerRetrievals = 0;
                string strSearch = "AquisitionWatch_" + iNrOfRetrievals.ToString();
                XmlNode eleRetr = eleAqus.SelectSingleNode(strSearch);

                // The first pass counts every AquisitionWatch_n from 0 up to the first gap and
                // tallies each WatchMethod kind; the three array sizes come from those tallies.
                while (eleRetr != null)
                {
                    if (eleRetr.Attributes["WatchMethod"] != null)
                    {
                        if (eleRetr.Attributes["WatchMethod"].Value.Equals("WatchFolder"))
                            iNrOfFileRetrievals++;
                        if (eleRetr.Attributes["WatchMethod"].Value.Equals("WatchFTP"))
                            iNrOfFTPRetrievals++;
                        if (eleRetr.Attributes["WatchMethod"].Value.Equals("WatchServer"))
                            iNrOfServerRetrievals++;
                    }

                    iNrOfRetrievals++;
                    strSearch = "AquisitionWatch_" + iNrOfRetrievals.ToString();
                    eleRetr = eleAqus.SelectSingleNode(strSearch);
                }

                // The arrays are created, possibly with length 0, whenever AquisitionWatches
                // exists; without it they stay null.
                cWatch.m_FileRetrievals = new CFileRetrieval[iNrOfFileRetrievals];
                cWatch.m_FTPRetrievals = new CLegacyFTPRetrieval[iNrOfFTPRetrievals];
                cWatch.m_ServerRetrievals = new CServerRetrieval[iNrOfServerRetrievals];

                iNrOfFileRetrievals = 0;
                iNrOfFTPRetrievals = 0;
                iNrOfServerRetrievals = 0;
                for (int i = 0; i < iNrOfRetrievals; i++)
                {
                    strSearch = "AquisitionWatch_" + i.ToString();
                    eleRetr = eleAqus.SelectSingleNode(strSearch);
                    if (eleRetr != null)
                    {
                        if (eleRetr.Attributes["WatchMethod"] != null)
                        {
                            XmlNode eleWatchSet = eleRetr.SelectSingleNode("WatchSettings");
                            if (eleWatchSet != null)
                            {
                                CRetrievalSharedSettings cRetrSettings = new CRetrievalSharedSettings();
                                // For example, a WatchFTP at AquisitionWatch_2 gets iOrgAcqNr 2
                                // even if it is the first FTP retrieval.
                                cRetrSettings.iOrgAcqNr = i;
                                if (eleWatchSet.Attributes["WatchSubFolders.DWD"] != null)
                                    cRetrSettings.bWatchSubFolders = eleWatchSet.Attributes["WatchSubFolders.DWD"].Value.Equals("1");
                                if (eleWatchSet.Attributes["RetrieveToRenderNode.DWD"] != null)
                                    cRetrSettings.bRetrievetoAgent = eleWatchSet.Attributes["RetrieveToRenderNode.DWD"].Value.Equals("1");
                                if (eleWatchSet.Attributes["PropagateSubFolders.DWD"] != null)
                                    cRetrSettings.bPropagateSubFolders = eleWatchSet.Attributes["PropagateSubFolders.DWD"].Value.Equals("1");
                                if (eleWatchSet.Attributes["WatchDeleteProcessedSource.DWD"] != null)
                                    cRetrSettings.bDeleteAfterTranscode = eleWatchSet.Attributes["WatchDeleteProcessedSource.DWD"].Value.Equals("1");
                                // Convert.ToInt32 throws on non-numeric text; absent attributes
                                // keep 0, false or the empty wildcard from the field initialisers.
                                if (eleWatchSet.Attributes["WatchInterval.DWD"] != null)
                                    cRetrSettings.iWatchInterval = Convert.ToInt32(eleWatchSet.Attributes["WatchInterval.DWD"].Value);
                                if (eleWatchSet.Attributes["TriggerFileSizeKB.DWD"] != null)
                                    cRetrSettings.iMinFileSizeKB = Convert.ToInt32(eleWatchSet.Attributes["TriggerFileSizeKB.DWD"].Value);
                                if (eleWatchSet.Attributes["WatchWildCard"] != null)
                                    cRetrSettings.str_WildCard = eleWatchSet.Attributes["WatchWildCard"].Value;

                                // Each kind fills its own array at its own running index, so the
                                // order within a kind follows the AquisitionWatch order.
                                if (eleRetr.Attributes["WatchMethod"].Value.Equals("WatchFolder"))
                                {
                                    //create structure inside cWatch
                                    cWatch.m_FileRetrievals[iNrOfFileRetrievals] = new CFileRetrieval();
                                    cWatch.m_FileRetrievals[iNrOfFileRetrievals].cSharedSettings = cRetrSettings;

                                    // Without FileDownload the entry exists with only its shared
                                    // settings and null folder and credentials.
                                    XmlNode eleWatchFile = eleRetr.SelectSingleNode("FileDownload");
                                    if (eleWatchFile != null)
                                    {
                                        if (eleWatchFile.Attributes["SourceFolder"] != null)
                                            cWatch.m_FileRetrievals[iNrOfFileRetrievals].strSourceFolder = eleWatchFile.Attributes["SourceFolder"].Value;
                                        if (eleWatchFile.Attributes["WriteShortcut.DWD"] != null)
                                            cWatch.m_FileRetrievals[iNrOfFileRetrievals].bWriteShortcut = eleWatchFile.Attributes["WriteShortcut.DWD"].Value.Equals("1");
                                        if (eleWatchFile.Attributes["ShareUser"] != null)
                                            cWatch.m_FileRetrievals[iNrOfFileRetrievals].strShareUser = eleWatchFile.Attributes["ShareUser"].Value;
                                        if (eleWatchFile.Attributes["SharePassword"] != null)
                                            cWatch.m_FileRetrievals[iNrOfFileRetrievals].strSharePassword = eleWatchFile.Attributes["SharePassword"].Value;
                                    }
                                    iNrOfFileRetrievals++;
                                }
                                if (eleRetr.Attributes["WatchMethod"].Value.Equals("WatchFTP"))
                                {
                                    //create structure inside cWatch
                                    cWatch.m_FTPRetrievals[iNrOfFTPRetrievals] = new CLegacyFTPRetrieval();
                                    cWatch.m_FTPRetrievals[iNrOfFTPRetrievals].cSharedSettings = cRetrSettings;

                                    XmlNode eleWatchFile = eleRetr.SelectSingleNode("FTPDownload");
                                    if (eleWatchFile != null)
                                    {
                                        if (eleWatchFile.Attributes["RemoteFTPFolder"] != null)
                                            cWatch.m_FTPRetrievals[iNrOfFTPRetrievals].strRemoteFolder = eleWatchFile.Attributes["RemoteFTPFolder"].Value;
                                        XmlNode eleFTPSetting = eleWatchFile.SelectSingleNode("FTPSettings");
                                        if (eleFTPSetting != null)
                                        {
                                            if (eleFTPSetting.Attributes["FTPServer"] != null)
                                                cWatch.m_FTPRetrievals[iNrOfFTPRetrievals].strServer = eleFTPSetting.Attributes["FTPServer"].Value;
                                            if (eleFTPSetting.Attributes["FTPPassword"] != null)
                                                cWatch.m_FTPRetrievals[iNrOfFTPRetrievals].strPassword = eleFTPSetting.Attributes["FTPPassword"].Value;
                                            if (eleFTPSetting.Attributes["FTPUser"] != null)
                                                cWatch.m_FTPRetrievals[iNrOfFTPRetrievals].strUser = eleFTPSetting.Attributes["FTPUser"].Value;
                                            if (eleFTPSetting.Attributes["FTPPort.DWD"] != null)
                                                cWatch.m_FTPRetrievals[iNrOfFTPRetrievals].strPort = eleFTPSetting.Attributes["FTPPort.DWD"].Value;
                                        }
                                    }
                                    iNrOfFTPRetrievals++;
                                }
                                if (eleRetr.Attributes["WatchMethod"].Value.Equals("WatchServer"))
                                {
                                    //create structure inside cWatch
                                    cWatch.m_ServerRetrievals[iNrOfServerRetrievals] = new CServerRetrieval();
                                    cWatch.m_ServerRetrievals[iNrOfServerRetrievals].cSharedSettings = cRetrSettings;

                                    XmlNode eleWatchServer = eleRetr.SelectSingleNode("ServerDownload");
                                    if (eleWatchServer != null)
                                    {
                                        // The remote folder goes into the connection's current
                                        // folder, which SubmitWatchStruct writes back as both
                                        // RemoteServerFolder and BasePath.
                                        if (eleWatchServer.Attributes["RemoteServerFolder"] != null)
                                            cWatch.m_ServerRetrievals[iNrOfServerRetrievals].cServerConnect.aiCurrentFolder.stAssetID = eleWatchServer.Attributes["RemoteServerFolder"].Value;

                                        XmlNode eleServerSetting = eleWatchServer.SelectSingleNode("ModuleData");
                                        if (eleServerSetting != null)
                                        {
                                            if (eleServerSetting.Attributes["ServerGUID"] != null)
                                            {
                                                //Get the server type for the asset
                                                string strServerGUID = eleServerSetting.Attributes["ServerGUID"].Value;
                                                // Same lookup as for server deliveries: a
                                                // case-insensitive GUID match, then values filled by
                                                // key.
                                                CarbonServerConnect.SERVER_CLASS_ENTRY[] stServerItem = CarbonServerConnect.GetServers(null);
                                                for (int k = 0; k < stServerItem.Length; k++)
                                                {
                                                    if (stServerItem[k].stServerConnect.strServerGUID.ToUpper().Equals(strServerGUID.ToUpper()))
                                                    {
                                                        cWatch.m_ServerRetrievals[iNrOfServerRetrievals].cServerConnect.strServerGUID = strServerGUID.ToUpper();
                                                        if (stServerItem[k].stServerConnect.aConnectionValues.Length > 0)
                                                        {
                                                            cWatch.m_ServerRetrievals[iNrOfServerRetrievals].cServerConnect.aConnectionValues = stServerItem[k].stServerConnect.aConnectionValues;
                                                            for (int l = 0; l < stServerItem[k].stServerConnect.aConnectionValues.Length; l++)
                                                            {
                                                                string strKey = stServerItem[k].stServerConnect.aConnectionValues[l].strInternalKey;
                                                                if (eleServerSetting.Attributes[strKey] != null)
                                                                    cWatch.m_ServerRetrievals[iNrOfServerRetrievals].cServerConnect.aConnectionValues[l].strValue = eleServerSetting.Attributes[strKey].Value;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    iNrOfServerRetrievals++;
                                }

                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns null when the call fails, the reply does not parse, or the list is empty. A
        /// message is shown only when no WatchList element is present. Attributes missing from an
        /// entry leave that field null.
        /// </summary>
        public WATCH_DESCRIPTOR[] GetWatchList(string strServer)
        {
            string strReply;


            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"WatchList\" />", out strReply))
                return null;

            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.LoadXml(strReply);
            }
            catch(XmlException)
            {
                return null;
            }


            // GetElementsByTagName searches the whole reply, so the first WatchList element
            // anywhere in it is used.
            XmlNodeList xmlList = xmlDoc.GetElementsByTagName("WatchList");
            
            XmlNodeList node = null;

            XmlNode dataNode;
            if (xmlList[0] != null)
            {
                dataNode = xmlList[0];
                // Every child node counts as a watch, so the result has one descriptor per child
                // in document order.
                node = dataNode.ChildNodes;
            }
            else
            {
                
                MessageBox.Show("Nothing in reply", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }
            WATCH_DESCRIPTOR[] watch_descs = null;
            int iNrOfWatches = node.Count;
            if (iNrOfWatches <= 0)
            {
                return null;
            }
            // Struct entries start with null strings, and that is what stays when an attribute is
            // absent.
            watch_descs = new WATCH_DESCRIPTOR[iNrOfWatches];
            XmlNode curNode = null;
            for (int i = 0; i < iNrOfWatches; i++)
            {

                curNode = node[i];
                if (curNode.Attributes["GUID"] != null)
                {
                    watch_descs[i].str_guid = curNode.Attributes["GUID"].Value;
                }
                if (curNode.Attributes["Name"] != null)
                {
                    watch_descs[i].str_WatchName = curNode.Attributes["Name"].Value;
                }
                if (curNode.Attributes["WatchPath"] != null)
                {
                    watch_descs[i].str_WatchPath = curNode.Attributes["WatchPath"].Value;
                }
            }

            return watch_descs;
        }

        /// <summary>
        /// Sends one Query per watch, and any single failure returns null for the whole list. A
        /// missing Enabled.DWD counts as enabled.
        /// </summary>
        public WATCH_ITEM[] GetWatchDetails(string strServer, WATCH_DESCRIPTOR[] watchDescriptor)
        {

            WATCH_ITEM[] watch_items = null;

            string strReply;
            // watchDescriptor must be non-null, since its Length sizes the result array.
            watch_items = new WATCH_ITEM[watchDescriptor.Length];
            for (int i = 0; i < watchDescriptor.Length; i++)
            {

                if (!CarbonDLLIntClass.CallCarbonAPI(strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"WatchCommand\"><WatchCommand Command=\"Query\" GUID=\"" + EscapeAttr(watchDescriptor[i].str_guid) + "\" /></cnpsXML>", out strReply))
                    return null;
                XmlDocument xmlDoc = new XmlDocument();
                
                try
                {
                    xmlDoc.LoadXml(strReply);
                }
                catch(XmlException)
                {
                    return null;
                }

                // The first WatchSource element anywhere in the reply supplies name, path,
                // description and priority; a reply with none fails the whole list.
                XmlNodeList xmlList = xmlDoc.GetElementsByTagName("WatchSource");

                XmlNode node = xmlList[0];
                
                if (node == null)
                    return null;
                watch_items[i].str_watchXML = strReply;

                XmlNode n = xmlDoc.SelectSingleNode("Reply/Watch/WatchSource");
                // If the exact Reply/Watch/WatchSource path does not match, bEnabled keeps its
                // default of false.
                if (n != null)
                {
                    if (n.Attributes["Enabled.DWD"] != null)
                        watch_items[i].bEnabled = n.Attributes["Enabled.DWD"].Value.Equals("1");
                    else
                        watch_items[i].bEnabled = true;
                }

                // Module_n elements are counted from index 0 up to the first gap.
                int iNrOfDests = 0;
                string strSearch = "Reply/Watch/Destinations/Module_" + iNrOfDests.ToString();
                XmlNode tDestNode = xmlDoc.SelectSingleNode(strSearch);

                while (tDestNode != null)
                {
                    iNrOfDests++;
                    strSearch = "Reply/Watch/Destinations/Module_" + iNrOfDests.ToString();
                    tDestNode = xmlDoc.SelectSingleNode(strSearch);
                }

                // The Preset_n count continues from the index where Module_n stopped. For example,
                // Module_0, Module_1 and Preset_2 give 3 targets.
                strSearch = "Reply/Watch/Destinations/Preset_" + iNrOfDests.ToString();
                tDestNode = xmlDoc.SelectSingleNode(strSearch);

                while (tDestNode != null)
                {
                    iNrOfDests++;
                    strSearch = "Reply/Watch/Destinations/Preset_" + iNrOfDests.ToString();
                    tDestNode = xmlDoc.SelectSingleNode(strSearch);
                }

                watch_items[i].i_nrOfTargets = iNrOfDests;
                iNrOfDests = 0;
                // The same counter and node variables are reused here to count AquisitionWatch_n.
                strSearch = "Reply/Watch/AquisitionWatches/AquisitionWatch_" + iNrOfDests.ToString();
                tDestNode = xmlDoc.SelectSingleNode(strSearch);

                while (tDestNode != null)
                {
                    iNrOfDests++;
                    strSearch = "Reply/Watch/AquisitionWatches/AquisitionWatch_" + iNrOfDests.ToString();
                    tDestNode = xmlDoc.SelectSingleNode(strSearch);
                }
                watch_items[i].i_noOfRetrievals = iNrOfDests;
                // The caller's descriptor is copied in, and its name and path are then refreshed
                // from the reply when present.
                watch_items[i].watch_descriptor = watchDescriptor[i];
                if (node.Attributes["Name"] != null)
                {
                    watch_items[i].watch_descriptor.str_WatchName = node.Attributes["Name"].Value;
                }
                if (node.Attributes["WatchPath"] != null)
                {
                    watch_items[i].watch_descriptor.str_WatchPath = node.Attributes["WatchPath"].Value;
                }
                if (node.Attributes["Description"] != null)
                {
                    watch_items[i].str_description = node.Attributes["Description"].Value;
                }
                if (node.Attributes["Priority.DWD"] != null)
                {
                    // In-range values keep the reply's own text, so "05" is shown as "05".
                    watch_items[i].str_watchpriority = node.Attributes["Priority.DWD"].Value;
                    // The displayed priority is clamped to "1".."9"; Convert.ToInt32 throws on
                    // non-numeric text.
                    int iPriority = Convert.ToInt32(node.Attributes["Priority.DWD"].Value);
                    if (iPriority > 9)
                        watch_items[i].str_watchpriority = "9";
                    else if (iPriority < 1)
                        watch_items[i].str_watchpriority = "1";
                }                          
            }

            return watch_items;
        }

        /// <summary>
        /// Sends an Enable command for the descriptor's GUID with Enabled.DWD "1" to enable or "0"
        /// to disable; the two request strings differ only in that value.
        /// </summary>
        public void EnableWatch(string strServer, WATCH_DESCRIPTOR watchDescriptor, bool bEnabled)
        {

            string strSend = "";
            string strReply;

            if (bEnabled)
                strSend = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"WatchCommand\"><WatchCommand Command=\"Enable\" GUID=\"" + EscapeAttr(watchDescriptor.str_guid) + "\" Enabled.DWD=\"1\" /></cnpsXML>";
            else
                strSend = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"WatchCommand\"><WatchCommand Command=\"Enable\" GUID=\"" + EscapeAttr(watchDescriptor.str_guid) + "\" Enabled.DWD=\"0\" /></cnpsXML>";

            // The reply is ignored, so a failed enable or disable is not reported.
            CarbonDLLIntClass.CallCarbonAPI(strServer, strSend, out strReply);
        }

        /// <summary>
        /// Asks the server for the watch's activity and one per retrieval (Retrieval_0, _1, ...).
        /// Any failure leaves both fields null.
        /// </summary>
        public WATCH_STATUS GetWatchStatus(string strServer, string str_guid)
        {
            // A new struct has both fields null, which is what every early return hands back.
            WATCH_STATUS ws = new WATCH_STATUS();
            string strReply;

            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"WatchCommand\"><WatchCommand Command=\"QueryStatus\" GUID=\"" + EscapeAttr(str_guid) + "\" /></cnpsXML>", out strReply))
                return ws;
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.LoadXml(strReply);
            }
            catch (XmlException)
            {
                return ws;
            }

            XmlNode node = xmlDoc.SelectSingleNode("Reply/WatchStatus");
            if (node == null || node.Attributes["Action.DWD"] == null)
                return ws;
            // Convert.ToInt32 throws on a non-numeric code, and the exception is not caught here.
            ws.strWatchAction = ActionValueToString(Convert.ToInt32(node.Attributes["Action.DWD"].Value));

            int iNrOfRetrievals = 0;
            // Retrieval_n elements are counted from 0 up to the first gap; for example,
            // Retrieval_0 and Retrieval_1 give two entries.
            while (node.SelectSingleNode("Retrieval_" + iNrOfRetrievals.ToString()) != null)
                iNrOfRetrievals++;
            ws.strAcqAction = new string[iNrOfRetrievals];
            for (int i = 0; i < iNrOfRetrievals; i++)
            {
                XmlAttribute action = node.SelectSingleNode("Retrieval_" + i.ToString()).Attributes["Action.DWD"];
                // A retrieval without a code gets the text for an unknown status.
                ws.strAcqAction[i] = ActionValueToString(action != null ? Convert.ToInt32(action.Value) : -1);
            }
            return ws;
        }

        /// <summary>
        /// Sends a Remove command for the descriptor's GUID; the reply is not examined, so a failed
        /// removal is not reported.
        /// </summary>
        public void DeleteWatch(string strServer, WATCH_DESCRIPTOR watchDescriptor)
        {          
            string strSend = "";
            string strReply;

            strSend = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"WatchCommand\"><WatchCommand Command=\"Remove\" GUID=\"" + EscapeAttr(watchDescriptor.str_guid) + "\" /></cnpsXML>";
            CarbonDLLIntClass.CallCarbonAPI(strServer, strSend, out strReply);
        }

        /// <summary>
        /// Re-creates a queried watch as a disabled copy without its GUID. The request sent is the
        /// inner XML of the Reply element.
        /// </summary>
        public void CopyWatch(string strServer, WATCH_DESCRIPTOR watchDescriptor, WATCH_DESCRIPTOR[] currentWatches)
        {
            string strSend = "";
            string reply,strCopyReply;
            int i;

            strSend = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"WatchCommand\"><WatchCommand Command=\"Query\" GUID=\"" + EscapeAttr(watchDescriptor.str_guid) + "\" /></cnpsXML>";
            // The source watch is fetched with a Query; a failed call or an unparseable reply
            // returns without any message.
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, strSend, out reply))
                return;

            XmlDocument xmlDoc = new XmlDocument();
            
            try
            {
                xmlDoc.LoadXml(reply);
            }
            catch(XmlException)
            {
                return;
            }
            XmlNodeList xmlList = xmlDoc.GetElementsByTagName("Reply");

            XmlNode node = xmlList[0];

            XmlNode source = node.SelectSingleNode("/Reply/Watch/WatchSource");
            // An absent Name attribute is created first, so its empty value yields the name "Copy
            // of ".
            XmlAttribute nmn = source.Attributes["Name"] ?? source.Attributes.Append(xmlDoc.CreateAttribute("Name"));
            nmn.Value = "Copy of " + nmn.Value;
            // Each clash renames at once; for example, with "Copy of A" and "Copy of (1) A"
            // already taken, the copy becomes "Copy of (2) A".
            for (i = 0; i < currentWatches.Length; i++)
            {
                if (nmn.Value == currentWatches[i].str_WatchName)
                {
                    bool bNameTaken = true;
                    int iCopyNr = 1;
                    while (bNameTaken)
                    {
                        // Index 8 is just after "Copy of ", so a clash turns "Copy of A" into
                        // "Copy of (1) A", then (2), and so on until the name is unused.
                        string nwstr = nmn.Value.Insert(8, "(" + iCopyNr + ") ");
                        bNameTaken = false;
                        for (int j = 0; j < currentWatches.Length; j++)
                        {
                            if (currentWatches[j].str_WatchName == nwstr)
                            {
                                iCopyNr++;
                                bNameTaken = true;
                                break;
                            }
                        }
                        if (!bNameTaken)
                        {
                            nmn.Value = nwstr;
                        }
                    }                    
                }
            }
            // Enabled.DWD is forced to "0", created first if absent, so the copy starts disabled.
            XmlAttribute nab = node.SelectSingleNode("/Reply/Watch/WatchSource").Attributes["Enabled.DWD"];
            if (nab == null)
            {
                nab = xmlDoc.CreateAttribute("Enabled.DWD");
                node.SelectSingleNode("/Reply/Watch/WatchSource").Attributes.Append(nab);
            }
            nab.Value = "0";
            // Removing GUID gives the request the same shape SubmitWatchStruct sends when no GUID
            // is given.
            XmlAttribute nguid = node.SelectSingleNode("/Reply/Watch/WatchSource").Attributes["GUID"];
            if (nguid != null)
                nguid.OwnerElement.RemoveAttribute("GUID");
            // The reply to the create request is not examined.
            CarbonDLLIntClass.CallCarbonAPI(strServer, node.InnerXml, out strCopyReply);
        }


        /// <summary>
        /// Asks the server to evaluate Item_0. It returns true only when the matching
        /// ReadAccess.DWD or WriteAccess.DWD attribute parses to 1; any failure gives false.
        /// </summary>
        public bool CheckKernelAccess(string strServer, string strFolder, bool bWrite, string strUser, string strPassword)
        {
            string strSend = "";
            string strReply;

            // The folder goes in as the Name of Item_0; TestWrite.DWD is added only for a write
            // check, and empty user or password values are left out.
            strSend = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ItemEvaluate\"><Folders><Item_0";

            strSend = strSend + " Name=\"" + EscapeAttr(strFolder) + "\"";
            if (bWrite)
                strSend = strSend + " TestWrite.DWD=\"1\"";
            if ((strUser != null) && (strUser.Length > 0))
                strSend = strSend + " ShareUser=\"" + EscapeAttr(strUser) + "\"";
            if ((strPassword != null) && (strPassword.Length > 0))
                strSend = strSend + " SharePassword=\"" + EscapeAttr(strPassword) + "\"";

            strSend = strSend + " /></Folders></cnpsXML>";

            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, strSend, out strReply))
                return false;

            XmlDocument xmlDoc = new XmlDocument();
            
            try
            {
                xmlDoc.LoadXml(strReply);
            }     
            catch(XmlException)
            {
                return false;
            }
       

            // The answer is expected at Reply/ItemEvaluateResult/Folders/Item_0; without that
            // element the result is false.
            XmlNode msrc = xmlDoc.SelectSingleNode("Reply/ItemEvaluateResult/Folders/Item_0");
            if (msrc == null)
                return false;
            if(bWrite)
            {
                // Only a value that parses to exactly 1 counts, so "0" or an absent attribute give
                // false.
                if ((msrc.Attributes["WriteAccess.DWD"] != null) && (Convert.ToInt32(msrc.Attributes["WriteAccess.DWD"].Value) == 1))
                    return true;
            }
            else
            {
                if ((msrc.Attributes["ReadAccess.DWD"] != null) && (Convert.ToInt32(msrc.Attributes["ReadAccess.DWD"].Value) == 1))
                    return true;
            }

            return false;

        }

        /// <summary>
        /// Returns false only when the folder is on a network drive and the user declines
        /// resolution. strFolder is replaced only when the user accepts.
        /// </summary>
        public bool ResolveIfMappedDrive(string strFor, ref string strFolder)
        {
            bool bRetVal = true;

            // A null or empty folder is not treated as mapped, so the method returns true and
            // leaves it unchanged.
            if (isMappedDrive(strFolder))
            {
                string strMsg = "Mapped drives are not supported for " + strFor + "; You must use local folder names or UNC paths instead.\nDo you want to try to resolve the drive automatically?";

                DialogResult drv = MessageBox.Show(strMsg, "Mapped drive warning!", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                if (drv == DialogResult.Yes)
                {
                    // The replacement can equal the input when no matching network connection is
                    // found.
                    strFolder = GetUniversalName(strFolder);
                    bRetVal = true;
                }
                else
                    bRetVal = false;
            }
            return bRetVal;
        }

        // link mapped drive to universal name
        public static string GetUniversalName(string sFilePath)
        {
            string sQuery;
            // A colon past index 1 means the path has no drive-letter prefix, so the path is
            // returned as is. An empty string is also returned as is.
            if (sFilePath == string.Empty || sFilePath.IndexOf(":") > 1)
            {
                return sFilePath;
            }
            // A path beginning with a backslash is returned as the string form of a Uri built from
            // it rather than as the original text.
            if (sFilePath.StartsWith("\\"))
            {
                Uri t = new Uri(sFilePath);
                return t.ToString();
            }
            else
            {
                // Looks up the drive's network target through WMI. For example, "Z:\media" mapped
                // to "\\srv\share" gives "\\srv\share\media". If no connection matches, the input
                // is returned unchanged.
                sQuery = "SELECT RemoteName FROM win32_NetworkConnection WHERE LocalName = '" + sFilePath.Substring(0, 2).Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            }
            // The foreach returns inside its first iteration, so at most one matching connection
            // is used.
            using (ManagementObjectSearcher mos = new ManagementObjectSearcher(sQuery))
            using (ManagementObjectCollection found = mos.Get())
            {
                string sRemoteName;

                foreach (ManagementObject mo in found)
                {
                    sRemoteName = mo["RemoteName"] as string;
                    // The drive prefix is two characters, so Substring(2) keeps the rest of the
                    // path, for example "\media" from "Z:\media".
                    sRemoteName += sFilePath.Substring(2);
                    return sRemoteName;
                }
            }

            return sFilePath;
        }
        //check if drive mapped
        private bool isMappedDrive(string strFolder)
        {
            // Null and empty strings count as not mapped.
            if (strFolder == null) return false;
            if (strFolder.Length <= 0) return false;

            // Only the first character is checked as a drive letter. Anything that does not start
            // with a letter counts as not mapped.
            if (char.IsLetter(strFolder[0]))
            {
                // DriveInfo is built from the letter alone; only a Network drive type gives true,
                // so local, removable or absent drives give false.
                DriveInfo dsDrive = new DriveInfo(strFolder[0].ToString());
                if (dsDrive.DriveType == DriveType.Network)
                    return true;
            }
            return false;
        }
    }
}

/*
 * Builds XML request strings for a job server, sends each through CarbonDLLIntClass.CallCarbonAPI,
 * and turns the XML replies into ListView rows or job structs. Every method that reads a reply
 * stops early when the call fails or the reply does not parse, returning false, null or nothing.
 * Repeated entries are found by asking for numbered names such as Module_0, Module_1 and so on
 * until one is missing. GetJobKLVs drives the private XML helpers in a fixed order to fill one
 * list with a job's settings, times, files and failures. The job structs carry data between calls:
 * GetJobList yields descriptors, GetJobDetails fills items from them, and GetFastJobStatus sends
 * known items back with a checksum and reads back updated and removed jobs.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Security;
using System.Drawing;
using System.IO;

using System.Windows.Forms;
using System.Xml;

namespace cs_wfapp
{
    /// <summary>
    /// Declares no fields, so every call depends only on its arguments; all results come back
    /// through return values, out parameters or rows appended to a caller's ListView.
    /// </summary>
    public class CarbonIntJobs
    {

        //////////////////////////////
        // XML
        //////////////////////////////

        private void XMLGetWatchInfo(ListView ctrlListView, XmlNode watchNode)
        {
            // Adds one "Watch Source File" row holding the WatchOrgSource attribute value; when
            // that attribute is absent, nothing is added.
            string strSourceNodeName = "WatchPath";
            XmlNode curSrcNode = watchNode.Attributes[strSourceNodeName];
            strSourceNodeName = "WatchOrgSource";
            curSrcNode = watchNode.Attributes[strSourceNodeName];
            if (curSrcNode != null)
            {
                ListViewItem SrcItem = ctrlListView.Items.Add("Watch Source File");
                SrcItem.SubItems.Add(curSrcNode.Value);
            }
        }

        /// <summary>
        /// Walks Module_0, Module_1, ... under srcNode and stops at the first missing index, so a
        /// gap ends the scan: Module_0 and Module_2 without Module_1 gives rows only for Module_0.
        /// A module that has a MultiSource.DWD attribute lists the Filename of each
        /// MultiSrcModule_n under its ModuleData/SourceModules; any other module shows its own
        /// Filename.
        /// </summary>
        private void XMLGetSourceInfo(ListView ctrlListView, XmlNode srcNode)
        {
            int iSrcCounter = 0;
            string strSourceNodeName = "Module_" + iSrcCounter;
            XmlNode curSrcNode = srcNode.SelectSingleNode(strSourceNodeName);
            while (curSrcNode != null)
            {
                // Only the presence of MultiSource.DWD chooses this branch; its value is not read,
                // and a module taking this branch never shows its own Filename attribute.
                if (curSrcNode.Attributes["MultiSource.DWD"] != null)
                {
                    XmlNode curLegacyMSrcNode = curSrcNode.SelectSingleNode("ModuleData/SourceModules");// as Portable Job version 6-22
                    if (curLegacyMSrcNode != null)
                    {
                        int iLegacyMSrcCounter = 0;
                        string strLegacyMSourceNodeName = "MultiSrcModule_" + iLegacyMSrcCounter;
                        XmlNode curLegacyMSNode = curLegacyMSrcNode.SelectSingleNode(strLegacyMSourceNodeName);
                        while (curLegacyMSNode != null)
                        {
                            if (curLegacyMSNode.Attributes["Filename"] != null)
                            {
                                // The label uses the inner counter, so numbering restarts at 0 for
                                // each multi-source module, and entries without Filename still use
                                // up a number.
                                ListViewItem SrcItem = ctrlListView.Items.Add("Source File (multi) " + iLegacyMSrcCounter);
                                SrcItem.SubItems.Add(curLegacyMSNode.Attributes["Filename"].Value);
                            }
                            // next
                            iLegacyMSrcCounter++;
                            strLegacyMSourceNodeName = "MultiSrcModule_" + iLegacyMSrcCounter;
                            curLegacyMSNode = curLegacyMSrcNode.SelectSingleNode(strLegacyMSourceNodeName);
                        }
                    }
                }
                else if (curSrcNode.Attributes["Filename"] != null)
                {
                    // The label uses the module index, which also counts modules without Filename,
                    // so numbers can skip: when Module_1 has no Filename, the rows read "Source
                    // File 0" and "Source File 2".
                    ListViewItem SrcItem = ctrlListView.Items.Add("Source File " + iSrcCounter);
                    SrcItem.SubItems.Add(curSrcNode.Attributes["Filename"].Value);
                }
                // next
                iSrcCounter++;
                strSourceNodeName = "Module_" + iSrcCounter;
                curSrcNode = srcNode.SelectSingleNode(strSourceNodeName);
            }
        }

        /// <summary>
        /// Reads the attributes File_0, File_1, ... of the SourceFiles child, stopping at the first
        /// missing one, and adds one "Touched Source n" row for each. When there is no SourceFiles
        /// child, no rows are added.
        /// </summary>
        private void XMLGetActualSourceInfo(ListView ctrlListView, XmlNode srcNode)
        {
            int iSrcCounter = 0;
            string strSourceNodeName = "SourceFiles";
            XmlNode curSrcFilesNode = srcNode.SelectSingleNode(strSourceNodeName);
            if (curSrcFilesNode != null)
            {
                strSourceNodeName = "File_" + iSrcCounter;
                while (curSrcFilesNode.Attributes[strSourceNodeName] != null)
                {
                    ListViewItem SrcItem = ctrlListView.Items.Add("Touched Source " + iSrcCounter);
                    SrcItem.SubItems.Add(curSrcFilesNode.Attributes[strSourceNodeName].Value);
                    iSrcCounter++;
                    strSourceNodeName = "File_" + iSrcCounter;
                }
            }
        }


        /// <summary>
        /// Adds up to four rows in a fixed order: Checked in, Started, Completed, Duration. The
        /// first three show the attribute strings as they are. Duration is added only when both
        /// completed and start times are present.
        /// </summary>
        private void XMLGetJobTimes(ListView ctrlListView, XmlNode destNode)
        {
            if (destNode == null)   //sanity check
                return;

            if (destNode.Attributes["CheckInTime_CNLT"] != null)
            {
                ListViewItem SrcItem = ctrlListView.Items.Add("Checked in");
                SrcItem.SubItems.Add(destNode.Attributes["CheckInTime_CNLT"].Value);
            }
            if (destNode.Attributes["StartTime_CNLT"] != null)
            {
                ListViewItem SrcItem = ctrlListView.Items.Add("Started");
                SrcItem.SubItems.Add(destNode.Attributes["StartTime_CNLT"].Value);
            }
            if (destNode.Attributes["CompletedTime_CNLT"] != null)
            {
                ListViewItem SrcItem = ctrlListView.Items.Add("Completed");
                SrcItem.SubItems.Add(destNode.Attributes["CompletedTime_CNLT"].Value);
                // calc duration
                if (destNode.Attributes["StartTime_CNLT"] != null)
                {
                    SrcItem = ctrlListView.Items.Add("Duration");
                    // completed.Subtract(started) is completed minus started, so the duration is
                    // positive. Example: started 10:00:00, completed 10:05:30 gives 00:05:30.
                    // Convert.ToDateTime parses with the current culture and throws
                    // FormatException if a value does not parse.
                    DateTime completed = Convert.ToDateTime(destNode.Attributes["CompletedTime_CNLT"].Value);
                    DateTime started = Convert.ToDateTime(destNode.Attributes["StartTime_CNLT"].Value);
                    TimeSpan span = completed.Subtract(started);
                    SrcItem.SubItems.Add(span.ToString());
                }
            }
        }

        /// <summary>
        /// Lists Error_0, Error_1, ... under Failures/Errors, then Warning_0, Warning_1, ... under
        /// Failures/Warnings, each loop ending at the first missing index. An error row shows that
        /// element's Error attribute and a warning row shows its Warning attribute. With no
        /// Failures child, nothing is added.
        /// </summary>
        private void XMLGetFailures(ListView ctrlListView, XmlNode destNode)
        {
            if (destNode == null)   //sanity check
                return;

            XmlNode failuresNode = destNode.SelectSingleNode("Failures");
            if (failuresNode != null)
            {
                XmlNode errorsNode = failuresNode.SelectSingleNode("Errors");
                int iCurrent = 0;
                while (true)
                {
                    string strErrorNodeName = "Error_" + iCurrent;
                    XmlNode currentErrorNode = errorsNode.SelectSingleNode(strErrorNodeName);
                    if (currentErrorNode == null)
                        break;
                    ListViewItem SrcItem = ctrlListView.Items.Add("Error " + iCurrent);
                    // Red text marks error rows; warning rows keep the list's default colour.
                    SrcItem.ForeColor = System.Drawing.Color.Red;
                    SrcItem.SubItems.Add(currentErrorNode.Attributes["Error"].Value);
                    iCurrent++;
                }
                // The counter is reset here, so warnings are numbered from 0 no matter how many
                // errors came first.
                iCurrent = 0;
                errorsNode = failuresNode.SelectSingleNode("Warnings");
                while (true)
                {
                    string strErrorNodeName = "Warning_" + iCurrent;
                    XmlNode currentErrorNode = errorsNode.SelectSingleNode(strErrorNodeName);
                    if (currentErrorNode == null)
                        break;
                    ListViewItem SrcItem = ctrlListView.Items.Add("Warning " + iCurrent);
                    SrcItem.SubItems.Add(currentErrorNode.Attributes["Warning"].Value);
                    iCurrent++;
                }
            }

        }
        /// <summary>
        /// For each index n it looks up Module_n and falls back to Preset_n, so one list may mix
        /// both names; the loop ends when neither exists. PresetGUID takes precedence over
        /// ModuleGUID, and either GUID is turned into a display name by
        /// cBaseManager.GetPresetFromGUID. Both cases use the label "Target Preset".
        /// </summary>
        private void XMLGetDestinationInfo(CarbonManager cBaseManager, ListView ctrlListView, XmlNode destNode)
        {
            if (destNode == null)   //sanity check
                return;

            int iDestCounter = 0;
            string strDestinationNodeName = "Module_" + iDestCounter;
            XmlNode curDestNode = destNode.SelectSingleNode(strDestinationNodeName);
            if (curDestNode == null)
            {
                strDestinationNodeName = "Preset_" + iDestCounter;
                curDestNode = destNode.SelectSingleNode(strDestinationNodeName);
            }
            while (curDestNode != null)
            {
                if (curDestNode.Attributes["PresetGUID"] != null)
                {
                    ListViewItem DestItem = ctrlListView.Items.Add("Target Preset");
                    DestItem.SubItems.Add(cBaseManager.GetPresetFromGUID(curDestNode.Attributes["PresetGUID"].Value));
                }
                else if (curDestNode.Attributes["ModuleGUID"] != null)
                {
                    ListViewItem DestItem = ctrlListView.Items.Add("Target Preset");
                    DestItem.SubItems.Add(cBaseManager.GetPresetFromGUID(curDestNode.Attributes["ModuleGUID"].Value));
                }

                // When a ModuleData child exists, a "Target File" row is added only if both path
                // and base name are present, joined with a backslash: path "out" and base name
                // "clip" give "out\clip". Without ModuleData, the CML_P_Path attribute on the
                // destination node itself gives a "Target Path" row.
                XmlNode legacyNode = curDestNode.SelectSingleNode("ModuleData");
                if (legacyNode != null)          // for legacy jobs 6-22
                {
                    if (legacyNode.Attributes["CML_P_Path"] != null && legacyNode.Attributes["CML_P_BaseFileName"] != null)
                    {
                        ListViewItem DestItem = ctrlListView.Items.Add("Target File");
                        DestItem.SubItems.Add(legacyNode.Attributes["CML_P_Path"].Value + "\\" + legacyNode.Attributes["CML_P_BaseFileName"].Value);
                    }
                }
                else if (curDestNode.Attributes["CML_P_Path"] != null)
                {
                    ListViewItem DestItem = ctrlListView.Items.Add("Target Path");
                    DestItem.SubItems.Add(curDestNode.Attributes["CML_P_Path"].Value);
                }
                // next
                iDestCounter++;
                strDestinationNodeName = "Module_" + iDestCounter;
                curDestNode = destNode.SelectSingleNode(strDestinationNodeName);
                // The Module_n then Preset_n fallback is repeated for every index, matching the
                // lookup made before the loop.
                if (curDestNode == null)
                {
                    strDestinationNodeName = "Preset_" + iDestCounter;
                    curDestNode = destNode.SelectSingleNode(strDestinationNodeName);
                }
            }
        }
        /// <summary>
        /// Uses the same Module_n / Preset_n walk as XMLGetDestinationInfo. For each destination
        /// that has a TargetFiles child, it adds a row for each File_t attribute until the first
        /// missing one. The label carries both indexes, so the first file of the second destination
        /// reads "Target 1 File 0".
        /// </summary>
        private void XMLGetActualDestinationInfo(CarbonManager cBaseManager, ListView ctrlListView, XmlNode destNode)
        {
            if (destNode == null)   //sanity check
                return;

            int iDestCounter = 0;
            string strDestinationNodeName = "Module_" + iDestCounter;
            XmlNode curDestNode = destNode.SelectSingleNode(strDestinationNodeName);
            if (curDestNode == null)
            {
                strDestinationNodeName = "Preset_" + iDestCounter;
                curDestNode = destNode.SelectSingleNode(strDestinationNodeName);
            }
            while (curDestNode != null)
            {
                XmlNode targetFilesNode = curDestNode.SelectSingleNode("TargetFiles");
                if (targetFilesNode != null)
                {
                    int iTgtCounter = 0;
                    strDestinationNodeName = "File_" + iTgtCounter;
                    // strDestinationNodeName is reused here to hold File_t attribute names and is
                    // overwritten for each file.
                    while (targetFilesNode.Attributes[strDestinationNodeName] != null)
                    {
                        ListViewItem DestItem = ctrlListView.Items.Add("Target " + iDestCounter + " File " + iTgtCounter);
                        DestItem.SubItems.Add(targetFilesNode.Attributes[strDestinationNodeName].Value);
                        iTgtCounter++;
                        strDestinationNodeName = "File_" + iTgtCounter;
                    }
                }
                // next
                iDestCounter++;
                // The name has to be rebuilt here because the inner loop left it holding a File_
                // attribute name.
                strDestinationNodeName = "Module_" + iDestCounter;
                curDestNode = destNode.SelectSingleNode(strDestinationNodeName);
                if (curDestNode == null)
                {
                    strDestinationNodeName = "Preset_" + iDestCounter;
                    curDestNode = destNode.SelectSingleNode(strDestinationNodeName);
                }
            }


        }


        /// <summary>
        /// Sends GetPreviewJPG with the GUID and the two size hints, then returns true with memstr
        /// wrapping the Base64-decoded Image.BIN of the first PreviewPicture element. memstr is
        /// null on every false return. SecurityElement.Escape replaces XML special characters such
        /// as quotes and ampersands, so a GUID containing them cannot break out of its attribute.
        /// The caller owns the returned stream.
        /// </summary>
        public bool GetJobPreviewJPG(string strServer, string strguid, int iHintX, int iHintY, out MemoryStream memstr)
        {
            memstr = null;

            ///////////////////////////////
            // Command
            ///////////////////////////////
            string strCommand =
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"JobCommand\">" +
                "<JobCommand Command=\"GetPreviewJPG\" " +
                "GUID=\"" + SecurityElement.Escape(strguid) + "\" " +
                "HintX.DWD=\"" + iHintX + "\" " +
                "HintY.DWD=\"" + iHintY + "\" " +
                "/></cnpsXML>";
            string strResult;

            // When the call fails, false is returned at once and the reply is not parsed.
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, strCommand, out strResult))
                return false;


            ///////////////////////////////
            // Parse Results
            ///////////////////////////////
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities named in the
            // reply.
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.LoadXml(strResult);
            }
            catch (XmlException)
            {
                return false;
            }

            // GetElementsByTagName returns an empty list rather than null when nothing matches,
            // and the XmlNodeList indexer returns null for an out-of-range index, so the ourNode
            // null check is what handles a missing PreviewPicture element.
            XmlNodeList cnpsX = xmlDoc.GetElementsByTagName("PreviewPicture");
            if (cnpsX != null)
            {
                XmlNode ourNode = cnpsX[0];
                // ImageSize.DWD must be present for a preview to be returned. A non-numeric value
                // makes the conversion below throw FormatException out of this method, because
                // that conversion sits outside the try.
                if (ourNode != null && ourNode.Attributes["ImageSize.DWD"] != null)
                {
                    Convert.ToInt32(ourNode.Attributes["ImageSize.DWD"].Value);
                    if (ourNode.Attributes["Image.BIN"] != null)
                    {

                        var strBinary = ourNode.Attributes["Image.BIN"].Value;
                        try
                        {
                            UTF8Encoding enc = new UTF8Encoding();
                            Decoder utf8Decoder = enc.GetDecoder();

                            // An invalid Base64 string makes FromBase64String throw
                            // FormatException, which the catch below turns into a false return.
                            Byte[] bytes = Convert.FromBase64String(strBinary);
                            // The stream wraps the decoded array and starts at position 0, ready
                            // to be read or passed to an image loader.
                            memstr = new MemoryStream(bytes);
                        }
                        catch
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Sends Query and then QueryInfo for one GUID. Both calls must succeed and both replies
        /// must parse, or no rows are added at all. Rows are appended without clearing the list, in
        /// this order: watch, source and destination settings from Query; times from QueryInfo;
        /// touched sources and actual targets from Query; errors and warnings from QueryInfo; and
        /// finally the Job GUID.
        /// </summary>
        public void GetJobKLVs(CarbonManager cBaseManager, string strServer, string strguid, ListView ctrlListView)
        {
            ///////////////////////////////
            // Query Command
            ///////////////////////////////
            string strTheQueryCommand =
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"JobCommand\">" +
                "<JobCommand Command=\"Query\" GUID=\"" + SecurityElement.Escape(strguid) + "\" /></cnpsXML>";

            string strQueryResult;

            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, strTheQueryCommand, out strQueryResult))
                return;

            string strTheQueryInfoCommand =
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"JobCommand\">" +
                "<JobCommand Command=\"QueryInfo\" GUID=\"" + SecurityElement.Escape(strguid) + "\" /></cnpsXML>";

            string strQueryInfoResult;

            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, strTheQueryInfoCommand, out strQueryInfoResult))
                return;



            ///////////////////////////////
            // Parse Results
            ///////////////////////////////
            XmlDocument xmlDocQuery = new XmlDocument();
            xmlDocQuery.XmlResolver = null;

            try
            {
                xmlDocQuery.LoadXml(strQueryResult);
            }
            catch (XmlException)
            {
                return;
            }
            XmlDocument xmlDocQueryInfo = new XmlDocument();
            xmlDocQueryInfo.XmlResolver = null;

            try
            {
                xmlDocQueryInfo.LoadXml(strQueryInfoResult);
            }
            catch (XmlException)
            {
                return;
            }

            // Only the first Job element is used. Its direct children are dispatched by name, and
            // children with other names are skipped.
            XmlNodeList cnpsX = xmlDocQuery.GetElementsByTagName("Job");
            if (cnpsX != null)
            {
                XmlNode ourNode = cnpsX[0];
                if (ourNode != null)
                {
                    for (int iProc = 0; iProc < ourNode.ChildNodes.Count; iProc++)
                    {
                        XmlNode curNode = ourNode.ChildNodes[iProc];
                        // A WatchJob child yields the watch row followed by its own Destinations
                        // child. When that child is missing, XMLGetDestinationInfo receives null
                        // and returns without adding anything.
                        if (curNode.Name == "WatchJob")
                        {
                            XMLGetWatchInfo(ctrlListView, curNode);
                            string strDestinationNodeName = "Destinations";
                            XmlNode curDestNode = curNode.SelectSingleNode(strDestinationNodeName);
                            XMLGetDestinationInfo(cBaseManager, ctrlListView, curDestNode);
                            
                            
                            
                        }
                        else if (curNode.Name == "Sources")
                        {
                            XMLGetSourceInfo(ctrlListView, curNode);
                        }
                        else if (curNode.Name == "Destinations")
                        {
                            XMLGetDestinationInfo(cBaseManager, ctrlListView, curNode);
                        }
                    }
                }
            }
            // Job times come from the QueryInfo reply's first JobInfo element, not from the Query
            // reply.
            cnpsX = xmlDocQueryInfo.GetElementsByTagName("JobInfo");
            if (cnpsX != null)
            {
                XmlNode ourNode = cnpsX[0];
                if (ourNode != null)
                {
                    XMLGetJobTimes(ctrlListView, ourNode);
                }
            }

            // actual tagets
            cnpsX = xmlDocQuery.GetElementsByTagName("Job");
            // This second pass over the same Job children puts every configured row before any
            // actual source or target row.
            if (cnpsX != null)
            {
                XmlNode ourNode = cnpsX[0];
                if (ourNode != null)
                {
                    for (int iProc = 0; iProc < ourNode.ChildNodes.Count; iProc++)
                    {
                        XmlNode curNode = ourNode.ChildNodes[iProc];
                        if (curNode.Name == "WatchJob")
                        {
                            string strDestinationNodeName = "Destinations";
                            XmlNode curDestNode = curNode.SelectSingleNode(strDestinationNodeName);
                            XMLGetActualDestinationInfo(cBaseManager, ctrlListView, curDestNode);



                        }
                        else if (curNode.Name == "Sources")
                        {
                            // Passes the Sources node itself; XMLGetActualSourceInfo then looks
                            // for the SourceFiles child beneath it.
                            XMLGetActualSourceInfo(ctrlListView, curNode);
                        }
                        else if (curNode.Name == "Destinations")
                        {
                            XMLGetActualDestinationInfo(cBaseManager, ctrlListView, curNode);
                        }
                    }
                }
            }

            // now for failures and warnings
            cnpsX = xmlDocQueryInfo.GetElementsByTagName("JobInfo");
            if (cnpsX != null)
            {
                XmlNode ourNode = cnpsX[0];
                if (ourNode != null)
                {
                    // Errors and warnings are read from the first JobInfo element of the QueryInfo
                    // reply.
                    XMLGetFailures(ctrlListView, ourNode);
                }
            }
            // now for guid
            cnpsX = xmlDocQuery.GetElementsByTagName("Job");
            if (cnpsX != null)
            {
                XmlNode ourNode = cnpsX[0];
                if (ourNode != null)
                {
                    // The GUID row shows the argument that was passed in, and it is added only
                    // when the Query reply contained a Job element.
                    ListViewItem SrcItem = ctrlListView.Items.Add("Job GUID");
                    SrcItem.SubItems.Add(strguid);
                }
            }
        }


        //////////////////////////////
        // Job Item Structures
        //////////////////////////////
        public struct JOBS_SUMMARY
        {
            /// <summary>
            /// GetJobSummary fills iTotal from its own attribute, TotalNrOfJobs.DWD; it is taken as
            /// reported and not summed from the state counters below.
            /// </summary>
            public int iTotal;
            public int iQueued;
            public int iPreparing;
            public int iStarted;
            public int iPaused;
            public int iStopped;
            public int iCompleted;
            public int iError;
        };
        /// <summary>
        /// The GUID identifies the job in every command this class sends. The name is filled by
        /// GetJobList, or by GetFastJobStatus for jobs flagged as new.
        /// </summary>
        public struct JOB_DESCRIPTOR
        {
            public string str_guid;
            public string str_name;
        };
        /// <summary>
        /// contains_variables_only is set by GetFastJobStatus when an update did not carry
        /// NewJob.DWD="1"; in that case only the GUID and the job_variables fields were read, and
        /// the name and statics stay unset.
        /// </summary>
        public struct JOB_ITEM
        {
            public JOB_DESCRIPTOR job_descriptor;
            public JOB_VARIABLES job_variables;
            public JOB_STATICS job_statics;
            public bool contains_variables_only;
        };
        public struct JOB_VARIABLES
        {
            /// <summary>
            /// Progress, status and priority are the three values combined into the checksum that
            /// GetFastJobStatus sends for each known job.
            /// </summary>
            public int iProgress;
            public int iStatus;     // status enum
            public string strStatus;  // status string
            public string strMachine;
            public string strError;
            public int iPriority;
            public Image iImage;
        };
        public struct JOB_STATICS
        {
            public string str_description;
            public string str_user;
            public string strCheckInTime;
            /// <summary>
            /// Holds CheckInTimePrecise.QWD when that attribute is present, and UInt64.MaxValue
            /// otherwise.
            /// </summary>
            public UInt64 uint64CheckInTime;
            public string strCompletedTime;
            public string strStartTime;
        };





        /// <summary>
        /// Copies each attribute that is present on the node into the matching field of job; any
        /// field whose attribute is absent keeps its current value. A non-numeric Priority.DWD or
        /// Progress.DWD makes Convert.ToInt32 throw FormatException. State is turned into a number
        /// and a display string by GetPrettyStateString.
        /// </summary>
        public void GetVariousJobItems(ref JOB_ITEM job, XmlNode thisNode)
        {
            if (thisNode.Attributes["Description"] != null)
                job.job_statics.str_description = thisNode.Attributes["Description"].Value;

            if (thisNode.Attributes["User"] != null)
                job.job_statics.str_user = thisNode.Attributes["User"].Value;

            if (thisNode.Attributes["Priority.DWD"] != null)
                job.job_variables.iPriority = Convert.ToInt32(thisNode.Attributes["Priority.DWD"].Value);

            if (thisNode.Attributes["Progress.DWD"] != null)
                job.job_variables.iProgress = Convert.ToInt32(thisNode.Attributes["Progress.DWD"].Value);

            if (thisNode.Attributes["State"] != null)
            {
                // GetPrettyStateString writes the display text straight into
                // job.job_variables.strStatus through its out parameter.
                job.job_variables.iStatus = GetPrettyStateString(thisNode.Attributes["State"].Value, out job.job_variables.strStatus);
            }

            if (thisNode.Attributes["AgentIP"] != null)
                job.job_variables.strMachine = thisNode.Attributes["AgentIP"].Value;

            if (thisNode.Attributes["Error"] != null)
                job.job_variables.strError = thisNode.Attributes["Error"].Value;

            // new time stamps
            if (thisNode.Attributes["CheckInTime"] != null)
                job.job_statics.strCheckInTime = thisNode.Attributes["CheckInTime"].Value;
            else
                job.job_statics.uint64CheckInTime = UInt64.MaxValue;

            // The start and completed strings come from the _CNLT attributes, while the check-in
            // string comes from the plain CheckInTime attribute.
            if (thisNode.Attributes["StartTime_CNLT"] != null)
                job.job_statics.strStartTime = thisNode.Attributes["StartTime_CNLT"].Value;

            if (thisNode.Attributes["CompletedTime_CNLT"] != null)
                job.job_statics.strCompletedTime = thisNode.Attributes["CompletedTime_CNLT"].Value;

            // This step alone decides the final uint64CheckInTime, overriding whatever the
            // CheckInTime branch above set. A node that has CheckInTime but no
            // CheckInTimePrecise.QWD therefore ends with UInt64.MaxValue.
            if (thisNode.Attributes["CheckInTimePrecise.QWD"] != null)
            {
                job.job_statics.uint64CheckInTime = Convert.ToUInt64(thisNode.Attributes["CheckInTimePrecise.QWD"].Value);
            }
            else { job.job_statics.uint64CheckInTime = UInt64.MaxValue; }
        }


        /// <summary>
        /// Sends a FastJobsUpdate request holding the StatusMask and a KnownJobs list, then splits
        /// the reply into updated jobs and removed descriptors. Both out arrays start as null and
        /// stay null when the call fails, the reply does not parse, or nothing of that kind is
        /// reported. Each array grows by one element per entry through Array.Resize.
        /// </summary>
        public void GetFastJobStatus(string strServer, JOB_ITEM[] knowJobs, out JOB_ITEM[] updatedJobs, out JOB_DESCRIPTOR[] removedJobs, UInt32 dwStatusMask)
        {
            removedJobs = null;
            updatedJobs = null;

            ///////////////////////////////
            // Command
            ///////////////////////////////
            string strKnownJobs = "<KnownJobs>";
            if (knowJobs != null && knowJobs.Length > 0)
            {
                for (int i = 0; i < knowJobs.Length; i++)
                {
                    // Entries are named Job_0, Job_1, ... in the order of knowJobs. With null or
                    // empty knowJobs, an empty KnownJobs element is sent.
                    strKnownJobs = strKnownJobs + "<Job_" + i + " GUID=";
                    strKnownJobs = strKnownJobs + "\"" + SecurityElement.Escape(knowJobs[i].job_descriptor.str_guid) + "\" ChkSum.DWD=";
                    // The checksum is (status+1)*(progress+1)*(priority+1); the +1 keeps a zero
                    // field from zeroing the product. For example, status 3, progress 49 and
                    // priority 4 give 4*50*5 = 1000.
                    int chksum = (knowJobs[i].job_variables.iStatus + 1) * (knowJobs[i].job_variables.iProgress + 1) * (knowJobs[i].job_variables.iPriority + 1);
                    strKnownJobs = strKnownJobs + "\"" + chksum + "\" />";
                }
            }
            strKnownJobs += "</KnownJobs>";

            string strResult;

            // The status mask is sent as its decimal value, and the request has no JobCommand
            // element, unlike the per-job commands.
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"FastJobsUpdate\" StatusMask.DWD=\"" + dwStatusMask + "\" >" +
                strKnownJobs + "</cnpsXML>", out strResult))
                return;


            ///////////////////////////////
            // Parse Results
            ///////////////////////////////
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.LoadXml(strResult);
            }
            catch (XmlException)
            {
                return;
            }

            XmlNodeList cnpsX = xmlDoc.GetElementsByTagName("FastJobsUpdate");
            if (cnpsX != null)
            {
                XmlNode ourNode = cnpsX[0];
                if (ourNode != null)
                {
                    for (int i = 0; i < ourNode.ChildNodes.Count; i++)
                    {
                        XmlNode curNode = ourNode.ChildNodes[i];

                        ///////////////////////////////
                        // Removed Jobs
                        ///////////////////////////////
                        if (curNode.Name == "RemovedJobs")
                        {
                            // Each child of RemovedJobs that has a GUID attribute becomes a
                            // descriptor in which only str_guid is set; children without GUID are
                            // skipped.
                            for (int j = 0; j < curNode.ChildNodes.Count; j++)
                            {
                                XmlNode curremovedNode = curNode.ChildNodes[j];
                                if (curremovedNode.Attributes["GUID"] != null)
                                {
                                    if (removedJobs == null)
                                        removedJobs = new JOB_DESCRIPTOR[0];
                                    Array.Resize(ref removedJobs, removedJobs.Length + 1);

                                    removedJobs[removedJobs.Length - 1].str_guid = curremovedNode.Attributes["GUID"].Value;
                                }
                            }
                        }
                        ///////////////////////////////
                        // Updated Jobs
                        ///////////////////////////////
                        else
                            if (curNode != null && curNode.Attributes["GUID"] != null)
                            {
                                // Any other child with a GUID attribute is taken as an update. A
                                // fresh JOB_ITEM is appended first, so later assignments through
                                // Length - 1 land on that new element.
                                if (updatedJobs == null)
                                    updatedJobs = new JOB_ITEM[0];
                                Array.Resize(ref updatedJobs, updatedJobs.Length + 1);
                                updatedJobs[updatedJobs.Length - 1] = new JOB_ITEM();
                                updatedJobs[updatedJobs.Length - 1].job_descriptor.str_guid = curNode.Attributes["GUID"].Value;

                                ///////////////////////////////
                                // All Attributes
                                ///////////////////////////////

                                bool bVarsOnly = true;

                                // Only the exact string "1" marks a new job. A new job gets its
                                // name and all fields through GetVariousJobItems; anything else is
                                // flagged as variables only.
                                if (curNode.Attributes["NewJob.DWD"] != null && curNode.Attributes["NewJob.DWD"].Value.Equals("1"))
                                    bVarsOnly = false;

                                if (bVarsOnly == false)
                                {
                                    if (curNode.Attributes["Name"] != null)
                                        updatedJobs[updatedJobs.Length - 1].job_descriptor.str_name = curNode.Attributes["Name"].Value;

                                    GetVariousJobItems(ref updatedJobs[updatedJobs.Length - 1], curNode);
                                }
                                else
                                {
                                    updatedJobs[updatedJobs.Length - 1].contains_variables_only = true;
                                }

                                //Only these updates in +V mode:

                                if (curNode.Attributes["Priority.DWD"] != null)
                                    updatedJobs[updatedJobs.Length - 1].job_variables.iPriority = Convert.ToInt32(curNode.Attributes["Priority.DWD"].Value);

                                // Together with the priority read just above, these variable
                                // fields are read again for every update. For new jobs they repeat
                                // what GetVariousJobItems set; for variables-only updates they are
                                // the only data read besides the GUID.
                                if (curNode.Attributes["Progress.DWD"] != null)
                                    updatedJobs[updatedJobs.Length - 1].job_variables.iProgress = Convert.ToInt32(curNode.Attributes["Progress.DWD"].Value);

                                if (curNode.Attributes["State"] != null)
                                {
                                    // A state string that is not recognised gives status 0 and the
                                    // text "Unknown".
                                    updatedJobs[updatedJobs.Length - 1].job_variables.iStatus = GetPrettyStateString(curNode.Attributes["State"].Value, out updatedJobs[updatedJobs.Length - 1].job_variables.strStatus);
                                }

                                if (curNode.Attributes["AgentIP"] != null)
                                    updatedJobs[updatedJobs.Length - 1].job_variables.strMachine = curNode.Attributes["AgentIP"].Value;

                                if (curNode.Attributes["Error"] != null)
                                    updatedJobs[updatedJobs.Length - 1].job_variables.strError = curNode.Attributes["Error"].Value;
                            }
                    }
                }
            }

        }

        /// <summary>
        /// Requests the JobList and builds one descriptor for each child of the first JobList
        /// element. It returns null when the call fails, the reply does not parse, there is no
        /// JobList element, or that element has no children.
        /// </summary>
        public JOB_DESCRIPTOR[] GetJobList(string strServer)
        {
            ///////////////////////////////
            // Joblist
            ///////////////////////////////


            string strResult;

            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"JobList\" />", out strResult))
                return null;

            
            ///////////////////////////////
            // Parse Jobs
            ///////////////////////////////
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.LoadXml(strResult);
            }
            catch (XmlException)
            {
                return null;
            }

            XmlNodeList cnpsX = xmlDoc.GetElementsByTagName("JobList");
            XmlNodeList ourNodeArr = null;
            // The indexer returns null when the list is empty, which is how a reply without a
            // JobList element is detected.
            if (cnpsX[0] != null)
            {
                XmlNode ourNode = cnpsX[0];
                ourNodeArr = ourNode.ChildNodes;
            }
            else
            {
                return null;
            }

            JOB_DESCRIPTOR[] jobarr = null;

            int iNrJobs = ourNodeArr.Count;

            if (iNrJobs > 0)
            {
                // The array length equals the child count, including children that are not
                // elements, so entries and children share the same index.
                jobarr = new JOB_DESCRIPTOR[iNrJobs];
                XmlNode attrNode = null;

                for (int i = 0; i < iNrJobs; i++)
                {
                    attrNode = ourNodeArr[i];
                    // A non-element child has no attributes; its entry keeps null fields.
                    if (attrNode.Attributes == null)
                        continue;
                    if (attrNode.Attributes["GUID"] != null)
                        jobarr[i].str_guid = attrNode.Attributes["GUID"].Value;

                    if (attrNode.Attributes["Name"] != null)
                        jobarr[i].str_name = attrNode.Attributes["Name"].Value;
                }

                return jobarr;
            }
            return null;
        }

        /// <summary>
        /// Requests the queue counters and returns them as a nullable struct. It returns null when
        /// the call fails, the reply does not parse, or the reply has no JobQueueInfo element. Each
        /// counter whose attribute is missing is 0, and a non-numeric value makes Convert.ToInt32
        /// throw FormatException.
        /// </summary>
        public JOBS_SUMMARY? GetJobSummary(string strServer)
        {
            string strResult;
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"JobQueueInfo\" />", out strResult))
                return null;

            ///////////////////////////////
            // Parse Jobs
            ///////////////////////////////
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.LoadXml(strResult);
            }
            catch (XmlException)
            {
                return null;
            }

            XmlNodeList cnpsX = xmlDoc.GetElementsByTagName("JobQueueInfo");
            if (cnpsX[0] != null)
            {
                XmlNode ourNode = cnpsX[0];

                ///////////////////////////////
                // Statics
                ///////////////////////////////

                JOBS_SUMMARY SummaryItem = new JOBS_SUMMARY();
                if (ourNode.Attributes["QUEUED.DWD"] != null)
                    SummaryItem.iQueued = Convert.ToInt32(ourNode.Attributes["QUEUED.DWD"].Value);
                else
                    SummaryItem.iQueued = 0;

                if (ourNode.Attributes["COMPLETED.DWD"] != null)
                    SummaryItem.iCompleted = Convert.ToInt32(ourNode.Attributes["COMPLETED.DWD"].Value);
                else
                    SummaryItem.iCompleted = 0;

                if (ourNode.Attributes["PREPARING.DWD"] != null)
                    SummaryItem.iPreparing = Convert.ToInt32(ourNode.Attributes["PREPARING.DWD"].Value);
                else
                    SummaryItem.iPreparing = 0;


                if (ourNode.Attributes["STARTED.DWD"] != null)
                    SummaryItem.iStarted = Convert.ToInt32(ourNode.Attributes["STARTED.DWD"].Value);
                else
                    SummaryItem.iStarted = 0;

                if (ourNode.Attributes["PAUSED.DWD"] != null)
                    SummaryItem.iPaused = Convert.ToInt32(ourNode.Attributes["PAUSED.DWD"].Value);
                else
                    SummaryItem.iPaused = 0;


                if (ourNode.Attributes["STOPPED.DWD"] != null)
                    SummaryItem.iStopped = Convert.ToInt32(ourNode.Attributes["STOPPED.DWD"].Value);
                else
                    SummaryItem.iStopped = 0;


                if (ourNode.Attributes["ERROR.DWD"] != null)
                    SummaryItem.iError = Convert.ToInt32(ourNode.Attributes["ERROR.DWD"].Value);
                else
                    SummaryItem.iError = 0;


                if (ourNode.Attributes["TotalNrOfJobs.DWD"] != null)
                    SummaryItem.iTotal = Convert.ToInt32(ourNode.Attributes["TotalNrOfJobs.DWD"].Value);
                else
                    SummaryItem.iTotal = 0;

                return SummaryItem;
            }
            return null;
        }

        /// <summary>
        /// Compares the state string exactly and case-sensitively against twelve names. On a match
        /// it returns the NexusDefines constant and a display word; any other text, including a
        /// name in different case, gives 0 and "Unknown".
        /// </summary>
        private int GetPrettyStateString(string strstate, out string strresult)
        {
            if (strstate.Equals("NEX_JOB_COMPLETED")) { strresult = "Completed"; return NexusDefines.NEX_JOB_COMPLETED; }
            if (strstate.Equals("NEX_JOB_QUEUE")) { strresult = "Queued"; return NexusDefines.NEX_JOB_QUEUE; }
            if (strstate.Equals("NEX_JOB_ERROR")) { strresult = "Error"; return NexusDefines.NEX_JOB_ERROR; }
            if (strstate.Equals("NEX_JOB_STARTED")) { strresult = "Started"; return NexusDefines.NEX_JOB_STARTED; }
            if (strstate.Equals("NEX_JOB_STOPPED")) { strresult = "Stopped"; return NexusDefines.NEX_JOB_STOPPED; }
            if (strstate.Equals("NEX_JOB_PREPARING")) { strresult = "Preparing"; return NexusDefines.NEX_JOB_PREPARING; }
            if (strstate.Equals("NEX_JOB_STARTING")) { strresult = "Starting"; return NexusDefines.NEX_JOB_STARTING; }
            if (strstate.Equals("NEX_JOB_STOPPING")) { strresult = "Stopping"; return NexusDefines.NEX_JOB_STOPPING; }
            if (strstate.Equals("NEX_JOB_PAUSING")) { strresult = "Pausing"; return NexusDefines.NEX_JOB_PAUSING; }
            if (strstate.Equals("NEX_JOB_PAUSED")) { strresult = "Paused"; return NexusDefines.NEX_JOB_PAUSED; }
            if (strstate.Equals("NEX_JOB_RESUMING")) { strresult = "Resuming"; return NexusDefines.NEX_JOB_RESUMING; }
            if (strstate.Equals("NEX_JOB_INVALID")) { strresult = "Invalid"; return NexusDefines.NEX_JOB_INVALID; }

            strresult = "Unknown";
            return 0;
        }

        /// <summary>
        /// Sends one QueryInfo per descriptor, in array order, and fills the item at the same
        /// index. A failed call or an unparsable reply returns null for the whole batch, dropping
        /// items already filled. A reply without JobInfo leaves that item holding only its
        /// descriptor. An empty array returns an empty result without making any call.
        /// </summary>
        public JOB_ITEM[] GetJobDetails(string strServer, JOB_DESCRIPTOR[] jobDescriptor)
        {
            JOB_ITEM[] jobItems = new JOB_ITEM[jobDescriptor.Length];

            for (int j = 0; j < jobDescriptor.Length; j++)
            {
                jobItems[j] = new JOB_ITEM();
                jobItems[j].job_descriptor = jobDescriptor[j];

                string strJobInfoCommand =
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                    "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"JobCommand\">" +
                    "<JobCommand Command=\"QueryInfo\" GUID=\"" + SecurityElement.Escape(jobItems[j].job_descriptor.str_guid) + "\" /></cnpsXML>";

                string strJobInfoResult;

                if (!CarbonDLLIntClass.CallCarbonAPI(strServer, strJobInfoCommand, out strJobInfoResult))
                    return null;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;

                try
                {
                    xmlDoc.LoadXml(strJobInfoResult);
                }
                catch (XmlException)
                {
                    return null;
                }

                XmlNodeList cnpsX = xmlDoc.GetElementsByTagName("JobInfo");
                XmlNode ourNode = cnpsX[0];
                // GetElementsByTagName returns an empty list when there is no JobInfo element, so
                // ourNode is null and the item keeps only its descriptor.
                if (ourNode != null)
                {
                    GetVariousJobItems(ref jobItems[j], ourNode);
                }
            }
            return jobItems;
        }

        /// <summary>
        /// Sends SetPriority with the GUID and the new value. The reply is not read, and a failed
        /// call is not reported to the caller.
        /// </summary>
        public void SetJobPriority(string strserver, string strguid, int iPriority)
        {
            string strCommand =
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"JobCommand\">" +
                "<JobCommand Command=\"SetPriority\" GUID=\"" + SecurityElement.Escape(strguid) + "\" Priority.DWD=\"" + iPriority + "\"/></cnpsXML>";

            string strResult;

            if (!CarbonDLLIntClass.CallCarbonAPI(strserver, strCommand, out strResult))
                return;
        }

        /// <summary>
        /// Sends whatever command name the caller passes, with that name and the GUID both escaped
        /// for use in an attribute. The reply is not read, and a failure is not reported.
        /// </summary>
        public void JobNoParamCommand(string strserver, string strguid, string strCommand)
        {
            string itscommand =
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"JobCommand\">" +
                "<JobCommand Command=\"" + SecurityElement.Escape(strCommand) + "\" GUID=\"" + SecurityElement.Escape(strguid) + "\" /></cnpsXML>";
            string strResult;

            if (!CarbonDLLIntClass.CallCarbonAPI(strserver, itscommand, out strResult))
                return;
        }



    }
}

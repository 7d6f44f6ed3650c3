/*
 * Manages presets and settings on a remote service by building cnpsXML request strings, sending
 * them through CarbonDLLIntClass, or through NexusDLL with a handle, and reading the Reply
 * document that comes back. E_PRESET_TYPE picks both the ProfileType attribute value and the name
 * of the element that wraps Module_0, so the same request templates serve targets, video filters
 * and audio filters. Save requests are built as a small skeleton document, and the caller's module
 * XML is then spliced into its Module_0 element before it is sent. Success is read from the Reply
 * element's Success attribute, and a new GUID is read from its GUID attribute. AddDstUserPreset
 * also polls with Query requests until the saved GUID can be queried. The class keeps no fields,
 * so calls share no state beyond the server or handle each caller passes in.
 */
using System;
using System.Xml;

using System.Windows.Forms;
using System.ComponentModel;
using System.Security;



namespace cs_wfapp
{
    /// <summary>
    /// Stateless wrapper, so every method takes the server name (or a handle) and builds its own
    /// request; instances differ only in being needed for the non-static members.
    /// </summary>
    public class CarbonIntPresets
    {


        #region Preset Types
        /// <summary>
        /// Kind of preset a request concerns; it is turned into protocol strings only through the
        /// two mapping methods below, so a new member needs a case in both.
        /// </summary>
        public enum E_PRESET_TYPE
        {
            PT_TARGET,
            PT_VIDEOFILTER,
            PT_AUDIOFILTER,
        };


        /// <summary>
        /// Gives the value written into ProfileType attributes. Any value outside the three cases
        /// returns null, which string concatenation then writes as an empty ProfileType.
        /// </summary>
        public static string GetProfileTypeString(E_PRESET_TYPE eType)
        {
            switch (eType)
            {
                case E_PRESET_TYPE.PT_AUDIOFILTER:
                    return "Filter_Audio";
                case E_PRESET_TYPE.PT_VIDEOFILTER:
                    return "Filter_Video";
                case E_PRESET_TYPE.PT_TARGET:
                    return "Destination";
            }

            return null;

        }
        /// <summary>
        /// Gives the element name that wraps Module_0 in save and update requests and that the
        /// XPath lookups use. It differs from the ProfileType string only for PT_TARGET
        /// ("Destinations" against "Destination"), so swapping the two methods breaks target
        /// requests only.
        /// </summary>
        public static string GetProfileModuleIDString(E_PRESET_TYPE eType)
        {
            switch (eType)
            {
                case E_PRESET_TYPE.PT_AUDIOFILTER:
                    return "Filter_Audio";
                case E_PRESET_TYPE.PT_VIDEOFILTER:
                    return "Filter_Video";
                case E_PRESET_TYPE.PT_TARGET:
                    return "Destinations";
            }

            return null;
        }
        #endregion


        #region Get Target's default Folder and filename - GetTargetPresetDefaultFolderandFilename
        /// <summary>
        /// Reads the base file name and output path of a destination preset. When the call itself
        /// fails, both outputs are null. Once a reply arrives, both start as empty strings and keep
        /// that value when the reply cannot be parsed, has no ModuleData, or lacks the attribute.
        /// </summary>
        public bool GetTargetPresetDefaultFolderandFilename(string strServer, string strGUID, out string strFolder, out string strFilename)
        {

            // Do the Tasktype = profileCommand with GUID and query.
            string strCommand = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileCommand\">" +
                "<ProfileCommand Command=\"Query\" GUID=\"" + EscapeXmlValue(strGUID) + "\" /></cnpsXML>";

            string strOutXML = "";
            // The out strings must be assigned before every return, which is why each failure
            // branch sets them first.
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, strCommand, out strOutXML))
            {
                strFolder = null;
                strFilename = null;
                return false;
            }

            strFolder = "";
            strFilename = "";

            XmlDocument doc = new XmlDocument();
            try
            {
                // A malformed reply returns false with both outputs left as empty strings rather
                // than null.
                doc.LoadXml(strOutXML);
            }
            catch (XmlException)
            {
                return false;
            }

            // try Module_0 first
            XmlNode nd = doc.SelectSingleNode("Reply/ProfileData/Destinations/Module_0/ModuleData");
            if (nd == null)
            {
                // if Module_0 doesn't exist then use Preset_0
                nd = doc.SelectSingleNode("Reply/ProfileData/Destinations/Preset_0/ModuleData");
            }
            // Reached only when neither path matched; the outputs stay empty and the caller must
            // check the result.
            if (nd == null)
                return false;

            // Each attribute is optional on its own, so a reply carrying only CML_P_Path still
            // returns true with an empty file name.
            if (nd.Attributes["CML_P_BaseFileName"] != null)
                strFilename = nd.Attributes["CML_P_BaseFileName"].Value;

            if (nd.Attributes["CML_P_Path"] != null)
                strFolder = nd.Attributes["CML_P_Path"].Value;

            return true;
        }
        #endregion


        #region Trigger preset enumeration - TriggerNexusUpdatePresets
        /// <summary>
        /// Asks the service to start enumerating presets of one type. Only the transport result
        /// counts here; the reply text is received but never examined.
        /// </summary>
        public static bool TriggerNexusUpdatePresets(string strServer, E_PRESET_TYPE eptype)
        {
            string strCommand = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileStartEnumeration\">" +
                "<ProfileAttributes ProfileType=\"" + GetProfileTypeString(eptype) + "\" /></cnpsXML>";

            string strOutXML;
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, strCommand, out strOutXML))
                return false;

            return true;
        }
        #endregion


        #region Get Filters and Destination gets list of presets - GeListOfPresets
        /// <summary>
        /// Lists the presets of one type as descriptors, in the order of the ProfileList element
        /// children. It returns null when the call fails, when no ProfileList element is found, or
        /// when the list is empty, so a null result does not tell these cases apart.
        /// </summary>
        public PRESET_DESCRIPTOR[] GeListOfPresets(string strServer, E_PRESET_TYPE eptype)
        {
            // Do the Tasktype = profileCommand with GUID and query.
            string strCommand = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileList\">" +
                "<ProfileAttributes ProfileType=\"" + GetProfileTypeString(eptype) + "\" /></cnpsXML>";

            string strOutXML = "";
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, strCommand, out strOutXML))
                return null;


            XmlDocument doc = new XmlDocument(); 
            try
            {
                // With whitespace preserved the list also holds whitespace between elements, so
                // only its element children are read below.
                doc.PreserveWhitespace = true; 
                // A parse failure is swallowed here; the document then has no elements, so the
                // ProfileList lookup below finds nothing and the method returns null.
                doc.LoadXml(strOutXML);
            }
            catch (XmlException)
            {
            }

            XmlNodeList NL_ProfileLists = doc.GetElementsByTagName("ProfileList");
            XmlNodeList nl = null;
            // The XmlNodeList indexer returns null past the end instead of throwing, which makes
            // this a test for at least one ProfileList; only the first one is read.
            if (NL_ProfileLists[0] != null)
            {
                XmlNode parent = NL_ProfileLists[0];
                nl = parent.SelectNodes("*");
            }
            else
                return null;


            PRESET_DESCRIPTOR[] presets = null;


            Int32 nPresets = nl.Count;
            if (nPresets > 0)
            {
                // PRESET_DESCRIPTOR is a struct, so each slot starts with null strings and false
                // flags and is filled in place; any attribute missing from the reply leaves that
                // default.
                presets = new PRESET_DESCRIPTOR[nPresets];

                XmlNode nd = null;

                for (int i = 0; i < nPresets; i++)
                {
                    nd = nl[i];
                    if (nd.Attributes["GUID"] != null)
                        presets[i].str_guid = nd.Attributes["GUID"].Value;
                    if (nd.Attributes["Name"] != null)
                        presets[i].str_name = nd.Attributes["Name"].Value;
                    if (nd.Attributes["Description"] != null)
                        presets[i].str_description = nd.Attributes["Description"].Value;
                    if (nd.Attributes["Category"] != null)
                    {
                        presets[i].str_category = nd.Attributes["Category"].Value;
                        // The comparison is exact and case-sensitive. A category of "Video Filter"
                        // or "Audio Filter" is stored as "System", while any other value, such as
                        // "video filter", is kept unchanged.
                        if (presets[i].str_category.Equals("Video Filter") || presets[i].str_category.Equals("Audio Filter"))
                            presets[i].str_category = "System";
                    }
                    // The same flags string feeds both tests. For example "6" sets both flags, "4"
                    // sets only the factory flag, and text that is not a whole number throws out
                    // of this method.
                    if (nd.Attributes["ProfileFlags.DWD"] != null)
                    {
                        presets[i].bl_isbasemodule = GetIsBaseModuleFlags(nd.Attributes["ProfileFlags.DWD"].Value);
                        presets[i].bl_isfactorypreset = GetIsFactoryPresetFlags(nd.Attributes["ProfileFlags.DWD"].Value);
                    }

                    // The type comes from the request, not the reply, so every entry carries the
                    // type that was asked for.
                    presets[i].pType = eptype;

                }
                return presets;
            }
            else
                return null;
        }
        #endregion


        #region Update User's Preset (Filters and Destinations) - UpdateUserPreset
        // presetGUID here is moduleGUID in result of ProfileList
        // not preset_GUID in Preset Element.
        // As result of ProfileList is modified for this presetGUID case.
        public string UpdateUserPreset(XmlNode ModuleData, E_PRESET_TYPE eType, PRESET_DESCRIPTOR new_preset, string strServer, string moduleGUID)
        {
            // Saves a preset, building the ProfileSave skeleton, putting ModuleData inside
            // Module_0 and sending it. It returns the GUID from the reply when Success is exactly
            // "TRUE", otherwise null. Text values are escaped before they are concatenated, so
            // quotes or ampersands in a name cannot break the request.
            XmlDocument PresetXml = new XmlDocument();

            PresetXml.LoadXml(
                       "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                       "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileSave\">" +
                       "<ProfileAttributes Name=\"" + EscapeXmlValue(new_preset.str_name) +
               "\" Category=\"" + EscapeXmlValue(new_preset.str_category) +
               "\" Description=\"" + EscapeXmlValue(new_preset.str_description) +
               "\" GUID=\"" + EscapeXmlValue(new_preset.str_guid) +
               "\" ProfileType=\"" + GetProfileTypeString(eType) +
               "\" /><" + GetProfileModuleIDString(eType) + "><Module_0 ModuleGUID=\"" + EscapeXmlValue(moduleGUID) + "\" />" +
               "</" + GetProfileModuleIDString(eType) + "></cnpsXML>");

            // The XPath must use the same element name that the skeleton was built with, which is
            // why both come from GetProfileModuleIDString.
            XmlNode node = PresetXml.SelectSingleNode("/cnpsXML/" + GetProfileModuleIDString(eType) + "/Module_0");
            
            // Assigning InnerXml replaces Module_0's children with the whole ModuleData element,
            // tag included, while Module_0 keeps its ModuleGUID attribute.
            node.InnerXml = ModuleData.OuterXml;
            string strOutXML;
            // InnerXml of the document includes the XML declaration, so the full request text is
            // sent.
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, PresetXml.InnerXml, out strOutXML))
                return null;

            XmlDocument outPresetXml = new XmlDocument();
            // This parse is not wrapped, so a malformed reply reaches the caller as an
            // XmlException instead of a null result.
            outPresetXml.LoadXml(strOutXML);

            XmlNode replyNode = outPresetXml.SelectSingleNode("/Reply");
            // Reply element has Success attribute
            // if success is true and has GUID attribute then return the GUID
            if (replyNode.Attributes["Success"].Value == "TRUE")
            {
                // Success case, the return value will have GUID Attribute
                return replyNode.Attributes["GUID"].Value;
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// Sends a ProfileUpdate for an existing preset, using presetGUID both as the profile GUID
        /// and as Module_0's ModuleGUID, and sends no module data. Like the save methods, it
        /// returns the reply's GUID on success and null otherwise.
        /// </summary>
        public static string RefreshUserPresetInNexus(string strServer, E_PRESET_TYPE eType, string presetGUID)
        {
            XmlDocument PresetXml = new XmlDocument();

            PresetXml.LoadXml(
            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                    "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileUpdate\">" +
                    "<ProfileAttributes GUID=\"" + EscapeXmlValue(presetGUID) +
             "\" ProfileType=\"" + GetProfileTypeString(eType) +
             "\" /><" + GetProfileModuleIDString(eType) + "><Module_0 ModuleGUID=\"" + EscapeXmlValue(presetGUID) + "\" />" +
             "</" + GetProfileModuleIDString(eType) + "></cnpsXML>");
            XmlNode node = PresetXml.SelectSingleNode("/cnpsXML/" + GetProfileModuleIDString(eType) + "/Module_0");
            string strOutXML;
            // The request text is taken from the document, not from the concatenated string, so
            // the text sent is the one that LoadXml has already parsed.
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, PresetXml.InnerXml, out strOutXML))
                return null;

            XmlDocument outPresetXml = new XmlDocument();
            outPresetXml.LoadXml(strOutXML);

            XmlNode replyNode = outPresetXml.SelectSingleNode("/Reply");
            // Reply element has Success attribute
            // if success is true and has GUID attribute then return the GUID
            if (replyNode.Attributes["Success"].Value == "TRUE")
            {
                // Success case, the return value will have GUID Attribute
                return replyNode.Attributes["GUID"].Value;
            }
            else
            {
                return null;
            }
        }
        #endregion


        #region Remove won filter - RemovePreset
        /// <summary>
        /// Deletes the preset with the given GUID. It returns true only when the service answers
        /// with Success exactly "TRUE"; a failed call returns false before any parsing.
        /// </summary>
        public static bool RemovePreset(string strServer, string presetGUID)
        {
            string strOutXML;

            // remove via api
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer,
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                    "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileCommand\">" +
                    "<ProfileCommand Command=\"Remove\" GUID=\"" + EscapeXmlValue(presetGUID) +
                    "\" /></cnpsXML>", out strOutXML))
                return false;


            XmlDocument doc = new XmlDocument();
            try
            {
                // A parse failure is swallowed here, leaving an empty document for the Reply
                // lookup below.
                doc.LoadXml(strOutXML);
            }
            catch (XmlException)
            {
            }

            XmlNode replyNode = doc.SelectSingleNode("/Reply");
            // Reply element has Success attribute
            if (replyNode.Attributes["Success"].Value == "TRUE")
            {
                // Success case
                return true;
            }
            else
            {
                // Fail case, don't do anything. Must be failed to remove
                return false;
            }
        }
        #endregion

        #region Update user preset using direct nexus with api protocol

        /// <summary>
        /// Same request and reply handling as UpdateUserPreset, but the request goes through
        /// NexusDLL over the handle that was passed in instead of through a server name, so callers
        /// must already hold a valid handle.
        /// </summary>
        public string UpdateUserPresetDirectAPI(System.IntPtr iHandle, XmlNode ModuleData, E_PRESET_TYPE eType, PRESET_DESCRIPTOR new_preset, string moduleGUID)
        {
            XmlDocument PresetXml = new XmlDocument();

            PresetXml.LoadXml(
                       "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                       "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileSave\">" +
                       "<ProfileAttributes Name=\"" + EscapeXmlValue(new_preset.str_name) +
               "\" Category=\"" + EscapeXmlValue(new_preset.str_category) +
               "\" Description=\"" + EscapeXmlValue(new_preset.str_description) +
               "\" GUID=\"" + EscapeXmlValue(new_preset.str_guid) +
               "\" ProfileType=\"" + GetProfileTypeString(eType) +
               "\" /><" + GetProfileModuleIDString(eType) + "><Module_0 ModuleGUID=\"" + EscapeXmlValue(moduleGUID) + "\" />" +
               "</" + GetProfileModuleIDString(eType) + "></cnpsXML>");

            XmlNode node = PresetXml.SelectSingleNode("/cnpsXML/" + GetProfileModuleIDString(eType) + "/Module_0");

            // As in UpdateUserPreset, the ModuleData element itself becomes the child of Module_0.
            node.InnerXml = ModuleData.OuterXml;
            string strOutXML;
            if (!NexusDLL.DirectAPIPresetCommand(iHandle, PresetXml.InnerXml, out strOutXML))
                return null;

            XmlDocument outPresetXml = new XmlDocument();
            outPresetXml.LoadXml(strOutXML);

            XmlNode replyNode = outPresetXml.SelectSingleNode("/Reply");
            // Reply element has Success attribute
            // if success is true and has GUID attribute then return the GUID
            if (replyNode.Attributes["Success"].Value == "TRUE")
            {
                // Success case, the return value will have GUID Attribute
                return replyNode.Attributes["GUID"].Value;
            }
            else
            {
                return null;
            }
        }


        #endregion

        #region get ConfigListXml
        /// <summary>
        /// Fetches the configuration information for a GUID with the QueryConfigInfo command. A
        /// failed call returns null. A reply that cannot be parsed shows an error box and still
        /// returns the document, which then has no root element, so callers must check both null
        /// and DocumentElement.
        /// </summary>
        public static XmlDocument GetConfigListXml(string GUID, string strServer)
        {
            string strCommand = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                       "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileCommand\">" +
                       "<ProfileCommand Command=\"QueryConfigInfo\" GUID=\"" + EscapeXmlValue(GUID) + "\" /></cnpsXML>";

            string strOutXML;
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, strCommand, out strOutXML))
                return null;

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(strOutXML);
            }
            catch (XmlException)
            {
                // The message box blocks until it is closed and needs a UI context, so this method
                // belongs on the UI thread.
                MessageBox.Show("Cannot obtain presets", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return doc;
        }

        #endregion

        #region get ConfigValueXml
        /// <summary>
        /// Same handling as GetConfigListXml, but it sends the plain Query command that returns the
        /// stored values for the GUID.
        /// </summary>
        public static XmlDocument GetConfigValueXml(string GUID, string strServer)
        {
            string strCommand = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                       "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileCommand\">" +
                       "<ProfileCommand Command=\"Query\" GUID=\"" + EscapeXmlValue(GUID) + "\" /></cnpsXML>";

            string strOutXML;
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, strCommand, out strOutXML))
                return null;

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(strOutXML);
            }
            catch (XmlException)
            {
                MessageBox.Show("Cannot obtain presets", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return doc;
        }
        #endregion

        #region AddDstUserPreset
        /// <summary>
        /// Sends a complete request document built by the caller. When the reply reports success,
        /// it blocks until the returned GUID answers a Query, then returns that GUID. It returns
        /// null when the call fails, the save is refused, or the GUID does not become queryable in
        /// time.
        /// </summary>
        public string AddDstUserPreset(XmlDocument PresetXml, string strServer)
        {
            string strOutXML;
            // The caller's document is sent as it stands; nothing here checks its TaskType or
            // escapes its values.
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, PresetXml.InnerXml, out strOutXML))
                return null;

            XmlDocument outPresetXml = new XmlDocument();
            outPresetXml.LoadXml(strOutXML);

            XmlNode replyNode = outPresetXml.SelectSingleNode("/Reply");
            // A query for the returned GUID may not succeed until the replace job
            // has finished, so wait until the query succeeds. A refused save has no GUID.
            if (replyNode.Attributes["Success"].Value == "TRUE" && CheckGUIDReadyInNexus(replyNode.Attributes["GUID"].Value, strServer))
            {
                if (replyNode.Attributes["Success"].Value == "TRUE")
                {
                    // Success case, the return value will have GUID Attribute
                    return replyNode.Attributes["GUID"].Value;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Polls isPresetReady, sleeping 100 ms after each negative answer, and blocks the calling
        /// thread while it does. If the preset is ready at once, exitCount stays 0 and the result
        /// is true. If it never becomes ready, 901 sleeps run and exitCount reaches 901, giving
        /// false.
        /// </summary>
        public bool CheckGUIDReadyInNexus(string GUID, string strServer)
        {
            // Total Waiting time is 90 Seconds (900 times 100 msecs)
            int exitCount;
            // The readiness check runs before the count test, so one last query is sent at count
            // 901. Its result is ignored, because the loop ends on the count alone and the test
            // below reports failure.
            for (exitCount = 0; !isPresetReady(strServer, GUID) && exitCount <= 900; exitCount++)
            {
                System.Threading.Thread.Sleep(100);
            }

            if (exitCount > 900)
                return false;
            else
                return true;

        }
        /// <summary>
        /// A GUID counts as ready once the Query reply holds any ProfileData element. The transport
        /// result gates the parse, and a malformed reply throws out through CheckGUIDReadyInNexus.
        /// </summary>
        private bool isPresetReady(string strServer, string GUID)
        {
            string strCommand = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                            "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileCommand\">" +
                            "<ProfileCommand Command=\"Query\" GUID=\"" + EscapeXmlValue(GUID) + "\" /></cnpsXML>";
            string strOutXML;
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, strCommand, out strOutXML))
                return false;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(strOutXML);

            if (doc.GetElementsByTagName("ProfileData").Count == 0)
                return false;
            else
                return true;
        }
        #endregion

        #region UpdateConfigValueXml
        /// <summary>
        /// Sends a caller-built update document through CallCarbonAPIEx with its last argument
        /// false and returns the parsed reply. Its null and parse-failure results match
        /// GetConfigListXml: null for a failed call, a rootless document after an error box.
        /// </summary>
        public static XmlDocument GetUpdateConfigValueXml(XmlDocument UpdateDoc, string strServer)
        {
            string strOutXML;
            if (!CarbonDLLIntClass.CallCarbonAPIEx(strServer, UpdateDoc.InnerXml, out strOutXML, false))
                return null;

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(strOutXML);
            }
            catch (XmlException)
            {
                MessageBox.Show("Cannot obtain presets", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return doc;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// SecurityElement.Escape turns &lt;, &gt;, &amp;, " and ' into entities; for example
        /// "A&amp;B" becomes "A&amp;amp;B". A null value gives null, which concatenation writes as
        /// an empty attribute.
        /// </summary>
        private static string EscapeXmlValue(string value)
        {
            return SecurityElement.Escape(value);
        }

        private bool GetIsBaseModuleFlags(string ProfileFlags)
        {
            // Convert.ToInt32 turns a null string into 0 and throws FormatException on text that
            // is not a whole number; the bit test then reads mask 2, so "2" or "6" gives true.
            int nProfileFlags = System.Convert.ToInt32(ProfileFlags);

            return System.Convert.ToBoolean(nProfileFlags & 2);
        }

        private bool GetIsFactoryPresetFlags(string ProfileFlags)
        {
            // Same parsing as GetIsBaseModuleFlags, but tests mask 4, so "4" or "6" gives true and
            // "2" gives false.
            int nProfileFlags = System.Convert.ToInt32(ProfileFlags);

            return System.Convert.ToBoolean(nProfileFlags & 4);
        }

        /// <summary>
        /// Saves a Setting profile whose GUID and ModuleGUID are both moduleGUID, with Node placed
        /// inside Module_0. A null Node returns null before any request is sent; otherwise it
        /// returns the reply's GUID on success.
        /// </summary>
        internal string UpdateSetting(XmlNode Node, string strServer, string moduleGUID)
        {
            if (Node == null)
                return null;

            XmlDocument PresetXml = new XmlDocument();

            PresetXml.LoadXml(
                       "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                       "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileSave\">" +
                       "<ProfileAttributes GUID=\"" + EscapeXmlValue(moduleGUID) +
               "\" ProfileType=\"Setting\" />" +
               "<Setting><Module_0 ModuleGUID=\"" + EscapeXmlValue(moduleGUID) +
               "\" /></Setting></cnpsXML>");

            XmlNode node = PresetXml.SelectSingleNode("/cnpsXML/Setting/Module_0");

            // Node's full element, not only its children, becomes the content of Module_0.
            node.InnerXml = Node.OuterXml;
            string strOutXML;
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, PresetXml.InnerXml, out strOutXML))
                return null;

            XmlDocument outPresetXml = new XmlDocument();
            outPresetXml.LoadXml(strOutXML);

            XmlNode replyNode = outPresetXml.SelectSingleNode("/Reply");
            // Reply element has Success attribute
            // if success is true and has GUID attribute then return the GUID
            if (replyNode.Attributes["Success"].Value == "TRUE")
            {
                // Success case, the return value will have GUID Attribute
                return replyNode.Attributes["GUID"].Value;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Same as the three-argument overload, except that the request root also carries an
        /// escaped AgentIP attribute; the target server is still strServer.
        /// </summary>
        internal string UpdateSetting(XmlNode Node, string strServer, string moduleGUID, string AgentIP)
        {
            if (Node == null)
                return null;

            XmlDocument PresetXml = new XmlDocument();

            PresetXml.LoadXml(
                       "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                       "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileSave\" AgentIP=\"" + EscapeXmlValue(AgentIP) + "\">" +
                       "<ProfileAttributes GUID=\"" + EscapeXmlValue(moduleGUID) +
               "\" ProfileType=\"Setting\" />" +
               "<Setting><Module_0 ModuleGUID=\"" + EscapeXmlValue(moduleGUID) +
               "\" /></Setting></cnpsXML>");

            XmlNode node = PresetXml.SelectSingleNode("/cnpsXML/Setting/Module_0");

            node.InnerXml = Node.OuterXml;
            string strOutXML;
            if (!CarbonDLLIntClass.CallCarbonAPI(strServer, PresetXml.InnerXml, out strOutXML))
                return null;

            XmlDocument outPresetXml = new XmlDocument();
            outPresetXml.LoadXml(strOutXML);

            XmlNode replyNode = outPresetXml.SelectSingleNode("/Reply");
            // Reply element has Success attribute
            // if success is true and has GUID attribute then return the GUID
            if (replyNode.Attributes["Success"].Value == "TRUE")
            {
                // Success case, the return value will have GUID Attribute
                return replyNode.Attributes["GUID"].Value;
            }
            else
            {
                return null;
            }

        }

        #endregion

        #region Unused Methods
        /// <summary>
        /// Reports whether a ProfileList query for the type returns a ProfileList element with at
        /// least one child node. The descriptor array plays no part in the result. Unlike
        /// GeListOfPresets, this counts every kind of child node, and without preserved whitespace
        /// that is normally the elements only.
        /// </summary>
        internal bool IsPresetReady(string m_strServer, PRESET_DESCRIPTOR[] m_preset, E_PRESET_TYPE eType)
        {
            string strCommand = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
                "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileList\">" +
                "<ProfileAttributes ProfileType=\"" + GetProfileTypeString(eType) + "\" /></cnpsXML>";

            string strOutXML = "";
            if (!CarbonDLLIntClass.CallCarbonAPI(m_strServer, strCommand, out strOutXML))
                return false;


            XmlDocument doc = new XmlDocument();

            try
            {
                doc.LoadXml(strOutXML);
            }
            catch (System.Xml.XmlException)
            {
            }

            XmlNodeList NL_ProfileLists = doc.GetElementsByTagName("ProfileList");
            // A swallowed parse error also ends here, because the empty document has no
            // ProfileList element.
            if (NL_ProfileLists.Count == 0)
                return false;
            XmlNodeList nl = NL_ProfileLists[0].ChildNodes;
            Int32 nPresets = nl.Count;

            if (nPresets == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Fetches the current list again and finds the first entry whose GUID equals the old
        /// descriptor's. It returns true only when that entry's name, category and description all
        /// match the old values exactly, and false when they differ, when the GUID is absent or
        /// when the list is null.
        /// </summary>
        internal bool IsPresetDescriptorUpdated(string m_server, PRESET_DESCRIPTOR m_oldPreset, E_PRESET_TYPE eType)
        {
            PRESET_DESCRIPTOR[] new_preset = GeListOfPresets(m_server, eType);
            if (new_preset == null)
                return false;
       
            foreach (PRESET_DESCRIPTOR np in new_preset)
            {
                if (string.Equals(np.str_guid, m_oldPreset.str_guid))
                {
                    // string.Equals treats two nulls as equal, so a field missing from both the
                    // old and the new descriptor still matches. A category mapped to "System"
                    // compares equal only when the old descriptor also came from GeListOfPresets.
                    if (string.Equals(np.str_category, m_oldPreset.str_category) &&
                        string.Equals(np.str_description, m_oldPreset.str_description) &&
                        string.Equals(np.str_name, m_oldPreset.str_name))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return false;
        }
        #endregion


        /// <summary>
        /// One preset entry as read from a ProfileList reply. As a struct, it is copied on
        /// assignment and in foreach, so changing a copy leaves the array element unchanged.
        /// </summary>
        public struct PRESET_DESCRIPTOR
        {
            public string str_guid;
            public string str_name;
            public string str_description;
            public string str_category;
            /// <summary>
            /// Set from bit 2 of the ProfileFlags.DWD attribute; false when that attribute is
            /// absent.
            /// </summary>
            public bool bl_isbasemodule;
            /// <summary>
            /// Set from bit 4 of the same flags value; false when that attribute is absent.
            /// </summary>
            public bool bl_isfactorypreset;
            /// <summary>
            /// Filled from the requested type rather than the reply.
            /// </summary>
            public CarbonIntPresets.E_PRESET_TYPE pType;
        }

	} // End of Class CarbonIntPresets




}

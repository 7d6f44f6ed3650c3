/*
 * Checks a Sentinel HASP dongle through Aladdin.HASP. Login and isDongleExist first try an HL key
 * with the HL vendor code, then fall back to an SRM key with the SRM vendor code and the default
 * scope. The Hasp session and the last status are kept in fields. Because of that,
 * GetExpirationDate, HaspGetRtc and GetHaspId work on whichever session the last login created,
 * and isDongleExpired only reads the stored status. Session and key information come back as XML
 * and are read with XmlDocument.
 */
using System;
using System.Text;
using System.Management;
using Aladdin.HASP;
using System.Xml;
using System.Windows.Forms;

namespace cs_wfapp
{
    class HaspHelper
    {
        /// <summary>
        /// Scope XML that limits the key search to the license manager on the local host.
        /// </summary>
        public const string localScope =
 "<?xml version=\"1.0\" encoding=\"UTF-8\" ?> "
+ "<haspscope>"
+ "    <license_manager hostname =\"localhost\" /> "
+ "</haspscope>";

        /// <summary>
        /// An empty haspscope element, used with the SRM logins.
        /// </summary>
        public const string defaultScope =
            "<?xml version=\"1.0\" encoding=\"UTF-8\" ?> "
            + "<haspscope/> ";
        /// <summary>
        /// Applied only to the HL feature objects; the SRM fallback features are built without it.
        /// </summary>
        FeatureOptions option = FeatureOptions.IgnoreTs;
        Hasp hasp;
        HaspStatus status;
        /// <summary>
        /// True after an HL login attempt, set to false once the SRM fallback has run.
        /// </summary>
        bool m_bUseHLKey;
        /// <summary>
        /// Set by GetExpirationDate: true when a numeric expiry date was read, false when none was
        /// found or it was unlimited.
        /// </summary>
        public bool m_bExpriringDongle;
        byte[] Code_HL
        {
            get
            {
                byte[] code = null;
                byte[] code_hl = Encoding.ASCII.GetBytes("HL_VENDOR_CODE_PLACEHOLDER");
                code = code_hl;

                return code;
            }
        }
        
        string Code_SRM
        {
            get
            {
                string code = null;
                string code_srm = "SRM_VENDOR_CODE_PLACEHOLDER";
                code = code_srm;
                return code;
            }
        }

        /// <summary>
        /// The role selects a number: SERVER gives 6, AGENT 5 and CLIENT 2. Any other non-null role
        /// leaves Feature at 0.
        /// </summary>
        public bool Login(string strRole)
        {
            if (strRole == null)
                return false;
            int Feature=0;
            if (strRole == "SERVER")
            {
                HaspFeature feature6 = HaspFeature.FromProgNum(6);
                Feature = feature6.Feature;
            }
            else if (strRole == "AGENT")
            {
                HaspFeature feature5 = HaspFeature.FromProgNum(5);
                Feature = feature5.Feature;
            }
            else if (strRole == "CLIENT")
            {
                HaspFeature feature2 = HaspFeature.FromProgNum(2);
                Feature = feature2.Feature;
            }

            // The numeric id is wrapped in a new feature object so the options can be set before
            // the HL login.
            HaspFeature feature = new HaspFeature(Feature);
            feature.SetOptions(option, 0);
            hasp = new Hasp(feature);
            status = hasp.Login(Code_HL);
            m_bUseHLKey = true;
            // TerminalServiceDetected counts as a successful login here and in the checks below.
            if (status != HaspStatus.StatusOk && status != HaspStatus.TerminalServiceDetected)
            {
                //There is no HL key with the given progNum
                //now search for an SRM key with the given feature id
                if (strRole == "SERVER")
                {
                    HaspFeature feature6 = HaspFeature.FromFeature(6);
                    Feature = feature6.Feature;
                }
                else if (strRole == "AGENT")
                {
                    HaspFeature feature5 = HaspFeature.FromFeature(5);
                    Feature = feature5.Feature;
                }
                else if (strRole == "CLIENT")
                {
                    Feature = HaspFeature.FromFeature(2).Feature;
                }

                // The SRM feature id for the same number replaces the HL one, and the Hasp object
                // is replaced as well.
                feature = new HaspFeature(Feature);
                hasp = new Hasp(feature);
                status = hasp.Login(Code_SRM, HaspHelper.defaultScope);
                m_bUseHLKey = false;
            }
            // This returns true only when the final attempt ended with a status other than
            // StatusOk or TerminalServiceDetected.
            if (status != HaspStatus.StatusOk && status != HaspStatus.TerminalServiceDetected)
            {
                return true;
            }

            return false;
            
        }
        /// <summary>
        /// This logs out before returning, so it reports only whether a key is present, but it
        /// leaves status set for isDongleExpired.
        /// </summary>
        public bool isDongleExist()
        {
            HaspFeature feature = HaspFeature.ProgNumDefault;
            feature.SetOptions(option, 0);
            hasp = new Hasp(feature);
            status = hasp.Login(Code_HL);

            if (status != HaspStatus.StatusOk && status != HaspStatus.TerminalServiceDetected)
            {
                feature = HaspFeature.Default;
                hasp = new Hasp(feature);
                status = hasp.Login(Code_SRM, defaultScope);
            }
            hasp.Logout();
            if (status != HaspStatus.StatusOk && status != HaspStatus.TerminalServiceDetected)
                return false;

            return true;
        }
        /// <summary>
        /// The result comes only from the status stored by the last login, RTC or session-info
        /// call.
        /// </summary>
        public bool isDongleExpired(string strRole)
        {

            if (status != HaspStatus.StatusOk && status != HaspStatus.TerminalServiceDetected)
                return true;
            return false;
        }
        /// <summary>
        /// The expiry is read from session XML, looking first for exp_date and then for
        /// expirationdate. The value is taken as seconds since 1970-01-01, so 86400 gives
        /// 1970-01-02 00:00. Missing XML or no expiry logs out and returns false.
        /// </summary>
        public bool GetExpirationDate(ref DateTime ExpDate)
        {
            string sessionInfo=null;
            status = hasp.GetSessionInfo(Hasp.SessionInfo, ref sessionInfo);
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.LoadXml(sessionInfo);
            }
            catch (XmlException )
            {
                hasp.Logout();
                return false;
            }
            XmlNode elemNode=null;
            if (xmlDoc.GetElementsByTagName("exp_date")[0] != null)
            {
                elemNode = xmlDoc.GetElementsByTagName("exp_date")[0];
            }
            else 
            {
                if (xmlDoc.GetElementsByTagName("expirationdate")[0] != null)
                {
                    elemNode = xmlDoc.GetElementsByTagName("expirationdate")[0];
                }
            }
            if (elemNode == null||elemNode.InnerText=="unlimited")
            {
                hasp.Logout();
                m_bExpriringDongle = false;
                return false;
            }
            ExpDate = new System.DateTime(1970, 1, 1, 0, 0, 0,0);
            ExpDate = ExpDate.AddSeconds(Convert.ToDouble(elemNode.InnerText));

            m_bExpriringDongle = true;
            return true;
        }
        /// <summary>
        /// dt starts as local time and is passed by reference for the key to overwrite; the call's
        /// result is kept in status.
        /// </summary>
        public DateTime HaspGetRtc()
        {
            System.DateTime dt = System.DateTime.Now;
            status = hasp.GetRtc(ref dt);
            return dt;
        }
        /// <summary>
        /// The haspid element is read from the key-info XML; the method returns null if the element
        /// is absent or the XML cannot be parsed.
        /// </summary>
        public string GetHaspId()
        {
            string sessionInfo=null;
            status = hasp.GetSessionInfo(Hasp.KeyInfo, ref sessionInfo);
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.LoadXml(sessionInfo);
            }
            catch (XmlException )
            {
                hasp.Logout();
                return null;
            }
            XmlNode elemNode = xmlDoc.GetElementsByTagName("haspid")[0];
            if (elemNode != null)
            {
                return elemNode.InnerText;
            }
            return null;
        }
        /// <summary>
        /// Logs out only when a Hasp object exists and still reports a session.
        /// </summary>
        public void Logout()
        {
            if (hasp != null)
            {
                if (hasp.IsLoggedIn())
                    hasp.Logout();
            }
        }
        /// <summary>
        /// The existence check refreshes status before the expiry check reads it.
        /// </summary>
        public string GetDongleInformation(string strRole)
        {
            string strMessage=null;


            if (!isDongleExist())
            {
                strMessage = "dongle does not exist";
                return strMessage;
            }
            if (isDongleExpired(strRole))
            {
                strMessage = "dongle is expired";
                return strMessage;
            }
            // When both checks pass, only this label is returned.
            strMessage = "Hasp ID:";
            return strMessage;
        }
    }
}

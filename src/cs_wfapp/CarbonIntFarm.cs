/*
 * Asks a Carbon server for its farm of agent nodes, then reads or changes each node's settings
 * through CarbonDLLIntClass.CallCarbonAPI. GetListOfFarm turns the FarmList reply into
 * AGENT_IDENTIFIER entries and queues a background reverse DNS lookup for each agent whose value
 * parses as an IP address. The lookup reports back through the CarbonManager's
 * m_DelegateUpdateAgentName. GetNodeDetails fills one AGENT_DESCRIPTOR per identifier from three
 * NodeCommand queries. EnableNode, SetNodeAndServerStatus and RebootNode send NodeCommand requests
 * built from those descriptors, passing every inserted value through SecurityElement.Escape.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security;
using System.Threading;
using System.Xml;

namespace cs_wfapp
{
	public class CarbonIntFarm
	{

		/// <summary>
		/// Filled by GetListOfFarm; cAgentIPHostEntry can be replaced later on a thread-pool thread
		/// by UpdateIPEntry.
		/// </summary>
		public class AGENT_IDENTIFIER
		{
			public string strIP;
			public bool bOnline;
			public IPHostEntry cAgentIPHostEntry;
			public CarbonManager cCarbonManager;
		}


		/// <summary>
		/// Runs on a thread-pool thread. Dns.GetHostEntry on an IP string does a reverse lookup,
		/// and the result replaces the address-only entry before the identifier is passed to
		/// cCarbonManager.Invoke with m_DelegateUpdateAgentName.
		/// </summary>
		static private void UpdateIPEntry(object state)
		{
			AGENT_IDENTIFIER identifier = (AGENT_IDENTIFIER)state;
			try
			{
				identifier.cAgentIPHostEntry = Dns.GetHostEntry(identifier.strIP);
			}
			catch ( SocketException )
			{
				// No reverse record: the agent stays online and keeps its address entry.
				return;
			}
			if ( identifier.cAgentIPHostEntry != null &&
				identifier.cCarbonManager != null )
			{
				identifier.cCarbonManager.Invoke(identifier.cCarbonManager.m_DelegateUpdateAgentName, new object[] { identifier });
			}
		}

		/// <summary>
		/// Returns null if the call fails, the reply is not XML, there is no FarmList element, or
		/// FarmList has no NrOfAgents.DWD attribute.
		/// </summary>
		public AGENT_IDENTIFIER[] GetListOfFarm(CarbonManager cCarbonManager, string strServer)
		{
			AGENT_IDENTIFIER[] fReturn = null;
			string strReturn;
			bool bSuccess = CarbonDLLIntClass.CallCarbonAPI(strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
				"<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"FarmList\" />", out strReturn);
			if ( bSuccess )
			{
				XmlDocument xmlDoc= new XmlDocument(); 

				try
				{
					xmlDoc.LoadXml(strReturn);
				}
				catch( XmlException)
				{
					return null;
				}

				XmlNodeList nlFarmListList = xmlDoc.GetElementsByTagName("FarmList");

				XmlNode nFarmList = null;
				if ( nlFarmListList[0] != null )
				{
					nFarmList = nlFarmListList[0];
				}
				else
				{
					return null;
				}

				if ( nFarmList.Attributes["NrOfAgents.DWD"] != null )
				{
					// The count is capped by the number of attributes on FarmList, so an inflated
					// NrOfAgents.DWD cannot size the array beyond them; for example,
					// NrOfAgents.DWD=5 with only NrOfAgents.DWD, AgentIP_0 and AgentIP_1 present
					// gives 3 slots.
					int iNumberOfAgents = Math.Min(Convert.ToInt32(nFarmList.Attributes["NrOfAgents.DWD"].Value), nFarmList.Attributes.Count);
					fReturn = new AGENT_IDENTIFIER[iNumberOfAgents];

					for ( int i = 0; i < iNumberOfAgents; i++ )
					{
						fReturn[i] = new AGENT_IDENTIFIER();
						fReturn[i].cCarbonManager = cCarbonManager;
						string strAgentName = "AgentIP_" + i.ToString();
						// A slot whose AgentIP_i attribute is missing keeps a null strIP and
						// bOnline false.
						if ( nFarmList.Attributes[strAgentName] != null )
						{
							fReturn[i].strIP = nFarmList.Attributes[strAgentName].Value;

							IPHostEntry entry = null;
							try
							{
								// Builds an address-only entry at once, so the agent can be shown
								// by IP before the reverse lookup finishes.
								entry= new IPHostEntry();
								// IPAddress.Parse throws FormatException for a non-IP string such
								// as a host name; that agent is listed offline.
								entry.AddressList = new IPAddress[]{IPAddress.Parse(fReturn[i].strIP)};
								entry.HostName = fReturn[i].strIP;
							}
							catch( FormatException)
							{
								entry = null;
							}

							if ( entry != null )
							{
								fReturn[i].bOnline = true;
								fReturn[i].cAgentIPHostEntry = entry;
								// The lookup runs asynchronously and may change the entry after
								// this method has returned.
								ThreadPool.QueueUserWorkItem(new WaitCallback(UpdateIPEntry), fReturn[i]);
							}
							else
							{
								fReturn[i].bOnline = false;
								fReturn[i].cAgentIPHostEntry = null;
							}
						}
					}
				}
			}

			return fReturn;
		}

		/// <summary>
		/// Any part whose query failed in GetNodeDetails stays at its default value.
		/// </summary>
		public struct AGENT_DESCRIPTOR
		{
			public AGENT_IDENTIFIER cIdentifier;
			public FarmNodeProperties cfNodeProperties;
			public FarmNodeStatus cfNodeStatus;
			public FarmServerNodeStatus cfServerNodeStatus;
			public int NumberOfTranscodingJobs;
		}

		public struct FarmNodeProperties
		{
			public string strVersion;
			public string strTags;
			public string strMandatoryTags;
		}

		public struct FarmServerNodeStatus
		{
			public bool bEnabled;
			public string strSlots;
			public string strPriority;
			public string strFreeSlot;
		}

		public struct FarmNodeStatus
		{
			public bool bEnabled;
			public string strSlots;
			public string strPriority;
		}

		/// <summary>
		/// For each identifier, queries GetProperties, GetNodeStatus and GetServerNodeStatus in
		/// that order. A failed call or an unparsable reply skips the remaining queries for that
		/// node, leaving those fields at their defaults. The result has one entry per input, in the
		/// same order.
		/// </summary>
		public CarbonIntFarm.AGENT_DESCRIPTOR[] GetNodeDetails(string strServer, CarbonIntFarm.AGENT_IDENTIFIER[] simpleNodeDesc, CJobsKeeper m_MainJobKeeper)
		{
			bool bSuccess;
			XmlDocument xmlDoc;

			string strReturn;

			CarbonIntFarm.AGENT_DESCRIPTOR[] fReturn = new CarbonIntFarm.AGENT_DESCRIPTOR[simpleNodeDesc.Length];

			for ( int i = 0; i < simpleNodeDesc.Length; i++ )
			{
				fReturn[i].cIdentifier = simpleNodeDesc[i];
				bSuccess = CarbonDLLIntClass.CallCarbonAPI(strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
					"<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"NodeCommand\"><NodeCommand Command=\"GetProperties\" NodeIP=\"" +
					SecurityElement.Escape(fReturn[i].cIdentifier.strIP) + "\" /></cnpsXML>", out strReturn);

				if ( bSuccess == false )
					continue;

				xmlDoc= new XmlDocument(); 
				try
				{
					xmlDoc.LoadXml(strReturn);
				}
				catch( XmlException )
				{
					continue;
				}

				// Only the exact value FALSE on the first Reply element marks the properties query
				// as refused; the two later queries have no such check.
				if ( xmlDoc.GetElementsByTagName("Reply")[0].Attributes["Success"].Value == "FALSE" )
					continue;
	
				// Indexing [0] gives null when the element is absent, and the helper then returns
				// a default struct.
				fReturn[i].cfNodeProperties = this.getNodeProperties(xmlDoc.GetElementsByTagName("NodeProperties")[0]);
								
				bSuccess = CarbonDLLIntClass.CallCarbonAPI(strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
					"<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"NodeCommand\"><NodeCommand Command=\"GetNodeStatus\" NodeIP=\"" +
					SecurityElement.Escape(fReturn[i].cIdentifier.strIP) + "\" /></cnpsXML>", out strReturn);

				if ( bSuccess == false )
					continue;

				try
				{
					xmlDoc.LoadXml(strReturn);
				}
				catch( XmlException )
				{
					continue;
				}
				fReturn[i].cfNodeStatus = this.getNodeStatus(xmlDoc.GetElementsByTagName("NodeStatus")[0]);
				
				bSuccess = CarbonDLLIntClass.CallCarbonAPI(strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
					"<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"NodeCommand\"><NodeCommand Command=\"GetServerNodeStatus\" NodeIP=\"" +
					SecurityElement.Escape(fReturn[i].cIdentifier.strIP) + "\" /></cnpsXML>", out strReturn);

				if ( bSuccess == false )
					continue;
				try
				{
					xmlDoc.LoadXml(strReturn);
				}
				catch( XmlException )
				{
					continue;
				}


				fReturn[i].cfServerNodeStatus = this.getServerNodeStatus(xmlDoc.GetElementsByTagName("ServerNodeStatus")[0]);
				
				fReturn[i].NumberOfTranscodingJobs = 0;
			}

			return fReturn;

		}

		/// <summary>
		/// Enabled.DWD counts as enabled only when it is exactly '1'. Slots, priority and free
		/// slots are kept as the raw attribute strings.
		/// </summary>
		private CarbonIntFarm.FarmServerNodeStatus getServerNodeStatus(XmlNode xmlNode)
		{
			CarbonIntFarm.FarmServerNodeStatus cNodeStatus = new CarbonIntFarm.FarmServerNodeStatus();

			if ( xmlNode == null )
				return cNodeStatus;

			if ( xmlNode.Attributes["Enabled.DWD"].Value == "1" )
			{
				cNodeStatus.bEnabled = true;
			}
			else
			{
				cNodeStatus.bEnabled = false;
			}

			cNodeStatus.strSlots = xmlNode.Attributes["Slots.DWD"].Value;
			cNodeStatus.strPriority = xmlNode.Attributes["Priority.DWD"].Value;
			cNodeStatus.strFreeSlot = xmlNode.Attributes["FreeSlots.DWD"].Value;

			return cNodeStatus;
		}

		/// <summary>
		/// Reads the node status the same way as getServerNodeStatus, without the free-slot count.
		/// </summary>
		private CarbonIntFarm.FarmNodeStatus getNodeStatus(XmlNode xmlNode)
		{
			if ( xmlNode == null )
				return new CarbonIntFarm.FarmNodeStatus();

			CarbonIntFarm.FarmNodeStatus cNodeStatus = new CarbonIntFarm.FarmNodeStatus();

			if ( xmlNode.Attributes["Enabled.DWD"].Value == "1" )
			{
				cNodeStatus.bEnabled = true;
			}
			else
			{
				cNodeStatus.bEnabled = false;
			}

			cNodeStatus.strSlots = xmlNode.Attributes["Slots.DWD"].Value;
			cNodeStatus.strPriority = xmlNode.Attributes["Priority.DWD"].Value;

			return cNodeStatus;
		}

		/// <summary>
		/// Copies Version, Tags and MandatoryTags verbatim.
		/// </summary>
		private CarbonIntFarm.FarmNodeProperties getNodeProperties(XmlNode xmlNode)
		{
			CarbonIntFarm.FarmNodeProperties cNodeProperties = new CarbonIntFarm.FarmNodeProperties();

			if ( xmlNode == null )
				return cNodeProperties;

			cNodeProperties.strVersion = xmlNode.Attributes["Version"].Value;
			cNodeProperties.strTags = xmlNode.Attributes["Tags"].Value;
			cNodeProperties.strMandatoryTags = xmlNode.Attributes["MandatoryTags"].Value;

			return cNodeProperties;
		}

		/// <summary>
		/// Sends SetServerNodeStatus with Enabled.DWD taken from bEnable and the descriptor's
		/// current server priority and slots, so only the enabled flag differs from what was read;
		/// the reply is ignored.
		/// </summary>
		internal void EnableNode(string m_strCurrentServer, AGENT_DESCRIPTOR stDec, bool bEnable)
		{
			string strMsg = "";
			string strReturn;
			if ( bEnable == true ) 
			{
				strMsg = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"NodeCommand\">" +
					"<NodeCommand Command=\"SetServerNodeStatus\" NodeIP=\"" + SecurityElement.Escape(stDec.cIdentifier.strIP) +
					"\"><ServerNodeStatus Enabled.DWD=\"1\" Priority.DWD=\"" +
					SecurityElement.Escape(stDec.cfServerNodeStatus.strPriority) + "\" Slots.DWD=\"" + SecurityElement.Escape(stDec.cfServerNodeStatus.strSlots) +
					"\" /></NodeCommand></cnpsXML>";

			}
			else
			{
				strMsg = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"NodeCommand\">" +
					"<NodeCommand Command=\"SetServerNodeStatus\" NodeIP=\"" + SecurityElement.Escape(stDec.cIdentifier.strIP) +
					"\"><ServerNodeStatus Enabled.DWD=\"0\" Priority.DWD=\"" +
					SecurityElement.Escape(stDec.cfServerNodeStatus.strPriority) + "\" Slots.DWD=\"" + SecurityElement.Escape(stDec.cfServerNodeStatus.strSlots) +
					"\" /></NodeCommand></cnpsXML>";
			}

			CarbonDLLIntClass.CallCarbonAPI(m_strCurrentServer, strMsg, out strReturn);

		}

		/// <summary>
		/// Writes both halves of a descriptor back: first the server-node status, then the node
		/// status, each with its own enabled flag, priority and slots. The second call is sent even
		/// if the first fails, and neither result is reported.
		/// </summary>
		public static void SetNodeAndServerStatus(string m_strCurrentServer, CarbonIntFarm.AGENT_DESCRIPTOR stDec)
		{

            string strEnabled;
            if (stDec.cfServerNodeStatus.bEnabled == true)
            {
                strEnabled = "1";
            }
            else
            {
                strEnabled = "0";
            }

            string strMsg = "";
            string strReturn;
            strMsg = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"NodeCommand\">" +
                "<NodeCommand Command=\"SetServerNodeStatus\" NodeIP=\"" + SecurityElement.Escape(stDec.cIdentifier.strIP) +
                "\"><ServerNodeStatus Enabled.DWD=\"" + strEnabled + "\" Priority.DWD=\"" +
                SecurityElement.Escape(stDec.cfServerNodeStatus.strPriority) + "\" Slots.DWD=\"" + SecurityElement.Escape(stDec.cfServerNodeStatus.strSlots) +
                "\" /></NodeCommand></cnpsXML>";

            CarbonDLLIntClass.CallCarbonAPI(m_strCurrentServer, strMsg, out strReturn);

            if (stDec.cfNodeStatus.bEnabled == true)
            {
                strEnabled = "1";
            }
            else
            {
                strEnabled = "0";
            }

            strMsg = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"NodeCommand\">" +
                "<NodeCommand Command=\"SetNodeStatus\" NodeIP=\"" + SecurityElement.Escape(stDec.cIdentifier.strIP) +
                "\"><NodeStatus Enabled.DWD=\"" + strEnabled + "\" Priority.DWD=\"" +
                SecurityElement.Escape(stDec.cfNodeStatus.strPriority) + "\" Slots.DWD=\"" + SecurityElement.Escape(stDec.cfNodeStatus.strSlots) +
                "\" /></NodeCommand></cnpsXML>";

            CarbonDLLIntClass.CallCarbonAPI(m_strCurrentServer, strMsg, out strReturn);

        }

		/// <summary>
		/// A null agent IP sends nothing; otherwise the result of the Reboot command is discarded.
		/// </summary>
		internal static void RebootNode(string m_server, string agentIP)
		{
			if ( agentIP == null )
				return;

			string strMsg = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"NodeCommand\">" +
				"<NodeCommand Command=\"Reboot\" NodeIP=\"" + SecurityElement.Escape(agentIP) + "\" /></cnpsXML>";
			string strReturn;
			CarbonDLLIntClass.CallCarbonAPI(m_server, strMsg, out strReturn);
		}

        internal static void GetCurrentNumberJobTranscoding(CJobsKeeper Jobs, CarbonIntFarm.AGENT_DESCRIPTOR Agent)
		{
		}

	}
}

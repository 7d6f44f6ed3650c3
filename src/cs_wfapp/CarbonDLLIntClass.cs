/*
 * Sends XML commands to a Carbon API endpoint over TCP and returns the XML reply text. The
 * CallCarbonAPI overloads either reuse a TcpClient and stream cached on a CarbonConnector or open
 * a connection for one call, taking the port from
 * CarbonManager.m_CarbonAdminAppSettings.GetNexusAPIPort(). They hand the stream to
 * CallCarbonAPIInt, which writes a length-prefixed request and reads a reply framed the same way.
 * Every read goes through StreamReadTimeout, which polls every 50 ms and may pump Windows Forms
 * messages while waiting. Ping, GetAPIFolders and SetNotifyHWND send fixed request documents and
 * pull single attributes out of the replies.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace cs_wfapp
{
	class CarbonDLLIntClass
	{
		/// <summary>
		/// Calls a CarbonAPI method on Carbon you are connected to (through connector parameter)
		/// </summary>
		/// <param name="connector">Connector in your application (see FCarbonAdmin who is connected to localhost)</param>
		/// <param name="strCarbonCommandXML">XML for Carbon API call</param>
		/// <param name="_strReturn">XML Returned</param>
		/// <returns></returns>
		static public bool CallCarbonAPI(CarbonConnector connector, string strCarbonCommandXML,  out string _strReturn)
		{
            // The lock covers the connection and the call, so threads sharing one connector take
            // turns on its stream.
            lock (connector)
			{
				try
				{
					// A connector's client and stream are opened on first use and reopened when
					// the client reports it is no longer connected; otherwise the cached stream is
					// used as is.
					if ( connector.m_StaticStream == null ) 
					{
						connector.m_StaticClient = new TcpClient(connector.m_strAddr, CarbonManager.m_CarbonAdminAppSettings.GetNexusAPIPort());
						connector.m_StaticStream = connector.m_StaticClient.GetStream();
					}
					else if ( connector.m_StaticClient.Connected == false ) 
					{
						connector.m_StaticClient = new TcpClient(connector.m_strAddr, CarbonManager.m_CarbonAdminAppSettings.GetNexusAPIPort());
						connector.m_StaticStream = connector.m_StaticClient.GetStream();
					}
				}
				catch
				{
					// A failed connect, such as a refused port or an unresolvable host, returns
					// false with an empty reply instead of throwing.
					_strReturn = "";
					return false;
				}
				// Idle processing is always permitted on this path, so UI messages can be pumped
				// while the lock is held.
				return CallCarbonAPIInt(connector.m_StaticClient, connector.m_StaticStream, strCarbonCommandXML,  out _strReturn, true);
			}
		}

		/// <summary>
		/// Calls a CarbonAPI method on a Carbon (CarbonAddress)
		/// </summary>
		/// <param name="strCarbonAddress">Nexus hostname/ip to connect</param>
		/// <param name="strCarbonCommandXML">XML Command</param>
		/// <param name="_strReturn">XML Return</param>
		/// <returns></returns>
		static public bool CallCarbonAPI(string strCarbonAddress, string strCarbonCommandXML,  out string _strReturn)
		{
			// Delegates with idle processing enabled.
			return CallCarbonAPIEx(strCarbonAddress, strCarbonCommandXML, out _strReturn, true);
		}


		/// <summary>
		/// Calls a CarbonAPI method on a Carbon (CarbonAddress)
		/// </summary>
		/// <param name="strCarbonAddress">Nexus hostname/ip to connect</param>
		/// <param name="strCarbonCommandXML">XML Command</param>
		/// <param name="_strReturn">XML Return</param>
		/// <returns></returns>
		static public bool CallCarbonAPIEx(string strCarbonAddress, string strCarbonCommandXML,  out string _strReturn, bool bAllowIdleTimeProcessing)
		{
            // A null or empty address falls back to the loopback address.
            if (strCarbonAddress == null)
                strCarbonAddress = "127.0.0.1";
            else if (strCarbonAddress.Equals(""))
                strCarbonAddress = "127.0.0.1";

			// This connector is local to the call: it is opened here, used once and closed below,
			// so no other caller shares it.
			CarbonConnector nConn = new CarbonConnector(strCarbonAddress);
			try
			{
				nConn.m_StaticClient = new TcpClient(strCarbonAddress, CarbonManager.m_CarbonAdminAppSettings.GetNexusAPIPort());
				nConn.m_StaticStream = nConn.m_StaticClient.GetStream();
			}
			catch
			{
				_strReturn = "";
				return false;
			}

			bool bToReturn = CallCarbonAPIInt(nConn.m_StaticClient, nConn.m_StaticStream, strCarbonCommandXML, out _strReturn, bAllowIdleTimeProcessing);
			try
			{
				// Errors while closing are ignored, so the result of the exchange is what the
				// caller sees.
				nConn.m_StaticStream.Close();
                nConn.m_StaticStream = null;
			}
			catch 
			{
			}
			return bToReturn;
		}

		/// <summary>
		/// Waits up to iTimeoutSec seconds for data and then does a single Read, returning 0 on
		/// timeout; a timeout of 0 means 20 seconds.
		/// </summary>
		static private int StreamReadTimeout(NetworkStream stream, byte[] buffer, int iOffset, int iSize, int iTimeoutSec, bool bPermitIdleProcessing)
		{
			if ( iTimeoutSec == 0 )
				iTimeoutSec = 20;

			// Poll budget of 20 checks per second plus one: for 10 s this is 201, and since the
			// counter is decremented before the test, the 201st pass returns 0 after 200 sleeps of
			// 50 ms, about 10 s.
			int iTimeOut = ( iTimeoutSec * 20 ) + 1;
			while ( stream.DataAvailable == false && iTimeOut > 0)
			{
				iTimeOut--;
				if ( iTimeOut == 0 )
				{
					return 0;
				}
				if ( bPermitIdleProcessing == true )
					{
					// Pumps the message queue so the window stays responsive, which also lets
					// other UI event handlers run in the middle of a call.
					Application.DoEvents();
				}

				System.Threading.Thread.Sleep(50);
			}
			// Read may return fewer bytes than iSize, so callers that need an exact count loop.
			return stream.Read(buffer, iOffset, iSize);
		}

		/// <summary>
		/// Requests and replies share one framing: the tag 'CarbonAPIXML1 ', the payload's UTF-8
		/// byte count in decimal, a space, then the payload; for example '&lt;a/&gt;' is sent as
		/// 'CarbonAPIXML1 4 &lt;a/&gt;'.
		/// </summary>
		static private bool CallCarbonAPIInt(TcpClient client, NetworkStream stream, string strCarbonCommandXML, out string _strReturn, bool bPermitIdleProcessing )
		{
			_strReturn = "";

			try
			{
				if ( stream == null )
				{
					_strReturn="";
					return false;
				}
				// The count is in UTF-8 bytes, not characters, because the peer reads that many
				// bytes.
				int iLengthOfString = Encoding.UTF8.GetBytes(strCarbonCommandXML.ToString()).Length;
				string strOutput = "CarbonAPIXML1 " + iLengthOfString.ToString() + " " + strCarbonCommandXML;
				byte[] bytes = Encoding.UTF8.GetBytes(strOutput.ToString());

				stream.Write(bytes, 0, bytes.Length);

				bool bSuccess = false;

				byte[] readData = new byte[14];
				int iMessageLen = 0;
				int iReadLen = 0;

				// The 14-byte reply tag gets 10 seconds, and only a read of exactly 14 bytes is
				// accepted.
				iMessageLen = StreamReadTimeout(stream, readData, 0, 14, 10, bPermitIdleProcessing);

				if ( iMessageLen == 14 )
				{
					String strReply = Encoding.UTF8.GetString(readData);

					if ( strReply.Equals("CarbonAPIXML1 "))
					{
						StringBuilder sbReadLen = new StringBuilder();

						byte[] readByte = new byte[1];
						// Reads the length one byte at a time, waiting 3 s for each byte. The
						// first non-digit, normally the separating space, ends the number and is
						// consumed, so '512 ' yields 512. With no digits the empty string makes
						// Convert.ToInt32 throw, and the outer catch returns false.
						while (( StreamReadTimeout(stream, readByte, 0, 1, 3, bPermitIdleProcessing) != 0 ) &&
							( readByte[0] >= 0x30 && readByte[0] <= 0x39 ))
						{
							sbReadLen.AppendFormat("{0}",Encoding.UTF8.GetString(readByte, 0, 1));
						}

						string strReadLen = sbReadLen.ToString();
						iReadLen = Convert.ToInt32(strReadLen);
					}

					MemoryStream readThatManyData = new MemoryStream();
					// A length of 0 gives an empty buffer and skips the loop, so an empty reply
					// succeeds. When the header tag did not match, iReadLen stays 0 and the call
					// fails below.
					byte[] readChunk = new byte[Math.Min(iReadLen, 65536)];
					// Each chunk read asks for no more than remains, so bytes beyond the declared
					// length stay in the stream.
					int iReadSoFar = 0;
					int iLoopEndCounter = 0;
					while ( iReadSoFar < iReadLen )
					{
						// Drains whatever has already arrived; each read waits up to 3 s, and a
						// timed-out read adds 0 bytes.
						do
						{
							iMessageLen = StreamReadTimeout(stream, readChunk, 0, Math.Min(readChunk.Length, iReadLen - iReadSoFar), 3, bPermitIdleProcessing);
							readThatManyData.Write(readChunk, 0, iMessageLen);
							iReadSoFar += iMessageLen;
						} while ( stream.DataAvailable == true );

                        // When data pauses, waits 10 ms and counts the pause; after 301 pauses the
                        // loop gives up, and the length check below then fails.
                        if (iReadSoFar < iReadLen)
                        {
                            System.Threading.Thread.Sleep(10);
                            iLoopEndCounter++;
                            if (iLoopEndCounter > (300))
                                break;
						}
					}


					// Success requires both the expected tag and exactly the declared number of
					// bytes.
					if ( iReadSoFar == iReadLen && strReply.Equals("CarbonAPIXML1 ") )
					{
						_strReturn = Encoding.UTF8.GetString(readThatManyData.ToArray());
						bSuccess = true;
					}
				}
				// Closes the stream after each exchange that reaches this point, whether it
				// succeeded or not.
				stream.Close();
				return bSuccess;
			}
			catch
			{
			}

			// Any exception during the exchange ends in false.
			return false;
		}

		/// <summary>
		/// Sends a BackdoorCommand carrying the window handle as a decimal string; both the reply
		/// and the result are discarded.
		/// </summary>
		static public void SetNotifyHWND(string strAddr, IntPtr pHandle)
		{
			string strReturn;
			string strCommand = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
				"<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"BackdoorCommand\">" +
				"<BackdoorCommand Command=\"SetNexusToAppHWND\" HWND.QWD=\"" + pHandle.ToString() + "\" />" +
				"</cnpsXML>";

			CallCarbonAPI(strAddr, strCommand, out strReturn);
		}

		/// <summary>
		/// Checks reachability by ICMP first, then asks for the version, dongle info and role in
		/// that order. The first failure returns false, and out values filled before it keep their
		/// values.
		/// </summary>
		static public bool Ping(string strServer, out string strVersion, out string strDongleInfo, out string strRole)
		{
			strDongleInfo = null;
			strVersion = null;
			strRole = null;

			Ping pingSender;
			PingOptions ops;
			string strData;
			byte[] bytes;
			int iTimeout;
			PingReply reply;
			try
			{
				pingSender = new Ping();
				ops = new PingOptions();
				ops.DontFragment = true;
				// Sends a 32-byte ASCII payload with DontFragment set and a 120 ms timeout.
				strData = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
				bytes = Encoding.ASCII.GetBytes(strData);
				iTimeout = 120;
				reply = pingSender.Send(strServer, iTimeout, bytes, ops);
				if ( reply.Status != IPStatus.Success )
				{
					return false;
				}
			}
			catch
			{
				return false;
			}

			bool bToReturn = true;

			if ( bToReturn ) 
			{
				string strReturn;
				bToReturn = CallCarbonAPI(strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
					"<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"Version\" />", out strReturn);

				if ( bToReturn ) 
				{
					XmlDocument xmlDoc= new XmlDocument(); 
					try 
					{

						xmlDoc.LoadXml(strReturn);
						// ChildNodes[1] is the second top-level node, which is the root element
						// when the reply begins with an XML declaration; a missing node or
						// attribute throws and returns false.
						strVersion = xmlDoc.ChildNodes[1].Attributes["Version"].Value; 
					}
					catch
					{
						return false;
					}
				}
				else
				{
					bToReturn = false;
				}
			}

			if ( bToReturn ) 
			{
				if ( bToReturn ) 
				{
					string strReturn;
					bToReturn = CallCarbonAPI(strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
						"<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"DongleInfo\" />", out strReturn);

					if ( bToReturn ) 
					{
						XmlDocument xmlDoc= new XmlDocument(); 
						try 
						{

							xmlDoc.LoadXml(strReturn);
							strDongleInfo = xmlDoc.ChildNodes[1].Attributes["DongleInfo"].Value; 
						}
						catch
						{
							return false;
						}
					}
				}
				else
				{
					bToReturn = false;
				}
			}


			if ( bToReturn ) 
			{
				if ( bToReturn ) 
				{
					string strReturn;
					bToReturn = CallCarbonAPI(strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
						"<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"CarbonRoles\" />", out strReturn);

					if ( bToReturn ) 
					{
						XmlDocument xmlDoc= new XmlDocument(); 
						try 
						{

							xmlDoc.LoadXml(strReturn);
							strRole = xmlDoc.ChildNodes[1].Attributes["CarbonRole"].Value; 
						}
						catch
						{
							return false;
						}
					}
				}
				else
				{
					bToReturn = false;
				}
			}

			return bToReturn;
		}

		/// <summary>
		/// Returns the ServerAPIFolder attribute of the first child of the reply's second top-level
		/// node; any failure returns false with a null folder.
		/// </summary>
		static public bool GetAPIFolders(string strServer, out string strServerAPIFolder)
		{
			strServerAPIFolder = null;

			bool bToReturn = true;

			if ( bToReturn ) 
			{
				string strReturn;
				bToReturn = CallCarbonAPI(strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
					"<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"GetAPIFolders\" />", out strReturn);

				if ( bToReturn ) 
				{
					XmlDocument xmlDoc= new XmlDocument(); 
					try 
					{

						xmlDoc.LoadXml(strReturn);
						strServerAPIFolder = xmlDoc.ChildNodes[1].ChildNodes[0].Attributes["ServerAPIFolder"].Value; 
					}
					catch
					{
						return false;
					}
				}
				else
				{
					bToReturn = false;
				}
			}
			return bToReturn;
		}
	}
}

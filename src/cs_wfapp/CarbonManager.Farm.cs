using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace cs_wfapp
{
    public partial class CarbonManager : System.Windows.Forms.Form
                                        , IUpdatePresetListInMainForm
                                        , IWatchChangeListener
    {
        #region 8. Farm Tab

        /// <summary>
        /// Active agents counted by UpdateMachineLabels; the kernel settings dialog compares the
        /// maximum node errors with it.
        /// </summary>
        public static int numberOfActiveAgents = 0;
        internal DelegateUpdateAgentName m_DelegateUpdateAgentName;
        internal CarbonIntFarm.AGENT_IDENTIFIER[] m_FarmNodeList;
        int m_LocalNumberOfSlots;
        // Set while the farm rows are changed in code, so their check changes reach no server.
        bool bUnprettyAgentListFeedbackPreventor = false;

        #region 8.1 CarbonManager::FarmTab_Setup

        public void FarmTab_Setup()
        {
            ColumnHeader ch;

            ch = this.TabFarm_ListView.Columns.Add("Enabled");
            ch.Width = 60;
            ch = this.TabFarm_ListView.Columns.Add("Machine");
            ch.Width = 250;
            ch = this.TabFarm_ListView.Columns.Add("Version");
            ch.Width = 200;
            ch = this.TabFarm_ListView.Columns.Add("Node Active");
            ch.Width = 80;
            ch = this.TabFarm_ListView.Columns.Add("Tags");
            ch.Width = 150;
            ch = this.TabFarm_ListView.Columns.Add("Slots");
            ch.Width = 60;
            ch = this.TabFarm_ListView.Columns.Add("Priority");
            ch.Width = 60;
        }

        #endregion

        #region 8.2 CarbonManager::ServerChangeThread_UpdateFarms

        void ServerChangeThread_UpdateFarms()
        {
            WaitForInvokeHandle();

            CarbonIntFarm farm = new CarbonIntFarm();
            // The reverse look-ups started here come back through m_DelegateUpdateAgentName.
            CarbonIntFarm.AGENT_IDENTIFIER[] farmEntries = farm.GetListOfFarm(this, m_strCurrentServer);

            //
            // if you were aksed to stop, do so before you start making changes to the Gui
            //
            if (m_UpdateAgentsThread.ShallStop() || m_EventStopSwitchServerThread.WaitOne(0, true))
            {
                try
                {
                    this.Invoke(m_DelegateSwitchServer_PostFillTable, new object[] { false, "Shutting Down..." });
                }
                catch
                {
                    // ignore any exception
                }
                return;
            }

            try
            {
                // Update the Gui (will also kick-off the GetNodeDetailsThread)
                this.Invoke(m_DelegateSwitchServer_UpdateFarms, new object[] { farmEntries });
            }
            catch
            {
                // ignore any exception
            }
        }

        #endregion

        #region 8.3 CarbonManager::SwitchServer_UpdateFarms

        void SwitchServer_UpdateFarms(CarbonIntFarm.AGENT_IDENTIFIER[] _farms)
        {
            List<CarbonIntFarm.AGENT_IDENTIFIER> nodes = new List<CarbonIntFarm.AGENT_IDENTIFIER>();

            btn_EditNodeSettings.Enabled = false;
            lock ("tabFarmList")
            {
                bUnprettyAgentListFeedbackPreventor = true;

                this.TabFarm_ListView.Items.Clear();
                if (_farms != null)
                {
                    foreach (CarbonIntFarm.AGENT_IDENTIFIER node in _farms)
                    {
                        // An agent without an address gets no row; FillValueOneFarm finds rows by
                        // the identifier in the Tag of sub-item 1.
                        if (node == null || node.strIP == null)
                            continue;

                        ListViewItem viewitem = this.TabFarm_ListView.Items.Add("");
                        for (int sidx = 0; sidx < 7; sidx++)
                        {
                            viewitem.SubItems.Add("");
                        }
                        viewitem.SubItems[1].Tag = node;
                        viewitem.SubItems[1].Text = node.strIP;
                        nodes.Add(node);
                    }
                }

                bUnprettyAgentListFeedbackPreventor = false;
            }

            lock ("m_FarmNodeList")
            {
                m_FarmNodeList = nodes.ToArray();
            }

            // A new thread object is started per server switch; it reads m_FarmNodeList.
            m_GetNodeDetailsThread.Start();
        }

        #endregion

        #region 8.4 CarbonManager::GetNodeDetailsThread

        void GetNodeDetailsThread()
        {
            WaitForInvokeHandle();

            CarbonIntFarm farm = new CarbonIntFarm();
            CarbonIntFarm.AGENT_IDENTIFIER[] nodes;
            lock ("m_FarmNodeList")
            {
                nodes = m_FarmNodeList;
            }
            if (nodes == null)
                return;

            // Three server calls per node, so the rows are filled in slices of 10.
            for (int arrayPos = 0; arrayPos < nodes.Length; arrayPos += 10)
            {
                CarbonIntFarm.AGENT_IDENTIFIER[] nodeEntries = new CarbonIntFarm.AGENT_IDENTIFIER[Math.Min(10, nodes.Length - arrayPos)];
                Array.Copy(nodes, arrayPos, nodeEntries, 0, nodeEntries.Length);

                if (m_GetNodeDetailsThread.ShallStop() || m_EventStopSwitchServerThread.WaitOne(0, true))
                    return;

                CarbonIntFarm.AGENT_DESCRIPTOR[] resultValues = farm.GetNodeDetails(m_strCurrentServer, nodeEntries, m_MainJobKeeper);

                if (m_GetNodeDetailsThread.ShallStop() || m_EventStopSwitchServerThread.WaitOne(0, true))
                    return;

                try
                {
                    this.Invoke(m_DelegateGetFarmDetail, new object[] { resultValues });
                }
                catch
                {
                    // ignore any exception
                }
            }
        }

        #endregion

        #region 8.5 CarbonManager::GetFarmDetail

        void GetFarmDetail(CarbonIntFarm.AGENT_DESCRIPTOR[] _farms)
        {
            lock ("tabFarmList")
            {
                bUnprettyAgentListFeedbackPreventor = true;

                // FillValueOneFarm finds the node's row by its address; it does nothing on an
                // empty list.
                for (int idx = 0; idx < _farms.Length && this.TabFarm_ListView.Items.Count > 0; idx++)
                {
                    FillValueOneFarm(this.TabFarm_ListView.Items[0], _farms[idx]);
                }

                bUnprettyAgentListFeedbackPreventor = false;
            }

            UpdateMachineLabels();
        }

        #endregion

        #region 8.6 CarbonManager::UpdateAgentName

        /// <summary>
        /// Called on the GUI thread when the reverse look-up of an agent has come back: the
        /// machine column of its row shows the host name next to the address.
        /// </summary>
        void UpdateAgentName(CarbonIntFarm.AGENT_IDENTIFIER _agent)
        {
            if (_agent.cAgentIPHostEntry == null || _agent.cAgentIPHostEntry.HostName == null)
                return;

            foreach (ListViewItem viewitem in this.TabFarm_ListView.Items)
            {
                CarbonIntFarm.AGENT_IDENTIFIER id = (CarbonIntFarm.AGENT_IDENTIFIER)viewitem.SubItems[1].Tag;

                if (id != null && _agent.strIP.Equals(id.strIP))
                {
                    viewitem.SubItems[1].Text = _agent.strIP + string.Empty.PadLeft(Math.Max(0, 15 - _agent.strIP.Length), '\u00A0')
                        + " (" + _agent.cAgentIPHostEntry.HostName + ")";
                }
            }
        }

        #endregion

        #endregion
    }
}

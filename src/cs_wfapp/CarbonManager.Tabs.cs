using System;
using System.Windows.Forms;

namespace cs_wfapp
{
    public partial class CarbonManager : System.Windows.Forms.Form, IUpdatePresetListInMainForm, IWatchChangeListener
    {
        /// <summary>
        /// Sets up the retrieve page: the columns of its asset list, and the destination preset
        /// list, whose selection fills in the preset's default folder.
        /// </summary>
        void tabRetrieve_Init()
        {
            tabRetrieve_ServerBrowse_AssetsListView.Columns.Clear();
            tabRetrieve_ServerBrowse_AssetsListView.Columns.Add("Name", 250);
            tabRetrieve_ServerBrowse_AssetsListView.Columns.Add("Size", 100);
            tabRetrieve_ServerBrowse_AssetsListView.Columns.Add("Modified", 150);

            tabRetrieve_tabDst_PresetList.SelectedIndexChanged += new EventHandler(this.OnRetrieveTargetPresetChanged);
        }

        /// <summary>
        /// Keeps the server's preset lists (null clears them) and shows the target presets in the
        /// destination preset list, each item tagged with its GUID.
        /// </summary>
        void ProfileTab_FillTable(CarbonIntPresets.PRESET_DESCRIPTOR[] targetPresets, CarbonIntPresets.PRESET_DESCRIPTOR[] audioFilterPresets, CarbonIntPresets.PRESET_DESCRIPTOR[] videoFilterPresets)
        {
            m_TargetPresets = targetPresets;
            m_AFilterPresets = audioFilterPresets;
            m_VFilterPresets = videoFilterPresets;

            tabRetrieve_tabDst_PresetList.BeginUpdate();
            tabRetrieve_tabDst_PresetList.Items.Clear();
            if (targetPresets != null)
            {
                foreach (CarbonIntPresets.PRESET_DESCRIPTOR preset in targetPresets)
                {
                    tabRetrieve_tabDst_PresetList.Items.Add(new ComboBoxItem_WithTag(preset.str_name, preset.str_guid));
                }
            }
            tabRetrieve_tabDst_PresetList.EndUpdate();
        }
    }
}

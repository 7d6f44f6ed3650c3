using static cs_wfapp.CarbonIntWatches;
using static cs_wfapp.CarbonIntPresets;

namespace cs_wfapp
{
  /// <summary>
  /// Unlike the other add-or-update calls, this one also takes the preset type, so one call serves
  /// filters of every preset kind.
  /// </summary>
  public interface IAddFilter
  {
    /// <summary>
    /// interface to add new (or edit) existing filter set. Puts own tab onto stack when returning true
    /// </summary>
    /// <param name="myform">parent form</param>
    /// <param name="myleaf">tree element for the actual watch and all the properties</param>
    /// <param name="cContainer">null or the container for editing with all its stuff</param>
    /// <param name="eptype">preset calling</param>
    /// <param name="bSilent">silent edit</param>
    void AOU_WatchFilters(Form_TabFormBaseClass myform, CWatchLeaf myleaf,
      CSingleFilter cContainer, E_PRESET_TYPE eptype, bool bSilent);
  }
}

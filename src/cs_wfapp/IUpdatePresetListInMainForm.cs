using static cs_wfapp.CarbonIntPresets;

namespace cs_wfapp
{
  /// <summary>
  /// Called to rebuild the main form's preset list for one type.
  /// </summary>
  public interface IUpdatePresetListInMainForm
  {
    /// <summary>
    /// Reading directory and returning full preset descriptors
    /// </summary>
    /// <param name="eType">kind of preset</param>
    /// <returns>descriptors</returns>
    PRESET_DESCRIPTOR[] UpdatePresetRefresh( E_PRESET_TYPE eType);
  }
}

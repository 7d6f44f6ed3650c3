using ListViewAdvanced;

namespace cs_wfapp
{
  /// <summary>
  /// Interface to demand setting of the examine job list view after creation.
  /// This way we keep the class design internally and don't go public.
  /// </summary>
  internal interface IJobList
  {
    /// <summary>
    /// Called after creation to hand over the examine job list view.
    /// </summary>
    void SetJobList(ListViewAdvanced.ListViewAdvanced listView);
  }
}

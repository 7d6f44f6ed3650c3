using static cs_wfapp.CarbonIntWatches;

namespace cs_wfapp
{
  /// <summary>
  /// One call serves both adding and editing a file delivery.
  /// </summary>
  public interface IAddDeliveryFolder
  {
    /// <summary>
    /// add or update Delivery folder
    /// </summary>
    /// <param name="myForm">parent form in case we need an interface</param>
    /// <param name="myleaf">watch leaf tree element</param>
    /// <param name="mDelivery">class for edit or null to read new</param>
    /// <param name="bIsSilent">edit mode?</param>
    void AOU_DeliveryFolder(Form_TabFormBaseClass myForm, CWatchLeaf myleaf,
      CFileDelivery mDelivery, bool bIsSilent);
  }
}

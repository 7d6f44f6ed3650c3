using static cs_wfapp.CarbonIntWatches;

namespace cs_wfapp
{
  /// <summary>
  /// One call serves both adding and editing a legacy FTP delivery.
  /// </summary>
  public interface IAddDeliveryLegacyFTP
  {
    /// <summary>
    /// add or update Delivery legacy FTP
    /// </summary>
    /// <param name="myForm">parent form in case we need an interface</param>
    /// <param name="myleaf">watch leaf tree element</param>
    /// <param name="mDelivery">class for edit or null to read new</param>
    /// <param name="bIsSilent">edit mode?</param>
    void AOU_DeliveryLegacyFTP(Form_TabFormBaseClass myForm, CWatchLeaf myleaf,
      CLegacyFTPDelivery mDelivery, bool bIsSilent);
  }
}

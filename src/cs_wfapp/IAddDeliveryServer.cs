using static cs_wfapp.CarbonIntWatches;

namespace cs_wfapp
{
  /// <summary>
  /// One call serves both adding and editing; the server control page is handed in so the
  /// implementer can update it afterwards.
  /// </summary>
  public interface IAddDeliveryServer
  {
    /// <summary>
    /// add or update Delivery server
    /// </summary>
    /// <param name="myForm">parent form in case we need an interface</param>
    /// <param name="myleaf">watch leaf tree element</param>
    /// <param name="mDelivery">class for edit or null to read new</param>
    /// <param name="bIsSilent">edit mode?</param>
    /// <param name="m_ServerControlPage_Delivery">server control to be set on end</param>
    void AOU_DeliveryServer(Form_TabFormBaseClass myForm, CWatchLeaf myleaf,
      CServerDelivery mDelivery, bool bIsSilent, ServerSubPageCtrl m_ServerControlPage_Delivery);
  }
}

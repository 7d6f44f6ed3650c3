namespace cs_wfapp
{
  /// <summary>
  /// Marks a control that is a whole server page.
  /// </summary>
  public interface IServerFullPageCtrl
  {
  }
}

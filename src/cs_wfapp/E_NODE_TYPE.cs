namespace cs_wfapp
{
  /// <summary>
  /// What a node of the watch dialog's tree stands for: a list page, a new-item or add entry, or
  /// one user item of a list.
  /// </summary>
  public enum E_NODE_TYPE
  {
    NT_IRRELEVANT,
    NT_NEWITEM,
    NT_ADDBUTTON,
    NT_LIST_TARGETS,
    NT_LIST_RETRIEVALS,
    NT_LIST_RULES,
    NT_LIST_DELIVERYS,
    NT_LIST_NOTIFIERS,
    NT_LIST_FILTERS,
    NT_USR_TARGET,
    NT_USR_RETRIEVE_FILE,
    NT_USR_RETRIEVE_FTP_LEGACY,
    NT_USR_RETRIEVE_SERVER,
    NT_USR_DELIVERY_FILE,
    NT_USR_DELIVERY_FTP_LEGACY,
    NT_USR_DELIVERY_SERVER,
    NT_USR_WATCHRULE
  }
}

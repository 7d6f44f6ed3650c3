/*
 * Win32 list-view constants. LVM holds message numbers built as offsets from a base value. LVS_EX
 * holds extended-style flags that can be combined into one style value.
 */
using System;

namespace cs_wfapp
{
  #region Win32 Listview Constants

  /// <summary>
  /// LVM messages
  /// </summary>
  public enum LVM : int
  {
    /// <summary>
    /// The two style messages are offsets from this base. For example, 0x1000 + 54 gives 0x1036 for
    /// the set message.
    /// </summary>
    LVM_FIRST = 0x1000,
    LVM_SETEXTENDEDLISTVIEWSTYLE = (LVM_FIRST + 54),
    LVM_GETEXTENDEDLISTVIEWSTYLE = (LVM_FIRST + 55),
  }

  /// <summary>
  /// Extended Style Flags for LVS_EX constants
  /// </summary>
  public enum LVS_EX : int
  {
    /// <summary>
    /// Each flag is a distinct single bit, so flags combine with bitwise OR. For example, GRIDLINES
    /// | FULLROWSELECT = 0x21.
    /// </summary>
    LVS_EX_GRIDLINES = 0x00000001,
    LVS_EX_SUBITEMIMAGES = 0x00000002,
    LVS_EX_CHECKBOXES = 0x00000004,
    LVS_EX_TRACKSELECT = 0x00000008,
    LVS_EX_HEADERDRAGDROP = 0x00000010,
    LVS_EX_FULLROWSELECT = 0x00000020,
    LVS_EX_ONECLICKACTIVATE = 0x00000040,
    LVS_EX_TWOCLICKACTIVATE = 0x00000080,
    LVS_EX_FLATSB = 0x00000100,
    LVS_EX_REGIONAL = 0x00000200,
    LVS_EX_INFOTIP = 0x00000400,
    LVS_EX_UNDERLINEHOT = 0x00000800,
    LVS_EX_UNDERLINECOLD = 0x00001000,
    LVS_EX_MULTIWORKAREAS = 0x00002000,
    LVS_EX_LABELTIP = 0x00004000,
    LVS_EX_BORDERSELECT = 0x00008000,
    LVS_EX_DOUBLEBUFFER = 0x00010000,
    LVS_EX_HIDELABELS = 0x00020000,
    LVS_EX_SINGLEROW = 0x00040000,
    LVS_EX_SNAPTOGRID = 0x00080000,
    LVS_EX_SIMPLESELECT = 0x00100000
  }

  #endregion
}

/*
 * Keeps an in-memory list of watch items keyed by their descriptor's str_guid, matched
 * case-insensitively, and tells each registered listener about every item added or replaced. Both
 * UpdateWatches overloads and ClearList lock on the same interned string literal, so their list
 * changes run one at a time; RegisterListener and the broadcast loop take no lock of their own.
 * Listeners are called while the lock is held.
 */
using System;
using System.Collections.Generic;

namespace cs_wfapp 
{   
    public class ReposWatches
    {
        private List<CarbonIntWatches.WATCH_ITEM> m_WatchList = null;
        private List<IWatchChangeListener> m_Listeners = null;

        public ReposWatches()
        {
            m_WatchList = new List<CarbonIntWatches.WATCH_ITEM>();
            m_Listeners = new List<IWatchChangeListener>();
        }

        public void RegisterListener(IWatchChangeListener iListener)
        {
            m_Listeners.Add(iListener);
        }

        /// <summary>
        /// Calls listeners in registration order; a listener registered twice is called twice for
        /// each change.
        /// </summary>
        private void BroadcastChange(CarbonIntWatches.WATCH_ITEM witem)
        {
            foreach (IWatchChangeListener iListener in m_Listeners)
            {
                iListener.WatchEntryChanged(witem);
            }
        }

        public void ClearList()
        {
            lock("reposwatch")
            {
                m_WatchList.Clear();
            }
        }

        /// <summary>
        /// Merges descriptors into the list: each one either replaces the descriptor of the item
        /// with the same guid, keeping that item's other fields, or becomes a new item with default
        /// fields. Input entries are handled in order, so a guid repeated in the input is added
        /// once and then updated.
        /// </summary>
        public void UpdateWatches(CarbonIntWatches.WATCH_DESCRIPTOR[] watches)
        {
            if (watches == null)
                return;

            lock("reposwatch")
            {
                for (int i = 0; i < watches.Length; i++)
                {
                    int iFoundIndex = -1;
                    // Linear scan, so each update costs O(n) in the list size; iFoundIndex stays
                    // -1 when no guid matches.
                    for (int j = 0; j < m_WatchList.Count; j++)
                    {
                        if (m_WatchList[j].watch_descriptor.str_guid.Equals(watches[i].str_guid, StringComparison.CurrentCultureIgnoreCase))
                        {
                            iFoundIndex = j;
                            break;
                        }
                    }
                    if (iFoundIndex == -1)
                    {
                        CarbonIntWatches.WATCH_ITEM witem = new CarbonIntWatches.WATCH_ITEM();
                        witem.watch_descriptor = watches[i];
                        m_WatchList.Add(witem);
                        this.BroadcastChange(witem);
                    }
                    else
                    {
                        CarbonIntWatches.WATCH_ITEM witem = m_WatchList[iFoundIndex];
                        witem.watch_descriptor = watches[i];
                        m_WatchList[iFoundIndex] = witem;
                        this.BroadcastChange(witem);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the descriptor overload, a matching item is replaced whole, including fields
        /// outside its descriptor.
        /// </summary>
        public void UpdateWatches(CarbonIntWatches.WATCH_ITEM[] watches )
        {
            if (watches == null)
                return;

            lock("reposwatch")
            {
                for (int i = 0; i < watches.Length; i++)
                {
                    int iFoundIndex = -1;
                    for (int j = 0; j < m_WatchList.Count; j++)
                    {
                        if (m_WatchList[j].watch_descriptor.str_guid.Equals(watches[i].watch_descriptor.str_guid, StringComparison.CurrentCultureIgnoreCase))
                        {
                            iFoundIndex = j;
                            break;
                        }
                    }
                    if (iFoundIndex == -1)
                    {
                        m_WatchList.Add(watches[i]);
                        this.BroadcastChange(watches[i]);
                    }
                    else
                    {
                        m_WatchList[iFoundIndex] = watches[i];
                        this.BroadcastChange(watches[i]);
                    }
                }
            }
        }
    }
}

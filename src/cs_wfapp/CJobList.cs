/*
 * Assigns job fields to column positions for one of several layouts, builds the matching headers
 * on an attached ListViewAdvanced, and orders rows per column when the user sorts. The constructor
 * picks the layout and registers the list with the shared CJobsKeeper. SetJobList must run next:
 * it attaches the view, hooks up the column sorter and creates the headers. Only after that do the
 * item, embedded-control and clear methods have a view to act on. Column fields hold -1 for
 * columns a layout leaves out, and headers are created in the same fixed order as the numbering,
 * so each field's value is its header's index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ListViewAdvanced;
using System.Collections;
using System.ComponentModel;

namespace cs_wfapp
{
    public class CJobList : IJobList, IMyCompareObject
    {
        private CJobsKeeper m_JobsKeeper;
        public ListViewAdvanced.ListViewAdvanced m_JobListView;

        /// <summary>
        /// Each COLUMN_ field holds the view column index of that job field, or -1 when the chosen
        /// layout leaves it out. Index 0 is the Name column, which SetJobList always adds first.
        /// </summary>
        public int COLUMN_PICTURE = -1;
        public int COLUMN_DESCRIPTION = -1;
        public int COLUMN_PRIORITY = -1;
        public int COLUMN_PROGRESS = -1;
        public int COLUMN_PROGRESSBAR = -1;
        public int COLUMN_STATUS = -1;
        public int COLUMN_TIME = -1;
        public int COLUMN_MACHINE = -1;
        public int COLUMN_WARNING = -1;
        /// <summary>
        /// COLUMN_COUNT is one past the last used index, so it equals the total number of columns
        /// including Name; for example, layout 4 gives 5 for Name, Description, Checked In Time,
        /// Machine and Duration. It gets no header of its own.
        /// </summary>
        public int COLUMN_COUNT = -1;
        /// <summary>
        /// Only layout 4 gives the duration column an index.
        /// </summary>
        public int COLUMN_DURATION = -1;

        /// <summary>
        /// Status mask given to the constructor, kept public for callers.
        /// </summary>
        public int m_iStatusMask;

        //job list specific
        private ListViewColumnSorter joblvwColumnSorter;


        /// <summary>
        /// Selects a layout by iMode, from -1 to 6. Any other value leaves every column at -1, so
        /// SetJobList creates only the Name header.
        /// </summary>
        public CJobList(int iMode, CJobsKeeper keeper, int iStatusMask)
        {
            m_JobsKeeper = keeper;
            // The keeper holds this list from construction on, before any view is attached.
            m_JobsKeeper.m_JobLists.Add(this);

            m_iStatusMask = iStatusMask;

            // Layout -1 is the full set, with a zero-width picture column at 1 that shifts the
            // rest up by one. Layout 0 is the same set without the picture column.
            if (iMode == -1)

            {
                COLUMN_PICTURE = 1;
                COLUMN_DESCRIPTION = 2;
                COLUMN_PRIORITY = 3;
                COLUMN_PROGRESS = 4;
                COLUMN_PROGRESSBAR = 5;
                COLUMN_STATUS = 6;
                COLUMN_TIME = 7;
                COLUMN_MACHINE = 8;
                COLUMN_WARNING = 9;
                COLUMN_COUNT = 10;
            }
            if (iMode == 0)
            {
                COLUMN_PICTURE = -1;
                COLUMN_DESCRIPTION = 1;
                COLUMN_PRIORITY = 2;
                COLUMN_PROGRESS = 3;
                COLUMN_PROGRESSBAR = 4;
                COLUMN_STATUS = 5;
                COLUMN_TIME = 6;
                COLUMN_MACHINE = 7;
                COLUMN_WARNING = 8;
                COLUMN_COUNT = 9;
            }
            // Layouts 1 to 6 are reduced sets. Fields they don't name stay -1, and the numbers
            // stay consecutive so that they match the order in which SetJobList adds headers.
            if (iMode == 1)
            {
                COLUMN_DESCRIPTION = 1;
                COLUMN_PRIORITY = 2;
                COLUMN_TIME = 3;
                COLUMN_COUNT = 4;
            }
            if (iMode == 2)
            {
                COLUMN_DESCRIPTION = 1;
                COLUMN_PROGRESS = 2;
                COLUMN_PROGRESSBAR = 3;
                COLUMN_TIME = 4;
                COLUMN_COUNT = 5;
            }
            if (iMode == 3)
            {
                COLUMN_DESCRIPTION = 1;
                COLUMN_STATUS = 2;
                COLUMN_MACHINE = 3;
                COLUMN_WARNING = 4;
                COLUMN_COUNT = 5;
            }
            if (iMode == 4)
            {
                COLUMN_DESCRIPTION = 1;
                COLUMN_TIME = 2;
                COLUMN_MACHINE = 3;
                COLUMN_DURATION = 4;
                COLUMN_COUNT = 5;
            }
            if (iMode == 5)
            {
                COLUMN_DESCRIPTION = 1;
                COLUMN_COUNT = 2;
            }
            if (iMode == 6)
            {
                COLUMN_DESCRIPTION = 1;
                COLUMN_TIME = 2;
                COLUMN_MACHINE = 3;
                COLUMN_WARNING = 4;
                COLUMN_COUNT = 5;
            }
        }





        /// <summary>
        /// A layout has a picture column only when it gave COLUMN_PICTURE an index, which here
        /// happens only for layout -1.
        /// </summary>
        public bool HasPictureField()
        {
            if (COLUMN_PICTURE == -1)
                return false;
            return true;
        }



        /// <summary>
        /// Both item methods act directly on the attached view, so SetJobList must have run first.
        /// </summary>
        public ListViewItem AddListViewItemItem(string strItem)
        {
            return m_JobListView.Items.Add(strItem);
        }
        public void RemoveItem(ListViewItem item)
        {
            m_JobListView.Items.Remove(item);
        }

        /// <summary>
        /// Exceptions from the view's embedded-control call are swallowed, so a failed placement
        /// leaves the row without the control and the caller is not told.
        /// </summary>
        public void AddEmbeddedControl(Control c, int col, int row, DockStyle dock, bool bIsProgressBar)
        {
            try
            {
                m_JobListView.AddEmbeddedControl(c, col, row, dock, bIsProgressBar);
            }
            catch 
            {
            }
        }


        /// <summary>
        /// Orders two rows for one column, using the JobListItem stored in each row's Tag. A null
        /// Tag on either row makes the rows equal. Unlisted columns fall back to the caller's
        /// case-insensitive comparer.
        /// </summary>
        public int CompareThose(ListViewItem lvX, ListViewItem lvY, int iColumn, System.Collections.CaseInsensitiveComparer iOrgCompare) 
        {
            JobListItem joblistX = (JobListItem)lvX.Tag;
            JobListItem joblistY = (JobListItem)lvY.Tag;
            if (joblistX == null || joblistY == null)
                return 0;
            int i = 0;
            // Both progress columns sort on the job's numeric iProgress rather than on cell text.
            // For example, 40 against 100 gives -1, whereas comparing the strings "40" and "100"
            // would order them the other way.
            if (iColumn == COLUMN_PROGRESS || iColumn == COLUMN_PROGRESSBAR)
            {
                if (joblistX.m_jobItem.job_variables.iProgress == joblistY.m_jobItem.job_variables.iProgress)
                    i = 0;
                else
                    if (joblistX.m_jobItem.job_variables.iProgress > joblistY.m_jobItem.job_variables.iProgress)
                        i = 1;
                    else
                        i = -1;
                return i;
            }


            // Priority likewise compares the job's iPriority numerically and returns -1, 0 or 1.
            if (iColumn == COLUMN_PRIORITY)
            {
                if (joblistX.m_jobItem.job_variables.iPriority == joblistY.m_jobItem.job_variables.iPriority)
                    i = 0;
                else
                    if (joblistX.m_jobItem.job_variables.iPriority > joblistY.m_jobItem.job_variables.iPriority)
                        i = 1;
                    else
                        i = -1;
                return i;
            }

            // The time column parses each job's strCheckInTime with DateTimeConverter. If either
            // string is null, i stays 0 and the rows count as equal.
            if (iColumn == COLUMN_TIME)
            {
                bool bManual = false;
                if (joblistX.m_jobItem.job_statics.strCheckInTime != null &&
                    joblistY.m_jobItem.job_statics.strCheckInTime != null)
                {
                    System.ComponentModel.DateTimeConverter d = new DateTimeConverter();
                    DateTime dtX = new DateTime();
                    DateTime dtY = new DateTime();

                    // A string that fails to parse leaves that side at the default DateTime (year
                    // 1), so it sorts before any parsed time. Two unparsable values compare equal
                    // and go on to the Tag tie-break.
                    try
                    {
                        dtX = (DateTime)d.ConvertFromString(joblistX.m_jobItem.job_statics.strCheckInTime);
                    }
                    catch (FormatException)
                    {

                    }
                    try
                    {
                        dtY = (DateTime)d.ConvertFromString(joblistY.m_jobItem.job_statics.strCheckInTime);
                    }
                    catch (FormatException)
                    {

                    }
                    if (dtX.Equals(dtY)) //same day these might have a string included, sort on that
                    {
                        // Ties on time fall back to the cell Tags when both are set. Otherwise the
                        // equal DateTimes are compared below, which gives 0.
                        if (lvX.SubItems[iColumn].Tag != null && lvY.SubItems[iColumn].Tag != null)
                        {
                            //sort secondarily
                            i = iOrgCompare.Compare(lvX.SubItems[iColumn].Tag, lvY.SubItems[iColumn].Tag);
                            bManual = true;
                        }
                    }

                    if (!bManual)
                        i = iOrgCompare.Compare(dtX, dtY);
                }
            }
            else
            {
                // Every other column, including Name, compares the cell text through the caller's
                // case-insensitive comparer.
                i = iOrgCompare.Compare(lvX.SubItems[iColumn].Text, lvY.SubItems[iColumn].Text);
            }
            return i;
        }

        /// <summary>
        /// A click on the current sort column flips its direction; a click on another column sorts
        /// that column ascending.
        /// </summary>
        void OnClickAssetColumn(object sender, ColumnClickEventArgs e)
        {

            if (e.Column == joblvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (joblvwColumnSorter.Order == SortOrder.Ascending)
                {
                    joblvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    joblvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                joblvwColumnSorter.SortColumn = e.Column;
                joblvwColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            if (m_JobListView != null)
                m_JobListView.Sort();
        }




/// <summary>
/// Attaches the view, installs a new column sorter bound to this list, subscribes to column clicks,
/// and then rebuilds all headers from the COLUMN_ fields.
/// </summary>
public void SetJobList(ListViewAdvanced.ListViewAdvanced listView)
{
    m_JobListView = listView;


    joblvwColumnSorter = new ListViewColumnSorter(); 
    // SetComparer hands this list to the sorter, which ties sorting to this object's column
    // indices.
    joblvwColumnSorter.SetComparer(this);
    

    if (m_JobListView != null)
    {
        // Assign the column sorter to the ListView.

        m_JobListView.ListViewItemSorter = joblvwColumnSorter;

        // Add column-click handling
        m_JobListView.ColumnClick += new ColumnClickEventHandler(OnClickAssetColumn);

    }


	m_JobListView.ListViewItemSorter = joblvwColumnSorter;

	// Clear out any existing columns
	m_JobListView.Columns.Clear ();

	// Add our asset name column
    ColumnHeader hd1 = m_JobListView.Columns.Add("Name");
    hd1.Width = 150;

    // Headers are added in the order in which the constructor numbers the fields, so each COLUMN_
    // value is the index of its header. The picture column has width 0 and takes no visible space.
    if (COLUMN_PICTURE != -1)
    {
        ColumnHeader hdPicture = m_JobListView.Columns.Add ("");
        hdPicture.Width = 0;
    }
    
    if (COLUMN_DESCRIPTION != -1)
    {
        ColumnHeader hd = m_JobListView.Columns.Add ("Description");
        hd.Width = 250;
    }

    if (COLUMN_PRIORITY != -1)
    {
        ColumnHeader hd = m_JobListView.Columns.Add("Priority");
        hd.Width = 55;
    }

    if (COLUMN_PROGRESS != -1)
    {
        ColumnHeader hd = m_JobListView.Columns.Add("Progress");
        hd.Width = 80;
    }

    if (COLUMN_PROGRESSBAR != -1)
    {
        ColumnHeader hd = m_JobListView.Columns.Add("Progress Bar");
        hd.Width = 80;
    }

    if (COLUMN_STATUS != -1)
    {
        ColumnHeader hd = m_JobListView.Columns.Add("Status");
        hd.Width = 80;
    }

    if (COLUMN_TIME != -1)
    {
        ColumnHeader hd = m_JobListView.Columns.Add("Checked In Time");
        hd.Width = 100;
    }

    if (COLUMN_MACHINE != -1)
    {
        ColumnHeader hd = m_JobListView.Columns.Add("Machine");
        hd.Width = 150;
    }

    if (COLUMN_WARNING != -1)
    {
        ColumnHeader hd = m_JobListView.Columns.Add("Warning");
        hd.Width = 150;
    }
    if (COLUMN_DURATION != -1)
    {
        ColumnHeader hd = m_JobListView.Columns.Add("Duration");
        hd.Width = 75;
    }
}

        /// <summary>
        /// Removes every row from the attached view; the headers stay.
        /// </summary>
        public void Keeper2JobListClearJobList()
        {

            m_JobListView.Items.Clear();

        }
    }
}

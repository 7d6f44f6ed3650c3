/*
 * Tests the watch folders of the admin application by driving the Add/Edit Watch dialog and the
 * main window's watch tab, then submitting watches to the connected server and reading them back.
 * Each test instance creates a temporary folder with watch, out and in subfolders, connects a
 * manager window and refreshes its target presets. Dispose deletes every server watch whose name
 * contains the folder's last eight characters, shuts the manager down and removes the folder.
 * Helpers reach private fields and methods through reflection, fill the dialog's tree pages as a
 * user would, and answer message boxes from a timer while a blocking click runs. Watches are made
 * either through the dialog (OpenDialog, AddTarget, Save, GetResultWatch) or directly
 * (CreateWatch), and SubmitAndRefresh puts them on the server and waits for their list row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cs_wfapp;
using Xunit;

namespace Admin.Tests
{
    /// <summary>
    /// The watch folders (issue 7): the Add/Edit Watch dialog with its pages, and the watch tab of
    /// the main window behind its licence check, against the server stand-in. The window's preset
    /// gate stops at the licence too, so the dialog is opened as the gate would open it.
    /// </summary>
    public class WatchTests : IDisposable
    {
        /// <summary>
        /// Binding flags for every reflection lookup here, which reaches non-public instance fields
        /// and methods.
        /// </summary>
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        readonly AdminServer server = AdminServer.Shared;
        /// <summary>
        /// The folder name ends in a 32-character GUID, so its last eight characters make a suffix
        /// that is unique enough to mark this test's watches.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "watchtests-" + Guid.NewGuid().ToString("N"));
        readonly CarbonManager manager;
        readonly List<string> created = new List<string>();

        public WatchTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "watch"));
            Directory.CreateDirectory(Path.Combine(folder, "out"));
            Directory.CreateDirectory(Path.Combine(folder, "in"));
            // The manager must exist before anything touches the watch tab, the list view or
            // Server, which all read from it.
            manager = AdminStart.Connected();
            // The hidden window's list needs its handle for a selection.
            manager.AppTabCtrl.SelectedTab = manager.tabWatches;
            // The handle is read only for the side effect of creating the native list control; the
            // local is not used afterwards.
            IntPtr handle = manager.tabWatches_WatchListView.Handle;
            // The presets as the dialog's pages refresh them through the window.
            manager.UpdatePresetRefresh(CarbonIntPresets.E_PRESET_TYPE.PT_TARGET);
        }

        public void Dispose()
        {
            // GetWatchList may return null, which is treated as an empty list. Any watch whose
            // name contains the suffix is removed, including clones named "Copy of ...".
            CarbonIntWatches watches = new CarbonIntWatches();
            foreach (CarbonIntWatches.WATCH_DESCRIPTOR watch in watches.GetWatchList(Server) ?? new CarbonIntWatches.WATCH_DESCRIPTOR[0])
                if (watch.str_WatchName.Contains(folder.Substring(folder.Length - 8)))
                    watches.DeleteWatch(Server, watch);
            // The watches are deleted first because Server reads the manager's current server,
            // which is no longer usable once the manager is shut down.
            AdminStart.Shutdown(manager);
            Directory.Delete(folder, true);
        }

        string Server
        {
            get { return manager.m_strCurrentServer; }
        }

        // Watch names carry the test's folder suffix, so the clean-up finds them.
        string Name(string name)
        {
            // For example, with a folder ending in "0f1e2d3c", Name("News") gives "News 0f1e2d3c".
            return name + " " + folder.Substring(folder.Length - 8);
        }

        static T Field<T>(object owner, string name)
        {
            // GetField returns null for an unknown name, so a misspelt field shows up as a
            // NullReferenceException, and a wrong T shows up as an InvalidCastException.
            return (T)owner.GetType().GetField(name, Private).GetValue(owner);
        }

        /// <summary>
        /// These fixed page values are what the round-trip test expects back: priority 7, three
        /// flags set, 12 segments, include "*.mov" and exclude "*.tmp".
        /// </summary>
        static CarbonIntWatches.COneWatch WatchPage(string name, string path)
        {
            CarbonIntWatches.COneWatch one = new CarbonIntWatches.COneWatch();
            one.strWatchName = name;
            one.strWatchFolder = path;
            one.iPriority = 7;
            one.bWatchSub = true;
            one.bAppendSubFolder = true;
            one.bAllowGridEncoding = true;
            one.iNrOfSegments = 12;
            one.strFileInclusionList = "*.mov";
            one.strFileExclusionList = "*.tmp";
            return one;
        }

        AddEditWatch OpenDialog(CarbonIntWatches.CCompleteWatch watch)
        {
            AddEditWatch dlg = new AddEditWatch(manager, watch, Server, true);
            // Show, rather than ShowDialog, keeps the test running. DoEvents then processes the
            // pending messages so the dialog's load handling has run before any page is touched.
            dlg.Show();
            Application.DoEvents();
            return dlg;
        }

        // Clicks the leaf's add node, fills its new page and commits it as the hidden Update does.
        static void AddThroughNewPage(CWatchLeaf leaf, Action<Form_TabFormBaseClass> fill)
        {
            // Selecting a leaf's add node makes the dialog move the selection to that leaf's new
            // node, which the next line checks before the fill action edits the new page.
            leaf.m_node_Add.TreeView.SelectedNode = leaf.m_node_Add;
            Assert.Same(leaf.m_node_New, leaf.m_node_New.TreeView.SelectedNode);
            fill(leaf.m_NewForm);
            // A refused commit fails the test and reports the page's own error text.
            Assert.True(leaf.m_NewForm.CommitChange(null, EventArgs.Empty), leaf.m_NewForm.strErrMsg);
        }

        static AddEditWatch.CTargetNodeContainer AddTarget(AddEditWatch dlg, string preset, string outFolder)
        {
            CWatchLeaf targets = Field<AddEditWatch.CTargetWorkset>(dlg, "m_target_data").m_TargetLeaf;
            CarbonIntWatches.COneTargetContainer target = new CarbonIntWatches.COneTargetContainer();
            target.strGUID = preset;
            target.strFolder = outFolder;
            target.strLocalFileName = "%s_web";
            target.strTargetTags = "web";
            AddThroughNewPage(targets, page => ((Form_TabTarget)page).InitFormFromContainer(target));
            // The committed target is read as the second-to-last child of the target root, because
            // the last child is the leaf's entry for the next new target. The node's Tag holds the
            // target's container.
            return (AddEditWatch.CTargetNodeContainer)targets.m_node_Root.Nodes[targets.m_node_Root.Nodes.Count - 2].Tag;
        }

        // Presses Save and answers each message box with OK; returns the messages shown.
        static List<string> Save(AddEditWatch dlg)
        {
            // PerformClick runs the save handler synchronously, so any message box it shows would
            // block here; AnswerMessageBoxes clicks OK on each one and collects its text.
            return AnswerMessageBoxes(DialogResult.OK, () => Field<Button>(dlg, "btnSaveWatch").PerformClick());
        }

        // What the add button does after a saved dialog: submit, then refresh the watch list.
        string SubmitAndRefresh(CarbonIntWatches.CCompleteWatch watch)
        {
            // Submitting alone does not change the window. Refresh reloads the list, and Row waits
            // until the watch's row has its details before the server GUID is read from it.
            new CarbonIntWatches().SubmitWatchStruct(Server, watch, null);
            Refresh();
            return Row(watch.m_OneWatch.strWatchName).watch_descriptor.str_guid;
        }

        void Refresh()
        {
            // Invokes the window's private watch-list update with no arguments. Row and RowItem
            // then wait for the rows it produces.
            typeof(CarbonManager).GetMethod("ServerChangeThread_UpdateWatches", Private).Invoke(manager, null);
        }

        // The list row of the watch once its details have loaded.
        CarbonIntWatches.WATCH_ITEM Row(string name)
        {
            ListViewItem row = null;
            // The predicate is re-evaluated until WaitFor reports success. A row only counts once
            // its Tag is a WATCH_ITEM; otherwise the test fails and names the missing watch.
            Assert.True(AdminStart.WaitFor(() =>
            {
                // Column 1 holds the watch name; rows are matched on the exact text, suffix
                // included.
                row = manager.tabWatches_WatchListView.Items.Cast<ListViewItem>().FirstOrDefault(i => i.SubItems[1].Text == name);
                return row != null && row.Tag is CarbonIntWatches.WATCH_ITEM;
            }), "no row for " + name);
            return (CarbonIntWatches.WATCH_ITEM)row.Tag;
        }

        ListViewItem RowItem(string name)
        {
            // Waits through Row first, then returns the ListViewItem itself, because callers need
            // to set its Selected or Checked state.
            Row(name);
            return manager.tabWatches_WatchListView.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == name);
        }

        // A watch with one target and one file retrieval, stored as the dialog would store it.
        string CreateWatch(string name)
        {
            CarbonIntWatches.CCompleteWatch watch = new CarbonIntWatches.CCompleteWatch();
            watch.m_OneWatch = WatchPage(name, Path.Combine(folder, "watch"));
            // Uses the first target preset and the first audio filter preset, so the server needs
            // at least one of each, or the indexing throws. The edit test later checks that this
            // audio filter survives an edit.
            watch.m_Targets = new[] { new CarbonIntWatches.COneTargetContainer { strGUID = manager.m_TargetPresets[0].str_guid, strFolder = Path.Combine(folder, "out"), strLocalFileName = "%s",
                m_TargetFilters = new CarbonIntWatches.CFilterCollection { m_AudioFilters = new[] { new CarbonIntWatches.CSingleFilter { strGUID = manager.m_AFilterPresets[0].str_guid } } } } };
            // One file retrieval from the "in" folder, polled every 30 with wildcard "*".
            CarbonIntWatches.CRetrievalSharedSettings settings = new CarbonIntWatches.CRetrievalSharedSettings { iWatchInterval = 30, str_WildCard = "*" };
            watch.m_FileRetrievals = new[] { new CarbonIntWatches.CFileRetrieval { strSourceFolder = Path.Combine(folder, "in"), cSharedSettings = settings } };
            return SubmitAndRefresh(watch);
        }

        [Fact]
        public void NewWatchSavedThroughTheDialogReachesTheServerAndReadsBackTheSame()
        {
            // The first video filter preset is used below, so at least one must exist.
            string preset = manager.m_TargetPresets[0].str_guid;
            string filter = manager.m_VFilterPresets[0].str_guid;
            string ruleGuid, title, desc, args, dll;
            // Takes the first CML rule the library lists; its GUID and DLL are what the saved rule
            // is compared with.
            Assert.True(NexusDLL.CMLRuleGetRule(0, out ruleGuid, out title, out desc, out args, out dll));

            AddEditWatch dlg = OpenDialog(new CarbonIntWatches.CCompleteWatch());
            // The second argument is passed as false; the watch page gets the fixed values from
            // WatchPage.
            dlg.FillWatchPage(WatchPage(Name("News"), Path.Combine(folder, "watch")), false);

            AddEditWatch.CTargetNodeContainer target = AddTarget(dlg, preset, Path.Combine(folder, "out"));
            // The target's notify slot 1 is the one whose email notifiers come back under
            // m_CompletedNotifiers, as the read-back further down shows.
            AddThroughNewPage(target.m_notify_data[1].m_NotifyEmail, page => ((Form_TabNotifyEmail)page).InitFormFromContainer(
                new CarbonIntWatches.CNotifyEmail { strReceipient = "ops@example.org", strSubject = "Done", strBody = "%s is ready" }));
            AddThroughNewPage(target.m_filter_data.m_VFilter, page => ((Form_TabFilters)page).InitFormFromContainer(
                new CarbonIntWatches.CSingleFilter { strGUID = filter }));
            // The retrieval workset is a private dialog field, so it is fetched by name, like the
            // rule workset below.
            AddThroughNewPage(Field<AddEditWatch.CRetrievalWorkset>(dlg, "m_retrieval_data").m_RetrieveFile, page => ((Form_TabRetrieveFile)page).InitFormFromContainer(
                new CarbonIntWatches.CFileRetrieval { strSourceFolder = Path.Combine(folder, "in"), strShareUser = "", strSharePassword = "",
                    cSharedSettings = new CarbonIntWatches.CRetrievalSharedSettings { bWatchSubFolders = true, iWatchInterval = 45, iMinFileSizeKB = 10, str_WildCard = "*.mxf" } }));
            AddThroughNewPage(Field<AddEditWatch.CRuleWorkset>(dlg, "m_rule_data").m_RuleLeaf, page => ((Form_TabRule)page).InitFormFromContainer(
                new CarbonIntWatches.CWatchRule { strRuleGUID = ruleGuid, strDLL = dll, strRuleArguments = "a||1" }));

            // A save with no message boxes, followed by the closed-to-save flag, means the dialog
            // accepted the watch; only then is GetResultWatch submitted.
            Assert.Empty(Save(dlg));
            Assert.True(dlg.m_closedToSave);
            string guid = SubmitAndRefresh(dlg.GetResultWatch());

            CarbonIntWatches.CCompleteWatch back = new CarbonIntWatches().GetWatchStruct(Server, guid);
            Assert.Equal(Name("News"), back.m_OneWatch.strWatchName);
            Assert.Equal(Path.Combine(folder, "watch"), back.m_OneWatch.strWatchFolder);
            // Packing the seven values into object arrays lets one assertion compare the whole
            // page, with ints and bools boxed on both sides.
            Assert.Equal(new object[] { 7, true, true, true, 12, "*.mov", "*.tmp" }, new object[] { back.m_OneWatch.iPriority, back.m_OneWatch.bWatchSub,
                back.m_OneWatch.bAppendSubFolder, back.m_OneWatch.bAllowGridEncoding, back.m_OneWatch.iNrOfSegments, back.m_OneWatch.strFileInclusionList, back.m_OneWatch.strFileExclusionList });

            CarbonIntWatches.COneTargetContainer t = Assert.Single(back.m_Targets);
            Assert.Equal(new[] { preset, Path.Combine(folder, "out"), "%s_web", "web" }, new[] { t.strGUID, t.strFolder, t.strLocalFileName, t.strTargetTags });
            CarbonIntWatches.CNotifyEmail mail = Assert.Single(t.m_CompletedNotifiers.m_NotifyEmail);
            Assert.Equal(new[] { "ops@example.org", "Done", "%s is ready" }, new[] { mail.strReceipient, mail.strSubject, mail.strBody });
            Assert.Equal(filter, Assert.Single(t.m_TargetFilters.m_VideoFilters).strGUID);

            CarbonIntWatches.CFileRetrieval r = Assert.Single(back.m_FileRetrievals);
            Assert.Equal(Path.Combine(folder, "in"), r.strSourceFolder);
            Assert.Equal(new object[] { true, 45, 10, "*.mxf" }, new object[] { r.cSharedSettings.bWatchSubFolders, r.cSharedSettings.iWatchInterval, r.cSharedSettings.iMinFileSizeKB, r.cSharedSettings.str_WildCard });

            CarbonIntWatches.CWatchRule rule = Assert.Single(back.m_WatchRules);
            Assert.Equal(new[] { ruleGuid, "a||1" }, new[] { rule.strRuleGUID, rule.strRuleArguments });
            // Only the file name of the rule's DLL is compared, because the stored path may join
            // the folder differently from the path the library reported.
            Assert.EndsWith(Path.GetFileName(dll), rule.strDLL);
        }

        [Fact]
        public void EditThroughTheDialogKeepsTheGuid()
        {
            string guid = CreateWatch(Name("Edit"));
            // The row count taken before the edit shows later that the edit replaced the watch
            // rather than adding one.
            int count = manager.tabWatches_WatchListView.Items.Count;

            CarbonIntWatches.CCompleteWatch watch = new CarbonIntWatches().GetWatchStruct(Server, guid);
            AddEditWatch dlg = OpenDialog(watch);
            // Only the name is changed, so the retrieval and the audio filter from CreateWatch
            // must survive the dialog round trip unchanged.
            Field<TextBox>(dlg, "edtWatchName").Text = Name("Edited");
            Assert.Empty(Save(dlg));
            Assert.True(dlg.m_closedToSave);

            // What the edit handler does with the saved dialog.
            ListViewItem row = RowItem(Name("Edit"));
            // Passing the old GUID together with the row and its checked state makes the submit
            // update the existing watch rather than create a new one.
            new CarbonIntWatches().SubmitWatchStructWithPrevCheckedStatus(Server, dlg.GetResultWatch(), guid, row, row.Checked);
            Refresh();

            // The renamed row carries the original GUID, which shows the edit kept the watch's
            // identity.
            Assert.Equal(guid, Row(Name("Edited")).watch_descriptor.str_guid);
            Assert.Equal(count, manager.tabWatches_WatchListView.Items.Count);
            CarbonIntWatches.CCompleteWatch back = new CarbonIntWatches().GetWatchStruct(Server, guid);
            Assert.Equal(Path.Combine(folder, "in"), Assert.Single(back.m_FileRetrievals).strSourceFolder);
            Assert.Equal(manager.m_AFilterPresets[0].str_guid, Assert.Single(Assert.Single(back.m_Targets).m_TargetFilters.m_AudioFilters).strGUID);
        }

        [Fact]
        public void CloneCopiesTheWatchDisabledAndDeleteRemovesIt()
        {
            string name = Name("Clone");
            CreateWatch(name);

            // The selection is cleared after each clone so that the second pass clones the
            // original again; the second copy then gets the "(1)" form of the name.
            for (int i = 0; i < 2; i++)
            {
                RowItem(name).Selected = true;
                AdminStart.Handler(manager, "cloneToolStripMenuItem_Click", EventArgs.Empty);
                manager.tabWatches_WatchListView.SelectedItems.Clear();
            }
            CarbonIntWatches.WATCH_ITEM copy = Row("Copy of " + name);
            CarbonIntWatches.WATCH_ITEM second = Row("Copy of (1) " + name);
            // A clone starts disabled, but keeps the original's single target and single
            // retrieval.
            Assert.False(copy.bEnabled);
            Assert.Equal(new[] { 1, 1 }, new[] { copy.i_nrOfTargets, copy.i_noOfRetrievals });

            RowItem("Copy of " + name).Selected = true;
            RowItem("Copy of (1) " + name).Selected = true;
            // Both copies are selected, so a single confirmation lists both names joined by ", ",
            // and answering Yes deletes both.
            List<string> asked = AnswerMessageBoxes(DialogResult.Yes, () => AdminStart.Handler(manager, "deleteToolStripMenuItem_Click", EventArgs.Empty));
            Assert.Contains("Copy of " + name + ", Copy of (1) " + name, Assert.Single(asked));
            Assert.DoesNotContain(new CarbonIntWatches().GetWatchList(Server), w => w.str_guid == copy.watch_descriptor.str_guid || w.str_guid == second.watch_descriptor.str_guid);
            Assert.DoesNotContain(manager.tabWatches_WatchListView.Items.Cast<ListViewItem>(), i => i.SubItems[1].Text.StartsWith("Copy of"));
            // The original watch must still have its row after the copies are gone.
            Row(name);
        }

        // Each row gets its cells before it goes into the sorted list; before, a refill sorted by
        // Name stopped at the second row and left it blank.
        [Fact]
        public void RefillWhileSortedByNameKeepsEveryRowWithItsName()
        {
            foreach (string name in new[] { "Sport", "News", "Archive" })
                CreateWatch(Name(name));
            ListView list = manager.tabWatches_WatchListView;
            // Calls ListView's protected OnColumnClick for column 1, which raises ColumnClick so
            // the window's sort-by-name handling runs before the refill.
            typeof(ListView).GetMethod("OnColumnClick", Private).Invoke(list, new object[] { new ColumnClickEventArgs(1) });
            Refresh();

            // Compares every name the server lists with every row's name, sorted ordinally on both
            // sides. A row without a second cell counts as "", so a blank row makes the sequences
            // differ.
            Assert.Equal(new CarbonIntWatches().GetWatchList(Server).Select(w => w.str_WatchName).OrderBy(n => n, StringComparer.Ordinal),
                list.Items.Cast<ListViewItem>().Select(i => i.SubItems.Count > 1 ? i.SubItems[1].Text : "").OrderBy(n => n, StringComparer.Ordinal));
        }

        [Fact]
        public void UntickingTheActiveBoxDisablesTheWatch()
        {
            string name = Name("Enable");
            string guid = CreateWatch(name);
            Assert.True(Row(name).bEnabled);

            // Setting Checked raises the list's check events, and the window's handler enables or
            // disables the watch on the server; each state is then read back from the server's
            // details.
            RowItem(name).Checked = false;
            Assert.False(new CarbonIntWatches().GetWatchDetails(Server, new[] { Row(name).watch_descriptor })[0].bEnabled);
            RowItem(name).Checked = true;
            Assert.True(new CarbonIntWatches().GetWatchDetails(Server, new[] { Row(name).watch_descriptor })[0].bEnabled);
        }

        [Fact]
        public void DetailViewShowsTheWatchAndRetrievalStatus()
        {
            string name = Name("Status");
            string guid = CreateWatch(name);

            // Fills the detail view with the watch's key and value rows; Detail reads one row by
            // its key.
            manager.GetWatchKLVs(Server, guid, manager.tabWatches_DetailView);
            Assert.Equal("Listening to File System notifiers", Detail("Watch Status"));
            Assert.Equal("Waiting for next Enumeration", Detail("Retrieval 1 Status"));

            // The watch is disabled through the API rather than the list, then the details are
            // loaded again to see the changed status text.
            new CarbonIntWatches().EnableWatch(Server, Row(name).watch_descriptor, false);
            manager.GetWatchKLVs(Server, guid, manager.tabWatches_DetailView);
            Assert.Equal("Stopped (shutting down)", Detail("Watch Status"));
        }

        string Detail(string key)
        {
            // Items[key] finds an item by its Name; an absent key returns null, so the SubItems
            // access throws.
            return manager.tabWatches_DetailView.Items[key].SubItems[1].Text;
        }

        [Fact]
        public void SaveWithoutTargetIsRefused()
        {
            AddEditWatch dlg = OpenDialog(new CarbonIntWatches.CCompleteWatch());
            dlg.FillWatchPage(WatchPage(Name("NoTarget"), Path.Combine(folder, "watch")), false);

            // The refusal is the only message shown; the dialog stays open and unsaved, so the
            // test closes it itself.
            Assert.Equal(new[] { "Please add at least one target before saving the watch" }, Save(dlg));
            Assert.False(dlg.m_closedToSave);
            Assert.True(dlg.Visible);
            dlg.Close();
        }

        // Leaving a new page untouched drops its node; before, the node stayed in the tree (Mono's
        // TreeView.Nodes.Remove does not reach child nodes) and the save sent an empty notifier.
        [Fact]
        public void NewPageLeftUntouchedAddsNothingToTheSavedWatch()
        {
            AddEditWatch dlg = OpenDialog(new CarbonIntWatches.CCompleteWatch());
            dlg.FillWatchPage(WatchPage(Name("Untouched"), Path.Combine(folder, "watch")), false);
            AddTarget(dlg, manager.m_TargetPresets[0].str_guid, Path.Combine(folder, "out"));

            // Slot 0 of the watch's source notifiers holds the email leaf that is opened and then
            // left here.
            CWatchLeaf mail = Field<AddEditWatch.CNotifyWorkset[]>(dlg, "m_source_notify_data")[0].m_NotifyEmail;
            mail.m_node_Add.TreeView.SelectedNode = mail.m_node_Add;
            // Selecting the tree's first root node moves away from the new page without filling
            // it.
            mail.m_node_Add.TreeView.SelectedNode = mail.m_node_Add.TreeView.Nodes[0];

            Assert.Empty(Save(dlg));
            // The saved watch has no source email notifier, so the untouched page added nothing.
            Assert.Empty(dlg.GetResultWatch().m_StartSourceNotifiers.m_NotifyEmail);
        }

        // A new target page starts empty, also after a target was added through it.
        [Fact]
        public void NewTargetPageStartsWithoutTheTagsOfTheLastTarget()
        {
            AddEditWatch dlg = OpenDialog(new CarbonIntWatches.CCompleteWatch());
            AddTarget(dlg, manager.m_TargetPresets[0].str_guid, Path.Combine(folder, "out"));
            CWatchLeaf targets = Field<AddEditWatch.CTargetWorkset>(dlg, "m_target_data").m_TargetLeaf;

            targets.m_node_Add.TreeView.SelectedNode = targets.m_node_Add;
            // The previous target had the tag "web"; the new page's tags box must not carry it
            // over.
            Assert.Equal("", Field<TextBox>(targets.m_NewForm, "editTargetTags").Text);
            dlg.Close();
        }

        // A watch given without some of its parts: no FTP or server retrievals, a rule without
        // its library (shown by its GUID).
        [Fact]
        public void DialogOpensAWatchWithSomePartsMissing()
        {
            string ruleGuid, title, desc, args, dll;
            Assert.True(NexusDLL.CMLRuleGetRule(0, out ruleGuid, out title, out desc, out args, out dll));
            CarbonIntWatches.CCompleteWatch watch = new CarbonIntWatches.CCompleteWatch();
            watch.m_OneWatch = WatchPage(Name("Parts"), Path.Combine(folder, "watch"));
            watch.m_FileRetrievals = new[] { new CarbonIntWatches.CFileRetrieval { strSourceFolder = Path.Combine(folder, "in"), strShareUser = "", strSharePassword = "",
                cSharedSettings = new CarbonIntWatches.CRetrievalSharedSettings { iWatchInterval = 30, str_WildCard = "*" } } };
            watch.m_WatchRules = new[] { new CarbonIntWatches.CWatchRule { strRuleGUID = ruleGuid, strRuleArguments = "" } };

            AddEditWatch dlg = OpenDialog(watch);
            // The file retrieval tree has two children: the one retrieval, plus the leaf's entry
            // for a new retrieval.
            Assert.Equal(2, Field<AddEditWatch.CRetrievalWorkset>(dlg, "m_retrieval_data").m_RetrieveFile.m_node_Root.Nodes.Count);
            // The rule was given without a DLL, so its node shows the rule GUID as its text.
            Assert.Equal(ruleGuid, Field<AddEditWatch.CRuleWorkset>(dlg, "m_rule_data").m_RuleLeaf.m_node_Root.Nodes[0].Text);
            dlg.Close();
        }

        // The tree's context menu deletes an item with its node and its rows in the list pages.
        [Fact]
        public void DeleteFromTheTreeRemovesTheItem()
        {
            AddEditWatch dlg = OpenDialog(new CarbonIntWatches.CCompleteWatch());
            dlg.FillWatchPage(WatchPage(Name("TreeDelete"), Path.Combine(folder, "watch")), false);
            AddEditWatch.CTargetNodeContainer target = AddTarget(dlg, manager.m_TargetPresets[0].str_guid, Path.Combine(folder, "out"));
            CWatchLeaf web = target.m_notify_data[0].m_NotifyWeb;
            // Two web notifiers are added under the target's slot 0, which the save puts into
            // m_StartNotifiers.
            AddThroughNewPage(web, page => ((Form_TabNotifyWeb)page).InitFormFromContainer(new CarbonIntWatches.CNotifyWeb { strURL = "http://a/" }));
            AddThroughNewPage(web, page => ((Form_TabNotifyWeb)page).InitFormFromContainer(new CarbonIntWatches.CNotifyWeb { strURL = "http://b/" }));

            TreeNode first = web.m_node_Root.Nodes[0];
            web.m_node_Root.TreeView.SelectedNode = first;
            // The context menu is shown so that its delete item can be clicked; the item acts on
            // the selected node.
            Field<ContextMenuStrip>(dlg, "contextTreeView").Show(dlg, 0, 0);
            Field<ToolStripMenuItem>(dlg, "deleteToolStripMenuItem").PerformClick();

            // A removed node has no TreeView; the remaining children are the second notifier and
            // the new-entry node.
            Assert.Null(first.TreeView);
            Assert.Equal(new[] { "http://b/", "<New Web Notifier>" }, web.m_node_Root.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Empty(Save(dlg));
            Assert.Equal("http://b/", Assert.Single(dlg.GetResultWatch().m_Targets[0].m_StartNotifiers.m_NotifyWeb).strURL);
        }

        // Deleting a target takes its whole branch: each child node, with its own children.
        [Fact]
        public void DeleteOfATargetRemovesItsWholeBranch()
        {
            AddEditWatch dlg = OpenDialog(new CarbonIntWatches.CCompleteWatch());
            dlg.FillWatchPage(WatchPage(Name("TargetDelete"), Path.Combine(folder, "watch")), false);
            AddTarget(dlg, manager.m_TargetPresets[0].str_guid, Path.Combine(folder, "out"));
            AddTarget(dlg, manager.m_TargetPresets[0].str_guid, Path.Combine(folder, "in"));
            TreeNode first = Field<AddEditWatch.CTargetWorkset>(dlg, "m_target_data").m_TargetLeaf.m_node_Root.Nodes[0];

            first.TreeView.SelectedNode = first;
            Field<ContextMenuStrip>(dlg, "contextTreeView").Show(dlg, 0, 0);
            Field<ToolStripMenuItem>(dlg, "deleteToolStripMenuItem").PerformClick();

            Assert.Null(first.TreeView);
            // The deleted target node has lost its own children as well, not only its place in the
            // tree.
            Assert.Empty(first.Nodes);
            Assert.Empty(Save(dlg));
            // Only the second target, whose folder is "in", is left in the saved watch.
            Assert.Equal(Path.Combine(folder, "in"), Assert.Single(dlg.GetResultWatch().m_Targets).strFolder);
        }

        static List<string> AnswerMessageBoxes(DialogResult answer, Action action)
        {
            List<string> shown = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            // The timer ticks on the UI thread, and it keeps ticking while a message box's own
            // message loop runs inside action. Every 50 ms it handles any box that is showing.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    // MessageBoxForm is matched by type name only. handled.Add turns false for a
                    // box already seen, so a box still open on a later tick is not recorded twice.
                    // ToList takes a snapshot because clicking closes forms while OpenForms is
                    // being enumerated.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && handled.Add(f)).ToList())
                    {
                        shown.Add((string)box.GetType().GetField("msgbox_text", Private).GetValue(box));
                        // The button is found by its text with any "&" mnemonic removed, so
                        // DialogResult.OK matches "OK" and DialogResult.Yes matches "Yes"; First
                        // throws if the box has no such button.
                        box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == answer.ToString()).PerformClick();
                    }
                };
                timer.Start();
                action();
            }
            // If action shows no message box, the list is empty; disposing the timer at the end of
            // the using block stops it.
            return shown;
        }
    }
}

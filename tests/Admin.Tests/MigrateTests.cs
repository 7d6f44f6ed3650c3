/*
 * Exercises CMigrateCarbon.MigrateToCarbon3 against the SQL server that the class fixture starts
 * from pcs.xml, and against the watch server at 127.0.0.1. Each test's constructor clears the
 * registry key that the migration reads and writes, then submits two current watches.
 * SetUpPreviousVersion then writes the Migrated flag and notification texts that mark a previous
 * install. Migrate runs the migration on the test thread while a WinForms timer reads and answers
 * each message box. The tests check both the texts shown and the watches afterwards, through
 * GetWatchStruct and a raw WatchCommand query. Dispose deletes the key again, so no test sees
 * another's flag.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using cs_wfapp;
using SqlServerStub;
using Xunit;

namespace Admin.Tests
{
    /// <summary>
    /// The migration of the previous version's watch folders (menu "migrate"): its database is the SQL
    /// stand-in on 127.0.0.1:1433 (the "(local)" the code names), with the watch folders of pcs.xml.
    /// </summary>
    public class MigrateTests : IClassFixture<MigrateTests.PreviousDatabase>, IDisposable
    {
        /// <summary>
        /// HKLM key holding the Migrated flag and the NotificationEmails subkey. The constructor
        /// and Dispose delete its whole tree, so each test starts with no previous version.
        /// </summary>
        const string WebKey = "SOFTWARE\\Lorridex\\CarbonServer\\Webinterface";
        /// <summary>
        /// GUIDs under which the two current watches are submitted. The assertions show the
        /// migration rewriting the watches stored under them.
        /// </summary>
        const string News = "{6E0C5B1A-3F2D-4C8E-9A71-2B4D8E6F1A01}", Archive = "{6E0C5B1A-3F2D-4C8E-9A71-2B4D8E6F1A02}";
        /// <summary>
        /// ServerGUID expected on the first upload task of the migrated news watch's second target.
        /// </summary>
        const string FtpServerGuid = "{F3BCBFC6-5B8E-446d-A3F2-B44052E82189}";
        const string Server = "127.0.0.1";

        // Windows authentication reaches the stand-in through gss-ntlmssp, which takes the
        // user from the file that NTLM_USER_FILE names.
        public sealed class PreviousDatabase : IDisposable
        {
            /// <summary>
            /// SQL server on port 1433 serving the rows of pcs.xml from the output folder. All
            /// tests of the class share it through IClassFixture.
            /// </summary>
            readonly SqlServerStandIn sql;
            /// <summary>
            /// Temporary file holding the single NTLM user. Dispose deletes it.
            /// </summary>
            readonly string users = Path.GetTempFileName();

            public PreviousDatabase()
            {
                File.WriteAllText(users, "TESTDOMAIN:tester:secret\n");
                // Set before the SQL server starts and before any connection opens, so the
                // authentication layer finds the file.
                Environment.SetEnvironmentVariable("NTLM_USER_FILE", users);
                sql = new SqlServerStandIn(1433, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pcs.xml"));
                sql.Start();
            }

            public void Dispose()
            {
                // Pooled connections are cleared before the server is disposed, so none stays
                // attached to it.
                SqlConnection.ClearAllPools();
                sql.Dispose();
                File.Delete(users);
            }
        }

        public MigrateTests()
        {
            // The value is discarded. The read makes sure the shared server exists before
            // SubmitWatch calls 127.0.0.1.
            _ = AdminServer.Shared;
            // With false, no exception is thrown when the key is absent.
            Registry.LocalMachine.DeleteSubKeyTree(WebKey, false);
            // The current server: the news folder with two targets, the archive with one (of two).
            SubmitWatch(News, "News 3.x", 2);
            // Archive gets one target only, so one target of the previous archive has no
            // counterpart. That is the "1 targets ... could not be migrated" line checked below.
            SubmitWatch(Archive, "Archive 3.x", 1);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(WebKey, false);
        }

        /// <summary>
        /// Builds a watch with the given number of targets, each with a preset GUID numbered from
        /// 0, and submits it under guid. The first target carries a completion e-mail, so the test
        /// can see the migration replace it. targets must be at least 1, because m_Targets[0] is
        /// set.
        /// </summary>
        static void SubmitWatch(string guid, string name, int targets)
        {
            var watch = new CarbonIntWatches.CCompleteWatch
            {
                m_OneWatch = new CarbonIntWatches.COneWatch { strWatchName = name, strWatchFolder = "/watch/" + name, iPriority = 5 },
                m_Targets = Enumerable.Range(0, targets).Select(i => new CarbonIntWatches.COneTargetContainer { strGUID = "{PRESET-" + i + "}" }).ToArray()
            };
            watch.m_Targets[0].m_CompletedNotifiers = new CarbonIntWatches.CNotifiers
            {
                m_NotifyEmail = new[] { new CarbonIntWatches.CNotifyEmail { strReceipient = "old@example.test" } }
            };
            new CarbonIntWatches().SubmitWatchStruct(Server, watch, guid);
        }

        /// <summary>
        /// Writes the registry state of a previous install: the Migrated DWORD (0 for a
        /// never-migrated install, 1 for an earlier run) and the notification texts. StartBody
        /// holds a literal backslash-n, which the first test expects back as CRLF.
        /// </summary>
        static void SetUpPreviousVersion(int migrated)
        {
            using (RegistryKey web = Registry.LocalMachine.CreateSubKey(WebKey))
            {
                web.SetValue("Migrated", migrated, RegistryValueKind.DWord);
                using (RegistryKey mails = web.CreateSubKey("NotificationEmails"))
                {
                    mails.SetValue("StartSubject", "Started");
                    mails.SetValue("StartBody", "Job started\\nfor the web");
                    mails.SetValue("CompletionSubject", "Done");
                    mails.SetValue("ErrorSubject", "Failed");
                    mails.SetValue("ErrorBody", "Job failed");
                }
            }
        }

        // Runs the migration on this thread; a timer answers each message box it shows as a user
        // would: questions with the next of the answers, notes with OK. Returns the texts shown.
        static List<string> Migrate(params DialogResult[] answers)
        {
            var shown = new List<string>();
            // Boxes already answered. HashSet.Add returns false for them, so a box still closing
            // on a later tick is not read or clicked twice.
            var handled = new HashSet<Form>();
            var next = new Queue<DialogResult>(answers);
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Boxes are recognised by the type name MessageBoxForm. ToList copies the
                    // matches first, because clicking a button closes the form and changes
                    // OpenForms during the loop.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && handled.Add(f)).ToList())
                    {
                        // The shown text is read by reflection from the private field msgbox_text.
                        shown.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        var buttons = box.Controls.OfType<Button>().ToList();
                        // A box with one button is a note and gets OK. A question takes the next
                        // queued answer, or No once the queue is empty. For example, Migrate(Yes)
                        // answers a second question with No.
                        DialogResult answer = buttons.Count == 1 ? DialogResult.OK : next.Count > 0 ? next.Dequeue() : DialogResult.No;
                        // The & of a mnemonic is removed before comparing with the DialogResult
                        // name. First throws if no button matches.
                        buttons.First(b => b.Text.Replace("&", "") == answer.ToString()).PerformClick();
                    }
                };
                timer.Start();
                // Blocks until the migration returns. The timer still fires because each message
                // box runs a modal message loop on this thread.
                CMigrateCarbon.MigrateToCarbon3(Server);
            }
            return shown;
        }

        /// <summary>
        /// Sends a raw WatchCommand Query and returns the Reply/Watch element. The first test uses
        /// it to read the upload module's ServerGUID.
        /// </summary>
        static XmlElement QueryWatch(string guid)
        {
            Assert.True(CarbonDLLIntClass.CallCarbonAPI(Server, "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"WatchCommand\"><WatchCommand Command=\"Query\" GUID=\"" + guid + "\" /></cnpsXML>", out string reply));
            var doc = new XmlDocument();
            doc.LoadXml(reply);
            return (XmlElement)doc.SelectSingleNode("Reply/Watch");
        }

        [Fact]
        public void Migrate_UpdatesTheWatchesOfTheCurrentServerAndReportsHowManyWereMigrated()
        {
            // Migrated 0 marks an install that was never migrated, so no warning about an earlier
            // run is expected.
            SetUpPreviousVersion(0);

            // One Yes answers the first question. The final report has a single button and gets
            // OK.
            List<string> shown = Migrate(DialogResult.Yes);

            Assert.Equal(2, shown.Count);
            Assert.Contains("modify your watch folders", shown[0]);
            // Of News, Archive and Sports the current server has the first two; the archive's
            // second target is missing there.
            Assert.StartsWith("2 out of 3 Carbon Server 2.x watch folders were migrated successfully.", shown[1]);
            Assert.Contains("\r\n1 targets of watch folders could not be migrated", shown[1]);
            Assert.Contains("\r\n1 watch folders could not be migrated", shown[1]);
            // After a run the flag is 1, which makes a later run warn and ask again, as in the
            // last test.
            using (RegistryKey web = Registry.LocalMachine.OpenSubKey(WebKey))
                Assert.Equal(1, (int)web.GetValue("Migrated"));

            CarbonIntWatches.CCompleteWatch news = new CarbonIntWatches().GetWatchStruct(Server, News);
            Assert.Equal("Evening News", news.m_OneWatch.strWatchName);
            Assert.Equal("C:\\Clips\\news_intro.avi", news.m_OneWatch.strLeadingSource);
            Assert.Equal("C:\\Clips\\news_outro.avi", news.m_OneWatch.strTrailingSource);
            // Targets in TargetsNumber order (2, then 10): the first only replaces its completion e-mail.
            Assert.Equal("editor@example.test", news.m_Targets[0].m_CompletedNotifiers.m_NotifyEmail.Single().strReceipient);
            Assert.Equal("Done", news.m_Targets[0].m_CompletedNotifiers.m_NotifyEmail[0].strSubject);
            // The first target ends with no start e-mail and no server delivery. Only the second
            // target receives the registry start text, with its backslash-n turned into CRLF.
            Assert.Null(news.m_Targets[0].m_StartNotifiers.m_NotifyEmail);
            Assert.Empty(news.m_Targets[0].m_ServerDelivery);
            CarbonIntWatches.CNotifyEmail start = news.m_Targets[1].m_StartNotifiers.m_NotifyEmail.Single();
            Assert.Equal(new[] { "start@example.test", "Started", "Job started\r\nfor the web" }, new[] { start.strReceipient, start.strSubject, start.strBody });
            Assert.Equal("errors@example.test", news.m_Targets[1].m_ErrorNotifiers.m_NotifyEmail.Single().strReceipient);
            Assert.Equal("/web/news/high", news.m_Targets[1].m_ServerDelivery.Single().aiTargetFolder.stAssetID);
            // Path into the query reply: the second target (Module_1) and its first upload task.
            XmlElement upload = (XmlElement)QueryWatch(News).SelectSingleNode("Destinations/Module_1/PostconversionTasks/ServerUpload_0/ModuleData");
            Assert.Equal(FtpServerGuid, upload.GetAttribute("ServerGUID"));

            CarbonIntWatches.CCompleteWatch archive = new CarbonIntWatches().GetWatchStruct(Server, Archive);
            Assert.Equal("Archive", archive.m_OneWatch.strWatchName);
            // The archive's single target gets its error e-mail from the previous database.
            Assert.Equal("archive@example.test", archive.m_Targets.Single().m_ErrorNotifiers.m_NotifyEmail.Single().strReceipient);
        }

        [Fact]
        public void Migrate_WithoutThePreviousVersion_OnlyWarns()
        {
            // No answers are queued. Without the registry key only a one-button note is shown.
            List<string> shown = Migrate();

            Assert.Equal(new[] { "No prior version of Carbon Server 2.5 including its Web interface could be found." }, shown);
            // The news watch keeps its submitted name, so nothing was migrated.
            Assert.Equal("News 3.x", new CarbonIntWatches().GetWatchStruct(Server, News).m_OneWatch.strWatchName);
        }

        [Fact]
        public void Migrate_AfterAnEarlierMigration_AsksAgainAndStopsOnNo()
        {
            SetUpPreviousVersion(1);

            // Yes answers the first question and No answers the warning that follows. The watches
            // are then left unchanged.
            List<string> shown = Migrate(DialogResult.Yes, DialogResult.No);

            Assert.Equal(2, shown.Count);
            Assert.StartsWith("Warning: migration was attempted or performed already.", shown[1]);
            Assert.Equal("News 3.x", new CarbonIntWatches().GetWatchStruct(Server, News).m_OneWatch.strWatchName);
        }
    }
}

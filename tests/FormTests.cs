/*
 * Drives the main window frmMain through its controls and through private members reached by
 * reflection, against a local TestServer. The tests cover queueing a page's links into the grid,
 * downloading the ticked rows, select-all, the cells' context menus and the URL history file. The
 * assembly attribute turns off parallel runs because every test shares the history file beside the
 * binaries, the clipboard and the static configuration state. Each test builds its form through
 * ShowForm, and Dispose removes the form, the server, the history file and the destination folder.
 * Grid columns are used as 0 tick, 1 name, 2 status, 3 URL, 4 target.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MP3Downloader.Tests
{
    public class FormTests : IDisposable
    {
        // Mono's HttpUtility swaps ConfigurationManager's config system for System.Web's, which sees no
        // appSettings in the test's AppDomain: each new form gets the test's own settings back first.
        static readonly FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// This runs once, before any form exists, so it captures the configuration system that
        /// reads the test's own config; it stays null where ConfigurationManager has no such field.
        /// </summary>
        static readonly object clientConfigSystem = configSystem == null ? null : configSystem.GetValue(null);

        /// <summary>
        /// Tests seed the combo box by writing this file and read it back after a download; Dispose
        /// deletes it so the next test starts with no history.
        /// </summary>
        static readonly string history = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "URLHistory.txt");

        private readonly TestServer server = new TestServer();
        // Relative, as the settings' DownloadLocation is.
        private readonly string destination = "dest" + Guid.NewGuid().ToString("N");
        private frmMain form;

        public void Dispose()
        {
            if (form != null)
            {
                form.Dispose();
            }
            server.Dispose();
            // File.Delete does nothing when the file is absent, so tests that never wrote a
            // history get through here.
            File.Delete(history);
            // The folder only exists once a test or a download has created it.
            if (Directory.Exists(destination))
            {
                Directory.Delete(destination, true);
            }
        }

        /// <summary>
        /// A main window loaded as Application.Run loads it.
        /// </summary>
        private static frmMain ShowForm()
        {
            if (configSystem != null)
            {
                configSystem.SetValue(null, clientConfigSystem);
            }

            frmMain form = new frmMain();
            form.Show();
            return form;
        }

        private static T Get<T>(object target, string name)
        {
            // All three helpers look only at non-public instance members of the runtime type, so a
            // renamed field or method makes GetField or GetMethod return null and the call throws
            // NullReferenceException.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        private static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>
        /// Picks the URL, with the Destination, from the URL box's list and presses Queue.
        /// </summary>
        private DataGridView Queue(string url)
        {
            ComboBox urls = Get<ComboBox>(form, "cmbURL");
            // The item carries the destination folder, so the queued rows take their targets from
            // it rather than from the settings' Downloads.
            frmMain.MyComboBoxItem item = new frmMain.MyComboBoxItem(url, destination);
            urls.Items.Add(item);
            urls.SelectedItem = item;
            // PerformClick runs the handler synchronously, so the page has been fetched and the
            // grid filled when this returns.
            Get<Button>(form, "cmdScan").PerformClick();
            return Get<DataGridView>(form, "grdTracks");
        }

        private string Target(string relativePath)
        {
            // For example, "music/albums/two.mp3" becomes "dest<guid>\music\albums\two.mp3".
            return (destination + "/" + relativePath).Replace("/", "\\");
        }

        private static object[] Column(DataGridView grid, int index)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[index].Value).ToArray();
        }

        [Fact]
        public void StartLoadsDestinationAndUrlHistory()
        {
            // The second line is a URL and a folder split by a tab, the same layout the download
            // test reads back; the box shows the first entry.
            File.WriteAllLines(history, new[] { "http://127.0.0.1/first.html", "http://127.0.0.1/second.html\tother" });
            form = ShowForm();

            Assert.Equal("Downloads", Get<TextBox>(form, "txtTarget").Text);
            ComboBox urls = Get<ComboBox>(form, "cmbURL");
            Assert.Equal(2, urls.Items.Count);
            Assert.Equal("http://127.0.0.1/first.html", urls.Text);
        }

        [Fact]
        public void QueueListsEachFileOfTheSettingsExtensionsOnce()
        {
            form = ShowForm();
            DataGridView grid = Queue(server.Root + "music/index.html");

            // Of the page's eight links, notes.txt is dropped by extension and the second one.mp3
            // as a duplicate, and my%20song.mp3 is decoded, leaving six rows in link order.
            Assert.Equal(new object[] { "one.mp3", "my song.mp3", "root.mp3", "two.mp3", "three.mp3", "missing.mp3" }, Column(grid, 1));
            Assert.Equal(new object[] { server.Root + "music/one.mp3", server.Root + "music/my song.mp3", server.Root + "root.mp3",
                server.Root + "music/albums/two.mp3", server.Root + "music/albums/three.mp3", server.Root + "music/missing.mp3" }, Column(grid, 3));
            // Without folder structure every target sits directly in the destination.
            Assert.Equal(new object[] { Target("one.mp3"), Target("my song.mp3"), Target("root.mp3"), Target("two.mp3"), Target("three.mp3"), Target("missing.mp3") }, Column(grid, 4));
            Assert.All(Column(grid, 0), ticked => Assert.Equal(true, ticked));

            // A site URL with no path: root-relative, relative and secure links; a name that climbs out of Destination is left out.
            Queue(server.Root.TrimEnd('/'));
            Assert.Equal(new object[] { "four.mp3", "five.mp3", "six.mp3" }, Column(grid, 1).Skip(6));
            Assert.Equal(new object[] { server.Root + "music/four.mp3", server.Root + "five.mp3", server.Root.Replace("http:", "https:") + "music/six.mp3" }, Column(grid, 3).Skip(6));
        }

        [Fact]
        public void QueueShowsAnExistingTargetUnticked()
        {
            Directory.CreateDirectory(destination);
            File.WriteAllText(Path.Combine(destination, "one.mp3"), "x");
            form = ShowForm();
            DataGridView grid = Queue(server.Root + "music/index.html");

            Assert.Equal(new object[] { false, "Exists" }, new[] { grid.Rows[0].Cells[0].Value, grid.Rows[0].Cells[2].Value });
            Assert.Equal(new object[] { true, "" }, new[] { grid.Rows[1].Cells[0].Value, grid.Rows[1].Cells[2].Value });
        }

        [Fact]
        public void QueueKeepsThePageFoldersUnderDestination()
        {
            form = ShowForm();
            Get<CheckBox>(form, "chkMaintainFolderStructure").Checked = true;
            DataGridView grid = Queue(server.Root + "music/index.html");

            // With folder structure, relative links keep their path below the page's folder
            // ("albums/"). The absolute two.mp3 URL and root-relative root.mp3 are placed by their
            // path from the site root instead.
            Assert.Equal(new object[] { Target("one.mp3"), Target("my song.mp3"), Target("root.mp3"), Target("music/albums/two.mp3"), Target("albums/three.mp3"), Target("missing.mp3") }, Column(grid, 4));

            Queue(server.Root.TrimEnd('/'));
            // From the site root, both /music/four.mp3 and the https six.mp3 keep "music".
            Assert.Equal(new object[] { Target("music/four.mp3"), Target("five.mp3"), Target("music/six.mp3") }, Column(grid, 4).Skip(6));
        }

        [Fact]
        public void QueueAddsOnlyNewFilesOrReplacesTheRowsWithAPostedFormsLinks()
        {
            form = ShowForm();
            Queue(server.Root + "music/index.html");
            DataGridView grid = Queue(server.Root + "music/index.html");
            // Queueing the same page again adds no rows, so the count stays 6.
            Assert.Equal(6, grid.Rows.Count);

            Get<CheckBox>(form, "chkQueueAdd").Checked = false;
            // The server returns found.mp3 only to a POST with the body name=value, so this checks
            // that the query is sent as a posted form.
            Queue(server.Root + "search?name=value");

            Assert.Equal(new object[] { "found.mp3" }, Column(grid, 1));
            Assert.Equal(new object[] { server.Root + "found.mp3" }, Column(grid, 3));

            // The next URL, without a query, is not sent with the last one's form.
            Queue(server.Root + "search");
            Assert.Empty(grid.Rows);
        }

        [Fact]
        public void DownloadFetchesTheTickedRowsAtMostMaxthreadsAtOnce()
        {
            form = ShowForm();
            // Set before the click so the download loop reads the lowered limit.
            Set(form, "maxThreads", 2);
            DataGridView grid = Queue(server.Root + "music/index.html");
            // Row 1 is "my song.mp3"; unticking it must keep it from being fetched.
            grid.Rows[1].Cells[0].Value = false;

            // The assertions follow straight after, so the click returns only when every ticked
            // download has ended.
            Get<Button>(form, "cmdDownload").PerformClick();

            foreach (string file in new[] { "music/one.mp3", "root.mp3", "music/albums/two.mp3", "music/albums/three.mp3" })
            {
                Assert.Equal(TestServer.Content("/" + file), File.ReadAllBytes(Path.Combine(destination, Path.GetFileName(file))));
            }
            Assert.False(File.Exists(Path.Combine(destination, "my song.mp3")));
            Assert.False(File.Exists(Path.Combine(destination, "missing.mp3")));
            // Row 5 is missing.mp3, whose status shows the server's 404.
            Assert.Contains("404", (string)grid.Rows[5].Cells[2].Value);
            // Every row, including the failed one and the one left unticked, ends up unticked.
            Assert.All(Column(grid, 0), ticked => Assert.Equal(false, ticked));
            Assert.InRange(server.MostAtOnce, 1, 2);
            // The queued URL and its destination become the history's first line, separated by a
            // tab.
            Assert.Equal(server.Root + "music/index.html\t" + destination, File.ReadAllLines(history)[0]);
        }

        [Fact]
        public void SelectAllTogglesEveryRowAndTheButton()
        {
            form = ShowForm();
            DataGridView grid = Queue(server.Root + "music/index.html");
            Button selectAll = Get<Button>(form, "cmdSelectAll");
            Assert.Equal("&Un-Select All", selectAll.Text);

            selectAll.PerformClick();
            Assert.All(Column(grid, 0), ticked => Assert.Equal(false, ticked));
            Assert.Equal("&Select All", selectAll.Text);

            selectAll.PerformClick();
            Assert.All(Column(grid, 0), ticked => Assert.Equal(true, ticked));
            Assert.Equal("&Un-Select All", selectAll.Text);
        }

        /// <summary>
        /// Moves the mouse onto a cell and returns the menu that a right click there opens.
        /// </summary>
        private ContextMenuStrip MenuOfCell(DataGridView grid, int columnIndex, int rowIndex)
        {
            // No real mouse is present, so the enter handler is invoked directly; it swaps the
            // column's menu in as the grid's menu.
            Call(form, "grdTracks_CellMouseEnter", grid, new DataGridViewCellEventArgs(columnIndex, rowIndex));
            Assert.Same(grid.Columns[columnIndex].ContextMenuStrip, grid.ContextMenuStrip);
            return grid.ContextMenuStrip;
        }

        [Fact]
        public void CopyFileUrlPutsTheRowsUrlOnTheClipboard()
        {
            form = ShowForm();
            DataGridView grid = Queue(server.Root + "music/index.html");

            MenuOfCell(grid, 1, 1).Items[0].PerformClick();

            // Row 1's URL has its space decoded, not %20.
            Assert.Equal(server.Root + "music/my song.mp3", Clipboard.GetText());
        }

        [Fact]
        public void SkipDownloadCancelsThatRowsDownloadAndTheOthersGoOn()
        {
            form = ShowForm();
            DataGridView grid = Queue(server.Root + "music/slow.html");
            List<string> completions = new List<string>();
            // A Windows Forms timer ticks on the form's thread, so the skip happens while the
            // Download click is still running.
            Timer skip = new Timer();
            skip.Interval = 100;
            skip.Tick += delegate
            {
                Dictionary<int, Downloader> downloads = Get<Dictionary<int, Downloader>>(form, "downloadDict");
                // Waits until row 0, slow.mp3, has a downloader and shows a percentage, so the
                // skip hits a transfer in progress.
                if (downloads.ContainsKey(0) && Convert.ToString(grid.Rows[0].Cells[2].Value).EndsWith("%"))
                {
                    skip.Stop();
                    Downloader.UpdateStatusHandler report = Get<Downloader.UpdateStatusHandler>(downloads[0], "_CallBack");
                    Set(downloads[0], "_CallBack",
                        (Downloader.UpdateStatusHandler)((row, message, completed) => { if (completed) completions.Add(message); report(row, message, completed); }));
                    MenuOfCell(grid, 2, 0).Items[0].PerformClick();
                }
            };
            skip.Start();

            Get<Button>(form, "cmdDownload").PerformClick();

            Assert.Equal(new[] { "Cancelled" }, completions);
            Assert.False(File.Exists(Path.Combine(destination, "slow.mp3")));
            Assert.Equal(TestServer.Content("/music/one.mp3"), File.ReadAllBytes(Path.Combine(destination, "one.mp3")));
        }
    }
}

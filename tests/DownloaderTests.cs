/*
 * Runs Downloader against a local TestServer, in both its blocking and its asynchronous mode, and
 * checks the status callbacks and the files written. Each test gets a fresh server and its own
 * download folder, and Dispose removes both. Report may be called from other threads, so it and
 * Completions both take the list's lock. Completions keeps only the reports flagged as completed,
 * which separates final outcomes from progress percentages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace MP3Downloader.Tests
{
    public class DownloaderTests : IDisposable
    {
        private readonly TestServer server = new TestServer();
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so each test instance gets its own
        /// folder relative to the working directory.
        /// </summary>
        private readonly string folder = "downloads" + Guid.NewGuid().ToString("N");
        private readonly List<string> reports = new List<string>();

        public DownloaderTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Row id 7 appears at the start of every report text, so the assertions can check it was
        /// passed through.
        /// </summary>
        private Downloader Downloader(string file, bool asyncDownload)
        {
            // The form's targets use backslashes.
            return new Downloader(7, server.Root + file, folder + "\\" + file, asyncDownload, Report);
        }

        private void Report(int rowID, string message, bool downloadCompleted)
        {
            lock (reports)
            {
                // For example, row 7, "Downloaded", true is stored as "7 Downloaded (completed)".
                reports.Add(rowID + " " + message + (downloadCompleted ? " (completed)" : string.Empty));
            }
        }

        private string[] Completions()
        {
            lock (reports)
            {
                return reports.Where(report => report.EndsWith("(completed)")).ToArray();
            }
        }

        [Fact]
        public void SynchronousDownloadReportsDownloadedOrFailed()
        {
            Downloader("one.mp3", false).Download(null);
            Downloader("missing.mp3", false).Download(null);

            // Exactly two entries: the blocking mode sends no percentages here, and a 404 gives a
            // "Download Failed" report that is not flagged completed.
            Assert.Equal(new[] { "7 Downloaded (completed)", "7 Download Failed" }, reports);
            Assert.Equal(TestServer.Content("/one.mp3"), File.ReadAllBytes(Path.Combine(folder, "one.mp3")));
        }

        [Fact]
        public void AsynchronousDownloadReportsPercentagesThenItsOutcome()
        {
            Downloader("one.mp3", true).Download(null);
            Downloader("missing.mp3", true).Download(null);

            // The completions are read as soon as Download returns, so the test relies on Download
            // returning only after its outcome is reported.
            string[] completions = Completions();
            Assert.Equal("7 Downloaded (completed)", completions[0]);
            // The asynchronous failure text carries the status code, unlike the blocking mode's
            // fixed message.
            Assert.Contains("404", completions[1]);
            Assert.Equal(2, completions.Length);
            lock (reports)
            {
                Assert.Contains("7 100%", reports);
            }
            Assert.Equal(TestServer.Content("/one.mp3"), File.ReadAllBytes(Path.Combine(folder, "one.mp3")));
            Assert.False(File.Exists(Path.Combine(folder, "missing.mp3")));
        }

        [Fact]
        public void CancelDuringAsynchronousDownloadReportsCancelledAndDeletesThePartialFile()
        {
            Downloader downloader = Downloader("slow.mp3", true);
            // Download takes an object, so it fits a thread start; it runs there while this thread
            // cancels.
            Thread download = new Thread(downloader.Download);
            download.Start();
            // Waits up to 100 × 100 ms for a first progress report, so the cancel lands
            // mid-transfer.
            for (int wait = 0; wait < 100 && reports.Count == 0; wait++)
            {
                Thread.Sleep(100);
            }

            downloader.CancelDownload();

            Assert.True(download.Join(10000));
            Assert.Equal(new[] { "7 Cancelled (completed)" }, Completions());
            Assert.False(File.Exists(Path.Combine(folder, "slow.mp3")));
        }
    }
}

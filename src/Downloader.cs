/*
 * Downloads one URL into a local file on behalf of a numbered row, reporting progress and outcome
 * through a caller-supplied callback. Download creates a fresh WebClient, then either starts an
 * asynchronous transfer whose event handlers update currentStatus and downloadCompleted, or runs a
 * blocking transfer and reports the result directly. It then pumps Windows messages until
 * downloadCompleted is set, cancelling if the status text stays unchanged for at least three
 * minutes. CancelDownload acts on the client that Download created, so Download must have run
 * first.
 */
using System;
using System.Net;
using System.ComponentModel;
using System.Windows.Forms;

namespace MP3Downloader
{
    public class Downloader
    {
        /// <summary>
        /// Created anew by each Download call and disposed when that call ends.
        /// </summary>
        private WebClient wcDownload;

        private int _RowID;
        private bool _AsyncDownload = true;
        private string _DestinationFile;
        private string _URL = string.Empty;
        private UpdateStatusHandler _CallBack;

        /// <summary>
        /// The progress handler writes currentStatus and the wait loop copies it here, so the two
        /// differ only after a new status arrives.
        /// </summary>
        private string lastStatus = string.Empty;
        private string currentStatus = string.Empty;
        /// <summary>
        /// Set by the completion handler or by the blocking path; it ends the wait loop in
        /// Download.
        /// </summary>
        private bool downloadCompleted;

        public int RowID
        {
            get { return _RowID; }
            set { _RowID = value; }
        }

        public string DestinationFile
        {
            get { return _DestinationFile; }
            set { _DestinationFile = value; }
        }

        public bool AsyncDownload
        {
            get { return _AsyncDownload; }
            set { _AsyncDownload = value; }
        }

        public string URL
        {
            get { return _URL; }
            set { _URL = value; }
        }

        public Downloader(int rowID, string url, string destinationFile, bool asyncDownload, UpdateStatusHandler updateStatusMethod)
        {
            _RowID = rowID;
            _CallBack = updateStatusMethod;
            _AsyncDownload = asyncDownload;
            _DestinationFile = destinationFile;
            _URL = url;
        }

        public void Download(Object stateinfo)
        {
            System.Diagnostics.Stopwatch downloadTime = new System.Diagnostics.Stopwatch();

            wcDownload = new WebClient();
            wcDownload.DownloadProgressChanged += new DownloadProgressChangedEventHandler(wcDownload_DownloadProgressChanged);
            wcDownload.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(wcDownload_DownloadFileCompleted);

            // Reset before starting, so a true value left over from an earlier run does not end
            // the loop at once.
            downloadCompleted = false;

            System.Uri addressuri = new Uri(_URL);
            
            if (_AsyncDownload)
                wcDownload.DownloadFileAsync(addressuri, _DestinationFile);
            else
            {
                try
                {
                    wcDownload.DownloadFile(addressuri, _DestinationFile);
                    _CallBack(_RowID, "Downloaded", true);
                }
                catch
                {
                    _CallBack(_RowID, "Download Failed", false);
                }
                finally
                {
                    downloadCompleted = true;
                }
            }

            try
            {
                downloadTime.Start();

                // In blocking mode the flag is already true, so this loop is skipped.
                while (downloadCompleted == false)
                {
                    downloadTime.Stop();

                    // A changed status restarts the stall timer, so it only measures time since
                    // the last progress report.
                    if (lastStatus != currentStatus)
                    {
                        lastStatus = currentStatus;
                        downloadTime.Reset();
                    }
                    else if (downloadTime.Elapsed.Minutes > 2)
                    {
                        // Minutes is the minute component, so this fires from three whole minutes
                        // on; at 2:59 Minutes is 2. Cancelling raises the completion event, which
                        // ends the loop.
                        wcDownload.CancelAsync();
                        downloadTime.Reset();
                    }

                    downloadTime.Start();

                    // Lets queued messages run while this method waits for the flag to change.
                    Application.DoEvents();
                }
            }
            catch { }
            finally
            {
                downloadTime.Stop();
                downloadTime.Reset();
                wcDownload.Dispose();
            }
        }

        public void CancelDownload()
        {
            wcDownload.CancelAsync();
        }

        void wcDownload_DownloadFileCompleted(object o, AsyncCompletedEventArgs e)
        {
            string sMessage = "Downloaded";

            currentStatus = sMessage;

            // A partial file from a cancelled or failed transfer is deleted, and any error from
            // the delete is ignored.
            if (e.Cancelled == true || e.Error != null)
            {
                try
                {
                    System.IO.File.Delete(System.IO.Path.GetFullPath(_DestinationFile));
                }
                catch { }

                // The callback still receives true here, whereas a blocking failure passes false.
                sMessage = e.Cancelled ? "Cancelled" : e.Error.Message;
            }

            downloadCompleted = true;
            _CallBack(_RowID, sMessage, true);
        }

        void wcDownload_DownloadProgressChanged(object o, DownloadProgressChangedEventArgs e)
        {
            // For example, 42 becomes "42%", and the loop treats this new text as progress.
            currentStatus = e.ProgressPercentage.ToString() + "%";
            _CallBack(_RowID, currentStatus, false);
        }

        public delegate void UpdateStatusHandler(int rowID, string message, bool downloadCompleted);
    }
}

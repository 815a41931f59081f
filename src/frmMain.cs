/*
 * Fetches one web page, picks out links whose endings match a configured extension list, and lists
 * them in a grid with a source URL and a local target path. Choosing a URL in the combo box fills
 * websiteURL, queryString and the target folder; LoadTracks reads those, requests the page and
 * adds rows; cmdDownload_Click then hands each checked row to a Downloader on the thread pool.
 * Completion callbacks are marshalled back to the UI thread, where they uncheck the row and free a
 * slot in the concurrency count. Every method reads grid cells by index (0 check, 1 name, 2
 * status, 3 source URL, 4 target path), so that column order must hold. URL history lives in a
 * tab-separated text file, one URL and its last target folder per line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Configuration;
using ajma.Utils;

namespace MP3Downloader
{
    public partial class frmMain : Form
    {
        public static Regex regex = new Regex(@"(?<Protocol>\w+):\/\/(?<Domain>[\w@][\w.:@]+)\/(?<RefPath>[\w\.?=%&=\-@/$,\s?]*)|href=""(?<RefPath>[\w\.?=%&=\-@/$,\s?]*)""|href=\'(?<RefPath>[\w\.?=%&=\-@/$,\s?]*)\'",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant |
            RegexOptions.IgnorePatternWhitespace | RegexOptions.Compiled);
        /// <summary>
        /// Strips the literal "href=" in any case from a match, so LoadTracks is left with the
        /// quoted value and then removes the quotes.
        /// </summary>
        public static Regex hrefReplacer = new Regex(@"href=",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant |
            RegexOptions.IgnorePatternWhitespace | RegexOptions.Compiled);

        #region Private Data Members

        /// <summary>
        /// Page URL without its query string; set in cmbURL_SelectedIndexChanged after
        /// HTML-decoding and turning '|' into '&amp;'.
        /// </summary>
        private string websiteURL = string.Empty;
        /// <summary>
        /// Text after the first '?' of the chosen URL; when non-empty, LoadTracks also sends it as
        /// the request body.
        /// </summary>
        private string queryString = string.Empty;
        /// <summary>
        /// DownloadLocation app setting; the folder paired with history lines that have no tab and
        /// with newly typed URLs.
        /// </summary>
        private string downloadLocation = string.Empty;
        /// <summary>
        /// Recomputed from websiteURL by GetFileUrl and by cmbURL_SelectedIndexChanged on each
        /// call.
        /// </summary>
        private string baseURL = string.Empty;
        /// <summary>
        /// Each entry carries a leading dot after frmMain_Load; TestExtension matches them
        /// case-sensitively against the end of a link.
        /// </summary>
        private List<string> downloadableExtensions = new List<string>();
        /// <summary>
        /// Cap on downloads in flight; the maxthreads setting overrides it and zero is raised to
        /// one.
        /// </summary>
        private int maxThreads = 5;
        /// <summary>
        /// Because LoadURLs opens it with OpenOrCreate, the file comes into existence empty on the
        /// first run.
        /// </summary>
        private string urlFileName = AppDomain.CurrentDomain.BaseDirectory + Path.DirectorySeparatorChar + "URLHistory.txt";
        /// <summary>
        /// Upper bound on the lines SaveURLs writes, counting the current URL's line.
        /// </summary>
        private int maxURLsinHistory = 20;
        /// <summary>
        /// Rows checked for download as counted by LoadTracks, FindNReplace and cmdSelectAll_Click;
        /// comparing it with the row count picks the Select All button label.
        /// </summary>
        private int selectedCount = 0;
        /// <summary>
        /// Live Downloader per grid row index: added in cmdDownload_Click, removed when its
        /// completion callback runs, and cancelled in Dispose if still present.
        /// </summary>
        private Dictionary<int, Downloader> downloadDict = new Dictionary<int, Downloader>();
        /// <summary>
        /// Downloads queued but not yet reported complete; incremented in cmdDownload_Click,
        /// decremented in UpdateDownloadStatus.
        /// </summary>
        private int currentThreadCount = 0;

        #endregion Private Data Members

        #region Constructor

        public frmMain()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Entry point to the program.
        /// </summary>
        /// <param name="args">Command line arguments passed.</param>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // An exception that escapes the message loop is shown in a message box, after which
            // Main returns and the program ends.
            try
            {
                Application.Run(new frmMain());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        #region Class MyComboBoxItem

        /// <summary>
        /// Pairs a history URL (Name) with its target folder (Value); ToString returns only Name,
        /// so the combo box displays just the URL.
        /// </summary>
        public class MyComboBoxItem
        {
            #region Fields

            private string _name;
            private string _Value;

            #endregion

            public MyComboBoxItem(String name, String value)
            {
                Name = name;
                Value = value;
            }
            public override string ToString()
            {
                return _name;
            }

            /// <summary>
            /// Produces the "name&lt;TAB&gt;value" line format that LoadURLs splits back apart.
            /// </summary>
            public String ToString(bool withValue)
            {
                return String.Format("{0}\t{1}", _name, _Value);
            }

            public String Name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                }
            }

            public String Value
            {
                get
                {
                    return _Value;
                }
                set
                {
                    _Value = value;
                }
            }

        } 

        #endregion

        #region LoadURLs

        private void LoadURLs()
        {
            string strLine = string.Empty;
            cmbURL.Items.Clear();

            using (FileStream filestream = new FileStream(urlFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                using (StreamReader streamReader = new StreamReader(filestream))
                {
                    while ((strLine = streamReader.ReadLine()) != null)
                    {
                        string[] strValue = strLine.Split('\t');
                        // Fields after the second tab-separated one are ignored.
                        if (strValue.Length > 1)
                        {
                            cmbURL.Items.Add(new MyComboBoxItem(strValue[0], strValue[1]));
                        }
                        else
                        {
                            cmbURL.Items.Add(new MyComboBoxItem(strValue[0], downloadLocation));
                        }
                    }
                }
            }

            if (cmbURL.Items.Count > 0)
            {
                // Selecting the first entry raises SelectedIndexChanged, which fills websiteURL,
                // queryString and the target box.
                cmbURL.SelectedIndex = 0;
            }
        }

        #endregion

        #region SaveURLs

        /// <summary>
        /// Rewrites the history with the current URL first, paired with the current target folder.
        /// Other entries follow in their existing order, skipping any whose name equals the current
        /// text ignoring case, until maxURLsinHistory lines have been written.
        /// </summary>
        private void SaveURLs()
        {
            ((MyComboBoxItem)cmbURL.SelectedItem).Value = txtTarget.Text;

            int currentCount = 0;
            // FileMode.Create truncates the file, so it ends up holding only the lines written
            // below.
            using (FileStream filestream = new FileStream(urlFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                using (StreamWriter writer = new StreamWriter(filestream))
                {
                    writer.AutoFlush = true;
                    // An empty URL box writes no leading line; the existing items are still
                    // written.
                    if (cmbURL.Text != string.Empty)
                    {
                        writer.WriteLine(new MyComboBoxItem(cmbURL.Text, txtTarget.Text).ToString(true));
                        currentCount++;
                    }

                    foreach (MyComboBoxItem item in cmbURL.Items)
                    {
                        // The current URL was already written first, and the case-insensitive
                        // compare also drops copies that differ from it only in letter case.
                        if (String.Compare(item.Name, cmbURL.Text, StringComparison.InvariantCultureIgnoreCase) != 0)
                        {
                            writer.WriteLine(item.ToString(true));
                            currentCount++;
                        }

                        // The count includes the leading line, so with the default of 20 at most
                        // 20 lines are written.
                        if (currentCount >= maxURLsinHistory)
                        {
                            break;
                        }
                    }
                }
            }
        }

        #endregion

        #region Form Load Event

        /// <summary>
        /// Reads settings before anything else, because LoadURLs uses downloadLocation for entries
        /// without a folder. Download stays disabled until a scan adds rows.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            downloadLocation = ConfigurationManager.AppSettings["DownloadLocation"];
            txtTarget.Text = downloadLocation;
            cmdDownload.Enabled = false;

            string[] seperator = new string[] { "," };


            // RemoveEmptyEntries drops the empty pieces in a value such as "mp3,,wma". The loop
            // below trims each piece and prefixes a dot, so "mp3, wma" becomes ".mp3" and ".wma".
            string[] extnStrings = ConfigurationManager.AppSettings["DownloadableExtensions"].Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            downloadableExtensions.AddRange(extnStrings);
            for (int index = 0; index < downloadableExtensions.Count; index++)
            {
                downloadableExtensions[index] = "." + downloadableExtensions[index].Trim();
            }

            // A missing or non-numeric maxthreads setting keeps the default of 5.
            try
            {
                maxThreads = int.Parse(ConfigurationManager.AppSettings["maxthreads"]);
            }
            catch
            {
            }

            // With zero, the wait loop in cmdDownload_Click (maxThreads <= currentThreadCount)
            // would hold even at a count of 0 and never end; one allows a single download at a
            // time.
            if (maxThreads == 0)
            {
                maxThreads = 1;
            }

            try
            {
                // A missing or non-numeric setting keeps the default of 20.
                maxURLsinHistory = int.Parse(ConfigurationManager.AppSettings["maxURLsInHistory"]);
            }
            catch
            {
            }

            LoadURLs();

            // Tooltips for the main controls; the delays are in milliseconds.
            ToolTip toolt = new ToolTip();
            toolt.AutoPopDelay = 5000;
            toolt.InitialDelay = 300;
            toolt.ReshowDelay = 500;
            toolt.ShowAlways = true;
            toolt.SetToolTip(chkMaintainFolderStructure, "This option allow you to maintain Refferal Folder Structure of web site. \n If you want to download files to Target Location without maintaining folder structure then uncheck this option");
            toolt.SetToolTip(txtTarget, "Provide destination location, where you want to download files and folders");
            toolt.SetToolTip(cmbURL, "Enter URL from where you want to download files or select from the history");
            toolt.SetToolTip(cmdScan, "Scan URL for media files");
            toolt.SetToolTip(cmdDownload, "Download selected files in grid");
            toolt.SetToolTip(cmdSelectAll, "Select or Un-Select all files in grid");
        }

        #endregion

        #region Load Track Listing

        /// <summary>
        /// Requests the page, runs the link regex over the HTML, keeps links that pass
        /// TestExtension and have an unseen track name, builds each target path, and adds a row.
        /// CheckFileExists then unchecks rows whose non-empty file is already on disk.
        /// </summary>
        private void LoadTracks()
        {
            string href = "";
            string trackName = "";

            cmdDownload.Enabled = false;
            // With "Queue without clearing" checked, rows from earlier scans stay and new ones are
            // appended; the duplicate check below compares against them too.
            if (grdTracks.Rows.Count > 0 && !chkQueueAdd.Checked)
            {
                grdTracks.Rows.Clear();
            }

            selectedCount = 0;

            string pageSource = "";
            string targetPath = "";
            try
            {
                WebRequest myRequest = WebRequest.Create(HttpUtility.UrlDecode(websiteURL + (string.IsNullOrEmpty(queryString) ? string.Empty : "?" + queryString)));

                // With a query string, the same text is also written as a body. The first
                // GetRequestStream uses the default method; on a ProtocolViolationException the
                // loop switches to a form-encoded POST and retries once, and a second failure is
                // rethrown to the outer catch.
                if (!string.IsNullOrEmpty(queryString))
                {
                    StreamWriter myWriter;
                    while (true)
                    {
                        try
                        {
                            myRequest.ContentLength = queryString.Length;
                            myWriter = new StreamWriter(myRequest.GetRequestStream());

                            break;
                        }
                        catch (Exception ex) when (ex is ProtocolViolationException || ex.InnerException is ProtocolViolationException)
                        {
                            if (myRequest.Method != WebRequestMethods.Http.Post)
                            {
                                // set content type and method
                                myRequest.ContentType = "application/x-www-form-urlencoded";
                                myRequest.Method = WebRequestMethods.Http.Post;
                                continue;
                            }

                            // if the method is set, throw the error back
                            throw;
                        }
                    }

                    myWriter.Write(queryString);
                    myWriter.Close();
                }

                // The whole response is read into one string; any failure shows a message and
                // returns, leaving the grid as cleared above.
                using (HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse())
                using (StreamReader myReader = new StreamReader(myResponse.GetResponseStream()))
                {
                    pageSource = myReader.ReadToEnd();
                    myReader.Close();
                    myResponse.Close();
                    myRequest = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + "Enable to access URL provided, Please check if you firewall is blocking access to web");
                return;
            }
            // An empty page adds nothing and leaves Download disabled.
            if (String.IsNullOrEmpty(pageSource))
            {
                return;
            }

            MatchCollection matchList = regex.Matches(pageSource);
            string url = string.Empty;
            bool isValid = true;

            // DoEvents inside the loop keeps the window responsive while rows are added.
            foreach (Match match in matchList)
            {
                // For example, the match href="/music/a b.mp3" becomes /music/a b.mp3; an absolute
                // match passes through unchanged.
                href = hrefReplacer.Replace(match.Value, string.Empty).Replace("\"", "").Replace("'", "");
                // The extension test runs on the raw link, so a link with anything after the
                // extension, such as "x.mp3?dl=1", fails it.
                if (TestExtension(href))
                {
                    isValid = true;
                    Application.DoEvents();

                    // href keeps its other escapes while url is fully decoded: href
                    // "/music/My%20Song.mp3" gives url "/music/My Song.mp3" and trackName "My
                    // Song.mp3".
                    href = href.Replace("%20", " ");
                    url = HttpUtility.UrlDecode(href).Replace("%20", " ");
                    trackName = url.Substring(url.LastIndexOf("/") + 1);

                    // Duplicates are judged by file name alone, so a second file with the same
                    // name in another folder is dropped.
                    if (grdTracks.Rows.Count > 0 && grdTracks.Rows[grdTracks.Rows.Count - 1].Cells[1].Value != null)
                    {
                        foreach (DataGridViewRow row in grdTracks.Rows)
                        {
                            if (row.Cells[1].Value.ToString() == trackName)
                            {
                                isValid = false;
                                break;
                            }
                        }

                        if (!isValid) continue;
                    }

                    targetPath = "";
                    if (chkMaintainFolderStructure.Checked)
                    {
                        string relativePath;
                        if (href.ToLower().IndexOf("http://") >= 0 || href.ToLower().IndexOf("https://") >= 0)
                        {
                            relativePath = url.Substring(href.IndexOf("/", href.IndexOf("://") + 3) + 1);
                        }
                        else
                        {
                            // A relative link is used whole, leading slash included; the separator
                            // clean-up below collapses that slash.
                            relativePath = url;
                        }

                        // A link with a dot-only segment such as ".." is skipped rather than given
                        // a target outside the destination folder.
                        if (HasParentSegment(ReplaceInvalidPathCharacters(relativePath)))
                        {
                            continue;
                        }

                        targetPath = txtTarget.Text + Path.DirectorySeparatorChar + relativePath;
                    }
                    else
                    {
                        if (HasParentSegment(ReplaceInvalidPathCharacters(trackName)))
                        {
                            continue;
                        }

                        targetPath = txtTarget.Text + Path.DirectorySeparatorChar + trackName;
                    }

                    // For example, "C:\Music" plus "/music/a.mp3" gives "C:\Music\/music/a.mp3",
                    // then "C:\Music\\music\a.mp3", and after collapsing doubled backslashes
                    // "C:\Music\music\a.mp3".
                    targetPath = ReplaceInvalidPathCharacters(targetPath);
                    targetPath = targetPath.Replace("/", "\\").Replace("\\\\", "\\");

                    // GetFileUrl resolves the link against websiteURL for the hidden source URL
                    // column.
                    grdTracks.Rows.Add(new object[] { true, trackName, "", GetFileUrl(href), targetPath });

                    grdTracks.Rows[grdTracks.Rows.Count - 1].Cells[0].Value = true;
                    grdTracks.Rows[grdTracks.Rows.Count - 1].Cells[1].Value = trackName;
                    grdTracks.Rows[grdTracks.Rows.Count - 1].Cells[2].Value = "";
                    grdTracks.Rows[grdTracks.Rows.Count - 1].Cells[3].Value = GetFileUrl(href);
                    grdTracks.Rows[grdTracks.Rows.Count - 1].Cells[4].Value = targetPath;

                    // CheckFileExists returns true when the row still needs downloading, and only
                    // those rows are counted.
                    if (CheckFileExists(grdTracks.Rows.Count - 1))
                    {
                        selectedCount++;
                    }

                    // Keeps the newest row in view while scanning.
                    grdTracks.FirstDisplayedScrollingRowIndex = grdTracks.Rows.Count - 1;
                }
            }

            if (grdTracks.Rows.Count > 0)
            {
                cmdDownload.Enabled = true;
                //to avoid column header hiding in view
                if (grdTracks.Rows.Count > 1)
                {
                    grdTracks.FirstDisplayedScrollingRowIndex = 1;
                }

                // The label changes only when all rows or no rows are checked; a mixed result
                // leaves it as it was.
                if (grdTracks.Rows.Count == selectedCount)
                {
                    cmdSelectAll.Text = "&Un-Select All";
                }
                else if (selectedCount == 0)
                {
                    cmdSelectAll.Text = "&Select All";
                }
            }
        }
       

        #endregion

        #region ToogleRowDisplay

        /// <summary>
        /// Greys every cell of a row whose check box is cleared, whether it was skipped, already
        /// exists or has finished downloading. Rows without a check value keep the default colour.
        /// </summary>
        private void grdTracks_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if(grdTracks.Rows[e.RowIndex].Cells[0].Value == null)
            {
                return;
            }

            bool rowSelected = (bool)grdTracks.Rows[e.RowIndex].Cells[0].Value;
            if (!rowSelected)
            {
                e.CellStyle.ForeColor = Color.Gray;
            }
            else
            {
                e.CellStyle.ForeColor = Color.Black;
            }
        } 
        #endregion

        #region Queue Action

        private void cmdScan_Click(object sender, EventArgs e)
        {
            LoadTracks();
        }

        #endregion

        #region GetMP3Path

        /// <summary>
        /// Walks forward from lastIndex + 1 to the next "&lt;a", its "href", and a ".mp3" before
        /// the next "&gt;", and passes the position back through lastIndex so repeated calls
        /// continue. For href="a.mp3" at position L, ".mp3" sits at L+7; the substring from L+4 of
        /// length 7 is ="a.mp3, and removing '=' and quotes leaves a.mp3.
        /// </summary>
        private string GetMP3Path(string pageData, ref int lastIndex)
        {
            string path = string.Empty;
            bool mp3Found = false;
            int tempIndex = -1;
            while (!mp3Found || lastIndex >= 0)
            {
                lastIndex = pageData.IndexOf("<a", lastIndex + 1);
                if (lastIndex == -1) break; // if a is not found then break
                lastIndex = pageData.IndexOf("href", lastIndex);
                if (lastIndex == -1) break; //if href not found break

                tempIndex = pageData.IndexOf(".mp3", lastIndex, pageData.IndexOf(">", lastIndex) - lastIndex);
                if (tempIndex != -1)
                {
                    path = pageData.Substring(lastIndex + 4, tempIndex - lastIndex);
                    if (path.Contains(".mp3"))
                    {
                        path = path.Replace("=", string.Empty).Replace("\"", string.Empty);
                        mp3Found = true;
                        break;
                    }
                }
            }

            return path;
        }

        #endregion

        #region GetFileUrl

        private string GetFileUrl(string relativePath)
        {
            string fileurl = string.Empty;
            if (relativePath.IndexOf("http:") == -1 && relativePath.IndexOf("https:") == -1)
            {
                int hostEnd = websiteURL.IndexOf("/", websiteURL.IndexOf(":") + 3);
                if (relativePath.Substring(0, 1) == "/")
                {
                    baseURL = hostEnd < 0 ? websiteURL : websiteURL.Substring(0, hostEnd);

                    fileurl = baseURL + relativePath;
                }
                else
                {
                    baseURL = hostEnd < 0 ? websiteURL : websiteURL.Substring(0, websiteURL.LastIndexOf("/"));

                    fileurl = baseURL + "/" + relativePath;
                }
            }
            else
            {
                fileurl = relativePath;
            }

            return fileurl;
        }

        #endregion

        #region DoCustomURLEncode

        /// <summary>
        /// Escapes five characters in place through the ref argument; none of them appears in the
        /// escapes, so the order of replacements does not change the result.
        /// </summary>
        private void DoCustomURLEncode(ref string path)
        {
            path = path.Replace("(", "%28");
            path = path.Replace(")", "%29");
            path = path.Replace("?", "%3F");
            path = path.Replace("&", "%26");
            path = path.Replace("'", "%27");
        }

        #endregion

        #region Download

        /// <summary>
        /// Saves the history, locks the controls, and walks the rows on the UI thread, queuing one
        /// Downloader per checked row. When currentThreadCount reaches maxThreads, the loop pumps
        /// messages so completion callbacks can run and lower the count; with a cap of 5, the sixth
        /// row waits until one callback brings the count back to 4.
        /// </summary>
        private void cmdDownload_Click(object sender, EventArgs e)
        {
            SaveURLs();
            cmdScan.Enabled = false;
            cmdDownload.Enabled = false;
            chkMaintainFolderStructure.Enabled = false;

            // ReadOnly stops edits to check boxes and target paths while rows are being handed
            // out.
            grdTracks.ReadOnly = true;
            foreach (DataGridViewRow row in grdTracks.Rows)
            {
                grdTracks.FirstDisplayedScrollingRowIndex = row.Index;
                // Convert.ToBoolean turns a null check value into false, so such a row is not
                // downloaded.
                if (Convert.ToBoolean(row.Cells[0].Value))
                {
                    // Create directory if not exists
                    if (!Directory.Exists(Path.GetDirectoryName(row.Cells[4].Value.ToString())))
                    {
                        // CreateDirectory also builds any missing parent folders.
                        Directory.CreateDirectory(Path.GetDirectoryName(row.Cells[4].Value.ToString()));
                    }

                    Application.DoEvents();
                    row.Cells[2].Value = "Downloading";
                    Application.DoEvents();

                    // Downloads are keyed by row index, and callbacks and Skip Download find rows
                    // by that index. Rows must therefore keep their positions until every download
                    // reports completion; Queue is disabled for that reason.
                    Downloader downloader = new Downloader(row.Index, row.Cells[3].Value.ToString(), row.Cells[4].Value.ToString(), chkAsync.Checked, UpdateDownloadStatus);
                    downloadDict[row.Index] = downloader;
                    // Download runs on a pool thread with a null state argument.
                    ThreadPool.QueueUserWorkItem(downloadDict[row.Index].Download);
                    downloader = null;
                    currentThreadCount++;
                    
                    while (maxThreads <= currentThreadCount)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1000);
                    }
                }
            }

            // The controls come back only after every queued download has reported completion
            // through UpdateDownloadStatus.
            while (currentThreadCount > 0)
            {
                Application.DoEvents();
                Thread.Sleep(1000);
            }

            grdTracks.ReadOnly = false;
            cmdScan.Enabled = true;
            cmdDownload.Enabled = true;
            chkMaintainFolderStructure.Enabled = true;
            // Finished rows were unchecked by the callbacks, so the button offers selection again.
            cmdSelectAll.Text = "&Select All";
        }

        /// <summary>
        /// Writes a download's status into its row. On completion it unchecks the row, so the grid
        /// greys it and a later Download run skips it, drops the dictionary entry and frees a
        /// concurrency slot. Any exception, for instance from a row index that no longer exists, is
        /// swallowed.
        /// </summary>
        private void  UpdateDownloadStatus( int rowID, string message, bool isDownloadCompleted)
        {

            try
            {
                // Downloads report from pool threads: the grid and downloadDict are set on the UI thread, whose wait loops pump.
                if (InvokeRequired)
                {
                    // BeginInvoke queues the call without blocking the pool thread; it runs when
                    // the UI thread pumps messages.
                    BeginInvoke(new Downloader.UpdateStatusHandler(UpdateDownloadStatus), rowID, message, isDownloadCompleted);
                    return;
                }
                grdTracks.Rows[rowID].Cells[2].Value = message;
                if (isDownloadCompleted)
                {
                    grdTracks.Rows[rowID].Cells[0].Value = false;
                    try
                    {
                        downloadDict[rowID] = null;
                        downloadDict.Remove(rowID);
                    }
                    catch
                    {
                    }
                    Interlocked.Decrement(ref currentThreadCount);
                }

            }
            catch
            {

            }
        }


        #endregion

        #region Button Select All

        /// <summary>
        /// The button label itself is the toggle state: "Select All" checks every row and counts
        /// them, anything else unchecks all rows and leaves the count at zero.
        /// </summary>
        private void cmdSelectAll_Click(object sender, EventArgs e)
        {
            selectedCount = 0;
            if (cmdSelectAll.Text == "&Select All")
            {
                cmdSelectAll.Text = "&Un-Select All";
                foreach (DataGridViewRow row in grdTracks.Rows)
                {
                    row.Cells[0].Value = true;
                    selectedCount++;
                }
            }
            else
            {
                cmdSelectAll.Text = "&Select All";
                foreach (DataGridViewRow row in grdTracks.Rows)
                {
                    row.Cells[0].Value = false;
                }
            }
        }

        #endregion

        #region KeyDown Event for URL

        /// <summary>
        /// Ctrl+A selects the whole URL text.
        /// </summary>
        private void txtURL_KeyDown(object o, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A)
            {
                cmbURL.SelectAll();
            }
        }

        #endregion

        #region KeyDown Event for Target

        /// <summary>
        /// Ctrl+A selects and Ctrl+C copies the destination text.
        /// </summary>
        private void txtTarget_KeyDown(object o, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A)
            {
                txtTarget.SelectAll();
            }
            if (e.Control && e.KeyCode == Keys.C)
            {
                txtTarget.Copy();
            }
        }

        #endregion

        #region DataGrid rows numbering

        /// <summary>
        /// Draws the 1-based row number in the row header, 20 px right and 4 px down from the row's
        /// corner, in the header's text colour; the brush is disposed after each row.
        /// </summary>
        private void grdTracks_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            using (SolidBrush b = new SolidBrush(grdTracks.RowHeadersDefaultCellStyle.ForeColor))
            {
                e.Graphics.DrawString((e.RowIndex + 1).ToString(System.Globalization.CultureInfo.CurrentUICulture), e.InheritedRowStyle.Font ?? grdTracks.Font, b, e.RowBounds.Location.X + 20, e.RowBounds.Location.Y + 4);
            }
        }

        #endregion

        #region Find N Replace

        /// <summary>
        /// Find and replace
        /// </summary>
        /// <param name="rowid">If -1 then to be done for all, else only for current row</param>
        private void FindNReplace(int rowid)
        {
            // The replacement is a plain, case-sensitive substring replace of every occurrence in
            // the target path. For example, find "music\" with an empty replacement turns
            // "C:\Music\music\a.mp3" into "C:\Music\a.mp3". An empty or cancelled find skips the
            // change and only resets the label.
            string find = InputBox.Show("What Part of target you want to replace?", "Replace Part in target path");
            string replace = string.Empty;

            if (!string.IsNullOrEmpty(find))
            {
                replace = InputBox.Show("Please enter the text you want to replace with", "Replacement Text");

                // For all rows the count is rebuilt from zero, since CheckFileExists re-decides
                // each row's check box.
                if (rowid == -1)
                {
                    selectedCount = 0;
                    foreach (DataGridViewRow row in grdTracks.Rows)
                    {
                        row.Cells[4].Value = row.Cells[4].Value.ToString().Replace(find, replace);
                        if (CheckFileExists(row.Index))
                        {
                            selectedCount++;
                        }
                    }
                }
                else
                {
                    // For one row the count moves by one in whichever direction CheckFileExists
                    // decides.
                    grdTracks.Rows[rowid].Cells[4].Value = grdTracks.Rows[rowid].Cells[4].Value.ToString().Replace(find, replace);
                    if (CheckFileExists(rowid))
                    {
                        selectedCount++;
                    }
                    else
                    {
                        selectedCount--;
                    }
                }
            }

            // The label turns to Un-Select only when every row is counted as checked.
            cmdSelectAll.Text = "&Select All";
            if (grdTracks.Rows.Count == selectedCount)
            {
                cmdSelectAll.Text = "&Un-Select All";
            }
        }

        /// <summary>
        /// The last cell the mouse entered, so the menu handlers know which row a context menu was
        /// opened on; null until the mouse first enters the grid.
        /// </summary>
        DataGridViewCellEventArgs mouseLocation = null;
        private void grdTracks_CellMouseEnter(object sender, DataGridViewCellEventArgs location)
        {
            // The row header has column index -1 and gets no menu.
            mouseLocation = location;
            // Mono's grid shows only its own menu, so it takes the column's; on .NET the column's wins anyway.
            grdTracks.ContextMenuStrip = location.ColumnIndex < 0 ? null : grdTracks.Columns[location.ColumnIndex].ContextMenuStrip;
        }

        private void mnuReplace_Click(object sender, EventArgs e)
        {
            // A header cell has RowIndex -1, and no row is edited for it.
            if (mouseLocation == null || mouseLocation.RowIndex < 0)
            {
                return;
            }

            FindNReplace(mouseLocation.RowIndex);
        }

        private void mnuReplaceAll_Click(object sender, EventArgs e)
        {
            FindNReplace(-1);
        }

        #endregion

        #region CheckFileExists

        /// <summary>
        /// Resolves the target against the current directory. An existing, non-empty file unchecks
        /// the row, marks it "Exists" and returns false; otherwise the row is checked, its status
        /// cleared, and true returned. A zero-length file therefore counts as missing and is
        /// downloaded again.
        /// </summary>
        private bool CheckFileExists(int rowid)
        {
            FileInfo file = new FileInfo(Path.GetFullPath(grdTracks.Rows[rowid].Cells[4].Value.ToString()));
            if (file.Exists && file.Length > 0)
            {
                grdTracks.Rows[rowid].Cells[0].Value = false;
                grdTracks.Rows[rowid].Cells[2].Value = "Exists";
            }
            else
            {
                grdTracks.Rows[rowid].Cells[0].Value = true;
                grdTracks.Rows[rowid].Cells[2].Value = "";
                return true;
            }

            return false;
        }

        #endregion

        #region TestExtension

        /// <summary>
        /// A case-sensitive ending match, so "A.MP3" does not match ".mp3"; with an empty extension
        /// list no link passes.
        /// </summary>
        private bool TestExtension(string url)
        {
            bool isValidExtn = false;
            foreach (string extn in downloadableExtensions)
            {
                if (url.EndsWith(extn))
                {
                    isValidExtn = true;
                    break;
                }
            }

            return isValidExtn;
        }

        #endregion

        private void skipDownloadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With no downloads running there is nothing to cancel.
            if (downloadDict.Count <= 0)
                return;
            try
            {
                // A row without a live download has no dictionary entry, and the resulting
                // exception is swallowed.
                downloadDict[mouseLocation.RowIndex].CancelDownload();
            }
            catch
            {
            }
        }

        private void chkMaintainFolderStructure_CheckedChanged(object sender, EventArgs e)
        {

        }

        #endregion

        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            // The dialog opens at the current destination; cancelling leaves the destination
            // unchanged.
            folderBrowserDialog1.SelectedPath = txtTarget.Text;
                
            DialogResult dialogResult = folderBrowserDialog1.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                txtTarget.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void cmbURL_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(cmbURL.Text.Trim()))
            {
                if (cmbURL.Items.Count > 0)
                {
                    cmbURL.SelectedItem = cmbURL.Items[0];
                }
                else
                {
                    return;
                }
            }

            MyComboBoxItem  selectedItem = (MyComboBoxItem) cmbURL.SelectedItem;
            if (selectedItem == null)
            {
                selectedItem = new MyComboBoxItem(cmbURL.Text, downloadLocation);
                cmbURL.Items.Insert(0, selectedItem);
                cmbURL.SelectedItem = cmbURL.Items[0];
            }
            websiteURL = selectedItem.Name;
            websiteURL = HttpUtility.HtmlDecode(websiteURL.Replace("|", "&"));
            txtTarget.Text = selectedItem.Value;
            int pos = websiteURL.IndexOf('?');
            queryString = string.Empty;
            // A '?' at position 0 is not treated as a query separator.
            if (pos > 0)
            {
                queryString = websiteURL.Substring(pos + 1);
                websiteURL = websiteURL.Substring(0, pos);
            }

            int hostEnd = websiteURL.IndexOf("/", Math.Min(7, websiteURL.Length));
            baseURL = (hostEnd < 0 ? websiteURL : websiteURL.Substring(0, hostEnd)) + "/";
        }

        /// <summary>
        /// Both Copy File URL menu items use this handler; it copies the hidden source URL of the
        /// row under the mouse and swallows any error, such as a header row.
        /// </summary>
        private void copyFileURLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Clipboard.SetText(grdTracks.Rows[mouseLocation.RowIndex].Cells[3].Value.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes each character the platform reports as invalid in a path, then '?' as well; for
        /// example "song?.mp3" becomes "song.mp3".
        /// </summary>
        private string ReplaceInvalidPathCharacters(string filePath)
        {
            foreach (char chr in Path.GetInvalidPathChars()) 
            {
                filePath = filePath.Replace(chr.ToString(), string.Empty);
            }

            return filePath.Replace("?", string.Empty);
        }

        /// <summary>
        /// Splits on both separators and trims spaces; a segment of two or more characters made
        /// only of dots counts. "music/../a.mp3" returns true, while "./a.mp3" and "a..b.mp3"
        /// return false.
        /// </summary>
        private static bool HasParentSegment(string relativePath)
        {
            foreach (string segment in relativePath.Split('/', '\\'))
            {
                string name = segment.Trim();
                if (name.Length > 1 && name.Trim('.').Length == 0)
                {
                    return true;
                }
            }

            return false;
        }

        private void chkQueueAdd_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}

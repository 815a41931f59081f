using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MP3Downloader.Tests
{
    public class FormTests
    {
        // Mono's HttpUtility swaps ConfigurationManager's config system for System.Web's, which sees no
        // appSettings in the test's AppDomain: each new form gets the test's own settings back first.
        static readonly FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
        static readonly object clientConfigSystem = configSystem == null ? null : configSystem.GetValue(null);

        /// <summary>
        /// A main window loaded as Application.Run loads it.
        /// </summary>
        internal static frmMain ShowForm()
        {
            if (configSystem != null)
            {
                configSystem.SetValue(null, clientConfigSystem);
            }

            frmMain form = new frmMain();
            form.Show();
            return form;
        }

        internal static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        [Fact]
        public void StartLoadsDestinationAndUrlHistory()
        {
            string history = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "URLHistory.txt");
            File.WriteAllLines(history, new[] { "http://127.0.0.1/first.html", "http://127.0.0.1/second.html\tother" });
            try
            {
                using (frmMain form = ShowForm())
                {
                    Assert.Equal("Downloads", Get<TextBox>(form, "txtTarget").Text);
                    ComboBox urls = Get<ComboBox>(form, "cmbURL");
                    Assert.Equal(2, urls.Items.Count);
                    Assert.Equal("http://127.0.0.1/first.html", urls.Text);
                }
            }
            finally
            {
                File.Delete(history);
            }
        }
    }
}

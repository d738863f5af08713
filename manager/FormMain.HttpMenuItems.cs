/*
 * Fills the HTTPS endpoint menu with one "New ... Connection..." item per connection description
 * that a finished task returned, sorted by name. Items flagged dev-only appear only while a
 * debugger is attached. It runs off the UI thread, so it hands each menu change to the UI thread
 * with BeginInvoke and waits for it. It starts an icon download per item, and on any failure under
 * a debugger it falls back to a locally obtained list. The menu is enabled afterwards in every
 * case.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;
using System.Net;
using System.Drawing;
using Newtonsoft.Json.Linq;

namespace TelroVan
{
    public partial class FormMain : Form
    {
        async Task AddHttpConnectionMenuItems(Task<object> task)
        {
            try
            {
                // A faulted task throws here, and a result that is not a JArray fails the cast
                // below; both go to the outer catch.
                dynamic all = task.Result;
                all = ((JArray)all).OrderBy(obj => obj["name"]).ToArray<object>();
                foreach (dynamic c in all)
                {
                    string menu = c.name.ToString();

                    // Any casing of "true" counts, so "True" from JSON marks the item dev-only.
                    bool devOnly = c.devOnly.ToString().ToLower() == "true";

                    menu = "New " + menu + " Connection...";
                    if (devOnly)
                    {
                        // Dev-only entries are skipped without a debugger; with one, "Foo" becomes
                        // "New Foo Connection... (DEV ONLY)".
                        if (!System.Diagnostics.Debugger.IsAttached) continue;
                        menu = menu + " (DEV ONLY)";
                    }

                    System.Windows.Forms.ToolStripItem thisItem = null;

                    // Waiting guarantees thisItem is assigned before the download handler and the
                    // Tag step use it.
                    this.BeginInvoke(new Action(delegate
                    {
                        thisItem = hTTPSEndpointToolStripMenuItem.DropDownItems.Add(menu);
                    })).AsyncWaitHandle.WaitOne(); // wait for execution to complete: cross-thread

                    try
                    {
                        // A missing or empty iconUri leaves the item without an image.
                        if (c.iconUri != null && c.iconUri.ToString().Length > 0)
                        {
                            using (WebClient webClient = new WebClient())
                            {
                                webClient.DownloadDataCompleted += new DownloadDataCompletedEventHandler(
                                    (s, e) =>
                                   {
                                       try
                                       {
                                           if (e.Error == null && e.Result != null)
                                           {
                                               Image image;
                                               using (MemoryStream imageStream = new MemoryStream(e.Result))
                                               {
                                                   image = new Bitmap(Image.FromStream(imageStream));
                                               }

                                               this.BeginInvoke(new Action(delegate { thisItem.Image = image; }));
                                           }
                                           // Scaling is set even when the download failed, so
                                           // every item with an iconUri gets it.
                                           this.BeginInvoke(new Action(delegate { thisItem.ImageScaling = ToolStripItemImageScaling.SizeToFit; }));
                                       }
                                       catch { }
                                   });

                                webClient.DownloadDataAsync(new Uri(c.iconUri.ToString()));
                            }
                        }
                    }
                    catch { }

                    this.BeginInvoke(new Action(delegate
                    {
                        // The click handler reads the whole connection description from Tag.
                        thisItem.Tag = c;
                        thisItem.Click += new EventHandler(newConnectionItem_Click);
                    })).AsyncWaitHandle.WaitOne(); // wait for execution to complete: cross-thread
                }
            }
            catch
            {
                // Without a debugger the menu keeps only the items added before the failure.
                if (Debugger.IsAttached)
                {
                    MessageBox.Show(this, "There was an error loading the list of online HTTP connections... adding a test connection to the list");

                    dynamic all = ZALBEFEN.APISpec.AllComponents.Get(ZALBEFEN.APISpec.AllComponents.DocumentType.HTTPConnection, false, true);

                    foreach (dynamic c in all)
                    {
                        string menu = c.name.ToString();
                        menu = "New " + menu + " Connection...";

                        ToolStripItem thisItem = hTTPSEndpointToolStripMenuItem.DropDownItems.Add(menu);
                        thisItem.Tag = c;
                        thisItem.Click += new EventHandler(newConnectionItem_Click);
                    }
                }
            }
            finally
            {
                // Enabling runs whether loading succeeded or failed.
                this.BeginInvoke(new Action(EnableHttpMenu)).AsyncWaitHandle.WaitOne(); // wait for execution to complete: cross-thread
            }
        }

        void EnableHttpMenu()
        {
            this.hTTPSEndpointToolStripMenuItem.Enabled = true;
        }
    }
}

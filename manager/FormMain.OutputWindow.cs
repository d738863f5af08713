#define USE_ATLAS_LOCAL_CMD

#if DEBUG
#define USE_FILE_IN_OUT
#endif

using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan
{
    public partial class FormMain : Form
    {

        private void UpdateOutputWindow()
        {
            try
            {
                if (_syncStore!=null && SelectedAgent.RunningStatus )
                {
                    if (richTextBoxFullOutput.Text == "")
                        LastOutputMessageAll = null;
                    long lastSeen = 0;
                    if (LastOutputMessageAll != null)
                        lastSeen = (long)LastOutputMessageAll.ticks;
                    object[] messagelist = _syncStore.GetOutputSince(lastSeen,5);
                    Color dc = Color.White;
                    Color wc = Color.Yellow;
                    Color ec = Color.Coral;
                    foreach (dynamic x in messagelist)
                    {
                        if (LastOutputMessageAll != null) {  if (x.ticks <= LastOutputMessageAll.ticks) continue; }
                        Color r = dc;
                        if (x.message.Level == ZALBEFEN.DataSync.MessageLevel.Error) r = ec;
                        else  if (x.message.Level == ZALBEFEN.DataSync.MessageLevel.Warning) r = wc;
                        string output = x.message.DateAdded.ToString() + ": " + x.message.Message + Environment.NewLine;
                        richTextBoxFullOutput.Select(0, 0);
                        richTextBoxFullOutput.SelectionColor = r;
                        richTextBoxFullOutput.SelectedText = output;
                        richTextBoxFullOutput.Select(0, 0);
                        LastOutputMessageAll = x;
                    }
                }
                else
                {
                    LastOutputMessageAll = null;
                    richTextBoxFullOutput.Text = "";
                }
            } catch
            {

            }
        }



    }
}

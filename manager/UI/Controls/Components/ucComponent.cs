/*
 * Shows one catalog entry as a fixed-size card built from a dynamic object. The constructor reads
 * named members from that object, and LoadData copies them into properties and labels and decides
 * which badges are shown. The card forwards clicks on its panels, labels, badges and icon, and
 * mouse enter/leave on its main panel, header, description and version label, as its own events,
 * with the control itself as sender. This lets a host treat the whole card as one target.
 * SetUpgradeRequired records the upgrade flag and toggles the warning strip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Resources;
using ZALBEFEN.APISpec;

namespace TelroVan.UI.Controls.Components
{
    public partial class ucComponent : UserControl
    {

        /// <summary>
        /// All three events pass this control, not the child control that received the input.
        /// </summary>
        public event onMouseClickDelegate OnAdapterMouseClick;
        public event onMouseEnterDelegate OnAdapterMouseEnter;
        public event onMouseLeaveDelegate OnAdapterMouseLeave;
        public delegate void onMouseClickDelegate(object sender);
        public delegate void onMouseEnterDelegate(object sender);
        public delegate void onMouseLeaveDelegate(object sender);
        public string AdapterName { get; set; }
        public string NameSpace { get; set; }
        public string Description { get; set; }
        public string Manufacturer { get; set; }
        public string Version { get; set; }
        public string Link {  get; set; }
        public bool Preview {  get; set; }
        public string License { get; set; }
        /// <summary>
        /// Holds the raw dynamic object given to the constructor, so callers can read fields that
        /// LoadData does not map to properties.
        /// </summary>
        public dynamic Item { get; set; }
        public List<HTTPSourceDisplay> CustomHTTPSourceDisplay { get; set; }

        public string Key { get; set; }
        internal bool RequiresUpgrade { get; private set; }

        public ucComponent() 
        {
            InitializeComponent();
        }

        /// <summary>
        /// Key is set before LoadData runs. Manufacturer is a fixed value rather than a field read
        /// from the component.
        /// </summary>
        public ucComponent(dynamic component) 
        {
            InitializeComponent();
            string name = (string)component.display;
            string imgUrl = (string)component.iconUri;
            string desc = (string)component.description;
            string manufacturer = "Northwind Systems";
            string version = (string)component.version;
            string link = (string)component.downloadLink;
            string license = (string)component.licenseLevel;
            Key = (string)component.key;
            LoadData( name,
                      imgUrl,
                      desc,
                      manufacturer,
                      version,
                      link,
                      license,
                       component);
        }

        /// <summary>
        /// The designer hides both the strip and its label separately, so each needs its Visible
        /// set here.
        /// </summary>
        internal void SetUpgradeRequired(bool upgradeRequired)
        {
            RequiresUpgrade = upgradeRequired;
            panelUpgradeReq.Visible = upgradeRequired;
            labelUpgradeReq.Visible = upgradeRequired;
        }

        private void LoadData(string name
                            , string imgUrl
                            , string desc
                            , string manufacturer
                            , string version
                            , string link
                            , string license
                            , dynamic item )
        {
            // The icon is loaded only for a non-empty URL. The picture box starts hidden in the
            // designer and is shown by PictureBoxIcon_LoadCompleted once the background load
            // finishes. With ErrorImage set to null, a failed load draws no error glyph.
            if ((imgUrl ?? "").Length > 0)
            {
                try {
                    // LoadData is called only from the dynamic constructor, so this handler is
                    // subscribed once per control.
                    pictureBoxIcon.LoadCompleted += PictureBoxIcon_LoadCompleted;
                    pictureBoxIcon.ErrorImage = null;
                    pictureBoxIcon.LoadAsync(imgUrl);
                } catch  {
                    try
                    {
                        // fail silently
                        pictureBoxIcon.Image = null;
                    }
                    catch { }                 
                }
            }
            // Each chained assignment fills the public property and the label shown from it.
            labelAdapterName.Text = AdapterName = name;
            labelDescription.Text = Description = desc;
            Manufacturer = manufacturer;
            labelLatestVersion.Text = Version = version;
            labelEdition.Text = License = license;
            // Preview is true only when devOnly exists and its string form, lowercased, equals
            // "true". For example, true or "True" gives true, while "yes" or a missing field gives
            // false.
            Preview = item.devOnly != null && item.devOnly.ToString().ToLower() == "true" ? true : false;
            buttonPreview.Visible = Preview;
            // The free badge appears when the license is "free" in any letter case, or when it is
            // empty.
            buttonFree.Visible = License.ToLower() == "free" || License.ToLower() == "";

            try
            {
                // If isCustom is missing or cannot be assigned to a bool, the exception is
                // swallowed and the local badge keeps its designer default, which is hidden.
                buttonLOCAL.Visible = item.isCustom;
            }
            catch { }

            Link = link;
            Item = item;
        }

        /// <summary>
        /// Raised when the asynchronous icon load ends. This is the only code that reveals
        /// pictureBoxIcon.
        /// </summary>
        private void PictureBoxIcon_LoadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            ((PictureBox)sender).Visible = true;
        }

        private void panelAdapterItem_Click(object sender, EventArgs e)
        {
            OnAdapterMouseClick?.Invoke(this);
        }

        private void ucMarketAdapter_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The designer wires this to the description label, the header's Click, the name label,
        /// all three badges and the icon.
        /// </summary>
        private void labelDescription_Click(object sender, EventArgs e)
        {
            OnAdapterMouseClick?.Invoke(this);
        }

        private void labelAdapterName_Click(object sender, EventArgs e)
        {
            OnAdapterMouseClick?.Invoke(this);
        }

        private void labelManufacturer_Click(object sender, EventArgs e)
        {
            OnAdapterMouseClick?.Invoke(this);
        }

        /// <summary>
        /// The designer also wires this to the edition label and to the upgrade strip, including
        /// its icon and text.
        /// </summary>
        private void labelLatestVersion_Click(object sender, EventArgs e)
        {
            OnAdapterMouseClick?.Invoke(this);
        }

        /// <summary>
        /// Moving the pointer from this panel onto a child raises a leave here and then an enter on
        /// the child, so hosts can see leave/enter pairs while the pointer stays inside the card.
        /// </summary>
        private void panelAdapterItem_MouseEnter(object sender, EventArgs e)
        {
            OnAdapterMouseEnter?.Invoke(this);
        }

        private void panelAdapterItem_MouseLeave(object sender, EventArgs e)
        {
            OnAdapterMouseLeave?.Invoke(this);
        }

        private void labelDescription_MouseLeave(object sender, EventArgs e)
        {
            OnAdapterMouseLeave?.Invoke(this);
        }

        private void labelDescription_MouseEnter(object sender, EventArgs e)
        {
            OnAdapterMouseEnter?.Invoke(this);
        }

        private void labelAdapterName_MouseEnter(object sender, EventArgs e)
        {
            OnAdapterMouseEnter?.Invoke(this);
        }

        private void labelAdapterName_MouseLeave(object sender, EventArgs e)
        {
            OnAdapterMouseLeave?.Invoke(this);
        }

        private void labelLatestVersion_MouseEnter(object sender, EventArgs e)
        {
            OnAdapterMouseEnter?.Invoke(this);
        }

        private void labelLatestVersion_MouseLeave(object sender, EventArgs e)
        {
            OnAdapterMouseLeave?.Invoke(this);
        }

        private void panelHeader_MouseEnter(object sender, EventArgs e)
        {
            OnAdapterMouseEnter?.Invoke(this);
        }

        private void panelHeader_MouseLeave(object sender, EventArgs e)
        {
            OnAdapterMouseLeave?.Invoke(this);
        }

        /// <summary>
        /// The header has both Click and MouseClick wired, so one mouse click on it raises
        /// OnAdapterMouseClick twice.
        /// </summary>
        private void panelHeader_MouseClick(object sender, MouseEventArgs e)
        {
            OnAdapterMouseClick?.Invoke(this);
        }
    }
}

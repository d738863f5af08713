/*
 * Lists the connections held by a DataSyncStore in an owner-drawn combo box, grouped by connection
 * type under plain string header rows, with an optional "(no target)" row first. RefreshList
 * rebuilds the items and restores the earlier selection by its text. The "..." button opens a
 * dialog for managing connections, and the link opens an editor chosen by the selected entry's
 * type. The Reloading flag stops OnLoginTextChanged from being raised while the list is rebuilt
 * after that dialog, or on a dropdown when ReloadNextDropDown is set.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ZALBEFEN.DataSync;

namespace TelroVan {
  public partial class ucConnectionString : UserControl {
    /// <summary>
    /// Raised from SelectedIndexChanged, but only while Reloading is false, so selection changes
    /// made by a list rebuild are not reported.
    /// </summary>
    internal event OnTextChangedDelegate OnLoginTextChanged;

    public ucConnectionString() {
      InitializeComponent();
    }
    public ucConnectionString(
      DataSyncStore syncStore,
      bool isUpdate,
      ConnectionTypeFilter connTypes = ConnectionTypeFilter.All
    ) {
      InitializeComponent();
      // Owner drawing makes comboBoxConnection_DrawItem render every row, which is how header rows
      // get their grey italic look.
      this.comboBoxConnection.DrawMode = DrawMode.OwnerDrawFixed;
      _syncStore = syncStore;
      _isUpdate = isUpdate;
      _connTypes = connTypes;
      RefreshList();
      linkLabelBuild.Visible = false;
      // DropDownList limits the box to listed items, so the ConnectionString setter can only
      // select an existing entry by its text.
      this.comboBoxConnection.DropDownStyle = ComboBoxStyle.DropDownList;
    }
    public bool IsManageConnectionsButtonVisible {
      get {
        return this.buttonEditSouceConnection.Visible;
      }
      set {
        this.buttonEditSouceConnection.Visible = value;
      }
    }
    /// <summary>
    /// Index 0 always holds a string row (the no-target row or the first header), so it is skipped.
    /// Header rows fail the CentralConnectionString test, so both cases return an empty string.
    /// </summary>
    internal string ConnectionString {
      get {
        string connString = "";
        if (this.comboBoxConnection.SelectedIndex > 0) {
          if (this.comboBoxConnection.SelectedItem is CentralConnectionString) {
            connString = this.comboBoxConnection.Text;
          }
        }
        return connString;
      }
      set {
        this.comboBoxConnection.Text = value;
      }
    }

    DataSyncStore _syncStore = null;
    bool _isUpdate = false;
    ConnectionTypeFilter _connTypes = ConnectionTypeFilter.All;
    /// <summary>
    /// Returns how many connection entries were added, not counting header or no-target rows. With
    /// filterByHttpSource set, an HTTP entry is kept only if its resolved string contains any
    /// filter, ignoring case. For example, filter "api" keeps an entry resolving to "Host=Api01".
    /// Null keeps every HTTP entry, and an empty array keeps none.
    /// </summary>
    internal int RefreshList(string[] filterByHttpSource = null) {
      int connCount = 0;
      try {
        Cursor.Current = Cursors.WaitCursor;
        // Read before Items.Clear, because clearing drops the selection this value comes from.
        string selectedItem = this.ConnectionString;
        this.comboBoxConnection.Items.Clear();
        CentralConnectionString[] items = new CentralConnectionString[] { };
        items = _syncStore.GetConnectionStrings();
        // The All flag turns on every group and the no-target row, whatever other flags are set.
        if (_connTypes.HasFlag(ConnectionTypeFilter.ShowNoTargetOption) || _connTypes.HasFlag(ConnectionTypeFilter.All)) {
          this.comboBoxConnection.Items.Add("(no target)");
        }
        if (_connTypes.HasFlag(ConnectionTypeFilter.DB) || _connTypes.HasFlag(ConnectionTypeFilter.All)) {
          // A header is added only when at least one connection of that type exists, so empty
          // groups never appear. Type names are compared in upper case, so "db" and "DB" match
          // alike.
          if (items.Count(p => p.ConnectionType.ToUpper() == "DB") > 0) {
            this.comboBoxConnection.Items.Add("-- Database Connections: --");
            foreach (var cs in items.Where(p => p.ConnectionType.ToUpper() == "DB").OrderBy(p => p.Key)) {
              this.comboBoxConnection.Items.Add(cs);
              connCount++;
            }
          }
        }
        if (_connTypes.HasFlag(ConnectionTypeFilter.Messaging) || _connTypes.HasFlag(ConnectionTypeFilter.All)) {
          if (items.Count(p => p.ConnectionType.ToUpper() == "MESSAGING") > 0) {
            this.comboBoxConnection.Items.Add("-- Messaging Connections: --");
            foreach (var cs in items.Where(p => p.ConnectionType.ToUpper() == "MESSAGING").OrderBy(p => p.Key)) {
              this.comboBoxConnection.Items.Add(cs);
              connCount++;
            }
          }
        }
        if (_connTypes.HasFlag(ConnectionTypeFilter.HTTP) || _connTypes.HasFlag(ConnectionTypeFilter.All)) {
          if (items.Count(p => p.ConnectionType.ToUpper() == "HTTP") > 0) {
            this.comboBoxConnection.Items.Add("-- HTTP/S Connections: --");
            foreach (var cs in items.Where(p => p.ConnectionType.ToUpper() == "HTTP").OrderBy(p => p.Key)) {
              if (!(filterByHttpSource is null)) {
                foreach (var filter in filterByHttpSource) {
                  // The break adds an entry once even when several filters match it.
                  if (_syncStore.ResolveConnectionString(cs.Key).ToLower().Contains(filter.ToLower())) {
                    this.comboBoxConnection.Items.Add(cs);
                    connCount++;
                    break;
                  }
                }
              } else {
                this.comboBoxConnection.Items.Add(cs);
                connCount++;
              }
            }
          }
        }
        if (_connTypes.HasFlag(ConnectionTypeFilter.Drive) || _connTypes.HasFlag(ConnectionTypeFilter.All)) {
          if (items.Count(p => p.ConnectionType.ToUpper() == "DRIVE") > 0) {
            this.comboBoxConnection.Items.Add("-- Drive Connections: --");
            foreach (var cs in items.Where(p => p.ConnectionType.ToUpper() == "DRIVE").OrderBy(p => p.Key)) {
              this.comboBoxConnection.Items.Add(cs);
              connCount++;
            }
          }
        }
        if (_connTypes.HasFlag(ConnectionTypeFilter.BigData) || _connTypes.HasFlag(ConnectionTypeFilter.All)) {
          if (items.Count(p => p.ConnectionType.ToUpper() == "BIGDATA") > 0) {
            this.comboBoxConnection.Items.Add("-- BigData/NoSql Connections: --");
            foreach (var cs in items.Where(p => p.ConnectionType.ToUpper() == "BIGDATA").OrderBy(p => p.Key)) {
              this.comboBoxConnection.Items.Add(cs);
              connCount++;
            }
          }
        }
        // The old selection is restored only if an item with exactly that text still exists.
        // Otherwise the box is left with nothing selected.
        if (selectedItem != null && comboBoxConnection.FindStringExact(selectedItem) >= 0) {
          comboBoxConnection.Text = selectedItem;
        }
      }
      catch (Exception e) {
        // On failure the count reached so far is still returned, and the cursor is reset after the
        // catch.
        MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      Cursor.Current = Cursors.Default;
      return connCount;
    }
    private void buttonEditSouceConnection_Click(object sender, EventArgs e) {
      try {
        try {
          FormConnectionStrings f = new FormConnectionStrings(_syncStore, ConnectionString);
          if (f.ShowDialog(this) == DialogResult.OK) {
            // Reloading is set before RefreshList so the rebuild does not raise
            // OnLoginTextChanged. The finally block clears it even if the dialog throws. The list
            // is rebuilt only when the dialog returns OK.
            this.Reloading = true;
            RefreshList();
          }
        }
        catch (Exception ex) {
          MessageBox.Show(this, ex.Message, "Error");
        }
      }
      finally {
        this.Reloading = false;
      }
    }

    private void comboBoxConnection_TextChanged(object sender, EventArgs e) {
      try {
      }
      catch { }
    }

    private void comboBoxConnection_SelectedIndexChanged(object sender, EventArgs e) {
      try {
        if (!Reloading) {
          if (this.OnLoginTextChanged != null) this.OnLoginTextChanged(sender, e);
        }
        // The link is shown only when a real connection row is selected, not a header or the
        // no-target row.
        linkLabelBuild.Text = "view...";
        linkLabelBuild.Visible = (this.comboBoxConnection.SelectedIndex > 0 && (this.comboBoxConnection.SelectedItem is CentralConnectionString));
      }
      catch {
      }
    }
    /// <summary>
    /// Unknown type strings map to DB. None is returned when nothing is selected, or when a header
    /// or the no-target row is selected.
    /// </summary>
    public ConnectionTypes SelectedConnectionType {
      get {
        ConnectionTypes type = ConnectionTypes.None;
        if (this.comboBoxConnection.SelectedIndex > 0) {
          if (this.comboBoxConnection.SelectedItem is CentralConnectionString) {
            switch (((CentralConnectionString)this.comboBoxConnection.SelectedItem).ConnectionType.ToUpper()) {
              case "DB":
                type = ConnectionTypes.DB;
                break;
              case "MESSAGING":
                type = ConnectionTypes.Messaging;
                break;
              case "HTTP":
                type = ConnectionTypes.HTTP;
                break;
              case "DRIVE":
                type = ConnectionTypes.Drive;
                break;
              case "BIGDATA":
                type = ConnectionTypes.BigData;
                break;
              default:
                type = ConnectionTypes.DB;
                break;
            }
          }
        }
        return type;
      }
    }
    private void linkLabelBuild_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
      try {
        // When no item is selected, the typed text is passed to the editor as the name of a new
        // connection.
        bool isNewItem = this.comboBoxConnection.SelectedIndex < 0;
        string csName = isNewItem ? this.comboBoxConnection.Text : null;
        // Declared dynamic because the editor forms share no shown base type. ConnectionString,
        // buttonOK, labelInfo and DisableSystemType are resolved at run time.
        dynamic connForm = null;
        // With SelectedConnectionType None, the default case returns without opening any editor.
        switch (this.SelectedConnectionType) {
          case ConnectionTypes.DB:
            connForm = new FormConnect(isNewItem, csName, _syncStore, isNewItem);
            break;
          case ConnectionTypes.HTTP:
            connForm = new FormHttpEndpoint(true, csName, _syncStore, isNewItem);
            break;
          case ConnectionTypes.Messaging:
            connForm = new FormMessagingConnection(csName, _syncStore, true, "");
            break;
          case ConnectionTypes.Drive:
            connForm = new FormCloudStoreConnection(csName, _syncStore, true, "");
            break;
          case ConnectionTypes.BigData:
            connForm = new UI.Connection.FormBigDataConnection(csName, _syncStore, true, "");
            break;
          default:
            return;
        }
        // The store resolves the selected entry's text to the full connection string that the
        // editor shows.
        connForm.ConnectionString = _syncStore.ResolveConnectionString(this.ConnectionString);
        if (this.SelectedConnectionType == ConnectionTypes.DB) {
          connForm.ParentText = "Database Connection";
          connForm.buttonOK.Text = "OK";
          connForm.labelInfo.Text = _isUpdate ? "Update the next connection string and click OK to save your changes" : "Enter connection string settings below and click OK";
          // When updating an existing, non-empty connection, the DB editor's system type is locked
          // through DisableSystemType.
          if (_isUpdate && this.ConnectionString?.Length > 0) {
            connForm.DisableSystemType();
          }
        }

        if (connForm.ShowDialog(this) == DialogResult.OK) {
          // Writing back through the setter reselects the item whose text matches what the editor
          // returned.
          this.ConnectionString = connForm.ConnectionString;
        }
      }
      catch {
      }
    }

    private void comboBoxConnection_DrawItem(object sender, DrawItemEventArgs e) {
      e.DrawBackground();
      // Index is -1 when there is no item to draw, so only the background is painted.
      if (e.Index >= 0) {
        string text = comboBoxConnection.Items[e.Index].ToString();
        // Header rows are the strings wrapped in "--". For example, "-- Drive Connections: --" is
        // drawn as "Drive Connections:" in dark grey italic.
        if (text.StartsWith("--") && text.EndsWith("--")) {
          text = text.Replace("--", "").Trim();
          TextRenderer.DrawText(e.Graphics, text, new Font(FontFamily.GenericSansSerif, comboBoxConnection.Font.SizeInPoints, FontStyle.Italic), e.Bounds, Color.DarkGray);
        } else {
          TextRenderer.DrawText(e.Graphics, text, this.comboBoxConnection.Font, e.Bounds, this.comboBoxConnection.ForeColor);
        }
      }
    }

    /// <summary>
    /// A one-shot request. The next dropdown rebuilds the list, and the finally block in
    /// comboBoxConnection_DropDown clears this flag.
    /// </summary>
    public bool ReloadNextDropDown { get; set; }
    public bool Reloading { get; set; }
    /// <summary>
    /// Rebuilds the list only when ReloadNextDropDown is set, with Reloading on so the rebuild
    /// raises no OnLoginTextChanged. Both flags are cleared afterwards, even on failure.
    /// </summary>
    private void comboBoxConnection_DropDown(object sender, EventArgs e) {
      try {
        if (ReloadNextDropDown)
        {
          Reloading = true;
          RefreshList();
        }
      }
      catch {
      }
      finally {
        Reloading = false;
        ReloadNextDropDown = false;
      }
    }
  }
}

/*
 * Shows the parameters of one HTTP call in a four-column grid, then checks the values typed for
 * them and converts those values. AddParameter turns API spec parameters into HTTPParameterSetting
 * entries in Parameters. RefreshUI, run on Load, writes one grid row per entry in the same order,
 * so a row index is also an index into Parameters. The fourth column uses HTTPParameterValueCell,
 * which bypasses the grid's editing mechanism: each cell owns real WinForms controls placed on the
 * grid, and its own Paint shows and moves them after the column 2 CellPainting handler has copied
 * the row's type and flags into it. Editor events write into the cell Value, which
 * ValidateParameters checks and GetParameterValues turns into a typed DataRow.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Job.Source
{
    public partial class ucHTTPParameters : UserControl
    {
        /// <summary>
        /// Column widths shared by every instance of this control in the process. The constructor
        /// applies them by column index and ColumnWidthChanged writes each change back, so a newly
        /// created control starts with the last widths the user set. The four entries cover the
        /// three designer columns and the value column at index 3.
        /// </summary>
        public static int[] LastWidth = new int[] { 100, 100, 100, 180 };

        /// <summary>
        /// Value cell that edits in place with its own controls instead of a grid editing control.
        /// Each instance creates eight editors and adds all of them to the owner grid. In Paint it
        /// shows and positions only the ones the current DZ_DataType needs over the cell bounds,
        /// and editor events write the result back to Value.
        /// </summary>
        public class HTTPParameterValueCell : DataGridViewCell
        {
            TextBox _textBox = new TextBox();
            /// <summary>
            /// _checkBox has two roles: it is the editor for boolean values, and for optional dates
            /// and optional bounded integers it is the tick box that enables the editor beside it.
            /// </summary>
            CheckBox _checkBox = new CheckBox();
            CheckBox _checkBox3States = new CheckBox();
            DateTimePicker _date = new DateTimePicker();
            DateTimePicker _dateTime = new DateTimePicker();
            NumericUpDown _numeric = new NumericUpDown();
            ComboBox _comboBox = new ComboBox();
            /// <summary>
            /// Editable list of date patterns shown to the right of the date picker; its text
            /// becomes the picker's CustomFormat.
            /// </summary>
            ComboBox _formats = new ComboBox();
            DataGridView _owner = null;
            /// <summary>
            /// Fixed when the cell is created: Paint shows this moment when a date cell has no
            /// value, and IsDateFormatValid formats it as a sample.
            /// </summary>
            DateTime now = DateTime.Now;
            /// <summary>
            /// Always one of the five names the DZ_DataType setter accepts; a new cell starts as
            /// string.
            /// </summary>
            string _dataType = "string";
            bool _isRequired = false;

            /// <summary>
            /// The owner is the grid that receives the editors, and Clone passes the same grid on,
            /// so every row's cell places its editors on that grid. The Scroll and CellStateChanged
            /// handlers stay attached until OnDataGridViewChanged removes them.
            /// </summary>
            public HTTPParameterValueCell(DataGridView owner)
            {
                this._owner = owner;
                _owner.CellStateChanged += _owner_CellStateChanged;
                _owner.Scroll += _owner_Scroll;

                // All editors start hidden and Paint shows the ones the type needs, so a cell that
                // is never painted shows nothing.
                _checkBox.Visible = false;
                _checkBox3States.Visible = false;
                _date.Visible = false;
                _dateTime.Visible = false;
                _textBox.Visible = false;
                _numeric.Visible = false;
                _comboBox.Visible = false;
                _formats.Visible = false;
                
                _checkBox.Checked = false;
                _checkBox3States.CheckState = CheckState.Indeterminate;

                _date.Value = DateTime.Now;
                // A custom format lets _formats_TextChanged later replace the displayed pattern by
                // assigning CustomFormat.
                _date.Format = DateTimePickerFormat.Custom;
                _date.CustomFormat = "yyyy-MM-dd";

                _dateTime.Value = DateTime.Now;
                _dateTime.Format = DateTimePickerFormat.Custom;
                _dateTime.CustomFormat = "yyyy-MM-ddThh:mm:ssZ";

                // Every editor change is pushed into Value. The two check boxes share one handler,
                // which branches on DZ_DataType.
                _textBox.TextChanged += _textBox_TextChanged;
                _checkBox.CheckStateChanged += _checkBox_CheckStateChanged;
                _checkBox3States.CheckStateChanged += _checkBox_CheckStateChanged;
                _date.ValueChanged += _date_ValueChanged;
                _dateTime.ValueChanged += _date_ValueChanged;
                _numeric.ValueChanged += _numeric_ValueChanged;
                _numeric.KeyUp += _numeric_KeyUp;
                _comboBox.TextChanged += _comboBox_TextChanged;
                _comboBox.SelectedIndexChanged += _comboBox_SelectedIndexChanged;
                _formats.TextChanged += _formats_TextChanged;

                // Because the editors are children of the grid, the cellBounds that Paint receives
                // are already in their coordinate space and can be used directly as their
                // Location.
                owner.Controls.Add(_textBox);
                owner.Controls.Add(_checkBox);
                owner.Controls.Add(_checkBox3States);
                owner.Controls.Add(_dateTime);
                owner.Controls.Add(_date);
                owner.Controls.Add(_numeric);
                owner.Controls.Add(_comboBox);
                owner.Controls.Add(_formats);
            }

            /// <summary>
            /// Builds a new array on each read; used to hide or dispose the eight editors together.
            /// </summary>
            Control[] Editors => new Control[] { _textBox, _checkBox, _checkBox3States, _dateTime, _date, _numeric, _comboBox, _formats };

            /// <summary>
            /// A row taken out of the grid, as RefreshUI's Rows.Clear does, takes its cell's
            /// editors and grid handlers with it.
            /// </summary>
            protected override void OnDataGridViewChanged()
            {
                base.OnDataGridViewChanged();
                if (DataGridView != null) return;
                _owner.CellStateChanged -= _owner_CellStateChanged;
                _owner.Scroll -= _owner_Scroll;
                foreach (Control c in Editors) c.Dispose();
            }

            /// <summary>
            /// Paint shows only the editors of rows in view, so a row scrolled out of view has its
            /// editors hidden here; they would otherwise stay drawn where the row was.
            /// </summary>
            internal void HideEditors()
            {
                foreach (Control c in Editors) c.Hide();
            }


            /// <summary>
            /// Returns the editor that should take focus for the current DZ_DataType. It fills
            /// lazily the same lists Paint fills, so focusing works before the first paint.
            /// Integers with both bounds get the NumericUpDown, while decimals and open ranges get
            /// the text box.
            /// </summary>
            internal Control CurrentControl
            {
                get
                {
                    // Type names are compared in lower case, the form in which the DZ_DataType
                    // setter stores them.
                    if (DZ_DataType == "string")
                    {
                        Control ctrl = DZ_EnumValues == null ? (Control)_textBox : (Control)_comboBox;
                        // Items are added only while the list is empty, so a list filled once
                        // keeps its first set of values.
                        if (DZ_EnumValues != null && _comboBox.Items.Count == 0)
                        {
                            _comboBox.Items.AddRange(DZ_EnumValues.ToArray());
                        }
                        return ctrl;
                    }
                    else if (DZ_DataType == "boolean")
                    {
                        // An optional boolean gets a third, indeterminate state that stands for no
                        // value.
                        _checkBox.ThreeState = !DZ_IsRequired;
                        _checkBox.Width = 15;
                        return _checkBox;
                    }
                    else if (DZ_DataType == "date" || DZ_DataType == "datetime")
                    {
                        DateTimePicker dtUsed = DZ_DataType == "date" ? _date : _dateTime;

                        // The picker is live only when the value is required or the shared tick
                        // box is checked, the same rule Paint applies.
                        dtUsed.Enabled = DZ_IsRequired || _checkBox.Checked;
                        dtUsed.BackColor = DZ_IsRequired ? Color.LightYellow : Color.White;

                        _formats.BackColor = DZ_IsRequired ? Color.LightYellow : Color.White;

                        string dtFormat;

                        if (DZ_DataType == "date")
                        {
                            // An empty list marks first use. The picker's current CustomFormat
                            // becomes the initial format text and is recorded in
                            // DZ_CurrentDateFormat.
                            if (_formats.Items.Count == 0)
                            {
                                _formats.Items.Add(@"yyyy-MM-dd");
                                _formats.Items.Add(@"yyyy/MM/dd");
                                _formats.Items.Add(@"ddMMyy");
                                _formats.Items.Add(@"ddd, dd MMM yyyy");
                                _formats.Text = dtFormat = dtUsed.CustomFormat;
                                DZ_CurrentDateFormat = dtFormat;
                            }
                        }
                        else
                        {
                            if (_formats.Items.Count == 0)
                            {
                                _formats.Items.Add(@"yyyy-MM-dd HH:mm:ss");
                                _formats.Items.Add(@"yyyy-MM-ddTHH:mm:ss");
                                _formats.Items.Add(@"yyyy-MM-ddTHH:mm:ss.fffZ");
                                _formats.Items.Add(@"ddd, dd MMM yyyy hh:mm:ss GMT");
                                _formats.Items.Add(@"ddd, dd MMM yyyy HH:mm:ss GMT");
                                _formats.Items.Add(@"yyyy-MM-ddTHH:mm:ss.fffffffZ");
                                _formats.Text = dtFormat = dtUsed.CustomFormat;
                                DZ_CurrentDateFormat = dtFormat;
                            }
                        }
                        return dtUsed;
                    }
                    else if (DZ_DataType == "numeric")
                    {
                        // Example: an integer with min 1 and max 10 gets the NumericUpDown; a
                        // missing max, or any decimal, gets the text box.
                        Control ctrl = DZ_Min == null || DZ_Max == null || DZ_IsDecimal ? (Control)_textBox : (Control)_numeric;
                        return ctrl;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            /// <summary>
            /// Both directions only invalidate the grid. The editors are child controls that do not
            /// move with the grid's drawing, so repainting makes each visible cell run Paint again
            /// and move its editors to its new bounds.
            /// </summary>
            private void _owner_Scroll(object sender, ScrollEventArgs e)
            {
                if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                {
                    Debug.WriteLine("_owner_Scroll: HorizontalScroll-" + Enum.GetName(typeof(ScrollEventType), e.Type));
                    _owner.Invalidate();
                }
                else
                {
                    Debug.WriteLine("_owner_Scroll: VerticalScroll-" + Enum.GetName(typeof(ScrollEventType), e.Type));
                    _owner.Invalidate();
                }
            }

            private void _owner_CellStateChanged(object sender, DataGridViewCellStateChangedEventArgs e)
            {
                Debug.WriteLine("_owner_CellStateChanged: " + e.Cell.RowIndex.ToString());
                // Every cell instance receives this event. The test acts only when the changed cell
                // is this instance and is also the grid's current cell.
                if (e.Cell == this && _owner.CurrentCell == this)
                    CurrentControl.Focus();
            }

            public bool IsDateFormatValid()
            {
                try
                {
                    string formatted = now.ToString(_formats.Text);
                    DateTime value;
                    if (DateTime.TryParse(formatted, out value))
                    {
                        return true;
                    }
                }
                catch
                {
                }
                return true;
            }

            /// <summary>
            /// Last pattern applied to the picker. It is set when the list is first filled and on
            /// every accepted edit of _formats.
            /// </summary>
            public string DZ_CurrentDateFormat { get; set; }

            /// <summary>
            /// Runs on every text change of the format list, so a half-typed pattern is applied as
            /// well. DZ_CurrentDateFormat is set after CustomFormat, so if that assignment throws,
            /// the catch leaves both unchanged.
            /// </summary>
            private void _formats_TextChanged(object sender, EventArgs e)
            {
                try
                {
                    if (IsDateFormatValid())
                    {
                        DateTimePicker dt = DZ_DataType == "date" ? _date : _dateTime;
                        dt.CustomFormat = _formats.Text;
                        DZ_CurrentDateFormat = _formats.Text;
                    }
                }
                catch { }
            }

            /// <summary>
            /// Copies the value again when a key is released, in addition to ValueChanged below.
            /// </summary>
            private void _numeric_KeyUp(object sender, KeyEventArgs e)
            {
                Value = ((NumericUpDown)sender).Value;
            }

            /// <summary>
            /// Both typing and picking from the list copy the text to Value, so free text outside
            /// the enum values is kept too.
            /// </summary>
            private void _comboBox_TextChanged(object sender, EventArgs e)
            {
                Value = ((ComboBox)sender).Text;
            }

            private void _comboBox_SelectedIndexChanged(object sender, EventArgs e)
            {
                Value = ((ComboBox)sender).Text;
            }

            private void _numeric_ValueChanged(object sender, EventArgs e)
            {
                Value = ((NumericUpDown)sender).Value;
            }

            /// <summary>
            /// The picker's DateTime goes into Value unchanged. The display pattern chosen in
            /// _formats is not applied to it, because GetParameterValues later reformats the value
            /// with the control's own date format.
            /// </summary>
            private void _date_ValueChanged(object sender, EventArgs e)
            {
                Value = ((DateTimePicker)sender).Value;
            }

            /// <summary>
            /// Handles both check boxes. For boolean, the check state is the value. For dates and
            /// numbers, the box only switches the editor beside it on or off and leaves Value
            /// unchanged.
            /// </summary>
            private void _checkBox_CheckStateChanged(object sender, EventArgs e)
            {
                if (DZ_DataType == "boolean")
                {
                    // Example: Checked gives true, Unchecked gives false, Indeterminate gives
                    // null, which the validators treat as empty.
                    Value = ((CheckBox)sender).CheckState == CheckState.Indeterminate ? null : (bool?)((CheckBox)sender).Checked;
                }
                else
                if (DZ_DataType == "date" || DZ_DataType == "datetime")
                {
                    DateTimePicker dt = DZ_DataType == "date" ? _date : _dateTime;
                    dt.Enabled = ((CheckBox)sender).Checked;
                }
                else
                if (DZ_DataType == "numeric")
                {
                    // Makes the same editor choice as CurrentControl and Paint.
                    Control ctrl = DZ_Min == null || DZ_Max == null || DZ_IsDecimal ? (Control)_textBox : (Control)_numeric;
                    ctrl.Enabled = ((CheckBox)sender).Checked;
                }
                else
                {
                }
            }

            /// <summary>
            /// Serves both plain strings and numbers edited as text, so such numbers reach Value as
            /// strings and are parsed later by the validators.
            /// </summary>
            private void _textBox_TextChanged(object sender, EventArgs e)
            {
                Value = _textBox.Text;
            }


            /// <summary>
            /// The grid clones the column's template cell for each new row. The copy gets its own
            /// fresh editors on the same grid but none of the DZ_ settings; the column 2
            /// CellPainting handler sets those again before the row's value cell paints.
            /// </summary>
            public override object Clone()
            {
                Debug.WriteLine("Clone");
                var cell = new HTTPParameterValueCell(this._owner);
                return cell;
            }

            /// <summary>
            /// This and the following overrides only trace the call to Debug and then defer to the
            /// base class.
            /// </summary>
            public override void PositionEditingControl(bool setLocation, bool setSize, Rectangle cellBounds, Rectangle cellClip, DataGridViewCellStyle cellStyle, bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
            {
                Debug.WriteLine("PositionEditingControl");
                base.PositionEditingControl(setLocation, setSize, cellBounds, cellClip, cellStyle, singleVerticalBorderAdded, singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);
            }

            public override void DetachEditingControl()
            {
                Debug.WriteLine("DetachEditingControl");
                base.DetachEditingControl();
            }

            public override Rectangle PositionEditingPanel(Rectangle cellBounds, Rectangle cellClip, DataGridViewCellStyle cellStyle, bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
            {
                Debug.WriteLine("PositionEditingPanel");
                return base.PositionEditingPanel(cellBounds, cellClip, cellStyle, singleVerticalBorderAdded, singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);
            }

            // The value is shown as text; without a formatted type Mono's grid cannot format it.
            public override Type FormattedValueType
            {
                get
                {
                    return typeof(string);
                }
            }

            public override bool Visible
            {
                get
                {
                    return base.Visible;
                }
            }

            public override DataGridViewAdvancedBorderStyle AdjustCellBorderStyle(DataGridViewAdvancedBorderStyle dataGridViewAdvancedBorderStyleInput, DataGridViewAdvancedBorderStyle dataGridViewAdvancedBorderStylePlaceholder, bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
            {
                Debug.WriteLine("AdjustCellBorderStyle");
                return base.AdjustCellBorderStyle(dataGridViewAdvancedBorderStyleInput, dataGridViewAdvancedBorderStylePlaceholder, singleVerticalBorderAdded, singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);
            }

            public override bool Displayed
            {
                get
                {
                    Debug.WriteLine("Displayed");
                    return base.Displayed;
                }
            }

            protected override void PaintBorder(Graphics graphics, Rectangle clipBounds, Rectangle bounds, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle)
            {
                Debug.WriteLine("PaintBorder");
                base.PaintBorder(graphics, clipBounds, bounds, cellStyle, advancedBorderStyle);
            }


            /// <summary>
            /// Draws only a background fill: light yellow for required values, white otherwise. The
            /// visible content is the editor controls, which this method shows, fills from value
            /// and places over cellBounds for the current type. Any exception is only traced, so
            /// one bad value does not stop the grid from painting other cells.
            /// </summary>
            protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
            {
                try
                {
                    Debug.WriteLine("Paint: " + rowIndex.ToString());
                    if (DZ_DataType == "string")
                    {
                        graphics.FillRectangle(new SolidBrush(DZ_IsRequired ? Color.LightYellow : Color.White), cellBounds);

                        string val = value == null ? "" : value.ToString();
                        Control ctrl = DZ_EnumValues == null ? (Control)_textBox : (Control)_comboBox;
                        _comboBox.Visible = DZ_EnumValues != null;
                        _textBox.Visible = DZ_EnumValues == null;
                        if (DZ_EnumValues != null && _comboBox.Items.Count == 0)
                        {
                            _comboBox.Items.AddRange(DZ_EnumValues.ToArray());
                        }
                        // Text is assigned only when it differs. Assigning it fires TextChanged,
                        // which writes Value back, and that would otherwise repeat on every
                        // repaint.
                        if (ctrl.Text != val) ctrl.Text = val;

                        // MinimumSize keeps the control at least as large as the cell, so
                        // Size.Empty is clamped to the cell size. The height is then set 5 pixels
                        // taller. Example: a 100 x 24 cell gives a 100 x 29 control.
                        // Under Mono a height the single-line box does not take repaints the grid
                        // each time, so the bounds are set only when the cell has moved or resized.
                        ctrl.BackColor = DZ_IsRequired ? Color.LightYellow : Color.White;
                        if (ctrl.Location != cellBounds.Location || ctrl.Width != cellBounds.Width)
                        {
                            ctrl.MinimumSize = cellBounds.Size;
                            ctrl.Location = cellBounds.Location;
                            ctrl.Size = Size.Empty;
                            ctrl.Height = cellBounds.Height + 5;
                        }
                        if (!ctrl.Visible) ctrl.Show();
                    }
                    else
                    if (DZ_DataType == "boolean")
                    {
                        graphics.FillRectangle(new SolidBrush(DZ_IsRequired ? Color.LightYellow : Color.White), cellBounds);

                        // The box sits 3 pixels in from the cell's left edge and is 15 pixels
                        // wide, leaving no room for label text.
                        _checkBox.Location = new Point(cellBounds.X + 3, cellBounds.Y);
                        _checkBox.ThreeState = !DZ_IsRequired;
                        _checkBox.Width = 15;
                        _checkBox.Show();

                        // A required boolean cannot stay empty: a null value becomes false both on
                        // screen and in the cell value. An optional null shows the indeterminate
                        // state.
                        if (value == null && DZ_IsRequired) { _checkBox.CheckState = CheckState.Unchecked; SetValue(rowIndex, false); }
                        else if (value == null && !DZ_IsRequired) _checkBox.CheckState = CheckState.Indeterminate;
                        else
                        {
                            // Values loaded from JSON arrive as JValue and are unwrapped. Anything
                            // else must already be a bool, or the cast throws into the catch
                            // below.
                            if (value is JValue) _checkBox.Checked = (bool)((JValue)value).Value;
                            else _checkBox.Checked = (bool)value;
                        }
                    }
                    else
                    if (DZ_DataType == "date" || DZ_DataType == "datetime")
                    {
                        graphics.FillRectangle(new SolidBrush(DZ_IsRequired ? Color.LightYellow : Color.White), cellBounds);

                        // A null value shows the time the cell was created. A JValue goes through
                        // Json.NET's explicit conversion to DateTime.
                        DateTime d = value == null ? now : value is JValue ? (DateTime)(JToken)(JValue)value : (DateTime)value;

                        DateTimePicker dt = DZ_DataType == "date" ? _date : _dateTime;

                        // x is the width kept for the tick box of an optional date: 15 pixels plus
                        // a 2 pixel gap, 17 in all, or 0 when the date is required.
                        var x = 0;
                        if (!DZ_IsRequired)
                        {
                            _checkBox.Location = new Point(cellBounds.X + 1, cellBounds.Y);
                            _checkBox.Width = 15;
                            x = _checkBox.Width + 2;
                            _checkBox.Show();
                        }

                        dt.Enabled = DZ_IsRequired || _checkBox.Checked;
                        dt.Value = d;
                        dt.BackColor = DZ_IsRequired ? Color.LightYellow : Color.White;
                        // The rest of the width is split in half between the picker and the format
                        // list. Example: an optional cell 180 wide leaves 163, so the picker gets
                        // 81 pixels at X+17 and the list gets 80 pixels at X+98.
                        var cellLocation = new Point(x + cellBounds.Location.X, cellBounds.Location.Y);
                        var cellSize = new Size((cellBounds.Size.Width - x) / 2, cellBounds.Size.Height);
                        // As for text, a picker or list keeps its own height under Mono: set only on a move or resize.
                        if (dt.Location != cellLocation || dt.Width != cellSize.Width)
                        {
                            dt.Location = cellLocation;
                            dt.Size = cellSize;
                        }

                        _formats.BackColor = DZ_IsRequired ? Color.LightYellow : Color.White;
                        var cellFormatLocation = new Point(x + cellBounds.Location.X + (cellBounds.Size.Width - x) / 2, cellBounds.Location.Y);
                        var cellFormatSize = new Size((cellBounds.Size.Width - x) / 2 - 1, cellBounds.Size.Height);
                        if (_formats.Location != cellFormatLocation || _formats.Width != cellFormatSize.Width)
                        {
                            _formats.Location = cellFormatLocation;
                            _formats.Size = cellFormatSize;
                        }

                        string dtFormat;

                        if (DZ_DataType == "date")
                        {
                            // Same one-time fill as in CurrentControl; whichever of the two runs
                            // first fills the list.
                            if (_formats.Items.Count == 0)
                            {
                                _formats.Items.Add(@"yyyy-MM-dd");
                                _formats.Items.Add(@"yyyy/MM/dd");
                                _formats.Items.Add(@"ddMMyy");
                                _formats.Items.Add(@"ddd, dd MMM yyyy");
                                _formats.Text = dtFormat = dt.CustomFormat;
                                DZ_CurrentDateFormat = dtFormat;
                            }
                        }
                        else
                        {
                            if (_formats.Items.Count == 0)
                            {
                                _formats.Items.Add(@"yyyy-MM-dd HH:mm:ss");
                                _formats.Items.Add(@"yyyy-MM-ddTHH:mm:ss");
                                _formats.Items.Add(@"yyyy-MM-ddTHH:mm:ss.fffZ");
                                _formats.Items.Add(@"ddd, dd MMM yyyy hh:mm:ss GMT");
                                _formats.Items.Add(@"ddd, dd MMM yyyy HH:mm:ss GMT");
                                _formats.Items.Add(@"yyyy-MM-ddTHH:mm:ss.fffffffZ");
                                _formats.Text = dtFormat = dt.CustomFormat;
                                DZ_CurrentDateFormat = dtFormat;
                            }
                        }

                        _formats.Show();
                        dt.Show();
                    }
                    else
                    if (DZ_DataType == "numeric")
                    {
                        // Only an integer with both bounds uses the NumericUpDown, and that is
                        // also the only numeric case that shows the tick box for an optional
                        // value.
                        var cantUseNumeric = DZ_Min == null || DZ_Max == null || DZ_IsDecimal;
                        var showCheckWhenNotRequired = !cantUseNumeric && !DZ_IsRequired;

                        graphics.FillRectangle(new SolidBrush(DZ_IsRequired ? Color.LightYellow : Color.White), cellBounds);

                        Control ctrl = cantUseNumeric ? (Control)_textBox : (Control)_numeric;

                        _numeric.Visible = !cantUseNumeric;
                        _textBox.Visible = cantUseNumeric;

                        _checkBox.Location = new Point(cellBounds.X + 1, cellBounds.Y);
                        _checkBox.Width = 15;
                        if (showCheckWhenNotRequired) _checkBox.Show(); else _checkBox.Hide();

                        // The editor starts 17 pixels in when the tick box is shown, matching the
                        // date layout.
                        Point point = new Point(cellBounds.X + (showCheckWhenNotRequired ? 17 : 0), cellBounds.Y);
                        ctrl.BackColor = DZ_IsRequired ? Color.LightYellow : Color.White;
                        ctrl.Location = point;
                        ctrl.Width = cellBounds.Width - (showCheckWhenNotRequired ? 17 : 0);

                        if (cantUseNumeric == false)
                        {
                            // Integers only, so no decimal places are shown.
                            _numeric.DecimalPlaces = 0;

                            long v = value == null ? 0 : Convert.ToInt64(value);

                            // Tag marks that the range and the first value have been applied. This
                            // happens once, so later paints do not reset what the user changed.
                            // The first value is the cell value, or 0 when it is null.
                            if (_numeric.Tag == null)
                            {
                                _numeric.Tag = "";
                                if (DZ_Min != null) _numeric.Minimum = Convert.ToInt64(DZ_Min.Value);
                                if (DZ_Max != null) _numeric.Maximum = Convert.ToInt64(DZ_Max.Value);
                                _numeric.Value = v;
                            }

                        }
                        ctrl.Show();

                        // Enabled unless the value is optional, shown with a tick box, and
                        // unticked.
                        ctrl.Enabled = DZ_IsRequired || !showCheckWhenNotRequired || _checkBox.Checked;
                    }
                    else
                    {
                        Debug.WriteLine("*** Paint: WARNING unknown DZ_DataType (" + rowIndex.ToString() + "): " + DZ_DataType);
                    }
                    // Traces the row's parameter name, read from column 0, with its type.
                    Debug.WriteLine(rowIndex.ToString() + ": " + (_owner.Rows[rowIndex].Cells[0].Value == null ? "" : _owner.Rows[rowIndex].Cells[0].Value.ToString()) + " (" + DZ_DataType + ")");
                }
                catch (Exception e)
                {
                    Debug.WriteLine("*** Paint: " + rowIndex.ToString() + " - " + e.Message);
                }
            }

            public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
            {
                Debug.WriteLine("InitializeEditingControl");
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            }


            /// <summary>
            /// Choices offered by the combo box for string values; null selects the text box
            /// instead.
            /// </summary>
            public object[] DZ_EnumValues { get; set; }

            /// <summary>
            /// The setter matches case-insensitively, maps any name it does not know to string, and
            /// ignores null, which keeps the previous type. Example: Boolean becomes boolean, and
            /// number becomes string.
            /// </summary>
            public string DZ_DataType
            {
                get
                {
                    return _dataType;
                }
                set
                {
                    if (value == null) return;
                    else
                    if (value.ToLower() == "string")
                        _dataType = value.ToLower();
                    else
                    if (value.ToLower() == "boolean")
                        _dataType = value.ToLower();
                    else
                    if (value.ToLower() == "date")
                        _dataType = value.ToLower();
                    else
                    if (value.ToLower() == "datetime")
                        _dataType = value.ToLower();
                    else
                    if (value.ToLower() == "numeric")
                        _dataType = value.ToLower();
                    else
                        _dataType = "string";
                }
            }

            /// <summary>
            /// Integer bounds for the NumericUpDown. Both must be set, and DZ_IsDecimal false, for
            /// it to be used.
            /// </summary>
            public long? DZ_Min { get; set; }
            public long? DZ_Max { get; set; }

            public bool DZ_IsDecimal { get; set; }
            /// <summary>
            /// A required value is painted light yellow and loses the empty states: no
            /// indeterminate boolean, and no tick box for dates or bounded integers.
            /// </summary>
            public bool DZ_IsRequired
            {
                get { return _isRequired; }
                set { _isRequired = value; }
            }

            /// <summary>
            /// This is false for all non-date types and for required dates; for optional dates it
            /// follows the shared check box. The validators use it,
            /// together with DZ_IsRequired, to decide whether a date row is checked at all.
            /// </summary>
            public bool DZ_IsChecked
            {
                get
                {
                    bool res = false;
                    if (!DZ_IsRequired && (DZ_DataType == "date" || DZ_DataType == "datetime"))
                    {
                        DateTimePicker dt = DZ_DataType == "date" ? _date : _dateTime;
                        res = _checkBox.Checked;
                    }
                    return res;
                }
            }
        }

        /// <summary>
        /// Column whose template is an HTTPParameterValueCell bound to the owner grid. The template
        /// also creates editors on that grid when it is constructed.
        /// </summary>
        public class HTTPParameterValueColumn : DataGridViewColumn
        {
            public HTTPParameterValueColumn(DataGridView owner) : base()
            {
                this.CellTemplate = new HTTPParameterValueCell(owner);
            }
        }

        /// <summary>
        /// Plain data for one parameter, as AddParameter builds it and the grid rows show it.
        /// AddParameter sets type to string, number, date, datetime or boolean. For numbers, the
        /// isInteger and isDecimal flags decide the handling elsewhere, not type.
        /// </summary>
        public class HTTPParameterSetting
        {
            public string name { get; set; }

            public string type { get; set; }

            public object[] enumValues { get; set; }

            public object defaultValue { get; set; }

            public string kind { get; set; }

            public object value { get; set; }
            public string description { get; set; }
            public bool required { get; set; }

            public bool isArray { get; set; }
            public bool isInteger { get; set; }
            public bool isDecimal { get; set; }
            /// <summary>
            /// Bounds from the spec as doubles. CellPainting converts them to long for integer
            /// parameters, rounding a tie to the even neighbour: 2.5 gives 2, and 3.5 gives 4.
            /// </summary>
            public double? min { get; set; }
            public double? max { get; set; }

            public object openapispec { get; set; }
        }
        /// <summary>
        /// Order matters: once RefreshUI has run, grid row i is Parameters[i], and every handler
        /// and validator indexes both lists the same way.
        /// </summary>
        public List<HTTPParameterSetting> Parameters { get; set; }

        /// <summary>
        /// Pattern for the dates that GetParameterValues returns; it has neither a zone nor a
        /// fraction part.
        /// </summary>
        private string _dateFormat = "yyyy-MM-ddTHH:mm:ss";
        /// <summary>
        /// The value column is added after the three designer columns, so it sits at index 3, the
        /// index the validators and handlers use.
        /// </summary>
        public ucHTTPParameters()
        {
            InitializeComponent();

            Parameters = new List<HTTPParameterSetting>();

            HTTPParameterValueColumn valueColumn = new HTTPParameterValueColumn(dataGridViewResult);
            valueColumn.Name = "value";
            valueColumn.HeaderText = "Value";

            dataGridViewResult.Columns.Add(valueColumn);

            // LastWidth has 4 entries. A column beyond index 3 would throw, and the catch leaves
            // its width as it was.
            for (int i = 0; i < dataGridViewResult.Columns.Count; i++)
            {
                try { dataGridViewResult.Columns[i].Width = LastWidth[i]; } catch { } // width
            }

            dataGridViewResult.ColumnWidthChanged += DataGridViewResult_ColumnWidthChanged;
        }

        private void DataGridViewResult_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            try
            {
                // Writes the new width into the shared array; an index outside it is ignored by
                // the catch.
                LastWidth[e.Column.Index] = e.Column.Width;  // remember last width
            }
            catch { }
        }

        /// <summary>
        /// Converts one spec parameter into an HTTPParameterSetting and appends it; the grid shows
        /// it only after the next RefreshUI. Without a schema the parameter stays a string with an
        /// empty kind and an empty default. Any exception before the Add drops the parameter
        /// silently.
        /// </summary>
        public void AddParameter(ZALBEFEN.APISpec.HTTPParameter parameter)
        {
            try
            {
                var param = new HTTPParameterSetting();
                param.name = parameter.name;
                param.description = parameter.description ?? "";
                param.required = parameter.isRequired;
                param.type = "string";
                param.isArray = (parameter.schema != null && parameter.schema.isArray);
                param.enumValues = parameter.schema == null ? null : (object[])parameter.schema.values;
                param.kind = "";
                param.defaultValue = "";

                if (parameter.schema != null)
                {
                    if (parameter.schema.isNumeric)
                    {
                        // Numbers are stored with type number. Int32 or int64 makes an integer,
                        // and any other numeric format makes a decimal.
                        param.type = "number";
                        param.isInteger = parameter.schema.isInt32 || parameter.schema.isInt64;
                        param.isDecimal = !param.isInteger;
                        param.min = parameter.schema.minimum;
                        param.max = parameter.schema.maximum;

                    }
                    else
                    if (parameter.schema.isDate) { param.type = "date"; }
                    else
                    if (parameter.schema.isDate || parameter.schema.isDateTime) { param.type = "datetime"; }
                    else
                    if (parameter.schema.isBoolean) { param.type = "boolean"; }
                    param.defaultValue = parameter.schema.defaultValue;
                    // Priority when several location flags are set: header first, then path, query
                    // and cookie.
                    if (parameter.inHeader) param.kind = "header";
                    else if (parameter.inPath) param.kind = "path";
                    else if (parameter.inQuery) param.kind = "query";
                    else if (parameter.inCookie) param.kind = "cookie";
                    else param.kind = "";
                }
                Parameters.Add(param);
            }
            catch { }
        }

        public string DateFormat { get => _dateFormat; }

        public object ParameterValues { get; }

        /// <summary>
        /// Checks the value cell in column 3 of each parameter's row and collects one message per
        /// failure instead of throwing. An empty array means every check passed or there are no
        /// parameters. The row index grows with the Parameters index, so the list must match the
        /// rows RefreshUI wrote, or the grid indexer throws.
        /// </summary>
        public string[] ValidateParameters(bool throwOnError)
        {
            List<string> errors = new List<string>();

            var firstColIndex = 3;
            if (Parameters != null && Parameters.Count > 0)
            {
                DataTable queryParameters = new DataTable();

                foreach (HTTPParameterSetting s in Parameters)
                {
                    // Builds the same typed table as GetParameterValues, but only its column count
                    // is read here. Two parameters with the same name make Columns.Add throw.
                    var column = queryParameters.Columns.Add(s.name);
                    if (!s.isArray)
                    {
                        if (s.isInteger) column.DataType = typeof(long);
                        else if (s.isDecimal) column.DataType = typeof(double);
                    }
                }

                if (queryParameters.Columns.Count > 0)
                {
                    var rowIndex = -1;
                    foreach (HTTPParameterSetting s in Parameters)
                    {
                        rowIndex++;
                        if (!s.isArray)
                        {
                            if (s.isInteger)
                            {
                                // Null and blank count as empty: Value?.ToString() gives null for
                                // a null Value, and null > 0 is false. Example: an integer cell
                                // holding 12 passes, abc adds a message, and a blank cell adds one
                                // only if the parameter is required.
                                if (dataGridViewResult[firstColIndex, rowIndex].Value?.ToString().Trim().Length > 0)
                                {
                                    long l;
                                    // çheck if int
                                    if (long.TryParse(dataGridViewResult[firstColIndex, rowIndex].Value.ToString(), out l)) { }
                                    else
                                    errors.Add("Parameter '" + s.name + "' should be an integer/long value");
                                }
                                else
                                {
                                    if (s.required) errors.Add("Parameter '" + s.name + "' is required");
                                }
                            }
                            else
                            if (s.isDecimal)
                            {
                                if (dataGridViewResult[firstColIndex, rowIndex].Value?.ToString().Trim().Length > 0)
                                {
                                    double l;
                                    // çheck if decimal
                                    if (double.TryParse(dataGridViewResult[firstColIndex, rowIndex].Value.ToString(), out l)) { }
                                    else
                                        errors.Add("Parameter '" + s.name + "' should be a decimal value");
                                }
                                else
                                {
                                    if (s.required) errors.Add("Parameter '" + s.name + "' is required");
                                }
                            }
                            else
                            if (s.type == "boolean")
                            {
                                // The boolean editor stores true, false or null. The first two
                                // print as True and False, which TryParse accepts, and null counts
                                // as empty.
                                if (dataGridViewResult[firstColIndex, rowIndex].Value?.ToString().Trim().Length > 0)
                                {
                                    Boolean b;
                                    // check if boolean
                                    if (Boolean.TryParse(dataGridViewResult[firstColIndex, rowIndex].Value.ToString(), out b)) { }
                                    else
                                        errors.Add("Parameter '" + s.name + "' should be a boolean value (true/false)");
                                }
                                else
                                {
                                    if (s.required) errors.Add("Parameter '" + s.name + "' is required");
                                }
                            }
                            else
                            if (s.type == "datetime" || s.type == "date")
                            {
                                // Optional date rows are skipped unless their check box is ticked,
                                // which DZ_IsChecked reports.
                                if (((HTTPParameterValueCell)dataGridViewResult[firstColIndex, rowIndex]).DZ_IsRequired || ((HTTPParameterValueCell)dataGridViewResult[firstColIndex, rowIndex]).DZ_IsChecked)
                                {
                                    // A picker value is a DateTime, which ToString prints in the
                                    // current culture and TryParse reads back in the same culture.
                                    if (dataGridViewResult[firstColIndex, rowIndex].Value?.ToString().Trim().Length > 0)
                                    {
                                        DateTime d;
                                        // check if datetime
                                        if (DateTime.TryParse(dataGridViewResult[firstColIndex, rowIndex].Value.ToString(), out d)) { }
                                        else
                                            errors.Add("Parameter '" + s.name + "' should be a date");
                                    }
                                    else
                                    {
                                        if (s.required) errors.Add("Parameter '" + s.name + "' is required");
                                    }
                                }
                            }
                            else
                            {
                                // Strings only need to be non-blank.
                                if (dataGridViewResult[firstColIndex, rowIndex].Value != null && dataGridViewResult[firstColIndex, rowIndex].Value.ToString().Trim().Length > 0)
                                {
                                    // OK to post string
                                }
                                else
                                {
                                    if (s.required) errors.Add("Parameter '" + s.name + "' is required");
                                }
                            }
                        }
                        else
                        {
                            if (dataGridViewResult[firstColIndex, rowIndex].Value != null && dataGridViewResult[firstColIndex, rowIndex].Value.ToString().Trim().Length > 0)
                            {
                                // OK to post string "param1,param2,..."
                            }
                            else
                            {
                                if (s.required) errors.Add("Parameter '" + s.name + "' is required");
                            }
                        }
                    }
                }
            }
            return errors.ToArray();
        }

        /// <summary>
        /// Takes the same walk as ValidateParameters, but converts the values into a new DataRow of
        /// a table with one column per parameter, and throws on the first bad value. A missing
        /// required value throws only when the flag is set; otherwise its column stays DBNull.
        /// Returns null when there are no parameters. The row is not added to its table.
        /// </summary>
        public DataRow GetParameterValues(bool throwExceptionOnRequiredMissing)
        {
            var firstColIndex = 3;
            DataRow row = null;
            if (Parameters != null && Parameters.Count > 0)
            {
                DataTable queryParameters = new DataTable();

                foreach (HTTPParameterSetting s in Parameters)
                {
                    // Integer and decimal columns are typed long and double. All others keep the
                    // default string type, so booleans and dates are stored as text.
                    var column = queryParameters.Columns.Add(s.name);
                    if (!s.isArray)
                    {
                        if (s.isInteger) column.DataType = typeof(long);
                        else if (s.isDecimal) column.DataType = typeof(double);
                    }
                }

                if (queryParameters.Columns.Count > 0)
                {
                    row = queryParameters.NewRow();
                    var rowIndex = -1;
                    foreach (HTTPParameterSetting s in Parameters)
                    {
                        rowIndex++;
                        if (!s.isArray)
                        {
                            if (s.isInteger)
                            {
                                if (dataGridViewResult[firstColIndex, rowIndex].Value?.ToString().Trim().Length > 0)
                                {
                                    long l;
                                    // çheck if int
                                    if (long.TryParse(dataGridViewResult[firstColIndex, rowIndex].Value.ToString(), out l))
                                    {
                                        row[s.name] = l; // add long
                                    }
                                    else
                                        throw new Exception("Parameter '" + s.name + "' should be an integer/long value");
                                }
                                else
                                {
                                    if (s.required && throwExceptionOnRequiredMissing) throw new Exception("Parameter '" + s.name + "' is required");
                                }
                            }
                            else
                            if (s.isDecimal)
                            {
                                if (dataGridViewResult[firstColIndex, rowIndex].Value?.ToString().Trim().Length > 0)
                                {
                                    double l;
                                    // çheck if decimal
                                    if (double.TryParse(dataGridViewResult[firstColIndex, rowIndex].Value.ToString(), out l))
                                    {
                                        row[s.name] = l; // add decimal
                                    }
                                    else
                                        throw new Exception("Parameter '" + s.name + "' should be a decimal value");
                                }
                                else
                                {
                                    if (s.required && throwExceptionOnRequiredMissing) throw new Exception("Parameter '" + s.name + "' is required");
                                }
                            }
                            else
                            if (s.type == "boolean")
                            {
                                if (dataGridViewResult[firstColIndex, rowIndex].Value?.ToString().Trim().Length > 0)
                                {
                                    Boolean b;
                                    // çheck if boolean
                                    if (Boolean.TryParse(dataGridViewResult[firstColIndex, rowIndex].Value.ToString(), out b))
                                    {
                                        // Example: a ticked box holds true and is stored as the
                                        // text true; an unticked one gives false.
                                        row[s.name] = b.ToString().ToLower(); // boolean
                                    }
                                    else
                                        throw new Exception("Parameter '" + s.name + "' should be a boolean value (true/false)");
                                }
                                else
                                {
                                    if (s.required && throwExceptionOnRequiredMissing) throw new Exception("Parameter '" + s.name + "' is required");
                                }
                            }
                            else
                            if (s.type == "datetime" || s.type == "date")
                            {
                                if (((HTTPParameterValueCell)dataGridViewResult[firstColIndex, rowIndex]).DZ_IsRequired || ((HTTPParameterValueCell)dataGridViewResult[firstColIndex, rowIndex]).DZ_IsChecked)
                                {
                                    if (dataGridViewResult[firstColIndex, rowIndex].Value?.ToString().Trim().Length > 0)
                                    {
                                        DateTime d;
                                        // çheck if datetime
                                        if (DateTime.TryParse(dataGridViewResult[firstColIndex, rowIndex].Value.ToString(), out d))
                                        {
                                            // The picked DateTime is reformatted with _dateFormat,
                                            // whatever pattern the user chose in the list, so that
                                            // choice changes only what the picker displays.
                                            string dtFormatted = d.ToString(_dateFormat);
                                            row[s.name] = dtFormatted;
                                        }
                                        else
                                            throw new Exception("Parameter '" + s.name + "' should be a date");
                                    }
                                    else
                                    {
                                        if (s.required && throwExceptionOnRequiredMissing) throw new Exception("Parameter '" + s.name + "' is required");
                                    }
                                }
                                else
                                    row[s.name] = DBNull.Value;
                            }
                            else
                            {
                                if (dataGridViewResult[firstColIndex, rowIndex].Value != null && dataGridViewResult[firstColIndex, rowIndex].Value.ToString().Trim().Length > 0)
                                {
                                    // OK to post string
                                    row[s.name] = dataGridViewResult[firstColIndex, rowIndex].Value.ToString();
                                }
                                else
                                {
                                    if (s.required && throwExceptionOnRequiredMissing) throw new Exception("Parameter '" + s.name + "' is required");
                                }
                            }
                        }
                        else
                        {
                            // Array values are kept as one comma-separated string, as typed, and
                            // are not split here.
                            if (dataGridViewResult[firstColIndex, rowIndex].Value != null && dataGridViewResult[firstColIndex, rowIndex].Value.ToString().Trim().Length > 0)
                            {
                                // OK to post string "param1,param2,..."
                                row[s.name] = dataGridViewResult[firstColIndex, rowIndex].Value.ToString().Trim();
                                if (row[s.name].ToString() == "")
                                    row[s.name] = DBNull.Value;

                            }
                            else
                            {
                                if (s.required && throwExceptionOnRequiredMissing) throw new Exception("Parameter '" + s.name + "' is required");
                            }
                        }
                    }
                }
            }
            return row;
        }

        /// <summary>
        /// Rebuilds all rows from Parameters on the UI thread through Invoke. Invoke needs the
        /// control's handle, so a call made before the handle exists fails and is swallowed; Load
        /// calls this once the handle exists. Clearing the rows removes the old value cells
        /// together with their editors, and each Rows.Add clones a new value cell with fresh
        /// editors.
        /// </summary>
        public void RefreshUI()
        {
            try
            {
                this.Invoke(new Action(() =>
                    {
                        try
                        {
                            dataGridViewResult.AllowUserToAddRows = true;

                            dataGridViewResult.Rows.Clear();
                            if (Parameters != null)
                            {
                                foreach (HTTPParameterSetting s in Parameters)
                                {
                                    int ri = dataGridViewResult.Rows.Add();
                                    dataGridViewResult.Rows[ri].Cells[0].Value = s.name;
                                    dataGridViewResult.Rows[ri].Cells[1].Value = s.type;
                                    dataGridViewResult.Rows[ri].Cells[2].Value = s.kind;
                                    try
                                    {
                                        // The default value goes straight into the value cell. If
                                        // the assignment fails, the row is kept with an empty
                                        // value.
                                        dataGridViewResult.Rows[ri].Cells[3].Value = s.defaultValue;
                                    }
                                    catch { }
                                }
                            }
                            // Turning row adding back off removes the grid's placeholder row for
                            // new entries, so the grid and Parameters have the same row count.
                            dataGridViewResult.AllowUserToAddRows = false;
                        }
                        catch (Exception) { }
                    }));

            }
            catch { }
        }


        /// <summary>
        /// Configures a row's value cell just before it paints. Column 0 marks required parameters
        /// in bold on light yellow. Column 2 paints before column 3 in the same row, and its branch
        /// copies the required flag, type, enum values and integer bounds into the row's
        /// HTTPParameterValueCell. Header cells (index -1) are skipped, and a row with no matching
        /// parameter throws into the catch.
        /// </summary>
        private void dataGridViewResult_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                if (e.Handled) return;
                if (e.RowIndex == -1)
                    return;

                if (e.ColumnIndex == 0)
                {
                    if (Parameters[e.RowIndex].required)
                    {
                        Font f = new Font(e.CellStyle.Font, FontStyle.Bold);
                        e.CellStyle.Font = f;
                        e.CellStyle.BackColor = Color.LightYellow;
                    }
                }

                if (e.ColumnIndex == 2)
                {
                    HTTPParameterValueCell cell = (HTTPParameterValueCell)dataGridViewResult[3, e.RowIndex];
                    bool required = Parameters[e.RowIndex].required;

                    cell.DZ_IsRequired = required;

                    // Enum values reach the cell only for array parameters, so a non-array
                    // parameter with a value list is edited in a plain text box.
                    if (Parameters[e.RowIndex].isArray)
                    {
                        cell.DZ_EnumValues = Parameters[e.RowIndex].enumValues;
                    }

                    // type is matched case-insensitively, and both bool and boolean map to
                    // boolean. AddParameter stores numbers as number, which matches none of these
                    // names, so numeric rows are recognized by isInteger or isDecimal instead.
                    if (Parameters[e.RowIndex].type.ToLower() == "bool" ||
                        Parameters[e.RowIndex].type.ToLower() == "boolean")
                    {
                        cell.DZ_DataType = "boolean";
                    }
                    else
                    if (Parameters[e.RowIndex].type.ToLower() == "date")
                    {
                        cell.DZ_DataType = "date";
                    }
                    else
                    if (Parameters[e.RowIndex].type.ToLower() == "datetime")
                    {
                        cell.DZ_DataType = "datetime";
                    }
                    else
                   if (Parameters[e.RowIndex].isInteger || Parameters[e.RowIndex].isDecimal)
                    {
                        cell.DZ_DataType = "numeric";
                        cell.DZ_IsDecimal = Parameters[e.RowIndex].isDecimal;
                        // Decimals get no bounds, so their bounds stay null and the cell edits
                        // them in a text box.
                        if (cell.DZ_IsDecimal == false)
                        {
                            cell.DZ_Min = Parameters[e.RowIndex].min.HasValue ? Convert.ToInt64(Parameters[e.RowIndex].min) : (long?)null;
                            cell.DZ_Max = Parameters[e.RowIndex].max.HasValue ? Convert.ToInt64(Parameters[e.RowIndex].max) : (long?)null;
                        }
                    }
                    else
                    {
                        cell.DZ_DataType = "string";
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Hovering shows the description only while no whole row is selected; a selected row keeps
        /// the text RowEnter set. For a header cell, e.RowIndex is -1, indexing Parameters throws,
        /// and the text is left unchanged.
        /// </summary>
        private void dataGridViewResult_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (dataGridViewResult.SelectedRows.Count == 0)
                    textBoxDesc.Text = Parameters[e.RowIndex].description;
            }
            catch { }
        }

        private void dataGridViewResult_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (dataGridViewResult.SelectedRows.Count == 0)
                    textBoxDesc.Text = "";
            }
            catch { }
        }

        /// <summary>
        /// Entering a row always replaces the description, whatever hovering had shown.
        /// </summary>
        private void dataGridViewResult_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                textBoxDesc.Text = Parameters[e.RowIndex].description;
            }
            catch { }
        }

        private void dataGridViewResult_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                textBoxDesc.Text = "";
            }
            catch { }
        }

        private void dataGridViewResult_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try { 
            
            }
            catch { }
        }

        /// <summary>
        /// An attached DataError handler, even an empty one, stops the grid from showing its
        /// default error dialog for value errors.
        /// </summary>
        private void dataGridViewResult_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            try { 
            }
            catch { }
        }

        /// <summary>
        /// The grid is filled on Load, so parameters added before the control loads appear at once;
        /// parameters added later need another RefreshUI.
        /// </summary>
        private void ucHTTPParameters_Load(object sender, EventArgs e)
        {
            try
            {
                RefreshUI();
            }
            catch { }
        }

        private void dataGridViewResult_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            try
            {
                Debug.WriteLine("Row State Changed (" + e.Row.Index.ToString() + ") " + Enum.GetName(typeof(DataGridViewElementStates), e.StateChanged));

                // A negative index returns early, since dataGridViewResult[3, -1] would throw.
                if (e.Row.Index < 0) return;
                // Any state change of a row that is not displayed hides its value editors; the
                // block below only traces.
                if (!e.Row.Displayed) ((HTTPParameterValueCell)dataGridViewResult[3, e.Row.Index]).HideEditors();
                if ((e.StateChanged != DataGridViewElementStates.Visible))
                {
                    Debug.WriteLine(" -> hiding cell...");
                    HTTPParameterValueCell cell = (HTTPParameterValueCell)dataGridViewResult[3, e.Row.Index];
                    Debug.WriteLine(" -> displayed: " + cell.Displayed.ToString());
                }
            }
            catch { }
        }
    }
}

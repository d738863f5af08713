using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZALBEFEN.DataSync.Transformation;
using ZALBEFEN.Utilities.Data;

namespace TelroVan.Transformation
{
    /// <summary>
    /// Shell of a pipeline step: a title bar (active, apply, open/close, remove) above the step's
    /// own settings control.
    /// </summary>
    public class BaseComponent : UserControl, IPipelineComponent
    {
        internal Label labelTitle;
        private Panel panelHeader;
        private CheckBox checkBoxActive;
        private Button buttonApply;
        private Button buttonOpenClose;
        private Button buttonRemove;
        protected Panel panelBody;

        public event ApplyChangesDelegate OnApplyChanges;
        public event RemoveControlDelegate OnRemoveControl;
        public event OpenCloseDelegate OnOpenClose;
        public event ComponentClickDelegate OnComponentClick;
        public event GetAvailableColumnsDelegate OnGetColumns;

        public BaseComponent()
        {
            panelHeader = new Panel { Dock = DockStyle.Top, Height = 20, BackColor = SystemColors.ControlLight };
            labelTitle = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
            checkBoxActive = new CheckBox { Dock = DockStyle.Left, Width = 20, Checked = true };
            buttonApply = new Button { Dock = DockStyle.Right, Width = 50, Text = "Apply", FlatStyle = FlatStyle.Flat };
            buttonOpenClose = new Button { Dock = DockStyle.Right, Width = 24, Text = "-", FlatStyle = FlatStyle.Flat };
            buttonRemove = new Button { Dock = DockStyle.Right, Width = 24, Text = "X", FlatStyle = FlatStyle.Flat };
            panelBody = new Panel { Dock = DockStyle.Fill };

            // Docked controls are laid out in reverse order of adding. So the Fill title is added
            // first and takes whatever space the Left checkbox and Right buttons leave. The last
            // button added ends up rightmost.
            panelHeader.Controls.Add(labelTitle);
            panelHeader.Controls.Add(checkBoxActive);
            panelHeader.Controls.Add(buttonApply);
            panelHeader.Controls.Add(buttonOpenClose);
            panelHeader.Controls.Add(buttonRemove);
            // The body is added before the header so the Top header is docked first. The Fill body
            // then takes only the space below it.
            Controls.Add(panelBody);
            Controls.Add(panelHeader);

            // This also fires when SetTransformation sets IsActive. SetTransformation clears the
            // flag right after.
            checkBoxActive.CheckedChanged += (s, e) => { IsDirty = true; };
            buttonApply.Click += (s, e) => OnApplyChanges?.Invoke(this);
            buttonRemove.Click += (s, e) => OnRemoveControl?.Invoke(this);
            buttonOpenClose.Click += (s, e) =>
            {
                // IsClosed changes only here, and the button caption follows it.
                IsClosed = !IsClosed;
                buttonOpenClose.Text = IsClosed ? "+" : "-";
                OnOpenClose?.Invoke(this, IsClosed);
            };
            labelTitle.Click += (s, e) => RaiseComponentClick();
            panelBody.Click += (s, e) => RaiseComponentClick();
        }

        /// <summary>
        /// Caption shown in the title bar.
        /// </summary>
        public virtual string Title { get { return ""; } }

        public virtual int InitialHeight { get { return 150; } }

        public virtual bool AllowResize { get { return true; } }

        public bool IsActive
        {
            get { return checkBoxActive.Checked; }
            set { checkBoxActive.Checked = value; }
        }

        public bool IsClosed { get; private set; }

        public bool IsSelected { get; private set; }

        /// <summary>
        /// True when a setting changed since the step last ran.
        /// </summary>
        public bool IsDirty { get; set; }

        public void SetSelection(bool selected)
        {
            IsSelected = selected;
            panelHeader.BackColor = selected ? SystemColors.GradientActiveCaption : SystemColors.ControlLight;
        }

        /// <summary>
        /// Settings of this step as the transformation the engine runs.
        /// </summary>
        public virtual ITransformation GetTransformation()
        {
            // Every step overrides this. The shell has no settings of its own to return.
            throw new NotImplementedException();
        }

        public virtual void SetTransformation(ITransformation transformation)
        {
            // The transformation must not be null. Setting IsActive may mark the step dirty, so
            // IsDirty is reset after it. Subclasses call this last so that dirty marks raised by
            // their own field loading are cleared too.
            IsActive = !transformation.Disabled;
            IsDirty = false;
        }

        /// <summary>
        /// Places the step's settings control under the title bar.
        /// </summary>
        protected void SetBody(Control body)
        {
            body.Dock = DockStyle.Fill;
            panelBody.Controls.Add(body);
        }

        /// <summary>
        /// The signature matches the sub-components' OnDataChange handlers. The sender is ignored.
        /// </summary>
        protected void MarkDirty(object sender)
        {
            IsDirty = true;
        }

        /// <summary>
        /// The sender is ignored. Clicks inside child controls always report this whole step.
        /// </summary>
        protected void RaiseComponentClick(object sender = null)
        {
            OnComponentClick?.Invoke(this);
        }

        protected List<SourceColumn> GetColumns()
        {
            // This returns null when no host handler is attached, so callers must handle null.
            return OnGetColumns?.Invoke();
        }
    }
}

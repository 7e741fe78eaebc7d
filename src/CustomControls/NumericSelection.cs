using System;
using System.Drawing;
using System.Windows.Forms;

namespace DiscEjector.CustomControls
{
    /// <summary>
    /// Hosts a label and a NumericUpDown side by side in a toolbar; the hosted FlowLayoutPanel is
    /// passed to the base constructor and read back through Control below.
    /// </summary>
    internal class NumericSelection : ToolStripControlHost
    {
        #region Internal Variables

        bool _ShowToolTip = true;
        int _ToolTipDuration = 1000;
        string _ToolTipText = string.Empty;
        string _ToolTipTitle = string.Empty;
        ToolTipIcon _ToolTipIcon = ToolTipIcon.None;
        Color _ToolTipBackColor = SystemColors.Info;
        Label _NSLabel = new Label();
        NumericUpDown _NSUpDown = new NumericUpDown();
        TableLayoutPanel _NSLayoutPanel = new TableLayoutPanel();
        ToolTip _NSToolTip = new ToolTip();
        FlowLayoutPanel _ControlPanel;

        #endregion Internal Variables

        #region Delegates
        /// <summary>
        /// A specialized delegate that defines a function to be executed whenever a specific event has occurred.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Description("Activated whenever the value in the numeric up-down control has changed.")]
        public event System.EventHandler ValueChanged;
        /// <summary>
        /// A specialized delegate that defines a function to be executed whenever a specific event has occurred.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Description("Activated whenever the text in the numeric up-down control has changed.")]
        public event System.EventHandler TextChanged;
        /// <summary>
        /// A specialized delegate that defines a function to be executed whenever a specific event has occurred.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Description("Activated whenever the numeric up-down control has gained focus.")]
        public event System.EventHandler BeginEditValue;
        /// <summary>
        /// A specialized delegate that defines a function to be executed whenever a specific event has occurred.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Description("Activated whenever the numeric up-down control has lost focus.")]
        public event System.EventHandler EndEditValue;
        #endregion Delegates

        #region Constructor
        /// <summary>
        /// Initializes a new instance of <see cref="NumericSelection"/>.
        /// </summary>
        public NumericSelection()
            : base(new FlowLayoutPanel())
        {
            // set up the control panel                
            _NSLayoutPanel.AutoSize = true;
            _NSLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _NSLayoutPanel.Margin = new Padding(1);
            _NSLayoutPanel.ColumnCount = 2;
            _NSLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _NSLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _NSLayoutPanel.RowCount = 1;
            _NSLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            // set up the numeric label                
            _NSLabel.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _NSLabel.AutoSize = true;

            // set up the numeric selection   
            _NSUpDown.AutoSize = true;
            // After the spin button has been held for 3 seconds, each step becomes 5 instead of
            // Increment.
            _NSUpDown.Accelerations.Add(new NumericUpDownAcceleration(3, 5));
            _NSUpDown.TextAlign = HorizontalAlignment.Right;
            _NSUpDown.ValueChanged += new System.EventHandler(_NSUpDown_ValueChanged);
            _NSUpDown.KeyPress += new KeyPressEventHandler(_NSUpDown_KeyPress);
            _NSUpDown.LostFocus += new System.EventHandler(_NSUpDown_LostFocus);
            _NSUpDown.GotFocus += new System.EventHandler(_NSUpDown_GotFocus);

            // add new controls to the NumericSelection panel
            _NSLayoutPanel.Controls.Add(_NSLabel, 0, 0);
            _NSLayoutPanel.Controls.Add(_NSUpDown, 1, 0);

            // set up the parent FlowLayoutPanel and also add _NSLayoutPanel to it
            _ControlPanel = (FlowLayoutPanel)Control;
            // The host panel does not size itself to its content, so it is set from the inner
            // table's preferred size here and again whenever the label text changes.
            _ControlPanel.Size = _NSLayoutPanel.PreferredSize;
            _ControlPanel.BackColor = Color.Transparent;
            _ControlPanel.WrapContents = false;
            _ControlPanel.Controls.Add(_NSLayoutPanel);
        }
        #endregion Constructor

        #region Events

        #region _NSUpDown
        /// <summary>
        /// BeginEditValue and EndEditValue follow the up-down box's focus, not its value, so they
        /// fire even when nothing is edited.
        /// </summary>
        private void _NSUpDown_GotFocus(object sender, EventArgs e)
        {
            if (BeginEditValue != null)
                BeginEditValue(this, e);
        }

        private void _NSUpDown_LostFocus(object sender, EventArgs e)
        {
            if (EndEditValue != null)
                EndEditValue(this, e);
        }

        /// <summary>
        /// Backspace, Enter and Space raise neither the balloon nor TextChanged; every other key
        /// raises both, including digits.
        /// </summary>
        private void _NSUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            // if anything other than backspace, enter or space is entered, show the tool tip
            if (e.KeyChar != (char)Keys.Back && e.KeyChar != (char)Keys.Enter && e.KeyChar != (char)Keys.Space)
            {
                // make sure the tool tips are not supposed to be suppressed
                if (_ShowToolTip)
                {
                    // make sure that the tool tip is hidden incase it is visible.
                    _NSToolTip.Hide(_NSUpDown);
                    _NSToolTip.Dispose();

                    // recreate the tool tip
                    _NSToolTip = new System.Windows.Forms.ToolTip();
                    _NSToolTip.BackColor = _ToolTipBackColor;
                    _NSToolTip.UseAnimation = true;
                    _NSToolTip.UseFading = true;
                    _NSToolTip.IsBalloon = true;
                    _NSToolTip.ShowAlways = true;
                    _NSToolTip.ToolTipTitle = _ToolTipTitle;
                    _NSToolTip.ToolTipIcon = _ToolTipIcon;

                    // show the tooltip
                    _NSToolTip.Show(_ToolTipText, _NSUpDown, new Point(_NSUpDown.Location.X - 111, _NSUpDown.Location.Y - 45), _ToolTipDuration);
                }
                // TextChanged is raised on a key press, before the up-down box has applied the
                // typed character.
                if (TextChanged != null)
                    TextChanged(this, new EventArgs());
            }
        }

        private void _NSUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }
        #endregion _NSUpDown
        #endregion Events

        #region Referenced Variables
        /// <summary>
        /// Gets or sets the text of the label.
        /// </summary>
        public override string Text
        {
            get
            {
                return _NSLabel.Text;
            }
            set
            {
                _NSLabel.Text = value;
                // Growing the label changes the table's preferred size, and the host panel has to
                // follow or the text gets clipped.
                _ControlPanel.Size = _NSLayoutPanel.PreferredSize;
            }
        }

        /// <summary>
        /// Gets or sets the value assigned to the control.
        /// </summary>
        public decimal Value
        {
            get
            {
                return _NSUpDown.Value;
            }
            set
            {
                _NSUpDown.Value = value;
                // ValueChanged is raised here as well as by the up-down box itself, so subscribers
                // can see it twice for one change, and also when the value did not change.
                _NSUpDown_ValueChanged(_NSUpDown, new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets the maximum value for the _NSUpDown variable.
        /// </summary>
        public decimal Maximum
        {
            get
            {
                return _NSUpDown.Maximum;
            }
            set
            {
                _NSUpDown.Maximum = value;

                // A wider Maximum widens the up-down box; the width here is the sum of both parts
                // with their cell margins.
                _ControlPanel.Size = new Size(_NSLabel.PreferredSize.Width + _NSLabel.Margin.Horizontal + _NSUpDown.PreferredSize.Width + _NSUpDown.Margin.Horizontal, _NSLayoutPanel.PreferredSize.Height);
            }
        }

        /// <summary>
        /// Gets or sets the amount to increment or decrement on each button click.
        /// </summary>
        public decimal Increment
        {
            get
            {
                return _NSUpDown.Increment;
            }
            set
            {
                _NSUpDown.Increment = value;
            }
        }

        /// <summary>
        /// Gets or sets the forecolor of the NumericUpDown.
        /// </summary>
        public Color NumericUpDownForeColor
        {
            get
            {
                return _NSUpDown.ForeColor;
            }
            set
            {
                _NSUpDown.ForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the forecolor of the label.
        /// </summary>
        public Color LabelForeColor
        {
            get
            {
                return _NSLabel.ForeColor;
            }
            set
            {
                _NSLabel.ForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the value determining whether to show the tooltip.
        /// </summary>
        public bool ShowToolTip
        {
            get
            {
                return _ShowToolTip;
            }
            set
            {
                _ShowToolTip = value;
            }
        }

        /// <summary>
        /// Gets or sets the duration of showing the tool tip.
        /// </summary>
        public int ToolTipDuration
        {
            get
            {
                return _ToolTipDuration;
            }
            set
            {
                _ToolTipDuration = value;
            }
        }

        /// <summary>
        /// Gets or sets the title of the tool tip.
        /// </summary>
        public string ToolTipTitle
        {
            get
            {
                return _ToolTipTitle;
            }
            set
            {
                _ToolTipTitle = value;
            }
        }

        /// <summary>
        /// Gets or sets the message of the tool tip.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                return _ToolTipText;
            }
            set
            {
                _ToolTipText = value;
            }
        }

        /// <summary>
        /// Gets or sets the icon of the tool tip.
        /// </summary>
        public ToolTipIcon ToolTipIcon
        {
            get
            {
                return _ToolTipIcon;
            }
            set
            {
                _ToolTipIcon = value;
            }
        }

        /// <summary>
        /// Gets or sets the background color of the tool tip.
        /// </summary>
        public Color ToolTipBackColor
        {
            get
            {
                return _ToolTipBackColor;
            }
            set
            {
                _ToolTipBackColor = value;
            }
        }
        #endregion Referenced Variables
    }
}

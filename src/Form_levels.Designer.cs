namespace Telvetia
{
    partial class Form_levels
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.button_ok = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.label_line = new System.Windows.Forms.Label();
            this.panel_histogram = new System.Windows.Forms.Panel();
            this.label_linemid = new System.Windows.Forms.Label();
            this.label_linemax = new System.Windows.Forms.Label();
            this.label_linemin = new System.Windows.Forms.Label();
            this.numericUpDown_min = new System.Windows.Forms.NumericUpDown();
            this.label_min = new System.Windows.Forms.Label();
            this.label_max = new System.Windows.Forms.Label();
            this.numericUpDown_max = new System.Windows.Forms.NumericUpDown();
            this.label_info = new System.Windows.Forms.Label();
            this.numericUpDown_mid = new System.Windows.Forms.NumericUpDown();
            this.label_mid = new System.Windows.Forms.Label();
            this.button_reset = new System.Windows.Forms.Button();
            this.panel_histogram.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_mid)).BeginInit();
            this.SuspendLayout();
            // 
            // button_ok
            // 
            this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_ok.Location = new System.Drawing.Point(12, 346);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(75, 23);
            this.button_ok.TabIndex = 0;
            this.button_ok.Text = "OK";
            this.button_ok.UseVisualStyleBackColor = true;
            // 
            // button_cancel
            // 
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_cancel.Location = new System.Drawing.Point(104, 346);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(75, 23);
            this.button_cancel.TabIndex = 1;
            this.button_cancel.Text = "Cancel";
            this.button_cancel.UseVisualStyleBackColor = true;
            // 
            // label_line
            // 
            this.label_line.BackColor = System.Drawing.Color.Black;
            this.label_line.Location = new System.Drawing.Point(0, 0);
            this.label_line.Margin = new System.Windows.Forms.Padding(0);
            this.label_line.Name = "label_line";
            this.label_line.Size = new System.Drawing.Size(1, 256);
            this.label_line.TabIndex = 1;
            this.label_line.MouseEnter += new System.EventHandler(this.label_line_MouseEnter);
            // 
            // panel_histogram
            // 
            this.panel_histogram.AllowDrop = true;
            this.panel_histogram.BackColor = System.Drawing.Color.White;
            this.panel_histogram.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_histogram.Controls.Add(this.label_linemid);
            this.panel_histogram.Controls.Add(this.label_linemax);
            this.panel_histogram.Controls.Add(this.label_linemin);
            this.panel_histogram.Controls.Add(this.label_line);
            this.panel_histogram.Location = new System.Drawing.Point(12, 12);
            this.panel_histogram.Name = "panel_histogram";
            this.panel_histogram.Size = new System.Drawing.Size(260, 260);
            this.panel_histogram.TabIndex = 2;
            this.panel_histogram.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_histogram_MouseMove);
            // 
            // label_linemid
            // 
            this.label_linemid.BackColor = System.Drawing.Color.FromArgb(64, 255, 0, 0);
            this.label_linemid.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.label_linemid.Location = new System.Drawing.Point(128, -1);
            this.label_linemid.MinimumSize = new System.Drawing.Size(1, 260);
            this.label_linemid.Name = "label_linemid";
            this.label_linemid.Size = new System.Drawing.Size(3, 260);
            this.label_linemid.TabIndex = 4;
            this.label_linemid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label_linemid_MouseDown);
            this.label_linemid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.label_linemid_MouseMove);
            this.label_linemid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label_linemid_MouseUp);
            // 
            // label_linemax
            // 
            this.label_linemax.BackColor = System.Drawing.Color.FromArgb(128, 255, 0, 0);
            this.label_linemax.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.label_linemax.Location = new System.Drawing.Point(255, 0);
            this.label_linemax.MinimumSize = new System.Drawing.Size(1, 260);
            this.label_linemax.Name = "label_linemax";
            this.label_linemax.Size = new System.Drawing.Size(3, 260);
            this.label_linemax.TabIndex = 3;
            this.label_linemax.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label_linemax_MouseDown);
            this.label_linemax.MouseMove += new System.Windows.Forms.MouseEventHandler(this.label_linemax_MouseMove);
            this.label_linemax.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label_linemax_MouseUp);
            // 
            // label_linemin
            // 
            this.label_linemin.BackColor = System.Drawing.Color.FromArgb(128, 255, 0, 0);
            this.label_linemin.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.label_linemin.Location = new System.Drawing.Point(0, 0);
            this.label_linemin.MinimumSize = new System.Drawing.Size(1, 260);
            this.label_linemin.Name = "label_linemin";
            this.label_linemin.Size = new System.Drawing.Size(3, 260);
            this.label_linemin.TabIndex = 2;
            this.label_linemin.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label_linemin_MouseDown);
            this.label_linemin.MouseMove += new System.Windows.Forms.MouseEventHandler(this.label_linemin_MouseMove);
            this.label_linemin.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label_linemin_MouseUp);
            // 
            // numericUpDown_min
            // 
            this.numericUpDown_min.Location = new System.Drawing.Point(37, 297);
            this.numericUpDown_min.Margin = new System.Windows.Forms.Padding(0);
            this.numericUpDown_min.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDown_min.Minimum = new decimal(new int[] { 128, 0, 0, -2147483648 });
            this.numericUpDown_min.Name = "numericUpDown_min";
            this.numericUpDown_min.Size = new System.Drawing.Size(40, 20);
            this.numericUpDown_min.TabIndex = 3;
            this.numericUpDown_min.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_min.ValueChanged += new System.EventHandler(this.numericUpDown_min_ValueChanged);
            this.numericUpDown_min.Enter += new System.EventHandler(this.numericUpDown_min_Enter);
            this.numericUpDown_min.Leave += new System.EventHandler(this.numericUpDown_min_Leave);
            // 
            // label_min
            // 
            this.label_min.AutoSize = true;
            this.label_min.Location = new System.Drawing.Point(13, 299);
            this.label_min.Margin = new System.Windows.Forms.Padding(0);
            this.label_min.Name = "label_min";
            this.label_min.Size = new System.Drawing.Size(24, 13);
            this.label_min.TabIndex = 4;
            this.label_min.Text = "Min";
            // 
            // label_max
            // 
            this.label_max.AutoSize = true;
            this.label_max.Location = new System.Drawing.Point(204, 299);
            this.label_max.Margin = new System.Windows.Forms.Padding(0);
            this.label_max.Name = "label_max";
            this.label_max.Size = new System.Drawing.Size(27, 13);
            this.label_max.TabIndex = 6;
            this.label_max.Text = "Max";
            // 
            // numericUpDown_max
            // 
            this.numericUpDown_max.Location = new System.Drawing.Point(231, 297);
            this.numericUpDown_max.Margin = new System.Windows.Forms.Padding(0);
            this.numericUpDown_max.Maximum = new decimal(new int[] { 384, 0, 0, 0 });
            this.numericUpDown_max.Name = "numericUpDown_max";
            this.numericUpDown_max.Size = new System.Drawing.Size(40, 20);
            this.numericUpDown_max.TabIndex = 4;
            this.numericUpDown_max.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_max.Value = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDown_max.ValueChanged += new System.EventHandler(this.numericUpDown_max_ValueChanged);
            this.numericUpDown_max.Enter += new System.EventHandler(this.numericUpDown_max_Enter);
            this.numericUpDown_max.Leave += new System.EventHandler(this.numericUpDown_max_Leave);
            // 
            // label_info
            // 
            this.label_info.Location = new System.Drawing.Point(12, 275);
            this.label_info.Name = "label_info";
            this.label_info.Size = new System.Drawing.Size(260, 13);
            this.label_info.TabIndex = 7;
            this.label_info.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // numericUpDown_mid
            // 
            this.numericUpDown_mid.Location = new System.Drawing.Point(134, 297);
            this.numericUpDown_mid.Margin = new System.Windows.Forms.Padding(0);
            this.numericUpDown_mid.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDown_mid.Name = "numericUpDown_mid";
            this.numericUpDown_mid.Size = new System.Drawing.Size(40, 20);
            this.numericUpDown_mid.TabIndex = 3;
            this.numericUpDown_mid.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_mid.Value = new decimal(new int[] { 128, 0, 0, 0 });
            this.numericUpDown_mid.ValueChanged += new System.EventHandler(this.numericUpDown_mid_ValueChanged);
            this.numericUpDown_mid.Enter += new System.EventHandler(this.numericUpDown_mid_Enter);
            this.numericUpDown_mid.Leave += new System.EventHandler(this.numericUpDown_mid_Leave);
            // 
            // label_mid
            // 
            this.label_mid.AutoSize = true;
            this.label_mid.Location = new System.Drawing.Point(110, 299);
            this.label_mid.Margin = new System.Windows.Forms.Padding(0);
            this.label_mid.Name = "label_mid";
            this.label_mid.Size = new System.Drawing.Size(24, 13);
            this.label_mid.TabIndex = 4;
            this.label_mid.Text = "Mid";
            // 
            // button_reset
            // 
            this.button_reset.Location = new System.Drawing.Point(197, 346);
            this.button_reset.Name = "button_reset";
            this.button_reset.Size = new System.Drawing.Size(75, 23);
            this.button_reset.TabIndex = 8;
            this.button_reset.Text = "Reset";
            this.button_reset.UseVisualStyleBackColor = true;
            this.button_reset.Click += new System.EventHandler(this.button_reset_Click);
            // 
            // Form_levels
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(287, 381);
            this.Controls.Add(this.button_reset);
            this.Controls.Add(this.label_info);
            this.Controls.Add(this.label_max);
            this.Controls.Add(this.numericUpDown_max);
            this.Controls.Add(this.label_mid);
            this.Controls.Add(this.label_min);
            this.Controls.Add(this.numericUpDown_mid);
            this.Controls.Add(this.numericUpDown_min);
            this.Controls.Add(this.panel_histogram);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.button_ok);
            this.Name = "Form_levels";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Adjust levels";
            this.panel_histogram.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_mid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button button_ok;
        private System.Windows.Forms.Button button_cancel;
        private System.Windows.Forms.Label label_line;
        private System.Windows.Forms.Panel panel_histogram;
        private System.Windows.Forms.Label label_min;
        private System.Windows.Forms.Label label_max;
        public System.Windows.Forms.NumericUpDown numericUpDown_min;
        public System.Windows.Forms.NumericUpDown numericUpDown_max;
        private System.Windows.Forms.Label label_linemin;
        private System.Windows.Forms.Label label_linemax;
        private System.Windows.Forms.Label label_linemid;
        public System.Windows.Forms.NumericUpDown numericUpDown_mid;
        private System.Windows.Forms.Label label_mid;
        public System.Windows.Forms.Label label_info;
        private System.Windows.Forms.Button button_reset;
    }
}

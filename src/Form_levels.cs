/*
 * Shows a 256-level intensity histogram as one-pixel-wide bars and lets the user set min, mid and
 * max levels, either by dragging three translucent markers over the bars or by editing three
 * NumericUpDown controls. The owner must be a FormMain: it fills histogram_values, calls
 * UpdateHistogramValues, and is asked for a new preview through UpdateLevelsPreview. A marker drag
 * writes its control's Value, and that control's ValueChanged handler moves the marker. Moving min
 * or max also moves mid, so mid keeps its relative position midratio between them. touchedpoint
 * records which control was last focused or dragged, so only user edits of mid change midratio.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telvetia
{
    public partial class Form_levels : Form
    {
        private const int histogram_count = 256;
        private const int histogram_size = 256;
        private const int histogram_spacing = 1;
        /// <summary>
        /// Bar labels, one per level; index 0 is the designer's label_line and the rest are created
        /// in the constructor.
        /// </summary>
        private Label[] histogram_lines;
        /// <summary>
        /// Pixel count per level, written by the owner before it calls UpdateHistogramValues.
        /// </summary>
        public int[] histogram_values;
        private bool draggingmin = false;
        private bool draggingmid = false;
        private bool draggingmax = false;
        /// <summary>
        /// Set on MouseDown to the cursor's screen X minus the dragged control's value, so during
        /// the drag value = Cursor.Position.X - zeroposition and each pixel of mouse travel is one
        /// level.
        /// </summary>
        private int zeroposition; // in screen coordinates
        /// <summary>
        /// Position of mid between min and max as a fraction; the start value equals 128/255,
        /// matching the designer defaults min 0, mid 128, max 255.
        /// </summary>
        private float midratio = 0.5019608F;
        /// <summary>
        /// 1, 2 or 3 for the min, mid or max control last entered, left or dragged; -1 until then.
        /// </summary>
        private int touchedpoint = -1;        

        public Form_levels()
        {
            InitializeComponent();


            histogram_values = new int[histogram_count]; // histogram counts.
            histogram_lines = new Label[histogram_count];
            // Level 0 reuses the designer label; no bar gets a position or size until
            // UpdateHistogramValues runs.
            histogram_lines[0] = label_line;
            label_line.Name = "0";

            for (int i = 1; i < histogram_count; i++)
            {
                histogram_lines[i] = new Label();

                histogram_lines[i].BackColor = label_line.BackColor;
                histogram_lines[i].Text = "";
                histogram_lines[i].MouseEnter += new EventHandler(label_line_MouseEnter);
                panel_histogram.Controls.Add(histogram_lines[i]);
            }
        }

        /// <summary>
        /// Redraws every bar from histogram_values. The height is count * 8192 / (xsize * ysize) of
        /// the owner, computed in long so large counts cannot overflow int, and capped at 255, so a
        /// level holding about 1/32 of the pixels reaches full height: for a 100 x 100 image a
        /// count of 100 gives 819200 / 10000 = 81, and a count of 400 gives 327, capped to 255.
        /// </summary>
        public void UpdateHistogramValues()
        {
            for (int i = 0; i < histogram_count; i++)
            {
                // The Name keeps the raw count as "level: count" text, which label_line_MouseEnter
                // shows on hover.
                int value = histogram_values[i];

                // this displayed value shouldn't be scaled
                histogram_lines[i].Name = i.ToString() + ": " + value.ToString();


                // for display purpose, we scale the value between 0 and 255
                long scaled = (long)value * 8192; //8192 = 256² /8
                scaled /= (((FormMain)Owner).xsize * ((FormMain)Owner).ysize);

                if (scaled > 255) {scaled = 255;}
                value = (int)scaled;
                // Bars are bottom-aligned with their top at 257 - height, and x = 1 + level is the
                // same offset the marker handlers use, so a marker at a value lies over that
                // level's bar.
                histogram_lines[i].Location = new Point(1 + i, histogram_count - value + 1);
                histogram_lines[i].Size = new Size(1, value);
            }
        }

        /// <summary>
        /// Moves the min marker, then pulls mid along through ApplyMidRatio. The preview request is
        /// skipped while min is being dragged or reset, and MouseUp makes it once at the end.
        /// </summary>
        private void numericUpDown_min_ValueChanged(object sender, EventArgs e)
        {
            label_linemin.Location = new Point(1 + (int)numericUpDown_min.Value, 0);
            ApplyMidRatio();
            if (! this.draggingmin)
            {
                ((FormMain)Owner).UpdateLevelsPreview();
            }
        }

        /// <summary>
        /// Mid values set by ApplyMidRatio also land here; unless mid itself was the last touched
        /// control, the ratio stays fixed and no preview is requested, since the min or max handler
        /// requests it.
        /// </summary>
        private void numericUpDown_mid_ValueChanged(object sender, EventArgs e)
        {
            label_linemid.Location = new Point(1 + (int)numericUpDown_mid.Value, 0);
            if (touchedpoint == 2)
            {
                UpdateMidRatio();
                if (!this.draggingmid)
                {
                    ((FormMain)Owner).UpdateLevelsPreview();
                }
            }
        }

        private void numericUpDown_max_ValueChanged(object sender, EventArgs e)
        {
            label_linemax.Location = new Point(1 + (int)numericUpDown_max.Value, 0);
            ApplyMidRatio();
            if (!this.draggingmax)
            {
                ((FormMain)Owner).UpdateLevelsPreview();
            }
        }

        /// <summary>
        /// Leaving a control always requests a preview and records that control as the last touched
        /// one.
        /// </summary>
        private void numericUpDown_min_Leave(object sender, EventArgs e)
        {
            ((FormMain)Owner).UpdateLevelsPreview();
            touchedpoint = 1;
        }

        private void numericUpDown_mid_Leave(object sender, EventArgs e)
        {
            ((FormMain)Owner).UpdateLevelsPreview();
            touchedpoint = 2;
        }

        private void numericUpDown_max_Leave(object sender, EventArgs e)
        {
            ((FormMain)Owner).UpdateLevelsPreview();
            touchedpoint = 3;
        }

        /// <summary>
        /// Anchors the drag so the value follows the cursor's horizontal movement relative to where
        /// the button went down.
        /// </summary>
        private void label_linemin_MouseDown(object sender, MouseEventArgs e)
        {
            draggingmin = true;
            zeroposition = Cursor.Position.X - (int)numericUpDown_min.Value;
        }

        private void label_linemid_MouseDown(object sender, MouseEventArgs e)
        {
            draggingmid = true;

            zeroposition = Cursor.Position.X - (int)numericUpDown_mid.Value;
        }

        private void label_linemax_MouseDown(object sender, MouseEventArgs e)
        {
            draggingmax = true;
            zeroposition = Cursor.Position.X - (int)numericUpDown_max.Value;
        }

        /// <summary>
        /// Ends the drag, makes the one preview request skipped during it, and moves focus to the
        /// matching control.
        /// </summary>
        private void label_linemin_MouseUp(object sender, MouseEventArgs e)
        {
            draggingmin = false;
            touchedpoint = 1;
            ((FormMain)Owner).UpdateLevelsPreview();
            numericUpDown_min.Focus();
        }

        private void label_linemid_MouseUp(object sender, MouseEventArgs e)
        {
            draggingmid = false;
            touchedpoint = 2;
            ((FormMain)Owner).UpdateLevelsPreview();
            numericUpDown_mid.Focus();
        }

        private void label_linemax_MouseUp(object sender, MouseEventArgs e)
        {
            draggingmax = false;
            touchedpoint = 3;
            ((FormMain)Owner).UpdateLevelsPreview();
            numericUpDown_max.Focus();
        }

        /// <summary>
        /// Drag values are clamped to 0..255, although the min control accepts down to -128 and the
        /// max control up to 384; those wider values are reached only through the control itself.
        /// </summary>
        private void label_linemin_MouseMove(object sender, MouseEventArgs e)
        {
            if (draggingmin)
            {
                int newposition = Cursor.Position.X - zeroposition;
                if (newposition < 0) {newposition = 0;}
                if (newposition > 255) { newposition = 255; }
                numericUpDown_min.Value = newposition;
                touchedpoint = 1;
            }
        }

        private void label_linemid_MouseMove(object sender, MouseEventArgs e)
        {
            if (draggingmid)
            {
                int newposition = Cursor.Position.X - zeroposition;
                if (newposition < 0) {newposition = 0;}
                if (newposition > 255) { newposition = 255; }
                numericUpDown_mid.Value = newposition;
                touchedpoint = 2;
            }
        }

        private void label_linemax_MouseMove(object sender, MouseEventArgs e)
        {
            if (draggingmax)
            {
                int newposition = Cursor.Position.X - zeroposition;
                if (newposition < 0) {newposition = 0;}
                if (newposition > 255) { newposition = 255; }
                numericUpDown_max.Value = newposition;
                touchedpoint = 3;
            }
        }

        /// <summary>
        /// Panel X maps to level X - 1, shown only for X from 2 to 256.
        /// </summary>
        private void panel_histogram_MouseMove(object sender, MouseEventArgs e)
        {
            Point mousepoint = e.Location;
            if (mousepoint.X > 1 && mousepoint.X <= 256) { label_info.Text = (mousepoint.X-1).ToString();}
        }

        /// <summary>
        /// Every bar shares this handler; after UpdateHistogramValues it shows text such as "37:
        /// 512 pixels".
        /// </summary>
        private void label_line_MouseEnter(object sender, EventArgs e)
        {
             label_info.Text = ((Label)sender).Name.ToString() + " pixels";
        }

        /// <summary>
        /// Example: min 50, mid 100 and max 250 give (100 - 50) / 200 = 0.25. When min equals max
        /// the old ratio is kept, avoiding a division by zero.
        /// </summary>
        private void UpdateMidRatio()
        {
            if (numericUpDown_max.Value != numericUpDown_min.Value)
            {
                midratio = ((float)numericUpDown_mid.Value - (float)numericUpDown_min.Value) / ((float)numericUpDown_max.Value - (float)numericUpDown_min.Value);
            }
        }

        /// <summary>
        /// Interpolates mid at midratio between min and max, then clamps the result to the mid
        /// control's range, because min and max can go beyond it and setting Value out of range
        /// throws. With the start ratio and max 255, moving min to 50 gives round(0.498 * 50 +
        /// 0.502 * 255) = round(152.9) = 153.
        /// </summary>
        private void ApplyMidRatio()
        {
            int newmid = (int)Math.Round((1 - midratio) * (float)numericUpDown_min.Value + midratio * (float)numericUpDown_max.Value);
            if (newmid < numericUpDown_mid.Minimum) { newmid = (int)numericUpDown_mid.Minimum; }
            if (newmid > numericUpDown_mid.Maximum) { newmid = (int)numericUpDown_mid.Maximum; }
            numericUpDown_mid.Value = newmid;
        }

        /// <summary>
        /// Raising all three drag flags keeps the ValueChanged handlers from requesting previews
        /// while the values return to 0, 255 and 128. UpdateMidRatio then restores 128/255, the
        /// start ratio. Instead of a preview, the owner's picture box goes back to its
        /// bitmap_current.
        /// </summary>
        private void button_reset_Click(object sender, EventArgs e)
        {
            this.draggingmin = true;
            this.draggingmid = true;
            this.draggingmax = true;
            numericUpDown_min.Value = 0;
            numericUpDown_max.Value = 255;
            numericUpDown_mid.Value = 128;
            UpdateMidRatio();
            this.draggingmin = false;
            this.draggingmid = false;
            this.draggingmax = false;

            ((FormMain)Owner).pictureBox.Image = ((FormMain)Owner).bitmap_current;
            ((FormMain)Owner).pictureBox.Refresh();
        }

        /// <summary>
        /// Entering a control marks it as touched, which is what lets typed or arrowed mid values
        /// update midratio.
        /// </summary>
        private void numericUpDown_min_Enter(object sender, EventArgs e)
        {
            touchedpoint = 1;
        }

        private void numericUpDown_mid_Enter(object sender, EventArgs e)
        {
            touchedpoint = 2;
        }

        private void numericUpDown_max_Enter(object sender, EventArgs e)
        {
            touchedpoint = 3;
        }
    }
}

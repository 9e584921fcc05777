/*
 * Drives the main form's level matching and the controls around it. Setting labels cycle values on
 * left and right clicks, presets load bundles of settings, press-and-hold buttons swap
 * neighbouring source frames into the picture box, and several routines rewrite bitmap_current.
 * CreateHistogram counts fine-grained bins over a rectangle, and AnalyzeHistogramSections turns
 * them into breakpoints that split the pixels into equal shares. MatchLevelsGlobal or
 * MatchLevelsLocal then map the current image's breakpoints onto reference ones taken from the
 * neighbours or from the master image, and the Neighbours methods choose and average those
 * references. ApplyLevels instead uses a quadratic curve set in the levels dialog, both for
 * previews and for in-place changes. Offset changes dispose and null the cached neighbour bitmaps,
 * UpdateSelection must refresh the selection fields before histograms are read, and the remaining
 * members build a circle cursor, edit settings and save configuration on dispose.
 */
namespace Telvetia {
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Threading.Tasks;
    using System.IO;

    public partial class FormMain : Form {
        /// <summary>
        /// Wraps instead of clamping: any value above 9 becomes 0 and any value below 0 becomes 9,
        /// so stepping up from 9 gives 0 and stepping down from 0 gives 9. The label then shows the
        /// result as A followed by the digit, for example A3.
        /// </summary>
        private void SetAccuracy( Int32 newval ) {
            this.accuracy = newval;

            if ( this.accuracy > 9 ) {
                this.accuracy = 0;

            } else if ( this.accuracy < 0 ) {
                this.accuracy = 9;
            }

            this.label_accuracy.Text = "A" + accuracy.ToString();
        }

        /// <summary>
        /// Left click raises accuracy by one and right click lowers it, both wrapping through
        /// SetAccuracy. Any other button changes nothing, yet every click still ends by switching
        /// the preset box to Custom. The cast expects the Click to carry MouseEventArgs.
        /// </summary>
        private void label_accuracy_Click( Object sender, EventArgs e ) {
            MouseEventArgs args = ( MouseEventArgs ) e;

            if ( args.Button == MouseButtons.Left ) {
                SetAccuracy( this.accuracy + 1 );
            }

            if ( args.Button == MouseButtons.Right ) {
                SetAccuracy( this.accuracy - 1 );
            }

            // Index 2 is the Custom entry; SetPreset only moves the combo box and leaves the
            // setting just chosen untouched.
            SetPreset( 2 );
        }

        /// <summary>
        /// Same pattern as the accuracy label but in steps of five; any limit or wrapping of the
        /// compare value is left to SetComparelimit.
        /// </summary>
        private void label_compare_Click( Object sender, EventArgs e ) {
            MouseEventArgs args = ( MouseEventArgs ) e;

            if ( args.Button == MouseButtons.Left ) {
                SetComparelimit( this.comparelimit + 5 );
            }

            if ( args.Button == MouseButtons.Right ) {
                SetComparelimit( this.comparelimit - 5 );
            }

            SetPreset( 2 );
        }

        /// <summary>
        /// Keeps panelPicture directly under the top flow panel, 3 pixels from the left edge, and
        /// sized to fill the client area between the top and bottom panels. Nothing is moved while
        /// resizing_in_progress is set.
        /// </summary>
        private void flowLayoutPanel_Main_SizeChanged( Object sender, EventArgs e ) {
            if ( !this.resizing_in_progress ) {
                this.panelPicture.Location = new Point( 3, this.flowLayoutPanel_Main.Height );
                this.panelPicture.Width = this.ClientRectangle.Width - 3;
                // For a client area 600 high with a top panel of 80 and a bottom panel of 40, the
                // picture panel starts at y 80 and is 480 high.
                this.panelPicture.Height = this.ClientRectangle.Height - this.flowLayoutPanel_Main.Height -
                    this.flowLayoutPanelBottom.Height;
            }
        }

        /// <summary>
        /// Wraps within 1 to 5: 6 becomes 1 and 0 becomes 5, then the label shows M followed by the
        /// value.
        /// </summary>
        private void SetLmul( Int32 newval ) {
            this.lmul = newval;

            if ( this.lmul > 5 ) {
                this.lmul = 1;

            } else if ( this.lmul < 1 ) {
                this.lmul = 5;
            }

            this.label_lmul.Text = "M" + this.lmul.ToString();
        }

        /// <summary>
        /// Left click steps the multiplier up and right click steps it down, wrapping through
        /// SetLmul, and the preset box is then set to Custom as with the other setting labels.
        /// </summary>
        private void label_lmul_Click( Object sender, EventArgs e ) {
            MouseEventArgs args = ( MouseEventArgs ) e;

            if ( args.Button == MouseButtons.Left ) {
                SetLmul( this.lmul + 1 );
            }

            if ( args.Button == MouseButtons.Right ) {
                SetLmul( this.lmul - 1 );
            }

            SetPreset( 2 );
        }

        /// <summary>
        /// Presets 0 and 1 load fixed bundles of six settings and differ only in compare limit (15
        /// against 10) and distance A (0 against 16). Any other index, including -1 when the box
        /// has no selection, is taken as Custom and changes no setting.
        /// </summary>
        private void SetPreset( Int32 preset ) {
            if ( preset == 0 ) {
                SetComparelimit( 15 );
                SetSensitivity( 20 );
                SetFixlimit( 20 );
                SetDistanceA( 0 );
                SetAccuracy( 3 );
                SetLmul( 4 );

            } else if ( preset == 1 ) {
                SetComparelimit( 10 );
                SetSensitivity( 20 );
                SetFixlimit( 20 );
                SetDistanceA( 16 );
                SetAccuracy( 3 );
                SetLmul( 4 );

            } else {
                preset = 2;     // "Custom"
            }

            // Setting SelectedIndex can raise comboBox_preset_SelectedIndexChanged, which calls
            // this method again with the same index. The nested call sets the index the box
            // already has, so WinForms raises no further event and the recursion stops after one
            // level.
            this.comboBox_preset.SelectedIndex = preset;
        }

        /// <summary>
        /// Choosing a preset entry applies its bundle; choosing Custom keeps the current settings.
        /// </summary>
        private void comboBox_preset_SelectedIndexChanged(Object sender, EventArgs e) {
            SetPreset( this.comboBox_preset.SelectedIndex );
        }

        private void button_setlogo_Click(Object sender, EventArgs e) {
            SetLogo();
        }

        private void NumericUpDown_source1_ValueChanged(Object sender, EventArgs e) {
            // Source changed. Invalidate temporary image.

            if ( this.bitmap_prev != null ) {
                // Disposing frees the bitmap's native memory at once. The null is what the show
                // and match methods test before using the previous image.
                this.bitmap_prev.Dispose();
                this.bitmap_prev = null;
            }
        }

        private void NumericUpDown_source2_ValueChanged(Object sender, EventArgs e) {
            // Source changed. Invalidate temporary image.

            if ( this.bitmap_next != null ) {
                // Same invalidation as for the first source, applied to the following-frame cache
                // bitmap_next.
                this.bitmap_next.Dispose();
                this.bitmap_next = null;
            }
        }

        /// <summary>
        /// Press-and-hold preview: while the button is down the picture box shows the previous
        /// neighbour image, and Button_showsource1_MouseUp puts the remembered image back.
        /// LoadSources is called before bitmap_prev is tested.
        /// </summary>
        private void Button_showsource1_MouseDown( Object sender, MouseEventArgs e ) {
            LoadSources();

            if ( this.bitmap_prev != null ) {
                // The image on screen is kept in bitmap_temp so that releasing the button restores
                // exactly what was shown.
                this.bitmap_temp = ( Bitmap ) this.pictureBox.Image;
                this.pictureBox.Image = this.bitmap_prev;
                this.label_viewing.Text = TXT_PREVIOUS;
                this.pictureBox.Refresh();

            } else {
                this.label_info.Text = "Image is not available!";
            }
        }

        /// <summary>
        /// Restores only when the press actually swapped images. bitmap_temp is cleared but not
        /// disposed, because the same object is shown again. The info label is cleared in every
        /// case, removing any "not available" message left by the press.
        /// </summary>
        private void Button_showsource1_MouseUp( Object sender, MouseEventArgs e ) {
            if ( this.bitmap_prev != null && this.bitmap_temp != null ) {
                this.pictureBox.Image = this.bitmap_temp;
                this.label_viewing.Text = TXT_CURRENT;
                this.bitmap_temp = null;
                this.pictureBox.Refresh();
            }

            this.label_info.Text = "";
        }

        /// <summary>
        /// Mirror of the first source button, showing bitmap_next and labelling the view as the
        /// following image.
        /// </summary>
        private void Button_showsource2_MouseDown( Object sender, MouseEventArgs e ) {
            LoadSources();

            if ( this.bitmap_next != null ) {
                this.bitmap_temp = ( Bitmap ) this.pictureBox.Image;
                this.pictureBox.Image = this.bitmap_next;
                this.label_viewing.Text = TXT_FOLLOWING;
                this.pictureBox.Refresh();

            } else {
                this.label_info.Text = "Image is not available!";
            }
        }

        /// <summary>
        /// Same restore logic as Button_showsource1_MouseUp, keyed to bitmap_next.
        /// </summary>
        private void Button_showsource2_MouseUp( Object sender, MouseEventArgs e ) {
            if ( this.bitmap_next != null && this.bitmap_temp != null ) {
                this.pictureBox.Image = this.bitmap_temp;
                this.label_viewing.Text = TXT_CURRENT;
                this.bitmap_temp = null;
                this.pictureBox.Refresh();
            }

            this.label_info.Text = "";
        }

        /// <summary>
        /// Resets both offsets to the immediate neighbours, -1 for the first source and +1 for the
        /// second. A cached image is disposed only for an offset that actually changes, so an
        /// offset already at its default keeps its loaded bitmap.
        /// </summary>
        private void Label_neighbours_MouseDoubleClick(Object sender, MouseEventArgs e) {
            if ( this.numericUpDown_source1.Value != -1 ) {
                this.numericUpDown_source1.Value = -1;

                // Source changed. Invalidate temporary image.

                if ( this.bitmap_prev != null ) {
                    this.bitmap_prev.Dispose();
                    this.bitmap_prev = null;
                }
            }

            if ( this.numericUpDown_source2.Value != 1 ) {
                this.numericUpDown_source2.Value = 1;

                // Source changed. Invalidate temporary image.

                if ( this.bitmap_next != null ) {
                    this.bitmap_next.Dispose();
                    this.bitmap_next = null;
                }
            }
        }

        /// <summary>
        /// Only the exact text Auto disables the manual compensation field; any other entry enables
        /// it.
        /// </summary>
        private void comboBox_compensation_SelectedIndexChanged(Object sender, EventArgs e) {
            if ( this.comboBox_compensation.Text == "Auto" ) {
                this.numericUpDown_logocomp.Enabled = false;

            } else {
                this.numericUpDown_logocomp.Enabled = true;
            }
        }

        /// <summary>
        /// Left click doubles both offsets and right click halves them, widening or narrowing the
        /// distance to the neighbour frames. Each offset is handled on its own, and its cached
        /// bitmap is dropped only when that offset changes.
        /// </summary>
        private void label_neighbours_Click( Object sender, EventArgs e ) {
            MouseEventArgs args = ( MouseEventArgs ) e;

            if ( args.Button == MouseButtons.Left ) {
                // Doubling is allowed only when the result stays inside the control's range. With
                // a Minimum of -100 and a Maximum of 100 the bounds are -50 and 50, so 40 becomes
                // 80 while 60 stays 60.
                if ( this.numericUpDown_source1.Value >= this.numericUpDown_source1.Minimum / 2 &&
                    this.numericUpDown_source1.Value <= this.numericUpDown_source1.Maximum / 2 )
                {
                    this.numericUpDown_source1.Value *= 2;

                    // Source changed. Invalidate temporary image.

                    if ( this.bitmap_prev != null ) {
                        this.bitmap_prev.Dispose();
                        this.bitmap_prev = null;
                    }
                }

                if ( this.numericUpDown_source2.Value >= this.numericUpDown_source2.Minimum / 2 &&
                    this.numericUpDown_source2.Value <= this.numericUpDown_source2.Maximum / 2 )
                {
                    this.numericUpDown_source2.Value *= 2;

                    // Source changed. Invalidate temporary image.

                    if ( this.bitmap_next != null ) {
                        this.bitmap_next.Dispose();
                        this.bitmap_next = null;
                    }
                }
            }

            if ( args.Button == MouseButtons.Right ) {
                // Values of 1 and -1 are not halved, and halving keeps whole frames, so an offset
                // can never become zero.
                if ( Math.Abs( this.numericUpDown_source1.Value ) > 1 ) {
                    // Math.Truncate rounds toward zero for both signs: 5 becomes 2, -5 becomes -2
                    // and 3 becomes 1.
                    this.numericUpDown_source1.Value = Math.Truncate( this.numericUpDown_source1.Value / 2 );

                    // Source changed. Invalidate temporary image.

                    if ( this.bitmap_prev != null ) {
                        this.bitmap_prev.Dispose();
                        this.bitmap_prev = null;
                    }
                }

                if ( Math.Abs( this.numericUpDown_source2.Value ) > 1 ) {
                    this.numericUpDown_source2.Value = Math.Truncate( this.numericUpDown_source2.Value / 2 );

                    // Source changed. Invalidate temporary image.

                    if ( this.bitmap_next != null ) {
                        this.bitmap_next.Dispose();
                        this.bitmap_next = null;
                    }
                }
            }
        }

        private void button_setmaster_Click(Object sender, EventArgs e) {
            SetMaster();
        }

        /// <summary>
        /// Relies on the order of the blend entries: every mode listed before
        /// BLEND_INTERPOLATION_XY shows the mix panel, while that mode and every later one hide it.
        /// </summary>
        private void comboBox_blend_SelectedIndexChanged( Object sender, EventArgs e ) {
            if ( this.comboBox_blend.SelectedIndex < BLEND_INTERPOLATION_XY ) {
                this.flowLayoutPanel_blendmix.Visible = true;

            } else {
                this.flowLayoutPanel_blendmix.Visible = false;
            }
        }

        /// <summary>
        /// By default replaces the info text; with adding set, newinfo is appended to the text
        /// already shown.
        /// </summary>
        private void AddInfoCommon( String newinfo, Boolean adding = false ) {
            if ( adding ) {
                this.label_info.Text += newinfo;

            } else {
                this.label_info.Text = newinfo;
            }
        }

        /// <summary>
        /// Copies into the form's own bitmap_clipboard field, not the system clipboard. new Bitmap
        /// makes an independent pixel copy, so later edits of bitmap_current leave the copy as it
        /// was. Nothing happens when there is no current image.
        /// </summary>
        public void CopyToClipboard() {
            if ( this.bitmap_current != null ) {
                this.bitmap_clipboard = new Bitmap( this.bitmap_current );
                AddInfoCommon( "Local mask copied to clipboard.", false );
            }
        }

        /// <summary>
        /// Pastes only when there is no current image or the sizes match exactly; a size mismatch
        /// is ignored without a message. The paste is another fresh copy, so the stored clipboard
        /// can be pasted again unchanged, and each paste counts as one change.
        /// </summary>
        public void PasteClipboard() {
            if ( this.bitmap_clipboard != null ) {
                if (this.bitmap_current == null ||
                    this.bitmap_clipboard.Size == this.bitmap_current.Size)
                {
                    this.bitmap_current = new Bitmap( this.bitmap_clipboard );
                    AddInfoCommon( "Clipboard pasted.", false );
                    SetChanges( this.changes + 1 );
                    this.pictureBox.Image = this.bitmap_current;
                    label_viewing.Text = TXT_CURRENT;
                    this.pictureBox.Refresh();
                }
            }
        }

        /// <summary>
        /// Analyses the rectangle held in the selection fields as they are. It does not call
        /// UpdateSelection, so callers refresh those fields first, as MatchLevelsGlobalNeighbours
        /// and MatchLevelsGlobal do.
        /// </summary>
        public void AnalyzeHistogramGlobal( Bitmap bitmap, ref Double[] pointsglobal, Int32 channel ) {
            AnalyzeHistogramSections( bitmap, ref pointsglobal, this.selection_x1, this.selection_y1, this.selection_x2, this.selection_y2, channel );
        }

        /// <summary>
        /// Fills a caller-allocated division x division array with one breakpoint array per cell,
        /// reading the selection fresh through UpdateSelection. Cell edges use integer arithmetic
        /// on the full width and height, so neighbouring cells share edges and the last edge lands
        /// exactly on selection_x2. A width of 100 with division 3 gives edges 0, 33, 66 and 100.
        /// </summary>
        public void AnalyzeHistogramLocal( Bitmap bitmap, ref Double[,][] pointslocal, Int32 channel ) {
            UpdateSelection();

            Int32 number = ( Int32 ) this.numericUpDown_points.Value;
            Int32 division = ( Int32 ) this.numericUpDown_grid.Value;
            Int32 xradius = this.selection_x2 - this.selection_x1;
            Int32 yradius = this.selection_y2 - this.selection_y1;

            // The selection is cut into division x division cells, each analysed on its own.
            for ( Int32 y = 0; y < division; y++ ) {
                for ( Int32 x = 0; x < division; x++ ) {
                    // Each cell gets a new array of number entries, so any array stored there
                    // earlier is replaced rather than reused.
                    pointslocal[x, y] = new Double[number];

                    AnalyzeHistogramSections( bitmap, ref pointslocal[x, y],
                        this.selection_x1 + xradius * x / division, this.selection_y1 + yradius * y / division,
                        this.selection_x1 + xradius * ( x + 1 ) / division, this.selection_y1 + yradius * ( y + 1 ) / division, channel );
                }
            }
        }

        /// <summary>
        /// Counts pixel values of the half-open rectangle [x1, x2) x [y1, y2) into histogram,
        /// adding to existing counts rather than clearing them. The whole bitmap is locked as 32bpp
        /// ARGB, where each pixel lies in memory as the bytes B, G, R, A in that order.
        /// </summary>
        public unsafe void CreateHistogram( Bitmap bitmap, Int32 x1, Int32 y1, Int32 x2, Int32 y2, Int32 channel, ref Int32[] histogram ) {
            Int32 xmax = bitmap.Width;
            Int32 ymax = bitmap.Height;
            Rectangle rectangle = new Rectangle( 0, 0, xmax, ymax );
            Int32 xradius = x2 - x1;
            Int32 yradius = y2 - y1;
            BitmapData bitmapdata = bitmap.LockBits( rectangle, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb );

            Byte* p = ( Byte* ) bitmapdata.Scan0;

            for ( Int32 y = 0; y < yradius; y++ ) {
                // The row address is computed from the width instead of bitmapdata.Stride. With
                // 4-byte pixels every row is already a multiple of 4 bytes long, so the stride
                // equals width times 4.
                p = ( Byte* ) bitmapdata.Scan0 + ( ( y1 + y ) * xmax + x1 ) * 4;  // for 32bppArgb, 32 = 4 * 8, a multiple of 8

                for ( Int32 x = 0; x < xradius; x++ ) {
                    Double value;

                    if ( channel == CHANNEL_LIGHTNESS ) {
                        // Lightness weighs red, green and blue by 0.3, 0.59 and 0.11, average
                        // gives each a third, and the single-channel modes take one byte as it is.
                        value = ( 0.3f  * p[2] + 0.59f * p[1] + 0.11f * p[0] );

                    } else if ( channel == CHANNEL_AVERAGE ) {
                        value = ( 0.3333333f * p[2] + 0.3333333f * p[1] + 0.3333333f * p[0] );

                    } else if ( channel == CHANNEL_R ) {
                        value = p[2];   // more efficient than Convert.ToDouble()

                    } else if ( channel == CHANNEL_G ) {
                        value = p[1];

                    } else {
                        value = p[0];
                    }

                    // The 0 to 255 value is scaled by histogram_div, so each 8-bit level spans
                    // histogram_div bins and a fractional value lands in the bin at or below it.
                    // histogram must therefore hold at least 255 * histogram_div + 1 entries.
                    Int32 index = ( Int32 ) ( value * histogram_div );

                    histogram[index]++;

                    p += 4;     // for 32bppArgb, 32 = 4 * 8, a multiple of 8
                }
            }

            bitmap.UnlockBits( bitmapdata );
        }

        /**
         * Analyzes the histogram of an image and divides it into sections so that
         * each section has the same amount of pixels.
         * Fills array with divider values in the 0 - 4096 range.
         */

        public void AnalyzeHistogramSections( Bitmap bitmap, ref Double[] points, Int32 x1, Int32 y1, Int32 x2, Int32 y2, Int32 channel ) {
            // Breakpoints come out in bin units, so their values scale with histogram_div. number
            // must be at least 2, because the step divides by number - 1.
            Int32 number = ( Int32 ) this.numericUpDown_points.Value;
            Int32[] histogram = new Int32[histogram_max];

            CreateHistogram( bitmap, x1, y1, x2, y2, channel, ref histogram );

            Int32 xradius = x2 - x1;
            Int32 yradius = y2 - y1;

            // Divide the histogram to sections with equal area.

            Int64 value = 0;
            // step is the pixel count per section. A 100 x 100 region with number 5 has 10000
            // pixels and four sections, so breakpoints are placed where the running count passes
            // 2500, 5000 and 7500.
            Int64 step = ( Int64 ) xradius * yradius / ( number - 1 );

            points[0] = 0.0;
            // The two ends are fixed rather than measured: the first is 0 and the last is 4080,
            // whatever the darkest and brightest pixels are.
            points[number - 1] = 4080;

            Int32 n = 1;

            for ( Int32 i = 0; i < histogram_max; i++ ) {
                value += histogram[i];

                // A while loop is used because one heavily filled bin can cross several section
                // targets, each crossing taking the next breakpoint. Only the inner breakpoints 1
                // to number - 2 are set here.
                while ( value >= n * step && n < number - 1 )
                {
                    // Interpolate.
                    Double diff = ( value - n * step ) / ( Double ) histogram[i];
                    // The breakpoint is moved back inside bin i by the share of that bin lying
                    // beyond the target. If the target is 2500, the count reaches 2600 at bin 40
                    // and bin 40 holds 300 pixels, the point is 40 - 100/300, about 39.67. Results
                    // below 0 are raised to 0.
                    Double interpolatedvalue = ( Double ) i - diff;

                    if ( interpolatedvalue < 0.0 ) {
                        interpolatedvalue = 0.0;
                    }

                    points[n] = interpolatedvalue;
                    n++;
                }
            }
        }

        /**
         * Binary search for a fast way to find the section.
         */

        private Int32 FindSection( Int32 val, ref Double[] points ) {
            // Starts at the middle section (number - 1) / 2 and jumps by number / 4, halving the
            // jump each round, toward the section whose bounds points[index] and points[index + 1]
            // enclose val. The index reached when the jump becomes zero is returned without a
            // final check. For number 9 and a val between points[6] and points[7], the index goes
            // from 4 to 6 on the jump of 2 and stays at 6 on the jump of 1.
            Int32 number = ( Int32 ) this.numericUpDown_points.Value;
            Int32 index = ( number - 1 ) / 2;
            Int32 interval;

            for ( interval = number / 4; interval > 0; interval /= 2 ) {
                if ( val > points[index + 1] ) {
                    index += interval;
                }

                else if ( val < points[index] ) {
                    index -= interval;
                }
            }

            return index;
        }

        /// <summary>
        /// Uses the previous and following neighbour frames as the level reference for the whole
        /// current image. Parallel.Invoke returns only after both lambdas finish, so both arrays
        /// are complete when read below. A missing source sets its array to null, which the blend
        /// choice below treats as no data.
        /// </summary>
        public void MatchLevelsGlobalNeighbours() {
            UpdateSelection();

            Int32 number = ( Int32 ) this.numericUpDown_points.Value;
            Double[] points1 = new Double[number];
            Double[] points2 = new Double[number];

            LoadSources();
            Int32 channel = this.comboBox_levelschannel.SelectedIndex;

            // Analyze the neighbours in parallel.

            Parallel.Invoke( () => {
                    if ( this.bitmap_prev != null ) {
                        AnalyzeHistogramGlobal( this.bitmap_prev, ref points1, channel );
                    }
                    else {
                        points1 = null;
                    }
            },

            () => {
                if ( this.bitmap_next != null ) {
                    AnalyzeHistogramGlobal( this.bitmap_next, ref points2, channel );
                } else {
                    points2 = null;
                }
            }
            );

            // Overture is done, so calculate the average.

            if ( points1 != null && this.comboBox_blend.SelectedIndex != BLEND_SOURCE_A ) {
                if ( points2 != null && this.comboBox_blend.SelectedIndex != BLEND_SOURCE_B ) {
                    Double[] average = new Double[number];

                    for ( Int32 i = 0; i < number; i++ ) {
                        average[i] = ( points1[i] + points2[i] ) / 2.0;
                    }

                    MatchLevelsGlobal( ref average, channel );

                } else {
                    MatchLevelsGlobal( ref points1, channel );
                }

            } else if ( points2 != null && this.comboBox_blend.SelectedIndex != BLEND_SOURCE_B ) {
                MatchLevelsGlobal( ref points2, channel );

            } else {
                this.label_info.Text = "No data from neighbours.";
            }
        }


        /// <summary>
        /// The right and bottom controls hold margins from the far edges, so the selection is the
        /// half-open range [x1, x2) x [y1, y2). With xsize 1920 and margins of 100 left and 120
        /// right, x runs from 100 to 1799.
        /// </summary>
        public void UpdateSelection() {
            this.selection_x1 = ( Int32 ) this.numericUpDown_selection_left.Value;
            this.selection_y1 = ( Int32 ) this.numericUpDown_selection_top.Value;
            this.selection_x2 = this.xsize - ( Int32 ) this.numericUpDown_selection_right.Value;
            this.selection_y2 = this.ysize - ( Int32 ) this.numericUpDown_selection_bottom.Value;
        }

        /**
         * Adjust levels by colours.
         */

        public unsafe void MatchLevelsGlobal( ref Double[] refpointsglobal, Int32 channel ) {
            // Remaps the pixels of bitmap_current inside the selection with a piecewise linear
            // curve that carries the current breakpoints onto the reference ones, giving the
            // current image the reference's tone distribution.
            UpdateSelection();

            Int32 number = ( Int32 ) this.numericUpDown_points.Value;

            // An array whose last entry is still 0.0 has never been filled, since
            // AnalyzeHistogramSections always sets the last point to 4080. In that case, as for
            // null, the master image bitmap_stable is analysed over the selection. Because the
            // parameter is passed by reference, the caller's variable receives the new array.
            if ( refpointsglobal == null || refpointsglobal[ number - 1 ] == 0.0 ) {
                // Use selection in master image.

                if ( this.bitmap_stable != null ) {
                    refpointsglobal = new Double[number];

                    AnalyzeHistogramGlobal( this.bitmap_stable, ref refpointsglobal, channel );

                } else {
                    this.label_info.Text = "No master image set.";
                    return;
                }
            }

            Double[] temppointsglobal = new Double[number];
            // The current image is measured over the whole frame, not only over the selection,
            // while a reference taken from the master uses the selection.
            AnalyzeHistogramSections( this.bitmap_current, ref temppointsglobal, 0, 0, this.xsize, this.ysize, channel );

            Double[] slopes = new Double[number - 1];

            // Each section's slope is the reference width divided by the current width. With
            // current points 0, 1600, 4080 and reference points 0, 2000, 4080, section 0 gets 1.25
            // and section 1 gets 2080 / 2480, about 0.839. A section of zero width gets slope 1
            // instead of a division by zero.
            for ( Int32 i = 0; i < number - 1; i++ ) {

                Double difference = temppointsglobal[i + 1] - temppointsglobal[i];

                // slope = ( new Y1 - new Y0 ) / ( old Y1 - old Y0 )

                if ( difference > 0.0 ) {
                    slopes[i] = ( refpointsglobal[i + 1] - refpointsglobal[i] ) / difference;

                }
                else {
                    slopes[i] = 1.0;
                }
            }

            Rectangle rectangle = new Rectangle( 0, 0, this.xsize, this.ysize );
            BitmapData bitmapdata = this.bitmap_current.LockBits( rectangle, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb );

            Byte* p = ( Byte* ) bitmapdata.Scan0;

            Double error_r = 0;
            Double error_g = 0;
            Double error_b = 0;
            Double x = 0;
            Int32 xbindex;

            for ( Int32 y = this.selection_y1; y < this.selection_y2; y++ ) {
                error_r = 0;
                error_g = 0;
                error_b = 0;

                // Rows are addressed through bitmapdata.Stride and start at selection_x1, so only
                // the selection is rewritten. The three rounding carries are reset at every row
                // start, so errors never spread from one row into the next.
                p = ( Byte* ) bitmapdata.Scan0 + y * bitmapdata.Stride + this.selection_x1 * 4;  // for 32bppArgb, 32 = 4 * 8, a multiple of 8

                for ( Int32 x2 = this.selection_x1; x2 < this.selection_x2; x2++ ) {
                    if ( channel == CHANNEL_LIGHTNESS ) {
                        x = ( 0.3f  * p[2] + 0.59f * p[1] + 0.11f * p[0] );

                    } else if ( channel == CHANNEL_AVERAGE ) {
                        x = ( 0.3333333f * p[2] + 0.3333333f * p[1] + 0.3333333f * p[0] );

                    } else if ( channel == CHANNEL_R ) {
                        x = p[2];   // more efficient than Convert.ToDouble()

                    } else if ( channel == CHANNEL_G ) {
                        x = p[1];

                    } else {
                        x = p[0];
                    }

                    xbindex = ( Int32 ) ( x * histogram_div );
                    // FindSection works in the same bin units as the breakpoints, so the value is
                    // scaled by histogram_div first.
                    xbindex = FindSection( xbindex, ref temppointsglobal );

                    // The curve is evaluated in 0 to 255 units by dividing bin positions by
                    // histogram_div. With the points above, a pixel 1240 bin units into section 1
                    // (2840 in all) maps to 2000 + 0.839 x 1240 = 3040, a factor of about 1.07.
                    Double newvalue = refpointsglobal[xbindex] / histogram_div + slopes[xbindex] * ( x - temppointsglobal[xbindex] / histogram_div );

                    Double multiplier = 1.0;

                    // The mapped value becomes a factor applied to each affected colour byte, so
                    // in the lightness and average modes all three bytes scale together and keep
                    // their ratios. Black pixels keep factor 1, which also avoids dividing by
                    // zero.
                    if ( x > 0.0 ) {
                        multiplier = newvalue / x;
                    }

                    Double value;

                    // Lightness and average modes change all three bytes, while a single-channel
                    // mode changes only its own byte. Each result adds the rounding remainder left
                    // by the previous pixel in the row, is clamped to 0..255 and rounded, and its
                    // new remainder is kept. Two values of 100.4 in a row become 100 and then 101,
                    // since 0.4 carries over.
                    if ( channel <= CHANNEL_AVERAGE || channel == CHANNEL_B ) {         // 5 undefined, possible use later
                        value = multiplier * p[0];   // unrounded old value
                        value += error_b;
                        if ( value > 255.0 ) {
                            value = 255.0;
                        }
                        if ( value < 0.0 ) {
                            value = 0.0;
                        }

                        Double newvalue2 = Math.Round( value );
                        p[0] = ( Byte ) newvalue2;
                        error_b = value - newvalue2;
                    }

                    if ( channel <= CHANNEL_AVERAGE || channel == CHANNEL_G ) {
                        value = multiplier * p[1];
                        value += error_g;
                        if ( value > 255.0 ) {
                            value = 255.0;
                        }
                        if ( value < 0.0 ) {
                            value = 0.0;
                        }

                        Double newvalue2 = Math.Round( value );
                        p[1] = ( Byte ) newvalue2;
                        error_g = value - newvalue2;
                    }

                    if ( channel <= CHANNEL_AVERAGE || channel == CHANNEL_R ) {
                        value = multiplier * p[2];
                        value += error_r;
                        if ( value > 255.0 ) {
                            value = 255.0;
                        }
                        if ( value < 0.0 ) {
                            value = 0.0;
                        }

                        Double newvalue2 = Math.Round( value );
                        p[2] = ( Byte ) newvalue2;
                        error_r = value - newvalue2;
                    }

                    p += 4; // for 32bppArgb, 32 = 4 * 8, a multiple of 8
                }
            }

            // Unlocking writes the changes back before the picture box is refreshed, and the whole
            // run counts as one change.
            this.bitmap_current.UnlockBits( bitmapdata );
            this.pictureBox.Refresh();

            SetChanges( this.changes + 1 );
            this.label_info.Text = "Changed levels.";
        }

        /// <summary>
        /// Cell-wise counterpart of MatchLevelsGlobalNeighbours. Both neighbours are cut into the
        /// same division x division grid and analysed in parallel, then blended by the same rules,
        /// cell by cell and point by point, before MatchLevelsLocal rewrites the current image.
        /// </summary>
        public void MatchLevelsLocalNeighbours() {
            Int32 number = ( Int32 ) this.numericUpDown_points.Value;
            Int32 division = ( Int32 ) this.numericUpDown_grid.Value;
            Double[,][] points1 = new Double[division, division][];
            Double[,][] points2 = new Double[division, division][];

            LoadSources();
            Int32 channel = this.comboBox_levelschannel.SelectedIndex;

            // Analyze the neighbours in parallel.

            Parallel.Invoke( () => {
                if ( this.bitmap_prev != null ) {
                    AnalyzeHistogramLocal( this.bitmap_prev, ref points1, channel );
                } else {
                    points1 = null;
                }
            },

            () => {
                if ( this.bitmap_next != null ) {
                    AnalyzeHistogramLocal( this.bitmap_next, ref points2, channel  );
                } else {
                    points2 = null;
                }
            }
            );

            // Overture is done, so calculate the average.

            if ( points1 != null && this.comboBox_blend.SelectedIndex != BLEND_SOURCE_A ) {
                if ( points2 != null && this.comboBox_blend.SelectedIndex != BLEND_SOURCE_B ) {
                    // The average is built into new arrays, so points1 and points2 stay
                    // unmodified. Both grids have the same shape, since each is sized from the
                    // same grid control.
                    Double[,][] average = new Double[division, division][];

                    for ( Int32 y = 0; y < division; y++ ) {
                        for ( Int32 x = 0; x < division; x++ ) {
                            average[x, y] = new Double[number];

                            for ( Int32 i = 0; i < number; i++ ) {
                                average[x, y][i] = ( points1[x, y][i] + points2[x, y][i] ) / 2.0;
                            }
                        }
                    }

                    MatchLevelsLocal( ref average, channel );

                } else {
                    MatchLevelsLocal( ref points1, channel );
                }

            } else if ( points2 != null && this.comboBox_blend.SelectedIndex != BLEND_SOURCE_B ) {
                MatchLevelsLocal( ref points2, channel );

            } else {
                this.label_info.Text = "No data from neighbours.";
            }
        }

        /**
         * Adjust levels by colours, cell by cell. Each pixel is mapped by the curves of the
         * nearest cell centres, blended by distance, so no cell border shows.
         */

        public unsafe void MatchLevelsLocal( ref Double[,][] refpointslocal, Int32 channel ) {
            UpdateSelection();

            Int32 number = ( Int32 ) this.numericUpDown_points.Value;
            Int32 division = ( Int32 ) this.numericUpDown_grid.Value;

            // Only cell [0, 0] is checked to decide whether the reference grid is filled. An
            // unfilled grid is replaced, through the reference parameter, by one measured on the
            // master image.
            if ( refpointslocal == null || refpointslocal[0, 0] == null || refpointslocal[0, 0][number - 1] == 0.0 ) {
                // Use selection in master image.

                if ( this.bitmap_stable != null ) {
                    refpointslocal = new Double[division, division][];

                    AnalyzeHistogramLocal( this.bitmap_stable, ref refpointslocal, channel );

                } else {
                    this.label_info.Text = "No master image set.";
                    return;
                }
            }

            Double[,][] temppointslocal = new Double[division, division][];
            AnalyzeHistogramLocal( this.bitmap_current, ref temppointslocal, channel );

            Double[,][] slopes = new Double[division, division][];

            // Slopes are worked out per cell exactly as in MatchLevelsGlobal: reference section
            // width over current section width, or 1 where the current section has zero width.
            for ( Int32 cy = 0; cy < division; cy++ ) {
                for ( Int32 cx = 0; cx < division; cx++ ) {
                    slopes[cx, cy] = new Double[number - 1];

                    for ( Int32 i = 0; i < number - 1; i++ ) {
                        Double difference = temppointslocal[cx, cy][i + 1] - temppointslocal[cx, cy][i];

                        if ( difference > 0.0 ) {
                            slopes[cx, cy][i] = ( refpointslocal[cx, cy][i + 1] - refpointslocal[cx, cy][i] ) / difference;
                        } else {
                            slopes[cx, cy][i] = 1.0;
                        }
                    }
                }
            }

            Rectangle rectangle = new Rectangle( 0, 0, this.xsize, this.ysize );
            BitmapData bitmapdata = this.bitmap_current.LockBits( rectangle, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb );

            // Cell sizes are fractional and match the edges AnalyzeHistogramLocal used, up to
            // integer rounding. They convert pixel positions into grid coordinates in which the
            // centre of cell c lies at c.
            Double cellwidth = ( this.selection_x2 - this.selection_x1 ) / ( Double ) division;
            Double cellheight = ( this.selection_y2 - this.selection_y1 ) / ( Double ) division;
            Double[] errors = new Double[3];
            Double x = 0;

            for ( Int32 y = this.selection_y1; y < this.selection_y2; y++ ) {
                errors[0] = 0;
                errors[1] = 0;
                errors[2] = 0;

                // The two cell rows whose centres lie around this row, and the weight of the lower.
                Double fy = ( y - this.selection_y1 + 0.5 ) / cellheight - 0.5;
                // Take a selection 300 rows high with division 3, so cells are 100 high. Row 175
                // gives fy = 1.255, cells 1 and 2, and weight 0.255 on cell 2. Row 10 gives fy =
                // -0.395, clamped to cell 0 with weight 0. In the last half cell cy2 equals cy1,
                // so edge rows use a single cell's curve.
                Int32 cy1 = Math.Max( 0, Math.Min( division - 1, ( Int32 ) Math.Floor( fy ) ) );
                Int32 cy2 = Math.Min( division - 1, cy1 + 1 );
                Double wy = Math.Max( 0.0, Math.Min( 1.0, fy - cy1 ) );

                Byte* p = ( Byte* ) bitmapdata.Scan0 + y * bitmapdata.Stride + this.selection_x1 * 4;  // for 32bppArgb, 32 = 4 * 8, a multiple of 8

                for ( Int32 x2 = this.selection_x1; x2 < this.selection_x2; x2++ ) {
                    if ( channel == CHANNEL_LIGHTNESS ) {
                        x = ( 0.3f  * p[2] + 0.59f * p[1] + 0.11f * p[0] );

                    } else if ( channel == CHANNEL_AVERAGE ) {
                        x = ( 0.3333333f * p[2] + 0.3333333f * p[1] + 0.3333333f * p[0] );

                    } else {
                        // With channel 2, 3 or 4, 4 - channel picks byte 2, 1 or 0, which is the
                        // red, green or blue byte of a BGRA pixel.
                        x = p[4 - channel];     // channel 2, 3, 4 is R, G, B
                    }

                    // Same centre-based position and clamping as for rows, applied across the row.
                    Double fx = ( x2 - this.selection_x1 + 0.5 ) / cellwidth - 0.5;
                    Int32 cx1 = Math.Max( 0, Math.Min( division - 1, ( Int32 ) Math.Floor( fx ) ) );
                    Int32 cx2 = Math.Min( division - 1, cx1 + 1 );
                    Double wx = Math.Max( 0.0, Math.Min( 1.0, fx - cx1 ) );

                    Double newvalue = 0.0;

                    // Each of the four cells maps x by its own curve, as MatchLevelsGlobal does with
                    // its one curve, weighted by its nearness.
                    for ( Int32 k = 0; k < 4; k++ ) {
                        // k runs over the four corners: bit 0 of k picks the left or right cell,
                        // and k < 2 picks the upper or lower one. The weights (1 - wx)(1 - wy),
                        // wx(1 - wy), (1 - wx)wy and wx times wy add up to 1, so the blend of four
                        // curves stays in the same units as one curve.
                        Int32 cx = ( k & 1 ) == 0 ? cx1 : cx2;
                        Int32 cy = k < 2 ? cy1 : cy2;
                        Double weight = ( ( k & 1 ) == 0 ? 1 - wx : wx ) * ( k < 2 ? 1 - wy : wy );
                        Double[] temppoints = temppointslocal[cx, cy];
                        // Each cell is searched in its own breakpoints, so the four curves may use
                        // different sections for the same pixel value.
                        Int32 xbindex = FindSection( ( Int32 ) ( x * histogram_div ), ref temppoints );

                        newvalue += weight * ( refpointslocal[cx, cy][xbindex] / histogram_div + slopes[cx, cy][xbindex] * ( x - temppoints[xbindex] / histogram_div ) );
                    }

                    Double multiplier = 1.0;

                    if ( x > 0.0 ) {
                        multiplier = newvalue / x;
                    }

                    // Bytes 0, 1, 2 are B, G, R; luminance modes change all three, modes 2 to 4
                    // only their own, with the rounding error carried along the row.
                    for ( Int32 b = 0; b < 3; b++ ) {
                        // b indexes both the byte and its carry, so each colour keeps its own
                        // rounding remainder along the row, as the three error variables do in
                        // MatchLevelsGlobal.
                        if ( channel <= CHANNEL_AVERAGE || channel == 4 - b ) {
                            Double value = multiplier * p[b] + errors[b];
                            if ( value > 255.0 ) {
                                value = 255.0;
                            }
                            if ( value < 0.0 ) {
                                value = 0.0;
                            }

                            Double newvalue2 = Math.Round( value );
                            p[b] = ( Byte ) newvalue2;
                            errors[b] = value - newvalue2;
                        }
                    }

                    p += 4; // for 32bppArgb, 32 = 4 * 8, a multiple of 8
                }
            }

            this.bitmap_current.UnlockBits( bitmapdata );
            this.pictureBox.Refresh();

            SetChanges( this.changes + 1 );
            this.label_info.Text = "Changed levels.";
        }

        /// <summary>
        /// Works on a new copy of bitmap_current and shows it, leaving bitmap_current unchanged.
        /// The copy stays in bitmap_temp, where OpenLevels takes it when the dialog is confirmed.
        /// The average channel is always used, so all three bytes of each pixel are scaled.
        /// </summary>
        public void UpdateLevelsPreview() {
            this.bitmap_temp = new Bitmap( this.bitmap_current );
            ApplyLevels( this.bitmap_temp, CHANNEL_AVERAGE );
            this.pictureBox.Image = this.bitmap_temp;
            this.pictureBox.Refresh();
        }

        /// <summary>
        /// Applies the dialog's curve in place only if it differs from the defaults 0, 128 and 255,
        /// which give a curve close to identity. With no levels form created yet, nothing is
        /// changed and a message is shown.
        /// </summary>
        public void AdjustLevelsOfCurrent() {
            if ( this.formlevels != null &&
                ( this.formlevels.numericUpDown_min.Value > 0 ||
                this.formlevels.numericUpDown_mid.Value != 128 ||
                this.formlevels.numericUpDown_max.Value < 255 ) )
            {
                ApplyLevels( this.bitmap_current, CHANNEL_AVERAGE );
                this.pictureBox.Refresh();
                SetChanges( this.changes + 1 );
            }
            else {
                this.label_info.Text = "The setting of level adjustment is still default.";
            }
        }

        /**
         * The unsafe pointer stuff works several times faster than the safe alternatives.
         */

        public unsafe void ApplyLevels( Bitmap bitmap, Int32 channel ) {
            // Creates the levels form on first use, so its three controls can be read even before
            // the dialog has been shown.
            if ( this.formlevels == null ) {
                this.formlevels = new Form_levels();
                this.formlevels.Owner = this;
            }

            Double x2 = ( Single ) this.formlevels.numericUpDown_min.Value;
            Double y2 = ( Single ) this.formlevels.numericUpDown_mid.Value;
            Double z2 = ( Single ) this.formlevels.numericUpDown_max.Value;

            // Constants for quadratic curve.

            Double denominator = 2.0 * ( x2 - y2 ) * ( x2 - z2 ) * ( y2 - z2 );
            // n, m and p are the coefficients of the quadratic f with f(min) = 0, f(mid) = 0.5 and
            // f(max) = 1, and the output is 255 times f. For the defaults 0, 128 and 255, this
            // maps 0 to 0, 128 to 127.5 and 255 to 255, close to identity. The three values must
            // all differ, or the denominator is zero.
            Double n = ( x2 - 2.0*y2 + z2 ) / denominator;
            Double m = -( x2*x2 - 2.0*y2*y2 + z2*z2 ) / denominator;
            Double p = x2 * ( 2.0*x2*y2 - x2*z2 - 2.0*y2*y2 + z2*z2 ) / denominator;

            // x3 is the position of the parabola's vertex, -m / 2n, about -16128 for the defaults.
            // The warning is shown when x3 lies strictly between 0 and 1, and the image is
            // processed either way.
            Double x3 = - m / 2.0 / n;

            if ( x3 > 0.0 && x3 < 1.0 ) {
                this.formlevels.label_info.Text = "The adjustment curve is too weird! =(";
            } else {
                this.formlevels.label_info.Text = "The adjustment curve is fine.";
            }

            Int32 xmax = bitmap.Width;
            Int32 ymax = bitmap.Height;
            Rectangle rectangle = new Rectangle( 0, 0, xmax, ymax );
            BitmapData bitmapdata = bitmap.LockBits( rectangle, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb );

            // The pointer walks the whole bitmap without resetting per row. With 4-byte pixels the
            // rows are contiguous, width times 4 bytes each, so p2 += 4 moves from the last pixel
            // of one row to the first pixel of the next.
            Byte* p2 = ( Byte* ) bitmapdata.Scan0;

            Double error_r = 0;
            Double error_g = 0;
            Double error_b = 0;
            Double x4 = 0;

            // Rounding carries restart at each row, as in the match methods.
            for ( Int32 y = 0; y < ymax; y++ ) {
                error_r = 0;
                error_g = 0;
                error_b = 0;

                for ( Int32 x = 0; x < xmax; x++ ) {
                    if ( channel == CHANNEL_LIGHTNESS ) {
                        x4 = ( 0.3f  * p2[2] + 0.59f * p2[1] + 0.11f * p2[0] );

                    } else if ( channel == CHANNEL_AVERAGE ) {
                        x4 = ( 0.3333333f * p2[2] + 0.3333333f * p2[1] + 0.3333333f * p2[0] );

                    } else if ( channel == CHANNEL_R ) {
                        x4 = p2[2];

                    } else if ( channel == CHANNEL_G ) {
                        x4 = p2[1];

                    } else {
                        x4 = p2[0];     // more efficient than Convert.ToDouble()
                    }

                    // The curve takes the chosen value x4 in 0 to 255 units, and its output is
                    // clamped to 0..255 before being turned into a per-pixel factor.
                    Double newvalue = 255.0 * ( n * x4 * x4 + m * x4 + p );

                    if ( newvalue < 0.0 ) {
                        newvalue = 0.0;
                    }
                    if ( newvalue > 255.0 ) {
                        newvalue = 255.0;
                    }

                    Double multiplier = 1.0;

                    // A black pixel keeps factor 1, so pure black stays black whatever the
                    // settings. Every other pixel has its selected bytes scaled with the row's
                    // rounding carry.
                    if ( x4 > 0.0 ) {
                        multiplier = newvalue / x4;
                    }

                    Double newvalue2;

                    if ( channel <= CHANNEL_AVERAGE || channel == CHANNEL_B ) {         // 5 undefined, possible use later
                        Double value = multiplier * p2[0];   // unrounded old value
                        value += error_b;
                        if ( value > 255.0 ) {
                            value = 255.0;
                        }
                        if ( value < 0.0 ) {
                            value = 0.0;
                        }

                        newvalue2 = Math.Round( value );
                        p2[0] = ( Byte ) newvalue2;
                        error_b = value - newvalue2;
                    }

                    if ( channel <= CHANNEL_AVERAGE || channel == CHANNEL_G ) {
                        Double value = multiplier * p2[1];
                        value += error_g;
                        if ( value > 255.0 ) {
                            value = 255.0;
                        }
                        if ( value < 0.0 ) {
                            value = 0.0;
                        }

                        newvalue2 = Math.Round( value );
                        p2[1] = ( Byte ) newvalue2;
                        error_g = value - newvalue2;
                    }

                    if ( channel <= CHANNEL_AVERAGE || channel == CHANNEL_R ) {
                        Double value = multiplier * p2[2];
                        value += error_r;
                        if ( value > 255.0 ) {
                            value = 255.0;
                        }
                        if ( value < 0.0 ) {
                            value = 0.0;
                        }

                        newvalue2 = Math.Round( value );
                        p2[2] = ( Byte ) newvalue2;
                        error_r = value - newvalue2;
                    }

                    p2 += 4; // for 32bppArgb, 32 = 4 * 8, a multiple of 8
                }
            }

            bitmap.UnlockBits( bitmapdata );

            // The main info label reports a change even when only the preview copy was processed.
            this.label_info.Text = "Changed levels.";
        }

        private void button_settings_Click( Object sender, EventArgs e ) {
            OpenSettings();
        }

        /// <summary>
        /// Shows the settings dialog modally, filled from conf and the working directory. conf is
        /// updated only on OK, and the return value is false only for Cancel, so a dialog closed
        /// with any other result returns true without storing anything.
        /// </summary>
        private Boolean OpenSettings() {
            Boolean returnvalue = true;
            Form_settings form = new Form_settings();
            form.Owner = this;

            form.textBox_projectpath.Text = Directory.GetCurrentDirectory();
            form.checkBox_autosave.Checked = this.conf.autosave;
            form.checkBox_keepundo.Checked = this.conf.keepundofiles;
            form.checkBox_autosavealt.Checked = this.conf.autosavealt;
            form.checkBox_subfolder.Checked = this.conf.subfolder;

            DialogResult result = form.ShowDialog( this );
            
            if ( result == DialogResult.OK ) {
                this.conf.autosave = form.checkBox_autosave.Checked;
                this.conf.keepundofiles = form.checkBox_keepundo.Checked;
                this.conf.autosavealt = form.checkBox_autosavealt.Checked;
                this.conf.subfolder = form.checkBox_subfolder.Checked;
            }

            if ( result == DialogResult.Cancel ) {
                returnvalue = false;
            }

            return returnvalue;
        }

        /// <summary>
        /// Opens the levels dialog on a working copy and passes it the histogram of the whole
        /// current image. On OK the copy replaces bitmap_current and the old image becomes the
        /// single undo step.
        /// </summary>
        private Boolean OpenLevels() {
            if ( this.formlevels == null ) {
                this.formlevels = new Form_levels();
                this.formlevels.Owner = this;
            }

            this.bitmap_temp = new Bitmap( this.bitmap_current );

            Int32[] histogram = new Int32[histogram_max];

            CreateHistogram( this.bitmap_temp, 0, 0, this.xsize, this.ysize, CHANNEL_AVERAGE, ref histogram );

            // Folds the fine histogram into one count per 8-bit level. An entry is zeroed at the
            // first bin of its group and then sums histogram_div bins, so entry 3 holds bins 3 x
            // histogram_div to 4 x histogram_div - 1.
            for ( Int32 i = 0; i < histogram_max; i++ ) {
                if ( i % histogram_div == 0 ) {
                    this.formlevels.histogram_values[i / histogram_div] = 0;
                }

                this.formlevels.histogram_values[i / histogram_div] += histogram[i];
            }

            this.formlevels.UpdateHistogramValues();

            // A preview is prepared here only when min or max differ from their defaults; a
            // changed mid on its own does not trigger it.
            if ( this.formlevels.numericUpDown_min.Value > 0 || this.formlevels.numericUpDown_max.Value < 255 ) {
                UpdateLevelsPreview();
            }

            DialogResult result = this.formlevels.ShowDialog( this );
            
            if ( result == DialogResult.OK ) {
                // The previous undo bitmap is disposed and bitmap_current becomes the new undo
                // image, while bitmap_temp, the working copy, becomes current. Only one undo step
                // is kept.
                this.bitmap_undo?.Dispose();
                this.bitmap_undo = this.bitmap_current;
                this.bitmap_current = this.bitmap_temp;
                SetChanges( this.changes + 1 );
                return true;
            }
            if ( result == DialogResult.Cancel ) {
                // Cancel only puts bitmap_current back on screen, removing the preview from view.
                // Any other result returns false without doing so.
                this.pictureBox.Image = this.bitmap_current;
                this.pictureBox.Refresh();
                return false;
            }
            return false;
        }

        /// <summary>
        /// Changing the levels source drops both stored master breakpoint sets.
        /// </summary>
        private void comboBox_levelsfrom_SelectedIndexChanged( Object sender, EventArgs e ) {
            this.masterpointsglobal = null;
            this.masterpointslocal = null;
        }

        /// <summary>
        /// A different channel measures different values, so the stored master breakpoints are
        /// dropped.
        /// </summary>
        private void comboBox_levelschannel_SelectedIndexChanged( Object sender, EventArgs e ) {
            this.masterpointsglobal = null;
            this.masterpointslocal = null;
        }

        /// <summary>
        /// The point count is the length of each breakpoint array, so stored arrays no longer fit
        /// and are dropped.
        /// </summary>
        private void numericUpDown_points_ValueChanged( Object sender, EventArgs e ) {
            this.masterpointsglobal = null;
            this.masterpointslocal = null;
        }

        /// <summary>
        /// The grid size is the shape of the local breakpoint array, so the stored master
        /// breakpoints are dropped.
        /// </summary>
        private void numericUpDown_grid_ValueChanged( Object sender, EventArgs e ) {
            this.masterpointsglobal = null;
            this.masterpointslocal = null;
        }

        private void button_setlevels_Click(Object sender, EventArgs e) {
            OpenLevels();
        }

        /// <summary>
        /// Builds an in-memory cursor image with a circle outline whose pixels alternate between
        /// two values. The canvas is 2 * radius rounded up to the next multiple of 32 strictly
        /// above it, limited to 224. Radius 20 gives 40 and a 64 canvas, radius 16 gives exactly 32
        /// and also a 64 canvas, and any diameter of 224 or more gets 224.
        /// </summary>
        public Byte[] CreateCursorByteArrayCircle( Int32 radius ) {
            // Calculate suitable cursor size.

            Int32 cursize = 2 * radius;
            Int32 size;
            if ( cursize < 32 ) {
                size = 32;

            } else if ( cursize < 64 ) {
                size = 64;

            } else if ( cursize < 96 ) {
                size = 96;

            } else if ( cursize < 128 ) {
                size = 128;

            } else if ( cursize < 160 ) {
                size = 160;

            } else if ( cursize < 192 ) {
                size = 192;

            } else if ( cursize < 224 ) {
                size = 224;

            } else {
                size = 224; // maximum size supported in this program
            }

            Byte[] curdata = CreateCursorByteArray( size, size );

            // The bit map goes through (size * size / 8) bytes twice.

            Int32 cplanesize = ( size * size ) / 8;
            {
                // Local function that uses size and curdata from the enclosing method. Coordinates
                // outside the canvas are ignored, which clips circles larger than the canvas.
                void SetBit( Int32 sx, Int32 sy, Int32 val ) {
                    if ( sx < 0 ) {
                        return;
                    }

                    if ( sy < 0 ) {
                        return;
                    }

                    if ( sx >= size ) {
                        return;
                    }

                    if ( sy >= size ) {
                        return;
                    }

                    // Intel byte order.

                    Int32 offset1 = sx + sy * size;
                    // Pixels are numbered row by row and packed eight per byte with the leftmost
                    // pixel in the highest bit, so pixel 10 of row 0 is in byte 1 with mask 128 >>
                    // 2 = 32.
                    Int32 offset2 = offset1 / 8;
                    Int32 offset3 = offset1 % 8;

                    Byte tempbyte = ( Byte ) ( 128 >> offset3 );

                    // & 1 = one, & 2 = inverted screen pixel.

                    if ( ( val & 1 ) > 0 ) {
                        // Bits can only be cleared here, never set. Value bit 1 clears the pixel
                        // in the plane starting at cheadersize - 4, and value bit 2 clears it in
                        // the plane cplanesize bytes further on.
                        curdata[cheadersize - 4 + offset2] &= ( Byte ) ~tempbyte;
                    }

                    if ( ( val & 2 ) > 0 ) {
                        curdata[ cheadersize + cplanesize - 4 + offset2] &= ( Byte ) ~tempbyte;
                    }
                }

                // Draw a circle using Bresenham's algorithm.

                Int32 x0 = size / 2 - 1;     // circle center
                // The centre sits one pixel above and to the left of the canvas middle, for
                // example 31, 31 on a 64 canvas.
                Int32 y0 = size / 2 - 1;
                Int32 radius2 = radius * radius;

                Int32 xdiff = 0;
                Int32 ydiff = -radius;

                Int32 E_xstep = 1;
                Int32 E_ydiff = 1;

                Boolean done = false;

                Int32 xor_value = 1; // & 1 = one, & 2 = inverted screen pixel.

                // Walks the circle from its top point, each step moving one pixel in x or in y,
                // whichever leaves x² + y² closer to radius². For radius 10 the first step
                // compares errors of 1 and -19 and moves in x.
                while ( !done ) {
                    SetBit( x0 + xdiff, y0 + ydiff, xor_value );
                    // The value alternates 1, 3, 1 and so on, so consecutive outline pixels clear
                    // the first plane only and both planes in turn.
                    xor_value = 4 - xor_value;

                    Int64 Ea = ( xdiff + E_xstep ) * ( xdiff + E_xstep ) + ydiff * ydiff - radius2;
                    Int64 Eb = xdiff * xdiff + ( ydiff + E_ydiff ) * ( ydiff + E_ydiff ) - radius2;

                    if ( Math.Abs( Ea ) < Math.Abs( Eb ) ) {
                        xdiff += E_xstep;

                    } else {
                        ydiff += E_ydiff;
                    }

                    // 8-connectivity fix.

                    if ( xdiff == 0 ) {
                        // Crossing the vertical axis reverses the y direction and crossing the
                        // horizontal axis reverses the x direction, which carries the walk through
                        // all four quadrants.
                        E_ydiff = -E_ydiff;
                    }

                    if ( ydiff == 0 ) {
                        E_xstep = -E_xstep;
                    }

                    // Dirty, but works.

                    if ( xdiff == 0 && ydiff == -radius ) {
                        // The walk ends when it is back at the top point it started from.
                        done = true;
                    }
                }
            }

            return curdata;
        }

        /// <summary>
        /// Allocates a buffer of cheadersize header bytes plus two monochrome planes of cxsize x
        /// cysize / 8 bytes each, 512 bytes each for 64 x 64. It then writes the header bytes that
        /// depend on the size and fills every byte from 62 onward with 255. Two-byte values are
        /// written low byte first.
        /// </summary>
        public Byte[] CreateCursorByteArray( Int32 cxsize, Int32 cysize ) {
            UInt32 cplanesize = ( UInt32 ) ( cxsize * cysize ) / 8;     // monochrome plane size in bytes
            UInt32 csize = cheadersize + 2 * cplanesize;                // header plus monochrome planes
            Byte[] curdata = new Byte[csize];

            {
                if ( cxsize >= 256 ) {
                    // The clamp comes after the buffer has been sized, so it only changes the size
                    // bytes written into the header.
                    cxsize = 255;
                }

                // Intel byte order.

                curdata[2] = 1;
                curdata[4] = 1;
                curdata[6] = ( Byte ) cxsize;
                curdata[7] = ( Byte ) cysize;
                curdata[10] = ( Byte )( cxsize / 2 - 1 );
                curdata[12] = ( Byte )( cysize / 2 - 1 );
                curdata[14] = 48;
                curdata[15] = ( Byte )( 2 * cplanesize / 256 );
                curdata[18] = 22;     // Shouldn't be here if cheadersize is changed from 70.
                curdata[22] = 40;

                curdata[26] = ( Byte ) ( cxsize & 255 );
                curdata[27] = ( Byte ) ( cxsize >> 8 );
                curdata[30] = ( Byte ) ( cysize * 2 & 255 );
                curdata[31] = ( Byte ) ( cysize * 2 >> 8 );
                curdata[34] = 1;
                curdata[36] = 1;
                curdata[42] = ( Byte ) ( cplanesize & 255 );
                curdata[43] = ( Byte ) ( cplanesize >> 8 );
                curdata[54] = 1;
                curdata[58] = 1;

                for ( UInt32 i = 62; i < csize; i++ ) {
                    curdata[i] = 255;
                }
            }

            return curdata;
        }

        /**
         * Clean up any resources being used.
         */
        protected override void Dispose( Boolean disposing ) {
            // Shutdown work runs only on an explicit dispose with components present. Unsaved
            // changes are saved when autosave is on, then the window state and level settings are
            // copied into conf and written with SaveXMLConfig. All of this happens before
            // base.Dispose, while the controls still hold their values.
            if ( disposing && ( components != null ) ) {
                if ( this.conf.autosave && this.changes > 0 ) {
                    SaveCurrentImage();
                }

                this.conf.windowstate = this.WindowState;

                this.conf.levelssource = this.comboBox_levelsfrom.SelectedIndex;
                this.conf.levelschannel = this.comboBox_levelschannel.SelectedIndex;
                this.conf.levelspoints = ( Int32 ) this.numericUpDown_points.Value;
                this.conf.levelsdivision = ( Int32 ) this.numericUpDown_grid.Value;

                this.conf.SaveXMLConfig();

                components.Dispose();
            }
            base.Dispose( disposing );
        }
    }
}

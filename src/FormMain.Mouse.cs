/*
 * Handles the main form's button, label and picture-box mouse events. Parameter labels cycle
 * through fixed value ladders on left or right click, the wheel zooms around the pointer, and
 * right-drag scrolls the panel. A left-drag clones pixels from a sample image into bitmap_current
 * through a round brush with a soft edge. MouseDown snapshots bitmap_current into bitmap_undo.
 * Each MouseMove in a drag rebuilds the image from that snapshot, so the stroke reflects only the
 * offset from the press point, not an accumulated trail. MouseUp either records the drag as action
 * 3, or calls PlaceBrush for a plain click and records action 1.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Telvetia
{
	public partial class FormMain : Form
	{
		private void button_save_Click(object sender, EventArgs e)
		{
			// Saving happens only when changes is positive, and the undo files are rescanned right
			// after the save.
			if (changes > 0) {
				SaveCurrentImage();
				ScanLocalUndoFiles();
				return;
			}
			label_info.Text = "There are no changes to save.";
		}

		private void button_Undo_Click(object sender, EventArgs e)
		{
			Undo();
		}

		private void FormMain_Load(object sender, EventArgs e)
		{

		}

		private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
		{

		}

		private void textBox_number_TextChanged(object sender, EventArgs e)
		{
			int v;
			if (Int32.TryParse(textBox_number.Text, out v)) {
				// The box is one-based and SetPos takes a zero-based index, so entering 1 selects
				// position 0; non-numeric text is ignored.
				SetPos(v - 1);
			}
		}

		private void button_search_Click(object sender, EventArgs e)
		{
			FindSuspicious();
		}

		private void button_seekleft_Click(object sender, EventArgs e)
		{
			SeekPrev();
		}

		private void button_seekright_Click(object sender, EventArgs e)
		{
			SeekNext();
		}

		private void label_limit_Click(object sender, EventArgs e)
		{
			MouseEventArgs me = (MouseEventArgs)e;
            // Left click doubles limit and right click halves it, wrapping at both ends: starting
            // from 5 it runs 5, 10, 20, 40, then 80 wraps to 5, and halving 5 gives 2, which wraps
            // to 40.
            if (me.Button == MouseButtons.Left)
            {
                limit *= 2;
                if (limit > 40) {
                    limit = 5;
                }
            }
            if (me.Button == MouseButtons.Right)
            {
                limit /= 2;
                if (limit < 5)
                {
                    limit = 40;
                }
            }
            label_limit.Text = "L" + limit.ToString();
        }

		private void label_distance_Click(object sender, EventArgs e)
		{
			MouseEventArgs me = (MouseEventArgs)e;
			// Same ladder for neighbourhood: 4, 8, 16, 32, 64, with doubling past 64 wrapping to 4
			// and halving below 4 wrapping to 64.
			if (me.Button == MouseButtons.Left) {
				neighbourhood *= 2;
				if (neighbourhood > 64) {
					neighbourhood = 4;
				}
			}
			if (me.Button == MouseButtons.Right) {
				neighbourhood /= 2;
				if (neighbourhood < 4) {
					neighbourhood = 64;
				}
			}
			label_distancem.Text = "D" + neighbourhood.ToString();
		}

		private void label_extreme_Click(object sender, EventArgs e)
		{
			MouseEventArgs me = (MouseEventArgs)e;
			// extreme steps through 0 to 5 and wraps at both ends.
			if (me.Button == MouseButtons.Left) {
				extreme++;
				if (extreme > 5) {
					extreme = 0;
				}
			}
			if (me.Button == MouseButtons.Right) {
				extreme--;
				if (extreme < 0) {
					extreme = 5;
				}
			}
			// Each step halves extreme_value: 0 gives 128, 3 gives 16, 5 gives 4.
			extreme_value = 128 >> extreme;
			label_extreme.Text = "E" + extreme.ToString();
		}

		private void label_size_Click(object sender, EventArgs e)
		{
			MouseEventArgs me = (MouseEventArgs)e;
			if (me.Button == MouseButtons.Left) {
				suspicious_size++;
				if (suspicious_size > 4) {
					suspicious_size = 1;
				}
			}
			if (me.Button == MouseButtons.Right) {
				suspicious_size--;
				if (suspicious_size < 1) {
					suspicious_size = 4;
				}
			}
			// Sizes 1 to 4 map to powers of five: 1 gives 1, 2 gives 5, 3 gives 25, 4 gives 125.
			suspicious_size_limit = (int)Math.Pow(5, (suspicious_size - 1));
			label_size.Text = "S" + suspicious_size.ToString();
		}

		private void checkBox_stretch_CheckedChanged(object sender, EventArgs e)
		{
			// no scroll needed anymore, since the image changes size
			ResetCoords();
			if (checkBox_stretch.Checked) {
				pictureBox.Dock = DockStyle.Fill;
			} else {
				pictureBox.Dock = DockStyle.None;
			}
			// ResetCoords runs both before and after the Dock switch, so it is applied to the
			// layout on each side of the change.
			ResetCoords();
		}

		private void FormMain_SizeChanged(object sender, EventArgs e)
		{
			ResetCoords();
		}

		private void pictureBox_MouseWheel(object sender, MouseEventArgs e)
		{
			if (pictureBox.Image != null) {
				System.Drawing.Point rp = e.Location;
				// A positive delta (wheel up) lowers zoom by one and a negative one raises it,
				// both anchored at the picture coordinate under the pointer; marking the event
				// handled keeps it from going on to default wheel handling.
				System.Drawing.Point p = PictureCoords(rp);
				if (e.Delta > 0) {
					SetZoom(zoom - 1, false, p.X, p.Y);
				}
				if (e.Delta < 0) {
					SetZoom(zoom + 1, false, p.X, p.Y);
				}
			}
			((HandledMouseEventArgs)e).Handled = true;
		}

		unsafe private void pictureBox_MouseMove(object sender, MouseEventArgs e)
		{
			System.Drawing.Point rp = e.Location;
			System.Drawing.Point p = PictureCoords(rp);
			label_pos.Text = e.X + " x " + e.Y;
			// Picture coordinates are appended only once imageRatio is positive.
			if (imageRatio > 0) {
				label_pos.Text = label_pos.Text + " / " + p.X + " x " + p.Y;
			}

			if (pictureBox.Image != null) {
				// While the alternate bitmap is shown and both maps exist, the readout shows the
				// two map values at the pixel instead of its colour; the bounds checks keep the
				// indexing inside the image.
				if (pictureBox.Image == bitmap_alt && unsafemap != null && goodmap != null) {
					if (p.X >= 0 && p.X < pictureBox.Image.Width && p.Y >= 0 && p.Y < pictureBox.Image.Height) {
						label_pos.Text = label_pos.Text + " / E " + unsafemap[p.X, p.Y] + " / G " + goodmap[p.X, p.Y];
					}
				} else {
					if (p.X >= 0 && p.X < pictureBox.Image.Width && p.Y >= 0 && p.Y < pictureBox.Image.Height) {
						System.Drawing.Color clr = ((Bitmap)pictureBox.Image).GetPixel(p.X, p.Y);
						label_pos.Text = label_pos.Text + " / " + clr.R + " " + clr.G + " " + clr.B;
					}
				}
			}

			if (pictureBox.Cursor == cursors[107]) {
				// foundcursor suppresses exactly one SetCursor call: the first move after it is
				// set just clears it.
				if (foundcursor) {
					foundcursor = false;
				} else {
					SetCursor();
				}
			}

			if (e.Button == MouseButtons.Right) {
				// The offset is measured from the last position seen without the right button,
				// which stays fixed while the button is held. Any move beyond 4 pixels on either
				// axis adds that offset to the current scroll values, clamped to the scroll
				// ranges.
				int dx = last_right_mouse_x - e.X;
				int dy = last_right_mouse_y - e.Y;
				if (Math.Abs(dx) > 4 || Math.Abs(dy) > 4) {
					int newx = panelPicture.HorizontalScroll.Value + dx;
					if (newx < panelPicture.HorizontalScroll.Minimum) {
						newx = panelPicture.HorizontalScroll.Minimum;
					}
					if (newx >= panelPicture.HorizontalScroll.Maximum) {
						newx = panelPicture.HorizontalScroll.Maximum;
					}
					int newy = panelPicture.VerticalScroll.Value + dy;
					if (newy < panelPicture.VerticalScroll.Minimum) {
						newy = panelPicture.VerticalScroll.Minimum;
					}
					if (newy >= panelPicture.VerticalScroll.Maximum) {
						newy = panelPicture.VerticalScroll.Maximum;
					}
					panelPicture.AutoScrollPosition = new System.Drawing.Point(newx, newy);
				}
				return;
			}
            last_right_mouse_x = e.X;
            last_right_mouse_y = e.Y;
			
			if (mousedown) {
				// check if dragged
				if (Math.Abs(e.X - mousedownx) > dragmin || Math.Abs(e.Y - mousedowny) > dragmin || dragged) {
					if (!dragged) {
						dragged = true;
						Cursor.Hide();
					}
					System.Drawing.Point rp2 = PictureCoords(new System.Drawing.Point(e.X, e.Y));

					if (bitmap_current == null) { return; }
					if (bitmap_undo == null) { return; }

					Rectangle rect = new Rectangle(0, 0, xsize, ysize);
					// The undo snapshot is the default sample. Source A loads the previous file
					// and source B the next one on first use. The stroke is abandoned if that
					// image is missing or differs in size, because the flat offsets below assume
					// equal dimensions.
					Bitmap sample = bitmap_undo;
					if (comboBox_blend.SelectedIndex == BLEND_SOURCE_A) {    // previous image
						if (bitmap_prev == null && pos > 0) {
							bitmap_prev = new Bitmap(fileArray[pos - 1]);
						}
						if (bitmap_prev == null) { return; }
						if (bitmap_prev.Width != xsize || bitmap_prev.Height != ysize) { return; }
						sample = bitmap_prev;
					}
					if (comboBox_blend.SelectedIndex == BLEND_SOURCE_B) {    // next image
						if (bitmap_next == null && pos < fileArray.Length - 1) {
							bitmap_next = new Bitmap(fileArray[pos + 1]);
						}
						if (bitmap_next == null) { return; }
						if (bitmap_next.Width != xsize || bitmap_next.Height != ysize) { return; }
						sample = bitmap_next;
					}

					// copy undo to current
					bitmap_current.Dispose();
					// Restarting from the snapshot on every move keeps repeated moves from
					// stacking their edits.
					bitmap_current = new Bitmap(bitmap_undo);
					pictureBox.Image = bitmap_current;
					label_viewing.Text = TXT_CURRENT;

					byte* ptr = null;
					byte* ptr2 = null;
					BitmapData bitmapData_current = null;
					BitmapData bitmapData_sample = null;

					int dy = 0;
					long off2 = 0;

					// Locked ReadWrite, as it is written through the pointer. The 4-byte stride
					// assumes 32bpp rows with no padding, which holds for Format32bppArgb.
					bitmapData_current = bitmap_current.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
					ptr = (byte*)bitmapData_current.Scan0;

					System.Drawing.Point ro = PictureCoords(new System.Drawing.Point(mousedownx, mousedowny));
					
					// Example: press at (100,50) and pointer at (110,50) give dx = -10 and off2 =
					// -10, so each brushed pixel copies the sample 10 pixels to its left, dragging
					// the press-point content under the pointer.
					int dx = -rp2.X + ro.X;
					dy = -rp2.Y + ro.Y;
					off2 = dx + dy * xsize;
					
					bitmapData_sample = sample.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
					ptr2 = (byte*)bitmapData_sample.Scan0;

					// The brush's bounding square is clamped to the image edges before the
					// per-pixel distance test.
					int bx1 = rp2.X - brush;
					int bx2 = rp2.X + brush;
					if (bx1 < 0) { bx1 = 0; }
					if (bx2 >= xsize) { bx2 = xsize - 1; }

					int by1 = rp2.Y - brush;
					int by2 = rp2.Y + brush;
					if (by1 < 0) { by1 = 0; }
					if (by2 >= ysize) { by2 = ysize - 1; }

					// Inside half the brush radius the sample is copied outright; beyond it the
					// sample fades linearly into the existing pixel. Example with brush 10:
					// radius2 is 5, d = 7.5 gives rest 0.5 (an even mix), and d = 10 gives rest 1,
					// which keeps the current pixel.
					double radius2 = brush / 2.0;

					for (int y = by1; y <= by2; y++) {
						for (int x = bx1; x <= bx2; x++) {
							double d = ((x - rp2.X) * (x - rp2.X)) + ((y - rp2.Y) * (y - rp2.Y));
							d = Math.Sqrt(d);
							if (d <= brush) {
								long off = x + y * xsize;
								int r2 = 0;
								int g2 = 0;
								int b2 = 0;
								// The source index is checked only against the whole buffer; when
								// it falls outside, r2, g2 and b2 stay zero and black is written.
								if (((off + off2) >= 0) && ((off + off2) < (xsize * ysize)) && ptr2 != null) {
								// In 32bpp ARGB memory the bytes run B, G, R, A, so offsets 2, 1
								// and 0 are red, green and blue; alpha is left untouched.
								r2 = *(ptr2 + (off + off2) * 4 + 2);
								g2 = *(ptr2 + (off + off2) * 4 + 1);
								b2 = *(ptr2 + (off + off2) * 4 + 0);
								}
								if (d <= radius2) {
									*(ptr + (off * 4 + 2)) = (byte)(r2);
									*(ptr + (off * 4 + 1)) = (byte)(g2);
									*(ptr + (off * 4 + 0)) = (byte)(b2);
								} else {
									double rest = d - radius2;
									rest = rest / radius2;
									if (rest > 1) { rest = 1; }
									double blend = (1 - rest) * r2 + rest * *(ptr + (off * 4 + 2));
									*(ptr + (off * 4 + 2)) = (byte)(blend);
									blend = (1 - rest) * g2 + rest * *(ptr + (off * 4 + 1));
									*(ptr + (off * 4 + 1)) = (byte)(blend);
									blend = (1 - rest) * b2 + rest * *(ptr + (off * 4 + 0));
									*(ptr + (off * 4 + 0)) = (byte)(blend);
								}
							}
						}
					}

					// Both bitmaps are unlocked before Refresh repaints the current image.
					bitmap_current.UnlockBits(bitmapData_current);
					if (bitmapData_sample != null) {
						sample.UnlockBits(bitmapData_sample);
					}
					pictureBox.Refresh();
				}
			}
		}

		private void pictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) {
				return;
			}
			
			// A left press in the picture always switches to mode 0 and shows the manual panel.
			if (comboBox_mode.SelectedIndex != 0) {
				comboBox_mode.SelectedIndex = 0;
				flowLayoutPanel_manual.Show();
				flowLayoutPanel_automatic.Hide();
			}

			mousedown = true;
			mousedownx = e.X;
			mousedowny = e.Y;
			dragged = false;

			if (bitmap_current == null) { return; }
			// The argument is true when the picture box is not currently showing bitmap_current.
			UpdateImageView(pictureBox.Image != bitmap_current);

			// keep a copy for undo
			if (bitmap_undo != null) {
				bitmap_undo.Dispose();
				bitmap_undo = null;
			}
			// The snapshot is taken before any edit of this press, and undo_changes stores the
			// change count that Undo can return to.
			bitmap_undo = new Bitmap(bitmap_current);
			undo_changes = changes;
			button_undo.Enabled = true;
		}

		private void pictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) {
				return;
			}

			mousedown = false;

			// check double click
			long m = DateTime.Now.Ticks / 10000;
			// A release within 500 ms and under 4 pixels of the previously recorded click counts
			// as a double click: the tracking moves to this point, but no brush is placed and no
			// change is counted.
			if (((m - last_left_mouse_time) < 500L) && Math.Abs(e.X - last_left_mouse_x) < 4 && Math.Abs(e.Y - last_left_mouse_y) < 4) {
				last_left_mouse_time = m;
				last_left_point2 = last_left_point;
				last_left_mouse_x = e.X;
                last_left_mouse_y = e.Y;
				last_left_point = PictureCoords(new System.Drawing.Point(last_left_mouse_x, last_left_mouse_y));
				return;
			}

			// Release checks distance again, so a drag is still detected if no MouseMove crossed
			// dragmin.
			if (Math.Abs(e.X - mousedownx) > dragmin || Math.Abs(e.Y - mousedowny) > dragmin) {
				dragged = true;
			}
			if (dragged) {
				Cursor.Show();
				// A drag is stored as action 3 with its press and release points in picture
				// coordinates.
				last_action = 3;
                System.Drawing.Point pt1 = PictureCoords(new System.Drawing.Point(mousedownx, mousedowny));
                last_action_x1 = pt1.X;
                last_action_y1 = pt1.Y;
				System.Drawing.Point pt2 = PictureCoords(new System.Drawing.Point(e.X, e.Y));
                last_action_x2 = pt2.X;
                last_action_y2 = pt2.Y;
                SetChanges(changes + 1);
				return;
            }

			System.Drawing.Point rp = PictureCoords(new System.Drawing.Point(e.X, e.Y));

			label_info.Text = rp.X + " x " + rp.Y;

			if (bitmap_current == null) { return; }
			// The click is tracked for double-click detection and counted as a change only if
			// PlaceBrush reports success.
			if (PlaceBrush(rp.X, rp.Y, true)) {
				last_left_mouse_time = m;
				last_left_point2 = last_left_point;
				last_left_mouse_x = e.X;
                last_left_mouse_y = e.Y;
                last_left_point = PictureCoords(new System.Drawing.Point(last_left_mouse_x, last_left_mouse_y));
                last_action = 1;
				last_action_x1 = rp.X;
				last_action_y1 = rp.Y;
                SetChanges(changes + 1);
            }
            pictureBox.Refresh();
		}
	}
}

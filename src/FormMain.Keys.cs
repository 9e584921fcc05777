/*
 * Handles keyboard shortcuts and navigation for the main form as it steps through an array of
 * image files, and manages zoom, brush size, undo state and layout. SetPos is the hub: it clamps
 * the new index, runs the autosaves, records the scroll position, merges the local glitch list
 * into the global one, loads the new image and disposes the cached bitmaps. ProcessCmdKey maps
 * keys onto SetPos, SetZoom, SetBrush, the seek loops and mode combo boxes; while an automatic run
 * is in progress, Escape is the only key it handles itself. SeekPrev and SeekNext call SetPos one
 * step at a time and pump messages, so an Escape can clear seek_in_progress and end the loop.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Telvetia
{
	public partial class FormMain : Form
	{
		/// <summary>
		/// Steps backward one file per pass, refreshing the picture and file name so each frame is
		/// shown. It stops when FindSuspicious returns true, pos reaches 0, or seek_in_progress is
		/// cleared by the Escape handler.
		/// </summary>
		public void SeekPrev()
		{
			this.seek_in_progress = true;
			this.seek_type = 0;
			bool found = false;
			while (!found && this.pos > 0 && this.seek_in_progress)
			{
				this.SetPos(this.pos - 1);
				this.pictureBox.Refresh();
				this.label_filename.Refresh();
				found = this.FindSuspicious();
				// Messages are pumped only when pos is a multiple of four (for example 8, 4, 0),
				// which keeps the window responsive and lets Escape be seen. While DoEvents runs,
				// other key handlers can also fire and move pos.
				if (this.pos % 4 == 0)
				{
					Application.DoEvents();
				}
			}
			// Cleared on every exit, so a later Escape reloads the image instead of only ending a
			// seek.
			this.seek_in_progress = false;
		}

		public void SeekNext()
		{
			this.seek_in_progress = true;
			this.seek_type = 0;
			bool found = false;
			// Mirrors SeekPrev and stops at the last index. With an empty fileArray the bound is
			// -1, so the loop never runs.
			while (!found && this.pos < this.fileArray.Length - 1 && this.seek_in_progress)
			{
				this.SetPos(this.pos + 1);
				this.pictureBox.Refresh();
				this.label_filename.Refresh();
				found = this.FindSuspicious();
				if (this.pos % 4 == 0)
				{
					Application.DoEvents();
				}
			}
			this.seek_in_progress = false;
		}

		public void ScanLocalUndoFiles()
		{
			// Collects files in the working directory named after the current file's base name
			// followed by ".undo" and any suffix. When none match, undoFiles becomes an empty
			// array and the button and label are left unchanged.
			this.undoFiles = Directory.GetFiles(".", Path.GetFileNameWithoutExtension(this.fileArray[this.pos]) + ".undo*");
			if (this.undoFiles.Length != 0)
			{
				this.currentundofile = 0;
				// After sorting with ReverseComparer, index 0 is whichever name that comparer puts
				// first, and Undo walks the files in this order.
				Array.Sort(this.undoFiles, new ReverseComparer());
				this.button_undo.Enabled = true;
				this.label_changes.Text = "Undo files: " + this.undoFiles.Length.ToString();
			}
		}

		public void SetCursor()
		{
			// The cursor size in screen pixels is the brush size times the zoom. At zoom 0, which
			// means half size, it is brush/2. For example, brush 10 at zoom 3 selects cursors[30],
			// while brush 50 at zoom 4 gives 200 and is capped at cursors[106].
			int cursorsize = this.brush * this.zoom;
			if (this.zoom == 0)
			{
				cursorsize = this.brush / 2;
			}
			// cursors must therefore have at least 107 entries. Brush 1 at zoom 0 gives index 0.
			if (cursorsize <= 106)
			{
				this.pictureBox.Cursor = this.cursors[cursorsize];
				return;
			}
			this.pictureBox.Cursor = this.cursors[106];
		}

		public void SetBrush(int newbrush)
		{
			// Clamps the brush to the range 1..200 before updating the label and the cursor.
			// PadLeft(2) keeps one-digit values aligned in the label.
			this.brush = newbrush;
			if (this.brush < 1)
			{
				this.brush = 1;
			}
			if (this.brush >= 200)
			{
				this.brush = 200;
			}
			this.label_brush.Text = "Brush: " + this.brush.ToString().PadLeft(2);
			this.SetCursor();
		}

		public void SetChanges(int newchanges)
		{
			// stamp_last is set to "reset" only when the count actually changes. Setting the same
			// value again keeps it.
			if (this.changes != newchanges)
			{
				this.stamp_last = "reset";
			}
			this.changes = newchanges;
			this.label_changes.Text = "Changes: " + this.changes.ToString().PadLeft(2);
			// Restarts the undo-file walk, so the next Undo that reads from files begins at the
			// first sorted file.
			this.currentundofile = 0;
		}

		public void SetPos(int newpos)
		{
			// With no files loaded the call does nothing. Otherwise the index is clamped, and
			// asking for the current index skips both the autosave and the reload.
			if (this.fileArray.Length != 0)
			{
				if (newpos < 0)
				{
					newpos = 0;
				}
				if (newpos >= this.fileArray.Length)
				{
					newpos = this.fileArray.Length - 1;
				}
				if (newpos != this.pos)
				{
					// Both autosaves run before pos changes, so they act while pos still names the
					// image being left.
					if (this.conf.autosave && this.changes > 0)
					{
						this.SaveCurrentImage();
					}
					if (this.conf.autosavealt && this.bitmap_alt != null)
					{
						this.SavePreviewImage();
					}
					// Records the scroll offset of the image being left; ScrollPosLoad puts it
					// back.
					this.ScrollPosSave();
					if (this.localglitchlist.Count > 0)
					{
						// Local glitches are appended to the global list, which is then trimmed
						// from the front to at most 200 entries. For example, 195 global plus 10
						// local gives 205, and the 5 oldest are removed.
						this.globalglitchlist.AddRange(this.localglitchlist);
						while (this.globalglitchlist.Count > 200)
						{
							this.globalglitchlist.RemoveAt(0);
						}
						this.localglitchlist.Clear();
					}
					this.pos = newpos;
					this.LoadCurrentImage();
					// The cached bitmaps are disposed and set to null after loading. Undo and
					// PressedEnter test these for null, so an in-memory undo snapshot never
					// carries over to another file.
					if (this.bitmap_prev != null)
					{
						this.bitmap_prev.Dispose();
						this.bitmap_prev = null;
					}
					if (this.bitmap_next != null)
					{
						this.bitmap_next.Dispose();
						this.bitmap_next = null;
					}
					if (this.bitmap_undo != null)
					{
						this.bitmap_undo.Dispose();
						this.bitmap_undo = null;
					}
					if (this.bitmap_average != null)
					{
						this.bitmap_average.Dispose();
						this.bitmap_average = null;
					}
					// The view is refreshed only when an alternate image was showing. Any autosave
					// of that image has already happened above.
					if (this.bitmap_alt != null)
					{
						this.bitmap_alt.Dispose();
						this.bitmap_alt = null;
						this.UpdateImageView(true);
					}
				}
			}
		}

		public void SetTotal()
		{
			if (this.fileArray.Length != 0)
			{
				this.label_total.Text = "/ " + this.fileArray.Length.ToString();
				// The stop-at control's maximum equals the file count. When the array is empty,
				// the maximum is left as it was.
				this.numericUpDown_stopat.Maximum = this.fileArray.Length;
				return;
			}
			this.label_total.Text = "/ 0";
		}

		public void SetZoom(int newzoom, bool force = false, int mcx = -1, int mcy = -1)
		{
			// Zoom 0 means half size and 1..8 are integer multiples; values outside this range are
			// clamped. The work runs only when the clamped zoom differs from the old one or force
			// is set, and it needs pictureBox.Image to be non-null.
			int oldzoom = this.zoom;
			this.zoom = newzoom;
			if (this.zoom > 8)
			{
				this.zoom = 8;
			}
			if (this.zoom < 0)
			{
				this.zoom = 0;
			}
			if (oldzoom != this.zoom || force)
			{
				this.checkBox_stretch.Checked = false;
				if (this.zoom == 0)
				{
					this.label_zoom.Text = "Zoom: 1/2";
					this.pictureBox.Width = this.pictureBox.Image.Width / 2;
					this.pictureBox.Height = this.pictureBox.Image.Height / 2;
				}
				else
				{
					this.label_zoom.Text = "Zoom: " + this.zoom.ToString();
					this.pictureBox.Width = this.pictureBox.Image.Width * this.zoom;
					this.pictureBox.Height = this.pictureBox.Image.Height * this.zoom;
					// Scroll adjustment is skipped when coming from zoom 0, because the formula
					// divides by oldzoom. It is also skipped when going to zoom 0, since that
					// branch does not reach here.
					if (oldzoom > 0)
					{
						int pivotx = this.panelPicture.ClientSize.Width / 2;
						int pivoty = this.panelPicture.ClientSize.Height / 2;
						if (mcx >= 0 && mcy >= 0)
						{
							pivotx = mcx;
							pivoty = mcy;
						}
						// Keeps the image point under the pivot fixed on screen. For example,
						// scroll 100, pivot 200 and zoom 2→4 gives (300*4/2)-200 = 400. The pivot
						// is the panel centre unless both mouse coordinates are non-negative. The
						// long arithmetic keeps the product from overflowing before the division.
						long x = ((long)(this.panelPicture.HorizontalScroll.Value + pivotx) * this.zoom / oldzoom) - pivotx;
						long y = ((long)(this.panelPicture.VerticalScroll.Value + pivoty) * this.zoom / oldzoom) - pivoty;
						this.panelPicture.AutoScrollPosition = new Point((int)x, (int)y);
					}
				}
				this.ResetCoords();
				this.SetCursor();
			}
		}

		public void ScrollPosSave()
		{
			this.scrollposx = this.panelPicture.HorizontalScroll.Value;
			this.scrollposy = this.panelPicture.VerticalScroll.Value;
		}

		public void ScrollPosLoad()
		{
			this.panelPicture.AutoScrollPosition = new Point(this.scrollposx, this.scrollposy);
		}

		/// <summary>
		/// Two undo sources, tried in order. The in-memory snapshot from PressedEnter is copied
		/// rather than assigned, so it stays intact and pressing again restores the same state.
		/// SetChanges also restores the recorded change count and resets currentundofile to 0.
		/// </summary>
		public void Undo()
		{
			if (this.bitmap_undo != null)
			{
				this.bitmap_current.Dispose();
				this.bitmap_current = new Bitmap(this.bitmap_undo);
				this.pictureBox.Image = this.bitmap_current;
				this.label_viewing.Text = TXT_CURRENT;
				this.SetChanges(this.undo_changes);
				this.pictureBox.Refresh();
				this.button_undo.Enabled = (this.undoFiles.Length != 0);
				return;
			}
			if (this.undoFiles.Length > this.currentundofile)
			{
				// Falls back to the sorted undo files, one per call. Copying into a new Bitmap and
				// disposing the file-backed one releases the file handle that GDI+ keeps on
				// bitmaps loaded from disk.
				this.bitmap_temp = new Bitmap(this.undoFiles[this.currentundofile]);
				this.bitmap_current.Dispose();
				this.bitmap_current = new Bitmap(this.bitmap_temp);
				this.bitmap_temp.Dispose();
				this.pictureBox.Image = this.bitmap_current;
				// changes is set directly rather than through SetChanges, so stamp_last and
				// currentundofile keep their values and the walk can advance. The button is
				// disabled once every file has been used.
				this.changes = 1;
				this.currentundofile++;
				this.label_changes.Text = "Undo file #" + this.currentundofile.ToString();
				if (this.undoFiles.Length <= this.currentundofile)
				{
					this.button_undo.Enabled = false;
				}
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool result;
			// Returning true marks a key as handled; unhandled keys go to the base class. During
			// an automatic run, only Escape is taken, and it raises break_request and ends any
			// seek.
			if (this.auto_in_progress)
			{
				if (keyData == Keys.Escape)
				{
					this.break_request = true;
					this.seek_in_progress = false;
					result = true;
				}
				else
				{
					result = base.ProcessCmdKey(ref msg, keyData);
				}
			}
			else if (keyData == Keys.Escape)
			{
				// Without a run in progress, Escape first ends a running seek. Otherwise it
				// records the scroll position and reloads the current file, discarding unsaved
				// edits.
				if (this.seek_in_progress)
				{
					this.seek_in_progress = false;
				}
				else
				{
					this.ScrollPosSave();
					this.LoadCurrentImage();
				}
				result = true;
			}
			else if (keyData == Keys.Left || keyData == Keys.Prior)
			{
				this.SetPos(this.pos - 1);
				result = true;
			}
			else if (keyData == Keys.Right || keyData == Keys.Next)
			{
				this.SetPos(this.pos + 1);
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.Left))
			{
				this.SetPos(this.pos - 10);
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.Right))
			{
				this.SetPos(this.pos + 10);
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.Alt | Keys.Left))
			{
				this.SetPos(this.pos - 100);
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.Alt | Keys.Right))
			{
				this.SetPos(this.pos + 100);
				result = true;
			}
			else if (keyData == (Keys.Shift | Keys.Control | Keys.Alt | Keys.Left))
			{
				this.SetPos(this.pos - 1000);
				result = true;
			}
			else if (keyData == (Keys.Shift | Keys.Control | Keys.Alt | Keys.Right))
			{
				this.SetPos(this.pos + 1000);
				result = true;
			}
			else if (keyData == Keys.F2)
			{
				this.SeekPrev();
				result = true;
			}
			else if (keyData == Keys.F4)
			{
				this.SeekNext();
				result = true;
			}
			else if (keyData == Keys.Home)
			{
				this.SetPos(0);
				result = true;
			}
			else if (keyData == Keys.End)
			{
				this.SetPos(this.fileArray.Length - 1);
				result = true;
			}
			else if (keyData == (Keys.Alt | Keys.Left))
			{
				this.MovePicture(-1, 0);
				result = true;
			}
			else if (keyData == (Keys.Alt | Keys.Right))
			{
				this.MovePicture(1, 0);
				result = true;
			}
			else if (keyData == (Keys.Alt | Keys.Up))
			{
				this.MovePicture(0, -1);
				result = true;
			}
			else if (keyData == (Keys.Alt | Keys.Down))
			{
				this.MovePicture(0, 1);
				result = true;
			}
			else if (keyData == Keys.OemOpenBrackets)
			{
				// Brush steps grow with the brush size. Growing adds 1 + brush/6 and shrinking
				// subtracts 1 + (brush-1)/6, so the two undo each other: 30 grows to 36, and 36
				// shrinks back to 30.
				this.SetBrush(this.brush - 1 - (this.brush - 1) / 6);
				result = true;
			}
			else if (keyData == Keys.OemCloseBrackets)
			{
				this.SetBrush(this.brush + 1 + this.brush / 6);
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.Add) || keyData == Keys.Add)
			{
				this.SetZoom(this.zoom + 1, false, -1, -1);
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.Subtract) || keyData == Keys.Subtract)
			{
				this.SetZoom(this.zoom - 1, false, -1, -1);
				result = true;
			}
			else if (keyData == (Keys.Shift | Keys.Delete))
			{
				this.DeleteCurrentImage();
				result = true;
			}
			else if (keyData == Keys.N)
			{
				// N forces manual mode, then moves the blend selection forward. At the end of the
				// list it wraps to BLEND_MIX instead of 0. Shift+N moves backward and wraps to the
				// last item, and Ctrl+N jumps to BLEND_MIX and also passes the key on.
				if (this.comboBox_mode.SelectedIndex != 0)
				{
					this.comboBox_mode.SelectedIndex = 0;
					this.flowLayoutPanel_manual.Show();
					this.flowLayoutPanel_automatic.Hide();
				}
				if (this.comboBox_blend.SelectedIndex < this.comboBox_blend.Items.Count - 1)
				{
					this.comboBox_blend.SelectedIndex++;
				}
				else
				{
					this.comboBox_blend.SelectedIndex = BLEND_MIX;
				}
				result = true;
			}
			else if (keyData == (Keys.N | Keys.Shift))
			{
				if (this.comboBox_mode.SelectedIndex != 0)
				{
					this.comboBox_mode.SelectedIndex = 0;
					this.flowLayoutPanel_manual.Show();
					this.flowLayoutPanel_automatic.Hide();
				}
				if (this.comboBox_blend.SelectedIndex > 0)
				{
					this.comboBox_blend.SelectedIndex--;
				}
				else
				{
					this.comboBox_blend.SelectedIndex = this.comboBox_blend.Items.Count - 1;
				}
				result = true;
			}
			else if (keyData == (Keys.N | Keys.Control))
			{
				if (this.comboBox_mode.SelectedIndex != 0)
				{
					this.comboBox_mode.SelectedIndex = 0;
					this.flowLayoutPanel_manual.Show();
					this.flowLayoutPanel_automatic.Hide();
				}
				this.comboBox_blend.SelectedIndex = BLEND_MIX;
				result = base.ProcessCmdKey(ref msg, keyData);
			}
			else if (keyData == (Keys.Control | Keys.Tab))
			{
				// Toggles between mode indices 0 and 1.
				this.comboBox_mode.SelectedIndex = 1 - this.comboBox_mode.SelectedIndex;
				result = true;
			}
			else if (keyData == Keys.G)
			{
				// Shared pattern for the fix-mode keys: the first press selects the fix mode and
				// switches to mode 1. A press while that mode is already selected runs its action,
				// here AutomaticCalculations. P only selects its mode and never runs anything.
				if (this.comboBox_fixmode.SelectedIndex != MODE_SHOW_GOOD)
				{
					this.comboBox_fixmode.SelectedIndex = MODE_SHOW_GOOD;
					this.comboBox_mode.SelectedIndex = 1;
				}
				else
				{
					this.AutomaticCalculations();
				}
				result = true;
			}
			else if (keyData == Keys.V)
			{
				if (this.comboBox_fixmode.SelectedIndex != MODE_SHOW_AVERAGE)
				{
					this.comboBox_fixmode.SelectedIndex = MODE_SHOW_AVERAGE;
					this.comboBox_mode.SelectedIndex = 1;
				}
				else
				{
					this.AutomaticCalculations();
				}
				result = true;
			}
			else if (keyData == Keys.A)
			{
				if (this.comboBox_fixmode.SelectedIndex != MODE_SHOW_UNSAFE)
				{
					this.comboBox_fixmode.SelectedIndex = MODE_SHOW_UNSAFE;
					this.comboBox_mode.SelectedIndex = 1;
				}
				else
				{
					this.AutomaticCalculations();
				}
				result = true;
			}
			else if (keyData == Keys.P)
			{
				this.comboBox_fixmode.SelectedIndex = MODE_FIX_POSITION;
				this.comboBox_mode.SelectedIndex = 1;
				result = true;
			}
			else if (keyData == Keys.F)
			{
				if (this.comboBox_fixmode.SelectedIndex != MODE_FIX_SPOTS)
				{
					this.comboBox_fixmode.SelectedIndex = MODE_FIX_SPOTS;
					this.comboBox_mode.SelectedIndex = 1;
				}
				else
				{
					this.AutomaticCalculations();
				}
				result = true;
			}
			else if (keyData == Keys.R)
			{
				if (this.comboBox_fixmode.SelectedIndex != MODE_SHOW_SPOTS)
				{
					this.comboBox_fixmode.SelectedIndex = MODE_SHOW_SPOTS;
					this.comboBox_mode.SelectedIndex = 1;
				}
				else
				{
					this.AutomaticCalculations();
				}
				result = true;
			}
			else if (keyData == Keys.M)
			{
				if (this.comboBox_fixmode.SelectedIndex != MODE_SHOW_FIXES)
				{
					this.comboBox_fixmode.SelectedIndex = MODE_SHOW_FIXES;
					this.comboBox_mode.SelectedIndex = 1;
				}
				else
				{
					this.AutomaticCalculations();
				}
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.O))
			{
				this.SetLogo();
				result = true;
			}
			else if (keyData == Keys.O)
			{
				if (this.comboBox_fixmode.SelectedIndex != MODE_FIX_LOGO)
				{
					this.comboBox_fixmode.SelectedIndex = MODE_FIX_LOGO;
					this.comboBox_mode.SelectedIndex = 1;
				}
				else
				{
					this.AutomaticCalculations();
				}
				result = true;
			}
			else if (keyData == Keys.L)
			{
				// L runs AdjustLevelsOfCurrent on the second press, and E runs RepeatAction on the
				// second press.
				if (this.comboBox_fixmode.SelectedIndex != MODE_ADJUST_LEVELS)
				{
					this.comboBox_fixmode.SelectedIndex = MODE_ADJUST_LEVELS;
					this.comboBox_mode.SelectedIndex = 1;
				}
				else
				{
					this.AdjustLevelsOfCurrent();
				}
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.L))
			{
				this.OpenLevels();
				result = base.ProcessCmdKey(ref msg, keyData);
			}
			else if (keyData == Keys.E)
			{
				if (this.comboBox_fixmode.SelectedIndex != MODE_REPEAT_ACTION)
				{
					this.comboBox_fixmode.SelectedIndex = MODE_REPEAT_ACTION;
					this.comboBox_mode.SelectedIndex = 1;
				}
				else
				{
					this.RepeatAction();
				}
				result = true;
			}
			else if (keyData == Keys.U)
			{
				this.SetMaster();
				result = true;
			}
			else if (keyData == Keys.I)
			{
				if (this.comboBox_fixmode.SelectedIndex != MODE_SET_POSITION)
				{
					this.comboBox_fixmode.SelectedIndex = MODE_SET_POSITION;
					this.comboBox_mode.SelectedIndex = 1;
				}
				else
				{
					this.AutomaticCalculations();
				}
				result = true;
			}
			else if (keyData == Keys.J)
			{
				// On the second press, J and K use the master points when the levels source is
				// index 0 and the neighbour-based matching for any other source.
				if (this.comboBox_fixmode.SelectedIndex != MODE_MATCH_LEVELS_GLOBAL)
				{
					this.comboBox_fixmode.SelectedIndex = MODE_MATCH_LEVELS_GLOBAL;
					this.comboBox_mode.SelectedIndex = 1;
				}
				else if (this.comboBox_levelsfrom.SelectedIndex == 0)
				{
					this.MatchLevelsGlobal(ref this.masterpointsglobal, this.comboBox_levelschannel.SelectedIndex);
				}
				else
				{
					this.MatchLevelsGlobalNeighbours();
				}
				result = true;
			}
			else if (keyData == Keys.K)
			{
				if (this.comboBox_fixmode.SelectedIndex != MODE_MATCH_LEVELS_LOCAL)
				{
					this.comboBox_fixmode.SelectedIndex = MODE_MATCH_LEVELS_LOCAL;
					this.comboBox_mode.SelectedIndex = 1;
				}
				else if (this.comboBox_levelsfrom.SelectedIndex == 0)
				{
					this.MatchLevelsLocal(ref this.masterpointslocal, this.comboBox_levelschannel.SelectedIndex);
				}
				else
				{
					this.MatchLevelsLocalNeighbours();
				}
				result = true;
			}
			else if (keyData == Keys.S)
			{
				// S cycles the levels source forward and wraps to 0. H does the same for the
				// channel.
				if (this.comboBox_levelsfrom.SelectedIndex < this.comboBox_levelsfrom.Items.Count - 1)
				{
					this.comboBox_levelsfrom.SelectedIndex++;
				}
				else
				{
					this.comboBox_levelsfrom.SelectedIndex = 0;
				}
				result = true;
			}
			else if (keyData == Keys.H)
			{
				if (this.comboBox_levelschannel.SelectedIndex < this.comboBox_levelschannel.Items.Count - 1)
				{
					this.comboBox_levelschannel.SelectedIndex++;
				}
				else
				{
					this.comboBox_levelschannel.SelectedIndex = 0;
				}
				result = true;
			}
			else if (keyData == Keys.T)
			{
				// T toggles the preset between 0 and 1; any other index goes to 0.
				if (this.comboBox_preset.SelectedIndex == 0)
				{
					this.comboBox_preset.SelectedIndex = 1;
				}
				else
				{
					this.comboBox_preset.SelectedIndex = 0;
				}
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.S))
			{
				// Saves only when there are unsaved changes, then rescans so the undo list matches
				// the files present after the save.
				if (this.changes > 0)
				{
					this.SaveCurrentImage();
					this.ScanLocalUndoFiles();
				}
				else
				{
					this.label_info.Text = "There are no changes to save.";
				}
				result = true;
			}
			else if (keyData == (Keys.Shift | Keys.S))
			{
				// Both keys follow the matching button's Enabled state, so the keyboard cannot run
				// what the button currently disallows.
				if (this.button_savepreview.Enabled)
				{
					this.SavePreviewImage();
				}
				else
				{
					this.label_info.Text = "There is no preview image to save.";
				}
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.Z))
			{
				if (this.button_undo.Enabled)
				{
					this.Undo();
				}
				else
				{
					this.label_info.Text = "There are no changes to undo.";
				}
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.C))
			{
				this.CopyToClipboard();
				result = base.ProcessCmdKey(ref msg, keyData);
			}
			else if (keyData == (Keys.Control | Keys.V))
			{
				this.PasteClipboard();
				result = base.ProcessCmdKey(ref msg, keyData);
			}
			else if (keyData == Keys.C)
			{
				// Toggles compensation between indices 0 and 1.
				this.comboBox_compensation.SelectedIndex = 1 - this.comboBox_compensation.SelectedIndex;
				result = true;
			}
			else if (keyData == Keys.B)
			{
				// Logo blur alternates between 0 and 1; any index of 1 or more returns to 0.
				if (this.comboBox_logoblur.SelectedIndex >= 1)
				{
					this.comboBox_logoblur.SelectedIndex = 0;
				}
				else
				{
					this.comboBox_logoblur.SelectedIndex++;
				}
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.F3))
			{
				this.FixSuspicious();
				result = true;
			}
			else if (keyData == Keys.F3)
			{
				// F3 runs a single check and ignores the result. The seek loops use that same
				// result to decide when to stop.
				this.FindSuspicious();
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.F4))
			{
				this.FixSuspiciousForward();
				result = true;
			}
			else if (keyData == Keys.F5)
			{
				this.checkBox_stretch.Checked = !this.checkBox_stretch.Checked;
				result = true;
			}
			else if (keyData == Keys.F6)
			{
				// F6 and F8 also honour the buttons' Enabled state.
				if (this.button_fixbackwards.Enabled)
				{
					this.FixPrev();
				}
				result = true;
			}
			else if (keyData == Keys.F7)
			{
				this.AutomaticCalculations();
				result = true;
			}
			else if (keyData == Keys.F8)
			{
				if (this.button_fixforward.Enabled)
				{
					this.FixNext();
				}
				result = true;
			}
			else if (keyData == Keys.F11)
			{
				// Hides the controls to give the picture the whole client area. The panel moves to
				// the top and gains 45 pixels.
				if (this.flowLayoutPanel_Main.Visible)
				{
					this.flowLayoutPanel_Main.Hide();
					this.flowLayoutPanelBottom.Hide();
					this.checkBox_stretch.Hide();
					this.label_zoom.Hide();
					this.panelPicture.Location = new Point(this.panelPicture.Location.X, 0);
					this.panelPicture.Height += 45;
				}
				else
				{
					// Restoring recomputes the panel bounds from the client size and bar heights
					// instead of subtracting 45. This stays correct if the window was resized
					// while the controls were hidden.
					this.panelPicture.Location = new Point(3, this.flowLayoutPanel_Main.Height);
					this.panelPicture.Width = this.ClientRectangle.Width - 3;
					this.panelPicture.Height = this.ClientRectangle.Height - this.flowLayoutPanel_Main.Height - this.flowLayoutPanelBottom.Height;
					this.flowLayoutPanel_Main.Show();
					this.flowLayoutPanelBottom.Show();
					this.checkBox_stretch.Show();
					this.label_zoom.Show();
				}
				result = true;
			}
			else if (keyData == Keys.Space)
			{
				this.UpdateImageView(true);
				result = true;
			}
			else if (keyData == Keys.Return)
			{
				this.PressedEnter();
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.I))
			{
				Rectangle rectangle = this.RectangleToScreen(this.ClientRectangle);
				// The title bar height is the screen top of the client area minus the form's top.
				int headerheight = rectangle.Top - this.Top;
				string text = "Dialog position:\t" + this.Left + " x " + this.Top + "\n";
				text += "Dialog size:\t" + this.Width + " x " + this.Height + "\n";
				text += "Header height:\t" + headerheight + "\n";
				text += "Menu position:\t" + this.flowLayoutPanel_Main.Left + " x " + this.flowLayoutPanel_Main.Top + "\n";
				text += "Menu size:\t" + this.flowLayoutPanel_Main.Width + " x " + this.flowLayoutPanel_Main.Height + "\n";
				text += "Panel position:\t" + this.panelPicture.Left + " x " + this.panelPicture.Top + "\n";
				text += "Panel size:\t" + this.panelPicture.Width + " x " + this.panelPicture.Height + "\n";
				text += "PicBox position:\t" + this.pictureBox.Left + " x " + this.pictureBox.Top + "\n";
				text += "PicBox size:\t" + this.pictureBox.Width + " x " + this.pictureBox.Height + "\n";
				text += "Image size:\t" + this.pictureBox.Image.Width + " x " + this.pictureBox.Image.Height + "\n";
				text += "Scroll position\t" + this.panelPicture.HorizontalScroll.Value + " x " + this.panelPicture.VerticalScroll.Value + "\n";
				text = text + "Scroll pos saved\t" + this.scrollposx.ToString() + " x " + this.scrollposy.ToString() + "\n";
				MessageBox.Show(text, "Information");
				result = true;
			}
			else if (keyData == (Keys.Control | Keys.G))
			{
				// Lists the id and coordinates of each glitch in the local list, then each in the
				// global list.
				string text = "Local\t" + this.localglitchlist.Count.ToString() + "\n";
				foreach (Glitch glitch in this.localglitchlist)
				{
					text += glitch.id + "\t" + glitch.x + "\t" + glitch.y + "\t\n";
				}
				text += "\nGlobal\t" + this.globalglitchlist.Count.ToString() + "\n";
				foreach (Glitch glitch in this.globalglitchlist)
				{
					text += glitch.id + "\t" + glitch.x + "\t" + glitch.y + "\t\n";
				}
				MessageBox.Show(text, "Possible glitches");
				result = true;
			}
			else
			{
				result = base.ProcessCmdKey(ref msg, keyData);
			}
			return result;
		}

		/// <summary>
		/// Takes a snapshot of the current bitmap and its change count before painting, so one Undo
		/// restores this state. The snapshot is taken and Undo enabled even when the cursor is not
		/// over the picture.
		/// </summary>
		private void PressedEnter()
		{
			if (this.bitmap_current != null)
			{
				if (this.bitmap_undo != null)
				{
					this.bitmap_undo.Dispose();
					this.bitmap_undo = null;
				}
				this.bitmap_undo = new Bitmap(this.bitmap_current);
				this.undo_changes = this.changes;
				this.button_undo.Enabled = true;
				// If another image is on display, it switches back to the current bitmap first so
				// the brush lands on what is shown.
				if (this.pictureBox.Image != this.bitmap_current)
				{
					this.UpdateImageView(true);
				}
				Point position = Cursor.Position;
				// The screen cursor position is converted to picture-box client coordinates, then
				// to image coordinates through PictureCoords. The change count rises only when
				// PlaceBrush returns true.
				if (FindControlAtCursor(this) == this.pictureBox)
				{
					Point origin = this.pictureBox.PointToScreen(new Point(0, 0));
					Point p = new Point(position.X - origin.X, position.Y - origin.Y);
					Point point = this.PictureCoords(p);
					if (this.PlaceBrush(point.X, point.Y, true))
					{
						this.SetChanges(this.changes + 1);
					}
					this.pictureBox.Refresh();
				}
			}
		}

		private void button_brush_bigger_Click(object sender, EventArgs e)
		{
			// The buttons change the brush by exactly 1, unlike the proportional bracket-key
			// steps.
			this.SetBrush(this.brush + 1);
		}

		private void button_brush_smaller_Click(object sender, EventArgs e)
		{
			this.SetBrush(this.brush - 1);
		}

		private void button_delete_Click(object sender, EventArgs e)
		{
			this.DeleteCurrentImage();
		}

		private void button_discard_Click(object sender, EventArgs e)
		{
			// Reloads without recording the scroll position first, unlike the Escape key.
			this.LoadCurrentImage();
		}

		private void button_next_Click(object sender, EventArgs e)
		{
			this.SetPos(this.pos + 1);
		}

		private void button_prev_Click(object sender, EventArgs e)
		{
			this.SetPos(this.pos - 1);
		}
	}
}

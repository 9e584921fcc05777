/*
 * Helpers for the main form: a decaying-value pass that spreads high values through a byte map and
 * can whiten matching pixels, a loader for neighbouring frame bitmaps at offsets from the current
 * position, a reversed comparer, and a glitch point with Manhattan distance.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Telvetia
{
	public partial class FormMain : Form
	{
		/// <summary>
		/// The carried value drops by one per step and never goes below 0. While it stays above 255
		/// - ext, it raises lower map cells to itself; otherwise the cell's own value restarts the
		/// carry. For example, with ext 10, carry 255 and cell 200, the carry becomes 254, which is
		/// above 245, so the cell is set to 254.
		/// </summary>
		private static void PropagateValue(ref byte[,] bmap, ref PropagationState e, ref PixelData p)
		{
			if (e.lastval > 0)
			{
				e.lastval -= 1;
			}
			if (bmap[e.x, e.y] < e.lastval && e.lastval > byte.MaxValue - e.ext)
			{
				bmap[e.x, e.y] = e.lastval;
				if (e.lastval > byte.MaxValue - e.ext && e.changebitmap)
				{
					// Byte offset of the pixel's first channel, taking 4 bytes per pixel and a row
					// width of xsize pixels.
					int num = (e.x + e.y * e.xsize) * 4;
					unsafe
					{
						p.pixPointer[num] = byte.MaxValue;
					}
				}
				
            }
			else
			{
				e.lastval = bmap[e.x, e.y];
			}
		}

		/// <summary>
		/// One step of BlurMap: carries lastval along a row or column through PropagateValue.
		/// </summary>
		private static unsafe void Blur(ref byte[,] map, byte ext, bool changebitmap, int xsize, ref int lastval, int x, int y, byte* pixPointer)
		{
			PropagationState e = new PropagationState { lastval = (byte)lastval, x = x, y = y, ext = ext, changebitmap = changebitmap, xsize = xsize };
			PixelData p = new PixelData { pixPointer = pixPointer };
			PropagateValue(ref map, ref e, ref p);
			// Writes the updated carry back so the caller's next step continues from it.
			lastval = e.lastval;
		}

		private SourceLoader sourceloader;

		public class ReverseComparer : IComparer
		{
			int IComparer.Compare(object x, object y)
			{
				// Swapping the arguments reverses the case-insensitive order, which gives
				// descending sorts.
				return new CaseInsensitiveComparer().Compare(y, x);
			}
		}

		private sealed class SourceLoader
        {
			public FormMain form;
			public int source1pos;
            public int source2pos;

            internal void LoadPrevious()
			{
				// Loads only when no previous bitmap is held, so it must be cleared to force a
				// reload.
				if (form.bitmap_prev == null)
				{
					source1pos = form.pos + (int)form.numericUpDown_source1.Value;
					if (source1pos >= 0 && source1pos < form.fileArray.Length && source1pos != form.pos)
					{
						form.bitmap_prev = new Bitmap(form.fileArray[source1pos]);
					}
				}
			}

			internal void LoadNext()
			{
				if (form.bitmap_next == null)
				{
					source2pos = form.pos + (int)form.numericUpDown_source2.Value;
					// Skips the load when the position is out of range, equals the current frame,
					// or matches source 1.
					if (source2pos >= 0 && source2pos < form.fileArray.Length && source2pos != form.pos && source2pos != source1pos)
					{
						form.bitmap_next = new Bitmap(form.fileArray[source2pos]);
					}
				}
			}

			internal void ReloadPrevious()
			{
				LoadPrevious();
			}
		}

		[StructLayout(LayoutKind.Auto)]
		private struct PropagationState
		{
			public byte lastval;

			public int x;

			public int y;

			public byte ext;

			public bool changebitmap;

			public int xsize;
		}

		[StructLayout(LayoutKind.Auto)]
		private struct PixelData
		{
			public unsafe byte* pixPointer;
		}
	}

	internal class Glitch
	{
		/// <summary>
		/// An unset glitch has -1 for its id and both coordinates.
		/// </summary>
		Glitch()
		{
			id = -1;
			x = -1;
			y = -1;
		}

		public Glitch(int iid, int ix, int iy)
		{
			id = iid;
			x = ix;
			y = iy;
		}

		public int DistanceFrom(Glitch other)
		{
			// Manhattan distance: from (1,2) to (4,6) it is 3 + 4 = 7.
			return Math.Abs(x - other.x) + Math.Abs(y - other.y);
		}

		public int id;

		public int x;

		public int y;
	}
}

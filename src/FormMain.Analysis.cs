/*
 * Compares video frames held as 32-bit ARGB bitmaps to estimate motion, find isolated outlier
 * pixels, repair pixels flagged in unsafemap and capture a logo mask. FindTranslationOfArea and
 * FindTranslationOfImage search for the shift that minimises the summed absolute difference of
 * three colour bytes. AddTranslations runs the area search for bData1 and bData3 against bData2 in
 * parallel and blends the shifted pixels into bData4. FindSuspicious calls LoadSources, then scans
 * the current frame against bitmap_prev and bitmap_next, resuming after last_suspicious_y and
 * marking grid cells in suspicious_map. FixSuspicious and FixSuspiciousForward call it repeatedly,
 * the latter while advancing through fileArray. Most pixel code addresses memory as (y * xsize +
 * x) * 4 using the form's xsize and ysize.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Forms;

namespace Telvetia
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Finds the shift (x, y) at which a 2*size by 2*size window of bd1 centred on (posx + x,
        /// posy + y) best matches the same window of bd2 centred on (posx, posy), scoring each
        /// candidate by the sum of absolute differences of bytes 0 to 2. It searches coarse to
        /// fine: at each step length it tries the 3 by 3 pattern around the best shift so far, then
        /// halves the step. It returns false on null data or when the unshifted window does not
        /// fit; otherwise true, with the best shift, a scaled error and the number of scored shifts
        /// in stepcount.
        /// </summary>
        public unsafe bool FindTranslationOfArea(BitmapData bd1, BitmapData bd2, int posx, int posy, int size, int movelen,
          ref int translationx, ref int translationy, ref int errperpix, ref int stepcount, bool includecenter = false)
        {
            // besterr starts at long.MaxValue so the first scored shift always becomes the best.
            long besterr = long.MaxValue;
            int bestlevelx = int.MaxValue;
            int bestlevely = int.MaxValue;
            stepcount = 0;

            if (bd1 == null)
                return false;

            if (bd2 == null)
                return false;

            // These checks end the method when the window cannot fit: with size 16 and posx 10,
            // maxvalleft becomes 10 - 16 = -6 and the method returns false. Passing them requires
            // size <= posx <= xsize - size - 1 and the same for posy, which also lets the
            // unshifted candidate (0, 0) pass the bounds test below, so a best shift is always
            // found.
            int maxvalleft = movelen;
            int maxvalright = movelen;
            int maxvaltop = movelen;
            int maxvalbottom = movelen;

            if (posx < maxvalleft + size)
            {
                maxvalleft = posx - size;
            }

            if (maxvalleft < 0)
                return false;

            if (posx >= xsize - maxvalright - size)
            {
                maxvalright = xsize - posx - size - 1;
            }

            if (maxvalright < 0)
                return false;

            if (posy < maxvaltop + size)
            {
                maxvaltop = posy - size;
            }

            if (maxvaltop < 0)
                return false;

            if (posy >= ysize - maxvalbottom - size)
            {
                maxvalbottom = ysize - posy - size - 1;
            }

            if (maxvalbottom < 0)
                return false;

            byte* pix1p = (byte*)bd1.Scan0;

            byte* pix2p = (byte*)bd2.Scan0;

            // Caches the error of each shift, indexed by shift + movelen; a zero entry means not
            // yet scored, so the overlapping 3 by 3 patterns of successive rounds do not score a
            // shift twice.
            long[,] errsarray = new long[2 * movelen + 1, 2 * movelen + 1];

            int levelx = 0;
            int levely = 0;

            int bitlevel = 1;

            // Round movelen up to a power of two, then halve: movelen 32 gives bitlevel 16 and
            // movelen 20 gives 16. The search steps 16, 8, 4, 2, 1 can reach ±(2*bitlevel-1),
            // past movelen, so shifts beyond ±movelen are skipped below.
            for (; bitlevel < movelen; bitlevel <<= 1)
                ;
            bitlevel >>= 1;

            // The window bounds are half-open, so the window is 2*size pixels wide and high; size
            // 16 gives 32 by 32 = 1024 pixels.
            int x1 = posx - size;
            int x2 = posx + size;
            int y1 = posy - size;
            int y2 = posy + size;

            // Each round centres the 3 by 3 pattern on the best shift found so far, starting from
            // (0, 0). With movelen 32 the steps are 16, 8, 4, 2 and 1, at most 5 rounds of 9
            // candidates.
            for (; bitlevel > 0; bitlevel /= 2)
            {
                for (int ty = -1; ty <= 1; ty++)
                    for (int tx = -1; tx <= 1; tx++)
                    {
                        int x = levelx + tx * bitlevel;
                        int y = levely + ty * bitlevel;
                        // The shifted window centre must stay at least size pixels inside the
                        // image, so that pixel reads at pix1p + move stay in the buffer, and the
                        // shift within ±movelen, so that it has a place in errsarray.
                        if (Math.Abs(x) <= movelen && Math.Abs(y) <= movelen && posx + x >= size && posx + x < xsize - size && posy + y >= size && posy + y < ysize - size)
                            if (errsarray[movelen + x, movelen + y] == 0)   // only unsearched areas
                            {
                                long err = 0;

                                // Byte offset that moves a bd1 read by x columns and y rows, so
                                // bd1 pixel (txx + x, tyy + y) is compared with bd2 pixel (txx,
                                // tyy).
                                int move = (y * xsize + x) * 4;

                                // Unless includecenter is set, pixels whose Manhattan distance
                                // from the centre is at most size * 10 / 14 are left out, so only
                                // the outer part of the window is scored; for size 16 that limit
                                // is 160 / 14 = 11.
                                for (int tyy = y1; tyy < y2; tyy++)
                                    for (int txx = x1; txx < x2; txx++)
                                        if (includecenter || Math.Abs(txx - posx) + Math.Abs(tyy - posy) > size * 10 / 14)
                                        {
                                            int p = (tyy * xsize + txx) * 4;
                                            byte* pix1 = pix1p + p + move;
                                            byte* pix2 = pix2p + p;

                                            // Bytes 2, 1 and 0 are summed; the fourth byte of each
                                            // pixel, alpha in Format32bppArgb, is not compared.
                                            err += Math.Abs(pix1[2] - pix2[2]);
                                            err += Math.Abs(pix1[1] - pix2[1]);
                                            err += Math.Abs(*pix1 - *pix2);
                                        }

                                errsarray[movelen + x, movelen + y] = err;


                                if (err < besterr)
                                {
                                    besterr = err;
                                    bestlevelx = x;
                                    bestlevely = y;

                                    // A perfect match ends the search: with bitlevel 0 the
                                    // remaining candidates of this round collapse onto the
                                    // previous centre and cannot beat zero, and the outer loop
                                    // then stops.
                                    if (besterr == 0)
                                    {
                                        bitlevel = 0;
                                    }
                                }
                                stepcount++;
                            }
                    }
                // The next, finer round is centred on the best shift, which stays unchanged if no
                // candidate improved on it.
                levelx = bestlevelx;
                levely = bestlevely;
            }

            translationx = bestlevelx;
            translationy = bestlevely;

            // Scales the error by window area: with includecenter and size 16 the divisor is 256,
            // so besterr 2048 gives 8. Without it the result is besterr * 3 / 1024, so besterr
            // 1024 gives 3.
            if (includecenter)
                errperpix = (int)(besterr / (size * size));
            else
                errperpix = (int)(besterr * 3 / (4 * size * size));

            return true;
        }

        /// <summary>
        /// Estimates one global shift of bd1 against bd2 by a greedy walk over shifts within
        /// ±movelen, scoring each shift by the summed absolute difference of bytes 0 to 2 over the
        /// whole image inset by movelen on every side. From the current best shift it keeps
        /// stepping in one direction while the error falls; on a worse result it steps back and
        /// turns to the next of four directions. It returns false only when either argument is
        /// null.
        /// </summary>
        public unsafe bool FindTranslationOfImage(BitmapData bd1, BitmapData bd2,
          ref int translationx, ref int translationy, ref int errperpix, int movelen = 32)
        {
            long besterr = long.MaxValue;
            int bestlevelx = int.MaxValue;
            int bestlevely = int.MaxValue;

            if (bd1 == null)
                return false;

            if (bd2 == null)
                return false;

            byte* pix1p = (byte*)bd1.Scan0;

            byte* pix2p = (byte*)bd2.Scan0;

            // Errors of scored shifts, indexed by shift + movelen; a nonzero entry marks a shift
            // as visited, which the direction search below uses to avoid repeats.
            long[,] errsarray = new long[2 * movelen + 1, 2 * movelen + 1];

            int levelx = 0;
            int levely = 0;
            // The current walking direction; starting at (0, -1) makes the while condition true so
            // the unshifted position is scored first, and both components zero ends the walk.
            int trymovex = 0;
            int trymovey = -1;

            while (trymovex != 0 || trymovey != 0)
            {
                long err = 0;

                int move = (levely * xsize + levelx) * 4;

                // The inset of movelen on each side keeps every bd1 read inside the image for any
                // shift with both components within ±movelen, and the walk only scores such
                // shifts.
                for (int yy = movelen; yy < ysize - movelen; yy++)
                    for (int xx = movelen; xx < xsize - movelen; xx++)
                    {
                        int p = (yy * xsize + xx) * 4;
                        byte* pix1 = pix1p + p + move;
                        byte* pix2 = pix2p + p;

                        err += Math.Abs(pix1[2] - pix2[2]);
                        err += Math.Abs(pix1[1] - pix2[1]);
                        err += Math.Abs(*pix1 - *pix2);
                    }

                errsarray[movelen + levelx, movelen + levely] = err;

                if (err < besterr)
                {
                    besterr = err;
                    bestlevelx = levelx;
                    bestlevely = levely;

                    // A perfect match stops the walk at the next loop test, since the direction
                    // becomes (0, 0).
                    if (besterr == 0)
                    {
                        trymovex = 0;
                        trymovey = 0;
                    }
                }
                else
                {
                    // A worse shift is undone, returning the walk to the best shift before the
                    // direction changes.
                    levelx -= trymovex;
                    levely -= trymovey;
                }

                // Turns through the directions (0, -1), (1, 0), (0, 1), (-1, 0) in that cycle
                // until the next shift is in range and not yet scored; after four turns without
                // one the walk stops. For example, after a failed step from (3, 0) to (3, -1) the
                // walk is back at (3, 0) and tries (4, 0) next if it is unscored.
                int ia;
                for (ia = 0;
                  (Math.Abs(levelx + trymovex) > movelen || Math.Abs(levely + trymovey) > movelen || errsarray[movelen + levelx + trymovex, movelen + levely + trymovey] > 0)
                  && ia < 4; ia++)
                {
                    if (trymovey == -1)     // top
                    {
                        trymovex = 1;   // set left
                        trymovey = 0;
                    }
                    else if (trymovex == 1)    // left
                    {
                        trymovex = 0;   // set bottom
                        trymovey = 1;
                    }
                    else if (trymovey == 1)
                    {
                        trymovex = -1;
                        trymovey = 0;
                    }
                    else if (trymovex == -1)
                    {
                        trymovex = 0;
                        trymovey = -1;
                    }
                }
                if (ia >= 4)
                {
                    trymovex = 0;
                    trymovey = 0;
                }
                else
                {
                    levelx += trymovex;
                    levely += trymovey;

                    if (Math.Abs(levelx) > movelen || Math.Abs(levely) > movelen)
                    {
                        trymovey = 0;
                        trymovex = 0;
                    }
                }
            }

            translationx = bestlevelx;
            translationy = bestlevely;
            // Average over the scored pixels: for a 1920 by 1080 image and movelen 32 the divisors
            // are 1856 and 1016.
            errperpix = (int)(besterr / (xsize - 2 * movelen) / (ysize - 2 * movelen));

            return true;
        }

        unsafe void MarkSuspiciousSquare(byte* p, int px, int py, uint val)
        {
        }

        /// <summary>
        /// Creates the SourceLoader once and keeps it in sourceloader, then runs LoadPrevious on a
        /// new thread while LoadNext runs on the calling thread; Join waits for that thread, so
        /// both calls have finished when this method returns.
        /// </summary>
        public void LoadSources()
        {
            if (sourceloader == null)
                sourceloader = new SourceLoader { form = this };

            Thread thread = new Thread(sourceloader.LoadPrevious);
            thread.Start();

            sourceloader.LoadNext();

            thread.Join();
        }

        public void FixSuspicious()
        {
            // Copies the current frame into bitmap_alt, then calls FindSuspicious and PressedEnter
            // in turn until a scan finds nothing. Each FindSuspicious call resumes after the row
            // of the last reported point, and a scan that finds nothing resets that position and
            // clears suspicious_map.
            bitmap_alt = new Bitmap(bitmap_current);

            while (FindSuspicious())
            {
                PressedEnter();
            }
        }

        public void FixSuspiciousForward()
        {
            // Steps pos forward one file at a time up to the last entry of fileArray, showing each
            // frame and running FixSuspicious on it. seek_in_progress is tested on every pass, so
            // clearing it elsewhere stops the run; Application.DoEvents on every fourth position
            // lets pending window messages be handled meanwhile.
            seek_in_progress = true;
            seek_type = 0;

            while (pos < fileArray.Length - 1 && seek_in_progress)
            {
                SetPos(pos + 1);
                pictureBox.Refresh();
                label_filename.Refresh();

                FixSuspicious();

                if (pos % 4 == 0)
                    Application.DoEvents();
            }

            seek_in_progress = false;
        }

        /// <summary>
        /// Scans the current frame for a colour byte that is near black or white, differs from the
        /// average of the previous and next frames by more than limit, and has no similar colour
        /// nearby in either frame. Scanning resumes at the row after last_suspicious_y and skips
        /// grid cells already marked in suspicious_map. On the first new point not near a known
        /// glitch it reports the position, scrolls it into view, moves and confines the mouse
        /// cursor and returns true; otherwise it resets the resume position, clears the map and
        /// returns false.
        /// </summary>
        public unsafe bool FindSuspicious()
        {
            bool found = false;

            // Only channel values at least extreme_value_limit away from 128 go on to the tests:
            // with extreme_value 28 the limit is 100, so a value passes only if it is at most 28
            // or at least 228.
            int extreme_value_limit = 128 - extreme_value;

            if (bitmap_current == null)
                return false;

            // Called before bitmap_prev and bitmap_next are read below.
            LoadSources();

            BitmapData bdata_prev = null;
            BitmapData bdata_next = null;

            Rectangle bounds = new Rectangle(0, 0, xsize, ysize);
            BitmapData bdata = bitmap_current.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            byte* pixPointer = (byte*)bdata.Scan0;
            byte* pixColorPointer = (byte*)bdata.Scan0;

            byte* pixPrev = null;
            if (bitmap_prev != null)
            {
                // Neighbour frames must match the current frame's size because all three buffers
                // are read with the same byte offsets; on a mismatch every lock taken so far is
                // released before returning false.
                if (bitmap_prev.Width == xsize && bitmap_prev.Height == ysize)
                {
                    bdata_prev = bitmap_prev.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    pixPrev = (byte*)bdata_prev.Scan0;
                }
                else
                {
                    MessageBox.Show("The size of the previous image is different!");
                    bitmap_current.UnlockBits(bdata);

                    if (bdata_prev != null)
                        bitmap_prev.UnlockBits(bdata_prev);
                    if (bdata_next != null)
                        bitmap_next.UnlockBits(bdata_next);

                    return false;
                }
            }

            byte* pixNext = null;
            if (bitmap_next != null)
            {
                if (bitmap_next.Width == xsize && bitmap_next.Height == ysize)
                {
                    bdata_next = bitmap_next.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    pixNext = (byte*)bdata_next.Scan0;
                }
                else
                {
                    MessageBox.Show("The size of the following image is different!");
                    bitmap_current.UnlockBits(bdata);

                    if (bdata_prev != null)
                        bitmap_prev.UnlockBits(bdata_prev);
                    if (bdata_next != null)
                        bitmap_next.UnlockBits(bdata_next);

                    return false;
                }
            }

            // Skips whole rows up to and including last_suspicious_y; after a reset it is -1, so
            // the scan starts at row 0. All three pointers move together so they address the same
            // pixel.
            int dispmove = (last_suspicious_y + 1) * xsize * 4;

            pixPointer += dispmove;
            if (pixPrev != null)
                pixPrev += dispmove;
            if (pixNext != null)
                pixNext += dispmove;

            for (int y = last_suspicious_y + 1; y < ysize; y++)
                for (int x = 0; x < xsize; x++)
                {
                    // Pointers advance one byte per channel over bytes 0 to 2; the extra increment
                    // after this loop skips the fourth byte, keeping each pointer on a pixel
                    // boundary.
                    for (int channel = 0; channel < 3; channel++, pixPointer++, pixPrev += pixPrev != null ? 1 : 0, pixNext += pixNext != null ? 1 : 0)
                    {
                        // suspicious_grid groups pixels into cells; a nonzero map entry means the
                        // cell was already marked in this pass, so none of its pixels is tested
                        // again.
                        int px = x / suspicious_grid;
                        int py = y / suspicious_grid;

                        if (suspicious_map[px, py] != 0)
                            continue;

                        if (Math.Abs(128 - *pixPointer) < extreme_value_limit)
                            continue;    // skip black and white areas

                        // Averages the same byte of the previous and next frame, or takes the one
                        // frame present; bytes 100 and 60 give 80. With neither frame there is
                        // nothing to compare and the byte is skipped.
                        int average = 0;
                        int ca = 0;
                        if (pixPrev != null)
                        {
                            average += *pixPrev;
                            ca++;
                        }
                        if (pixNext != null)
                        {
                            average += *pixNext;
                            ca++;
                        }
                        if (ca > 1)
                            average /= 2;

                        if (ca == 0)
                            continue;

                        if (Math.Abs(average - *pixPointer) <= limit)  // variances below this limit are ignored
                            continue;

                        // Skips positions within squared distance 1 of the last reported point;
                        // since scanning resumes on the next row, this excludes the pixel directly
                        // below it.
                        if ((x - last_suspicious_x) * (x - last_suspicious_x) + (y - last_suspicious_y) * (y - last_suspicious_y) <= 1)
                            continue;

                        // checking for unique color
                        int pos3 = (x + y * xsize) * 4;
                        // The colour test uses the full pixel at the current position, read from
                        // the start of the buffer, since pixPointer points at a single channel
                        // byte.
                        pixColorPointer = (byte*)bdata.Scan0;
                        byte r = pixColorPointer[pos3 + 2];
                        byte g = pixColorPointer[pos3 + 1];
                        byte b = pixColorPointer[pos3 + 0];

                        // The byte is not suspicious if any pixel of the previous or next frame
                        // within env of (x, y), clamped to the image, has all three bytes within
                        // limit of this colour. With neighbourhood 20, env is 5 and up to 11 by 11
                        // pixels are checked per frame.
                        int env = neighbourhood / 4;

                        int x1 = x - env;
                        if (x1 < 0)
                            x1 = 0;

                        int x2 = x + env;
                        if (x2 >= xsize)
                            x2 = xsize - 1;

                        int y1 = y - env;
                        if (y1 < 0)
                            y1 = 0;

                        int y2 = y + env;
                        if (y2 >= ysize)
                            y2 = ysize - 1;

                        byte* pixPrevColors = null;
                        if (bdata_prev != null)
                            pixPrevColors = (byte*)bdata_prev.Scan0;

                        byte* pixNextColors = null;
                        if (bdata_next != null)
                            pixNextColors = (byte*)bdata_next.Scan0;

                        bool similarfound = false;

                        for (int yy = y1; !similarfound && yy <= y2; yy++)
                            for (int xx = x1; !similarfound && xx <= x2; xx++)
                            {
                                int pos2 = (xx + yy * xsize) * 4;

                                if (pixPrevColors != null && Math.Abs(pixPrevColors[pos2 + 0] - b) <= limit && Math.Abs(pixPrevColors[pos2 + 1] - g) <= limit && Math.Abs(pixPrevColors[pos2 + 2] - r) <= limit)
                                    similarfound = true;

                                if (!similarfound && pixNextColors != null && Math.Abs(pixNextColors[pos2 + 0] - b) <= limit && Math.Abs(pixNextColors[pos2 + 1] - g) <= limit && Math.Abs(pixNextColors[pos2 + 2] - r) <= limit)
                                    similarfound = true;
                            }

                        if (similarfound)
                            continue;

                        // When suspicious_size is not 1, f counts the pixel itself plus what
                        // ComparePixelsAtOffset returns for each of 77 offsets: rows 0 to 7 and
                        // columns -2 to 7, leaving out (-2, 0), (-1, 0) and (0, 0). Chunks with f
                        // below suspicious_size_limit are skipped.
                        int f = 1;
                        if (suspicious_size != 1)
                        {
                            for (int yy = 0; yy < 8; yy++)
                                for (int xx = -2; xx < 8; xx++)
                                    if (xx > 0 || yy > 0)
                                        f += ComparePixelsAtOffset(bdata_prev, bdata, bdata_next, pos3 + (yy * xsize + xx) * 4);

                            if (f < suspicious_size_limit)
                                continue;
                        }

                        {
                            // Codes above 128 mark reported chunks: a cell whose left, upper,
                            // right or upper-right neighbour is above 128 gets 129 or 130 and
                            // joins that chunk without a new report, and only a cell with none of
                            // these gets 255 and starts a new chunk.
                            if (suspicious_map[px, py] == 1)
                                MarkSuspiciousSquare((byte*)bdata.Scan0, px, py, 0xff0000ff);
                            else
                            if (px > 0 && suspicious_map[px - 1, py] > 128)
                            {
                                suspicious_map[px, py] = 129;
                                MarkSuspiciousSquare((byte*)bdata.Scan0, px, py, 0xff00ff00);
                            }
                            else
                            if (py > 0 && suspicious_map[px, py - 1] > 128)
                            {
                                suspicious_map[px, py] = 130;
                                MarkSuspiciousSquare((byte*)bdata.Scan0, px, py, 0xffff0000);
                            }
                            else
                            if (px + 1 < suspicious_map.GetLength(0) && suspicious_map[px + 1, py] > 128)
                            {
                                suspicious_map[px, py] = 130;
                                MarkSuspiciousSquare((byte*)bdata.Scan0, px, py, 0xff808000);
                            }
                            else
                            if (px + 1 < suspicious_map.GetLength(0) && py > 0 && suspicious_map[px + 1, py - 1] > 128)
                            {
                                suspicious_map[px, py] = 130;
                                MarkSuspiciousSquare((byte*)bdata.Scan0, px, py, 0xff808000);
                            }
                            else
                            {
                                suspicious_map[px, py] = 255;
                                MarkSuspiciousSquare((byte*)bdata.Scan0, px, py, 0xffffff00);

                                // The point is added to localglitchlist unless an entry with the
                                // same coordinates is already listed.
                                if (localglitchlist.FindIndex((item) => item.x == x && item.y == y) == -1)
                                    localglitchlist.Add(new Glitch(pos, x, y));

                                // A globalglitchlist entry whose id is within 10 of pos and which
                                // lies within 2 * neighbourhood pixels in both x and y suppresses
                                // the report; with neighbourhood 20 that range is 40 pixels.
                                int PIXELDISTANCE = neighbourhood * 2;

                                if (globalglitchlist.FindIndex((item) => Math.Abs(pos - item.id) <= 10 && Math.Abs(x - item.x) <= PIXELDISTANCE && Math.Abs(y - item.y) <= PIXELDISTANCE) < 0)
                                {
                                    if (suspicious_size == 1)
                                        label_info.Text = "Suspicious pixel chunk found at " + x + " x " + y;
                                    else
                                        label_info.Text = "Suspicious pixel chunk found at " + x + " x " + y + " (" + f + " pixels)";

                                    // Recorded so the next call resumes on the following row.
                                    last_suspicious_x = x;
                                    last_suspicious_y = y;

                                    {
                                        // The point from DisplayCoords becomes a screen position
                                        // by adding the form's client origin on screen and the
                                        // offsets of panelPicture and pictureBox.
                                        Point p = DisplayCoords(new Point(x, y));
                                        Rectangle bnd = this.RectangleToScreen(this.ClientRectangle);
                                        int winx = bnd.X + panelPicture.Left + pictureBox.Left + p.X;
                                        int winy = bnd.Y + panelPicture.Top + pictureBox.Top + p.Y;

                                        // automatic scroll when not visible

                                        int scrolldeltax = 0;
                                        int scrolldeltay = 0;

                                        // The scroll margin starts at 100 pixels and halves until
                                        // the client area is at least that large in both
                                        // directions; a client area of 150 by 80 gives 50.
                                        int borderpixmin = 100;

                                        while (bnd.Width < borderpixmin || bnd.Height < borderpixmin)
                                            borderpixmin /= 2;

                                        // A point closer than the margin to an edge gets a scroll
                                        // delta that would bring it back to the margin, negative
                                        // towards the left or top and positive towards the right
                                        // or bottom.
                                        if (winx < bnd.Left + borderpixmin)
                                            scrolldeltax = winx - bnd.Left - borderpixmin;
                                        if (winx >= bnd.Right - borderpixmin)
                                            scrolldeltax = winx - bnd.Right + borderpixmin;
                                        if (winy < bnd.Top + borderpixmin)
                                            scrolldeltay = winy - bnd.Top - borderpixmin;
                                        if (winy >= bnd.Bottom - borderpixmin)
                                            scrolldeltay = winy - bnd.Bottom + borderpixmin;

                                        if (scrolldeltax != 0 || scrolldeltay != 0)
                                        {
                                            int startscrollx = panelPicture.HorizontalScroll.Value;
                                            int startscrolly = panelPicture.VerticalScroll.Value;
                                            panelPicture.AutoScrollPosition = new Point(startscrollx + scrolldeltax, startscrolly + scrolldeltay);
                                            // The panel may clamp the scroll position, so the real
                                            // change is read back and the cursor position is moved
                                            // by that amount instead of the requested delta.
                                            scrolldeltax = panelPicture.HorizontalScroll.Value - startscrollx;
                                            scrolldeltay = panelPicture.VerticalScroll.Value - startscrolly;
                                            winx -= scrolldeltax;
                                            winy -= scrolldeltay;
                                        }

                                        // mouse position
                                        Cursor.Position = new Point(winx, winy);
                                        // Confines the mouse cursor to the form's bounds.
                                        Cursor.Clip = new Rectangle(this.Location, this.Size);
                                    }
                                    found = true;

                                    // Setting the three loop variables just under int.MaxValue
                                    // ends all three loops: the following increments reach
                                    // 2147483638 without overflow, whereas int.MaxValue would wrap
                                    // to a negative value and keep the loops running.
                                    channel = 2147483637;
                                    x = 2147483637;
                                    y = 2147483637;
                                }
                                else
                                    label_info.Text += " Skipped a known glitch at " + x + " x " + y;
                            }
                        }
                    }

                    pixPointer++;
                    if (pixPrev != null)
                        pixPrev++;
                    if (pixNext != null)
                        pixNext++;
                }

            // All locks are released before the UI updates below, including on the found path
            // where the loops were cut short.
            bitmap_current.UnlockBits(bdata);

            if (bdata_prev != null)
                bitmap_prev.UnlockBits(bdata_prev);

            if (bdata_next != null)
                bitmap_next.UnlockBits(bdata_next);

            // With nothing found the resume position goes back to -1 and every cell of
            // suspicious_map is cleared, so the next call rescans the frame from the top.
            if (!found)
            {
                label_info.Text = "No suspicious point found";
                last_suspicious_x = -1;
                last_suspicious_y = -1;
                Array.Clear(suspicious_map, 0, suspicious_map.Length);
            }
            else
            {
                pictureBox.Cursor = cursors[107];
                foundcursor = true;
            }

            pictureBox.Refresh();

            return found;
        }

        /// <summary>
        /// Calls Blur for every pixel of bdata four times: along each row left to right then right
        /// to left, then along each column top to bottom then bottom to top. lastval is reset to 0
        /// at the start of each pass and carries state from one Blur call to the next within it;
        /// map, ext and changebitmap are passed through. The local xsize and ysize come from bdata
        /// and hide the form's fields of the same names.
        /// </summary>
        public unsafe void BlurMap(ref byte[,] map, BitmapData bdata, byte ext, bool changebitmap)
        {
            int xsize = bdata.Width;
            int ysize = bdata.Height;

            byte* pixPointer = (byte*)bdata.Scan0;

            // horizontal

            for (int y = 0; y < ysize; y++)
            {
                int lastval = 0;

                for (int x = 0; x < xsize; x++)
                    Blur(ref map, ext, changebitmap, xsize, ref lastval, x, y, pixPointer);

                // last one back, to avoid lines appearing on the right

                lastval = 0;

                for (int x = xsize - 1; x >= 0; x--)
                    Blur(ref map, ext, changebitmap, xsize, ref lastval, x, y, pixPointer);
            }

            // vertical

            for (int x = 0; x < xsize; x++)
            {
                int lastval = 0;

                for (int y = 0; y < ysize; y++)
                    Blur(ref map, ext, changebitmap, xsize, ref lastval, x, y, pixPointer);

                // last one back, to avoid lines appearing on the bottom

                lastval = 0;

                for (int y = ysize - 1; y >= 0; y--)
                    Blur(ref map, ext, changebitmap, xsize, ref lastval, x, y, pixPointer);
            }

        }

        /// <summary>
        /// Repairs pixels flagged in unsafemap on rows y1 to y2 - 1, stopping early once
        /// break_request is set. For each flagged pixel it estimates in parallel the motion of a 32
        /// by 32 window from bData1 and from bData3 to bData2, weights each estimate by how well it
        /// matched, and writes the weighted average of the two shifted source pixels into bData4
        /// wherever unsafemap exceeds a distance-dependent threshold, then lowers unsafemap to that
        /// threshold.
        /// </summary>
        public unsafe void AddTranslations(int y1, int y2, int weightlimit,
            BitmapData bData1, BitmapData bData2, BitmapData bData3, BitmapData bData4, bool paint_dots = false)
        {
            int steps = 0;

            int weight1 = weightlimit;
            int weight3 = weightlimit;

            int skiptransa = 0;
            int skiptransb = 0;

            // Threshold factor for starting a repair: accuracy 0 gives 2.0, 4.5 gives 1.0 and 9
            // gives 0, so higher accuracy lets lower unsafemap values trigger a repair.
            float p = 2.0f - accuracy / 4.5f;

            byte* pix1p = (byte*)bData1.Scan0;
            byte* pix3p = (byte*)bData3.Scan0;
            byte* pix4p = (byte*)bData4.Scan0;

            int red, green, blue;

            for (int y = y1; y < y2 && !break_request; y++)
            {
                skiptransa = 0;
                skiptransb = 0;

                // Columns stay 16 pixels from each side, matching the size 16 window passed to
                // FindTranslationOfArea; that search still returns false for rows too close to the
                // top or bottom.
                for (int x = 16; x < xsize - 16; x++)
                {
                    int sensitivity = this.unsafesensitivity;

                    if (goodmap[x, y] == 0)
                    {
                        if (unsafemap[x, y] > p * sensitivity)
                        {
                            // Skips a pixel whose upper or left neighbour has an unsafemap value
                            // from 1 to sensitivity inclusive; the check is off for the first two
                            // rows of the range.
                            if (y > y1 + 1 && (unsafemap[x, y - 1] <= sensitivity && unsafemap[x, y - 1] > 0 || unsafemap[x - 1, y] <= sensitivity && unsafemap[x - 1, y] > 0))
                                continue;   // too complicated

                            int move1x = 0;
                            int move1y = 0;
                            int terr1 = 0;
                            bool transa = false;
                            int move3x = 0;
                            int move3y = 0;
                            int terr3 = 0;
                            bool transb = false;

                            // The two searches run together and write separate variables;
                            // Parallel.Invoke returns only after both delegates finish, so the
                            // results can be read directly afterwards.
                            Parallel.Invoke(() =>
                            {
                                if (skiptransa > 0)
                                {
                                    skiptransa--;
                                    weight1 = 0;
                                }
                                else
                                    transa = FindTranslationOfArea(bData1, bData2, x, y, 16, distancea, ref move1x, ref move1y, ref terr1, ref steps, true);

                                // Match weight is ((weightlimit - terr) / weightlimit) squared,
                                // floored at 0, times weightlimit: with weightlimit 100, terr 40
                                // gives 0.6 squared = 0.36 and weight 36, while terr 100 or more
                                // gives 0.
                                double part = weightlimit - terr1;

                                if (part < 0)
                                    part = 0;

                                part /= weightlimit;
                                part *= part;

                                weight1 = (int)(part * weightlimit);
                            },
                            () =>
                            {
                                if (skiptransb > 0)
                                {
                                    skiptransb--;
                                    weight3 = 0;
                                }
                                else
                                    transb = FindTranslationOfArea(bData3, bData2, x, y, 16, distancea, ref move3x, ref move3y, ref terr3, ref steps, true);

                                double part = weightlimit - terr3;

                                if (part < 0)
                                    part = 0;

                                part /= weightlimit;
                                part *= part;

                                weight3 = (int)(part * weightlimit);
                            });

                            int dosum = weight1 + weight3;

                            // Both shifts must be found and at least one weight must be positive,
                            // so dosum is never zero in the division below.
                            if (transa && transb && dosum > 0)
                            {
                                long move1 = (move1x + move1y * xsize) * 4;
                                long move3 = (move3x + move3y * xsize) * 4;

                                int tx1 = -16;
                                int tx2 = 16;
                                int ty1 = -16;
                                int ty2 = 16;
                                if (x + tx1 < 0)
                                    tx1 = -x;
                                if (x + tx2 >= xsize)
                                    tx2 = xsize - x;
                                if (y + ty1 < 0)
                                    ty1 = -y;
                                if (y + ty2 >= ysize)
                                    ty2 = ysize - y;

                                for (int tiy = ty1; tiy <= ty2; tiy++)
                                    for (int tix = tx1; tix <= tx2; tix++)
                                    {
                                        // The replacement threshold grows by lmul per pixel of
                                        // Manhattan distance from the centre and as the match
                                        // weights fall: with weightlimit 100 and dosum 100 the
                                        // centre threshold is (200 - 100) / 9 = 11, so only pixels
                                        // with unsafemap above 11 are replaced.
                                        int km = (2 * weightlimit - dosum + lmul * (Math.Abs(tix) + Math.Abs(tiy))) / 9;

                                        if (unsafemap[x + tix, y + tiy] > km)
                                        {
                                            long p2 = (x + tix + (y + tiy) * xsize) * 4;

                                            red = 0;
                                            green = 0;
                                            blue = 0;

                                            // Each channel is a weighted sum divided by dosum;
                                            // with weights 36 and 64 and source bytes 100 and 200
                                            // the result is (3600 + 12800) / 100 = 164.
                                            if (weight1 > 0)
                                            {
                                                red += weight1 * pix1p[p2 + move1 + 2];
                                                green += weight1 * pix1p[p2 + move1 + 1];
                                                blue += weight1 * pix1p[p2 + move1 + 0];
                                            }

                                            if (weight3 > 0)
                                            {
                                                red += weight3 * pix3p[p2 + move3 + 2];
                                                green += weight3 * pix3p[p2 + move3 + 1];
                                                blue += weight3 * pix3p[p2 + move3 + 0];
                                            }

                                            if (dosum > 0)
                                            {
                                                red /= dosum;
                                                green /= dosum;
                                                blue /= dosum;
                                            }

                                            pix4p[p2 + 0] = (byte)blue;
                                            pix4p[p2 + 1] = (byte)green;
                                            pix4p[p2 + 2] = (byte)red;

                                            // Lowering the map value to km means a later
                                            // overlapping window rewrites this pixel only if its
                                            // own threshold is lower.
                                            unsafemap[x + tix, y + tiy] = (byte)km;
                                        }
                                    }
                            }
                        }
                    }
                }

                // Every eighth row appends a dot to label_info as progress and processes pending
                // window messages.
                if (paint_dots && ((y & 7) == 7))
                {
                    label_info.Text += "•";
                    label_info.Refresh();
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Finds the bounding box of non-dark pixels in the top logoymaxpercent percent of the
        /// current frame and, if its size is acceptable, copies it into logo_bitmap with an alpha
        /// plane derived from brightness, plus a copy logo_blur with widened alpha. A pixel counts
        /// when the Euclidean length of its three colour bytes exceeds 20. logo_bitmap and
        /// logo_blur are cleared first, so a rejected box leaves no logo, while the box bounds and
        /// sizes are stored in the logo fields either way.
        /// </summary>
        public unsafe void SetLogo()
        {
            if (bitmap_current == null)
                return;

            // Only these rows are locked and scanned; with ysize 1080 and logoymaxpercent 10 that
            // is 108 rows.
            int logoysizemax = ysize * logoymaxpercent / 100;

            Rectangle bounds = new Rectangle(0, 0, xsize, logoysizemax);
            BitmapData bdata = bitmap_current.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            byte* pixPointer = (byte*)bdata.Scan0;

            logoxmin = Int32.MaxValue;
            logoxmax = Int32.MinValue;
            logoymin = Int32.MaxValue;
            logoymax = Int32.MinValue;

            int maxval = 0;

            logo_bitmap = null;
            logo_blur = null;

            for (int y = 0; y < logoysizemax; y++)
                for (int x = 0; x < xsize; x++)
                {
                    int p = (y * xsize + x) * 4;
                    int r = pixPointer[p + 0];
                    int g = pixPointer[p + 1];
                    int b = pixPointer[p + 2];

                    // A grey of 12 in each byte gives sqrt(3 * 144), about 20.8, which just passes
                    // the test below.
                    int val = (int)Math.Sqrt(1.0 * b * b + g * g + r * r);

                    if (val > 20)
                    {
                        if (x < logoxmin)
                            logoxmin = x;

                        if (x > logoxmax)
                            logoxmax = x;

                        if (y < logoymin)
                            logoymin = y;

                        if (y > logoymax)
                            logoymax = y;

                        if (val > maxval)
                            maxval = val;
                    }
                }

            // The box is widened by one pixel to the left, right and top where the image allows;
            // the bottom edge is kept.
            if (logoxmin > 0)
                logoxmin--;
            if (logoxmax < xsize - 1)
                logoxmax++;
            if (logoymin > 0)
                logoymin--;

            logoxsize = logoxmax - logoxmin + 1;
            logoysize = logoymax - logoymin + 1;

            // Boxes wider than a quarter or taller than a ninth of the frame, or smaller than 20
            // by 10, are rejected and the logo stays unset.
            if (logoxsize > xsize / logoxdivider || logoysize > ysize / logoydivider)
                label_info.Text = "Unable to set logo - the area is too large: " + logoxsize + " x " + logoysize + " (limit is " + (xsize / logoxdivider) + " x " + (ysize / logoydivider) + ")";
            else
            if (logoxsize < 20 || logoysize < 10)
                label_info.Text = "Unable to set logo - the area is too small: " + logoxsize + " x " + logoysize;
            else
            {


                // Indexed [x, y, plane], with planes 0 to 2 holding bytes 0 to 2 of the source
                // pixel in memory order and plane 3 the alpha; pixels below the threshold stay all
                // zero.
                logo_bitmap = new byte[logoxsize, logoysize, 4];

                for (int y = logoymin; y <= logoymax; y++)
                    for (int x = logoxmin; x <= logoxmax; x++)
                    {
                        int p = (y * xsize + x) * 4;
                        int r = pixPointer[p + 0];
                        int g = pixPointer[p + 1];
                        int b = pixPointer[p + 2];


                        int val = (int)Math.Sqrt(1.0 * b * b + g * g + r * r);

                        if (val >= 20)
                        {
                            int xx = x - logoxmin;
                            int yy = y - logoymin;

                            logo_bitmap[xx, yy, 0] = (byte)(r);
                            logo_bitmap[xx, yy, 1] = (byte)(g);
                            logo_bitmap[xx, yy, 2] = (byte)(b);

                            // Alpha is full for pixels at least 85% as bright as the brightest one
                            // and scales linearly below that: with maxval 200, val 170 gives 255
                            // and val 100 gives 127.
                            if (val >= maxval * 85 / 100)
                                logo_bitmap[xx, yy, 3] = 255;
                            else
                                logo_bitmap[xx, yy, 3] = (byte)(val * 255 / maxval);
                        }
                    }

                // logo_blur starts as a copy and gets full alpha wherever a four-neighbour in
                // logo_bitmap has a nonzero plane-0 byte, growing the opaque area one pixel around
                // those pixels; neighbours are read from logo_bitmap, so the growth does not
                // cascade.
                logo_blur = (byte[,,])logo_bitmap.Clone();

                for (int yy = 0; yy < logoysize; yy++)
                    for (int xx = 0; xx < logoxsize; xx++)
                    {
                        int around = 0;

                        if (xx > 0)
                            around += logo_bitmap[xx - 1, yy, 0];
                        if (yy > 0)
                            around += logo_bitmap[xx, yy - 1, 0];
                        if (xx < logoxsize - 1)
                            around += logo_bitmap[xx + 1, yy, 0];
                        if (yy < logoysize - 1)
                            around += logo_bitmap[xx, yy + 1, 0];

                        if (around > 0)
                            logo_blur[xx, yy, 3] = 0xff;
                    }

                label_info.Text = "Logo set " + logoxmin + "," + logoymin + " - " + logoxmax + "," + logoymax + " (" + logoxsize + " x " + logoysize + ")";
            }

            // Reached on every path after the lock, including both rejected-size branches.
            bitmap_current.UnlockBits(bdata);
        }

        /// <summary>
        /// Replaces bitmap_stable with a new copy of the current frame, disposing the previous copy
        /// first, and sets masterpointsglobal and masterpointslocal to null.
        /// </summary>
        public void SetMaster()
        {
            if (bitmap_stable != null)
            {
                bitmap_stable.Dispose();
                bitmap_stable = null;
            }

            bitmap_stable = new Bitmap(bitmap_current);

            masterpointsglobal = null;
            masterpointslocal = null;
        }
    }
}

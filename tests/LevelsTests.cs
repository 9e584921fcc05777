/*
 * Tests the levels corrections by sending key presses to an App that holds generated frames, then
 * measuring the result against Frames.Scene. While a mode is not yet selected, the first J or K
 * press selects it in comboBox_fixmode and the next press runs it. F7 runs the mode that is
 * already selected. Pressing U on frame 1 is what lets a later correction from the master succeed.
 * S switches the levels source to the master; without S the source shown is Neighbours.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Telvetia.Tests
{
    public class LevelsTests
    {
        // the scene darkened by a smooth ramp: 40 % darker at the left edge, unchanged at the right
        static Bitmap Ramp() => Frames.Make(160, 120, (x, y) =>
        {
            Color c = Frames.Scene(x, y);
            // f runs from 0.6 at x = 0 to 1.0 at x = 159, so a green of 200 becomes 120 at the
            // left edge and stays 200 at the right; the int casts truncate.
            double f = 0.6 + 0.4 * x / 159.0;
            return Color.FromArgb((int)(c.R * f), (int)(c.G * f), (int)(c.B * f));
        });

        /// <summary>
        /// averages Frames.Diff to the plain scene over 160 × 120 = 19 200 pixels, so it assumes a
        /// bitmap of that size.
        /// </summary>
        static double MeanError(Bitmap b)
        {
            double sum = 0;
            for (int y = 0; y < 120; y++) for (int x = 0; x < 160; x++) sum += Frames.Diff(b.GetPixel(x, y), Frames.Scene(x, y));
            return sum / (160 * 120);
        }

        // the largest jump, along a row away from the edges, of the difference to the scene's green
        static int LargestStep(Bitmap b)
        {
            // starting x at 10 and comparing with x - 1 covers columns 9 to 149; a smooth
            // correction keeps neighbouring differences close, so a large value marks an abrupt
            // edge in the correction.
            int max = 0;
            for (int y = 0; y < 120; y++)
                for (int x = 10; x < 150; x++)
                {
                    int d1 = b.GetPixel(x - 1, y).G - Frames.Scene(x - 1, y).G, d2 = b.GetPixel(x, y).G - Frames.Scene(x, y).G;
                    max = Math.Max(max, Math.Abs(d2 - d1));
                }
            return max;
        }

        [Fact]
        public void J10_GlobalLevelsFromMasterAndWithoutMaster()
        {
            // each channel is cut to 70 % with integer division, so 200 becomes 140; frame 1 stays
            // the plain scene.
            Bitmap dark = Frames.Make(160, 120, (x, y) => { Color c = Frames.Scene(x, y); return Color.FromArgb(c.R * 7 / 10, c.G * 7 / 10, c.B * 7 / 10); });
            using (App app = new App(Frames.Still(), dark))
            {
                // on frame 2 with no master set, S and the first J pick Global levels, and the
                // second J finds no master and changes nothing.
                app.Key(Keys.Right);
                app.Key(Keys.S);
                app.Key(Keys.J);
                Assert.Equal("Global levels", app.Get<ComboBox>("comboBox_fixmode").Text);
                app.Key(Keys.J);
                Assert.Equal("No master image set.", app.Text("label_info"));
                Assert.Equal("Changes:  0", app.Text("label_changes"));

                // U on frame 1 sets the master; back on frame 2, F7 reruns Global levels, which
                // must cut the mean error by more than five times.
                app.Key(Keys.Left);
                app.Key(Keys.U);
                app.Key(Keys.Right);
                double before = MeanError(app.Form.bitmap_current);
                app.Key(Keys.F7);
                Assert.Equal("Changed levels.", app.Text("label_info"));
                Assert.True(MeanError(app.Form.bitmap_current) < before / 5);
            }

            // halves at 60 and 180 in the master, 120 and 180 in the frame: with 4 points the
            // sections split at a third and two thirds of the pixels, so the dark half is matched
            Func<int, Bitmap> halves = dark => Frames.Make(160, 120, (x, y) => x < 80 ? Color.FromArgb(dark, dark, dark) : Color.FromArgb(180, 180, 180));
            using (App app = new App(halves(60), halves(120)))
            {
                app.Key(Keys.U);
                app.Key(Keys.Right);
                app.Key(Keys.S);
                // the point count is set before the mode runs, so the run uses 4 points.
                app.Get<NumericUpDown>("numericUpDown_points").Value = 4;
                app.Key(Keys.J);
                app.Key(Keys.J);
                // (10, 10) lies in the dark half and (150, 10) in the bright half; the message
                // prints the actual colour if the check fails.
                Assert.True(Frames.Diff(app.Pixel(10, 10), Color.FromArgb(60, 60, 60)) <= 1, app.Pixel(10, 10).ToString());
                Assert.True(Frames.Diff(app.Pixel(150, 10), Color.FromArgb(180, 180, 180)) <= 1, app.Pixel(150, 10).ToString());
            }
        }

        [Fact]
        public void J11_LocalLevelsFromMasterUndoesARamp()
        {
            using (App app = new App(Frames.Still(), Ramp()))
            {
                app.Key(Keys.U);
                app.Key(Keys.Right);
                app.Key(Keys.S);
                Assert.Equal("Master", app.Get<ComboBox>("comboBox_levelsfrom").Text);
                app.Key(Keys.J);
                app.Key(Keys.J);
                // a global run comes first, to record the error that one mapping for the whole
                // frame leaves on the ramp.
                double global = MeanError(app.Form.bitmap_current);

                // Escape drops that change, so the local run starts again from the ramped frame.
                app.Key(Keys.Escape);
                double before = MeanError(app.Form.bitmap_current);
                app.Key(Keys.K);
                Assert.Equal("Local levels", app.Get<ComboBox>("comboBox_fixmode").Text);
                app.Key(Keys.K);
                double local = MeanError(app.Form.bitmap_current);

                Assert.Equal("Changed levels.", app.Text("label_info"));
                // local must be under 3 and under a third of the global error, because one mapping
                // cannot follow a darkening that varies with x.
                Assert.True(local < 3 && local < global / 3, $"before {before} global {global} local {local}");
                // the step limit of 5 checks that the local result has no abrupt edges.
                Assert.True(LargestStep(app.Form.bitmap_current) <= 5, "step " + LargestStep(app.Form.bitmap_current));
            }
        }

        [Fact]
        public void LocalLevelsFromNeighboursAndWithoutMaster()
        {
            // frames 1 and 3 are the plain scene around the ramped frame 2, and no master is set.
            using (App app = new App(Frames.Still(), Ramp(), Frames.Still()))
            {
                app.Key(Keys.Right);
                app.Key(Keys.K);
                Assert.Equal("Neighbours", app.Get<ComboBox>("comboBox_levelsfrom").Text);
                app.Key(Keys.K);
                Assert.True(MeanError(app.Form.bitmap_current) < 3);

                app.Key(Keys.Escape);
                // S switches the source to the master; the mode is still Local levels, so one K
                // runs it, reports the missing master and leaves the frame and the counter
                // untouched.
                app.Key(Keys.S);
                Color before = app.Pixel(10, 10);
                app.Key(Keys.K);
                Assert.Equal("No master image set.", app.Text("label_info"));
                Assert.Equal(before, app.Pixel(10, 10));
                Assert.Equal("Changes:  0", app.Text("label_changes"));
            }
        }
    }
}

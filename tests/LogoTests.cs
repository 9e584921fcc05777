/*
 * Tests setting a logo from one frame and removing it from another, on 320 × 240 frames built by
 * Logo. Ctrl+O takes the logo from the current frame, and O or F7 with the logo mode then works on
 * the current frame. LogoError measures the result against the plain scene over the bar area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Telvetia.Tests
{
    public class LogoTests
    {
        const int W = 320, H = 240;
        // the logo: grey bars 4 pixels wide laid over the scene, which they also darken by a fifth
        static Bitmap Logo(Func<int, int, Color> under, int x2 = 60) => Frames.Make(W, H, (x, y) =>
        {
            Color c = under(x, y);
            // bars cover x from 20 to x2 - 1 and rows 10 to 21; an odd (x - 20) / 4 leaves a gap,
            // so columns 20–23 are bar, 24–27 scene, and so on. Over black a bar pixel is 60; over
            // 100 it is 140.
            if (x < 20 || x >= x2 || y < 10 || y >= 22 || (x - 20) / 4 % 2 == 1) return c;
            return Color.FromArgb(c.R * 4 / 5 + 60, c.G * 4 / 5 + 60, c.B * 4 / 5 + 60);
        });

        static double LogoError(Bitmap b)
        {
            double sum = 0;
            // averages over the 40 × 12 box of the default x2 = 60, gaps included.
            for (int y = 10; y < 22; y++) for (int x = 20; x < 60; x++) sum += Frames.Diff(b.GetPixel(x, y), Frames.Scene(x, y));
            return sum / (40 * 12);
        }

        [Fact]
        public void J9_SetLogoThenRemoveItFromTheScene()
        {
            // the bars over black on frame 1 are what Ctrl+O takes as the logo; frame 2 has the
            // same bars over the scene.
            using (App app = new App(Logo((x, y) => Color.Black), Logo(Frames.Scene)))
            {
                app.Key(Keys.Control | Keys.O);
                Assert.StartsWith("Logo set", app.Text("label_info"));

                app.Key(Keys.Right);
                double before = LogoError(app.Form.bitmap_current);
                app.Key(Keys.O);
                Assert.Equal("Fix logo", app.Get<ComboBox>("comboBox_fixmode").Text);
                app.Key(Keys.O);

                Assert.StartsWith("The logo has been processed with compensation", app.Text("label_info"));
                double after = LogoError(app.Form.bitmap_current);
                // the error must drop under 8 and below a quarter of before, while (200, 100), far
                // from the bars, must stay exact.
                Assert.True(after < 8 && after < before / 4, $"before {before} after {after}");
                Assert.Equal(Frames.Scene(200, 100), app.Pixel(200, 100));
                Assert.Equal("Changes:  1", app.Text("label_changes"));
            }
        }

        [Fact]
        public void SetLogoRefusesAnAreaTooLargeAndFixLogoNeedsALogo()
        {
            // x2 = 140 widens the bars to 120 columns, and setting the logo refuses that area.
            using (App app = new App(Logo((x, y) => Color.Black, 140), Logo(Frames.Scene)))
            {
                app.Key(Keys.Control | Keys.O);
                Assert.StartsWith("Unable to set logo - the area is too large", app.Text("label_info"));

                app.Key(Keys.Right);
                // with no logo set, running index 8 with F7 reports the missing logo and records
                // no change.
                app.Get<ComboBox>("comboBox_fixmode").SelectedIndex = 8;
                app.Key(Keys.F7);
                Assert.Equal("The logo has not been set yet!", app.Text("label_info"));
                Assert.Equal("Changes:  0", app.Text("label_changes"));
            }
        }
    }
}

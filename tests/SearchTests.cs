/*
 * Tests searching frames for small bright spots. F3 checks the current frame, F4 and F2 seek
 * forward and back, and Ctrl+F3 handles the spots of the current frame. Clicks on the search
 * labels change their settings. Results are read from label_info and textBox_number.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Telvetia.Tests
{
    public class SearchTests
    {
        // frame 3 of 5 holds a white round spot of radius 3 at (80, 60)
        static Bitmap WhiteSpot() => Frames.Make(160, 120, (x, y) => (x - 80) * (x - 80) + (y - 60) * (y - 60) > 9 ? Frames.Scene(x, y) : Color.White);

        [Fact]
        public void J5_FindsTheSpotAndSeeksToIt()
        {
            using (App app = new App(Frames.Still(), Frames.Still(), WhiteSpot(), Frames.Still(), Frames.Still()))
            {
                // frame 1 is plain, so F3 finds nothing; F4 then stops on frame 3 at 80 x 57, the
                // top row of the disk, since 60 - 3 = 57.
                app.Key(Keys.F3);
                Assert.Equal("No suspicious point found", app.Text("label_info"));
                app.Key(Keys.F4);
                Assert.Equal("3", app.Text("textBox_number"));
                Assert.Equal("Suspicious pixel chunk found at 80 x 57", app.Text("label_info"));

                // a glitch found before is known: seeking again passes it
                app.Key(Keys.End);
                // from the last frame, F2 goes back past the known spot on frame 3 and lands on
                // frame 1.
                app.Key(Keys.F2);
                Assert.Equal("1", app.Text("textBox_number"));
            }
        }

        [Fact]
        public void FixAllSpotsOfTheFrameLeavesNone()
        {
            using (App app = new App(Frames.Still(), WhiteSpot(), Frames.Still()))
            {
                app.Key(Keys.Right);
                // a brush large enough for the spot around the point found at its top
                for (int i = 0; i < 4; i++) app.Key(Keys.OemCloseBrackets);
                // Ctrl+F3 brushes out the spot as one change; the later F3 confirms nothing is
                // left.
                app.Key(Keys.Control | Keys.F3);
                Assert.Equal("No suspicious point found", app.Text("label_info"));
                Assert.True(Frames.MaxDiff(app.Form.bitmap_current, Frames.Scene, 76, 56, 85, 65) <= 2);
                Assert.Equal("Changes:  1", app.Text("label_changes"));
                app.Key(Keys.F3);
                Assert.Equal("No suspicious point found", app.Text("label_info"));
            }
        }

        [Fact]
        public void SearchLabelsCycleTheirValues()
        {
            using (App app = new App(Frames.Still()))
            {
                // the second left click on the limit goes from L40 to L5, so the values run in a
                // cycle; right clicks step the distance and extreme labels.
                app.Mouse("label_limit", "OnClick");
                Assert.Equal("L40", app.Text("label_limit"));
                app.Mouse("label_limit", "OnClick");
                Assert.Equal("L5", app.Text("label_limit"));
                app.Mouse("label_distancem", "OnClick", button: MouseButtons.Right);
                Assert.Equal("D8", app.Text("label_distancem"));
                app.Mouse("label_extreme", "OnClick", button: MouseButtons.Right);
                Assert.Equal("E5", app.Text("label_extreme"));
                app.Mouse("label_size", "OnClick");
                Assert.Equal("S2", app.Text("label_size"));
            }
        }
    }
}

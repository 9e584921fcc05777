/*
 * Tests manual brushing, blend sources, undo, saving, moving and deleting frames, driven by keys
 * and by mouse events sent to pictureBox. ClickAt converts an image point to display coordinates
 * before sending a press and a release, so a click lands on that image pixel. label_changes and
 * the files in app.Dir show what each step kept.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Telvetia.Tests
{
    public class ManualTests
    {
        static void ClickAt(App app, int x, int y)
        {
            // the mapping is taken at click time, because the zoom in use decides where an image
            // pixel is shown.
            Point p = app.Form.DisplayCoords(new Point(x, y));
            app.Mouse("pictureBox", "OnMouseDown", p.X, p.Y);
            app.Mouse("pictureBox", "OnMouseUp", p.X, p.Y);
        }

        [Fact]
        public void J2_BrushClickReplacesTheSpotWithTheNeighbours()
        {
            // the spot with a scratch along row 60 running left of it
            Bitmap scratched = Frames.Spot(80, 60, 40);
            // a white line on row 60 from x = 40 up to the spot.
            for (int x = 40; x < 80; x++) scratched.SetPixel(x, 60, Color.White);
            using (App app = new App(Frames.Still(), scratched, Frames.Still()))
            {
                app.Key(Keys.Right);
                // two ] presses raise the brush to 8, as the label shows.
                app.Key(Keys.OemCloseBrackets);
                app.Key(Keys.OemCloseBrackets);
                Assert.Equal("Brush:  8", app.Text("label_brush"));
                ClickAt(app, 80, 60);

                Assert.Equal("Manual", app.Get<ComboBox>("comboBox_mode").Text);
                // the 10 × 10 box around the spot must come within 2 of the scene, and the click
                // switches the mode to Manual.
                Assert.True(Frames.MaxDiff(app.Form.bitmap_current, Frames.Scene, 76, 56, 85, 65) <= 2);
                Assert.Equal("Changes:  1", app.Text("label_changes"));

                // zoomed in, a double click at the scratch's far end draws the line back to the spot
                app.Key(Keys.Add);
                // taken after the zoom, so the press lands on image pixel (40, 60).
                Point p = app.Form.DisplayCoords(new Point(40, 60));
                app.Mouse("pictureBox", "OnMouseDown", p.X, p.Y);
                app.Mouse("pictureBox", "OnMouseUp", p.X, p.Y);
                // the second press carries a click count of 2 and comes before OnDoubleClick, the
                // order Windows Forms raises them in.
                app.Mouse("pictureBox", "OnMouseDown", p.X, p.Y, MouseButtons.Left, 2);
                app.Mouse("pictureBox", "OnDoubleClick", p.X, p.Y, MouseButtons.Left, 2);
                app.Mouse("pictureBox", "OnMouseUp", p.X, p.Y);
                // the checked box now spans the whole scratch, from x = 38 to 85.
                Assert.True(Frames.MaxDiff(app.Form.bitmap_current, Frames.Scene, 38, 58, 85, 63) <= 2);
                // the release that ends the double click places no further brush
                Assert.Equal("Changes:  3", app.Text("label_changes"));
            }
        }

        [Fact]
        public void BlendModesChooseTheSource()
        {
            // red 200 before, grey as the current frame, blue 200 after.
            using (App app = new App(Frames.Plain(Color.FromArgb(200, 0, 0)), Frames.Plain(Color.Gray), Frames.Plain(Color.FromArgb(0, 0, 200))))
            {
                app.Key(Keys.Right);
                app.Get<CheckBox>("checkBox_position").Checked = false;
                // with checkBox_position off, the click averages the two neighbours: (200 + 0) / 2
                // = 100 for red and (0 + 200) / 2 = 100 for blue.
                ClickAt(app, 50, 50);
                Assert.Equal(Color.FromArgb(100, 0, 100), app.Pixel(50, 50));

                // N steps the blend to Source A, which takes the previous frame's red; the next N
                // takes the following frame's blue.
                app.Key(Keys.N);
                Assert.Equal("Source A", app.Get<ComboBox>("comboBox_blend").Text);
                ClickAt(app, 80, 50);
                Assert.Equal(Color.FromArgb(200, 0, 0), app.Pixel(80, 50));

                app.Key(Keys.N);
                ClickAt(app, 110, 50);
                Assert.Equal(Color.FromArgb(0, 0, 200), app.Pixel(110, 50));

                // Ctrl+N and Shift+N reach two more modes, checked only by name.
                app.Key(Keys.Control | Keys.N);
                Assert.Equal("Mix A+B", app.Get<ComboBox>("comboBox_blend").Text);
                app.Key(Keys.Shift | Keys.N);
                Assert.Equal("Noise", app.Get<ComboBox>("comboBox_blend").Text);
            }
        }

        [Fact]
        public void J3_SaveKeepsAnUndoFileAndUndoBringsBackTheEdits()
        {
            using (App app = new App(Frames.Still(), Frames.Spot(80, 60, 40), Frames.Still()))
            {
                app.Key(Keys.Right);
                Color spot = app.Pixel(80, 60);
                // F7 changes the spot, and Ctrl+Z restores it from memory with the counter back at
                // 0.
                app.Key(Keys.F7);
                Assert.NotEqual(spot, app.Pixel(80, 60));
                app.Key(Keys.Control | Keys.Z);
                Assert.Equal(spot, app.Pixel(80, 60));
                Assert.Equal("Changes:  0", app.Text("label_changes"));

                app.Key(Keys.F7);
                app.Key(Keys.Control | Keys.S);
                // the save keeps exactly one undo file for frame 2 holding the unchanged pixel,
                // while frame_2.png holds the corrected one.
                string[] undo = Directory.GetFiles(app.Dir, "frame_2.undo*");
                Assert.Single(undo);
                using (Bitmap old = new Bitmap(undo[0])) Assert.Equal(spot, old.GetPixel(80, 60));
                using (Bitmap saved = app.Saved("frame_2.png")) Assert.Equal(Frames.Scene(80, 60), saved.GetPixel(80, 60));

                // away and back: no memory copy is left, so undo takes the newest undo file
                app.Key(Keys.Right);
                app.Key(Keys.Left);
                app.Key(Keys.Control | Keys.Z);
                Assert.Equal(spot, app.Pixel(80, 60));
                Assert.Equal("Undo file #1", app.Text("label_changes"));
                // undo files are named by the second: drop the change rather than autosave it
                app.Key(Keys.Escape);
            }
        }

        [Fact]
        public void EscapeDropsChangesLeavingSavesAndDeleteRemoves()
        {
            using (App app = new App(Frames.Still(), Frames.Spot(80, 60, 40), Frames.Still()))
            {
                app.Key(Keys.Right);
                Color spot = app.Pixel(80, 60);
                app.Key(Keys.F7);
                // Escape restores the frame and clears the counter.
                app.Key(Keys.Escape);
                Assert.Equal(spot, app.Pixel(80, 60));
                Assert.Equal("Changes:  0", app.Text("label_changes"));

                // leaving a frame with changes saves it
                app.Key(Keys.F7);
                app.Key(Keys.Right);
                using (Bitmap saved = app.Saved("frame_2.png")) Assert.Equal(Frames.Scene(80, 60), saved.GetPixel(80, 60));

                // Shift+Delete on frame 3 removes its file and the total drops from 3 to 2.
                app.Key(Keys.Shift | Keys.Delete);
                Assert.False(File.Exists(Path.Combine(app.Dir, "frame_3.png")));
                Assert.Equal("/ 2", app.Text("label_total"));
            }
        }

        [Fact]
        public void CopyPasteAndMoveThePicture()
        {
            using (App app = new App(Frames.Plain(Color.Red), Frames.Still()))
            {
                // Ctrl+C on frame 1 copies the red picture that Ctrl+V later pastes onto frame 2.
                app.Key(Keys.Control | Keys.C);
                app.Key(Keys.Right);
                // Alt+Right shifts the picture one pixel right, so (50, 50) shows the scene's (49,
                // 50), counted as one change.
                app.Key(Keys.Alt | Keys.Right);
                Assert.Equal(Frames.Scene(49, 50), app.Pixel(50, 50));
                Assert.Equal("Changes:  1", app.Text("label_changes"));

                app.Key(Keys.Control | Keys.V);
                // compared by ToArgb because Color.Red is a named colour and Color equality also
                // compares names, so it would not equal the unnamed pixel read back from the
                // bitmap.
                Assert.Equal(Color.Red.ToArgb(), app.Pixel(50, 50).ToArgb());
                Assert.Equal("Changes:  2", app.Text("label_changes"));
            }
        }
    }
}

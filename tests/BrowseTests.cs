/*
 * Checks browsing a folder of frames: the order files are shown in, the keys that step through
 * them, zoom and stretch with the pixel readout, and the buttons that show a neighbour frame while
 * held. Each frame is one plain colour, so a single pixel tells which file is on screen.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Telvetia.Tests
{
    public class BrowseTests
    {
        [Fact]
        public void J1_OpensTheFolderAndMovesInNameOrder()
        {
            Color[] colors = { Color.FromArgb(200, 10, 10), Color.FromArgb(10, 200, 10), Color.FromArgb(10, 10, 200) };
            using (App app = new App(dir =>
            {
                // written out of order, so that the file system order is not the name order
                foreach (int i in new[] { 2, 0, 1 }) Frames.Plain(colors[i]).Save(Path.Combine(dir, "shot_" + (char)('a' + i) + ".png"));
            }))
            {
                // The files load in name order, shot_a first, whatever order they were written in.
                Assert.Equal("/ 3", app.Text("label_total"));
                Assert.Equal("shot_a", app.Text("label_filename"));
                Assert.Equal(colors[0].ToArgb(), app.Pixel(5, 5).ToArgb());

                app.Key(Keys.Right);
                Assert.Equal("shot_b", app.Text("label_filename"));
                Assert.Equal(colors[1].ToArgb(), app.Pixel(5, 5).ToArgb());

                // End jumps to the last frame, number 3, and Left steps back one.
                app.Key(Keys.End);
                Assert.Equal("3", app.Text("textBox_number"));
                app.Key(Keys.Left);
                Assert.Equal("shot_b", app.Text("label_filename"));
            }
        }

        [Fact]
        public void ZoomStretchAndPixelReadout()
        {
            using (App app = new App(Frames.Plain(Color.FromArgb(10, 20, 30))))
            {
                // Add doubles the zoom, so the 160-pixel frame shows 320 wide; the readout gives
                // the pointer position, that position halved to the image pixel, and that pixel's
                // R G B.
                app.Key(Keys.Add);
                Assert.Equal("Zoom: 2", app.Text("label_zoom"));
                Assert.Equal(320, app.Form.pictureBox.Width);
                app.Mouse("pictureBox", "OnMouseMove", 40, 41, MouseButtons.None);
                Assert.Equal("40 x 41 / 20 x 21 / 10 20 30", app.Text("label_pos"));

                // F5 ticks stretch, which docks the picture to fill its parent.
                app.Key(Keys.F5);
                Assert.True(app.Get<CheckBox>("checkBox_stretch").Checked);
                Assert.Equal(DockStyle.Fill, app.Form.pictureBox.Dock);
            }
        }

        [Fact]
        public void J4_OffsetMinusTwoTakesFrameNMinusTwo()
        {
            Color[] colors = { Color.Red, Color.Green, Color.Blue, Color.Yellow, Color.White };
            using (App app = new App(System.Array.ConvertAll(colors, c => Frames.Plain(c))))
            {
                app.Get<Control>("textBox_number").Text = "3";
                Assert.Equal("frame_3", app.Text("label_filename"));
                // From frame 3 an offset of -2 reaches frame 1, which is red and is shown only
                // while the button is held down.
                app.Get<NumericUpDown>("numericUpDown_source1").Value = -2;

                app.Mouse("button_showsource1", "OnMouseDown");
                Bitmap shown = (Bitmap)app.Form.pictureBox.Image;
                Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(3, 3).ToArgb());
                Assert.Equal("previous", app.Text("label_viewing"));
                app.Mouse("button_showsource1", "OnMouseUp");
                Assert.Same(app.Form.bitmap_current, app.Form.pictureBox.Image);

                // The second source keeps its own offset, which from frame 3 reaches frame 4,
                // yellow.
                app.Mouse("button_showsource2", "OnMouseDown");
                Assert.Equal(Color.Yellow.ToArgb(), ((Bitmap)app.Form.pictureBox.Image).GetPixel(3, 3).ToArgb());
                app.Mouse("button_showsource2", "OnMouseUp");

                // a right click on the neighbours label halves the offsets in whole frames
                app.Get<NumericUpDown>("numericUpDown_source1").Value = -3;
                // Two right clicks take -3 to -1.
                app.Mouse("label_neighbours", "OnClick", 0, 0, MouseButtons.Right);
                app.Mouse("label_neighbours", "OnClick", 0, 0, MouseButtons.Right);
                Assert.Equal(-1, app.Get<NumericUpDown>("numericUpDown_source1").Value);
            }
        }
    }
}

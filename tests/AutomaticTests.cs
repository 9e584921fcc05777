/*
 * Runs fix modes end to end on small synthetic folders and checks the frames, previews, readouts
 * and files they leave. Frames come from Frames.Scene, so neighbours agree exactly unless a spot,
 * shift, pan or brightening is put in. Modes are chosen by index or by key and run with F7, and
 * repairs are measured with MaxDiff over a rectangle.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Telvetia.Tests
{
    public class AutomaticTests
    {
        // frame 3 of 5 holds a round spot of radius 3 at (80, 60), each channel raised by 40
        static App SpotFolder() => new App(Frames.Still(), Frames.Still(), Frames.Spot(80, 60, 40), Frames.Still(), Frames.Still());

        static void GoTo(App app, int frame) => app.Get<Control>("textBox_number").Text = frame.ToString();

        [Fact]
        public void J6_FixSpotsStaticRemovesTheSpotAndSaves()
        {
            using (App app = SpotFolder())
            {
                GoTo(app, 3);
                Assert.Equal("Static", app.Get<ComboBox>("comboBox_preset").Text);
                Assert.Equal("Fix spots", app.Get<ComboBox>("comboBox_fixmode").Text);

                // Both neighbours are the plain scene, so they agree everywhere and each spot
                // pixel stands 40 above their average.
                app.Key(Keys.F7);

                // The box 76..84 by 56..64 covers the radius-3 spot around (80,60) with a margin,
                // and rows above 50 lie clear of the spot and its spread.
                Assert.True(Frames.MaxDiff(app.Form.bitmap_current, Frames.Scene, 76, 56, 85, 65) <= 2);
                Assert.Equal(0, Frames.MaxDiff(app.Form.bitmap_current, Frames.Scene, 0, 0, 160, 50));
                Assert.Equal("Changes:  1", app.Text("label_changes"));

                app.Key(Keys.Control | Keys.S);
                using (Bitmap saved = app.Saved("frame_3.png"))
                    Assert.True(Frames.MaxDiff(saved, Frames.Scene, 0, 0, 160, 120) <= 2);
            }
        }

        [Fact]
        public void FixForwardRunsUntilStopAtAndSavesOnTheWay()
        {
            using (App app = SpotFolder())
            {
                app.Get<NumericUpDown>("numericUpDown_stopat").Value = 4;
                app.Key(Keys.F8);
                Assert.Equal("4", app.Text("textBox_number"));
                using (Bitmap saved = app.Saved("frame_3.png"))
                    Assert.True(Frames.MaxDiff(saved, Frames.Scene, 0, 0, 160, 120) <= 2);
            }
        }

        [Fact]
        public void FixSpotsMovingFollowsAPanWhereStaticCannot()
        {
            // a steady pan of 3 pixels a frame; the middle frame holds the spot
            using (App app = new App(Frames.Still(160, 120, 3, 0), Frames.Spot(75, 60, 40), Frames.Still(160, 120, -3, 0)))
            {
                // The previous frame is the scene shifted 3 right and the next one 3 left, so the
                // neighbours are 6 pixels apart and Static cannot trust them.
                GoTo(app, 2);
                app.Key(Keys.F7);
                // the neighbours disagree, so Static sees motion and leaves the spot
                Assert.Equal(40, Frames.Diff(app.Pixel(75, 60), Frames.Scene(75, 60)));

                app.Key(Keys.Escape);
                // After Escape, T selects the Moving preset, and the second F7 on the same frame
                // repairs what Static left.
                app.Key(Keys.T);
                Assert.Equal("Moving", app.Get<ComboBox>("comboBox_preset").Text);
                app.Key(Keys.F7);

                // The Moving repair is held to within 4 of the scene in the box 71..79 by 56..64
                // around (75,60), looser than the 2 of the static case.
                Assert.True(Frames.MaxDiff(app.Form.bitmap_current, Frames.Scene, 71, 56, 80, 65) <= 4);
                Assert.Contains("replaced", app.Text("label_info"));
            }
        }

        [Fact]
        public void ShowModesGiveAPreviewAndLeaveTheFrame()
        {
            using (App app = SpotFolder())
            {
                GoTo(app, 3);
                ComboBox fixmode = app.Get<ComboBox>("comboBox_fixmode");
                // These are taken before any mode runs: the spot centre, a far point, and a point
                // 10 right of the centre, past the spot's edge but inside its spread.
                Color spot = app.Pixel(80, 60), away = app.Pixel(20, 20), spread = app.Pixel(90, 60);
                Color[] preview = new Color[5];
                Color[] previewSpread = new Color[5];
                Color[] previewAway = new Color[5];
                for (int mode = 0; mode < 5; mode++)
                {
                    // Each show mode writes a new preview into bitmap_alt and shows it, while the
                    // frame keeps its spot.
                    fixmode.SelectedIndex = mode;
                    app.Key(Keys.F7);
                    Bitmap alt = app.Get<Bitmap>("bitmap_alt");
                    Assert.Same(alt, app.Form.pictureBox.Image);
                    Assert.Equal("alternative", app.Text("label_viewing"));
                    preview[mode] = alt.GetPixel(80, 60);
                    previewSpread[mode] = alt.GetPixel(90, 60);
                    previewAway[mode] = alt.GetPixel(20, 20);
                    Assert.Equal(spot, app.Pixel(80, 60));
                }
                Assert.Equal("Changes:  0", app.Text("label_changes"));

                // Show good: green on good pixels only
                Assert.Equal(255, previewAway[0].G);
                // The spot pixel differs from the average, so it is not good and keeps its colour;
                // away pixels equal the average and get G set to 255.
                Assert.Equal(spot, preview[0]);
                // Show average and Show fixes: the neighbours' pixel in place of the spot
                Assert.Equal(Frames.Scene(80, 60), preview[1]);
                // Identical neighbours make the average the scene itself, and Show fixes must
                // reach that same value exactly at the spot centre.
                Assert.Equal(Frames.Scene(80, 60), preview[4]);
                // Show unsafe: red on the spot
                Assert.Equal(255, preview[2].R);
                Assert.Equal(away, previewAway[2]);
                // Show spots: the spot yellow, its spread marked in blue
                Assert.Equal(Color.FromArgb(255, 255, spot.B), preview[3]);
                // Yellow sets G and R to 255 and keeps blue; the spread mark raises only blue, so
                // R and G stay as they were.
                Assert.Equal(Color.FromArgb(spread.R, spread.G, 255), previewSpread[3]);
                Assert.Equal(away, previewAway[3]);

                // the readout over the bar beside a stretched preview, left of the picture
                app.Key(Keys.F5);
                Assert.True(app.Get<float>("filler_x") > 0);
                app.Mouse("pictureBox", "OnMouseMove", 0, 10, MouseButtons.None);
                Assert.DoesNotContain("/ E", app.Text("label_pos"));

                app.Key(Keys.Space);
                Assert.Same(app.Form.bitmap_current, app.Form.pictureBox.Image);

                // Save preview writes the last preview beside the frames, named by mode and parameters
                app.Key(Keys.Shift | Keys.S);
                string saved = Path.Combine(app.Dir, "_frame_3-Show fixes-C15R20T20D0M4A3.png");
                // The save runs on another thread: poll up to 50 times at 100 ms, then wait 300 ms
                // more so the file is whole before it is opened.
                for (int i = 0; i < 50 && !File.Exists(saved); i++) System.Threading.Thread.Sleep(100);
                System.Threading.Thread.Sleep(300);
                using (Bitmap file = new Bitmap(saved)) Assert.Equal(Frames.Scene(80, 60), file.GetPixel(80, 60));

                // a save that fails on its thread is told, and the program goes on
                File.Delete(saved);
                // A folder at the file's path makes the write fail; Dialog catches the message box
                // this raises while the loop pumps events.
                Directory.CreateDirectory(saved);
                bool told = false;
                app.Dialog(() =>
                {
                    app.Key(Keys.Shift | Keys.S);
                    for (int i = 0; i < 50 && !told; i++) { System.Threading.Thread.Sleep(100); Application.DoEvents(); }
                }, box => { told = true; box.Close(); });
                Assert.True(told);
            }
        }

        [Fact]
        public void NoNeighboursChangesNothing()
        {
            using (App app = new App(Frames.Spot(80, 60, 40)))
            {
                app.Key(Keys.F7);
                Assert.Contains("no neighbouring images", app.Text("label_info"));
                Assert.Equal("Changes:  0", app.Text("label_changes"));
            }
        }

        [Fact]
        public void J7_FixPositionReturnsAFrameThatJumped()
        {
            using (App app = new App(Frames.Still(), Frames.Still(), Frames.Still(160, 120, 3, 2), Frames.Still(), Frames.Still()))
            {
                // Frame 3 is shifted 3 right and 2 down between plain neighbours; each neighbour
                // gives -3 x -2, and their mean moves the frame back.
                GoTo(app, 3);
                app.Key(Keys.P);
                Assert.Equal("Fix position", app.Get<ComboBox>("comboBox_fixmode").Text);
                app.Key(Keys.F7);

                Assert.Equal(0, Frames.MaxDiff(app.Form.bitmap_current, Frames.Scene, 0, 0, 156, 117));
                Assert.Contains("-3 x -2", app.Text("label_translations"));
                Assert.Equal("Changes:  1", app.Text("label_changes"));
            }
        }

        [Fact]
        public void FixPositionLeavesASteadyPan()
        {
            using (App app = new App(Frames.Still(160, 120, 0, 0), Frames.Still(160, 120, 2, 1), Frames.Still(160, 120, 4, 2)))
            {
                // The neighbours give -2 x -1 and 2 x 1, which cancel, so the frame keeps its
                // shifted scene and counts no change.
                GoTo(app, 2);
                app.Key(Keys.P);
                app.Key(Keys.F7);

                Assert.Equal(0, Frames.MaxDiff(app.Form.bitmap_current, (x, y) => Frames.Scene(x - 2, y - 1), 0, 0, 160, 120));
                Assert.Equal("Changes:  0", app.Text("label_changes"));
            }
        }

        [Fact]
        public void J8_SetPositionAlignsToTheMasterOnTheCheckedAxes()
        {
            using (App app = new App(Frames.Still(), Frames.Still(160, 120, 3, 2), Frames.Still(160, 120, 3, 2)))
            {
                app.Key(Keys.U);
                GoTo(app, 2);
                app.Key(Keys.I);
                Assert.Equal("Set position", app.Get<ComboBox>("comboBox_fixmode").Text);
                app.Key(Keys.I);
                Assert.Equal(0, Frames.MaxDiff(app.Form.bitmap_current, Frames.Scene, 0, 0, 156, 117));

                // only X checked: the frame moves along X alone
                GoTo(app, 3);
                // With Y unchecked movey is zeroed, so frame 3 moves only 3 left and keeps its
                // 2-row drop.
                app.Get<CheckBox>("checkBox_aligny").Checked = false;
                app.Key(Keys.F7);
                Assert.Equal(0, Frames.MaxDiff(app.Form.bitmap_current, (x, y) => Frames.Scene(x, y - 2), 0, 2, 156, 120));
            }
        }

        [Fact]
        public void SetPositionRefusesWithoutMasterOrOverTheTolerance()
        {
            // The frame is shifted 3 right and made 8 levels brighter: the shift can be found, and
            // the brightening is what the tolerance must allow for.
            Bitmap brighter = Frames.Make(160, 120, (x, y) => { Color c = Frames.Scene(x - 3, y); return Color.FromArgb(c.R + 8, c.G + 8, c.B + 8); });
            using (App app = new App(Frames.Still(), brighter))
            {
                GoTo(app, 2);
                app.Get<ComboBox>("comboBox_fixmode").SelectedIndex = 7;
                app.Key(Keys.F7);
                Assert.Equal("No master image set.", app.Text("label_info"));

                GoTo(app, 1);
                app.Key(Keys.U);
                GoTo(app, 2);
                // The error lies above 20 and at most 30, so a tolerance of 20 refuses the frame
                // and 30 lets it move.
                app.Get<NumericUpDown>("numericUpDown_tolerance").Value = 20;
                app.Key(Keys.F7);
                Assert.Contains("too different", app.Text("label_info"));
                Assert.Equal("Changes:  0", app.Text("label_changes"));

                app.Get<NumericUpDown>("numericUpDown_tolerance").Value = 30;
                app.Key(Keys.F7);
                Assert.Equal("Changes:  1", app.Text("label_changes"));
            }
        }
    }
}

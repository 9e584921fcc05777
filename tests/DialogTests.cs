/*
 * Checks the levels dialog and the settings dialog through their buttons, with Dialog working the
 * modal window while it is up. Levels are applied by the dialog's OK and again by the Adjust
 * levels mode, and each run counts as one change. Settings changed in the dialog and on the form
 * are saved to png-telvetia.xml in the folder on close and read back by a fresh FormMain.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Telvetia.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Clicks a dialog button found by its field name.
        /// </summary>
        static void Press(Form dialog, string button) => App.Member<Button>(dialog, button).PerformClick();

        [Fact]
        public void J12_LevelsDialogOkChangesTheFrameAndCancelDoesNot()
        {
            using (App app = new App(Frames.Still()))
            {
                Color before = app.Pixel(40, 40);
                // Cancel must leave the frame, the view and the change count as they were, even
                // with min moved to 60.
                app.Dialog(() => app.Key(Keys.Control | Keys.L), dialog =>
                {
                    App.Member<NumericUpDown>(dialog, "numericUpDown_min").Value = 60;
                    Press(dialog, "button_cancel");
                });
                Assert.Equal(before, app.Pixel(40, 40));
                Assert.Same(app.Form.bitmap_current, app.Form.pictureBox.Image);
                Assert.Equal("Changes:  0", app.Text("label_changes"));

                // The same dialog, opened from button_setlevels and closed with OK, darkens the
                // red at (40,40).
                app.Dialog(() => app.Click("button_setlevels"), dialog => Press(dialog, "button_ok"));
                Color once = app.Pixel(40, 40);
                Assert.True(once.R < before.R);
                Assert.Equal("Changes:  1", app.Text("label_changes"));

                // fix mode 11 applies the same levels again
                app.Key(Keys.L);
                Assert.Equal("Adjust levels", app.Get<ComboBox>("comboBox_fixmode").Text);
                // The second L applies the stored levels once more, darkening further and counting
                // a second change.
                app.Key(Keys.L);
                Assert.True(app.Pixel(40, 40).R < once.R);
                Assert.Equal("Changes:  2", app.Text("label_changes"));

                app.Dialog(() => app.Key(Keys.Control | Keys.L), dialog =>
                {
                    Press(dialog, "button_reset");
                    Press(dialog, "button_ok");
                });
                // After Reset and OK the levels are default, so Adjust levels only reports.
                app.Key(Keys.L);
                Assert.Equal("The setting of level adjustment is still default.", app.Text("label_info"));
                app.Key(Keys.Escape);

                // a value typed into the box, taken in when the focus leaves it
                Color reset = app.Pixel(40, 40);
                app.Dialog(() => app.Key(Keys.Control | Keys.L), dialog =>
                {
                    NumericUpDown min = App.Member<NumericUpDown>(dialog, "numericUpDown_min");
                    min.Focus();
                    // The text is typed into the box's inner edit control rather than set through
                    // Value.
                    min.Controls[1].Text = "60";
                    App.Member<NumericUpDown>(dialog, "numericUpDown_max").Select();
                    Press(dialog, "button_ok");
                });
                Assert.True(app.Pixel(40, 40).R < reset.R);
            }
        }

        [Fact]
        public void J13_SettingsAreSavedOnExitAndReadAtStart()
        {
            // An undo file is put in the folder before start, for the delete-undo button to
            // remove.
            using (App app = new App(dir => File.WriteAllText(Path.Combine(dir, "frame_1.undo100"), "x"), Frames.Still()))
            {
                bool autosave = false, keepundo = true;
                app.Dialog(() => app.Click("button_settings"), dialog =>
                {
                    autosave = App.Member<CheckBox>(dialog, "checkBox_autosave").Checked;
                    App.Member<CheckBox>(dialog, "checkBox_autosave").Checked = false;
                    App.Member<CheckBox>(dialog, "checkBox_keepundo").Checked = false;
                    Press(dialog, "button_deleteundo");
                    Press(dialog, "btnOK");
                });
                Assert.True(autosave);
                Assert.False(File.Exists(Path.Combine(app.Dir, "frame_1.undo100")));
                // After S, the saved file must hold levelssource 0 and the restarted form must
                // show Master.
                app.Key(Keys.S);
                app.Get<NumericUpDown>("numericUpDown_grid").Value = 4;
                app.Close();

                string xml = File.ReadAllText(Path.Combine(app.Dir, "png-telvetia.xml"));
                Assert.Contains("<autosave>false</autosave>", xml);
                Assert.Contains("<levelssource>0</levelssource>", xml);

                // Start opens a new FormMain in the same folder, which must read back the grid and
                // both check boxes; Cancel leaves them as read.
                app.Start();
                Assert.Equal("Master", app.Get<ComboBox>("comboBox_levelsfrom").Text);
                Assert.Equal(4, app.Get<NumericUpDown>("numericUpDown_grid").Value);
                app.Dialog(() => app.Click("button_settings"), dialog =>
                {
                    autosave = App.Member<CheckBox>(dialog, "checkBox_autosave").Checked;
                    keepundo = App.Member<CheckBox>(dialog, "checkBox_keepundo").Checked;
                    Press(dialog, "btnCancel");
                });
                Assert.False(autosave);
                Assert.False(keepundo);
            }
        }
    }
}

/*
 * Settings dialog whose option controls are public, for the caller to fill and read. On
 * construction, and again after a deletion, it finds the files matching *.undo* in the current
 * working directory and shows their count and total size; the delete button is enabled only when
 * there are some. OK, Cancel and the Escape key each just set DialogResult.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Telvetia
{
    public partial class Form_settings : Form
    {
        /// <summary>
        /// Lazy enumeration: each Count() or foreach reads the directory again, so the delete
        /// button acts on the files present at the time of the click.
        /// </summary>
        IEnumerable<System.IO.FileSystemInfo> allundoFiles;

        public Form_settings()
        {
            InitializeComponent();
            ScanAllUndoFiles();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void openFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Escape is caught here, before the focused control handles it; returning true marks the
        /// key as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public void ScanAllUndoFiles()
        {
            // Create a new DirectoryInfo object
            var dir = new DirectoryInfo(@".");

            // Get a collection of the undo files.
            allundoFiles = dir.EnumerateFileSystemInfos("*.undo*");

            if (allundoFiles.Count() > 0)
            {
                Int64 finalsize = 0;
                foreach (FileInfo f in allundoFiles) { finalsize += f.Length; }
                // Whole megabytes, truncated: 3,670,016 bytes shows as 3 MB.
                finalsize /= (1024 * 1024);
                this.button_deleteundo.Enabled = true;
                this.label_undofilesinfo.Text = "Number of undo files: " + allundoFiles.Count().ToString() + "  (about " + finalsize.ToString() + " MB)";
            }
            else
            {
                this.button_deleteundo.Enabled = false;
                this.label_undofilesinfo.Text = "Number of undo files: 0";
            }
        }

        private void button_deleteundo_Click(object sender, EventArgs e)
        {
            foreach (FileInfo f in allundoFiles)
            {
                f.Delete();
            }
            // Rescanning refreshes the label and disables the button once the files are gone.
            ScanAllUndoFiles();
        }
   }
}

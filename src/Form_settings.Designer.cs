namespace Telvetia
{
    partial class Form_settings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.checkBox_keepundo = new System.Windows.Forms.CheckBox();
            this.textBox_projectpath = new System.Windows.Forms.TextBox();
            this.label_project = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.label_undofilesinfo = new System.Windows.Forms.Label();
            this.button_deleteundo = new System.Windows.Forms.Button();
            this.checkBox_autosave = new System.Windows.Forms.CheckBox();
            this.checkBox_autosavealt = new System.Windows.Forms.CheckBox();
            this.checkBox_subfolder = new System.Windows.Forms.CheckBox();
            this.groupBox_preview = new System.Windows.Forms.GroupBox();
            this.groupBox_undo = new System.Windows.Forms.GroupBox();
            this.groupBox_preview.SuspendLayout();
            this.groupBox_undo.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(128, 296);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(259, 296);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // checkBox_keepundo
            // 
            this.checkBox_keepundo.AutoSize = true;
            this.checkBox_keepundo.Location = new System.Drawing.Point(9, 44);
            this.checkBox_keepundo.Margin = new System.Windows.Forms.Padding(2);
            this.checkBox_keepundo.Name = "checkBox_keepundo";
            this.checkBox_keepundo.Size = new System.Drawing.Size(99, 17);
            this.checkBox_keepundo.TabIndex = 15;
            this.checkBox_keepundo.Text = "Keep undo files";
            this.checkBox_keepundo.UseVisualStyleBackColor = true;
            // 
            // textBox_projectpath
            // 
            this.textBox_projectpath.Location = new System.Drawing.Point(128, 15);
            this.textBox_projectpath.Margin = new System.Windows.Forms.Padding(6);
            this.textBox_projectpath.Name = "textBox_projectpath";
            this.textBox_projectpath.ReadOnly = true;
            this.textBox_projectpath.Size = new System.Drawing.Size(338, 20);
            this.textBox_projectpath.TabIndex = 17;
            // 
            // label_project
            // 
            this.label_project.AutoSize = true;
            this.label_project.Location = new System.Drawing.Point(18, 18);
            this.label_project.Name = "label_project";
            this.label_project.Size = new System.Drawing.Size(64, 13);
            this.label_project.TabIndex = 18;
            this.label_project.Text = "Project path";
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "png";
            this.openFileDialog.FileName = "openFileDialog";
            this.openFileDialog.Filter = "PNG files|*.png";
            this.openFileDialog.Title = "Choose the first grayscale PNG file";
            this.openFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog_FileOk);
            // 
            // label_undofilesinfo
            // 
            this.label_undofilesinfo.AutoSize = true;
            this.label_undofilesinfo.Location = new System.Drawing.Point(9, 72);
            this.label_undofilesinfo.Name = "label_undofilesinfo";
            this.label_undofilesinfo.Size = new System.Drawing.Size(116, 13);
            this.label_undofilesinfo.TabIndex = 11;
            this.label_undofilesinfo.Text = "Number of undo files: 0";
            // 
            // button_deleteundo
            // 
            this.button_deleteundo.Enabled = false;
            this.button_deleteundo.Location = new System.Drawing.Point(346, 67);
            this.button_deleteundo.Name = "button_deleteundo";
            this.button_deleteundo.Size = new System.Drawing.Size(99, 23);
            this.button_deleteundo.TabIndex = 19;
            this.button_deleteundo.Text = "Delete undo files";
            this.button_deleteundo.UseVisualStyleBackColor = true;
            this.button_deleteundo.Click += new System.EventHandler(this.button_deleteundo_Click);
            // 
            // checkBox_autosave
            // 
            this.checkBox_autosave.AutoSize = true;
            this.checkBox_autosave.Location = new System.Drawing.Point(9, 22);
            this.checkBox_autosave.Name = "checkBox_autosave";
            this.checkBox_autosave.Size = new System.Drawing.Size(273, 17);
            this.checkBox_autosave.TabIndex = 20;
            this.checkBox_autosave.Text = "Automatically save changes when leaving the image";
            this.checkBox_autosave.UseVisualStyleBackColor = true;
            // 
            // checkBox_autosavealt
            // 
            this.checkBox_autosavealt.AutoSize = true;
            this.checkBox_autosavealt.Location = new System.Drawing.Point(9, 22);
            this.checkBox_autosavealt.Name = "checkBox_autosavealt";
            this.checkBox_autosavealt.Size = new System.Drawing.Size(339, 17);
            this.checkBox_autosavealt.TabIndex = 20;
            this.checkBox_autosavealt.Text = "Automatically save preview to a file when moving to another image";
            this.checkBox_autosavealt.UseVisualStyleBackColor = true;
            // 
            // checkBox_subfolder
            // 
            this.checkBox_subfolder.AutoSize = true;
            this.checkBox_subfolder.Location = new System.Drawing.Point(9, 44);
            this.checkBox_subfolder.Margin = new System.Windows.Forms.Padding(2);
            this.checkBox_subfolder.Name = "checkBox_subfolder";
            this.checkBox_subfolder.Size = new System.Drawing.Size(249, 17);
            this.checkBox_subfolder.TabIndex = 15;
            this.checkBox_subfolder.Text = "Previews files are saved in the subfolder \"auto\"";
            this.checkBox_subfolder.UseVisualStyleBackColor = true;
            // 
            // groupBox_preview
            // 
            this.groupBox_preview.Controls.Add(this.checkBox_autosavealt);
            this.groupBox_preview.Controls.Add(this.checkBox_subfolder);
            this.groupBox_preview.Location = new System.Drawing.Point(12, 158);
            this.groupBox_preview.Name = "groupBox_preview";
            this.groupBox_preview.Padding = new System.Windows.Forms.Padding(6);
            this.groupBox_preview.Size = new System.Drawing.Size(454, 74);
            this.groupBox_preview.TabIndex = 21;
            this.groupBox_preview.TabStop = false;
            this.groupBox_preview.Text = "Preview files";
            // 
            // groupBox_undo
            // 
            this.groupBox_undo.Controls.Add(this.checkBox_autosave);
            this.groupBox_undo.Controls.Add(this.label_undofilesinfo);
            this.groupBox_undo.Controls.Add(this.checkBox_keepundo);
            this.groupBox_undo.Controls.Add(this.button_deleteundo);
            this.groupBox_undo.Location = new System.Drawing.Point(12, 48);
            this.groupBox_undo.Margin = new System.Windows.Forms.Padding(6);
            this.groupBox_undo.Name = "groupBox_undo";
            this.groupBox_undo.Padding = new System.Windows.Forms.Padding(6);
            this.groupBox_undo.Size = new System.Drawing.Size(454, 101);
            this.groupBox_undo.TabIndex = 22;
            this.groupBox_undo.TabStop = false;
            this.groupBox_undo.Text = "Undo files";
            // 
            // Form_settings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(478, 340);
            this.Controls.Add(this.groupBox_undo);
            this.Controls.Add(this.groupBox_preview);
            this.Controls.Add(this.label_project);
            this.Controls.Add(this.textBox_projectpath);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "Form_settings";
            this.Text = "Settings";
            this.groupBox_preview.ResumeLayout(false);
            this.groupBox_preview.PerformLayout();
            this.groupBox_undo.ResumeLayout(false);
            this.groupBox_undo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.CheckBox checkBox_autosave;
        public System.Windows.Forms.CheckBox checkBox_keepundo;
        public System.Windows.Forms.TextBox textBox_projectpath;
        private System.Windows.Forms.Label label_project;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Label label_undofilesinfo;
        private System.Windows.Forms.Button button_deleteundo;
        public System.Windows.Forms.CheckBox checkBox_autosavealt;
        public System.Windows.Forms.CheckBox checkBox_subfolder;
        private System.Windows.Forms.GroupBox groupBox_preview;
        private System.Windows.Forms.GroupBox groupBox_undo;
    }
}

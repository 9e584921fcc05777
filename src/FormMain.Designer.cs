namespace Telvetia {
	partial class FormMain {

		/// <summary>
		/// Builds the toolbar panels and picture area; layout is suspended until all controls are
		/// added.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.flowLayoutPanel_Main = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel_common = new System.Windows.Forms.FlowLayoutPanel();
			this.textBox_number = new System.Windows.Forms.TextBox();
			this.label_total = new System.Windows.Forms.Label();
			this.label_filename = new System.Windows.Forms.Label();
			this.button_prev = new System.Windows.Forms.Button();
			this.button_next = new System.Windows.Forms.Button();
			this.label_viewing = new System.Windows.Forms.Label();
			this.label_changes = new System.Windows.Forms.Label();
			this.button_settings = new System.Windows.Forms.Button();
			this.button_discard = new System.Windows.Forms.Button();
			this.button_undo = new System.Windows.Forms.Button();
			this.button_save = new System.Windows.Forms.Button();
			this.button_delete = new System.Windows.Forms.Button();
			this.flowLayoutPanel_submenu = new System.Windows.Forms.FlowLayoutPanel();
			this.comboBox_mode = new System.Windows.Forms.ComboBox();
			this.flowLayoutPanel_manual = new System.Windows.Forms.FlowLayoutPanel();
			this.button_seekleft = new System.Windows.Forms.Button();
			this.button_search = new System.Windows.Forms.Button();
			this.button_seekright = new System.Windows.Forms.Button();
			this.label_limit = new System.Windows.Forms.Label();
			this.label_distancem = new System.Windows.Forms.Label();
			this.label_extreme = new System.Windows.Forms.Label();
			this.label_size = new System.Windows.Forms.Label();
			this.button_brush_smaller = new System.Windows.Forms.Button();
			this.button_brush_bigger = new System.Windows.Forms.Button();
			this.label_brush = new System.Windows.Forms.Label();
			this.label_blend = new System.Windows.Forms.Label();
			this.comboBox_blend = new System.Windows.Forms.ComboBox();
			this.flowLayoutPanel_blendmix = new System.Windows.Forms.FlowLayoutPanel();
			this.label_manlimit = new System.Windows.Forms.Label();
			this.numericUpDown_manlimit = new System.Windows.Forms.NumericUpDown();
			this.label_neighbours = new System.Windows.Forms.Label();
			this.numericUpDown_source1 = new System.Windows.Forms.NumericUpDown();
			this.button_showsource1 = new System.Windows.Forms.Button();
			this.numericUpDown_source2 = new System.Windows.Forms.NumericUpDown();
			this.button_showsource2 = new System.Windows.Forms.Button();
			this.checkBox_position = new System.Windows.Forms.CheckBox();
			this.checkBox_lightness = new System.Windows.Forms.CheckBox();
			this.flowLayoutPanel_automatic = new System.Windows.Forms.FlowLayoutPanel();
			this.button_fixbackwards = new System.Windows.Forms.Button();
			this.button_fixcurrent = new System.Windows.Forms.Button();
			this.button_fixforward = new System.Windows.Forms.Button();
			this.label_stop = new System.Windows.Forms.Label();
			this.numericUpDown_stopat = new System.Windows.Forms.NumericUpDown();
			this.comboBox_fixmode = new System.Windows.Forms.ComboBox();
			this.flowLayoutPanel_automation = new System.Windows.Forms.FlowLayoutPanel();
			this.comboBox_preset = new System.Windows.Forms.ComboBox();
			this.label_accuracy = new System.Windows.Forms.Label();
			this.label_lmul = new System.Windows.Forms.Label();
			this.label_sensitivity = new System.Windows.Forms.Label();
			this.label_distancea = new System.Windows.Forms.Label();
			this.label_fixlimit = new System.Windows.Forms.Label();
			this.label_comparelimit = new System.Windows.Forms.Label();
			this.flowLayoutPanel_fixlogo = new System.Windows.Forms.FlowLayoutPanel();
			this.button_setlogo = new System.Windows.Forms.Button();
			this.label_compensation = new System.Windows.Forms.Label();
			this.comboBox_compensation = new System.Windows.Forms.ComboBox();
			this.numericUpDown_logocomp = new System.Windows.Forms.NumericUpDown();
			this.comboBox_logoblur = new System.Windows.Forms.ComboBox();
			this.flowLayoutPanel_adjustlevels = new System.Windows.Forms.FlowLayoutPanel();
			this.button_setlevels = new System.Windows.Forms.Button();
			this.button_setmaster = new System.Windows.Forms.Button();
			this.flowLayoutPanel_setposition = new System.Windows.Forms.FlowLayoutPanel();
			this.checkBox_alignx = new System.Windows.Forms.CheckBox();
			this.checkBox_aligny = new System.Windows.Forms.CheckBox();
			this.label_border = new System.Windows.Forms.Label();
			this.numericUpDown_border = new System.Windows.Forms.NumericUpDown();
			this.label_tolerance = new System.Windows.Forms.Label();
			this.numericUpDown_tolerance = new System.Windows.Forms.NumericUpDown();
			this.flowLayoutPanel_levels = new System.Windows.Forms.FlowLayoutPanel();
			this.label_levelsfrom = new System.Windows.Forms.Label();
			this.comboBox_levelsfrom = new System.Windows.Forms.ComboBox();
			this.label_levelschannel = new System.Windows.Forms.Label();
			this.comboBox_levelschannel = new System.Windows.Forms.ComboBox();
			this.label_points = new System.Windows.Forms.Label();
			this.numericUpDown_points = new System.Windows.Forms.NumericUpDown();
			this.label_grid = new System.Windows.Forms.Label();
			this.numericUpDown_grid = new System.Windows.Forms.NumericUpDown();
			this.button_swapview = new System.Windows.Forms.Button();
			this.button_savepreview = new System.Windows.Forms.Button();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.flowLayoutPanelBottom = new System.Windows.Forms.FlowLayoutPanel();
			this.label_pos = new System.Windows.Forms.Label();
			this.label_translations = new System.Windows.Forms.Label();
			this.label_info = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.panelPicture = new System.Windows.Forms.Panel();
			this.checkBox_stretch = new System.Windows.Forms.CheckBox();
			this.label_zoom = new System.Windows.Forms.Label();
			this.label_selection_left = new System.Windows.Forms.Label();
			this.numericUpDown_selection_left = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown_selection_right = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown_selection_top = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown_selection_bottom = new System.Windows.Forms.NumericUpDown();
			this.flowLayoutPanel_Main.SuspendLayout();
			this.flowLayoutPanel_common.SuspendLayout();
			this.flowLayoutPanel_submenu.SuspendLayout();
			this.flowLayoutPanel_manual.SuspendLayout();
			this.flowLayoutPanel_blendmix.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_manlimit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_source1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_source2)).BeginInit();
			this.flowLayoutPanel_automatic.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_stopat)).BeginInit();
			this.flowLayoutPanel_automation.SuspendLayout();
			this.flowLayoutPanel_fixlogo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_logocomp)).BeginInit();
			this.flowLayoutPanel_adjustlevels.SuspendLayout();
			this.flowLayoutPanel_setposition.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_border)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_tolerance)).BeginInit();
			this.flowLayoutPanel_levels.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_points)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.flowLayoutPanelBottom.SuspendLayout();
			this.panelPicture.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_selection_left)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_selection_right)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_selection_top)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_selection_bottom)).BeginInit();
			this.SuspendLayout();
			// 
			// flowLayoutPanel_Main
			// 
			this.flowLayoutPanel_Main.AutoSize = true;
			this.flowLayoutPanel_Main.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel_Main.BackColor = System.Drawing.SystemColors.Control;
			this.flowLayoutPanel_Main.Controls.Add(this.flowLayoutPanel_common);
			this.flowLayoutPanel_Main.Controls.Add(this.flowLayoutPanel_submenu);
			this.flowLayoutPanel_Main.Dock = System.Windows.Forms.DockStyle.Top;
			this.flowLayoutPanel_Main.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel_Main.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel_Main.Name = "flowLayoutPanel_Main";
			this.flowLayoutPanel_Main.Size = new System.Drawing.Size(984, 117);
			this.flowLayoutPanel_Main.TabIndex = 6;
			this.flowLayoutPanel_Main.SizeChanged += new System.EventHandler(this.flowLayoutPanel_Main_SizeChanged);
			// 
			// flowLayoutPanel_common
			// 
			this.flowLayoutPanel_common.AutoSize = true;
			this.flowLayoutPanel_common.Controls.Add(this.textBox_number);
			this.flowLayoutPanel_common.Controls.Add(this.label_total);
			this.flowLayoutPanel_common.Controls.Add(this.label_filename);
			this.flowLayoutPanel_common.Controls.Add(this.button_prev);
			this.flowLayoutPanel_common.Controls.Add(this.button_next);
			this.flowLayoutPanel_common.Controls.Add(this.label_viewing);
			this.flowLayoutPanel_common.Controls.Add(this.label_changes);
			this.flowLayoutPanel_common.Controls.Add(this.button_settings);
			this.flowLayoutPanel_common.Controls.Add(this.button_discard);
			this.flowLayoutPanel_common.Controls.Add(this.button_undo);
			this.flowLayoutPanel_common.Controls.Add(this.button_save);
			this.flowLayoutPanel_common.Controls.Add(this.button_delete);
			this.flowLayoutPanel_common.Controls.Add(this.numericUpDown_selection_left);
			this.flowLayoutPanel_common.Controls.Add(this.numericUpDown_selection_right);
			this.flowLayoutPanel_common.Controls.Add(this.numericUpDown_selection_top);
			this.flowLayoutPanel_common.Controls.Add(this.numericUpDown_selection_bottom);
			this.flowLayoutPanel_common.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel_common.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel_common.Name = "flowLayoutPanel_common";
			this.flowLayoutPanel_common.Size = new System.Drawing.Size(725, 29);
			this.flowLayoutPanel_common.TabIndex = 12;
			// 
			// textBox_number
			// 
			this.textBox_number.Location = new System.Drawing.Point(3, 5);
			this.textBox_number.Margin = new System.Windows.Forms.Padding(3, 5, 0, 0);
			this.textBox_number.Name = "textBox_number";
			this.textBox_number.Size = new System.Drawing.Size(45, 20);
			this.textBox_number.TabIndex = 1;
			this.textBox_number.Text = "0";
			this.textBox_number.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBox_number.TextChanged += new System.EventHandler(this.textBox_number_TextChanged);
			// 
			// label_total
			// 
			this.label_total.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_total.AutoSize = true;
			this.label_total.Location = new System.Drawing.Point(51, 8);
			this.label_total.Name = "label_total";
			this.label_total.Size = new System.Drawing.Size(27, 13);
			this.label_total.TabIndex = 0;
			this.label_total.Text = "/ 25";
			// 
			// label_filename
			// 
			this.label_filename.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_filename.Location = new System.Drawing.Point(81, 8);
			this.label_filename.Margin = new System.Windows.Forms.Padding(0);
			this.label_filename.Name = "label_filename";
			this.label_filename.Size = new System.Drawing.Size(50, 13);
			this.label_filename.TabIndex = 4;
			this.label_filename.Text = "filename";
			// 
			// button_prev
			// 
			this.button_prev.Location = new System.Drawing.Point(134, 3);
			this.button_prev.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.button_prev.Name = "button_prev";
			this.button_prev.Size = new System.Drawing.Size(23, 23);
			this.button_prev.TabIndex = 2;
			this.button_prev.Text = "<";
			this.button_prev.UseVisualStyleBackColor = true;
			this.button_prev.Click += new System.EventHandler(this.button_prev_Click);
			// 
			// button_next
			// 
			this.button_next.Location = new System.Drawing.Point(160, 3);
			this.button_next.Name = "button_next";
			this.button_next.Size = new System.Drawing.Size(23, 23);
			this.button_next.TabIndex = 3;
			this.button_next.Text = ">";
			this.button_next.UseVisualStyleBackColor = true;
			this.button_next.Click += new System.EventHandler(this.button_next_Click);
			// 
			// label_viewing
			// 
			this.label_viewing.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_viewing.Location = new System.Drawing.Point(186, 8);
			this.label_viewing.Margin = new System.Windows.Forms.Padding(0);
			this.label_viewing.Name = "label_viewing";
			this.label_viewing.Size = new System.Drawing.Size(50, 13);
			this.label_viewing.TabIndex = 4;
			this.label_viewing.Text = TXT_CURRENT;
			// 
			// label_changes
			// 
			this.label_changes.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_changes.Location = new System.Drawing.Point(236, 8);
			this.label_changes.Margin = new System.Windows.Forms.Padding(0);
			this.label_changes.Name = "label_changes";
			this.label_changes.Size = new System.Drawing.Size(70, 13);
			this.label_changes.TabIndex = 4;
			this.label_changes.Text = "Changes: 0";
			// 
			// button_settings
			// 
			this.button_settings.AutoSize = true;
			this.button_settings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.button_settings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.button_settings.Location = new System.Drawing.Point(306, 3);
			this.button_settings.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.button_settings.Name = "button_settings";
			this.button_settings.Size = new System.Drawing.Size(23, 23);
			this.button_settings.TabIndex = 102;
			this.button_settings.Text = "≡";
			this.button_settings.UseVisualStyleBackColor = true;
			this.button_settings.Click += new System.EventHandler(this.button_settings_Click);
			// 
			// button_discard
			// 
			this.button_discard.Location = new System.Drawing.Point(332, 3);
			this.button_discard.Name = "button_discard";
			this.button_discard.Size = new System.Drawing.Size(45, 23);
			this.button_discard.TabIndex = 4;
			this.button_discard.Text = "Reset";
			this.button_discard.UseVisualStyleBackColor = true;
			this.button_discard.Click += new System.EventHandler(this.button_discard_Click);
			// 
			// button_undo
			// 
			this.button_undo.Enabled = false;
			this.button_undo.Location = new System.Drawing.Point(380, 3);
			this.button_undo.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.button_undo.Name = "button_undo";
			this.button_undo.Size = new System.Drawing.Size(45, 23);
			this.button_undo.TabIndex = 5;
			this.button_undo.Text = "Undo";
			this.button_undo.UseVisualStyleBackColor = true;
			this.button_undo.Click += new System.EventHandler(this.button_Undo_Click);
			// 
			// button_save
			// 
			this.button_save.Location = new System.Drawing.Point(428, 3);
			this.button_save.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.button_save.Name = "button_save";
			this.button_save.Size = new System.Drawing.Size(45, 23);
			this.button_save.TabIndex = 7;
			this.button_save.Text = "Save";
			this.button_save.UseVisualStyleBackColor = true;
			this.button_save.Click += new System.EventHandler(this.button_save_Click);
			// 
			// button_delete
			// 
			this.button_delete.Location = new System.Drawing.Point(476, 3);
			this.button_delete.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.button_delete.Name = "button_delete";
			this.button_delete.Size = new System.Drawing.Size(46, 23);
			this.button_delete.TabIndex = 6;
			this.button_delete.Text = "Delete";
			this.button_delete.UseVisualStyleBackColor = true;
			this.button_delete.Click += new System.EventHandler(this.button_delete_Click);
			// 
			// flowLayoutPanel_submenu
			// 
			this.flowLayoutPanel_submenu.AutoSize = true;
			this.flowLayoutPanel_submenu.Controls.Add(this.comboBox_mode);
			this.flowLayoutPanel_submenu.Controls.Add(this.flowLayoutPanel_manual);
			this.flowLayoutPanel_submenu.Controls.Add(this.flowLayoutPanel_automatic);
			this.flowLayoutPanel_submenu.Location = new System.Drawing.Point(0, 29);
			this.flowLayoutPanel_submenu.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel_submenu.Name = "flowLayoutPanel_submenu";
			this.flowLayoutPanel_submenu.Size = new System.Drawing.Size(926, 88);
			this.flowLayoutPanel_submenu.TabIndex = 11;
			// 
			// comboBox_mode
			// 
			this.comboBox_mode.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.comboBox_mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_mode.DropDownWidth = 66;
			this.comboBox_mode.FormattingEnabled = true;
			this.comboBox_mode.Items.AddRange(new object[] {
            "Manual",
            "Automatic"});
			this.comboBox_mode.Location = new System.Drawing.Point(3, 5);
			this.comboBox_mode.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
			this.comboBox_mode.Name = "comboBox_mode";
			this.comboBox_mode.Size = new System.Drawing.Size(70, 21);
			this.comboBox_mode.TabIndex = 10;
			this.comboBox_mode.SelectedIndexChanged += new System.EventHandler(this.comboBox_mode_SelectedIndexChanged);
			// 
			// flowLayoutPanel_manual
			// 
			this.flowLayoutPanel_manual.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.flowLayoutPanel_manual.AutoSize = true;
			this.flowLayoutPanel_manual.Controls.Add(this.button_seekleft);
			this.flowLayoutPanel_manual.Controls.Add(this.button_search);
			this.flowLayoutPanel_manual.Controls.Add(this.button_seekright);
			this.flowLayoutPanel_manual.Controls.Add(this.label_limit);
			this.flowLayoutPanel_manual.Controls.Add(this.label_distancem);
			this.flowLayoutPanel_manual.Controls.Add(this.label_extreme);
			this.flowLayoutPanel_manual.Controls.Add(this.label_size);
			this.flowLayoutPanel_manual.Controls.Add(this.button_brush_smaller);
			this.flowLayoutPanel_manual.Controls.Add(this.button_brush_bigger);
			this.flowLayoutPanel_manual.Controls.Add(this.label_brush);
			this.flowLayoutPanel_manual.Controls.Add(this.label_blend);
			this.flowLayoutPanel_manual.Controls.Add(this.comboBox_blend);
			this.flowLayoutPanel_manual.Controls.Add(this.flowLayoutPanel_blendmix);
			this.flowLayoutPanel_manual.Location = new System.Drawing.Point(76, 0);
			this.flowLayoutPanel_manual.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel_manual.Name = "flowLayoutPanel_manual";
			this.flowLayoutPanel_manual.Size = new System.Drawing.Size(819, 29);
			this.flowLayoutPanel_manual.TabIndex = 9;
			// 
			// button_seekleft
			// 
			this.button_seekleft.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.button_seekleft.Location = new System.Drawing.Point(3, 4);
			this.button_seekleft.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
			this.button_seekleft.Name = "button_seekleft";
			this.button_seekleft.Size = new System.Drawing.Size(33, 23);
			this.button_seekleft.TabIndex = 21;
			this.button_seekleft.Text = "<?<";
			this.button_seekleft.UseVisualStyleBackColor = true;
			this.button_seekleft.Click += new System.EventHandler(this.button_seekleft_Click);
			// 
			// button_search
			// 
			this.button_search.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.button_search.Location = new System.Drawing.Point(36, 4);
			this.button_search.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.button_search.Name = "button_search";
			this.button_search.Size = new System.Drawing.Size(33, 23);
			this.button_search.TabIndex = 23;
			this.button_search.Text = "<?>";
			this.button_search.UseVisualStyleBackColor = true;
			this.button_search.Click += new System.EventHandler(this.button_search_Click);
			// 
			// button_seekright
			// 
			this.button_seekright.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.button_seekright.Location = new System.Drawing.Point(69, 4);
			this.button_seekright.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.button_seekright.Name = "button_seekright";
			this.button_seekright.Size = new System.Drawing.Size(33, 23);
			this.button_seekright.TabIndex = 22;
			this.button_seekright.Text = ">?>";
			this.button_seekright.UseVisualStyleBackColor = true;
			this.button_seekright.Click += new System.EventHandler(this.button_seekright_Click);
			// 
			// label_limit
			// 
			this.label_limit.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_limit.Location = new System.Drawing.Point(102, 9);
			this.label_limit.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.label_limit.Name = "label_limit";
			this.label_limit.Size = new System.Drawing.Size(27, 13);
			this.label_limit.TabIndex = 4;
			this.label_limit.Text = "L20";
			this.label_limit.Click += new System.EventHandler(this.label_limit_Click);
			// 
			// label_distancem
			// 
			this.label_distancem.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_distancem.Location = new System.Drawing.Point(129, 9);
			this.label_distancem.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.label_distancem.Name = "label_distancem";
			this.label_distancem.Size = new System.Drawing.Size(27, 13);
			this.label_distancem.TabIndex = 4;
			this.label_distancem.Text = "D20";
			this.label_distancem.Click += new System.EventHandler(this.label_distance_Click);
			// 
			// label_extreme
			// 
			this.label_extreme.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_extreme.Location = new System.Drawing.Point(156, 9);
			this.label_extreme.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.label_extreme.Name = "label_extreme";
			this.label_extreme.Size = new System.Drawing.Size(21, 13);
			this.label_extreme.TabIndex = 4;
			this.label_extreme.Text = "E0";
			this.label_extreme.Click += new System.EventHandler(this.label_extreme_Click);
			// 
			// label_size
			// 
			this.label_size.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_size.Location = new System.Drawing.Point(177, 9);
			this.label_size.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.label_size.Name = "label_size";
			this.label_size.Size = new System.Drawing.Size(21, 13);
			this.label_size.TabIndex = 4;
			this.label_size.Text = "S1";
			this.label_size.Click += new System.EventHandler(this.label_size_Click);
			// 
			// button_brush_smaller
			// 
			this.button_brush_smaller.Location = new System.Drawing.Point(201, 3);
			this.button_brush_smaller.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.button_brush_smaller.Name = "button_brush_smaller";
			this.button_brush_smaller.Size = new System.Drawing.Size(23, 23);
			this.button_brush_smaller.TabIndex = 9;
			this.button_brush_smaller.Text = "-";
			this.button_brush_smaller.UseVisualStyleBackColor = true;
			this.button_brush_smaller.Click += new System.EventHandler(this.button_brush_smaller_Click);
			// 
			// button_brush_bigger
			// 
			this.button_brush_bigger.Location = new System.Drawing.Point(227, 3);
			this.button_brush_bigger.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.button_brush_bigger.Name = "button_brush_bigger";
			this.button_brush_bigger.Size = new System.Drawing.Size(23, 23);
			this.button_brush_bigger.TabIndex = 10;
			this.button_brush_bigger.Text = "+";
			this.button_brush_bigger.UseVisualStyleBackColor = true;
			this.button_brush_bigger.Click += new System.EventHandler(this.button_brush_bigger_Click);
			// 
			// label_brush
			// 
			this.label_brush.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_brush.Location = new System.Drawing.Point(250, 8);
			this.label_brush.Margin = new System.Windows.Forms.Padding(0);
			this.label_brush.Name = "label_brush";
			this.label_brush.Size = new System.Drawing.Size(60, 13);
			this.label_brush.TabIndex = 8;
			this.label_brush.Text = "Brush: 3";
			// 
			// label_blend
			// 
			this.label_blend.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_blend.AutoSize = true;
			this.label_blend.Location = new System.Drawing.Point(310, 8);
			this.label_blend.Margin = new System.Windows.Forms.Padding(0);
			this.label_blend.Name = "label_blend";
			this.label_blend.Size = new System.Drawing.Size(34, 13);
			this.label_blend.TabIndex = 0;
			this.label_blend.Text = "Blend";
			// 
			// comboBox_blend
			// 
			this.comboBox_blend.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.comboBox_blend.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_blend.FormattingEnabled = true;
			this.comboBox_blend.Items.AddRange(new object[] {
            "Mix A+B",
            "Source A",
            "Source B",
            "Inter XY",
            "Inter X",
            "Inter X r",
            "Unify",
            "Noise"});
			this.comboBox_blend.Location = new System.Drawing.Point(344, 5);
			this.comboBox_blend.Margin = new System.Windows.Forms.Padding(0, 2, 3, 0);
			this.comboBox_blend.Name = "comboBox_blend";
			this.comboBox_blend.Size = new System.Drawing.Size(70, 21);
			this.comboBox_blend.TabIndex = 34;
			this.comboBox_blend.SelectedIndexChanged += new System.EventHandler(this.comboBox_blend_SelectedIndexChanged);
			// 
			// flowLayoutPanel_blendmix
			// 
			this.flowLayoutPanel_blendmix.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.flowLayoutPanel_blendmix.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.flowLayoutPanel_blendmix.Controls.Add(this.label_manlimit);
			this.flowLayoutPanel_blendmix.Controls.Add(this.numericUpDown_manlimit);
			this.flowLayoutPanel_blendmix.Controls.Add(this.label_neighbours);
			this.flowLayoutPanel_blendmix.Controls.Add(this.numericUpDown_source1);
			this.flowLayoutPanel_blendmix.Controls.Add(this.button_showsource1);
			this.flowLayoutPanel_blendmix.Controls.Add(this.numericUpDown_source2);
			this.flowLayoutPanel_blendmix.Controls.Add(this.button_showsource2);
			this.flowLayoutPanel_blendmix.Controls.Add(this.checkBox_position);
			this.flowLayoutPanel_blendmix.Controls.Add(this.checkBox_lightness);
			this.flowLayoutPanel_blendmix.Location = new System.Drawing.Point(417, 0);
			this.flowLayoutPanel_blendmix.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel_blendmix.Name = "flowLayoutPanel_blendmix";
			this.flowLayoutPanel_blendmix.Size = new System.Drawing.Size(402, 29);
			this.flowLayoutPanel_blendmix.TabIndex = 35;
			// 
			// label_manlimit
			// 
			this.label_manlimit.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_manlimit.AutoSize = true;
			this.label_manlimit.Location = new System.Drawing.Point(0, 7);
			this.label_manlimit.Margin = new System.Windows.Forms.Padding(0);
			this.label_manlimit.Name = "label_manlimit";
			this.label_manlimit.Size = new System.Drawing.Size(28, 13);
			this.label_manlimit.TabIndex = 0;
			this.label_manlimit.Text = "Limit";
			// 
			// numericUpDown_manlimit
			// 
			this.numericUpDown_manlimit.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.numericUpDown_manlimit.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.numericUpDown_manlimit.Location = new System.Drawing.Point(28, 4);
			this.numericUpDown_manlimit.Margin = new System.Windows.Forms.Padding(0, 4, 0, 3);
			this.numericUpDown_manlimit.Minimum = new decimal(new int[] {
            40,
            0,
            0,
            0});
			this.numericUpDown_manlimit.Name = "numericUpDown_manlimit";
			this.numericUpDown_manlimit.Size = new System.Drawing.Size(40, 20);
			this.numericUpDown_manlimit.TabIndex = 30;
			this.numericUpDown_manlimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numericUpDown_manlimit.Value = new decimal(new int[] {
            75,
            0,
            0,
            0});
			// 
			// label_neighbours
			// 
			this.label_neighbours.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_neighbours.AutoSize = true;
			this.label_neighbours.Location = new System.Drawing.Point(71, 7);
			this.label_neighbours.Name = "label_neighbours";
			this.label_neighbours.Size = new System.Drawing.Size(46, 13);
			this.label_neighbours.TabIndex = 24;
			this.label_neighbours.Text = "Sources";
			this.label_neighbours.Click += new System.EventHandler(this.label_neighbours_Click);
			this.label_neighbours.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Label_neighbours_MouseDoubleClick);
			// 
			// numericUpDown_source1
			// 
			this.numericUpDown_source1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.numericUpDown_source1.Location = new System.Drawing.Point(120, 4);
			this.numericUpDown_source1.Margin = new System.Windows.Forms.Padding(0, 4, 3, 3);
			this.numericUpDown_source1.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
			this.numericUpDown_source1.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            -2147483648});
			this.numericUpDown_source1.Name = "numericUpDown_source1";
			this.numericUpDown_source1.Size = new System.Drawing.Size(40, 20);
			this.numericUpDown_source1.TabIndex = 28;
			this.numericUpDown_source1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numericUpDown_source1.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			this.numericUpDown_source1.ValueChanged += new System.EventHandler(this.NumericUpDown_source1_ValueChanged);
			// 
			// button_showsource1
			// 
			this.button_showsource1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.button_showsource1.Location = new System.Drawing.Point(163, 2);
			this.button_showsource1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.button_showsource1.Name = "button_showsource1";
			this.button_showsource1.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
			this.button_showsource1.Size = new System.Drawing.Size(22, 22);
			this.button_showsource1.TabIndex = 27;
			this.button_showsource1.Text = "👁";
			this.button_showsource1.UseVisualStyleBackColor = true;
			this.button_showsource1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Button_showsource1_MouseDown);
			this.button_showsource1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Button_showsource1_MouseUp);
			// 
			// numericUpDown_source2
			// 
			this.numericUpDown_source2.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.numericUpDown_source2.Location = new System.Drawing.Point(188, 3);
			this.numericUpDown_source2.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.numericUpDown_source2.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
			this.numericUpDown_source2.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            -2147483648});
			this.numericUpDown_source2.Name = "numericUpDown_source2";
			this.numericUpDown_source2.Size = new System.Drawing.Size(40, 20);
			this.numericUpDown_source2.TabIndex = 28;
			this.numericUpDown_source2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numericUpDown_source2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDown_source2.ValueChanged += new System.EventHandler(this.NumericUpDown_source2_ValueChanged);
			// 
			// button_showsource2
			// 
			this.button_showsource2.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.button_showsource2.Location = new System.Drawing.Point(231, 2);
			this.button_showsource2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.button_showsource2.Name = "button_showsource2";
			this.button_showsource2.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
			this.button_showsource2.Size = new System.Drawing.Size(22, 22);
			this.button_showsource2.TabIndex = 27;
			this.button_showsource2.Text = "👁";
			this.button_showsource2.UseVisualStyleBackColor = true;
			this.button_showsource2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Button_showsource2_MouseDown);
			this.button_showsource2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Button_showsource2_MouseUp);
			// 
			// checkBox_position
			// 
			this.checkBox_position.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.checkBox_position.AutoSize = true;
			this.checkBox_position.Checked = true;
			this.checkBox_position.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_position.Location = new System.Drawing.Point(256, 6);
			this.checkBox_position.Margin = new System.Windows.Forms.Padding(0, 5, 0, 3);
			this.checkBox_position.Name = "checkBox_position";
			this.checkBox_position.Size = new System.Drawing.Size(63, 17);
			this.checkBox_position.TabIndex = 33;
			this.checkBox_position.Text = "Position";
			this.checkBox_position.UseVisualStyleBackColor = true;
			// 
			// checkBox_lightness
			// 
			this.checkBox_lightness.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.checkBox_lightness.AutoSize = true;
			this.checkBox_lightness.Location = new System.Drawing.Point(319, 6);
			this.checkBox_lightness.Margin = new System.Windows.Forms.Padding(0, 5, 0, 3);
			this.checkBox_lightness.Name = "checkBox_lightness";
			this.checkBox_lightness.Size = new System.Drawing.Size(71, 17);
			this.checkBox_lightness.TabIndex = 32;
			this.checkBox_lightness.Text = "Lightness";
			this.checkBox_lightness.UseVisualStyleBackColor = true;
			// 
			// flowLayoutPanel_automatic
			// 
			this.flowLayoutPanel_automatic.AutoSize = true;
			this.flowLayoutPanel_automatic.Controls.Add(this.button_fixbackwards);
			this.flowLayoutPanel_automatic.Controls.Add(this.button_fixcurrent);
			this.flowLayoutPanel_automatic.Controls.Add(this.button_fixforward);
			this.flowLayoutPanel_automatic.Controls.Add(this.label_stop);
			this.flowLayoutPanel_automatic.Controls.Add(this.numericUpDown_stopat);
			this.flowLayoutPanel_automatic.Controls.Add(this.comboBox_fixmode);
			this.flowLayoutPanel_automatic.Controls.Add(this.flowLayoutPanel_automation);
			this.flowLayoutPanel_automatic.Controls.Add(this.flowLayoutPanel_fixlogo);
			this.flowLayoutPanel_automatic.Controls.Add(this.flowLayoutPanel_adjustlevels);
			this.flowLayoutPanel_automatic.Controls.Add(this.button_setmaster);
			this.flowLayoutPanel_automatic.Controls.Add(this.flowLayoutPanel_setposition);
			this.flowLayoutPanel_automatic.Controls.Add(this.flowLayoutPanel_levels);
			this.flowLayoutPanel_automatic.Controls.Add(this.button_swapview);
			this.flowLayoutPanel_automatic.Controls.Add(this.button_savepreview);
			this.flowLayoutPanel_automatic.Location = new System.Drawing.Point(0, 29);
			this.flowLayoutPanel_automatic.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel_automatic.Name = "flowLayoutPanel_automatic";
			this.flowLayoutPanel_automatic.Size = new System.Drawing.Size(926, 59);
			this.flowLayoutPanel_automatic.TabIndex = 11;
			// 
			// button_fixbackwards
			// 
			this.button_fixbackwards.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.button_fixbackwards.Location = new System.Drawing.Point(3, 4);
			this.button_fixbackwards.Margin = new System.Windows.Forms.Padding(3, 4, 0, 3);
			this.button_fixbackwards.Name = "button_fixbackwards";
			this.button_fixbackwards.Size = new System.Drawing.Size(33, 23);
			this.button_fixbackwards.TabIndex = 0;
			this.button_fixbackwards.Text = "<!<";
			this.button_fixbackwards.UseVisualStyleBackColor = true;
			this.button_fixbackwards.Click += new System.EventHandler(this.button_fixbackwards_Click);
			// 
			// button_fixcurrent
			// 
			this.button_fixcurrent.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.button_fixcurrent.Location = new System.Drawing.Point(36, 4);
			this.button_fixcurrent.Margin = new System.Windows.Forms.Padding(0, 4, 0, 3);
			this.button_fixcurrent.Name = "button_fixcurrent";
			this.button_fixcurrent.Size = new System.Drawing.Size(33, 23);
			this.button_fixcurrent.TabIndex = 0;
			this.button_fixcurrent.Text = "<!>";
			this.button_fixcurrent.UseVisualStyleBackColor = true;
			this.button_fixcurrent.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button_fixcurrent_MouseClick);
			// 
			// button_fixforward
			// 
			this.button_fixforward.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.button_fixforward.Location = new System.Drawing.Point(69, 4);
			this.button_fixforward.Margin = new System.Windows.Forms.Padding(0, 4, 0, 3);
			this.button_fixforward.Name = "button_fixforward";
			this.button_fixforward.Size = new System.Drawing.Size(33, 23);
			this.button_fixforward.TabIndex = 0;
			this.button_fixforward.Text = ">!>";
			this.button_fixforward.UseVisualStyleBackColor = true;
			this.button_fixforward.Click += new System.EventHandler(this.button_fixforward_Click);
			// 
			// label_stop
			// 
			this.label_stop.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_stop.AutoSize = true;
			this.label_stop.Location = new System.Drawing.Point(102, 8);
			this.label_stop.Margin = new System.Windows.Forms.Padding(0);
			this.label_stop.Name = "label_stop";
			this.label_stop.Size = new System.Drawing.Size(41, 13);
			this.label_stop.TabIndex = 34;
			this.label_stop.Text = "Stop at";
			// 
			// numericUpDown_stopat
			// 
			this.numericUpDown_stopat.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.numericUpDown_stopat.Location = new System.Drawing.Point(143, 6);
			this.numericUpDown_stopat.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.numericUpDown_stopat.Name = "numericUpDown_stopat";
			this.numericUpDown_stopat.Size = new System.Drawing.Size(60, 20);
			this.numericUpDown_stopat.TabIndex = 35;
			this.numericUpDown_stopat.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// comboBox_fixmode
			// 
			this.comboBox_fixmode.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.comboBox_fixmode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_fixmode.FormattingEnabled = true;
			this.comboBox_fixmode.Items.AddRange(new object[] {
            "Show good",
            "Show average",
            "Show unsafe",
            "Show spots",
            "Show fixes",
            "Fix spots",
            "Fix position",
            "Set position",
            "Fix logo",
            "Global levels",
            "Local levels",
            "Adjust levels",
            "Repeat action"});
			this.comboBox_fixmode.Location = new System.Drawing.Point(206, 5);
			this.comboBox_fixmode.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
			this.comboBox_fixmode.Name = "comboBox_fixmode";
			this.comboBox_fixmode.Size = new System.Drawing.Size(93, 21);
			this.comboBox_fixmode.TabIndex = 1;
			this.comboBox_fixmode.SelectedIndexChanged += new System.EventHandler(this.comboBox_fixmode_SelectedIndexChanged);
			// 
			// flowLayoutPanel_automation
			// 
			this.flowLayoutPanel_automation.AutoSize = true;
			this.flowLayoutPanel_automation.Controls.Add(this.comboBox_preset);
			this.flowLayoutPanel_automation.Controls.Add(this.label_accuracy);
			this.flowLayoutPanel_automation.Controls.Add(this.label_lmul);
			this.flowLayoutPanel_automation.Controls.Add(this.label_sensitivity);
			this.flowLayoutPanel_automation.Controls.Add(this.label_distancea);
			this.flowLayoutPanel_automation.Controls.Add(this.label_fixlimit);
			this.flowLayoutPanel_automation.Controls.Add(this.label_comparelimit);
			this.flowLayoutPanel_automation.Location = new System.Drawing.Point(302, 0);
			this.flowLayoutPanel_automation.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel_automation.Name = "flowLayoutPanel_automation";
			this.flowLayoutPanel_automation.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.flowLayoutPanel_automation.Size = new System.Drawing.Size(212, 28);
			this.flowLayoutPanel_automation.TabIndex = 14;
			// 
			// comboBox_preset
			// 
			this.comboBox_preset.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.comboBox_preset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_preset.FormattingEnabled = true;
			this.comboBox_preset.Items.AddRange(new object[] {
            "Static",
            "Moving",
            "Custom"});
			this.comboBox_preset.Location = new System.Drawing.Point(0, 4);
			this.comboBox_preset.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.comboBox_preset.Name = "comboBox_preset";
			this.comboBox_preset.Size = new System.Drawing.Size(58, 21);
			this.comboBox_preset.TabIndex = 12;
			this.comboBox_preset.SelectedIndexChanged += new System.EventHandler(this.comboBox_preset_SelectedIndexChanged);
			// 
			// label_accuracy
			// 
			this.label_accuracy.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_accuracy.Location = new System.Drawing.Point(61, 8);
			this.label_accuracy.Margin = new System.Windows.Forms.Padding(0);
			this.label_accuracy.Name = "label_accuracy";
			this.label_accuracy.Size = new System.Drawing.Size(21, 13);
			this.label_accuracy.TabIndex = 8;
			this.label_accuracy.Text = "A2";
			this.label_accuracy.Click += new System.EventHandler(this.label_accuracy_Click);
			// 
			// label_lmul
			// 
			this.label_lmul.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_lmul.Location = new System.Drawing.Point(82, 8);
			this.label_lmul.Margin = new System.Windows.Forms.Padding(0);
			this.label_lmul.Name = "label_lmul";
			this.label_lmul.Size = new System.Drawing.Size(22, 13);
			this.label_lmul.TabIndex = 11;
			this.label_lmul.Text = "M2";
			this.label_lmul.Click += new System.EventHandler(this.label_lmul_Click);
			// 
			// label_sensitivity
			// 
			this.label_sensitivity.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_sensitivity.Location = new System.Drawing.Point(104, 8);
			this.label_sensitivity.Margin = new System.Windows.Forms.Padding(0);
			this.label_sensitivity.Name = "label_sensitivity";
			this.label_sensitivity.Size = new System.Drawing.Size(27, 13);
			this.label_sensitivity.TabIndex = 3;
			this.label_sensitivity.Text = "R20";
			this.label_sensitivity.Click += new System.EventHandler(this.label_sensitivity_Click);
			// 
			// label_distancea
			// 
			this.label_distancea.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_distancea.Location = new System.Drawing.Point(131, 8);
			this.label_distancea.Margin = new System.Windows.Forms.Padding(0);
			this.label_distancea.Name = "label_distancea";
			this.label_distancea.Size = new System.Drawing.Size(27, 13);
			this.label_distancea.TabIndex = 6;
			this.label_distancea.Text = "D20";
			this.label_distancea.Click += new System.EventHandler(this.label_distancea_Click);
			// 
			// label_fixlimit
			// 
			this.label_fixlimit.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_fixlimit.Location = new System.Drawing.Point(158, 8);
			this.label_fixlimit.Margin = new System.Windows.Forms.Padding(0);
			this.label_fixlimit.Name = "label_fixlimit";
			this.label_fixlimit.Size = new System.Drawing.Size(27, 13);
			this.label_fixlimit.TabIndex = 5;
			this.label_fixlimit.Text = "T20";
			this.label_fixlimit.Click += new System.EventHandler(this.label_fixlimit_Click);
			// 
			// label_comparelimit
			// 
			this.label_comparelimit.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_comparelimit.Location = new System.Drawing.Point(185, 8);
			this.label_comparelimit.Margin = new System.Windows.Forms.Padding(0);
			this.label_comparelimit.Name = "label_comparelimit";
			this.label_comparelimit.Size = new System.Drawing.Size(27, 13);
			this.label_comparelimit.TabIndex = 9;
			this.label_comparelimit.Text = "C10";
			this.label_comparelimit.Click += new System.EventHandler(this.label_compare_Click);
			// 
			// flowLayoutPanel_fixlogo
			// 
			this.flowLayoutPanel_fixlogo.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.flowLayoutPanel_fixlogo.AutoSize = true;
			this.flowLayoutPanel_fixlogo.Controls.Add(this.button_setlogo);
			this.flowLayoutPanel_fixlogo.Controls.Add(this.label_compensation);
			this.flowLayoutPanel_fixlogo.Controls.Add(this.comboBox_compensation);
			this.flowLayoutPanel_fixlogo.Controls.Add(this.numericUpDown_logocomp);
			this.flowLayoutPanel_fixlogo.Controls.Add(this.comboBox_logoblur);
			this.flowLayoutPanel_fixlogo.Location = new System.Drawing.Point(514, 0);
			this.flowLayoutPanel_fixlogo.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel_fixlogo.MinimumSize = new System.Drawing.Size(29, 29);
			this.flowLayoutPanel_fixlogo.Name = "flowLayoutPanel_fixlogo";
			this.flowLayoutPanel_fixlogo.Size = new System.Drawing.Size(279, 29);
			this.flowLayoutPanel_fixlogo.TabIndex = 15;
			// 
			// button_setlogo
			// 
			this.button_setlogo.Location = new System.Drawing.Point(0, 3);
			this.button_setlogo.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.button_setlogo.Name = "button_setlogo";
			this.button_setlogo.Size = new System.Drawing.Size(55, 23);
			this.button_setlogo.TabIndex = 13;
			this.button_setlogo.Text = "Set logo";
			this.button_setlogo.UseVisualStyleBackColor = true;
			this.button_setlogo.Click += new System.EventHandler(this.button_setlogo_Click);
			// 
			// label_compensation
			// 
			this.label_compensation.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_compensation.Location = new System.Drawing.Point(55, 8);
			this.label_compensation.Margin = new System.Windows.Forms.Padding(0);
			this.label_compensation.Name = "label_compensation";
			this.label_compensation.Size = new System.Drawing.Size(40, 13);
			this.label_compensation.TabIndex = 0;
			this.label_compensation.Text = "Comp:";
			// 
			// comboBox_compensation
			// 
			this.comboBox_compensation.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.comboBox_compensation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_compensation.FormattingEnabled = true;
			this.comboBox_compensation.Items.AddRange(new object[] {
            "Auto",
            "Manual"});
			this.comboBox_compensation.Location = new System.Drawing.Point(95, 4);
			this.comboBox_compensation.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.comboBox_compensation.Name = "comboBox_compensation";
			this.comboBox_compensation.Size = new System.Drawing.Size(60, 21);
			this.comboBox_compensation.TabIndex = 1;
			this.comboBox_compensation.SelectedIndexChanged += new System.EventHandler(this.comboBox_compensation_SelectedIndexChanged);
			// 
			// numericUpDown_logocomp
			// 
			this.numericUpDown_logocomp.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.numericUpDown_logocomp.Location = new System.Drawing.Point(158, 5);
			this.numericUpDown_logocomp.Margin = new System.Windows.Forms.Padding(0, 4, 3, 3);
			this.numericUpDown_logocomp.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
			this.numericUpDown_logocomp.Name = "numericUpDown_logocomp";
			this.numericUpDown_logocomp.Size = new System.Drawing.Size(40, 20);
			this.numericUpDown_logocomp.TabIndex = 2;
			this.numericUpDown_logocomp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numericUpDown_logocomp.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// comboBox_logoblur
			// 
			this.comboBox_logoblur.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.comboBox_logoblur.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_logoblur.FormattingEnabled = true;
			this.comboBox_logoblur.Items.AddRange(new object[] {
            "No blur",
            "Blur border",
            "Blur logo"});
			this.comboBox_logoblur.Location = new System.Drawing.Point(201, 4);
			this.comboBox_logoblur.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.comboBox_logoblur.Name = "comboBox_logoblur";
			this.comboBox_logoblur.Size = new System.Drawing.Size(75, 21);
			this.comboBox_logoblur.TabIndex = 3;
			// 
			// flowLayoutPanel_adjustlevels
			// 
			this.flowLayoutPanel_adjustlevels.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.flowLayoutPanel_adjustlevels.AutoSize = true;
			this.flowLayoutPanel_adjustlevels.Controls.Add(this.button_setlevels);
			this.flowLayoutPanel_adjustlevels.Location = new System.Drawing.Point(793, 0);
			this.flowLayoutPanel_adjustlevels.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel_adjustlevels.MinimumSize = new System.Drawing.Size(29, 29);
			this.flowLayoutPanel_adjustlevels.Name = "flowLayoutPanel_adjustlevels";
			this.flowLayoutPanel_adjustlevels.Size = new System.Drawing.Size(63, 29);
			this.flowLayoutPanel_adjustlevels.TabIndex = 13;
			// 
			// button_setlevels
			// 
			this.button_setlevels.Location = new System.Drawing.Point(0, 3);
			this.button_setlevels.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.button_setlevels.Name = "button_setlevels";
			this.button_setlevels.Size = new System.Drawing.Size(63, 23);
			this.button_setlevels.TabIndex = 14;
			this.button_setlevels.Text = "Set levels";
			this.toolTip1.SetToolTip(this.button_setlevels, "Ctrl+L\r\nOpen dialog with adjustment of levels");
			this.button_setlevels.UseVisualStyleBackColor = true;
			this.button_setlevels.Click += new System.EventHandler(this.button_setlevels_Click);
			// 
			// button_setmaster
			// 
			this.button_setmaster.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.button_setmaster.AutoSize = true;
			this.button_setmaster.Location = new System.Drawing.Point(856, 3);
			this.button_setmaster.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.button_setmaster.Name = "button_setmaster";
			this.button_setmaster.Size = new System.Drawing.Size(67, 23);
			this.button_setmaster.TabIndex = 0;
			this.button_setmaster.Text = "Set master";
			this.button_setmaster.UseVisualStyleBackColor = true;
			this.button_setmaster.Click += new System.EventHandler(this.button_setmaster_Click);
			// 
			// flowLayoutPanel_setposition
			// 
			this.flowLayoutPanel_setposition.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.flowLayoutPanel_setposition.AutoSize = true;
			this.flowLayoutPanel_setposition.Controls.Add(this.checkBox_alignx);
			this.flowLayoutPanel_setposition.Controls.Add(this.checkBox_aligny);
			this.flowLayoutPanel_setposition.Controls.Add(this.label_border);
			this.flowLayoutPanel_setposition.Controls.Add(this.numericUpDown_border);
			this.flowLayoutPanel_setposition.Controls.Add(this.label_tolerance);
			this.flowLayoutPanel_setposition.Controls.Add(this.numericUpDown_tolerance);
			this.flowLayoutPanel_setposition.Location = new System.Drawing.Point(0, 31);
			this.flowLayoutPanel_setposition.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel_setposition.Name = "flowLayoutPanel_setposition";
			this.flowLayoutPanel_setposition.Size = new System.Drawing.Size(242, 26);
			this.flowLayoutPanel_setposition.TabIndex = 16;
			// 
			// checkBox_alignx
			// 
			this.checkBox_alignx.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.checkBox_alignx.AutoSize = true;
			this.checkBox_alignx.Checked = true;
			this.checkBox_alignx.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_alignx.Location = new System.Drawing.Point(0, 5);
			this.checkBox_alignx.Margin = new System.Windows.Forms.Padding(0, 5, 0, 3);
			this.checkBox_alignx.Name = "checkBox_alignx";
			this.checkBox_alignx.Size = new System.Drawing.Size(33, 17);
			this.checkBox_alignx.TabIndex = 3;
			this.checkBox_alignx.Text = "X";
			this.checkBox_alignx.UseVisualStyleBackColor = true;
			// 
			// checkBox_aligny
			// 
			this.checkBox_aligny.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.checkBox_aligny.AutoSize = true;
			this.checkBox_aligny.Checked = true;
			this.checkBox_aligny.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_aligny.Location = new System.Drawing.Point(33, 5);
			this.checkBox_aligny.Margin = new System.Windows.Forms.Padding(0, 5, 0, 3);
			this.checkBox_aligny.Name = "checkBox_aligny";
			this.checkBox_aligny.Size = new System.Drawing.Size(33, 17);
			this.checkBox_aligny.TabIndex = 4;
			this.checkBox_aligny.Text = "Y";
			this.checkBox_aligny.UseVisualStyleBackColor = true;
			// 
			// label_border
			// 
			this.label_border.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_border.AutoSize = true;
			this.label_border.Location = new System.Drawing.Point(66, 6);
			this.label_border.Margin = new System.Windows.Forms.Padding(0);
			this.label_border.Name = "label_border";
			this.label_border.Size = new System.Drawing.Size(38, 13);
			this.label_border.TabIndex = 2;
			this.label_border.Text = "Border";
			// 
			// numericUpDown_border
			// 
			this.numericUpDown_border.Location = new System.Drawing.Point(104, 3);
			this.numericUpDown_border.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.numericUpDown_border.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
			this.numericUpDown_border.Name = "numericUpDown_border";
			this.numericUpDown_border.Size = new System.Drawing.Size(40, 20);
			this.numericUpDown_border.TabIndex = 1;
			this.numericUpDown_border.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numericUpDown_border.Value = new decimal(new int[] {
            32,
            0,
            0,
            0});
			// 
			// label_tolerance
			// 
			this.label_tolerance.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_tolerance.AutoSize = true;
			this.label_tolerance.Location = new System.Drawing.Point(147, 6);
			this.label_tolerance.Margin = new System.Windows.Forms.Padding(0);
			this.label_tolerance.Name = "label_tolerance";
			this.label_tolerance.Size = new System.Drawing.Size(55, 13);
			this.label_tolerance.TabIndex = 5;
			this.label_tolerance.Text = "Tolerance";
			// 
			// numericUpDown_tolerance
			// 
			this.numericUpDown_tolerance.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.numericUpDown_tolerance.Location = new System.Drawing.Point(202, 3);
			this.numericUpDown_tolerance.Margin = new System.Windows.Forms.Padding(0);
			this.numericUpDown_tolerance.Name = "numericUpDown_tolerance";
			this.numericUpDown_tolerance.Size = new System.Drawing.Size(40, 20);
			this.numericUpDown_tolerance.TabIndex = 6;
			this.numericUpDown_tolerance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numericUpDown_tolerance.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
			// 
			// flowLayoutPanel_levels
			// 
			this.flowLayoutPanel_levels.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.flowLayoutPanel_levels.AutoSize = true;
			this.flowLayoutPanel_levels.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel_levels.Controls.Add(this.label_levelsfrom);
			this.flowLayoutPanel_levels.Controls.Add(this.comboBox_levelsfrom);
			this.flowLayoutPanel_levels.Controls.Add(this.label_levelschannel);
			this.flowLayoutPanel_levels.Controls.Add(this.comboBox_levelschannel);
			this.flowLayoutPanel_levels.Controls.Add(this.label_points);
			this.flowLayoutPanel_levels.Controls.Add(this.numericUpDown_points);
			this.flowLayoutPanel_levels.Controls.Add(this.label_grid);
			this.flowLayoutPanel_levels.Controls.Add(this.numericUpDown_grid);
			this.flowLayoutPanel_levels.Location = new System.Drawing.Point(242, 31);
			this.flowLayoutPanel_levels.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel_levels.Name = "flowLayoutPanel_levels";
			this.flowLayoutPanel_levels.Size = new System.Drawing.Size(346, 27);
			this.flowLayoutPanel_levels.TabIndex = 36;
			// 
			// label_levelsfrom
			// 
			this.label_levelsfrom.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_levelsfrom.AutoSize = true;
			this.label_levelsfrom.Location = new System.Drawing.Point(3, 7);
			this.label_levelsfrom.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.label_levelsfrom.Name = "label_levelsfrom";
			this.label_levelsfrom.Size = new System.Drawing.Size(30, 13);
			this.label_levelsfrom.TabIndex = 1;
			this.label_levelsfrom.Text = "From";
			// 
			// comboBox_levelsfrom
			// 
			this.comboBox_levelsfrom.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.comboBox_levelsfrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_levelsfrom.FormattingEnabled = true;
			this.comboBox_levelsfrom.Items.AddRange(new object[] {
            "Master",
            "Neighbours"});
			this.comboBox_levelsfrom.Location = new System.Drawing.Point(33, 3);
			this.comboBox_levelsfrom.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.comboBox_levelsfrom.Name = "comboBox_levelsfrom";
			this.comboBox_levelsfrom.Size = new System.Drawing.Size(73, 21);
			this.comboBox_levelsfrom.TabIndex = 0;
			this.comboBox_levelsfrom.SelectedIndexChanged += new System.EventHandler(this.comboBox_levelsfrom_SelectedIndexChanged);
			// 
			// label_levelschannel
			// 
			this.label_levelschannel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_levelschannel.AutoSize = true;
			this.label_levelschannel.Location = new System.Drawing.Point(109, 7);
			this.label_levelschannel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.label_levelschannel.Name = "label_levelschannel";
			this.label_levelschannel.Size = new System.Drawing.Size(46, 13);
			this.label_levelschannel.TabIndex = 1;
			this.label_levelschannel.Text = "Channel";
			// 
			// comboBox_levelschannel
			// 
			this.comboBox_levelschannel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.comboBox_levelschannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_levelschannel.FormattingEnabled = true;
			this.comboBox_levelschannel.Items.AddRange(new object[] {
            "Lightness",
            "Avg",
            "R",
            "G",
            "B"});
			this.comboBox_levelschannel.Location = new System.Drawing.Point(155, 3);
			this.comboBox_levelschannel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.comboBox_levelschannel.Name = "comboBox_levelschannel";
			this.comboBox_levelschannel.Size = new System.Drawing.Size(47, 21);
			this.comboBox_levelschannel.TabIndex = 0;
			this.comboBox_levelschannel.SelectedIndexChanged += new System.EventHandler(this.comboBox_levelschannel_SelectedIndexChanged);
			// 
			// label_points
			// 
			this.label_points.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_points.AutoSize = true;
			this.label_points.Location = new System.Drawing.Point(205, 7);
			this.label_points.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.label_points.Name = "label_points";
			this.label_points.Size = new System.Drawing.Size(36, 13);
			this.label_points.TabIndex = 1;
			this.label_points.Text = "Points";
			// 
			// numericUpDown_points
			// 
			this.numericUpDown_points.Increment = new decimal(new int[] {
            12,
            0,
            0,
            0});
			this.numericUpDown_points.Location = new System.Drawing.Point(244, 3);
			this.numericUpDown_points.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
			this.numericUpDown_points.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
			this.numericUpDown_points.Name = "numericUpDown_points";
			this.numericUpDown_points.Size = new System.Drawing.Size(32, 20);
			this.numericUpDown_points.TabIndex = 2;
			this.numericUpDown_points.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numericUpDown_points.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
			this.numericUpDown_points.ValueChanged += new System.EventHandler(this.numericUpDown_points_ValueChanged);
			// 
			// label_grid
			// 
			this.label_grid.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label_grid.AutoSize = true;
			this.label_grid.Location = new System.Drawing.Point(282, 7);
			this.label_grid.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.label_grid.Name = "label_grid";
			this.label_grid.Size = new System.Drawing.Size(26, 13);
			this.label_grid.TabIndex = 1;
			this.label_grid.Text = "Grid";
			// 
			// numericUpDown_grid
			// 
			this.numericUpDown_grid.Location = new System.Drawing.Point(311, 3);
			this.numericUpDown_grid.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
			this.numericUpDown_grid.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.numericUpDown_grid.Name = "numericUpDown_grid";
			this.numericUpDown_grid.Size = new System.Drawing.Size(32, 20);
			this.numericUpDown_grid.TabIndex = 2;
			this.numericUpDown_grid.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numericUpDown_grid.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
			this.numericUpDown_grid.ValueChanged += new System.EventHandler(this.numericUpDown_grid_ValueChanged);
			// 
			// button_swapview
			// 
			this.button_swapview.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.button_swapview.Location = new System.Drawing.Point(591, 33);
			this.button_swapview.Name = "button_swapview";
			this.button_swapview.Size = new System.Drawing.Size(80, 23);
			this.button_swapview.TabIndex = 4;
			this.button_swapview.Text = "Show original";
			this.button_swapview.UseVisualStyleBackColor = true;
			this.button_swapview.Click += new System.EventHandler(this.button_swapview_Click);
			// 
			// button_savepreview
			// 
			this.button_savepreview.Location = new System.Drawing.Point(674, 33);
			this.button_savepreview.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.button_savepreview.Name = "button_savepreview";
			this.button_savepreview.Size = new System.Drawing.Size(80, 23);
			this.button_savepreview.TabIndex = 7;
			this.button_savepreview.Text = "Save preview";
			this.button_savepreview.UseVisualStyleBackColor = true;
			this.button_savepreview.Click += new System.EventHandler(this.button_savepreview_Click);
			// 
			// pictureBox
			// 
			this.pictureBox.Location = new System.Drawing.Point(0, 3);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(898, 608);
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			this.pictureBox.DoubleClick += new System.EventHandler(this.pictureBox_DoubleClick);
			this.pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseDown);
			this.pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseMove);
			this.pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
			// 
			// flowLayoutPanelBottom
			// 
			this.flowLayoutPanelBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.flowLayoutPanelBottom.AutoSize = true;
			this.flowLayoutPanelBottom.BackColor = System.Drawing.SystemColors.Control;
			this.flowLayoutPanelBottom.Controls.Add(this.label_pos);
			this.flowLayoutPanelBottom.Controls.Add(this.label_translations);
			this.flowLayoutPanelBottom.Controls.Add(this.label_info);
			this.flowLayoutPanelBottom.Location = new System.Drawing.Point(0, 666);
			this.flowLayoutPanelBottom.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.flowLayoutPanelBottom.Name = "flowLayoutPanelBottom";
			this.flowLayoutPanelBottom.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.flowLayoutPanelBottom.Size = new System.Drawing.Size(850, 16);
			this.flowLayoutPanelBottom.TabIndex = 7;
			// 
			// label_pos
			// 
			this.label_pos.Location = new System.Drawing.Point(0, 1);
			this.label_pos.Margin = new System.Windows.Forms.Padding(0);
			this.label_pos.Name = "label_pos";
			this.label_pos.Size = new System.Drawing.Size(200, 13);
			this.label_pos.TabIndex = 0;
			this.label_pos.Text = "0 x 0";
			// 
			// label_translations
			// 
			this.label_translations.Location = new System.Drawing.Point(203, 1);
			this.label_translations.Name = "label_translations";
			this.label_translations.Size = new System.Drawing.Size(240, 13);
			this.label_translations.TabIndex = 1;
			this.label_translations.Text = "Translations";
			// 
			// label_info
			// 
			this.label_info.AutoSize = true;
			this.label_info.Location = new System.Drawing.Point(449, 1);
			this.label_info.MinimumSize = new System.Drawing.Size(250, 13);
			this.label_info.Name = "label_info";
			this.label_info.Size = new System.Drawing.Size(250, 13);
			this.label_info.TabIndex = 0;
			this.label_info.Text = "Started";
			// 
			// panelPicture
			// 
			this.panelPicture.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelPicture.AutoScroll = true;
			this.panelPicture.BackColor = System.Drawing.SystemColors.ControlLight;
			this.panelPicture.Controls.Add(this.label_selection_left);
			this.panelPicture.Controls.Add(this.pictureBox);
			this.panelPicture.Location = new System.Drawing.Point(0, 117);
			this.panelPicture.Margin = new System.Windows.Forms.Padding(2);
			this.panelPicture.Name = "panelPicture";
			this.panelPicture.Size = new System.Drawing.Size(981, 635);
			this.panelPicture.TabIndex = 1;
			// 
			// checkBox_stretch
			// 
			this.checkBox_stretch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBox_stretch.AutoSize = true;
			this.checkBox_stretch.BackColor = System.Drawing.SystemColors.Control;
			this.checkBox_stretch.Location = new System.Drawing.Point(915, 666);
			this.checkBox_stretch.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.checkBox_stretch.Name = "checkBox_stretch";
			this.checkBox_stretch.Padding = new System.Windows.Forms.Padding(5, 0, 2, 0);
			this.checkBox_stretch.Size = new System.Drawing.Size(67, 17);
			this.checkBox_stretch.TabIndex = 1;
			this.checkBox_stretch.Text = "Stretch";
			this.checkBox_stretch.UseVisualStyleBackColor = false;
			this.checkBox_stretch.CheckedChanged += new System.EventHandler(this.checkBox_stretch_CheckedChanged);
			// 
			// label_zoom
			// 
			this.label_zoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label_zoom.BackColor = System.Drawing.SystemColors.Control;
			this.label_zoom.Location = new System.Drawing.Point(850, 666);
			this.label_zoom.Name = "label_zoom";
			this.label_zoom.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.label_zoom.Size = new System.Drawing.Size(65, 16);
			this.label_zoom.TabIndex = 8;
			this.label_zoom.Text = "Zoom: 1/2";
			this.label_zoom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label_zoom.Click += new System.EventHandler(this.label_zoom_Click);
			// 
			// label_selection_left
			// 
			this.label_selection_left.AutoSize = true;
			this.label_selection_left.BackColor = System.Drawing.Color.Fuchsia;
			this.label_selection_left.Enabled = false;
			this.label_selection_left.ForeColor = System.Drawing.Color.Fuchsia;
			this.label_selection_left.Location = new System.Drawing.Point(459, -28);
			this.label_selection_left.MaximumSize = new System.Drawing.Size(1, 0);
			this.label_selection_left.MinimumSize = new System.Drawing.Size(1, 2000);
			this.label_selection_left.Name = "label_selection_left";
			this.label_selection_left.Size = new System.Drawing.Size(1, 2000);
			this.label_selection_left.TabIndex = 1;
			this.label_selection_left.Visible = false;
			// 
			// numericUpDown_selection_left
			// 
			this.numericUpDown_selection_left.Location = new System.Drawing.Point(525, 5);
			this.numericUpDown_selection_left.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.numericUpDown_selection_left.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
			this.numericUpDown_selection_left.Name = "numericUpDown_selection_left";
			this.numericUpDown_selection_left.Size = new System.Drawing.Size(50, 20);
			this.numericUpDown_selection_left.TabIndex = 103;
			this.numericUpDown_selection_left.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// numericUpDown_selection_right
			// 
			this.numericUpDown_selection_right.Location = new System.Drawing.Point(575, 5);
			this.numericUpDown_selection_right.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.numericUpDown_selection_right.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
			this.numericUpDown_selection_right.Name = "numericUpDown_selection_right";
			this.numericUpDown_selection_right.Size = new System.Drawing.Size(50, 20);
			this.numericUpDown_selection_right.TabIndex = 104;
			this.numericUpDown_selection_right.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// numericUpDown_selection_top
			// 
			this.numericUpDown_selection_top.Location = new System.Drawing.Point(625, 5);
			this.numericUpDown_selection_top.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.numericUpDown_selection_top.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
			this.numericUpDown_selection_top.Name = "numericUpDown_selection_top";
			this.numericUpDown_selection_top.Size = new System.Drawing.Size(50, 20);
			this.numericUpDown_selection_top.TabIndex = 105;
			this.numericUpDown_selection_top.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// numericUpDown_selection_bottom
			// 
			this.numericUpDown_selection_bottom.Location = new System.Drawing.Point(675, 5);
			this.numericUpDown_selection_bottom.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.numericUpDown_selection_bottom.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
			this.numericUpDown_selection_bottom.Name = "numericUpDown_selection_bottom";
			this.numericUpDown_selection_bottom.Size = new System.Drawing.Size(50, 20);
			this.numericUpDown_selection_bottom.TabIndex = 106;
			this.numericUpDown_selection_bottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ClientSize = new System.Drawing.Size(984, 682);
			this.Controls.Add(this.checkBox_stretch);
			this.Controls.Add(this.flowLayoutPanelBottom);
			this.Controls.Add(this.label_zoom);
			this.Controls.Add(this.flowLayoutPanel_Main);
			this.Controls.Add(this.panelPicture);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormMain";
			this.Text = "PNG Telvetia";
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.SizeChanged += new System.EventHandler(this.FormMain_SizeChanged);
			this.flowLayoutPanel_Main.ResumeLayout(false);
			this.flowLayoutPanel_Main.PerformLayout();
			this.flowLayoutPanel_common.ResumeLayout(false);
			this.flowLayoutPanel_common.PerformLayout();
			this.flowLayoutPanel_submenu.ResumeLayout(false);
			this.flowLayoutPanel_submenu.PerformLayout();
			this.flowLayoutPanel_manual.ResumeLayout(false);
			this.flowLayoutPanel_manual.PerformLayout();
			this.flowLayoutPanel_blendmix.ResumeLayout(false);
			this.flowLayoutPanel_blendmix.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_manlimit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_source1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_source2)).EndInit();
			this.flowLayoutPanel_automatic.ResumeLayout(false);
			this.flowLayoutPanel_automatic.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_stopat)).EndInit();
			this.flowLayoutPanel_automation.ResumeLayout(false);
			this.flowLayoutPanel_fixlogo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_logocomp)).EndInit();
			this.flowLayoutPanel_adjustlevels.ResumeLayout(false);
			this.flowLayoutPanel_setposition.ResumeLayout(false);
			this.flowLayoutPanel_setposition.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_border)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_tolerance)).EndInit();
			this.flowLayoutPanel_levels.ResumeLayout(false);
			this.flowLayoutPanel_levels.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_points)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.flowLayoutPanelBottom.ResumeLayout(false);
			this.flowLayoutPanelBottom.PerformLayout();
			this.panelPicture.ResumeLayout(false);
			this.panelPicture.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_selection_left)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_selection_right)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_selection_top)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_selection_bottom)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}

/*
 * Main window of an editor for a sequence of PNG frames. The constructor loads the configuration,
 * collects every PNG in the working directory in ordinal order, builds the cursors and sets the
 * controls to their starting state. The current frame is loaded from fileArray[pos] into
 * bitmap_current, which the picture box shows; it can be saved back (optionally keeping the old
 * file as an undo copy), exported as a preview from bitmap_alt, or deleted from disk. ResetCoords
 * computes the fit-to-box scale and margins that PictureCoords and DisplayCoords use to map
 * between screen and image pixels. ComparePixelsAtOffset checks one pixel of a locked current
 * frame against the same pixel in the locked previous and next frames.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace Telvetia
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Returns the deepest visible control under pos, where pos is in the container's client
        /// coordinates, or null if no visible child contains it. The first matching child in the
        /// Controls collection wins, and the point is shifted into that child's coordinates by
        /// subtracting its Left and Top before recursing. For example, a child at (10,20) hit at
        /// (15,25) is searched again with (5,5); if nothing deeper matches, the child itself is
        /// returned.
        /// </summary>
        public static Control FindControlAtPoint(Control container, Point pos)
        {
            Control child;
            foreach (Control c in container.Controls)
            {
                if (c.Visible)
                {
                    if (c.Bounds.Contains(pos))
                    {
                        child = FindControlAtPoint(c, new Point(pos.X - c.Left, pos.Y - c.Top));
                        if (child == null) return c;
                        else return child;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Cursor.Position and form.Bounds are both screen coordinates, so the containment test is
        /// done before converting to client coordinates for the recursive search. A cursor outside
        /// the form gives null.
        /// </summary>
        public static Control FindControlAtCursor(Form form)
        {
            Point pos = Cursor.Position;
            if (form.Bounds.Contains(pos))
                return FindControlAtPoint(form, form.PointToClient(pos));
            return null;
        }

        /// <summary>
        /// Left-pads the decimal form of num with underscores up to len characters, so 42 becomes
        /// "_____42" with the default length of 7. Longer numbers come back unchanged, and a minus
        /// sign counts toward the length.
        /// </summary>
        public string NTS(long num, int len = 7)
        {
            string s = num.ToString();
            while (s.Length < len) s = "_" + s;
            return s;
        }

        //generates random numbers
        System.Random random = new System.Random();

        //load defaults
        Configuration conf = new Configuration();

        //------------------------------------------------------------------------------------------
        //define form

        private const int MODE_SHOW_GOOD = 0;
        /// <summary>
        /// These values are used as list positions: the constructor assigns them to comboBox_mode
        /// and comboBox_fixmode through SelectedIndex, so renumbering them changes which item gets
        /// selected.
        /// </summary>
        private const int MODE_SHOW_AVERAGE = 1;
        private const int MODE_SHOW_UNSAFE = 2;
        private const int MODE_SHOW_SPOTS = 3;
        private const int MODE_SHOW_FIXES = 4;
        private const int MODE_FIX_SPOTS = 5;
        private const int MODE_FIX_POSITION = 6;
        private const int MODE_SET_POSITION = 7;
        private const int MODE_FIX_LOGO = 8;
        private const int MODE_MATCH_LEVELS_GLOBAL = 9;
        private const int MODE_MATCH_LEVELS_LOCAL = 10;
        private const int MODE_ADJUST_LEVELS = 11;
        private const int MODE_REPEAT_ACTION = 12;

        /// <summary>
        /// Blend mode indices; BLEND_MIX is written directly into comboBox_blend.SelectedIndex at
        /// startup.
        /// </summary>
        private const int BLEND_MIX = 0;
        private const int BLEND_SOURCE_A = 1;
        private const int BLEND_SOURCE_B = 2;
        private const int BLEND_INTERPOLATION_XY = 3;
        private const int BLEND_INTERPOLATION_X = 4;
        private const int BLEND_INTERPOLATION_X_R = 5;
        private const int BLEND_UNIFY = 6;
        private const int BLEND_NOISE = 7;

        private const int CHANNEL_LIGHTNESS = 0;
        private const int CHANNEL_AVERAGE = 1;
        private const int CHANNEL_R = 2;
        private const int CHANNEL_G = 3;
        private const int CHANNEL_B = 4;

        /// <summary>
        /// Seeded at opposite extremes, so each minimum is above its maximum until real bounds are
        /// stored.
        /// </summary>
        private int logoxmin = int.MaxValue;
        private int logoxmax = int.MinValue;
        private int logoymin = int.MaxValue;
        private int logoymax = int.MinValue;

        int brush = 3;

        //---------------------
        //variables

        Form_levels formlevels;

        /// <summary>
        /// bitmap_current is the frame shown in the picture box. LoadCurrentImage replaces it and
        /// disposes the previous one, bitmap_temp holds the decoded file only briefly, and
        /// bitmap_alt is the source SavePreviewImage writes out.
        /// </summary>
        public Bitmap bitmap_current = null;
        private Bitmap bitmap_next = null;
        private Bitmap bitmap_prev = null;
        private Bitmap bitmap_average = null;
        private Bitmap bitmap_alt = null;
        private Bitmap bitmap_stable = null;
        private Bitmap bitmap_temp = null;
        private Bitmap bitmap_undo = null;
        private Bitmap bitmap_clipboard = null;
        double[] masterpointsglobal = null;
        double[,][] masterpointslocal = null;

        /// <summary>
        /// Index into fileArray; -1 means no frame has been selected yet.
        /// </summary>
        int pos = -1;

        const int histogram_div = 16;
        const int histogram_max = 4096;

        /// <summary>
        /// Pixel size of the loaded frame, set in LoadCurrentImage and used by
        /// ComparePixelsAtOffset to bound byte offsets.
        /// </summary>
        public int xsize = 0;
        public int ysize = 0;
        public int selection_x1 = 0;
        public int selection_y1 = 0;
        public int selection_x2 = 0;
        public int selection_y2 = 0;

        //set to 4 always!
        const int bytePerPixel = 4;

        int last_suspicious_x = -1;
        int last_suspicious_y = -1;

        /// <summary>
        /// Maximum allowed difference between a channel and its neighbours' mean in
        /// ComparePixelsAtOffset; values above it mark the pixel. Shown in the label as "L"
        /// followed by the value.
        /// </summary>
        byte limit = 20;
        int neighbourhood = 16;

        int logoxsize = 0;
        int logoysize = 0;

        const int logoxdivider = 4;
        const int logoydivider = 9;
        const int logoymaxpercent = 15;

        byte[,,] logo_bitmap = null;
        byte[,,] logo_blur = null;

        string[] fileArray = null;
        string[] undoFiles = null;
        int currentundofile = 0;

        int changes = 0;
        int undo_changes = 0;

        bool resizing_in_progress = false;

        byte extend = 16;

        int extreme;
        const int size_base = 5;

        bool seek_in_progress = false;

        /// <summary>
        /// Cell size of suspicious_map. LoadCurrentImage sizes the map as xsize/16+1 by ysize/16+1,
        /// so a 1920x1080 frame gets a 121 by 68 map.
        /// </summary>
        const int suspicious_grid = 16;
        byte[,] suspicious_map = null;
        int seek_type = 0;

        bool auto_in_progress = false;
        bool break_request = false;

        /// <summary>
        /// ComparePixelsAtOffset tests channels with s = 128 - extreme_value. At the default of
        /// 128, s is 0, so every channel passes the extremity test.
        /// </summary>
        int extreme_value = 128;

        const int areasize = 16;
        byte[,] goodmap = null;
        byte[,] unsafemap = null;
        byte[,] fixmap = null;

        int suspicious_size = 1;
        int suspicious_size_limit = 1;

        /// <summary>
        /// Folder that SavePreviewImage writes into while a seek is running and conf.subfolder is
        /// set.
        /// </summary>
        const string subfolder_name = "auto";

        List<Glitch> localglitchlist = new List<Glitch>();
        List<Glitch> globalglitchlist = new List<Glitch>();

        int comparelimit = 10;
        int sensitivity = 20;
        int unsafesensitivity = 20;
        int fixlimit = 20;
        int distancea = 16;
        int accuracy = 2;
        int lmul = 2;
        string stamp_last = "";

        int stattotal = 0;
        int statdiff = 0;
        int statgood = 0;
        int statunsafe = 0;
        int statyellow = 0;
        int statmarked = 0;
        int statreplace = 0;

        int zoom = 1;

        /// <summary>
        /// Written by ResetCoords. scaleFactor and the filler margins are what PictureCoords and
        /// DisplayCoords read.
        /// </summary>
        float imageRatio;
        float containerRatio;

        float scaleFactor;
        float scaledWidth;
        float scaledHeight;

        float filler_x = 0;
        float filler_y = 0;

        int scrollposx = 0;
        int scrollposy = 0;

        long last_left_mouse_time = 0;
        int last_left_mouse_x = 0;
        int last_left_mouse_y = 0;
        System.Drawing.Point last_left_point = new System.Drawing.Point(0, 0);
        System.Drawing.Point last_left_point2 = new System.Drawing.Point(0, 0);
        int last_right_mouse_x = 0;
        int last_right_mouse_y = 0;
        int last_action = 0;
        int last_action_x1 = 0;
        int last_action_y1 = 0;
        int last_action_x2 = 0;
        int last_action_y2 = 0;

        /// <summary>
        /// Capacity of the cursor table. The constructor fills indices from 1 upward, and any slot
        /// left without a stream keeps a null Cursor.
        /// </summary>
        const int cursorcount = 110;
        Cursor[] cursors = new Cursor[cursorcount];
        bool foundcursor = false;

        //-----------------------------------------------------------------------------------------

        bool mousedown = false;
        /// <summary>
        /// Placeholder press position, well away from any real coordinate.
        /// </summary>
        int mousedownx = -1000;
        int mousedowny = -1000;
        const int dragmin = 8;
        bool dragged = false;

        const int cheadersize = 70;
        const int cmasksize = 4;

        //-----------------------------------------------------------------------------------------
        //controls

        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel flowLayoutPanel_Main;
        private TextBox textBox_number;
        private Label label_total;
        private Label label_filename;
        private Button button_prev;
        private Button button_next;
        public PictureBox pictureBox;
        private FlowLayoutPanel flowLayoutPanelBottom;
        private Label label_pos;
        private Label label_limit;
        private Label label_brush;
        private Button button_brush_bigger;
        private Button button_brush_smaller;
        private Label label_info;
        private Button button_save;
        private Button button_discard;
        private Button button_delete;
        private ToolTip toolTip1;
        private Button button_undo;
        private Button button_seekleft;
        private Button button_search;
        private Button button_seekright;
        private Label label_changes;
        private Label label_distancem;
        private Label label_extreme;
        private Label label_size;
        private Panel panelPicture;
        private CheckBox checkBox_stretch;
        private Label label_zoom;
        private ComboBox comboBox_mode;
        private FlowLayoutPanel flowLayoutPanel_manual;
        private FlowLayoutPanel flowLayoutPanel_submenu;
        private Label label_neighbours;
        private FlowLayoutPanel flowLayoutPanel_automatic;
        private Button button_fixbackwards;
        private Button button_fixcurrent;
        private Button button_fixforward;
        private Label label_sensitivity;
        private Button button_swapview;
        private Label label_fixlimit;
        private Label label_distancea;
        private Button button_savepreview;
        private Label label_accuracy;
        private Label label_comparelimit;
        private ComboBox comboBox_fixmode;
        private FlowLayoutPanel flowLayoutPanel_common;
        private Label label_lmul;
        private ComboBox comboBox_preset;
        private Label label_translations;
        private Button button_setlogo;
        private Button button_showsource1;
        private Button button_showsource2;
        private NumericUpDown numericUpDown_source1;
        private NumericUpDown numericUpDown_source2;
        private FlowLayoutPanel flowLayoutPanel_automation;
        private FlowLayoutPanel flowLayoutPanel_fixlogo;
        private Label label_compensation;
        private ComboBox comboBox_compensation;
        private NumericUpDown numericUpDown_logocomp;
        private ComboBox comboBox_logoblur;
        private FlowLayoutPanel flowLayoutPanel_setposition;
        private Button button_setmaster;
        private CheckBox checkBox_alignx;
        private CheckBox checkBox_aligny;
        private Label label_border;
        private NumericUpDown numericUpDown_border;
        private NumericUpDown numericUpDown_tolerance;
        private Label label_tolerance;
        private Label label_manlimit;
        private NumericUpDown numericUpDown_manlimit;
        private CheckBox checkBox_lightness;
        private CheckBox checkBox_position;
        private Label label_stop;
        private NumericUpDown numericUpDown_stopat;
        private Label label_blend;
        private ComboBox comboBox_blend;
        private FlowLayoutPanel flowLayoutPanel_blendmix;
        private Label label_viewing;
        private FlowLayoutPanel flowLayoutPanel_levels;
        private Label label_levelsfrom;
        private ComboBox comboBox_levelsfrom;
        private Label label_levelschannel;
        private ComboBox comboBox_levelschannel;
        private Button button_settings;
        private Label label_points;
        private NumericUpDown numericUpDown_points;
        private Label label_grid;
        private NumericUpDown numericUpDown_grid;
        private FlowLayoutPanel flowLayoutPanel_adjustlevels;
        private Button button_setlevels;
        private Label label_selection_left;
        private NumericUpDown numericUpDown_selection_left;
        private NumericUpDown numericUpDown_selection_right;
        private NumericUpDown numericUpDown_selection_top;
        private NumericUpDown numericUpDown_selection_bottom;

        /// <summary>
        /// The order matters: the configuration is loaded before the window state and combo boxes
        /// read from conf, and the file list exists before SetPos(0) and the later view update.
        /// </summary>
        public FormMain()
        {
            InitializeComponent();

            //set application title
            Version version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
            this.Text += " " + version.Major + "." + version.Minor;

            //show current directory
            this.Text += "     " + Directory.GetCurrentDirectory();

            // The defaults object created in the field initializer is replaced by whatever
            // LoadXMLConfig returns.
            conf = Configuration.LoadXMLConfig(); //try to load config xml (or use defaults)

            WindowState = conf.windowstate;

            // Paths come back relative to ".", and the ordinal sort compares character codes. For
            // example, "frame10" sorts before "frame9" because '1' is below '9', so frames are
            // only in numeric order when names have equal width.
            fileArray = Directory.GetFiles(".", "*.png");
            Array.Sort(fileArray, StringComparer.Ordinal);
            SetTotal();
            SetPos(0);

            pictureBox.MouseWheel += new MouseEventHandler(pictureBox_MouseWheel);

            //tooltips
            toolTip1.SetToolTip(textBox_number, "number of the current image");
            toolTip1.SetToolTip(label_total, "number of all images");
            toolTip1.SetToolTip(label_filename, "file name of the current image");
            toolTip1.SetToolTip(label_changes, "number of unsaved changes");
            toolTip1.SetToolTip(label_limit, "limit difference of suspicious pixels");
            toolTip1.SetToolTip(label_distancem, "size of neighbourhood of suspicious pixels");
            toolTip1.SetToolTip(label_extreme, "extremity of suspicious pixels");
            toolTip1.SetToolTip(label_size, "size of suspicious pixels' chunk\nS1 = 1 pixel, S2 = 5 pixels, S3 = 25 pixels, ...");
            toolTip1.SetToolTip(button_brush_smaller, "[\nsmaller brush");
            toolTip1.SetToolTip(button_brush_bigger, "]\nbigger brush");
            toolTip1.SetToolTip(comboBox_blend, "N\nnext blend mode\nShift+N\nprevious blend mode\nCtrl+N\nset to default blend mode (mix)");
            toolTip1.SetToolTip(label_neighbours, "Double-click\nreset source parameters");
            toolTip1.SetToolTip(button_showsource1, "show the first source image");
            toolTip1.SetToolTip(button_showsource2, "show the second source image");
            toolTip1.SetToolTip(button_prev, "Left arrow\nmove to the previous image\nCtrl + Left arrow\nmove by 100 images\nCtrl + Alt + Left arrow\nmove by 100 images");
            toolTip1.SetToolTip(button_next, "Right arrow\nmove to the following image\nCtrl + Right arrow\nmove by 10 images\nCtrl + Alt + Right arrow\nmove by 100 images");
            toolTip1.SetToolTip(button_discard, "Escape\ndiscard all unsaved changes");
            toolTip1.SetToolTip(button_delete, "Shift + Delete\npermanently deletes the current image from disk");
            toolTip1.SetToolTip(button_save, "Ctrl + S\nsave the current state of the image");
            toolTip1.SetToolTip(button_savepreview, "Shift + S\nsave the current state of the preview image");
            toolTip1.SetToolTip(button_undo, "Ctrl + Z\nundo last change");
            toolTip1.SetToolTip(button_search, "F3\nsearch for suspicious spots");
            toolTip1.SetToolTip(button_seekleft, "F2\nprevious suspicious image");
            toolTip1.SetToolTip(button_seekright, "F4\nnext suspicious image");
            toolTip1.SetToolTip(checkBox_stretch, "F5\ndisplay mode");
            toolTip1.SetToolTip(button_fixbackwards, "F6\nrun automatic operation backwards");
            toolTip1.SetToolTip(button_fixcurrent, "F7\nrun automatic operation on current image");
            toolTip1.SetToolTip(button_fixforward, "F8\nrun automatic operation forward");
            toolTip1.SetToolTip(button_swapview, "Space\nswitch between the original image and calculated preview");
            toolTip1.SetToolTip(comboBox_mode, "Ctrl + Tab\nworking mode");
            toolTip1.SetToolTip(comboBox_fixmode, "G V A R M F P I L J K E\nautomated action\nG - show good areas\nV - show average of neighbours\nA - show unsafe areas\nR - show suspicious spots\nM - show possible fixes\nF - fix spots\nP - fix position acording to neighbours\nI - set position acording to master\nO - fix logo\nJ - match master's global levels\nK - match master's local levels\nL - adjust levels\nE - repeat last manual action");
            toolTip1.SetToolTip(comboBox_preset, "T\npresets of parameters for automated calculations");
            toolTip1.SetToolTip(button_setlogo, "Ctrl + O\nsets the logo parameters (use it on a black frame)");
            toolTip1.SetToolTip(button_setmaster, "U\nsets the master frame for position and levels adjustment");
            toolTip1.SetToolTip(checkBox_position, "automatic adjustment of position of sources");
            toolTip1.SetToolTip(checkBox_lightness, "automatic adjustment of lightness of sources");
            toolTip1.SetToolTip(checkBox_alignx, "adjust position in X-axis");
            toolTip1.SetToolTip(checkBox_aligny, "adjust position in Y-axis");
            toolTip1.SetToolTip(numericUpDown_border, "bigger border means smaller area used for comparison and possible longer translation");
            toolTip1.SetToolTip(numericUpDown_tolerance, "how different the frames could be to allow adjustment");
            toolTip1.SetToolTip(comboBox_compensation, "C\nbrightness compensation mode");
            toolTip1.SetToolTip(comboBox_logoblur, "B\nuse blur after removing the logo");
            toolTip1.SetToolTip(comboBox_levelsfrom, "S\nsource image(s) used for levels adjustment");
            toolTip1.SetToolTip(comboBox_levelschannel, "H\nchannel used for levels adjustment");
            toolTip1.SetToolTip(numericUpDown_points, "number of control points of adjustment curve");
            toolTip1.SetToolTip(numericUpDown_grid, "number of divisions in both dimensions");
            toolTip1.SetToolTip(label_comparelimit, "reliability limit for comparison");
            toolTip1.SetToolTip(label_sensitivity, "reliability limit for translations");
            toolTip1.SetToolTip(label_fixlimit, "replacement threshhold");
            toolTip1.SetToolTip(label_distancea, "distance limit of possible translations");
            toolTip1.SetToolTip(label_accuracy, "target accuracy");
            toolTip1.SetToolTip(label_lmul, "lmul (it lowers reliability of the pixel's surrounding)");
            toolTip1.SetToolTip(label_zoom, "+/-\nzoom level");

            //custom cursors

            MemoryStream[] ms = new MemoryStream[cursorcount];

            // d starts at 1, so cursors[0] is never assigned.
            int d = 1;
            ms[d++] = new MemoryStream(Properties.Resources.cursor_01);
            ms[d++] = new MemoryStream(Properties.Resources.cursor_05);
            ms[d++] = new MemoryStream(Properties.Resources.cursor_09);
            ms[d++] = new MemoryStream(Properties.Resources.cursor_13);
            ms[d++] = new MemoryStream(Properties.Resources.cursor_17);

            // Generated circle cursors fill indices 2 up to cursorcount - 5 (105), with radius
            // Math.Round(1.5 * i). Math.Round rounds halves to even, so i = 2 gives 3, i = 3 gives
            // 4 (from 4.5), and i = 105 gives 158.
            for (int i = 2; i < cursorcount - 4; i++)
            {
                int r = (int)System.Math.Round(1.5 * i);
                byte[] array = CreateCursorByteArrayCircle(r);
                ms[i] = new MemoryStream(array);
            }
            ms[cursorcount - 4] = new MemoryStream(Properties.Resources.cursor_big);
            ms[cursorcount - 3] = new MemoryStream(Properties.Resources.cursorx07);

            // Slots with no stream are skipped, so their cursors entries stay null; this includes
            // index 0 and the last two indices, which nothing fills.
            for (d = 1; d < cursorcount; d++) if (ms[d] != null) cursors[d] = new Cursor(ms[d]);

            //set up parameters
            SetBrush(5);

            // Each parameter label shows a letter prefix followed by the current value.
            label_limit.Text = "L" + limit.ToString();
            label_distancem.Text = "D" + neighbourhood.ToString();
            label_extreme.Text = "E" + extreme.ToString();
            label_size.Text = "S" + suspicious_size.ToString();

            // Docking is turned off so the picture box can take the image's own size, which
            // LoadCurrentImage sets for zooming and scrolling.
            pictureBox.Dock = DockStyle.None;
            comboBox_compensation.SelectedIndex = 0;
            comboBox_logoblur.SelectedIndex = 2;
            comboBox_blend.SelectedIndex = BLEND_MIX;
            comboBox_levelsfrom.SelectedIndex = conf.levelssource;
            comboBox_levelschannel.SelectedIndex = conf.levelschannel;
            numericUpDown_points.Value = conf.levelspoints;
            numericUpDown_grid.Value = conf.levelsdivision;

            //default mode
            comboBox_mode.SelectedIndex = MODE_SHOW_AVERAGE;

            // Startup shows the automatic panel rather than the manual one, with the picture panel
            // placed directly below the toolbars.
            flowLayoutPanel_manual.Hide();
            flowLayoutPanel_automatic.Show();
            panelPicture.Top = 58;

            //other
            comboBox_fixmode.SelectedIndex = MODE_FIX_SPOTS;

            UpdateImageView(false);
            SetPreset(0);
        }

        /// <summary>
        /// Fits the image into the picture box client area while keeping its aspect ratio, and
        /// centres it with a margin on the short axis. For a 1920x1080 image in a 1000x1000 box,
        /// imageRatio 1.78 is at least containerRatio 1, so scaleFactor is 0.5208, scaledHeight is
        /// 562.5 and filler_y is 437.5/2 - 1 = 217.75. With no image set, the previous values are
        /// kept.
        /// </summary>
        public void ResetCoords()
        {
            if (pictureBox.Image != null)
            {
                int iw = pictureBox.Image.Width;
                int ih = pictureBox.Image.Height;
                int cw = pictureBox.ClientSize.Width;
                int ch = pictureBox.ClientSize.Height;

                imageRatio = (float)iw / ih;
                containerRatio = (float)cw / ch;

                filler_x = 0;
                filler_y = 0;

                if (imageRatio >= containerRatio)
                {
                    //horizontal image
                    scaleFactor = (float)cw / iw;
                    scaledHeight = ih * scaleFactor;
                    filler_y = (System.Math.Abs(ch - scaledHeight) / 2) - 1;
                }
                else
                {
                    //vertical image
                    scaleFactor = (float)ch / ih;
                    scaledWidth = iw * scaleFactor;
                    filler_x = System.Math.Abs(cw - scaledWidth) / 2;
                }
            }
        }

        /// <summary>
        /// Inverse of the fit: subtracts the margin, then divides by the scale. With the numbers
        /// from ResetCoords, display (500,500) maps to (960, 541), because 282.25/0.5208 = 541.9
        /// and the int cast truncates toward zero. Points in the margins map outside the image and
        /// are not clamped.
        /// </summary>
        public Point PictureCoords(Point p)
        {
            return new Point()
            {
                X = (int)((p.X - filler_x) / scaleFactor),
                Y = (int)((p.Y - filler_y) / scaleFactor)
            };
        }

        /// <summary>
        /// Forward mapping from image pixels to display position. Round-tripping through
        /// PictureCoords can be off by one because both directions truncate.
        /// </summary>
        public Point DisplayCoords(Point p)
        {
            return new Point()
            {
                X = (int)(p.X * scaleFactor + filler_x),
                Y = (int)(p.Y * scaleFactor + filler_y)
            };
        }

        /// <summary>
        /// After the file is removed from disk, the later entries move down one slot and the array
        /// shrinks by one. pos then points at the frame that followed the deleted one, and
        /// LoadCurrentImage loads it.
        /// </summary>
        public void DeleteCurrentImage()
        {
            File.Delete(fileArray[pos]);

            for (int i = pos; i < fileArray.Length - 1; i++) fileArray[i] = fileArray[i + 1];

            Array.Resize(ref fileArray, fileArray.Length - 1);

            // The global glitch list is cleared because its entries were gathered across the old
            // frame list.
            globalglitchlist.Clear();

            SetPos(pos);
            SetTotal();
            LoadCurrentImage();
        }

        public void LoadCurrentImage()
        {
            // With an empty folder, nothing is loaded and the previous state remains.
            if (fileArray.Length == 0) return;

            // The file is decoded into a temporary bitmap and copied, and the temporary is
            // disposed at once. GDI+ keeps a file-based Bitmap's file locked, so the copy leaves
            // the PNG free for SaveCurrentImage to move or overwrite. The copy constructor also
            // yields 32-bit ARGB pixels, which fits bytePerPixel.
            Bitmap bitmap_old = bitmap_current;
            bitmap_temp = new Bitmap(fileArray[pos]);
            bitmap_current = new Bitmap(bitmap_temp);
            bitmap_temp.Dispose();

            bool first_time = false;

            if (pictureBox.Image == null) first_time = true;
            else
            {
                // Layout and coordinates only need recalculating on the first load or when the
                // frame size changes; frames of the same size keep the current zoom and scroll.
                if (pictureBox.Image.Width != bitmap_current.Width || pictureBox.Image.Height != bitmap_current.Height) first_time = true;
            }

            pictureBox.Image = bitmap_current;
            // The old bitmap is disposed only after the picture box has been given the new one, so
            // the box never holds a disposed image.
            bitmap_old?.Dispose();
            label_viewing.Text = TXT_CURRENT;

            xsize = bitmap_current.Width;
            ysize = bitmap_current.Height;

            if (first_time)
            {
                pictureBox.Width = pictureBox.Image.Width;
                pictureBox.Height = pictureBox.Image.Height;

                if (!checkBox_stretch.Checked)
                {
                    SetZoom(zoom, true, -1, -1);
                    ScrollPosLoad();
                }
                else
                {
                    ResetCoords();
                }
            }

            textBox_number.Text = (pos + 1).ToString();
            label_filename.Text = Path.GetFileNameWithoutExtension(fileArray[pos]);

            using (Graphics g = this.CreateGraphics())
            {
                SizeF stringSize = g.MeasureString(label_filename.Text, label_filename.Font);

                // The filename label only ever grows, to fit the widest name seen so far.
                if (stringSize.Width > label_filename.Width)
                    label_filename.Width = (int)stringSize.Width + 1;
            }

            SetChanges(0);

            //delete cache
            last_suspicious_x = -1;
            last_suspicious_y = -1;

            suspicious_map = new byte[xsize / suspicious_grid + 1, ysize / suspicious_grid + 1];

            label_translations.Text = "Translations not calculated";
            label_info.Text = "Loaded";

            ScanLocalUndoFiles();
        }

        /// <summary>
        /// Writes bitmap_current over the PNG of the current name in the working directory. Any
        /// exception, including one from the undo rename, shows a message and leaves the change
        /// counter untouched.
        /// </summary>
        public void SaveCurrentImage()
        {
            try
            {
                string tempfolder = "";
                string fullname = tempfolder + Path.GetFileNameWithoutExtension(fileArray[pos]) + ".png";

                //save undo file
                if (conf.keepundofiles)
                {
                    // With undo files enabled, the existing PNG is first renamed to name.undo
                    // followed by the current tick count divided by 10,000,000, which is whole
                    // seconds. A second save of the same frame within the same second targets an
                    // existing name, so MoveTo throws and the save goes to the catch.
                    FileInfo fi = new FileInfo(fullname);
                    long tx = DateTime.Now.Ticks / 10000000;
                    fi.MoveTo(tempfolder + Path.GetFileNameWithoutExtension(fileArray[pos]) +
                        ".undo" + tx.ToString());
                }

                bitmap_current.Save(fullname, ImageFormat.Png);
                SetChanges(0);

                label_info.Text = "Saved";
            }
            catch (Exception)
            {
                MessageBox.Show("There was a problem saving the file.");
            }
        }

        /// <summary>
        /// Builds a name from the frame's file name, an optional automated-mode name and the
        /// current parameter label texts, joined as name-mode-labels. fixlimit appears only when
        /// includemode is set, so names with and without a mode differ in content as well as
        /// prefix.
        /// </summary>
        public string Stamp(bool includemode = false)
        {
            string stamp = Path.GetFileNameWithoutExtension(fileArray[pos]) + "-";
            if (includemode) stamp += comboBox_fixmode.SelectedItem.ToString() + "-";

            stamp += label_comparelimit.Text + label_sensitivity.Text;

            if (includemode) stamp += label_fixlimit.Text;

            stamp += label_distancea.Text + label_lmul.Text + label_accuracy.Text;

            return stamp;
        }

        /// <summary>
        /// Writes bitmap_alt in the background under a stamp-based name; returns at once if there
        /// is no preview.
        /// </summary>
        public void SavePreviewImage()
        {
            if (bitmap_alt == null) return;

            try
            {
                // An underscore prefix is used unless conf.autosavealt is set.
                string marker = "_";
                if (conf.autosavealt) marker = "";

                string tempfolder = "";

                // The auto subfolder is only used during a running seek with conf.subfolder
                // enabled; CreateDirectory does nothing if it already exists.
                if (seek_in_progress && conf.subfolder)
                {
                    Directory.CreateDirectory(subfolder_name);
                    tempfolder = subfolder_name + "\\";
                }

                string fullname = tempfolder + marker + Stamp(true) + ".png";

                // The copy lets the background thread own its own bitmap while bitmap_alt keeps
                // changing on the UI thread. That thread reports its own failure, as the catch
                // below can't see it, and frees the copy.
                Bitmap bitmap_localcopy = new Bitmap(bitmap_alt);
                var threadSave = new Thread(() =>
                {
                    try { bitmap_localcopy.Save(fullname, ImageFormat.Png); }
                    catch (Exception) { BeginInvoke((Action)(() => MessageBox.Show("There was a problem saving the file."))); }
                    finally { bitmap_localcopy.Dispose(); }
                });
                threadSave.Start();

                // The status text is set as soon as the thread starts, before the file has
                // actually been written.
                label_info.Text = "Preview saved";
            }
            catch (Exception)
            {
                MessageBox.Show("There was a problem saving the file.");
            }
        }

        /// <summary>
        /// Returns 1 when the current frame's pixel at byte offset off looks like a spot, and 0
        /// otherwise. bc must be locked, while bp and bn may be null. For each of the first three
        /// bytes of the pixel (not alpha), a channel qualifies when |128 - value| &gt;= 128 -
        /// extreme_value. It is then compared with the mean of whichever neighbour frames are
        /// present, and a difference above limit marks the pixel. For example, with previous 100,
        /// next 110 and current 130, the mean is 105 and 25 &gt; 20 gives 1.
        /// </summary>
        public int ComparePixelsAtOffset(BitmapData bp, BitmapData bc, BitmapData bn, int off)
        {
            int ret = 0;

            // The upper bound assumes rows are exactly xsize * 4 bytes, which holds for 32-bit
            // pixels. Offset 0 is excluded, along with anything past the end.
            if (off > 0 && off < xsize * ysize * bytePerPixel)
            {
                int s = 128 - extreme_value;
                unsafe
                {
                    byte* bpp = null; if (bp != null) bpp = (byte*)bp.Scan0;
                    byte* bcp = null; if (bc != null) bcp = (byte*)bc.Scan0;
                    byte* bnp = null; if (bn != null) bnp = (byte*)bn.Scan0;

                    for (int i = 0; i < 3; i++) //skip alpha channel
                    {
                        if (System.Math.Abs(128 - bcp[off + i]) >= s)
                        {
                            int diff = 0;
                            int sum = 0;

                            if (bpp != null)
                            {
                                sum += bpp[off + i];
                                diff++;
                            }
                            if (bnp != null)
                            {
                                sum += bnp[off + i];
                                diff++;
                            }
                            // Integer division: with both neighbours, the sum of 100 and 111 gives
                            // 105. With a single neighbour, its value is used directly.
                            if (diff > 1) sum /= 2;

                            if (diff > 0 && System.Math.Abs(sum - bcp[off + i]) > limit)
                            {
                                // Setting i past the channel count ends the loop after the first
                                // channel that marks the pixel.
                                i = 4;
                                ret = 1;
                            }
                        }
                    }
                }
            }

            return ret;
        }

        ///////////////////////////////////////////////////////////////////////////////////////////

        const string TXT_CURRENT = "current";
        /// <summary>
        /// Texts for label_viewing naming which image is on screen; LoadCurrentImage sets
        /// TXT_CURRENT.
        /// </summary>
        const string TXT_PREVIEW = "alternative";
        const string TXT_PREVIOUS = "previous";
        const string TXT_FOLLOWING = "following";
    }
}

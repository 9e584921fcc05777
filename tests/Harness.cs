using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telvetia.Tests
{
    /// <summary>
    /// A temp folder of PNG frames and the real FormMain started in it, driven as a user does:
    /// keys through ProcessCmdKey, clicks through the controls' own event methods.
    /// </summary>
    public sealed class App : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        readonly string olddir = Environment.CurrentDirectory;
        public readonly string Dir;
        public FormMain Form;

        public App(params Bitmap[] frames) : this(null, frames) { }

        /// <summary>Writes the frames as frame_1.png ... in a new temp folder and starts there.</summary>
        public App(Action<string> prepare, params Bitmap[] frames)
        {
            Dir = Path.Combine(Path.GetTempPath(), "telvetia-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            for (int i = 0; i < frames.Length; i++) frames[i].Save(Path.Combine(Dir, "frame_" + (i + 1) + ".png"), ImageFormat.Png);
            prepare?.Invoke(Dir);
            Environment.CurrentDirectory = Dir;
            Start();
        }

        public void Start()
        {
            Form = new FormMain();
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>Closes the window as a user does, which saves the settings.</summary>
        public void Close()
        {
            Form.Close();
            Form.Dispose();
            Application.DoEvents();
        }

        public void Key(Keys keys)
        {
            object[] args = { new Message(), keys };
            typeof(FormMain).GetMethod("ProcessCmdKey", Any).Invoke(Form, args);
            Application.DoEvents();
        }

        public T Get<T>(string name) => (T)typeof(FormMain).GetField(name, Any).GetValue(Form);
        public void Set(string name, object value) => typeof(FormMain).GetField(name, Any).SetValue(Form, value);
        public string Text(string control) => Get<Control>(control).Text;

        /// <summary>Raises a control's own event, as a click on it does (OnMouseDown, OnClick, ...).</summary>
        public void Raise(Control control, string on, EventArgs e)
        {
            typeof(Control).GetMethod(on, Any, null, new[] { e.GetType() == typeof(EventArgs) ? typeof(EventArgs) : typeof(MouseEventArgs) }, null).Invoke(control, new object[] { e });
            Application.DoEvents();
        }

        public void Mouse(string control, string on, int x = 0, int y = 0, MouseButtons button = MouseButtons.Left, int clicks = 1)
            => Raise(Get<Control>(control), on, new MouseEventArgs(button, clicks, x, y, 0));

        public void Click(string control) => Raise(Get<Control>(control), "OnClick", EventArgs.Empty);

        /// <summary>Runs inside while the modal dialog that open shows is up; inside closes it.</summary>
        public void Dialog(Action open, Action<Form> inside)
        {
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                    if (form != Form && form.Modal) { timer.Stop(); inside(form); return; }
            };
            timer.Start();
            open();
            timer.Dispose();
            Application.DoEvents();
        }

        public static T Member<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        public Color Pixel(int x, int y) => Form.bitmap_current.GetPixel(x, y);

        public Bitmap Saved(string name)
        {
            using (Bitmap b = new Bitmap(Path.Combine(Dir, name))) return new Bitmap(b);
        }

        public void Dispose()
        {
            if (!Form.IsDisposed) { Form.Dispose(); Application.DoEvents(); }
            Environment.CurrentDirectory = olddir;
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }

    public static class Frames
    {
        /// <summary>A smooth textured scene, so that neighbour frames agree and shifts can be found.</summary>
        public static Color Scene(int x, int y) => Color.FromArgb(
            (int)(120 + 50 * Math.Sin(x / 6.0) + 30 * Math.Cos(y / 5.0)),
            (int)(110 + 40 * Math.Sin((x + y) / 8.0) + 30 * Math.Cos(x / 9.0)),
            (int)(100 + 45 * Math.Cos(y / 7.0) + 25 * Math.Sin(x / 4.0)));

        public static Bitmap Make(int w, int h, Func<int, int, Color> color)
        {
            Bitmap b = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            for (int y = 0; y < h; y++) for (int x = 0; x < w; x++) b.SetPixel(x, y, color(x, y));
            return b;
        }

        public static Bitmap Still(int w = 160, int h = 120, int dx = 0, int dy = 0) => Make(w, h, (x, y) => Scene(x - dx, y - dy));

        public static Bitmap Plain(Color c, int w = 160, int h = 120) => Make(w, h, (x, y) => c);

        /// <summary>The scene with a round spot of radius 3, each channel raised by lift.</summary>
        public static Bitmap Spot(int cx, int cy, int lift, int w = 160, int h = 120) => Make(w, h, (x, y) =>
        {
            Color c = Scene(x, y);
            if ((x - cx) * (x - cx) + (y - cy) * (y - cy) > 9) return c;
            return Color.FromArgb(Math.Min(255, c.R + lift), Math.Min(255, c.G + lift), Math.Min(255, c.B + lift));
        });

        public static int Diff(Color a, Color b) => Math.Max(Math.Abs(a.R - b.R), Math.Max(Math.Abs(a.G - b.G), Math.Abs(a.B - b.B)));

        /// <summary>The largest channel difference between a bitmap and a color function over a rectangle.</summary>
        public static int MaxDiff(Bitmap b, Func<int, int, Color> color, int x1, int y1, int x2, int y2)
        {
            int max = 0;
            for (int y = y1; y < y2; y++) for (int x = x1; x < x2; x++) max = Math.Max(max, Diff(b.GetPixel(x, y), color(x, y)));
            return max;
        }
    }
}

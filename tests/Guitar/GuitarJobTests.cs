/*
 * xUnit tests that drive the guitar program's Windows Forms windows the way a user would and then
 * check the results. Ui clicks toolbar items, calls the protected mouse handlers of the staff
 * picture through reflection, feeds key messages to WndProc and answers the open dialog from a
 * timer. The checks read fields, melody notes, pixels of the off-screen bitmaps, and a MIDI call
 * log whose path is set through WINMM_LOG before playing. Each test gets its own main window and a
 * temp copy of Ode, and Dispose closes both windows afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Guitar;
using IMelody;
using IMusicCommon;
using INoteLines;
using Xunit;

namespace GuitarTests
{
    /// <summary>Drives the program's forms as a user does: toolbar clicks, mouse on the staff, keys.</summary>
    static class Ui
    {
        /// <summary>
        /// Sets the working folder to the test output folder, so relative paths such as the "1.bmp"
        /// in G5 resolve there.
        /// </summary>
        static Ui() { Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory); }

        /// <summary>
        /// Looks the field up on the runtime type, public or not. A name that is not found makes
        /// GetField return null, and the call then fails with a NullReferenceException.
        /// </summary>
        public static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

        /// <summary>
        /// DoEvents handles the messages queued by Show, such as load and paint, before a test
        /// reads any bitmap.
        /// </summary>
        public static MainForm Start()
        {
            var m = new MainForm();
            m.Show();
            Application.DoEvents();
            return m;
        }

        /// <summary>
        /// Only tool strips placed directly on the form are searched. Single throws if no item has
        /// that name or if several do.
        /// </summary>
        public static void Click(Form f, string item) =>
            f.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Name == item).PerformClick();

        /// <summary>
        /// Searches all nested controls; if none has that name, indexing the empty result throws.
        /// </summary>
        public static Control Ctl(Form f, string name) => f.Controls.Find(name, true)[0];

        /// <summary>
        /// Calls Control's protected On-method for the event, for example "MouseMove" gives
        /// OnMouseMove. The call dispatches to any override and raises the control's handlers. The
        /// event has one click and no wheel delta.
        /// </summary>
        public static void Mouse(Control c, string ev, int x, int y, MouseButtons b = MouseButtons.None) =>
            typeof(Control).GetMethod("On" + ev, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(c, new object[] { new MouseEventArgs(b, 1, x, y, 0) });

        /// <summary>A key pressed while the control has the keyboard focus.</summary>
        public static void Key(Control c, Keys k)
        {
            // Builds a key-down message (0x100) with the key code as its wParam and hands it
            // straight to the control's WndProc. Reading Handle creates the window handle if the
            // control has none yet.
            var m = Message.Create(c.Handle, 0x100, (IntPtr)k, IntPtr.Zero);
            var args = new object[] { m };
            c.GetType().GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Message).MakeByRefType() }, null).Invoke(c, args);
        }

        /// <summary>Picks a file in the main window's open dialog and confirms it (or cancels).</summary>
        public static void Open(MainForm m, string file, string button = "Open")
        {
            // The timer starts before the click because the click stays inside the modal dialog's
            // message loop until the dialog closes. The timer keeps ticking in that loop every 100
            // ms and presses the button with the given text on each modal form.
            Field<OpenFileDialog>(m, "MelodyOpenDialog").FileName = file;
            var t = new Timer { Interval = 100 };
            t.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) if (f.Modal) Buttons(f).First(b => b.Text == button).PerformClick(); };
            t.Start();
            Click(m, "btnOpenMelody");
            t.Dispose();
        }

        /// <summary>
        /// Yields the control's direct buttons first, then the buttons nested at any depth below
        /// it.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Button> Buttons(Control c) =>
            c.Controls.OfType<Button>().Concat(c.Controls.Cast<Control>().SelectMany(Buttons));

        /// <summary>Y of a note on the note-lines window's staff.</summary>
        public static int Y(INoteLinesForm nl, int midi) =>
            (int)Field<NoteLines>(nl, "Lines").GetLinePos(MusicCommon.MidiNoteToLinePosition(midi));

        /// <summary>
        /// Reads the window's off-screen bitmap, not what is shown on screen.
        /// </summary>
        public static Color Pixel(INoteLinesForm nl, int x, int y) => Field<Bitmap>(nl, "LinesBitmap").GetPixel(x, y);

        /// <summary>Dark pixels in rows y0 to y1 of a bitmap.</summary>
        public static int Dark(Bitmap b, int y0, int y1) =>
            Enumerable.Range(y0, y1 - y0).Sum(y => Enumerable.Range(0, b.Width).Count(x => b.GetPixel(x, y).R < 100));

        /// <summary>Clicks Play at the speed field's lowest step and waits for the melody to end.</summary>
        public static void Play(MainForm m)
        {
            // Sets the speed field to its Minimum, clicks Play, then pumps messages while timer1
            // runs. It gives up after 20 seconds, and the assert fails if the timer is still on.
            var speed = (NumericUpDown)Ctl(m, "numSpeed");
            speed.Value = speed.Minimum;
            Click(m, "toolStripButton1");
            var timer = Field<Timer>(m, "timer1");
            var until = DateTime.Now.AddSeconds(20);
            while (timer.Enabled && DateTime.Now < until) Application.DoEvents();
            Assert.False(timer.Enabled);
        }

        /// <summary>
        /// Every temp file of these tests shares the "guitar-tests-" prefix in the system temp
        /// folder.
        /// </summary>
        public static string Temp(string name) => Path.Combine(Path.GetTempPath(), "guitar-tests-" + name);

        public static string WinmmLog()
        {
            // Deletes any old log first, so the lines read later come only from the current test.
            // File.Delete does not throw when the file is missing.
            string log = Temp("winmm.log");
            File.Delete(log);
            Environment.SetEnvironmentVariable("WINMM_LOG", log);
            return log;
        }

        /// <summary>
        /// Four notes plus a MidiNote 1000 entry at x 300, which has no Tact or StartTime. G9 shows
        /// that 1000 is what the measure-line tool inserts. The played notes, in order, are 64, 65,
        /// 48 and 45.
        /// </summary>
        public const string Ode = @"{ ""Ttactsize1"": 4.0, ""Ttactsize2"": 4.0, ""notes"": [
            { ""MidiNote"": 64, ""Divider"": 4.0, ""CaptureXpos"": 100, ""CaptureStaff"": 1, ""Tact"": 1, ""StartTime"": 1.0 },
            { ""MidiNote"": 65, ""Divider"": 4.0, ""CaptureXpos"": 200, ""CaptureStaff"": 1, ""Tact"": 1, ""StartTime"": 3.0 },
            { ""MidiNote"": 1000, ""Divider"": 4.0, ""CaptureXpos"": 300, ""CaptureStaff"": 1 },
            { ""MidiNote"": 48, ""Divider"": 2.0, ""CaptureXpos"": 400, ""CaptureStaff"": 1, ""Tact"": 2, ""StartTime"": 1.5 },
            { ""MidiNote"": 45, ""Divider"": 4.0, ""CaptureXpos"": 500, ""CaptureStaff"": 1, ""Tact"": 3, ""StartTime"": 1.0 } ] }";
    }

    public class GuitarJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a fresh main window from
        /// this initializer and a fresh melody file from the constructor.
        /// </summary>
        readonly MainForm main = Ui.Start();
        readonly string ode = Ui.Temp("ode.ml");

        public GuitarJobTests() { File.WriteAllText(ode, Ui.Ode); }

        public void Dispose()
        {
            // EditMainForm is null when no editor window was opened.
            main.EditMainForm?.Close();
            main.Dispose();
        }

        /// <summary>
        /// The default button edits the melody already loaded. G6 shows that "btnNewMelody" starts
        /// an empty melody instead.
        /// </summary>
        MelodyEditMainForm Edit(string button = "btnEditMelody")
        {
            Ui.Click(main, button);
            return main.EditMainForm;
        }

        [Fact]
        public void G1_StartShowsStaffTabsAndFretboard()
        {
            Assert.Equal("Guitar beginner", main.Text);
            Assert.Equal(64, main.GConfig.GuitarNotes[0].MidiNoteNumber);
            // Five staff lines and six tab lines cross the notes picture; the fretboard is painted.
            var lines = Ui.Field<Bitmap>(main, "LinesBitmap");
            // At x 20, exactly 11 dark rows are expected, 5 staff lines plus 6 tab lines, so each
            // line must be one pixel thick in that column.
            Assert.Equal(11, Enumerable.Range(0, lines.Height).Count(y => lines.GetPixel(20, y).R < 100));
            // Half a fret width in, at row 3, the pixel must be the board colour.
            int x = (int)(main.FBoard.GetFretWidth() / 2);
            Assert.Equal(main.FBoard.clFredBoard.ToArgb(), Ui.Field<Bitmap>(main, "FBBitmap").GetPixel(x, 3).ToArgb());
        }

        [Fact]
        public void G2_OpenShowsNotesWithTabFrets()
        {
            var bmp = Ui.Field<Bitmap>(main, "LinesBitmap");
            // tabYoffs - 12 divides the staff rows from the tab rows. These dark-pixel counts are
            // baselines taken before any melody is open.
            int tabs = main.tabYoffs - 12, staff = Ui.Dark(bmp, 0, tabs), tab = Ui.Dark(bmp, tabs, tabs + 130);
            Ui.Open(main, ode);
            Assert.Equal(ode, main.Text);
            Assert.Equal(5, main.CurrentMelody.notes.Count);
            Ui.Play(main);
            // A shorter melody opened after a play: the played notes' marks are not carried over.
            string shorter = Ui.Temp("shorter.ml");
            File.WriteAllText(shorter, @"{ ""Ttactsize1"": 4.0, ""Ttactsize2"": 4.0, ""notes"": [
                { ""MidiNote"": 64, ""Divider"": 4.0, ""CaptureXpos"": 100, ""CaptureStaff"": 1, ""Tact"": 1, ""StartTime"": 1.0 },
                { ""MidiNote"": 65, ""Divider"": 4.0, ""CaptureXpos"": 200, ""CaptureStaff"": 1, ""Tact"": 1, ""StartTime"": 3.0 },
                { ""MidiNote"": 48, ""Divider"": 2.0, ""CaptureXpos"": 400, ""CaptureStaff"": 1, ""Tact"": 2, ""StartTime"": 1.5 } ] }");
            Ui.Open(main, shorter);
            Assert.Equal(shorter, main.Text);
            Assert.Equal(3, main.CurrentMelody.notes.Count);
            main.Refresh();
            // Once the three notes are drawn, the staff must gain more than 100 dark pixels and
            // the tab rows more than 50.
            Assert.True(Ui.Dark(bmp, 0, tabs) > staff + 100);
            Assert.True(Ui.Dark(bmp, tabs, tabs + 130) > tab + 50);
            // An edit in memory survives a cancelled open.
            main.CurrentMelody.notes.RemoveAt(0);
            Ui.Open(main, shorter, "Cancel");
            // 3 notes less the one removed gives 2, so the cancelled open left the in-memory list
            // untouched.
            Assert.Equal(2, main.CurrentMelody.notes.Count);
        }

        [Fact]
        public void G3_PageThroughMeasuresAndMeasuresPerLine()
        {
            // On a fresh window, Space moves to measure 5 and PageUp returns to 1. With 2 measures
            // per line, PageDown then moves only to 3, so the page step follows that field.
            Ui.Key(main, Keys.Space);
            Assert.Equal(5, Ui.Field<int>(main, "CurrentTact"));
            Ui.Key(main, Keys.PageUp);
            Assert.Equal(1, Ui.Field<int>(main, "CurrentTact"));
            ((NumericUpDown)Ui.Ctl(main, "numTactPerLine")).Value = 2;
            Ui.Key(main, Keys.PageDown);
            Assert.Equal(3, Ui.Field<int>(main, "CurrentTact"));
        }

        [Fact]
        public void G4_PlayWalksMeasuresHighlightsAndSendsMidi()
        {
            string log = Ui.WinmmLog();
            Ui.Open(main, ode);
            // Play pressed again while playing starts over on a newly opened device.
            Ui.Click(main, "toolStripButton1");
            Ui.Play(main);
            // The melody ends in measure 3, the Tact of its last note, 45.
            Assert.Equal(3, Ui.Field<int>(main, "CurrentTact"));
            // The last note played, A2, is open string 5: highlighted in the fretboard and listed red.
            Assert.Equal(1, main.FBoard.HiglitedStrings[4]);
            Assert.Equal(new[] { 4 }, main.HiglitedNotes);
            var lines = File.ReadAllLines(log);
            // A program change (status 0xC0) must appear among the logged calls.
            Assert.Contains("midiOutShortMsg status=0xC0 data1=26 data2=0", lines);
            // Note-on lines have status 0x90. In "status=0x90 data1=64 ...", the third piece after
            // splitting on '=' begins "64 data2", and its first word is the note. The measure line
            // sends no note-on.
            Assert.Equal(new[] { "64", "65", "48", "45" }, lines.Where(l => l.Contains("status=0x90")).Select(l => l.Split('=')[2].Split(' ')[0]));
            Assert.Equal("midiOutClose", lines.Last());
            Assert.Equal(new[] { 2, 2 }, new[] { "midiOutOpen", "midiOutClose" }.Select(c => lines.Count(l => l.StartsWith(c))));
        }

        [Fact]
        public void G5_SaveStaffPictureAsMeasureBmp()
        {
            // The relative path is resolved in the folder set by Ui's static constructor. Deleting
            // the file first proves that this click is what wrote it.
            File.Delete("1.bmp");
            Ui.Click(main, "btnSaveBMP");
            Assert.True(new FileInfo("1.bmp").Length > 0);
            File.Delete("1.bmp");
        }

        [Fact]
        public void G6_NewMelodyOpensEditorAndClosingRestoresMain()
        {
            // Not shown, so its window state reads back as set (with no window manager X11 keeps it normal).
            using (var m = new MainForm())
            {
                Ui.Open(m, ode);
                Ui.Click(m, "btnNewMelody");
                Assert.Empty(m.CurrentMelody.notes);
                Assert.Null(m.CurrentFile);
                var e = m.EditMainForm;
                Assert.True(e.Visible && e.EditToolbox.Visible && e.NoteLines.Visible);
                // The main window is minimized while the editor is open, and closing the editor
                // restores it and disposes the toolbox.
                Assert.Equal(FormWindowState.Minimized, m.WindowState);
                var toolbox = e.EditToolbox;
                e.Close();
                Assert.Null(m.EditMainForm);
                Assert.True(toolbox.IsDisposed);
                Assert.Equal(FormWindowState.Normal, m.WindowState);
            }
        }

        [Fact]
        public void G7_PlaceNoteWithLengthStemAndSharpAndGreenPreview()
        {
            var e = Edit("btnNewMelody");
            var pic = Ui.Ctl(e.NoteLines, "pictureBoxLines");
            // Eighth note, rotated stem and sharp: the placed note should have Divider 8,
            // Direction 1 and MIDI 62 + 1 = 63.
            Ui.Click(e.EditToolbox, "btn8");
            Ui.Click(e.EditToolbox, "btnRotate");
            Ui.Click(e.EditToolbox, "btnDiez");
            int y = Ui.Y(e.NoteLines, 62);
            Ui.Mouse(pic, "MouseMove", 300, y);
            // Hovering draws a green preview at the pointer before any click.
            Assert.Equal(Color.Green.ToArgb(), Ui.Pixel(e.NoteLines, 300, y).ToArgb());
            Ui.Mouse(pic, "MouseClick", 300, y, MouseButtons.Left);
            var n = main.CurrentMelody.notes.Single();
            Assert.Equal((63, 8f, 1, 300, 1), (n.MidiNote, n.Divider, n.Direction, n.CaptureXpos, n.CaptureStaff));
        }

        [Fact]
        public void G8_DeleteModeMarksNoteRedAndClickRemovesIt()
        {
            var e = Edit("btnNewMelody");
            var pic = Ui.Ctl(e.NoteLines, "pictureBoxLines");
            int y = Ui.Y(e.NoteLines, 64);
            Ui.Mouse(pic, "MouseClick", 200, y, MouseButtons.Left);
            Ui.Click(e.EditToolbox, "btnDel");
            // The pointer is 8 px right of the note at x 200 and still selects it, so the note
            // turns red at 200. The click there deletes it.
            Ui.Mouse(pic, "MouseMove", 208, y);
            Assert.Equal(Color.Red.ToArgb(), Ui.Pixel(e.NoteLines, 200, y).ToArgb());
            Ui.Mouse(pic, "MouseClick", 208, y, MouseButtons.Left);
            Assert.Empty(main.CurrentMelody.notes);
        }

        [Fact]
        public void G9_MeasureLineAndGridLineDeletedInStepMode()
        {
            var e = Edit("btnNewMelody");
            var pic = Ui.Ctl(e.NoteLines, "pictureBoxLines");
            // The first click turns the measure-line tool on and the second turns it off. The
            // click between them adds a MidiNote 1000 line at x 400.
            Ui.Click(e.EditToolbox, "btnTactLine");
            Ui.Mouse(pic, "MouseClick", 400, 100, MouseButtons.Left);
            Ui.Click(e.EditToolbox, "btnTactLine");
            Assert.Equal((1000, 400), (main.CurrentMelody.notes[0].MidiNote, main.CurrentMelody.notes[0].CaptureXpos));
            Ui.Mouse(pic, "MouseClick", 100, Ui.Y(e.NoteLines, 64), MouseButtons.Left);
            // The editor's toolStripButton1 runs the begin-postprocess step, which adds the
            // MidiNote 1001 grid lines counted next.
            Ui.Click(e, "toolStripButton1");
            int grid = main.CurrentMelody.notes.Count(n => n.MidiNote == 1001);
            Ui.Click(e.EditToolbox, "btnStep1");
            Ui.Click(e.EditToolbox, "btnDel");
            Ui.Mouse(pic, "MouseMove", 105, 100);
            // In step mode, a click 5 px away from the grid line at x 100 deletes exactly that one
            // line.
            Ui.Mouse(pic, "MouseClick", 105, 100, MouseButtons.Left);
            Assert.Equal(grid - 1, main.CurrentMelody.notes.Count(n => n.MidiNote == 1001));
            Assert.DoesNotContain(main.CurrentMelody.notes, n => n.MidiNote == 1001 && n.CaptureXpos == 100);
        }

        [Fact]
        public void G10_StepMoveDragsGridLine()
        {
            var e = Edit("btnNewMelody");
            var pic = Ui.Ctl(e.NoteLines, "pictureBoxLines");
            Ui.Mouse(pic, "MouseClick", 100, Ui.Y(e.NoteLines, 64), MouseButtons.Left);
            Ui.Click(e, "toolStripButton1");
            Ui.Click(e.EditToolbox, "btnStepMove");
            // Both moves are made with the left button held, so they drag. The dragged grid line
            // ends at the last pointer x, 120, and the others stay at 133, 166 and 200.
            Ui.Mouse(pic, "MouseMove", 110, 100, MouseButtons.Left);
            Ui.Mouse(pic, "MouseMove", 120, 100, MouseButtons.Left);
            Assert.Equal(new[] { 120, 133, 166, 200 }, main.CurrentMelody.notes.Where(n => n.MidiNote == 1001).Select(n => n.CaptureXpos).OrderBy(x => x));
        }

        [Fact]
        public void G11_StaffUpDownByButtonsAndPageKeys()
        {
            var e = Edit("btnNewMelody");
            Ui.Click(e, "btnStaffUp");
            Assert.Equal(2, e.CurrentStaff);
            Assert.Equal("Current Staff : 2", ((ToolStrip)Ui.Ctl(e, "toolStrip1")).Items["LabelStaffNum"].Text);
            int tilt = e.NoteLines.RotateBar.Value;
            // PageUp on the tilt bar steps down to staff 1 and leaves the bar value as it was.
            // From staff 2, two btnStaffDown clicks stop at staff 1.
            Ui.Key(e.NoteLines.RotateBar, Keys.PageUp);
            Assert.Equal(1, e.CurrentStaff);
            Assert.Equal(tilt, e.NoteLines.RotateBar.Value);
            Ui.Key(e.NoteLines.RotateBar, Keys.PageDown);
            Assert.Equal(2, e.CurrentStaff);
            Ui.Click(e, "btnStaffDown");
            Ui.Click(e, "btnStaffDown");
            Assert.Equal(1, e.CurrentStaff);
        }

        [Fact]
        public void G12_TransparencyAndTiltBars()
        {
            var e = Edit("btnNewMelody");
            ((TrackBar)Ui.Ctl(e, "TransparencyBar")).Value = 40;
            // A bar value of 40 gives an opacity of 0.4, checked to two decimals.
            Assert.Equal(0.4, e.NoteLines.Opacity, 2);
            var pic = Ui.Ctl(e.NoteLines, "pictureBoxLines");
            Bitmap Shown()
            {
                var b = new Bitmap(pic.Width, pic.Height);
                pic.DrawToBitmap(b, new Rectangle(0, 0, b.Width, b.Height));
                return b;
            }
            // Renders the picture box as shown and marks each row of the column 60 px from the
            // right edge as '#' when dark. Splitting on '.' then counts runs of dark rows, 5 for
            // an untilted staff.
            string Column() { var b = Shown(); return string.Concat(Enumerable.Range(0, b.Height).Select(y => b.GetPixel(b.Width - 60, y).R < 128 ? '#' : '.')); }
            string level = Column();
            Assert.Equal(5, level.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Length);
            e.NoteLines.RotateBar.Value = 200;
            Assert.NotEqual(level, Column());
        }

        [Fact]
        public void G13_BeginAndEndPostprocess()
        {
            Ui.Open(main, ode);
            var e = Edit();
            // With the first measure size at 2, the begin step stores Ttactsize1 2.
            e.MelodySize1.Value = 2;
            Ui.Click(e, "toolStripButton1");
            Assert.Equal(2f, main.CurrentMelody.Ttactsize1);
            // Measure 1 runs 0..300 with quarters at 100 and 200: a grid of two beats from 100.
            Assert.Equal(new[] { 100, 200 }, main.CurrentMelody.notes.Where(n => n.MidiNote == 1001 && n.Tact == 1).Select(n => n.CaptureXpos));
            Ui.Click(e, "btnEndPostprocess");
            var played = main.CurrentMelody.notes.Where(n => n.MidiNote < 1000).Select(n => (n.Tact, n.StartTime));
            // After the end step, the four notes are renumbered to two beats in each of two
            // measures.
            Assert.Equal(new[] { (1, 1f), (1, 2f), (2, 1f), (2, 2f) }, played);
        }

        [Fact]
        public void G14_SaveThenOpenShowsSameMelody()
        {
            string saved = Ui.Temp("saved.ml");
            File.WriteAllText(saved, Ui.Ode);
            Ui.Open(main, saved);
            var e = Edit();
            Ui.Click(e.EditToolbox, "btnTactLine");
            Ui.Mouse(Ui.Ctl(e.NoteLines, "pictureBoxLines"), "MouseClick", 600, 100, MouseButtons.Left);
            Ui.Click(e, "btnMelodyEditSave");
            // Five entries from Ode plus the new measure line at x 600 make 6. Opening another
            // file in between makes the last open reload the saved one from disk.
            var before = main.CurrentMelody.notes.ToList();
            e.Close();
            Ui.Open(main, ode);
            Ui.Open(main, saved);
            Assert.Equal(before, main.CurrentMelody.notes);
            Assert.Equal(6, before.Count);
        }

        [Fact]
        public void G15_PlayFromEditorSendsMidi()
        {
            string log = Ui.WinmmLog();
            Ui.Open(main, ode);
            Ui.Click(Edit(), "btnEditPlay");
            var lines = File.ReadAllLines(log);
            // The program change is expected as the log's third line.
            Assert.Equal("midiOutShortMsg status=0xC0 data1=26 data2=0", lines[2]);
            Assert.Equal(new[] { "64", "65", "48", "45" }, lines.Where(l => l.Contains("status=0x90")).Select(l => l.Split('=')[2].Split(' ')[0]));
        }
    }
}

/*
 * Main window that loads a guitar layout from GuitarConf.json, creates or opens a melody, and
 * plays it through MIDI while drawing a staff with tablature and a fretboard. Playback runs on a
 * timer: the play button opens MIDI output and resets the position, and each tick sends the notes
 * starting at the current position, marks their strings and frets on FBoard, records their indices
 * in HiglitedNotes and repaints both picture boxes. Both paint handlers render into off-screen
 * bitmaps owned by the form and then copy them to the screen. CurrentTact is shared by playback
 * and the paging keys, and it selects which line of tacts is shown.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using IMelody;
using IGuitarConfig;
using IFretBoard;
using INoteLines;
using ITabs;
using NAudio.Midi;

namespace Guitar
{
	public class MainForm : System.Windows.Forms.Form
	{
		public MidiOut midi1;
		public MelodyEditMainForm EditMainForm;
		public Melody CurrentMelody;
		public string CurrentFile;
		public FretBoard FBoard;
		public GuitarConfig GConfig;
		NoteLines NoteLines;
		public Tabs GTabs = new Tabs();
		Bitmap FBBitmap;
		Bitmap LinesBitmap;
		/// <summary>
		/// 1-based tact number; playback advances it, the paging keys move it by TactsPerLine, and
		/// painting derives the visible line from it.
		/// </summary>
		int CurrentTact = 1;
		int TactCount;
		/// <summary>
		/// Position inside the current tact, starting at 1 and advancing by TactStep each tick; it
		/// wraps back to 1 once it reaches Ttactsize1 + 1.
		/// </summary>
		float CurrentTactPos;
		float TactStep;
		int TactsPerLine = 4;
		public int tabYoffs = 280;
		/// <summary>
		/// Indices into CurrentMelody.notes of the notes started on the latest tick that played
		/// anything; painting redraws them in red.
		/// </summary>
		public List<int> HiglitedNotes = new List<int>();
		private ToolStrip MainToolbar;
		private ToolStripButton btnNewMelody;
		private ToolStripButton btnOpenMelody;
		private ToolStripButton btnSaveMelody;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton btnEditMelody;
		private OpenFileDialog MelodyOpenDialog;
		private PictureBox picFretboard;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton toolStripButton1;
		private Timer timer1;
		private PictureBox picNotes;
		private NumericUpDown numSpeed;
		private NumericUpDown numTactPerLine;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripButton btnSaveBMP;
		private IContainer components = null;
		
		public MainForm()
		{
			InitializeComponent();
			CurrentMelody = new Melody();
			GConfig = new GuitarConfig();
			// The file is read relative to the working directory, so a missing file throws here
			// and the form is never built; the GuitarConfig created just above is replaced by the
			// deserialized one.
			StreamReader reader = new StreamReader("GuitarConf.json");
            String conf_text = reader.ReadToEnd();
			reader.Close();
            GConfig = JsonConvert.DeserializeObject<GuitarConfig>(conf_text);
			FBoard = new FretBoard(picFretboard.Size.Width, 7);
			// The staff gets the picture box height minus 150; at the default 395 px that is 245
			// px, leaving room for the tablature drawn from tabYoffs (280).
			NoteLines = new NoteLines(picNotes.Size.Width, picNotes.Size.Height - 50 - 100);
			FBBitmap = new Bitmap(picFretboard.Size.Width, picFretboard.Size.Height);
			LinesBitmap = new Bitmap(picNotes.Size.Width, picNotes.Size.Height);
		}
		void btnNewMelody_Click(object sender, EventArgs e)
		{
			CurrentMelody = new Melody();
			CurrentFile = null;
			HiglitedNotes.Clear();
			if (EditMainForm == null) {
				EditMainForm = new MelodyEditMainForm(this);
			}
			EditMainForm.Show();
		}
		void btnOpenMelody_Click(object sender, EventArgs e)
		{
			if (MelodyOpenDialog.ShowDialog() != DialogResult.OK) return;
			if (MelodyOpenDialog.FileName.Length > 0)
			{
				// Load is called on the existing melody and its result replaces it; highlights are
				// cleared because they are indices into the old note list.
				CurrentMelody = CurrentMelody.Load(MelodyOpenDialog.FileName);
				CurrentFile = MelodyOpenDialog.FileName;
				this.Text = CurrentFile;
				HiglitedNotes.Clear();
				picNotes.Refresh();
			}
		}
		void btnEditMelody_Click(object sender, EventArgs e)
		{
			if (EditMainForm == null) {
				EditMainForm = new MelodyEditMainForm(this);
				// Tact size fields are seeded only when the editor is first created; later
				// openings reuse the same editor with whatever it already shows.
				EditMainForm.MelodySize1.Value = (decimal)CurrentMelody.Ttactsize1;
				EditMainForm.MelodySize2.Value = (decimal)CurrentMelody.Ttactsize2;
			}
			EditMainForm.Text = CurrentFile;
			EditMainForm.Show();
		}
		void picFretboard_Paint(object sender, PaintEventArgs e)
		{
			Graphics gBMP = Graphics.FromImage(FBBitmap);
			FBoard.DrawToBmp(gBMP);
			gBMP.Dispose();
			e.Graphics.DrawImage(FBBitmap, 0, 0);
		}
		void toolStripButton1_Click(object sender, EventArgs e)
		{
			// Pressing play during playback closes the previous device before a new one is opened
			// on device 0.
			if (timer1.Enabled) midi1.Close();
			midi1 = new MidiOut(0);
			midi1.Volume = 65535;
			// Selects program 26 on channel 1 before any note is sent.
			midi1.Send(MidiMessage.ChangePatch(26, 1).RawData);
			TactCount = CurrentMelody.GetTactCount();
			CurrentTact = 1;
			CurrentTactPos = 1f;
			// With Ttactsize1 = 4 a tact covers positions 1 to 4.875, which is 32 ticks; at the
			// default 100 ms interval one tact lasts 3.2 s.
			TactStep = 0.125f;
			// numSpeed is the tick interval in milliseconds, limited to 1..3000 by the control.
			timer1.Interval = (int)numSpeed.Value;
			timer1.Enabled = true;
		}
		void timer1_Tick(object sender, EventArgs e)
		{
			int firsttime = 1;
			// Matching uses exact equality, so only notes whose StartTime lies on the 1/8 grid
			// reached from 1 will sound; sums of 0.125 are exact in binary floating point, so the
			// grid does not drift. MidiNote values above 127 are markers, not pitches, and are
			// skipped.
			for (int i = 0; i < CurrentMelody.notes.Count; i++) {
				if (CurrentMelody.notes[i].StartTime == CurrentTactPos && CurrentMelody.notes[i].Tact == CurrentTact && CurrentMelody.notes[i].MidiNote < 128)
				{
					// Old highlights are cleared only when at least one new note starts, so marks
					// stay in place on ticks where nothing starts.
					if (firsttime == 1)
					{
						FBoard.ResetHighlight();
						HiglitedNotes.Clear();
						firsttime = 0;
					}
					HiglitedNotes.Add(i);
					// GetMinFret returns an index into GuitarNotes whose entry gives a 1-based
					// string and a fret; the fretboard arrays are 0-based, hence stringNum - 1.
					int noteIndex = GConfig.GetMinFret(CurrentMelody.notes[i].MidiNote);
					int stringNum = GConfig.GuitarNotes[noteIndex].GuitarString;
					int fretNum = GConfig.GuitarNotes[noteIndex].GuitarFret;
					FBoard.HiglitedStrings[stringNum - 1] = 1;
					FBoard.HiglitedFret[stringNum - 1] = fretNum;
					midi1.Send(MidiMessage.StartNote(CurrentMelody.notes[i].MidiNote, 127, 1).RawData);
				}
			}
			CurrentTactPos += TactStep;
			// At the end of a tact the position wraps to 1; after the last tact playback stops,
			// and CurrentTact stays on the last tact so its line remains visible.
			if (CurrentTactPos >= CurrentMelody.Ttactsize1 + 1) {
				CurrentTactPos = 1f;
				CurrentTact += 1;
				if (CurrentTact > TactCount) {
					CurrentTact = TactCount;
					timer1.Enabled = false;
					midi1.Close();
				}
			}
			picFretboard.Refresh();
			picNotes.Refresh();
		}
		
		void picNotes_Paint(object sender, PaintEventArgs e)
		{
			Graphics gBMP = Graphics.FromImage(LinesBitmap);
			gBMP.Clear(Color.White);
			NoteLines.DrawToBMP(gBMP);
			// First tact of the line that contains CurrentTact; for example, CurrentTact 6 with 4
			// per line gives (5 / 4) * 4 + 1 = 5, so tacts 5 to 8 are shown.
			int startTact = ((CurrentTact - 1) / TactsPerLine) * TactsPerLine + 1;
            // Width is divided as integers before conversion (1249 / 4 = 312). Each tact is then
            // split into Ttactsize1 + 1 slots, so that positions 1..Ttactsize1 fall inside it;
            // with 4 this is 62.4 px per unit.
            float tactSize = picNotes.Size.Width / TactsPerLine;
            float tNoteSize = tactSize / (CurrentMelody.Ttactsize1 + 1);
            
            // Draw division marks
            Melody.MelodyNote emptyNote = new Melody.MelodyNote();
            // MidiNote 1000 makes DrawNote draw a vertical bar across the staff instead of a note
            // head.
            emptyNote.MidiNote = 1000;
            for(int i = 1; i < TactsPerLine; i++) {
            	NoteLines.DrawNote(gBMP, emptyNote, Color.Black, i * (int)tactSize);
            }
            
            // Draw tact numbers
            for(int i = 0; i < TactsPerLine; i++) {
            	gBMP.DrawString(Convert.ToString(startTact + i), SystemFonts.DialogFont, Brushes.Black, (i * (int)tactSize) + 10, 10);
            }
            
            // Draw notes
            for (int i = 0; i < CurrentMelody.notes.Count; i++) { 
            	if (CurrentMelody.notes[i].Tact >= startTact && CurrentMelody.notes[i].Tact <= startTact + TactsPerLine && CurrentMelody.notes[i].MidiNote < 1000)
            	{
            		// Calculate positions in line
            		float noteXpos = (CurrentMelody.notes[i].Tact - startTact) * tactSize + tNoteSize * CurrentMelody.notes[i].StartTime;
            		// Draw notes
            		NoteLines.DrawNote(gBMP, CurrentMelody.notes[i], Color.Black, (int)noteXpos);
            		// Draw tabs
            		int noteIndex = GConfig.GetMinFret(CurrentMelody.notes[i].MidiNote);
					int stringNum = GConfig.GuitarNotes[noteIndex].GuitarString;
					int fretNum = GConfig.GuitarNotes[noteIndex].GuitarFret;
					
					GTabs.DrawTab(gBMP, NoteLines.Width, 120, NoteLines.offsX, tabYoffs, (int)noteXpos - 10, stringNum, Convert.ToString(fretNum), Brushes.Black, 14);
            	}
            }
            
            // Draw Hi-lighted notes
            for (int i = 0; i < HiglitedNotes.Count; i++) {
            	// Highlighted notes are redrawn in red at the same x as in the loop above, over
            	// the black ones.
            	float noteXpos = (CurrentMelody.notes[HiglitedNotes[i]].Tact - startTact) * tactSize + tNoteSize * CurrentMelody.notes[HiglitedNotes[i]].StartTime;
            	NoteLines.DrawNote(gBMP, CurrentMelody.notes[HiglitedNotes[i]], Color.Red, (int)noteXpos);
            }

            
            GTabs.DrawToBMP(gBMP, NoteLines.Width, 120, NoteLines.offsX, tabYoffs);
            gBMP.Dispose();
            
			e.Graphics.DrawImage(LinesBitmap, 0, 0);
		}


		void MainForm_KeyDown(object sender, KeyEventArgs e)
		{
			// Space or Page Down moves forward one line and Page Up moves back one; only the
			// backward move is clamped, at tact 1. KeyPreview lets the form see these keys before
			// its controls do.
			if (e.KeyCode == Keys.Space | e.KeyCode == Keys.Next) {
				CurrentTact += TactsPerLine;
				picNotes.Refresh();
			}
			if (e.KeyCode == Keys.Prior) {
				CurrentTact -= TactsPerLine;
				if (CurrentTact < 1) CurrentTact = 1;
				picNotes.Refresh();
			}
		}
		
		void numTactPerLine_ValueChanged(object sender, EventArgs e)
		{
			TactsPerLine = (int)numTactPerLine.Value;
			picNotes.Refresh();
		}
		void btnSaveBMP_Click(object sender, EventArgs e)
		{
			// Saves what the last notes paint left in LinesBitmap to the working directory, with
			// the file named by CurrentTact.
			LinesBitmap.Save(Convert.ToString(CurrentTact) + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);
		}
		protected override void Dispose(bool disposing)
		{
			if ((disposing && (components != null))) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.MainToolbar = new ToolStrip();
			this.btnNewMelody = new ToolStripButton();
			this.btnOpenMelody = new ToolStripButton();
			this.btnSaveMelody = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.btnEditMelody = new ToolStripButton();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.toolStripButton1 = new ToolStripButton();
			this.MelodyOpenDialog = new OpenFileDialog();
			this.picFretboard = new PictureBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.picNotes = new PictureBox();
			this.numSpeed = new NumericUpDown();
			this.numTactPerLine = new NumericUpDown();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.btnSaveBMP = new System.Windows.Forms.ToolStripButton();
			this.MainToolbar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picFretboard)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picNotes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSpeed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numTactPerLine)).BeginInit();
			this.SuspendLayout();
			//
			// MainToolbar
			//
			this.MainToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.btnNewMelody,
									this.btnOpenMelody,
									this.btnSaveMelody,
									this.toolStripSeparator1,
									this.btnEditMelody,
									this.toolStripSeparator2,
									this.toolStripButton1,
									this.toolStripSeparator3,
									this.btnSaveBMP});
			this.MainToolbar.Location = new System.Drawing.Point(0, 0);
			this.MainToolbar.Name = "MainToolbar";
			this.MainToolbar.Size = new System.Drawing.Size(1273, 25);
			this.MainToolbar.TabIndex = 1;
			this.MainToolbar.Text = "toolStrip1";
			//
			// btnNewMelody
			//
			this.btnNewMelody.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnNewMelody.Image = ((System.Drawing.Image)(resources.GetObject("btnNewMelody.Image")));
			this.btnNewMelody.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnNewMelody.Name = "btnNewMelody";
			this.btnNewMelody.Size = new System.Drawing.Size(23, 22);
			this.btnNewMelody.Text = "toolStripButton1";
			this.btnNewMelody.Click += new System.EventHandler(this.btnNewMelody_Click);
			//
			// btnOpenMelody
			//
			this.btnOpenMelody.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnOpenMelody.Image = ((System.Drawing.Image)(resources.GetObject("btnOpenMelody.Image")));
			this.btnOpenMelody.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnOpenMelody.Name = "btnOpenMelody";
			this.btnOpenMelody.Size = new System.Drawing.Size(23, 22);
			this.btnOpenMelody.Text = "toolStripButton1";
			this.btnOpenMelody.Click += new System.EventHandler(this.btnOpenMelody_Click);
			//
			// btnSaveMelody
			//
			this.btnSaveMelody.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSaveMelody.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveMelody.Image")));
			this.btnSaveMelody.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSaveMelody.Name = "btnSaveMelody";
			this.btnSaveMelody.Size = new System.Drawing.Size(23, 22);
			this.btnSaveMelody.Text = "toolStripButton1";
			//
			// toolStripSeparator1
			//
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			//
			// btnEditMelody
			//
			this.btnEditMelody.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnEditMelody.Image = ((System.Drawing.Image)(resources.GetObject("btnEditMelody.Image")));
			this.btnEditMelody.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnEditMelody.Name = "btnEditMelody";
			this.btnEditMelody.Size = new System.Drawing.Size(23, 22);
			this.btnEditMelody.Text = "toolStripButton1";
			this.btnEditMelody.Click += new System.EventHandler(this.btnEditMelody_Click);
			//
			// toolStripSeparator2
			//
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			//
			// toolStripButton1
			//
			this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
			this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
			this.toolStripButton1.Text = "toolStripButton1";
			this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
			//
			// MelodyOpenDialog
			//
			this.MelodyOpenDialog.Filter = "Melody files (*.ml)|*.ml|Все файлы (*.*)|*.*";
			this.MelodyOpenDialog.InitialDirectory = ".";
			//
			// picFretboard
			//
			this.picFretboard.Anchor = (System.Windows.Forms.AnchorStyles.Bottom);
			this.picFretboard.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.picFretboard.Location = new System.Drawing.Point(381, 443);
			this.picFretboard.Name = "picFretboard";
			this.picFretboard.Size = new System.Drawing.Size(502, 141);
			this.picFretboard.TabIndex = 2;
			this.picFretboard.TabStop = false;
			this.picFretboard.Paint += new System.Windows.Forms.PaintEventHandler(this.picFretboard_Paint);
			//
			// timer1
			//
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			//
			// picNotes
			//
			this.picNotes.BackColor = System.Drawing.Color.White;
			this.picNotes.Location = new System.Drawing.Point(12, 28);
			this.picNotes.Name = "picNotes";
			this.picNotes.Size = new System.Drawing.Size(1249, 395);
			this.picNotes.TabIndex = 3;
			this.picNotes.TabStop = false;
			this.picNotes.Paint += new System.Windows.Forms.PaintEventHandler(this.picNotes_Paint);
			//
			// numSpeed
			//
			this.numSpeed.Location = new System.Drawing.Point(1181, 4);
			this.numSpeed.Maximum = new decimal(new int[] {
									3000,
									0,
									0,
									0});
			this.numSpeed.Minimum = new decimal(new int[] {
									1,
									0,
									0,
									0});
			this.numSpeed.Name = "numSpeed";
			this.numSpeed.Size = new System.Drawing.Size(61, 20);
			this.numSpeed.TabIndex = 4;
			this.numSpeed.Value = new decimal(new int[] {
									100,
									0,
									0,
									0});
			//
			// numTactPerLine
			//
			this.numTactPerLine.Location = new System.Drawing.Point(1085, 5);
			this.numTactPerLine.Maximum = new decimal(new int[] {
									5,
									0,
									0,
									0});
			this.numTactPerLine.Minimum = new decimal(new int[] {
									1,
									0,
									0,
									0});
			this.numTactPerLine.Name = "numTactPerLine";
			this.numTactPerLine.Size = new System.Drawing.Size(58, 20);
			this.numTactPerLine.TabIndex = 5;
			this.numTactPerLine.Value = new decimal(new int[] {
									4,
									0,
									0,
									0});
			this.numTactPerLine.ValueChanged += new System.EventHandler(this.numTactPerLine_ValueChanged);
			//
			// toolStripSeparator3
			//
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			//
			// btnSaveBMP
			//
			this.btnSaveBMP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSaveBMP.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveBMP.Image")));
			this.btnSaveBMP.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSaveBMP.Name = "btnSaveBMP";
			this.btnSaveBMP.Size = new System.Drawing.Size(23, 22);
			this.btnSaveBMP.Text = "Save Bitmap";
			this.btnSaveBMP.Click += new System.EventHandler(this.btnSaveBMP_Click);
			//
			// MainForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1273, 596);
			this.Controls.Add(this.numTactPerLine);
			this.Controls.Add(this.numSpeed);
			this.Controls.Add(this.picNotes);
			this.Controls.Add(this.picFretboard);
			this.Controls.Add(this.MainToolbar);
			this.KeyPreview = true;
			this.Name = "MainForm";
			this.Text = "Guitar beginner";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.MainToolbar.ResumeLayout(false);
			this.MainToolbar.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picFretboard)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picNotes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSpeed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numTactPerLine)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

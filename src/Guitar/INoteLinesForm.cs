/*
 * Shows one staff of the current melody and edits it with the mouse. Paint draws the staff, the
 * notes whose CaptureStaff matches ParentEditForm.CurrentStaff, a green preview at the cursor and
 * a red note marked for deletion into LinesBitmap, then shows that bitmap tilted by RotateBar.
 * MouseMove sets the preview and deletion state that Paint reads, and MouseClick adds or removes
 * notes in the shared melody.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using INoteLines;
using IMelody;
using IMusicCommon;

namespace Guitar
{
    public class INoteLinesForm : Form
    {
        /// <summary>
        /// Owner window: supplies the melody through its own ParentMainForm, plus the EditToolbox
        /// mode buttons and CurrentStaff.
        /// </summary>
        MelodyEditMainForm ParentEditForm;
        Bitmap LinesBitmap;
        NoteLines Lines;
        private PictureBox pictureBoxLines;
        /// <summary>
        /// Note number and x position of the green preview; a LastMidiNote of 0 means no preview is
        /// drawn.
        /// </summary>
        int LastMidiNote = 0, LastXpos = 0;
        public TrackBar RotateBar;
        /// <summary>
        /// NoteForDelete is an index into CurrentMelody.notes that is drawn in red, or -1 for none.
        /// </summary>
        int NoteForDelete = -1, LineForMove = -1;

        public INoteLinesForm(MelodyEditMainForm tParent)
        {
            ParentEditForm = tParent;
            InitializeComponent();
            Lines = new NoteLines(pictureBoxLines.Width, pictureBoxLines.Height);
            // Called directly so that LinesBitmap exists and the staff offsets are set before the
            // first Paint reads them.
            INoteLinesForm_Resize(null, null);
        }

        private void INoteLinesForm_Resize(object sender, EventArgs e)
        {

            // Lines gets a 20-pixel margin on every side: the 868 by 230 designer box gives a
            // staff area of 828 by 190 starting at (20, 20).
            int border = 20;
            // Auto-scaling inside InitializeComponent resizes the form before Lines exists.
            if (Lines == null) return;
            if (LinesBitmap != null)
                LinesBitmap.Dispose();
            LinesBitmap = new Bitmap(pictureBoxLines.Width, pictureBoxLines.Height);
            Lines.offsX = border;
            Lines.offsY = border;
            Lines.Width = pictureBoxLines.Width - border * 2;
            Lines.Height = pictureBoxLines.Height - border * 2;

            pictureBoxLines.Refresh();
        }

        private void pictureBoxLines_Paint(object sender, PaintEventArgs e)
        {
            Graphics gBMP = Graphics.FromImage(LinesBitmap);
            gBMP.Clear(Color.White);
            Lines.DrawToBMP(gBMP);

            Melody melody = ParentEditForm.ParentMainForm.CurrentMelody;
            for (int i = 0; i < melody.notes.Count; i++)
                if(melody.notes[i].CaptureStaff == ParentEditForm.CurrentStaff)
                    Lines.DrawNote(gBMP, melody.notes[i], Color.Black);

            this.Text = IMusicCommon.MusicCommon.MidiNoteToName(LastMidiNote);

            // Values from 1001 up are the step codes from CheckModifiers and get no preview; the
            // btnTactLine code 1000 still does.
            if (LastMidiNote != 0 && LastMidiNote < 1001)
            {
                Melody.MelodyNote n = new Melody.MelodyNote();
                n.MidiNote = LastMidiNote;
                n.CaptureXpos = LastXpos;
                n.Divider = ParentEditForm.EditToolbox.Divider;
                n.Direction = ParentEditForm.EditToolbox.Direction;
                Lines.DrawNote(gBMP, n, Color.Green);
            }

            if(NoteForDelete != -1)
                Lines.DrawNote(gBMP, ParentEditForm.ParentMainForm.CurrentMelody.notes[NoteForDelete], Color.Red);
            gBMP.Dispose();
            
            // RotateBar runs from -200 to 200, so the tilt is at most 2 degrees either way; a
            // value of 150 rotates by -1.5 degrees. Only the shown image turns, and the mouse
            // handlers still hit-test unrotated coordinates.
            e.Graphics.RotateTransform(-(float)RotateBar.Value / 100);
            e.Graphics.DrawImage(LinesBitmap, 0, 0);

        }

        private void pictureBoxLines_MouseMove(object sender, MouseEventArgs e)
        {
            int midinote = Lines.GetMidiNoteAtCursor(e.X, e.Y);
            midinote = CheckModifiers(midinote);
            int captured = ParentEditForm.ParentMainForm.CurrentMelody.FindCaptureNote(e.X, midinote, ParentEditForm.CurrentStaff);
            if (midinote != LastMidiNote || LastXpos != e.X)
            {
                LastMidiNote = midinote;
                LastXpos = e.X;
                NoteForDelete = -1;
                // Over an existing note, or in delete mode, LastMidiNote is zeroed so no green
                // preview appears; in delete mode the note under the cursor, or -1, becomes the
                // red one, and in any other mode none is red.
                if (captured != -1 || ParentEditForm.EditToolbox.btnDel.Checked)
                {
                    LastMidiNote = 0;
                    if(ParentEditForm.EditToolbox.btnDel.Checked)
                        NoteForDelete = captured;
                }

                pictureBoxLines.Refresh();
            }

            // Dragging with the left button held moves the step line found at the cursor's x to
            // that x.
            if (ParentEditForm.EditToolbox.btnStepMove.Checked)
            {
                int capturedLine = ParentEditForm.ParentMainForm.CurrentMelody.FindCaptureStepline(
                    e.X, ParentEditForm.CurrentStaff);
                if (capturedLine != -1 && e.Button == MouseButtons.Left)
                {
                    ParentEditForm.ParentMainForm.CurrentMelody.SetCapturePosX(capturedLine,
                        e.X);
                    pictureBoxLines.Refresh();
                }
            }
        }

        private void pictureBoxLines_MouseClick(object sender, MouseEventArgs e)
        {
            int midinote = Lines.GetMidiNoteAtCursor(e.X, e.Y);
            midinote = CheckModifiers(midinote);


            int captured = ParentEditForm.ParentMainForm.CurrentMelody.FindCaptureNote(e.X, midinote, ParentEditForm.CurrentStaff);
            if (ParentEditForm.EditToolbox.btnDel.Checked)
            {
                // NoteForDelete is cleared because the removal shifts the indices that follow it.
                if (captured != -1)
                {
                    ParentEditForm.ParentMainForm.CurrentMelody.notes.RemoveAt(captured);
                    NoteForDelete = -1;
                }
            }
            else if(captured == -1 && midinote < 1001)
            {
                // Runs only where no note is captured. Codes below 1001 cover plain notes and the
                // btnTactLine code 1000, while the step codes 1001 and 1002 are not added here.
                ParentEditForm.ParentMainForm.CurrentMelody.AddNote(midinote, ParentEditForm.EditToolbox.Divider, e.X, 0, 0,
                    ParentEditForm.EditToolbox.Direction, 0, ParentEditForm.CurrentStaff);
            }
            pictureBoxLines.Refresh();
        }

        private void INoteLinesForm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyValue)
            {
                case (int)Keys.PageUp:
                    ParentEditForm.btnStaffDown_Click(null, null);
                    e.Handled = true;
                    break;
                case (int)Keys.PageDown:
                    ParentEditForm.btnStaffUp_Click(null, null);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Closing this window also closes the owner window.
        /// </summary>
        private void INoteLinesForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ParentEditForm.Close();
        }

        /// <summary>
        /// Maps the toolbox mode to the value used at the cursor. Mode buttons, checked in this
        /// order, replace the note with a fixed code. btnDiez raises a note by one only when the
        /// next note is a sharp, so 60 becomes 61 but 64 stays 64.
        /// </summary>
        public int CheckModifiers(int midinote)
        {
            if (ParentEditForm.EditToolbox.btnTactLine.Checked)
                return 1000;
            else if (ParentEditForm.EditToolbox.btnStep1.Checked)
                return 1001;
            else if (ParentEditForm.EditToolbox.btnStepMove.Checked)
                return 1001;
            else if (ParentEditForm.EditToolbox.btnStep2.Checked)
                return 1002;
            else
            {
                if (ParentEditForm.EditToolbox.btnDiez.Checked)
                {
                    if (MusicCommon.MidiNoteModifier(midinote + 1) == "#")
                        return midinote + 1;
                }
            }

            return midinote;
        }

        private void RotateBar_ValueChanged(object sender, EventArgs e)
        {
            pictureBoxLines.Refresh();
        }


        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxLines = new System.Windows.Forms.PictureBox();
            this.RotateBar = new System.Windows.Forms.TrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLines)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RotateBar)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxLines
            // 
            this.pictureBoxLines.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxLines.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.pictureBoxLines.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxLines.Name = "pictureBoxLines";
            this.pictureBoxLines.Size = new System.Drawing.Size(868, 230);
            this.pictureBoxLines.TabIndex = 0;
            this.pictureBoxLines.TabStop = false;
            this.pictureBoxLines.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxLines_Paint);
            this.pictureBoxLines.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBoxLines_MouseClick);
            this.pictureBoxLines.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxLines_MouseMove);
            // 
            // RotateBar
            // 
            this.RotateBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RotateBar.AutoSize = false;
            this.RotateBar.Location = new System.Drawing.Point(848, 0);
            this.RotateBar.Maximum = 200;
            this.RotateBar.Minimum = -200;
            this.RotateBar.Name = "RotateBar";
            this.RotateBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.RotateBar.Size = new System.Drawing.Size(20, 230);
            this.RotateBar.TabIndex = 1;
            this.RotateBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.RotateBar.ValueChanged += new System.EventHandler(this.RotateBar_ValueChanged);
            // 
            // INoteLinesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(870, 232);
            this.Controls.Add(this.RotateBar);
            this.Controls.Add(this.pictureBoxLines);
            this.Name = "INoteLinesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Note Lines";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.INoteLinesForm_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.INoteLinesForm_KeyDown);
            this.KeyPreview = true;
            this.Resize += new System.EventHandler(this.INoteLinesForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLines)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RotateBar)).EndInit();
            this.ResumeLayout(false);

        }



        #endregion
    }
}

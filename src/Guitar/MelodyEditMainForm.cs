/*
 * Toolbar window for editing the melody held by the parent MainForm. Its constructor opens the
 * edit toolbox and note-lines windows and minimizes the main form, and closing disposes both
 * windows and restores it. The toolbar handlers act on ParentMainForm.CurrentMelody: they save it,
 * start and end post-processing, write the tact size from the two number boxes, and step through
 * tacts to play note starts on a MIDI output.
 */
using System;
using System.Windows.Forms;

namespace Guitar
{
    public partial class MelodyEditMainForm : Form
    {

        public IMelodyEditToolbox EditToolbox;
        public INoteLinesForm NoteLines;
        public MainForm ParentMainForm;
        /// <summary>
        /// Staff counter shown in LabelStaffNum. It starts at 1, the down button never takes it
        /// below 1, and the up button has no upper limit.
        /// </summary>
        public int CurrentStaff = 1;

        public MelodyEditMainForm(MainForm pMainForm)
        {
            ParentMainForm = pMainForm;
            InitializeComponent();

            int TargetWidth = this.PreferredSize.Width;
            int TargetHeight = this.PreferredSize.Height;

            // Centers the form horizontally on the primary screen at its preferred size and pins
            // it to the top edge; a 612-pixel-wide form on a 1920-pixel screen lands at x = 654.
            int posx = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2 - TargetWidth / 2;
            int posy = 0;
            this.SetDesktopBounds(posx, posy, TargetWidth, TargetHeight);

            EditToolbox = new IMelodyEditToolbox();
            EditToolbox.Show();

            NoteLines = new INoteLinesForm(this);
            NoteLines.Show();

            EditToolbox.BringToFront();
            this.BringToFront();
            EditToolbox.TopMost = true;
            this.TopMost = true;

            ParentMainForm.WindowState = System.Windows.Forms.FormWindowState.Minimized;
        }

        public void MelodyEditMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Releases both child windows and clears the parent's EditMainForm reference before
            // the main form is restored.
            EditToolbox.Dispose();
            EditToolbox = null;
            NoteLines.Dispose();
            NoteLines = null;

            ParentMainForm.EditMainForm = null;
            ParentMainForm.WindowState = FormWindowState.Normal;
        }

        private void TransparencyBar_ValueChanged(object sender, EventArgs e)
        {
            // The slider runs from 20 to 100, so note-lines opacity ranges from 0.2 to 1.0.
            NoteLines.Opacity = TransparencyBar.Value/100f;
        }

        public void btnStaffUp_Click(object sender, EventArgs e)
        {
            CurrentStaff++;
            LabelStaffNum.Text = "Current Staff : " + Convert.ToString(CurrentStaff);
            NoteLines.Refresh();
        }

        public void btnStaffDown_Click(object sender, EventArgs e)
        {
            if(CurrentStaff > 1)
            {
                CurrentStaff--;
                LabelStaffNum.Text = "Current Staff : " + Convert.ToString(CurrentStaff);                
                NoteLines.Refresh();
            }
        }

        private void btnMelodyEditSave_Click(object sender, EventArgs e)
        {
            // With no current file, the save dialog picks one. An empty file name leaves
            // CurrentFile null, so the check below skips saving.
            if(ParentMainForm.CurrentFile==null)
            {
                saveFileDialog1.ShowDialog();
                if(saveFileDialog1.FileName.Length>0)
                {
                    ParentMainForm.CurrentFile = saveFileDialog1.FileName;
                    Text = ParentMainForm.CurrentFile;
                }
            }

            if (ParentMainForm.CurrentFile != null)
            {
                ParentMainForm.CurrentMelody.Save(ParentMainForm.CurrentFile);
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            ParentMainForm.CurrentMelody.PostProcess((int)MelodySize1.Value,(float)MelodySize2.Value);
        }

        private void btnEndPostprocess_Click(object sender, EventArgs e)
        {
            ParentMainForm.CurrentMelody.FinishPostProcess();
        }

        private void btnEditPlay_Click(object sender, EventArgs e)
        {
            // Opens MIDI output device 0 and selects patch 26 on channel 1 before playback.
            NAudio.Midi.MidiOut midiout = new NAudio.Midi.MidiOut(0);
            midiout.Volume = 0xFFFF; // max volume
            midiout.Send(NAudio.Midi.MidiMessage.ChangePatch(26, 0x01).RawData);
            
            int numTacts = ParentMainForm.CurrentMelody.GetTactCount();

            // Walks each tact and, within it, positions from 1 up to Ttactsize1 in quarter steps.
            // With Ttactsize1 = 4 that is 1, 1.25, ..., 4.75, giving 16 steps of 120 ms, about 1.9
            // s per tact. Notes whose StartTime and Tact match the step are started at velocity
            // 127; ctime stays exact because quarter steps are binary fractions.
            for(int ctact=1;ctact<=numTacts;ctact++)
                for (float ctime = 1; ctime < ParentMainForm.CurrentMelody.Ttactsize1 + 1; ctime += 0.25f)
                {
                    for (int cnote = 0; cnote < ParentMainForm.CurrentMelody.notes.Count;cnote++)
                        if (ParentMainForm.CurrentMelody.notes[cnote].StartTime == ctime)
                            if (ParentMainForm.CurrentMelody.notes[cnote].Tact == ctact)                        
                                if (ParentMainForm.CurrentMelody.notes[cnote].MidiNote < 128)
                                    midiout.Send(NAudio.Midi.MidiMessage.StartNote(ParentMainForm.CurrentMelody.notes[cnote].MidiNote, 127, 1).RawData); 
                    System.Threading.Thread.Sleep(120);
                }

            midiout.Close();            
        }

        private void MelodySize1_ValueChanged(object sender, EventArgs e)
        {
            // Each number box writes straight into the melody's tact size; the designer starts
            // both at 4.
            ParentMainForm.CurrentMelody.Ttactsize1 = (float)MelodySize1.Value;
        }

        private void MelodySize2_ValueChanged(object sender, EventArgs e)
        {
            ParentMainForm.CurrentMelody.Ttactsize2 = (float)MelodySize2.Value;
        }
    }
}

/*
 * Draws a five-line staff and individual notes onto a Graphics surface, and maps screen points
 * back to MIDI notes. All vertical placement goes through GetLinePos, which turns a line offset
 * into a pixel y: offset 0 is the middle staff line, each whole step is one line spacing, positive
 * offsets lie lower on screen, and half offsets fall in the spaces. DrawNote gets an offset from
 * the MIDI number through MusicCommon, then builds the head, stem, hooks, sharp, dot and ledger
 * lines from that y and a radius scaled to the spacing. Values above 127 go to DrawOtherItems
 * instead.
 */
using System;
using System.Drawing;
using IMelody;
using IMusicCommon;

namespace INoteLines
{
	public class NoteLines
	{
		/// <summary>
		/// Drawing area in pixels; offsX and offsY are never set in this class and stay 0 unless a
		/// caller assigns them.
		/// </summary>
		public float Width, Height, offsX, offsY;
		public Brush brWhite;
		/// <summary>
		/// Offsets covered by the area: -7 maps to the top edge (offsY) and 5.5 sits near the
		/// bottom.
		/// </summary>
		public float MaxLineOffs = 5.5f;
		public float MinLineOffs = -7.0f;
		public float NoteRadiusPerc = 0.45f;
		public int TactNum = 4;
		public NoteLines(float tWidth, float tHeight)
		{
			Width = tWidth;
			Height = tHeight;
			brWhite = new SolidBrush(Color.White);
		}
		public void DrawToBMP(Graphics gBMP)
		{
			gBMP.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			gBMP.FillRectangle(brWhite, offsX, offsY, Width, Height);

			// Offsets -2 to 2 are the five staff lines.
			for(float i = -2; i <= 2; i++) {
				float CurPos = GetLinePos(i);
				gBMP.DrawLine(Pens.Black, offsX, CurPos, offsX + Width, CurPos);
				
			}
		}
		public void DrawNote(Graphics e, Melody.MelodyNote note, Color notecolor, int t_xpos = 0)
		{
			// A t_xpos of 0 falls back to CaptureXpos, so x = 0 cannot be requested through the
			// argument.
			int myXpos = note.CaptureXpos;
			if (t_xpos != 0) myXpos = t_xpos;
			
			// Draw 'other' items
			if (note.MidiNote > 127)
			{
				DrawOtherItems(e, note, notecolor, myXpos);
			}
			else{
				// Init some vars to draw
				float linePos = MusicCommon.MidiNoteToLinePosition(note.MidiNote);
				float noteYpos = GetLinePos(linePos);
				float noteRadius = GetLineStep() * NoteRadiusPerc;
				string noteName = MusicCommon.MidiNoteToName(note.MidiNote, "RU");

				Pen notePen = new Pen(notecolor);
				Brush noteBrush = new SolidBrush(notecolor);
			
				notePen.Width = noteRadius * 0.3f;
				// Note line length
				float lineHeight = noteRadius * 5;
				// Note x-offset
				int NoteXpos = myXpos - (int)offsX;
				// Collect some vars
				float noteDivider = note.Divider;
				int noteDirection = note.Direction;
				// Draw note name
				e.DrawString(noteName, SystemFonts.MessageBoxFont, Brushes.Blue, offsX + NoteXpos + 10, noteYpos);
				// Draw the note <O>
				e.FillEllipse(noteBrush, offsX + NoteXpos - noteRadius, noteYpos - noteRadius + noteRadius * 0.2f, noteRadius * 2.0f, noteRadius * 2.0f - noteRadius * 0.2f * 2.0f);
				// Draw some staff for <C> and <D>
				if (noteDivider == 1.0f | noteDivider == 2.0f) {
					// Dividers 1 and 2 get a white inner ellipse, which leaves the head hollow.
					e.FillEllipse(brWhite, offsX + NoteXpos - noteRadius/2, noteYpos - noteRadius/2 + noteRadius * 0.15f, noteRadius, noteRadius - noteRadius * 0.15f * 2.0f);
				}
				// Draw note lines for <D+> and other
				if (noteDivider >= 2.0f) {
					// Stems, for dividers of 2 or more, are five radii long; direction 0 draws
					// from the head's right edge toward smaller y, and any other value draws from
					// the left edge toward larger y.
					if (noteDirection == 0) { // Look to bottom
						e.DrawLine(notePen, offsX + NoteXpos + noteRadius - 1, noteYpos, offsX + NoteXpos + noteRadius - 1, noteYpos - lineHeight);
					}
					else { // Look to top
						e.DrawLine(notePen, offsX + NoteXpos - noteRadius + 1, noteYpos, offsX + NoteXpos - noteRadius + 1, noteYpos + lineHeight);
					}
				}
				// Draw hooks for others
				if (noteDivider > 4.0f) {
					// One hook per power of two from 8: divider 8 gives one hook, 16 gives two, 32
					// gives three; each further hook starts one radius closer to the head.
					for(int i = 0; Math.Pow(2.0f, i+3) <= noteDivider; i++) {
						if (noteDirection == 0) { // Look to bottom
							e.DrawLine(notePen, offsX + NoteXpos + noteRadius - 1, noteYpos - lineHeight + noteRadius * i, offsX + NoteXpos + noteRadius - 1 + noteRadius * 1.5f, noteYpos - lineHeight + noteRadius * 2.0f + noteRadius * i);
						}
						else { // Look to top
							e.DrawLine(notePen, offsX + NoteXpos - noteRadius + 1, noteYpos + lineHeight - noteRadius * i, offsX + NoteXpos - noteRadius - 1 - noteRadius * 1.5f, noteYpos + lineHeight - noteRadius * 2.0f - noteRadius * i);
						}
					}
				}
				// Draw flat or sharp
				if (MusicCommon.MidiNoteModifier(note.MidiNote, "EN") == "#") { // Draw sharp
					float sharpHOffs = noteRadius * 2.0f;
					float sharpStep = noteRadius / 3.0f;
					// Vertical lines
					e.DrawLine(notePen, offsX + NoteXpos - sharpHOffs + sharpStep, noteYpos - noteRadius, offsX + NoteXpos - sharpHOffs + sharpStep, noteYpos + noteRadius);
					e.DrawLine(notePen, offsX + NoteXpos - sharpHOffs - sharpStep, noteYpos - noteRadius + sharpStep, offsX + NoteXpos - sharpHOffs - sharpStep, noteYpos + noteRadius + sharpStep);
					// Horizontal horizontal lines
					e.DrawLine(notePen, offsX + NoteXpos - sharpHOffs - sharpStep * 2, noteYpos - sharpStep / 2, offsX + NoteXpos - sharpHOffs + sharpStep * 2, noteYpos - sharpStep * 2);
					e.DrawLine(notePen, offsX + NoteXpos - sharpHOffs - sharpStep * 2, noteYpos - sharpStep / 2 + sharpStep * 3, offsX + NoteXpos - sharpHOffs + sharpStep * 2, noteYpos - sharpStep * 2 + sharpStep * 3);
				}
				// Draw division
				if (note.Dot != 0) {
					e.FillEllipse(noteBrush, offsX + NoteXpos + noteRadius * 1.5f, noteYpos + noteRadius/2.5f, noteRadius/2.0f, noteRadius/2.0f);
				}
				// Draw staffs
				for(float i = 3; i <= linePos; i+= 1.0f) {
					noteYpos = GetLinePos(i);
					e.DrawLine(Pens.Black, offsX + (NoteXpos - noteRadius*2), noteYpos, offsX + (NoteXpos + noteRadius*2), noteYpos);
				}
				if (linePos < 2.0f) {
					// Above the staff this loop runs only when linePos is -3 or less, drawing -3,
					// -4 and so on up to the note.
					for(float i = -3; i >= linePos; i-=1.0f) {
						noteYpos = GetLinePos(i);
						e.DrawLine(Pens.Black, offsX + (NoteXpos - noteRadius*2), noteYpos, offsX + (NoteXpos + noteRadius*2), noteYpos);
					}
				}
				notePen.Dispose();
				noteBrush.Dispose();
			}
		}
		
		public void DrawOtherItems(Graphics e, Melody.MelodyNote note, Color notecolor, int XPos)
		{
			Pen otherPen = new Pen(notecolor);
			// Only 1000, 1001 and 1002 draw anything; any other value above 127 leaves the surface
			// unchanged.
			switch (note.MidiNote)
			{
				case 1000:
					// Draw tact delimiter
					e.DrawLine(otherPen, XPos, GetLinePos(-2), XPos, GetLinePos(2));
					break;
				case 1001:
					// Draw pinch chord
					otherPen.Width = 10.0f;
					// Both bars are 10 px wide with alpha 128 and span well past the five staff
					// lines.
					otherPen.Color = Color.FromArgb(128, 128, 255, 128);
					e.DrawLine(otherPen, XPos, GetLinePos(-6), XPos, GetLinePos(7));
					break;
				case 1002:
					// Draw slide chord
					otherPen.Width = 10.0f;
					otherPen.Color = Color.FromArgb(128, 128, 128, 255);
					e.DrawLine(otherPen, XPos, GetLinePos(-5), XPos, GetLinePos(6));
					break;
			}
			otherPen.Dispose();
		}
		public float GetZeroLinePos()
		{
			return GetLineStep() * Math.Abs(MinLineOffs);
		}
		public float GetLineStep()
		{
			// (int)(5.5 + 7 + 1) = 13 steps share Height; with Height 245 a step is about 18.8 px,
			// and offset 0 lies 7 steps (about 132 px) below offsY.
			int LineCount = (int)(Math.Abs(MaxLineOffs) + Math.Abs(MinLineOffs) + 1.0f);
			return Height/LineCount;
		}
		public float GetLinePos(float LineNum)
		{
			float ZeroLinePos = GetZeroLinePos();
			float LineStep = GetLineStep();
			return offsY + (ZeroLinePos + LineNum * LineStep);
		}
		public int GetMidiNoteAtCursor(int x, int y)
		{
			// Returns 0 both for a point outside the area and for an offset out of range, so 0
			// stands for no note.
			if (y < offsY | y > offsY + Height) {
				return 0;
			}
			else
			{
				float localY = y - offsY;
				float ZeroLinePos = GetZeroLinePos();
				// Snaps to the nearest half offset; for example, with step 20 and zero at 140,
				// localY 173 gives 33 * 2 / 20 = 3.3, which rounds to 3 and halves to 1.5.
				float noteVpos = (float)Math.Round((localY - ZeroLinePos) * 2.0f / GetLineStep()) / 2.0f;
				if (noteVpos > MaxLineOffs | noteVpos < MinLineOffs) {
					return 0;
				}
				return MusicCommon.LinePositionToMidiNote(noteVpos);
			}
		}
		public float GetTimeOffsetAtCursor(int x, int y)
		{
			
			// Returns x unchanged; y is not used.
			return x;
		}

	}
}

/*
 * Keeps a melody as one flat list of entries placed by staff and X position. MidiNote below 1000
 * is a played note, and the codes 1000, 1001 and 1002 mark measure lines and grid lines on whole
 * and fractional beats. Load and Save move the public fields to and from indented JSON with
 * Json.NET. PostProcess drops old grid lines, sorts, and walks each staff from measure line to
 * measure line, calling CreateTactGrid to append an evenly spaced grid. FinishPostProcess then
 * re-sorts and copies each note's measure and start time from the nearest grid line, so it must
 * run after PostProcess.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace IMelody
{
    public class Melody
    {
        public string MelodyName;
        public float Speed;
        /// <summary>
        /// PostProcess writes these and CreateTactGrid reads them back. Being public, they are also
        /// saved in the JSON.
        /// </summary>
        public float Ttactsize1;
        public float Ttactsize2;

        /// <summary>
        /// This is a value type, so notes[i] returns a copy. A change must be written back with
        /// notes[i] = copy, as SetCapturePosX and FinishPostProcess do.
        /// </summary>
        public struct MelodyNote
        {
            public int MidiNote;
            public float Divider;
            public int CaptureXpos;
            public int CaptureStaff;
            public int Tact;
            public float StartTime;
            public int Direction;
            public int Dot;
        };

        public List<MelodyNote> notes = new List<MelodyNote>();

        /// <summary>
        /// This does not fill the current instance, so the caller must use the returned Melody.
        /// Json.NET maps public fields by name, including notes and the struct's fields.
        /// </summary>
        public Melody Load(string tFile)
        {
            // Read the Json-File
            using (StreamReader sr = new StreamReader(tFile))
            {
                string json = sr.ReadToEnd();
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Melody>(json);
            }
        }

        public void Save(string tFile)
        {
            // Json-File schreiben
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
            // Opening by path creates the file or overwrites an existing one.
            StreamWriter sw = new StreamWriter(tFile);
            sw.Write(json);
            sw.Flush();
            sw.Close();
        }

        public int GetMaxStaff()
        {
            // Returns 0 when there are no notes. PostProcess counts staves from 1, so entries on
            // staff 0, which is AddNote's default, get no grid.
            int maxstaff = 0;
            for (int i = 0; i < notes.Count; i++)
            {
                if (notes[i].CaptureStaff > maxstaff)
                    maxstaff = notes[i].CaptureStaff;
            }
            return maxstaff;
        }

        public int GetMaxCaptureXPos(int staff)
        {
            // Every entry on the staff counts, markers included. A staff with no entries gives 0.
            int maxXpos = 0;
            for (int i = 0; i < notes.Count; i++)
            {
                if (notes[i].CaptureStaff == staff && notes[i].CaptureXpos > maxXpos)
                    maxXpos = notes[i].CaptureXpos;
            }
            return maxXpos;
        }

        public void SetCapturePosX(int noteindex, int posX)
        {
            MelodyNote tnote = notes[noteindex];
            tnote.CaptureXpos = posX;
            notes[noteindex] = tnote;
        }

        public float GetMaxDivider(int staff, int posBegin, int posEnd)
        {
            float maxdivider = 0;
            for (int i = 0; i < notes.Count; i++)
            {
                // Only played notes with posBegin < X <= posEnd count. The result is 0 when there
                // are none, and CreateTactGrid then raises it to Ttactsize2.
                if (notes[i].CaptureStaff == staff && notes[i].CaptureXpos > posBegin && notes[i].CaptureXpos < posEnd + 1 && notes[i].MidiNote < 1000)
                {
                    if (notes[i].Divider > maxdivider)
                        maxdivider = notes[i].Divider;
                }
            }
            return maxdivider;
        }

        public int GetTactLinePos(int staff, int startpos)
        {
            // Starting from the staff's largest X means that, when no measure line lies strictly
            // right of startpos, the result is that largest X. The last stretch of a staff
            // therefore ends at its rightmost entry.
            int minXpos = GetMaxCaptureXPos(staff);
            for (int i = 0; i < notes.Count; i++)
            {
                if (notes[i].CaptureStaff == staff && notes[i].CaptureXpos > startpos && notes[i].MidiNote == 1000)
                {
                    if (notes[i].CaptureXpos < minXpos)
                        minXpos = notes[i].CaptureXpos;
                }
            }
            return minXpos;
        }

        public int GetNoteMinPosInTact(int staff, int posBegin, int posEnd)
        {
            // Both bounds are inclusive. With no played notes in range the result is posEnd
            // itself.
            int minposX = posEnd;
            for (int i = 0; i < notes.Count; i++)
            {
                if (notes[i].CaptureStaff == staff && notes[i].CaptureXpos >= posBegin && notes[i].CaptureXpos <= posEnd && notes[i].MidiNote < 1000)
                {
                    if (notes[i].CaptureXpos < minposX)
                        minposX = notes[i].CaptureXpos;
                }
            }
            return minposX;
        }

        public int GetNoteMaxPosInTact(int staff, int posBegin, int posEnd)
        {
            // Both bounds are exclusive, and the result is 0 when there are no played notes in
            // range. CreateTactGrid passes posEnd + 1 so that posEnd itself is included.
            int maxposX = 0;
            for (int i = 0; i < notes.Count; i++)
            {
                if (notes[i].CaptureStaff == staff && notes[i].CaptureXpos > posBegin && notes[i].CaptureXpos < posEnd && notes[i].MidiNote < 1000)
                {
                    if (notes[i].CaptureXpos > maxposX)
                        maxposX = notes[i].CaptureXpos;
                }
            }
            return maxposX;
        }

        public void AddNote(int tMidiNote, float tDivider, int tCaptureXpos, int tTact, float tStartTime, int tDirection = 0, int tDot = 0, int tCaptureStaff = 0)
        {
            // Values below 1 are dropped silently. There is no upper limit, so the marker codes
            // 1000 to 1002 are accepted too.
            if (tMidiNote < 1)
                return;

            MelodyNote tn = new MelodyNote();
            tn.MidiNote = tMidiNote;
            tn.Divider = tDivider;
            tn.CaptureXpos = tCaptureXpos;
            tn.Tact = tTact;
            tn.StartTime = tStartTime;
            tn.Direction = tDirection;
            tn.Dot = tDot;
            tn.CaptureStaff = tCaptureStaff;
            notes.Add(tn);
        }

        public int FindCaptureNote(int xPos, int midinote, int staff)
        {
            int noteindex = -1;
            if (notes == null)
                return noteindex;

            for (int noteidx = 0; noteidx < notes.Count; noteidx++)
            {
                // Returns the first entry in list order on the same staff with the same MidiNote
                // and within 14 units of xPos, or -1 when none matches.
                if (notes[noteidx].CaptureStaff == staff && Math.Abs(notes[noteidx].CaptureXpos - xPos) < 15 && notes[noteidx].MidiNote == midinote)
                    return noteidx;
            }
            return noteindex;
        }

        public int FindCaptureStepline(int xPos, int staff)
        {
            int noteindex = -1;
            if (notes == null)
                return noteindex;

            for (int noteidx = 0; noteidx < notes.Count; noteidx++)
            {
                // Works the same way as FindCaptureNote but matches only grid lines, whatever
                // their pitch code.
                if (notes[noteidx].CaptureStaff == staff && Math.Abs(notes[noteidx].CaptureXpos - xPos) < 15 && (notes[noteidx].MidiNote == 1001 || notes[noteidx].MidiNote == 1002))
                    return noteidx;
            }
            return noteindex;
        }

        public int GetTactCount()
        {
            int tactcount = 0;
            for (int noteidx = 0; noteidx < notes.Count; noteidx++)
            {
                // Gives the highest measure number, or 0 when the list is empty. PostProcess
                // numbers measures consecutively from 1 across all staves, so after it this is the
                // number of measures built.
                if (notes[noteidx].Tact > tactcount)
                    tactcount = notes[noteidx].Tact;
            }
            return tactcount;
        }

        public void Sort()
        {
            // Bubble Sort, nach einem Parameter
            int swapped = 1;
            while (swapped == 1)
            {
                swapped = 0;
                for (int i = 0; i < notes.Count - 1; i++)
                {
                    // The key joins staff and X: staff 2 at X 340 gives 200340, so the order holds
                    // only while X stays below 100000. Swapping only on strictly greater keys
                    // keeps equal keys in insertion order. Passes repeat until one makes no swap.
                    if ((notes[i].CaptureStaff * 100000 + notes[i].CaptureXpos) > (notes[i + 1].CaptureStaff * 100000 + notes[i + 1].CaptureXpos))
                    {
                        MelodyNote x = notes[i];
                        notes[i] = notes[i + 1];
                        notes[i + 1] = x;
                        swapped = 1;
                    }
                }
            }
        }

        public void PostProcess(int tactsize1, float tactsize2)
        {
            int tactcount = 1;
            Ttactsize1 = tactsize1;
            Ttactsize2 = tactsize2;

            // Iterates backward so RemoveAt never shifts an index not yet visited. Clearing old
            // grid lines lets PostProcess run again without doubling them, and measure lines stay.
            for (int i = notes.Count - 1; i >= 0; i--)
            {
                if (notes[i].MidiNote == 1001 || notes[i].MidiNote == 1002)
                    notes.RemoveAt(i);
            }

            Sort();

            int nStaffcount = GetMaxStaff();
            for (int staff = 1; staff <= nStaffcount; staff++)
            {
                int maxposx = GetMaxCaptureXPos(staff);
                int startpos = 0;
                // While startpos < maxposx, GetTactLinePos returns a larger position, so every
                // pass advances and the loop stops at the staff's rightmost entry. tactcount is
                // not reset between staves.
                while (startpos < maxposx)
                {
                    int endpos = GetTactLinePos(staff, startpos);
                    CreateTactGrid(staff, startpos, endpos, tactcount, tactsize1, tactsize2);
                    tactcount++;
                    startpos = GetTactLinePos(staff, startpos);
                }
            }
        }

        /// <summary>
        /// Adds the beat grid lines of one measure to the notes.
        /// </summary>
        /// <param name="staff">Staff of the measure</param>
        /// <param name="posBegin">Start position of the measure</param>
        /// <param name="posEnd">End position of the measure</param>
        /// <param name="tact">Number of the measure</param>
        /// <param name="tactsize1">Beats per measure</param>
        /// <param name="tactsize2">Note value of one beat</param>
        /// <example>
        /// tactsize1 = 16, tactsize2 = 8, gives measure grid with 16 beats, example 16/8
        /// </example>
        private void CreateTactGrid(int staff, int posBegin, int posEnd, int tact, int tactsize1, float tactsize2)
        {
            int posX1 = GetNoteMinPosInTact(staff, posBegin, posEnd);
            int posX2 = GetNoteMaxPosInTact(staff, posBegin, posEnd + 1);
            // This keeps the span at least 100 units. With no played notes, posX1 is posEnd and
            // posX2 is 0, so the grid runs from posEnd to posEnd + 100.
            if ((posX2 - posX1) < 100)
                posX2 = posX1 + 100;

            float maxdivider = GetMaxDivider(staff, posBegin, posEnd);
            // Raising maxdivider to at least Ttactsize2 keeps dividerstep at 1 or less.
            if (maxdivider < Ttactsize2)
                maxdivider = Ttactsize2;

            // Example with Ttactsize1 = 4, Ttactsize2 = 4 and a shortest note of 8: dividerstep =
            // 0.5 and tactanz1 = 8. A span from 100 to 450 then gives posdelta = 350 / 7 = 50,
            // putting lines at 100, 150 ... 450 with StartTime 1, 1.5 ... 4.5.
            float dividerstep = tactsize2 / maxdivider;
            float tactanz1 = (Ttactsize1 / dividerstep);
            // The int span is divided by a float, so the spacing can be fractional. The first line
            // lands on posX1 and the last at or near posX2.
            float posdelta = ((posX2 - posX1) / (tactanz1 - 1));

            float startTime = 1;
            for (float i = 0; i < tactanz1; i++)
            {
                MelodyNote tnote = new MelodyNote();
                tnote.CaptureStaff = staff;
                tnote.CaptureXpos = (int)(i * posdelta) + posX1;
                tnote.StartTime = startTime;
                tnote.MidiNote = 1001;
                tnote.Tact = tact;
                // Whole beats get 1001 and all other beats 1002. Steps such as 0.5 or 0.25 add
                // exactly in float, so this comparison holds for them.
                if (startTime != (int)startTime)
                    tnote.MidiNote = 1002;
                notes.Add(tnote);
                startTime = startTime + dividerstep;
            }
        }

        public void FinishPostProcess()
        {
            // Re-sorts because CreateTactGrid appended its lines at the end. If a staff has no
            // grid lines, GetTactLineIdx returns 0 and the note copies Tact and StartTime from
            // notes[0].
            Sort();
            for (int i = 0; i < notes.Count; i++)
            {
                // Only played notes are snapped. Measure and grid lines keep their own values.
                if (notes[i].MidiNote < 1000)
                {
                    MelodyNote tnote = notes[i];
                    int tactline = GetTactLineIdx(tnote.CaptureStaff, tnote.CaptureXpos);
                    tnote.Tact = notes[tactline].Tact;
                    tnote.StartTime = notes[tactline].StartTime;
                    notes[i] = tnote;
                }
            }
        }

        private int GetTactLineIdx(int staff, int posX)
        {
            // Finds the nearest grid line on the staff by X. The strict comparison lets the
            // earlier index win a tie, and 0 comes back when the staff has no grid lines.
            int tactlineidx = 0;
            int dist = 1000000;
            for (int idx = 0; idx < notes.Count; idx++)
            {
                if (notes[idx].CaptureStaff == staff && (notes[idx].MidiNote == 1001 || notes[idx].MidiNote == 1002))
                {
                    int tdist = Math.Abs(notes[idx].CaptureXpos - posX);
                    if (tdist < dist)
                    {
                        dist = tdist;
                        tactlineidx = idx;
                    }
                }
            }
            return tactlineidx;
        }
    }
}

/*
 * Holds a guitar's note table, which maps MIDI note numbers to string and fret positions, and
 * looks up positions for a note. GetMinFret returns the table index of the lowest-fret match, and
 * FillAllFretsForNote rebuilds AllFrets with every match up to a fret limit.
 */
using Newtonsoft.Json;

namespace IGuitarConfig
{
    public class GuitarConfig
    {
        public struct Note
        {
            public int MidiNoteNumber;
            public int GuitarString;
            public int GuitarFret;
        }

        public struct SAllFretsForNote
        {
            public int Gstring;
            public int Gfret;
        }

        public int NumStrings;
        public int NumFrets;
        public string GuitarName;
        public Note[] GuitarNotes;
        public SAllFretsForNote[] AllFrets;

        public GuitarConfig()
        {
            // Room for 90 entries (127 minus 37).
            GuitarNotes = new Note[127 - 37];
        }

        public int GetMinFret(int midinote)
        {
            // GuitarNotes.Length marks "no match yet" and is also the not-found result. The return
            // value is an index, not a fret, and ties keep the first entry.
            int minfretidx = GuitarNotes.Length;

            for (int i = 0; i < GuitarNotes.Length; i++)
            {
                if (GuitarNotes[i].MidiNoteNumber == midinote) //find the note
                    if (minfretidx == GuitarNotes.Length || GuitarNotes[i].GuitarFret < GuitarNotes[minfretidx].GuitarFret)
                        minfretidx = i;
            }

            return minfretidx;
        }

        public void FillAllFretsForNote(int midinote, int maxfret = 99)
        {
            // Works in two passes: the first counts matches to size AllFrets, and the second fills
            // it in table order. AllFrets is replaced on every call and is empty when nothing
            // matches.
            int count = 0;//actual note/entry of AllFret
            for (int i = 0; i < GuitarNotes.Length; i++)
            {
                if (GuitarNotes[i].MidiNoteNumber == midinote)
                    if (GuitarNotes[i].GuitarFret <= maxfret)                     
                    count++;
            }

            AllFrets = new SAllFretsForNote[count];

            count = 0;
            for (int i = 0; i < GuitarNotes.Length; i++)
            {
                if (GuitarNotes[i].MidiNoteNumber == midinote)
                    if (GuitarNotes[i].GuitarFret <= maxfret)                     
                    {
                        AllFrets[count].Gstring = GuitarNotes[i].GuitarString;
                        AllFrets[count].Gfret = GuitarNotes[i].GuitarFret;
                        count++;
                    }


            }
        }
       
    }
}

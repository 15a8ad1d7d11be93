/*
 * Converts note numbers to names, sharp marks and staff positions by indexing 12-entry tables with
 * the note number modulo 12. Staff positions count half-line steps from the reference note
 * midinoteZero, skipping sharps, and LinePositionToMidiNote inverts MidiNoteToLinePosition.
 */
namespace IMusicCommon
{
    public class MusicCommon
    {
        private static string[] NoteNamesRu = { "Do", "Do#", "Re", "Re#", "Mi", "Fa", "Fa#", "Sol", "Sol#", "La", "La#", "Si" };
        private static string[] NoteNamesEn = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
        private static string[] Modifiers = { "", "#", "", "#", "", "", "#", "", "#", "", "#", "" };
        private static float midinoteZero = 59;
        
        public static string MidiNoteToName(int midinote, string lang = "RU")
        {
            if (lang == "EN")
                return NoteNamesEn[midinote % 12];
            else
                return NoteNamesRu[midinote % 12];

        }

        public static string MidiNoteModifier(int midinote, string lang = "EN")
        {

            return Modifiers[midinote % 12];
        }
        
        /// <summary>
        /// A sharp takes the position of the note below it. Each natural note between the reference
        /// and the target adds 0.5 per step downward and subtracts 0.5 per step upward. For 62 the
        /// loop counts 59 and 60 but skips 61, giving -1.0; 61 becomes 60 and gives -0.5.
        /// </summary>
        public static float MidiNoteToLinePosition(int midinote)
        {
            float res = 0;
            if (MidiNoteModifier(midinote, "EN") == "#")
                midinote -= 1;
            for (float i = midinoteZero; i < midinote; i++)
                if (MidiNoteModifier((int)i, "EN") != "#")
                    res -= 0.5f;
            for (float i = midinote; i < midinoteZero; i++)
                if (MidiNoteModifier((int)i, "EN") != "#")
                    res += 0.5f;

            return res;
        }

         /// <summary>
         /// Moves one natural note per 0.5 and jumps over sharps: for -1.0 it goes from 59 to 60,
         /// then to 61, which is a sharp, so it moves on to 62, the inverse of
         /// MidiNoteToLinePosition(62).
         /// </summary>
         public static int LinePositionToMidiNote(float linepos)
        {
            int res = (int)midinoteZero;
            for (float i = 0; i < linepos; i+=0.5f)
            {
                res--;
                if (MidiNoteModifier(res, "EN") == "#")
                    res--;
            }
            for (float i = 0; i > linepos; i-=0.5f)
            {
                res++;
                if (MidiNoteModifier(res, "EN") == "#")
                    res++;
            }
            return res;
        }

        
    }
}

/*
 * Checks the melody model, staff-line arithmetic, cursor-to-note mapping and the guitar fret table
 * through their public calls. Notes builds a Melody from (midi, division, x, staff) tuples. Grid
 * pulls out the notes above 1000 on one staff, which PostProcess adds as grid lines. The tests
 * show PostProcess laying those lines over a whole score, FinishPostProcess snapping notes onto
 * them, and the capture lookups matching by x distance. Save and Load round-trip a processed
 * melody through a temporary file, and GetMinFret is checked against every note of the shipped
 * GuitarConf.json.
 */
using System;
using System.IO;
using System.Linq;
using IGuitarConfig;
using IMelody;
using IMusicCommon;
using INoteLines;
using Newtonsoft.Json;
using Xunit;

namespace GuitarTests
{
    public class GuitarRuleTests
    {
        /// <summary>
        /// Each tuple goes to AddNote in the order given, with the four middle arguments left at
        /// zero and the staff passed last.
        /// </summary>
        static Melody Notes(params (int midi, float div, int x, int staff)[] notes)
        {
            var m = new Melody();
            foreach (var n in notes) m.AddNote(n.midi, n.div, n.x, 0, 0, 0, 0, n.staff);
            return m;
        }

        /// <summary>
        /// Midi 1000 itself is excluded, so only grid lines such as 1001 and 1002 are kept, as
        /// (midi, start time, x, measure) tuples.
        /// </summary>
        static (int, float, int, int)[] Grid(Melody m, int staff) =>
            m.notes.Where(n => n.CaptureStaff == staff && n.MidiNote > 1000).Select(n => (n.MidiNote, n.StartTime, n.CaptureXpos, n.Tact)).ToArray();

        [Fact]
        public void PostProcess_GridFromShortestNote_EmptyMeasure_NumbersAcrossStaves_Reruns()
        {
            // Staff 1 holds two real notes 450 apart, and staff 2 holds only a 1000 at x 200; 450
            // over 9 gaps gives the 50 step.
            var m = Notes((60, 4, 100, 1), (62, 8, 550, 1), (1000, 4, 200, 2));
            m.PostProcess(5, 4);
            // Shortest note 8 in 5/4: ten lines 50 apart from 100 to 550, whole beats 1001.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => (i % 2 == 0 ? 1001 : 1002, 1 + i * 0.5f, 100 + 50 * i, 1)), Grid(m, 1));
            // A measure without notes gets a 100-wide grid from its end line; numbering goes on.
            Assert.Equal(Enumerable.Range(0, 5).Select(i => (1001, 1f + i, 200 + 25 * i, 2)), Grid(m, 2));
            // A snapshot of the list, to prove that a second PostProcess leaves the same notes
            // rather than stacking a second set of grid lines.
            var first = m.notes.ToList();
            m.PostProcess(5, 4);
            Assert.Equal(first, m.notes);
            // The two time-signature arguments come back as the float fields Ttactsize1 and
            // Ttactsize2.
            Assert.Equal((5f, 4f), (m.Ttactsize1, m.Ttactsize2));
        }

        [Fact]
        public void FinishPostProcess_SnapsNotesToNearestGridLine()
        {
            // Staff 1 has notes at x 190 and 150 plus a 1000 at 300, and staff 2 has a note at x
            // 50 but no grid lines.
            var m = Notes((64, 4, 190, 1), (65, 4, 150, 1), (1000, 4, 300, 1), (67, 4, 50, 2));
            // Grid lines are added directly: the fourth argument shows up as Tact 7 and the fifth
            // as StartTime, 2 here and 1 on the next line.
            m.AddNote(1001, 0, 200, 7, 2, 0, 0, 1);
            m.AddNote(1001, 0, 100, 7, 1, 0, 0, 1);
            // Worked case: x 150 is 50 from both lines and takes the one at 100 (start 1), and x
            // 190 takes 200 (start 2). The staff-2 note copies notes[0], which after sorting is
            // the line at 100.
            m.FinishPostProcess();
            var got = m.notes.Select(n => (n.MidiNote, n.CaptureXpos, n.Tact, n.StartTime)).ToArray();
            // Sorted by staff and x; a tie goes to the earlier line; a staff with no grid copies notes[0];
            // the measure line keeps its own values.
            Assert.Equal(new[] { (1001, 100, 7, 1f), (65, 150, 7, 1f), (64, 190, 7, 2f), (1001, 200, 7, 2f), (1000, 300, 0, 0f), (67, 50, 7, 1f) }, got);
        }

        [Fact]
        public void FindCaptureNote_AndStepline_MatchWithin14OnTheStaff()
        {
            // Indices 0 to 5: pitch 64 at x 100 and 110 on staff 1 and at 300 on staff 2, then
            // 1000 at 200, 1002 at 210 and 1001 at 400, all on staff 1.
            var m = Notes((64, 4, 100, 1), (64, 4, 110, 1), (64, 4, 300, 2), (1000, 4, 200, 1), (1002, 4, 210, 1), (1001, 4, 400, 1));
            // Both index 0 (14 away) and index 1 (4 away) match, and 0 is returned, so the first
            // match in list order wins over the nearer one.
            Assert.Equal(0, m.FindCaptureNote(114, 64, 1));
            Assert.Equal(1, m.FindCaptureNote(124, 64, 1));
            // 125 is 15 from index 1, one past the inclusive limit of 14.
            Assert.Equal(-1, m.FindCaptureNote(125, 64, 1));
            Assert.Equal(-1, m.FindCaptureNote(100, 65, 1));
            Assert.Equal(-1, m.FindCaptureNote(300, 64, 1));
            Assert.Equal(3, m.FindCaptureNote(200, 1000, 1));
            // The 1000 at exactly x 200 is skipped, so a stepline is a note above 1000; the 1002
            // at 210 is within 14.
            Assert.Equal(4, m.FindCaptureStepline(200, 1));
            Assert.Equal(5, m.FindCaptureStepline(386, 1));
            // Only the plain note 64 sits near x 110, and it is not a stepline.
            Assert.Equal(-1, m.FindCaptureStepline(110, 1));
            Assert.Equal(-1, m.FindCaptureStepline(400, 2));
        }

        [Fact]
        public void SaveThenLoad_GivesANewMelodyWithTheSameFields()
        {
            var m = Notes((64, 8, 100, 1), (1000, 4, 200, 1));
            m.MelodyName = "Ode";
            m.Speed = 90;
            m.PostProcess(3, 4);
            m.FinishPostProcess();
            string file = Path.Combine(Path.GetTempPath(), "guitar-tests-rules.ml");
            m.Save(file);
            var empty = new Melody();
            // Load returns a new Melody and leaves the one it was called on empty.
            var back = empty.Load(file);
            Assert.Empty(empty.notes);
            Assert.Equal((m.MelodyName, m.Speed, m.Ttactsize1, m.Ttactsize2), (back.MelodyName, back.Speed, back.Ttactsize1, back.Ttactsize2));
            Assert.Equal(m.notes, back.notes);
            // The file name is fixed, so runs of this test share it.
            File.Delete(file);
        }

        [Fact]
        public void MusicCommon_LinePositionsCountNaturalsFromB3()
        {
            // Each natural step moves half a position, and up is negative. D4 is two naturals
            // above B3, so -1. E2 is eleven below, so 5.5. B5 is fourteen above, so -7. C#4 shares
            // C4's -0.5.
            Assert.Equal(new[] { 0f, -0.5f, -1f, 5.5f, -7f }, new[] { 59, 61, 62, 40, 83 }.Select(MusicCommon.MidiNoteToLinePosition));
            // Range(40, 44) covers midi 40 to 83; only the naturals, with an empty modifier, are
            // expected to map back exactly.
            foreach (int n in Enumerable.Range(40, 44).Where(n => MusicCommon.MidiNoteModifier(n) == ""))
                Assert.Equal(n, MusicCommon.LinePositionToMidiNote(MusicCommon.MidiNoteToLinePosition(n)));
            // The name defaults to solfège, "EN" gives the letter name, and the modifier is the
            // accidental alone.
            Assert.Equal(("C#", "Do#", "#"), (MusicCommon.MidiNoteToName(61, "EN"), MusicCommon.MidiNoteToName(61), MusicCommon.MidiNoteModifier(61)));
        }

        [Fact]
        public void NoteLines_MidiNoteAtCursor_RoundsToHalfLines_ZeroOutside()
        {
            // 13 line steps of 10 in a 130 high staff at (20, 20): B3 (line 0) sits at y 90.
            var lines = new NoteLines(260, 130) { offsX = 20, offsY = 20 };
            // One y step of 10 is one position, that is two naturals. y 84 is 0.6 up and rounds to
            // the half-line -0.5, giving 60, and y 145 gives 5.5, which is 40. The bottom edge 150
            // and the points outside both give 0.
            Assert.Equal(new[] { 59, 62, 60, 40, 0, 0, 0 }, new[] { 90, 80, 84, 145, 150, 19, 151 }.Select(y => lines.GetMidiNoteAtCursor(50, y)));
        }

        [Fact]
        public void GuitarConf_GetMinFret_FindsLowestFretForEveryStaffNote()
        {
            // The config is read from the test output folder, so GuitarConf.json has to be copied
            // there.
            var conf = JsonConvert.DeserializeObject<GuitarConfig>(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GuitarConf.json")));
            foreach (int n in Enumerable.Range(40, 44))
            {
                // GetMinFret returns an index into GuitarNotes, not a fret number.
                var best = conf.GuitarNotes[conf.GetMinFret(n)];
                Assert.Equal(n, best.MidiNoteNumber);
                Assert.Equal(conf.GuitarNotes.Where(g => g.MidiNoteNumber == n).Min(g => g.GuitarFret), best.GuitarFret);
            }
            Assert.Equal((1, 0), (conf.GuitarNotes[conf.GetMinFret(64)].GuitarString, conf.GuitarNotes[conf.GetMinFret(64)].GuitarFret));
            // A note with no entry gives GuitarNotes.Length, one past the last index.
            Assert.Equal(conf.GuitarNotes.Length, conf.GetMinFret(39));
            // In any order of the notes.
            conf.GuitarNotes = Enumerable.Reverse(conf.GuitarNotes).ToArray();
            Assert.Equal((1, 0), (conf.GuitarNotes[conf.GetMinFret(64)].GuitarString, conf.GuitarNotes[conf.GetMinFret(64)].GuitarFret));
        }
    }
}

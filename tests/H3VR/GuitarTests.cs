/*
 * Tests a guitar mod: its plug-in's Awake, and four scripts that drive AudioSource playback,
 * volume and pitch from transform angles, a slide position and trigger contacts. Turned and Turn
 * from SceneTest give each script a rotated object to read. Engine.Step advances one frame, and a
 * contact is simulated with SendMessage("OnTriggerEnter", collider).
 */
using System.IO;
using System.Linq;
using System.Reflection;
using DalbeTia.Guitar;
using FistVR;
using PrineRen;
using UnityEngine;
using Xunit;

namespace Tests.H3VR
{
    public class GuitarTests : SceneTest
    {
        [Fact]
        public void PluginAwakeKeepsLoggerAndRegistersGuitarBundleFromItsFolder()
        {
            // Adding the component runs Awake, which must register exactly one direct load; Single
            // depends on SceneTest clearing DirectLoads first.
            new GameObject("plugin").AddComponent<GuitarPlugin>();

            var load = OtherLoader.OtherLoader.DirectLoads.Single();
            var folder = Path.GetDirectoryName(typeof(GuitarPlugin).Assembly.Location);
            // The bundle is the file "guitar" beside the plug-in's assembly, under the GUID
            // DalbeTia.Guitar.
            Assert.Equal(("DalbeTia.Guitar", "guitar", Path.Combine(folder, "guitar")), (load.Guid, load.Bundle, load.Path));
            // Logger is private and static, so it is read by reflection.
            Assert.NotNull(typeof(GuitarPlugin).GetField("Logger", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }

        [Fact]
        public void LeverPausesSongAt25DegreesAndSlapResumesIt()
        {
            var song = Add<AudioSource>();
            song.Play();
            var script = Add<guitarscript>();
            script.song = song;
            script.reset = Turned(30);
            // The lever starts at 30 degrees; one frame must bring it to 25, pause the song, show
            // resetvolume and set the volume to 0.6.
            script.resetvolume = Turned(10);

            Engine.Step();
            Assert.Equal(25, script.reset.transform.localEulerAngles.x, 3);
            Assert.False(song.isPlaying);
            Assert.True(script.resetvolume.activeSelf);
            Assert.Equal(0.6f, song.volume, 3);

            // After a slap, the first frame returns the lever to 0, and only the next frame
            // resumes the song at volume 1, so two steps are needed.
            script.SendMessage("OnTriggerEnter", Add<BoxCollider>());
            Engine.Step();
            Assert.Equal(0, script.reset.transform.localEulerAngles.x, 3);
            Engine.Step();
            Assert.True(song.isPlaying);
            Assert.Equal(1, song.volume, 3);
        }

        [Fact]
        public void ResetPrimesSongBelow45AndStopsItAbove_OncePerCrossing()
        {
            var song = Add<AudioSource>();
            var script = Add<guitarreset>();
            script.song = song;
            script.rot = Turned(0);

            // At 0 degrees, below 45, the song is left paused rather than stopped, so UnPause can
            // start it.
            Engine.Step();
            Assert.False(song.isPlaying);
            song.UnPause();
            // A second frame at the same angle must not pause the song again: the script acts once
            // per crossing.
            Engine.Step();
            Assert.True(song.isPlaying);

            // Above 45 the song is stopped, so UnPause has no effect.
            Turn(script.rot, 60);
            Engine.Step();
            song.UnPause();
            Assert.False(song.isPlaying);
        }

        [Fact]
        public void SlapPitchFollowsSlideZ()
        {
            var script = Add<guitarslap>();
            script.asa1 = Add<AudioSource>();
            script.asa2 = Add<AudioSource>();
            script.slide = new GameObject("slide");
            // The slide's local z becomes both sources' pitch: z 1.5 gives 1.5 on each.
            script.slide.transform.localPosition = new Vector3(0, 0, 1.5f);

            Engine.Step();
            Assert.Equal((1.5f, 1.5f), (script.asa1.pitch, script.asa2.pitch));
        }

        [Fact]
        public void ScriptedTunePlaysTippedHoldNotesInOrderAndRewindsOnZero()
        {
            var script = Add<guitarslap2>();
            script.cols = Add<SphereCollider>();
            script.foregrip = new GameObject("foregrip");
            script.pos = new GameObject("pos").transform;
            // Each AudioEvent is a new object, because played entries are mapped back to clip
            // indices by reference.
            script.clips = Enumerable.Range(0, 6).Select(_ => new AudioEvent()).ToArray();
            script.notes1 = new[] { 3, 5, 0 };
            script.hold1 = Turned(60);
            script.hold2 = Turned(0);
            script.hold3 = Turned(0);
            script.hold4 = Turned(0);
            var touch = Add<BoxCollider>();

            // Three contacts with hold1 tipped to 60 move foregrip to z 3 and play clips 3, 5 and
            // 3.
            for (int i = 0; i < 3; i++) script.SendMessage("OnTriggerEnter", touch);
            Assert.Equal(3, script.foregrip.transform.localPosition.z);
            Turn(script.hold1, 0);
            // With hold1 level, one more contact plays clip 0 and sets start back to 0.
            script.SendMessage("OnTriggerEnter", touch);

            Assert.Equal(new[] { 3, 5, 3, 0 }, SM.Played.Select(p => System.Array.IndexOf(script.clips, p.Key)));
            Assert.Equal(0, script.start);
        }
    }
}

using System.Collections.Generic;
using System.IO;
using NAudio.Wave;

namespace GuitarMod.Core
{
    /// <summary>
    /// Keeps the music folder's track list and the current track, and plays it through NAudio at
    /// the settings' volume.
    /// </summary>
    public class MusicPlayer
    {
        private readonly FileManager _fileManager;
        private readonly GuitarSettings _settings;
        private List<string> _tracks = new List<string>();
        private int _currentTrack;
        private AudioFileReader _reader;
        private WaveOutEvent _output;

        public MusicPlayer(FileManager fileManager, GuitarSettings settings)
        {
            _fileManager = fileManager;
            _settings = settings;
        }

        /// <summary>Rescans the music folder; the current track stays current while its file is still there, else the first track is.</summary>
        public void LoadMusicFiles()
        {
            string current = _currentTrack < _tracks.Count ? _tracks[_currentTrack] : null;
            _tracks = _fileManager.GetMusicFiles();
            _currentTrack = System.Math.Max(0, _tracks.IndexOf(current));
        }

        public int GetTrackCount() => _tracks.Count;

        public int GetCurrentTrackIndex() => _currentTrack;

        public string GetCurrentTrackName() =>
            _tracks.Count == 0 ? "None" : Path.GetFileNameWithoutExtension(_tracks[_currentTrack]);

        /// <summary>Makes the track current; music that is playing switches to it.</summary>
        public void SelectTrack(int index)
        {
            _currentTrack = index;
            if (_output != null) Play();
        }

        /// <summary>Plays the current track from its start; with no tracks there is nothing to play.</summary>
        public void Play()
        {
            Stop();
            if (_tracks.Count == 0) return;
            _reader = new AudioFileReader(_tracks[_currentTrack]) { Volume = _settings.Volume };
            _output = new WaveOutEvent();
            _output.Init(_reader);
            _output.Play();
        }

        public void Stop()
        {
            _output?.Stop();
            _output?.Dispose();
            _output = null;
            _reader?.Dispose();
            _reader = null;
        }

        public void SetVolume(float volume)
        {
            if (_reader != null) _reader.Volume = volume;
        }
    }
}

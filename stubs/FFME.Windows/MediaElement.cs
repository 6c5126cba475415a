// Stand-in for FFME (Unosquare.FFME): a media element over WPF's own MediaElement.
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Unosquare.FFME.Common;

namespace Unosquare.FFME.Common
{
    public enum MediaPlaybackState
    {
        Close,
        Play,
        Manual,
        Pause,
        Stop
    }
}

namespace Unosquare.FFME
{
    public class MediaElement : UserControl
    {
        private readonly System.Windows.Controls.MediaElement player = new System.Windows.Controls.MediaElement
        {
            LoadedBehavior = System.Windows.Controls.MediaState.Manual,
            UnloadedBehavior = System.Windows.Controls.MediaState.Manual,
            ScrubbingEnabled = true
        };

        public MediaElement()
        {
            Content = player;
            player.MediaEnded += (s, e) => MediaState = MediaPlaybackState.Stop;
            player.MediaFailed += (s, e) => { IsOpen = false; MediaState = MediaPlaybackState.Close; };
        }

        public bool IsOpen { get; private set; }

        public bool IsPlaying => MediaState == MediaPlaybackState.Play;

        public MediaPlaybackState MediaState { get; private set; } = MediaPlaybackState.Close;

        public Task Open(Uri uri)
        {
            var opened = new TaskCompletionSource<bool>();
            RoutedEventHandler onOpened = null;
            onOpened = (s, e) => { player.MediaOpened -= onOpened; opened.TrySetResult(true); };
            player.MediaOpened += onOpened;
            player.Source = uri;
            // Pausing at the start shows the first frame.
            player.Pause();
            IsOpen = true;
            MediaState = MediaPlaybackState.Pause;
            return opened.Task;
        }

        public Task Play()
        {
            player.Play();
            MediaState = MediaPlaybackState.Play;
            return Task.CompletedTask;
        }

        public Task Pause()
        {
            player.Pause();
            MediaState = MediaPlaybackState.Pause;
            return Task.CompletedTask;
        }

        public Task Stop()
        {
            player.Stop();
            MediaState = MediaPlaybackState.Stop;
            return Task.CompletedTask;
        }

        public Task Seek(TimeSpan position)
        {
            player.Position = position;
            return Task.CompletedTask;
        }
    }
}

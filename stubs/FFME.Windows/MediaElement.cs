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

        /// <summary>
        /// Opens the media and shows its first frame; may be called from any thread.
        /// </summary>
        public Task Open(Uri uri)
        {
            var opened = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Dispatcher.Invoke(() =>
            {
                RoutedEventHandler onOpened = null;
                EventHandler<ExceptionRoutedEventArgs> onFailed = null;
                onOpened = (s, e) => { player.MediaOpened -= onOpened; player.MediaFailed -= onFailed; opened.TrySetResult(true); };
                onFailed = (s, e) => { player.MediaOpened -= onOpened; player.MediaFailed -= onFailed; opened.TrySetException(e.ErrorException); };
                player.MediaOpened += onOpened;
                player.MediaFailed += onFailed;
                player.Source = uri;
                // Pausing at the start shows the first frame.
                player.Pause();
                IsOpen = true;
                MediaState = MediaPlaybackState.Pause;
            });
            return opened.Task;
        }

        public Task Play() => Run(MediaPlaybackState.Play, player.Play);

        public Task Pause() => Run(MediaPlaybackState.Pause, player.Pause);

        public Task Stop() => Run(MediaPlaybackState.Stop, player.Stop);

        public Task Close() => Run(MediaPlaybackState.Close, () => { player.Close(); IsOpen = false; });

        public Task Seek(TimeSpan position)
        {
            Dispatcher.Invoke(() => player.Position = position);
            return Task.CompletedTask;
        }

        private Task Run(MediaPlaybackState state, Action action)
        {
            Dispatcher.Invoke(() =>
            {
                action();
                MediaState = state;
            });
            return Task.CompletedTask;
        }
    }
}

// Stand-in for FFME (Unosquare.FFME): library settings and the FFmpeg load check.
using System;
using System.IO;
using System.Threading.Tasks;

namespace FFmpeg.AutoGen
{
    /// <summary>Which FFmpeg libraries to load.</summary>
    public static class FFmpegLoadMode
    {
        public const int FullFeatures = 0x7F;
    }
}

namespace Unosquare.FFME
{
    public static class Library
    {
        public static string FFmpegDirectory { get; set; }

        public static int FFmpegLoadModeFlags { get; set; }

        public static bool EnableWpfMultiThreadedVideo { get; set; }

        /// <summary>
        /// Checks that the FFmpeg folder holds the ffmpeg and ffprobe programs; playback itself
        /// runs on WPF's media element.
        /// </summary>
        public static Task LoadFFmpegAsync()
        {
            return Task.Run(() =>
            {
                foreach (var name in new[] { "ffmpeg", "ffprobe" })
                {
                    if (!File.Exists(Path.Combine(FFmpegDirectory ?? string.Empty, name + ".exe")) && !File.Exists(Path.Combine(FFmpegDirectory ?? string.Empty, name)))
                    {
                        throw new FileNotFoundException($"{name} not found in {FFmpegDirectory}");
                    }
                }
            });
        }
    }
}

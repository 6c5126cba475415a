// Stand-in for FFMediaToolkit: opening a video and reading frames, handed on to FFMpegCore.
using System;
using System.Drawing;
using System.IO;
using FFMediaToolkit.Graphics;
using FFMpegCore;
using FFMpegCore.Pipes;

namespace FFMediaToolkit
{
    public static class FFmpegLoader
    {
        /// <summary>Folder of the ffmpeg and ffprobe programs.</summary>
        public static string FFmpegPath { get; set; }

        internal static FFOptions Options => string.IsNullOrEmpty(FFmpegPath) ? GlobalFFOptions.Current : new FFOptions { BinaryFolder = FFmpegPath };
    }
}

namespace FFMediaToolkit.Graphics
{
    public enum ImagePixelFormat
    {
        Bgr24
    }

    /// <summary>A decoded frame: rows of pixels in PixelFormat, Stride bytes apart.</summary>
    public readonly ref struct ImageData
    {
        public ImageData(ReadOnlySpan<byte> data, ImagePixelFormat pixelFormat, Size imageSize)
        {
            Data = data;
            PixelFormat = pixelFormat;
            ImageSize = imageSize;
            Stride = imageSize.Width * 3;
        }

        public ReadOnlySpan<byte> Data { get; }
        public ImagePixelFormat PixelFormat { get; }
        public Size ImageSize { get; }
        public int Stride { get; }
    }
}

namespace FFMediaToolkit.Decoding
{
    public class VideoStreamInfo
    {
        public Size FrameSize { get; internal set; }
        public TimeSpan Duration { get; internal set; }
        public double AvgFrameRate { get; internal set; }
    }

    public class VideoStream
    {
        private readonly string path;

        internal VideoStream(string path, VideoStreamInfo info)
        {
            this.path = path;
            Info = info;
        }

        public VideoStreamInfo Info { get; }

        /// <summary>Decodes frame number <paramref name="frameNumber"/> as Bgr24.</summary>
        public ImageData ReadFrame(int frameNumber)
        {
            // Unlike FFMediaToolkit, which decodes in-process, each call here runs ffmpeg and
            // seeks by time. Frame 60 at 30 fps reads at 2 s, and a zero rate reads from the
            // start.
            var time = Info.AvgFrameRate > 0 ? TimeSpan.FromSeconds(frameNumber / Info.AvgFrameRate) : TimeSpan.Zero;
            using var ms = new MemoryStream();
            FFMpegArguments.FromFileInput(path, false, o => o.Seek(time))
                .OutputToPipe(new StreamPipeSink(ms), o => o.WithFrameOutputCount(1).ForceFormat("rawvideo").WithCustomArgument("-pix_fmt bgr24"))
                .ProcessSynchronously(true, FFmpegLoader.Options);
            var size = Info.FrameSize.Width * Info.FrameSize.Height * 3;
            if (ms.Length < size)
            {
                throw new EndOfStreamException($"Frame {frameNumber} could not be read from {path}");
            }
            return new ImageData(ms.GetBuffer().AsSpan(0, size), ImagePixelFormat.Bgr24, Info.FrameSize);
        }
    }

    public class MediaFile : IDisposable
    {
        private MediaFile(VideoStream video)
        {
            Video = video;
        }

        public VideoStream Video { get; }

        public static MediaFile Open(string path)
        {
            var analysis = FFProbe.Analyse(path, FFmpegLoader.Options);
            var stream = analysis.PrimaryVideoStream ?? throw new InvalidDataException($"No video stream in {path}");
            var info = new VideoStreamInfo
            {
                FrameSize = new Size(stream.Width, stream.Height),
                Duration = stream.Duration > TimeSpan.Zero ? stream.Duration : analysis.Duration,
                AvgFrameRate = stream.AvgFrameRate
            };
            return new MediaFile(new VideoStream(path, info));
        }

        public void Dispose()
        {
        }
    }
}

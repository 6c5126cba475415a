using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using LiteDB;
using OpenCvSharp;
using RemoveWatermark.Util;
using RemoveWatermark.ViewModels;
using Xunit;

namespace RemoveWatermark.Tests
{
    /// <summary>Runs only on x64: OpenCV's native runtime is served for Linux x64 alone.</summary>
    public sealed class X64FactAttribute : FactAttribute
    {
        /// <summary>
        /// Setting Skip in the constructor makes xUnit report the test as skipped instead of
        /// running it.
        /// </summary>
        public X64FactAttribute()
        {
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
            {
                Skip = "No OpenCV native runtime is served for " + RuntimeInformation.ProcessArchitecture;
            }
        }
    }

    public class OutputTests
    {
        [Fact]
        public void TheNameAfterTenCopiesIsTheEleventh()
        {
            var dir = Directory.CreateTempSubdirectory("rw").FullName;
            // The first copy has no number and numbered copies start at 2, so with 2 through 10
            // taken, the next free name is 11.
            File.WriteAllText(Path.Combine(dir, "a -副本.mp4"), "");
            for (int i = 2; i <= 10; i++)
            {
                File.WriteAllText(Path.Combine(dir, $"a -副本({i}).mp4"), "");
            }
            // GetName is private and static, so it is reached by reflection. If it is renamed,
            // getName is null and Invoke throws.
            var getName = typeof(VideoViewModel).GetMethod("GetName", BindingFlags.NonPublic | BindingFlags.Static);

            var name = (string)getName.Invoke(null, new object[] { Path.Combine(dir, "a.mp4") });

            Assert.Equal(Path.Combine(dir, "a -副本(11).mp4"), name);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void TheHistoryKeepsOneRecordPerSourceImage()
        {
            var dir = Directory.CreateTempSubdirectory("rw").FullName;
            var cwd = Directory.GetCurrentDirectory();
            // The test opens "l.db" relative to the current directory, so it moves into the
            // temporary folder first.
            Directory.SetCurrentDirectory(dir);

            Imgdata.AddRecord(new Imgdata { FileName = "a.png", ProjectDir = dir });
            Imgdata.AddRecord(new Imgdata { FileName = "b.png", ProjectDir = dir });
            // A second record for a.png must replace the first. The expected order puts a.png
            // after b.png, so the kept record is newer than b.png's.
            Imgdata.AddRecord(new Imgdata { FileName = "a.png", ProjectDir = dir, OutFile = "a -副本.png" });

            using (var db = new LiteDatabase("l.db"))
            {
                var rows = db.GetCollection<Imgdata>("Imgdata").FindAll().OrderBy(o => o.CreateDate).ToList();
                Assert.Equal(new[] { "b.png", "a.png" }, rows.Select(o => o.FileName));
                Assert.Equal("a -副本.png", rows[1].OutFile);
            }
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(dir, true);
        }

        [X64Fact]
        public void InpaintingFillsTheMaskedAreaFromAroundIt()
        {
            var dir = Directory.CreateTempSubdirectory("rw").FullName;
            using (var img = new Mat(32, 32, MatType.CV_8UC3, new Scalar(40, 120, 200)))
            using (var mask = new Mat(32, 32, MatType.CV_8UC1, Scalar.All(0)))
            {
                // A 6x6 white square covers 13 to 18 on both axes in the image and the mask, so
                // the centre at 16,16 lies inside it.
                img[new Rect(13, 13, 6, 6)].SetTo(Scalar.All(255));
                mask[new Rect(13, 13, 6, 6)].SetTo(Scalar.All(255));
                img.SaveImage(Path.Combine(dir, "img.png"));
                mask.SaveImage(Path.Combine(dir, "make.png"));
            }

            // OpenCV stores Scalar(40, 120, 200) in B, G, R order. The filled centre must land
            // within 5 of each channel.
            using var src = new Mat(Path.Combine(dir, "img.png"), ImreadModes.AnyDepth | ImreadModes.AnyColor);
            // The mask is read as a single grayscale channel.
            using var make = new Mat(Path.Combine(dir, "make.png"), ImreadModes.Grayscale);
            using var dst = ImgUtil.Inpaint(src, make);

            var centre = dst.At<Vec3b>(16, 16);
            Assert.InRange(centre.Item0, 35, 45);
            Assert.InRange(centre.Item1, 115, 125);
            Assert.InRange(centre.Item2, 195, 205);
            // A pixel outside the mask must come out exactly unchanged.
            Assert.Equal(new Vec3b(40, 120, 200), dst.At<Vec3b>(2, 2));
            Directory.Delete(dir, true);
        }
    }
}

/*
 * Runs the built LiveDL.exe in its file modes on tiny clips made by ffmpeg and checks the results
 * with ffprobe; the compress and concat models and the argument parser are also called directly
 * for failure cases. Each test's temporary folder is LiveDL's working directory, so relative
 * command-line paths resolve into it, and the folder is deleted afterwards.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using LiveDL.Entity;
using LiveDL.Enums;
using LiveDL.Models;
using Xunit;

namespace LiveDL.Tests
{
    /// <summary>
    /// ファイル圧縮・結合モードのテスト（ビルドした LiveDL.exe をコマンドラインで起動）とその異常系
    /// </summary>
    public class FileModeTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a separate folder.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// コマンドを実行し、終了コード 0 を確認して標準出力を返します。
        /// </summary>
        internal static string Run(string fileName, string arguments, string workingDirectory = "")
        {
            using (var proc = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = workingDirectory }))
            {
                // Waits at most 120000 ms, two minutes, before failing the test.
                Assert.True(proc.WaitForExit(120000), fileName + " が終了しません");
                Assert.Equal(0, proc.ExitCode);
                return proc.StandardOutput.ReadToEnd().Trim();
            }
        }

        /// <summary>ffprobe で読んだ項目（例: "stream=width,height"）を返します。</summary>
        internal static string Probe(string file, string entries)
        {
            // csv=p=0 prints only the values, separated by commas, so width and height come back
            // as "320,240".
            return Run("ffprobe", String.Format(@"-v error -show_entries {0} -of csv=p=0 ""{1}""", entries, file));
        }

        /// <summary>1秒・320x240 の動画を作ります。</summary>
        private string MakeClip(string name)
        {
            string path = Path.Combine(dir, name);
            // testsrc gives 25 frames of 320x240 video and sine gives a one-second tone; -shortest
            // trims the output to the shorter input, and the file extension picks the container.
            Run("ffmpeg", String.Format(@"-loglevel error -f lavfi -i testsrc=duration=1:size=320x240:rate=25 -f lavfi -i sine=duration=1 -shortest ""{0}""", path));
            return path;
        }

        /// <summary>LiveDL.exe を作業フォルダで起動します（パスは相対で渡す）。</summary>
        private void RunLiveDL(string arguments)
        {
            Run(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LiveDL.exe"), arguments, dir);
        }

        [Fact]
        public void FileCompress_Rotate90_TurnsClipAndRemovesSource()
        {
            string source = MakeClip("a.mp4");
            // A 90-degree turn swaps the dimensions from 320x240 to 240,320, and the source is
            // expected to be removed.
            RunLiveDL("FileCompress Rotate90 b.mp4 a.mp4");
            Assert.Equal("240,320", Probe(Path.Combine(dir, "b.mp4"), "stream=width,height"));
            Assert.False(File.Exists(source));
        }

        [Fact]
        public void FileConcat_JoinsSourcesAndRemovesThem()
        {
            string a = MakeClip("a.mp4"), b = MakeClip("b.mp4");
            // FileConcat doesn't parse the rotation slot, so "-" is accepted there; two one-second
            // clips should total about two seconds.
            RunLiveDL("FileConcat - out.mp4 a.mp4 b.mp4");
            Assert.InRange(Double.Parse(Probe(Path.Combine(dir, "out.mp4"), "format=duration"), CultureInfo.InvariantCulture), 1.9, 2.2);
            Assert.False(File.Exists(a) || File.Exists(b));
        }

        [Fact]
        public void FileConcatAndCompress_LeavesOneJoinedFile()
        {
            MakeClip("a.mkv");
            MakeClip("b.mp4");  // 結合先と同じ拡張子の SOURCE
            // Lowercase names test case-insensitive parsing; only out.mp4 may remain, so no source
            // or intermediate file can be left behind.
            RunLiveDL("fileconcatandcompress rotate0 out.mp4 a.mkv b.mp4");
            Assert.Equal(new[] { "out.mp4" }, Directory.GetFiles(dir).Select(Path.GetFileName));
            Assert.InRange(Double.Parse(Probe(Path.Combine(dir, "out.mp4"), "format=duration"), CultureInfo.InvariantCulture), 1.9, 2.2);
        }

        [Fact]
        public void Compress_RejectsEmptyPathAndMissingSource()
        {
            Assert.Throws<ArgumentNullException>(() => new FileCompressModel().Compress("", Path.Combine(dir, "b.mp4"), Rotation.Rotate0));
            Assert.Throws<ArgumentNullException>(() => new FileCompressModel().Compress(MakeClip("a.mp4"), null, Rotation.Rotate0));
            Assert.Throws<FileNotFoundException>(() => new FileCompressModel().Compress(Path.Combine(dir, "none.mp4"), Path.Combine(dir, "b.mp4"), Rotation.Rotate0));
        }

        [Fact]
        public void FfmpegFailure_ThrowsAndKeepsSources()
        {
            string notVideo = Path.Combine(dir, "a.mp4");
            File.WriteAllText(notVideo, "not a video");
            // A text file with a video extension makes ffmpeg fail; both models must report this
            // as ApplicationException and leave the input in place.
            Assert.Throws<ApplicationException>(() => new FileCompressModel().Compress(notVideo, Path.Combine(dir, "b.mp4"), Rotation.Rotate0));
            Assert.Throws<ApplicationException>(() => new FileConcatModel().ConcatVideoFile(Path.Combine(dir, "out.mp4"), new[] { notVideo }));
            Assert.True(File.Exists(notVideo));
        }

        [Fact]
        public void TooFewArguments_Throws()
        {
            // Three arguments leave no source, one short of the minimum of four.
            Assert.Throws<ApplicationException>(() => StartupArgument.CreateStartupArgument(new[] { "FileCompress", "Rotate0", "out.mp4" }));
        }
    }
}

/*
 * Re-encodes a downloaded video with FFmpeg, optionally rotating it, and deletes the source only
 * after a successful run. Compress checks its inputs, then builds one argument string from the
 * rotation part and the codec part, runs ffmpeg, waits for it and throws on a nonzero exit code.
 * The codec part comes from a separate ffmpeg run that only reads the input's stream description
 * from standard error. That probe is skipped when the source and destination extensions differ,
 * which leaves codec choice to ffmpeg.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using LiveDL.Enums;

namespace LiveDL.Models
{
    /// <summary>
    /// ツイキャスからダウンロードしたファイルのサイズを圧縮するモデル
    /// </summary>
    /// <remarks>
    /// ツイキャスでは avc1 という映像コーデックが使用されています。
    /// このコーデックはエラー耐性が強い代わりにファイルサイズがかなり大きくなります。
    /// また画像の回転がクリップ時に加わっていない場合、再生時に縦画面となるなど
    /// 切った動画を配布するときには不便が生じます。
    /// これらを解決するために、FFMpegを利用してコーデック変更と画像回転を行い
    /// ファイルサイズを圧縮しています。
    /// </remarks>
    internal class FileCompressModel : FFmpegModelBase
    {
        /// <summary>
        /// 動画の圧縮を行う
        /// </summary>
        /// <param name="sourceFilePath">変換元動画ファイルのパス</param>
        /// <param name="destFilePath">変換先動画ファイルのパス</param>
        /// <param name="rotation">被写体の回転角度</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="sourceFilePath"/> または <paramref name="destFilePath"/> がnullです。</exception>
        /// <exception cref="System.IO.FileNotFoundException">変換元の動画が存在しない</exception>
        /// <exception cref="System.ApplicationException">FFMpegが失敗した（変換元は削除しない）</exception>
        public void Compress(string sourceFilePath, string destFilePath, Rotation rotation)
        {
            // An empty string is rejected here with ArgumentNullException as well as null.
            if (String.IsNullOrEmpty(sourceFilePath)) { throw new ArgumentNullException("sourceFilePath"); }
            if (String.IsNullOrEmpty(destFilePath)) { throw new ArgumentNullException("destFilePath"); }
            if (File.Exists(sourceFilePath) == false) { throw new FileNotFoundException("圧縮元ファイルが存在しません", sourceFilePath); }

            // Each fragment ends with a space so plain concatenation keeps options apart, e.g.
            // a.mp4 to b.mp4 with Rotate90 gives -i "a.mp4" -vf transpose=1 -metadata:s:v:0
            // rotate=0 -vcodec libx264 -pix_fmt yuv420p -crf 10 -acodec copy "b.mp4".
            string argument = String.Format(@"-i ""{0}"" {1}{2}""{3}""", sourceFilePath, CreateRotationArgument(rotation), CreateEncodeCodecArgument(sourceFilePath, destFilePath), destFilePath);
            Logger.Info(String.Format("動画の圧縮処理を開始します。引数={0}", argument));

            using (var proc = FFmpegModelBase.CreateFfmpegProccess(argument))
            {
                proc.Start();
                // ExitCode can only be read once the process has exited, so the wait must come
                // first.
                proc.WaitForExit();
                if (proc.ExitCode != 0) { throw new ApplicationException(String.Format("動画の圧縮に失敗しました。FFMpeg result={0}", proc.ExitCode)); }
                // Reached only on exit code 0, so a failed conversion keeps the source file.
                File.Delete(sourceFilePath);    // ソースファイルを削除する
                Logger.Info("ファイルの圧縮処理が完了しました。");
            }
        }

        /// <summary>
        /// 被写体の回転を指示するコマンド文字列を生成します。
        /// </summary>
        private string CreateRotationArgument(Rotation rotation)
        {
            switch (rotation)
            {
                case Rotation.Rotate0:
                    return String.Empty;
                case Rotation.Rotate90:
                    // transpose=1 turns the picture 90 degrees clockwise and transpose=2
                    // counterclockwise, and the rotate tag is reset to 0 so players do not turn it
                    // again.
                    return "-vf transpose=1 -metadata:s:v:0 rotate=0 ";
                case Rotation.Rotate270:
                    return "-vf transpose=2 -metadata:s:v:0 rotate=0 ";
                // Any other value leaves the picture unrotated.
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// 圧縮に使用するコーデック指定の文字列を生成します。
        /// </summary>
        private string CreateEncodeCodecArgument(string inputFile, string destFile)
        {
            // The comparison ignores case, so .MP4 and .mp4 count as the same and the probe still
            // runs.
            if (!Path.GetExtension(inputFile).Equals(Path.GetExtension(destFile), StringComparison.InvariantCultureIgnoreCase)) { return String.Empty; }

            // This run has no output file, and its exit code is never read; only the stream
            // listing it prints to standard error is used.
            using (var proc = FFmpegModelBase.CreateFfmpegProccess(String.Format(@"-i ""{0}""", inputFile), redirectError: true))
            {
                proc.Start();
                // ReadToEnd blocks until ffmpeg closes standard error, and splitting on both CR
                // and LF leaves empty entries that the filter below ignores.
                string[] infos = proc.StandardError.ReadToEnd().Split('\n', '\r');
                return GetVideoCodec(infos) + "-acodec copy ";
            }
        }

        /// <summary>
        /// ファイル内からビデオストリームのコーデック変換行を取得します。
        /// </summary>
        /// <param name="infos">ファイルメタ情報</param>
        private string GetVideoCodec(IEnumerable<string> infos)
        {
            // Picks the first line containing both "video:" and "stream" in any case, such as a
            // line of the form Stream #0:0: Video: h264 ....
            var targetCodec = (from i in infos where i.IndexOf("video:", StringComparison.InvariantCultureIgnoreCase) >= 0 select i)
                            .Where(i => i.IndexOf("stream", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            .FirstOrDefault();
            
            // With no video stream line only "-acodec copy " is added, so ffmpeg chooses the video
            // codec itself.
            if (String.IsNullOrEmpty(targetCodec)) { return String.Empty; }
            if (targetCodec.IndexOf("h.264", StringComparison.InvariantCultureIgnoreCase) >= 0 ) { return "-vcodec libx264 -pix_fmt yuv420p -crf 10 "; }
            if (targetCodec.IndexOf("h264", StringComparison.InvariantCultureIgnoreCase) >= 0 )  { return "-vcodec libx264 -pix_fmt yuv420p -crf 10 "; }

            return "-vcodec libx264 -pix_fmt yuv420p -crf 10 "; 
        }
    }
}

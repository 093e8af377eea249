/*
 * Records a stream page by running yt-dlp into the configured save folder and throws
 * ApplicationException on a nonzero exit code. Record saves an .mp4 directly. Subclasses that need
 * re-encoding call RecordAndCompress, which records to .ts and converts that file into an .mp4
 * beside it.
 */
using System;
using System.IO;
using LiveDL.Entity;
using LiveDL.Enums;

namespace LiveDL.Models.RecordModel
{
    /// <summary>
    /// yt-dlp で配信を録画するモデルの基底クラス
    /// </summary>
    /// <remarks>
    /// 配信ページからストリームを探す処理はサイトごとに異なるため、それらのサイトに対応した yt-dlp に任せています。
    /// </remarks>
    internal abstract class StreamingModelBase : IStreaming
    {
        private readonly string url;
        private readonly Configuration conf;

        /// <param name="url">配信ページのURL</param>
        /// <param name="conf">設定</param>
        protected StreamingModelBase(string url, Configuration conf)
        {
            this.url = url;
            this.conf = conf;
        }

        /// <inheritdoc/>
        public virtual string Record()
        {
            return Download(".mp4");
        }

        /// <summary>
        /// 配信を保存先フォルダに「サイトのクラス名_開始時刻」の名前で録画し、ファイルのパスを返します。
        /// </summary>
        /// <exception cref="System.ApplicationException">yt-dlp が失敗した</exception>
        protected string Download(string extension)
        {
            // For Twitch the name is "Twitch_" plus an eight-digit local date and a six-digit
            // time; GetFullPath anchors a relative SaveDirectory to the current directory.
            string file = Path.GetFullPath(Path.Combine(conf.SaveDirectory, GetType().Name + DateTime.Now.ToString("_yyyyMMdd_HHmmss") + extension));
            // The output path and the URL are both quoted, so paths with spaces stay single
            // arguments.
            int result = FFmpegModelBase.Execute(FFmpegModelBase.CreateProcess("yt-dlp", String.Format(@"-o ""{0}"" ""{1}""", file, url)));
            if (result != 0) { throw new ApplicationException(String.Format("録画に失敗しました。yt-dlp result={0}", result)); }
            return file;
        }

        /// <summary>
        /// 配信を .ts に録画してから FileCompressModel で .mp4 に圧縮し、そのパスを返します。
        /// </summary>
        protected string RecordAndCompress(Rotation rotation)
        {
            string source = Download(".ts");
            // The .mp4 keeps the .ts file's base name, so the two files differ only in extension.
            string dest = Path.ChangeExtension(source, ".mp4");
            new FileCompressModel().Compress(source, dest, rotation);
            return dest;
        }
    }
}

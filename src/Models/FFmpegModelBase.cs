/*
 * Builds and runs external command-line processes, ffmpeg and the yt-dlp used by the recording
 * models, with no window and optionally with standard error captured. CreateProcess returns an
 * unstarted process, and the static Execute starts it, waits for it and disposes it. The instance
 * Execute combines both steps for ffmpeg, and GetTempFilePath gives subclasses unique scratch file
 * names.
 */
using System;
using System.Diagnostics;
using System.IO;
using NLog;

namespace LiveDL.Models
{
    /// <summary>
    /// FFMpegを利用するモデルの基底クラス
    /// </summary>
    internal abstract class FFmpegModelBase
    {
        //ロガー
        protected static Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// FFMpegを実行するプロセスを生成します（未開始）。
        /// </summary>
        /// <param name="argument">FFMpegの引数</param>
        /// <param name="redirectError">標準エラーをリダイレクトするか</param>
        public static Process CreateFfmpegProccess(string argument, bool redirectError = false)
        {
            return CreateProcess("ffmpeg", argument, redirectError);
        }

        /// <summary>
        /// 外部コマンドを実行するプロセスを生成します（未開始）。
        /// exe と同じフォルダに command.exe があればそれを、なければ PATH 上の command を使用します。
        /// </summary>
        internal static Process CreateProcess(string command, string argument, bool redirectError = false)
        {
            string besideExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, command + ".exe");
            // UseShellExecute must be false for standard error to be redirected.
            return new Process
            {
                StartInfo = new ProcessStartInfo(File.Exists(besideExe) ? besideExe : command, argument)
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = redirectError,
                }
            };
        }

        /// <summary>
        /// 外部コマンドを終了まで実行し、終了コードを返します。
        /// リダイレクトした標準エラーは最後まで読み取り、Debug でログに出力します。
        /// </summary>
        internal static int Execute(Process proc)
        {
            // The process is disposed on return and on any exception from Start, so a Process
            // object can pass through here only once.
            using (proc)
            {
                proc.Start();
                // Standard error is read to the end before WaitForExit, so a child that writes a
                // lot can't block on a full pipe while this side waits for it to exit.
                if (proc.StartInfo.RedirectStandardError) { Logger.Debug(proc.StandardError.ReadToEnd()); }
                proc.WaitForExit();
                return proc.ExitCode;
            }
        }

        /// <summary>
        /// FFMpegを終了まで実行し、終了コードを返します。
        /// </summary>
        protected int Execute(string argument, bool redirectError = false)
        {
            return Execute(CreateFfmpegProccess(argument, redirectError));
        }

        /// <summary>
        /// 一時フォルダ内に、指定した拡張子の新しいファイルパスを生成します。
        /// </summary>
        /// <param name="extension">拡張子（例: ".txt"）</param>
        protected string GetTempFilePath(string extension)
        {
            // The "N" format gives 32 hex digits without hyphens, so each call yields a new name.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }
    }
}

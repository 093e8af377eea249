/*
 * Starts the program in one of four modes parsed from the command line: the main window,
 * compressing one video, joining several, or compressing each file and then joining the results.
 * Exceptions that escape a mode on the main thread land in Main's catch blocks, which log them and
 * show a message box. Exceptions raised in the UI message loop or on other threads go instead to
 * ApplicationExitForExceptionHandling, which logs them as fatal, shows a message and exits the
 * application.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Windows.Forms;
using LiveDL.Entity;
using LiveDL.Enums;
using LiveDL.Models;
using LiveDL.Views;
using NLog;

namespace LiveDL
{
    /// <summary>
    /// アプリケーションのエントリーポイント
    /// </summary>
    internal static class Program
    {
        //ロガー
        private static Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// アプリケーション エントリ ポイント。
        /// </summary>
        [STAThread]
        private static void Main(string[] arguments)
        {
            try {
                Logger.Info("アプリケーションを起動します");

                // Registered before any mode runs, so an exception on any thread that nothing else
                // catches is still logged and reported.
                AppDomain.CurrentDomain.UnhandledException += (sender, args) => ApplicationExitForExceptionHandling((Exception)args.ExceptionObject);
                // UI-thread exceptions raised inside Application.Run come here instead of reaching
                // the catch blocks in Main.
                Application.ThreadException += (sender, args) => ApplicationExitForExceptionHandling(args.Exception);

                // Both calls must run before the first window is created, because
                // SetCompatibleTextRenderingDefault throws InvalidOperationException once a window
                // exists.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Replaces the process-wide protocol set used by ServicePointManager-based
                // connections such as HttpWebRequest, allowing only TLS 1.0, 1.1 and 1.2.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                       | SecurityProtocolType.Tls11
                                                       | SecurityProtocolType.Tls12;

                // Mode alone picks the branch below, and the paths, file names and rotation it
                // carries are read only by the file modes.
                var startupArgument = StartupArgument.CreateStartupArgument(arguments);

                switch (startupArgument.Mode) {
                    case ApplicationMode.Normal:
                        Logger.Info("通常起動します");
                        Application.Run(new MainView());
                        break;
                    case ApplicationMode.FileCompress:
                        Logger.Info("ファイル圧縮モードで起動します");
                        // Runs without a message loop, so Main returns and the process ends once
                        // compression finishes.
                        new FileCompressModel().Compress(startupArgument.SourceFilePath, startupArgument.DestFilePath, startupArgument.Rotation);
                        break;
                    case ApplicationMode.FileConcat:
                        Logger.Info("ファイル結合モードで起動します");
                        new FileConcatModel().ConcatVideoFile(startupArgument.DestFilePath, startupArgument.ConcatFileNames);
                        break;
                    case ApplicationMode.FileConcatAndCompress:
                        Logger.Info("圧縮モード&結合モードで起動します");
                        // Each source gets a temp output path with the destination's extension added,
                        // e.g. "a.flv" with dest "out.mp4" becomes "a.flv.mp4", so it never equals the
                        // source. ToDictionary throws on duplicate source names.
                        var tmpFiles = startupArgument.ConcatFileNames.ToDictionary(i => i, i => i + Path.GetExtension(startupArgument.DestFilePath)).ToList();
                        var compModel = new FileCompressModel();
                        // Compress deletes each source only after ffmpeg succeeds, so a failed
                        // compression throws with its own source kept and nothing joined; the
                        // sources compressed before it are already replaced by their outputs.
                        tmpFiles.ForEach(i => compModel.Compress(i.Key, i.Value, startupArgument.Rotation));
                        // 一時ファイルの削除
                        tmpFiles.ForEach(i => File.Delete(i.Key));
                        // 一時ファイルの結合
                        new FileConcatModel().ConcatVideoFile(startupArgument.DestFilePath, tmpFiles.Select(i => i.Value));
                        break;
                    default:
                        // An unknown mode falls through to the general catch below, where it is
                        // logged as fatal and reported as an unknown error.
                        throw new NotImplementedException($"Mode={startupArgument.Mode}");
                }

                Logger.Info("アプリケーションが終了されました");
            } catch (AuthenticationException ex) {
                Logger.Error(ex);
                MessageBox.Show($"認証エラーが発生しました。{Environment.NewLine}" + ex.Message, "LiveDL", MessageBoxButtons.OK, MessageBoxIcon.Error);
            } catch (ApplicationException ex) {
                // An ApplicationException is logged at Error level, unlike the Fatal level used by
                // the catch-all below.
                Logger.Error(ex);
                MessageBox.Show($"エラーが発生しました。{Environment.NewLine}Message:" + ex.Message, "LiveDL", MessageBoxButtons.OK, MessageBoxIcon.Error);
            } catch (Exception ex) {
                Logger.Fatal(ex);
                MessageBox.Show($"不明なエラーが発生しました。{Environment.NewLine}Message:" + ex.Message, "LiveDL", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 中断ハンドラ
        /// </summary>
        /// <param name="ex"></param>
        private static void ApplicationExitForExceptionHandling(Exception ex)
        {
            // Always logs at Fatal, whatever the exception type, unlike the catch blocks in Main.
            Logger.Fatal(ex);
            if (ex is AuthenticationException) {
                MessageBox.Show($"認証エラーが発生しました。{Environment.NewLine}" + ex.Message, "LiveDL", MessageBoxButtons.OK, MessageBoxIcon.Error);
            } else {
                MessageBox.Show($"不明なエラーが発生しました。{Environment.NewLine}Message:" + ex.Message, "LiveDL", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Closes all windows and stops the message loop so that Application.Run can return.
            Application.Exit();
        }
    }
}

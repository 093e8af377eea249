/*
 * Parses command-line arguments into a startup mode, a rotation and absolute file paths: the first
 * argument picks the mode, the second the rotation, the third the destination, and all later ones
 * are sources.
 */
using System;
using System.IO;
using System.Linq;
using LiveDL.Enums;

namespace LiveDL.Entity
{
    /// <summary>
    /// 起動引数
    /// </summary>
    /// <remarks>
    /// 引数なしは通常起動、それ以外は LiveDL.exe MODE ROTATION DEST SOURCE... の形式です。
    /// ffmpeg の結合リストは相対パスをリストファイルの位置から解決するため、パスは絶対パスにします。
    /// </remarks>
    internal class StartupArgument
    {
        /// <summary>起動モード</summary>
        public ApplicationMode Mode { get; private set; }

        /// <summary>被写体の回転角度（ファイル結合モードでは無視）</summary>
        public Rotation Rotation { get; private set; }

        /// <summary>変換先動画ファイルのパス</summary>
        public string DestFilePath { get; private set; }

        /// <summary>変換元動画ファイルのパス（先頭の SOURCE）</summary>
        public string SourceFilePath => ConcatFileNames[0];

        /// <summary>結合対象動画ファイルのパス（すべての SOURCE）</summary>
        public string[] ConcatFileNames { get; private set; }

        /// <summary>
        /// コマンドライン引数から起動引数を生成します。
        /// </summary>
        /// <exception cref="System.ApplicationException">引数が不足しています。</exception>
        public static StartupArgument CreateStartupArgument(string[] arguments)
        {
            // With no arguments only Mode is set, so ConcatFileNames stays null and SourceFilePath
            // must not be read in Normal mode.
            if (arguments.Length == 0) { return new StartupArgument { Mode = ApplicationMode.Normal }; }
            if (arguments.Length < 4) { throw new ApplicationException("引数が不足しています。LiveDL.exe MODE ROTATION DEST SOURCE..."); }

            // Names match case-insensitively, so "fileconcatandcompress" is accepted; an unknown
            // name makes Enum.Parse throw.
            var mode = (ApplicationMode)Enum.Parse(typeof(ApplicationMode), arguments[0], true);
            // FileConcat never parses the rotation argument, so any text such as "-" is accepted
            // there; relative paths resolve against the current directory.
            return new StartupArgument
            {
                Mode = mode,
                Rotation = mode == ApplicationMode.FileConcat ? Rotation.Rotate0 : (Rotation)Enum.Parse(typeof(Rotation), arguments[1], true),
                DestFilePath = Path.GetFullPath(arguments[2]),
                ConcatFileNames = arguments.Skip(3).Select(Path.GetFullPath).ToArray(),
            };
        }
    }
}

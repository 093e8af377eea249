/*
 * Joins several videos into one with FFmpeg's concat demuxer and stream copy, so nothing is
 * re-encoded. A list file is written to a temporary path, ffmpeg reads it and overwrites the
 * destination. On exit code 0 the list and every source file are deleted; otherwise an exception
 * is thrown and both are kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LiveDL.Models
{
    /// <summary>
    /// 動画ファイル結合のモデル
    /// </summary>
    internal class FileConcatModel : FFmpegModelBase
    {
        /// <summary>
        /// 動画ファイルを結合します。
        /// </summary>
        /// <param name="destFileName">生成する動画のパス</param>
        /// <param name="sourceFiles">結合対象動画のパス</param>
        public void ConcatVideoFile(string destFileName, IEnumerable<string> sourceFiles)
        {
            // 結合用のリストファイル名を生成し、結合対象元のファイルをリストに登録する
            string listFileFullPath = GetTempFilePath(".txt");
            // Each path becomes a quoted list entry with forward slashes, e.g. C:\rec\a.ts becomes
            // file 'C:/rec/a.ts'; -safe 0 below lets these absolute paths be accepted.
            File.WriteAllLines(listFileFullPath, sourceFiles.Select(i => "file '" + i.Replace('\\', '/') + "'"));
            // 結合を実施
            int ffMpegResult = Execute(String.Format(@"-y -f concat -safe 0 -i ""{0}"" -c copy ""{1}""", listFileFullPath, destFileName), redirectError: true);

            if (ffMpegResult == 0)
            {
                Logger.Debug(String.Format("結合対象リストファイルの削除を行います。File={0}", listFileFullPath));
                File.Delete(listFileFullPath);

                Logger.Debug("結合元動画の削除を行います。");
                // sourceFiles is enumerated a second time here, after it was used to write the
                // list.
                sourceFiles.ToList().ForEach(DeleteFiles);

                Logger.Info("ファイル結合は正常に終了しました。");
            }
            else
            {
                // The list file is not deleted on this path.
                throw new ApplicationException(String.Format("ファイル結合に失敗しました。FFMpeg result={0}", ffMpegResult));
            }
        }

        /// <summary>
        /// Errors are logged and swallowed, so one file that cannot be deleted neither stops the
        /// remaining deletions nor fails the join.
        /// </summary>
        private static void DeleteFiles(string file)
        {
            try
            {
                File.Delete(file);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "FileName=" + file);
            }
        }

    }
}

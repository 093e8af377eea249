/*
 * Records Twitcasting streams to .ts, then re-encodes them without rotation into an .mp4 with the
 * same base name and returns that path.
 */
using LiveDL.Entity;
using LiveDL.Enums;

namespace LiveDL.Models.RecordModel
{
    /// <summary>
    /// Twitcasting の録画モデル
    /// </summary>
    internal class Twitcasting : StreamingModelBase
    {
        public Twitcasting(string url, Configuration conf) : base(url, conf) { }

        /// <summary>
        /// 録画後、FileCompressModel でファイルサイズを圧縮します。
        /// </summary>
        public override string Record()
        {
            return RecordAndCompress(Rotation.Rotate0);
        }
    }
}

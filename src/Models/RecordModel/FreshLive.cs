/*
 * Records FreshLive streams with the inherited yt-dlp download into an .mp4.
 */
using LiveDL.Entity;

namespace LiveDL.Models.RecordModel
{
    /// <summary>
    /// FreshLive の録画モデル
    /// </summary>
    internal class FreshLive : StreamingModelBase
    {
        public FreshLive(string url, Configuration conf) : base(url, conf) { }
    }
}

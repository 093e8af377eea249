/*
 * Records ShowRoom streams with the inherited yt-dlp download into an .mp4.
 */
using LiveDL.Entity;

namespace LiveDL.Models.RecordModel
{
    /// <summary>
    /// ShowRoom の録画モデル
    /// </summary>
    internal class ShowRoom : StreamingModelBase
    {
        public ShowRoom(string url, Configuration conf) : base(url, conf) { }
    }
}

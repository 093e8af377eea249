/*
 * Records NicoNico streams with the unchanged base download, saving an .mp4.
 */
using LiveDL.Entity;

namespace LiveDL.Models.RecordModel
{
    /// <summary>
    /// NicoNico の録画モデル
    /// </summary>
    internal class NicoNico : StreamingModelBase
    {
        public NicoNico(string url, Configuration conf) : base(url, conf) { }
    }
}

namespace LiveDL.Models.RecordModel
{
    /// <summary>
    /// 配信の録画モデル
    /// </summary>
    internal interface IStreaming
    {
        /// <summary>
        /// 配信が終わるまで録画し、保存したファイルのパスを返します。
        /// </summary>
        string Record();
    }
}

namespace LiveDL.Enums
{
    /// <summary>
    /// 起動モード
    /// </summary>
    internal enum ApplicationMode
    {
        /// <summary>通常起動（メイン画面）</summary>
        Normal,
        /// <summary>ファイル圧縮</summary>
        FileCompress,
        /// <summary>ファイル結合</summary>
        FileConcat,
        /// <summary>ファイル圧縮＆結合</summary>
        FileConcatAndCompress,
    }
}

namespace LiveDL.Enums
{
    /// <summary>
    /// 被写体の回転角度
    /// </summary>
    internal enum Rotation
    {
        /// <summary>回転なし</summary>
        Rotate0,
        /// <summary>時計回りに90度</summary>
        Rotate90,
        /// <summary>時計回りに270度（反時計回りに90度）</summary>
        Rotate270,
    }
}

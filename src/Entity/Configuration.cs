using System.Configuration;

namespace LiveDL.Entity
{
    /// <summary>
    /// アプリケーション設定
    /// </summary>
    internal class Configuration
    {
        /// <summary>録画ファイルの保存先フォルダ（App.config の SaveDirectory）</summary>
        public string SaveDirectory { get; set; } = ConfigurationManager.AppSettings["SaveDirectory"];
    }
}

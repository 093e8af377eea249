/*
 * Main window where the user picks a site, enters a URL and starts a recording. Each recording
 * runs on a worker task with its own list row, so several can run at once.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using LiveDL.Entity;
using LiveDL.Enums;
using LiveDL.Models.RecordModel;

namespace LiveDL.Views
{
    /// <summary>
    /// メイン画面
    /// </summary>
    internal class MainView : Form
    {
        private readonly Configuration configuration = new Configuration();
        /// <summary>
        /// Bound to the enum values, so SelectedItem is a boxed StreamingSite that the click
        /// handler can cast directly.
        /// </summary>
        private readonly ComboBox siteBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180, DataSource = Enum.GetValues(typeof(StreamingSite)) };
        private readonly TextBox urlBox = new TextBox { Width = 400 };
        private readonly Button recordButton = new Button { Text = "録画" };
        private readonly ListBox recordList = new ListBox { Dock = DockStyle.Fill };

        public MainView()
        {
            Text = "LiveDL";
            Width = 700;
            var inputPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            inputPanel.Controls.AddRange(new Control[] { siteBox, urlBox, recordButton });
            // Docking lays out the last-added control first, so the input panel takes the top and
            // the list fills the space that remains.
            Controls.Add(recordList);
            Controls.Add(inputPanel);
            recordButton.Click += RecordButton_Click;
        }

        /// <summary>
        /// 録画ボタン押下: 録画をバックグラウンドで開始し、終了したら一覧の行を保存先かエラーメッセージに置き換えます。
        /// </summary>
        private void RecordButton_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(urlBox.Text))
            {
                MessageBox.Show("URLを入力してください。", "LiveDL", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var model = RecordingModelFactory.CreateStreamingModel(urlBox.Text, configuration, (StreamingSite)siteBox.SelectedItem);
            int index = recordList.Items.Add("録画中: " + urlBox.Text);
            // The continuation runs on the UI thread because ListBox items may only be changed
            // there; a failure shows the original exception's message rather than the
            // AggregateException wrapper.
            Task.Run(() => model.Record()).ContinueWith(
                task => recordList.Items[index] = task.IsFaulted ? task.Exception.InnerException.Message : task.Result,
                TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}

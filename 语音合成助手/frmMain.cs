/*
 * Main window where text is typed, a voice, rate and pitch are chosen, and the whole text is
 * synthesised into one chosen MP3 file. The constructor installs the SSML template into
 * GlobleManger.ssmlmodle and a progress callback into ReadAloud.CreateAudioState; both are static,
 * so building another form replaces them. Synthesis runs on a worker thread, and progress reaches
 * the label through BeginInvoke.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace 语音合成助手
{
    /// <summary>
    /// 主窗体:输入文本,选择说话人、语速和语调,合成为一个MP3
    /// </summary>
    class frmMain : Form
    {
        /// <summary>
        /// 切分大小
        /// </summary>
        private const int n = 500;

        private TextBox txtContent = new TextBox() { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
        private ComboBox cmbVoice = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
        private TextBox txtRate = new TextBox() { Text = "+0%", Width = 50 };
        private TextBox txtPitch = new TextBox() { Text = "+0%", Width = 50 };
        private Button btnCreate = new Button() { Text = "合成" };
        private Label lblState = new Label() { AutoSize = true };

        public frmMain()
        {
            Text = "语音合成助手";
            Width = 640;
            Height = 480;
            //Azure的SSML模板,由ReadAloud.GetSSML填入说话人、内容、语速和语调
            GlobleManger.ssmlmodle = "<speak version=\"1.0\" xmlns=\"http://www.w3.org/2001/10/synthesis\" xml:lang=\"zh-CN\"><voice name=\"$voice$\"><prosody rate=\"$rate$\" pitch=\"$pitch$\">$content$</prosody></voice></speak>";
            cmbVoice.Items.AddRange(new object[] { "zh-CN-XiaoxiaoNeural", "zh-CN-YunxiNeural", "zh-CN-YunyangNeural", "zh-CN-XiaoyiNeural" });
            // Selecting index 0 with a DropDownList style means cmbVoice.Text is never empty when
            // synthesis starts.
            cmbVoice.SelectedIndex = 0;
            FlowLayoutPanel panel = new FlowLayoutPanel() { Dock = DockStyle.Bottom, AutoSize = true };
            panel.Controls.AddRange(new Control[] { new Label() { Text = "说话人", AutoSize = true }, cmbVoice, new Label() { Text = "语速", AutoSize = true }, txtRate,
                new Label() { Text = "语调", AutoSize = true }, txtPitch, btnCreate, lblState });
            Controls.Add(txtContent);
            Controls.Add(panel);
            // Manger runs on a Task.Run worker, so the callback posts the label update to the UI
            // thread instead of touching lblState directly.
            ReadAloud.CreateAudioState = (done, total) => BeginInvoke((Action)(() => lblState.Text = done + "/" + total));
            btnCreate.Click += btnCreate_Click;
        }

        /// <summary>
        /// 选择输出文件后在后台合成,完成后提示结果
        /// </summary>
        private async void btnCreate_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog() { Filter = "MP3|*.mp3" };
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // The inputs are read into locals on the UI thread before Task.Run, because the
            // controls must not be read from the worker.
            string text = txtContent.Text, voice = cmbVoice.Text, rate = txtRate.Text, pitch = txtPitch.Text;
            // The button stays disabled while synthesis runs, so a second click cannot start
            // another job that shares the static callback and template.
            btnCreate.Enabled = false;
            bool ok = await Task.Run(() => ReadAloud.Manger(text, dialog.FileName, voice, n, rate, pitch));
            btnCreate.Enabled = true;
            MessageBox.Show(ok ? "合成成功:" + dialog.FileName : "合成失败");
        }
    }
}

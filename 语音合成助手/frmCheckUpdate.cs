/*
 * Shows a small waiting window that runs Program.GetVer once it appears and takes that result as
 * its DialogResult, which closes the form when it was opened with ShowDialog.
 */
using System.Windows.Forms;

namespace 语音合成助手
{
    /// <summary>
    /// 自动升级窗体,显示后执行版本检查,并以检查结果关闭
    /// </summary>
    class frmCheckUpdate : Form
    {
        public frmCheckUpdate()
        {
            Text = "语音合成助手";
            Width = 300;
            Height = 120;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label() { Text = "正在检查更新...", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
            Shown += (s, e) => DialogResult = Program.GetVer();
        }
    }
}

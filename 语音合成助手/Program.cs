/*
 * Starts the application by running the main window only when the update-check dialog closes with
 * OK. GetVer compares the locally saved version record with the one a WCF service returns for this
 * machine's MAC address. It also copies the server's endpoint and token settings into the shared
 * GlobleManger fields that ReadAloud reads.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.Windows.Forms;
using CommUtils;
using Guna.UI2.WinForms;
using updateData;

namespace 语音合成助手
{
    /// <summary>
    /// 执行入口类
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            //首先打开自动升级,自动升级成功后返回OK,才允许运行主程序
            frmCheckUpdate frm = new frmCheckUpdate();
            // Any other result, including Cancel after an update is launched, ends Main without
            // running frmMain.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                Application.Run(new frmMain());
            }
        }

        /// <summary>
        /// 获取版本序列化好的模型,返回OK才允许运行主程序,开始升级时返回Cancel
        /// </summary>
        internal static DialogResult GetVer()
        {
            VerModel localVer = null;
            if (!File.Exists("ver.data"))//没有该文件所以更新
            {
                // A missing record gets version 0.0, so an update is offered unless the server
                // also reports 0.0.
                localVer = new VerModel() { Ver = "0.0", VerContent = "发现最新版本,原项目可能无法使用,是否更新?!" };
            }
            else
            {
                localVer = JsonHelper.ToObject<VerModel>(File.ReadAllText("ver.data"));
            }
            string mac = new SysHelper().GetMacByIpConfig();
            NetTcpBinding netTcpBinding = new NetTcpBinding();
            netTcpBinding.Security.Mode = SecurityMode.None;
            // Raises the WCF receive limit to 20 MB (20 × 1024 × 1024 = 20971520 bytes) so larger
            // replies are accepted.
            netTcpBinding.MaxReceivedMessageSize = 20971520L;
            ChannelFactory<IVerService> channelFactory = new ChannelFactory<IVerService>(netTcpBinding, "net.tcp://tts.example:4001/ver/nettcp");
            IVerService srv = channelFactory.CreateChannel();
            VerModel serverVer = srv.GetVerModel(mac);
            // These assignments come before the version comparison, so the settings are loaded
            // whether or not an update is offered.
            GlobleManger.serverRa = serverVer.ServerRA;
            GlobleManger.serverRaToken = serverVer.ServerRAToken;
            GlobleManger.serverTTsToken = serverVer.ServerTTSToken;
            GlobleManger.serverAzure = serverVer.ServerAzure;
            GlobleManger.serverAzureToken = serverVer.ServerAzureToken;
            GlobleManger.serverTTs = serverVer.ServerTTS;
            if (localVer.Ver != serverVer.Ver)
            {
                Guna2MessageDialog frm = new Guna2MessageDialog();
                frm.Text = serverVer.VerContent;
                frm.Caption = serverVer.PushDate;
                frm.Style = MessageDialogStyle.Dark;
                frm.Icon = MessageDialogIcon.Warning;
                frm.Buttons = MessageDialogButtons.OKCancel;
                if (frm.Show() == DialogResult.OK)
                {
                    // Endpoint and token fields are blanked before the record is written to
                    // ver.data, so the saved file holds only version data; Cancel then keeps the
                    // main window from starting while the updater runs.
                    serverVer.ServerTTS = "";
                    serverVer.ServerAzure = "";
                    serverVer.ServerAzureToken = "";
                    serverVer.ServerRAToken = "";
                    serverVer.ServerTTSToken = "";
                    serverVer.ServerRA = "";
                    File.WriteAllText("ver.data", JsonHelper.ToJson(serverVer));
                    System.Diagnostics.Process.Start("updateData.exe");
                    return DialogResult.Cancel;
                }
                else
                {
                    // Declining the update still lets the main program run with the server
                    // settings already loaded.
                    return DialogResult.OK;
                }
            }
            else
            {
                return DialogResult.OK;
            }
        }
    }
}

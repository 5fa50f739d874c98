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
            VerModel test = null;
            if (!File.Exists("ver.data"))//没有该文件所以更新
            {
                test = new VerModel() { Ver = "0.0", VerContent = "发现最新版本,原项目可能无法使用,是否更新?!" };
            }
            else
            {
                test = JsonHelper.ToObject<VerModel>(File.ReadAllText("ver.data"));
            }
            string mac = new SysHelper().GetMacByIpConfig();
            NetTcpBinding netTcpBinding = new NetTcpBinding();
            netTcpBinding.Security.Mode = SecurityMode.None;
            netTcpBinding.MaxReceivedMessageSize = 20971520L;
            ChannelFactory<IVerService> channelFactory = new ChannelFactory<IVerService>(netTcpBinding, "net.tcp://tts.example:4001/ver/nettcp");
            IVerService srv = channelFactory.CreateChannel();
            VerModel tt = srv.GetVerModel(mac);
            GlobleManger.serverRa = tt.ServerRA;
            GlobleManger.serverRaToken = tt.ServerRAToken;
            GlobleManger.serverTTsToken = tt.ServerTTSToken;
            GlobleManger.serverAzure = tt.ServerAzure;
            GlobleManger.serverAzureToken = tt.ServerAzureToken;
            GlobleManger.serverTTs = tt.ServerTTS;
            if (test.Ver != tt.Ver)
            {
                Guna2MessageDialog frm = new Guna2MessageDialog();
                frm.Text = tt.VerContent;
                frm.Caption = tt.PushDate;
                frm.Style = MessageDialogStyle.Dark;
                frm.Icon = MessageDialogIcon.Warning;
                frm.Buttons = MessageDialogButtons.OKCancel;
                if (frm.Show() == DialogResult.OK)
                {
                    tt.ServerTTS = "";
                    tt.ServerAzure = "";
                    tt.ServerAzureToken = "";
                    tt.ServerRAToken = "";
                    tt.ServerTTSToken = "";
                    tt.ServerRA = "";
                    File.WriteAllText("ver.data", JsonHelper.ToJson(tt));
                    System.Diagnostics.Process.Start("updateData.exe");
                    return DialogResult.Cancel;
                }
                else
                {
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

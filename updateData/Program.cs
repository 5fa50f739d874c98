/*
 * Downloads each resource file named in ver.data from the upgrade service over net.tcp, then
 * starts the main program again. Requests go one at a time in list order, and each reply is
 * written to its own Path and Name, overwriting any existing file, before the next is asked for.
 * An exception from a request or a write stops the loop, so the main program is then not
 * restarted.
 */
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using CommUtils;
using 语音合成助手;

namespace updateData
{
    /// <summary>
    /// 升级程序入口
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 读取主程序写下的ver.data,逐个下载其中的资源文件,完成后重新启动主程序
        /// </summary>
        static void Main()
        {
            VerModel ver = JsonHelper.ToObject<VerModel>(File.ReadAllText("ver.data"));
            NetTcpBinding netTcpBinding = new NetTcpBinding();
            netTcpBinding.Security.Mode = SecurityMode.None;
            netTcpBinding.MaxReceivedMessageSize = 20971520L;
            ChannelFactory<IVerService> channelFactory = new ChannelFactory<IVerService>(netTcpBinding, "net.tcp://tts.example:4001/ver/nettcp");
            IVerService srv = channelFactory.CreateChannel();
            foreach (string dll in ver.DLLS)
            {
                FileResult file = srv.GetDLLSByModel(dll);
                File.WriteAllBytes(Path.Combine(file.fileModel.Path, file.fileModel.Name), file.outfile);
            }
            Process.Start("语音合成助手.exe");
        }
    }
}

// 替身服务:代替升级服务(net.tcp上的IVerService)和TTS服务(HTTP,SSML交给espeak-ng,再由lame编码为MP3)
// 数据在程序目录的data下:ver.json是下发的VerModel,files下是可下载的资源文件
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using CommUtils;
using updateData;
using 语音合成助手;

namespace Stubs
{
    public class Server : IVerService
    {
        private static readonly string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data/");

        static void Main()
        {
            Start();
            Console.WriteLine("替身服务已启动,Ctrl+C退出");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// 在4001端口开启升级服务,在ver.json的ServerRA上开启TTS服务
        /// </summary>
        public static void Start()
        {
            NetTcpBinding netTcpBinding = new NetTcpBinding();
            netTcpBinding.Security.Mode = SecurityMode.None;
            netTcpBinding.MaxReceivedMessageSize = 20971520L;
            ServiceHost host = new ServiceHost(typeof(Server));
            host.AddServiceEndpoint(typeof(IVerService), netTcpBinding, "net.tcp://127.0.0.1:4001/ver/nettcp");
            host.Open();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(ReadVer().ServerRA);
            listener.Start();
            Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    Task.Run(() => Tts(context));
                }
            });
        }

        private static VerModel ReadVer()
        {
            return JsonHelper.ToObject<VerModel>(File.ReadAllText(data + "ver.json"));
        }

        /// <summary>
        /// 令牌不符时返回401,SSML不是合法的XML时返回400,否则把SSML合成为MP3(单声道,24kHz,48kbit/s)返回
        /// </summary>
        private static void Tts(HttpListenerContext context)
        {
            if (context.Request.Headers["authorization"] != "Bearer " + ReadVer().ServerRAToken)
            {
                context.Response.StatusCode = 401;
                context.Response.Close();
                return;
            }
            MemoryStream ssml = new MemoryStream();
            context.Request.InputStream.CopyTo(ssml);
            ssml.Position = 0;
            try
            {
                new XmlDocument().Load(ssml);
            }
            catch (XmlException)
            {
                context.Response.StatusCode = 400;
                context.Response.Close();
                return;
            }
            ssml.Position = 0;
            ProcessStartInfo info = new ProcessStartInfo("sh", "-c \"espeak-ng -m --stdout | lame --quiet -t -m m --resample 24 -b 48 - -\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(info))
            {
                ssml.CopyToAsync(process.StandardInput.BaseStream).ContinueWith(t => process.StandardInput.Close());
                process.StandardOutput.BaseStream.CopyTo(context.Response.OutputStream);
                process.WaitForExit();
            }
            context.Response.Close();
        }

        public VerModel GetVerModel(string mac)
        {
            return ReadVer();
        }

        /// <summary>
        /// 读取data/files下的文件,Path是它的相对目录
        /// </summary>
        public FileResult GetDLLSByModel(string dll)
        {
            return new FileResult()
            {
                outfile = File.ReadAllBytes(data + "files/" + dll),
                fileModel = new FileKeyValue() { Name = Path.GetFileName(dll), Path = Path.GetDirectoryName(dll) }
            };
        }

        public byte[] GetDLLS(string dll)
        {
            throw new NotSupportedException();
        }

        public Stream GetDLLSByStream(string dll)
        {
            throw new NotSupportedException();
        }

        public string GetDLLSByString(string dll)
        {
            throw new NotSupportedException();
        }
    }
}

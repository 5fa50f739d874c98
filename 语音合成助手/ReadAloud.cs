/*
 * Turns text into an MP3 file by wrapping chunks of it in the shared SSML template and posting
 * each chunk to the endpoint held in GlobleManger.serverRa. Manger chooses line-based chunking
 * when the text contains a newline and fixed-length chunking otherwise. A single chunk is written
 * straight to the output file. Several chunks are synthesized into numbered temp files, reported
 * through CreateAudioState, then merged by AudioMixHelper, whose finish event triggers deletion of
 * the temp files. GlobleManger.ssmlmodle and serverRa must be set before any call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;

namespace 语音合成助手
{
    /// <summary>
    /// 通用的AzureTTs语音合成帮助类,只需要传入speed和tone即可
    /// </summary>
    internal class ReadAloud
    {
        /// <summary>
        /// Inside ChaifenByDuanluo, Chaifen and Manger this field is hidden by their parameter of
        /// the same name.
        /// </summary>
        public static int n = 0;

        /// <summary>
        /// 创建语音合成音频
        /// </summary>
        /// <param name="ssml"></param>
        /// <param name="outfile"></param>
        public static void CreatAudio(string ssml, string outfile)
        {
            //TLS1.0	SecurityProtocolType.Tls
            //TLS1.1	SecurityProtocolType.Tls11
            //TLS1.2	SecurityProtocolType.Tls12
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;//这句很重要，必须增加，否则服务器401无权限
            // ContentLength is set from the UTF-8 byte count, not the character count, because
            // each Chinese character takes three bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(ssml);
            HttpWebRequest webRequest1 = (HttpWebRequest)HttpWebRequest.Create(GlobleManger.serverRa);

            webRequest1.Headers.Add("format", "audio-24khz-48kbitrate-mono-mp3");
            // The bearer header is sent only when a token was supplied; with an empty token the
            // request goes out without authorization.
            if (GlobleManger.serverRaToken != "")
            {
                webRequest1.Headers.Add("authorization", "Bearer " + GlobleManger.serverRaToken);
            }

            webRequest1.Accept = "*/*";

            webRequest1.ContentLength = bytes.Length;

            webRequest1.ContentType = "text/plain";
            // A null proxy makes the request connect directly instead of using the system proxy
            // settings.
            webRequest1.Proxy = null;

            webRequest1.Method = "POST";

            using (Stream sw1 = webRequest1.GetRequestStream())

            {
                sw1.Write(bytes, 0, bytes.Length);

                sw1.Close();

            }

            // GetResponse throws a WebException on an error status before the output file is
            // created, and Manger turns that exception into false.
            using (HttpWebResponse resp1 = (HttpWebResponse)webRequest1.GetResponse())
            {
                using (FileStream sw = new FileStream(outfile, FileMode.Create))
                {
                    int bufferSingle = 1024;
                    byte[] resultBytes = new byte[bufferSingle];
                    Stream stream = resp1.GetResponseStream();
                    // Copies the response body in reads of up to 1024 bytes until Read returns 0
                    // at the end of the stream.
                    int length = stream.Read(resultBytes, 0, bufferSingle);
                    while (length > 0)
                    {
                        sw.Write(resultBytes, 0, length);
                        length = stream.Read(resultBytes, 0, bufferSingle);
                    }

                    stream.Close();
                    sw.Close();
                    resp1.Close();
                }
            }
        }

        /// <summary>
        /// 根据段落切分出音频,输出到List<string>,speaker是说话人
        /// </summary>
        /// <param name="strs"></param>
        /// <param name="speaker"></param>
        /// <param name="n"></param>
        /// <param name="speed"></param>
        /// <param name="tone"></param>
        /// <returns></returns>
        public static List<string> ChaifenByDuanluo(string strs, string speaker, int n, string speed, string tone)
        {
            List<string> ssmls = new List<string>();
            //按换行符切分
            string[] spssml = strs.Split('\n');
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < spssml.Length; i++)
            {
                // The size check runs before appending, so a chunk can pass n. With n = 100, a
                // builder holding 90 characters still takes a 50-character line and is flushed
                // only when the next line arrives. The length also counts the newline AppendLine
                // adds.
                if (stringBuilder.Length < n)
                {
                    // Blank and whitespace-only lines are dropped, so runs of empty lines never
                    // add empty text.
                    if (spssml[i].Trim().Length != 0)
                    {
                        stringBuilder.AppendLine(spssml[i].Trim());
                    }

                }
                else
                {
                    // Trimming removes the trailing newline from AppendLine; the current line then
                    // starts the next chunk.
                    ssmls.Add(GetSSML(stringBuilder.ToString().Trim(), speaker, speed, tone));
                    stringBuilder.Clear();
                    if (spssml[i].Trim().Length != 0)
                    {
                        stringBuilder.AppendLine(spssml[i].Trim());
                    }

                }
            }
            // Flushes leftover text; if every line is blank, the returned list is empty.
            if (stringBuilder.Length != 0)
            {
                ssmls.Add(GetSSML(stringBuilder.ToString().Trim(), speaker, speed, tone));
            }
            return ssmls;
        }

        /// <summary>
        /// 按照实际字节数切分语句,但是会造成语义分断
        /// </summary>
        /// <param name="strs"></param>
        /// <param name="speaker"></param>
        /// <param name="n"></param>
        /// <param name="speed"></param>
        /// <param name="tone"></param>
        /// <returns></returns>
        public static List<string> Chaifen(string strs, string speaker, int n, string speed, string tone)
        {
            List<string> ssmls = new List<string>();
            strs = strs.Trim();
            int length = strs.Trim().Length;
            // Integer division gives the count of full n-character slices. For example, length 250
            // with n = 100 gives times = 2, slices starting at 0 and 100, and a 50-character
            // remainder taken from index 200. n must be positive, since 0 throws
            // DivideByZeroException.
            int times = length / n;//取商,也就是执行次数
            // Text shorter than n becomes a single chunk, which Manger synthesizes directly into
            // the output file.
            if (times == 0)//不执行切分
            {
                ssmls.Add(GetSSML(strs, speaker, speed, tone));
                return ssmls;
            }
            else
            {
                //开始切分
                for (int i = 0; i < times; i++)
                {
                    ssmls.Add(GetSSML(strs.Substring(i * n, n), speaker, speed, tone));
                }
                if (length != times * n)
                {
                    ssmls.Add(GetSSML(strs.Substring(times * n, length - times * n), speaker, speed, tone));
                }
                return ssmls;
            }


        }



        /// <summary>
        /// 根据传入的SSML返回SSML,内容按XML转义
        /// </summary>
        /// <returns></returns>
        public static string GetSSML(string str, string speaker, string speed, string tone)
        {
            // SecurityElement.Escape turns &, <, >, quotes and apostrophes in the text into XML
            // entities, while voice, rate and pitch are inserted exactly as given.
            return GlobleManger.ssmlmodle.Replace("$voice$", speaker).Replace("$content$", SecurityElement.Escape(str)).Replace("$rate$", speed).Replace("$pitch$", tone);
        }

        /// <summary>
        /// 创建音频的进度回调,参数为已完成数和总数
        /// </summary>
        public static Action<int, int> CreateAudioState { get; set; }

        /// <summary>
        /// 音频管理和切分<定义切分大小为n>
        /// </summary>
        /// <param name="strs"></param>
        /// <param name="outfile"></param>
        /// <param name="speaker"></param>
        /// <param name="n"></param>
        /// <param name="speed"></param>
        /// <param name="tone"></param>
        /// <returns></returns>
        public static bool Manger(string strs, string outfile, string speaker, int n, string speed, string tone)
        {
            try
            {
                List<string> ssmls = new List<string>();
                // Any newline selects paragraph chunking; otherwise the text is cut every n
                // characters regardless of sentence boundaries.
                if (strs.Contains("\n"))
                {
                    ssmls = ChaifenByDuanluo(strs, speaker, n, speed, tone);
                }
                else
                {
                    ssmls = Chaifen(strs, speaker, n, speed, tone);
                }
                if (ssmls.Count == 1)//只有一条指令,不需要按照段落来做
                {
                    CreatAudio(ssmls[0], outfile);
                    return true;
                }

                // 开始合并
                List<string> temp = new List<string>();//临时存储,保存成功后删除这些临时文件
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                // Temp files are named by chunk index in the application directory, so a later run
                // overwrites files with the same index.
                Directory.CreateDirectory(dir + "temp");
                for (int i = 0; i < ssmls.Count; i++)
                {
                    CreatAudio(ssmls[i], dir + $"temp\\{i}.data");
                    temp.Add(dir + $"temp\\{i}.data");
                    // Progress is reported after each chunk as (done, total), for example (1, 3),
                    // (2, 3), (3, 3).
                    CreateAudioState?.Invoke(i + 1, ssmls.Count);
                }
                // The output stream is passed to AudioMixHelper and is not closed in this method.
                FileStream sw = new FileStream(outfile, FileMode.Create);
                Action finish = null;
                // The variable is declared null first so the lambda can refer to it when
                // unsubscribing itself.
                finish = () =>
                {
                    CommUtils.AudioMixHelper.CombineMp3ToMp3Finish -= finish;//只处理本次合并
                    for (int i = 0; i < temp.Count; i++)
                    {
                        if (File.Exists(temp[i]))
                        {
                            File.Delete(temp[i]);
                        }
                    }
                };
                // Subscribing before CombineMp3ToMp3 runs means a finish raised during that call
                // is still handled.
                CommUtils.AudioMixHelper.CombineMp3ToMp3Finish += finish;
                //开始合并
                CommUtils.AudioMixHelper.CombineMp3ToMp3(temp.ToArray(), sw);
                // True means the merge has started; deleting the temp files depends on the finish
                // event.
                return true;
            }
            catch (Exception)
            {
                // Any exception, whether from chunking, a web request or file access, gives false,
                // and the exception details are not kept.
                return false;
            }
        }
    }
}

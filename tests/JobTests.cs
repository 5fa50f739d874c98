using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;
using 语音合成助手;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// 测试期间在进程内运行替身服务
    /// </summary>
    public class StandIn
    {
        /// <summary>
        /// Built once for JobTests, so the net.tcp host and the HTTP listener are opened once and
        /// stay up for the rest of the run.
        /// </summary>
        public StandIn()
        {
            Stubs.Server.Start();
        }
    }

    /// <summary>
    /// 升级检查、合成和升级三项工作,各在新的工作目录里,以替身服务下发的版本作为ver.data
    /// </summary>
    public class JobTests : IClassFixture<StandIn>
    {
        private static readonly string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data/");
        private const string text = "First paragraph.\n\nTom & Jerry <3.\nThird paragraph.";//&和<须转义,SSML才合法

        public JobTests()
        {
            // Each test gets its own empty working directory, so ver.data, out.mp3 and chunk.mp3
            // never carry over from another test.
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName);
            File.Copy(data + "ver.json", "ver.data");
            GlobleManger.ssmlmodle = "<speak>$content$</speak>";
        }

        [Fact]
        public void GetVer_SameVersion_ReturnsOkAndTakesServers()
        {
            // With ver.data equal to the served version, GetVer must return OK and copy the TTS
            // address and token into GlobleManger.
            Assert.Equal(DialogResult.OK, Program.GetVer());
            JObject ver = JObject.Parse(File.ReadAllText(data + "ver.json"));
            Assert.Equal((string)ver["ServerRA"], GlobleManger.serverRa);
            Assert.Equal((string)ver["ServerRAToken"], GlobleManger.serverRaToken);
        }

        [Fact]
        public void Manger_Paragraphs_OneMp3OfEveryChunkInOrder()
        {
            Program.GetVer();
            File.WriteAllBytes("out.mp3", new byte[200000]);//旧文件更长,合并结果须覆盖它
            int done = 0, total = 0;
            // Keeps the last progress report; after the job, done and total must both equal the
            // chunk count.
            ReadAloud.CreateAudioState = (d, t) => { done = d; total = t; };
            Assert.True(ReadAloud.Manger(text, "out.mp3", "v", 10, "+0%", "+0%"));

            List<string> ssmls = ReadAloud.ChaifenByDuanluo(text, "v", 10, "+0%", "+0%");
            Assert.Equal(new[] { ssmls.Count, ssmls.Count }, new[] { done, total });
            // Synthesising each chunk alone and joining the bytes in order gives the expected
            // file, so the merged output must match byte for byte, with nothing left from the
            // longer old file.
            MemoryStream expected = new MemoryStream();
            foreach (string ssml in ssmls)
            {
                ReadAloud.CreatAudio(ssml, "chunk.mp3");
                byte[] chunk = File.ReadAllBytes("chunk.mp3");
                expected.Write(chunk, 0, chunk.Length);
            }
            Assert.Equal(expected.ToArray(), File.ReadAllBytes("out.mp3"));
            // The per-chunk files Manger writes under the program directory's temp folder must all
            // be deleted afterwards.
            Assert.Empty(Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "temp"));
        }

        [Fact]
        public void Manger_WrongToken_ReturnsFalse()
        {
            Program.GetVer();
            GlobleManger.serverRaToken = "wrong";
            Assert.False(ReadAloud.Manger(text, "out.mp3", "v", 10, "+0%", "+0%"));
        }

        [Fact]
        public void UpdateData_WritesServedFilesThenRestartsProgram()
        {
            //测试目录里没有主程序,重启时找不到它
            Exception e = Assert.Throws<TargetInvocationException>(() => Assembly.Load("updateData").EntryPoint.Invoke(null, null));
            // Process.Start of the main program is the last step, and the reflective Invoke wraps
            // its Win32Exception, so reaching it shows every download was written first.
            Assert.IsType<Win32Exception>(e.InnerException);
            foreach (string name in new[] { "voices.txt", "更新说明.txt" })
            {
                // A served name with no folder gives an empty Path, and Path.Combine then yields
                // the bare name, so the copy lands in the current directory.
                Assert.Equal(File.ReadAllBytes(data + "files/" + name), File.ReadAllBytes(name));
            }
        }
    }
}

// 替身:厂商工具库CommUtils(无处可取)的音频合并帮助类,读帧交给NAudio
using System;
using System.IO;
using NAudio.Wave;

namespace CommUtils
{
    /// <summary>
    /// 音频合并帮助类
    /// </summary>
    public class AudioMixHelper
    {
        /// <summary>
        /// 合并完成后触发
        /// </summary>
        public static event Action CombineMp3ToMp3Finish;

        /// <summary>
        /// 按顺序把各文件的MP3帧写入output,关闭output后触发CombineMp3ToMp3Finish
        /// </summary>
        public static void CombineMp3ToMp3(string[] files, FileStream output)
        {
            using (output)
            {
                foreach (string file in files)
                {
                    using (FileStream input = File.OpenRead(file))
                    {
                        Mp3Frame frame;
                        while ((frame = Mp3Frame.LoadFromStream(input)) != null)
                        {
                            output.Write(frame.RawData, 0, frame.RawData.Length);
                        }
                    }
                }
            }
            CombineMp3ToMp3Finish?.Invoke();
        }
    }
}

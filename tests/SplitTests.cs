/*
 * Checks how ReadAloud cuts text into chunks, with a template that shows voice, rate, pitch and
 * content as plain text.
 */
using System;
using Xunit;
using 语音合成助手;

namespace Tests
{
    /// <summary>
    /// 切分规则与SSML填充
    /// </summary>
    public class SplitTests
    {
        public SplitTests()
        {
            GlobleManger.ssmlmodle = "$voice$,$rate$,$pitch$:$content$";
        }

        [Fact]
        public void Chaifen_SplitsByLengthWithRemainder()
        {
            // The spaces around ' abcdefg ' are dropped and its 7 characters are cut every 3,
            // giving 3, 3 and 1.
            Assert.Equal(new[] { "v,+1%,-2%:abc", "v,+1%,-2%:def", "v,+1%,-2%:g" }, ReadAloud.Chaifen(" abcdefg ", "v", 3, "+1%", "-2%"));
            Assert.Equal(new[] { "v,+1%,-2%:ab" }, ReadAloud.Chaifen("ab", "v", 3, "+1%", "-2%"));
        }

        [Fact]
        public void ChaifenByDuanluo_GroupsLinesUpToNAndDropsBlankLines()
        {
            // Blank lines, including the trailing ones, give no chunk.
            Assert.Equal(new[] { "v,,:aa" + Environment.NewLine + "bb", "v,,:cc" }, ReadAloud.ChaifenByDuanluo("aa\n\n bb\ncc\n\n", "v", 6, "", ""));
        }
    }
}

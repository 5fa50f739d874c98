/*
 * Data contracts carry one file's raw bytes with its name and path, so both travel in a single
 * serialized message.
 */
using System.Runtime.Serialization;

namespace updateData
{
    [DataContract]
    public class FileResult
    {
        /// <summary>
        /// 文件流
        /// </summary>
        [DataMember]
        public byte[] outfile { get; set; }

        /// <summary>
        /// Describes the bytes in outfile; nothing here checks that they match.
        /// </summary>
        [DataMember]
        public FileKeyValue fileModel { get; set; }
    }

    [DataContract]
    public class FileKeyValue
    {
        /// <summary>
        /// 文件名
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// 文件路径
        /// </summary>
        [DataMember]
        public string Path { get; set; }
    }
}

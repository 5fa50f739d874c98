using System.Runtime.Serialization;

namespace updateData
{
    /// <summary>
    /// Wire contract for the update check. Only members marked DataMember are serialized, so a new
    /// property without the attribute never reaches the client. Members are matched by name, so
    /// renaming one breaks peers still on the old contract. Version and date travel as strings, so
    /// any comparison or parsing is up to the consumer.
    /// </summary>
    [DataContract]
    public class VerModel
    {
        #region 更新数据

        /// <summary>
        /// 服务端版本
        /// </summary>
        [DataMember]
        public string Ver { get; set; }

        /// <summary>
        /// Azure服务地址
        /// </summary>
        [DataMember]
        public string ServerAzure { get; set; }

        /// <summary>
        /// ReadyAPI地址
        /// </summary>
        [DataMember]
        public string ServerRA { get; set; }

        /// <summary>
        /// TTS地址
        /// </summary>
        [DataMember]
        public string ServerTTS { get; set; }

        /// <summary>
        /// Azure TOKEN
        /// </summary>
        [DataMember]
        public string ServerAzureToken { get; set; }

        /// <summary>
        /// ReadyAPI TOKEN
        /// </summary>
        [DataMember]
        public string ServerRAToken { get; set; }

        /// <summary>
        /// TTS TOKEN
        /// </summary>
        [DataMember]
        public string ServerTTSToken { get; set; }

        /// <summary>
        /// 推送更新日期
        /// </summary>
        [DataMember]
        public string PushDate { get; set; }

        /// <summary>
        /// 版本更新摘要
        /// </summary>
        [DataMember]
        public string VerContent { get; set; }

        /// <summary>
        /// 推送链接
        /// </summary>
        [DataMember]
        public string Link { get; set; }

        /// <summary>
        /// 链接名称
        /// </summary>
        [DataMember]
        public string LinkName { get; set; }
        #endregion

        /// <summary>
        /// 资源文件
        /// </summary>
        [DataMember]
        public string[] DLLS { get; set; }

        /// <summary>
        /// DataContractSerializer does not call this constructor when deserializing, so defaults
        /// set here would not apply to received instances.
        /// </summary>
        public VerModel() { }

    }
}

namespace 语音合成助手
{
    /// <summary>
    /// 全局参数定义
    /// </summary>
    class GlobleManger
    {
        /// <summary>
        /// 全局SSML模板
        /// </summary>
        public static string ssmlmodle = "";
        /// <summary>
        /// Azure地址
        /// </summary>
        public static string serverAzure = "";

        /// <summary>
        /// Azure密钥
        /// </summary>
        public static string serverAzureToken = "";

        /// <summary>
        /// Ra地址
        /// </summary>
        public static string serverRa = "";

        /// <summary>
        /// Ra密钥
        /// </summary>
        public static string serverRaToken = "";

        /// <summary>
        /// TTs地址
        /// </summary>
        public static string serverTTs = "";

        /// <summary>
        /// TTsToken
        /// </summary>
        public static string serverTTsToken = "";
    }
}

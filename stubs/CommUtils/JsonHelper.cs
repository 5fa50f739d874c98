// 替身:厂商工具库CommUtils(无处可取)的JSON帮助类,交给Newtonsoft.Json
using Newtonsoft.Json;

namespace CommUtils
{
    /// <summary>
    /// JSON序列化帮助类
    /// </summary>
    public class JsonHelper
    {
        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}

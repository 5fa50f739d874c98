// 替身:厂商工具库CommUtils(无处可取)的系统帮助类
using System.Linq;
using System.Net.NetworkInformation;

namespace CommUtils
{
    /// <summary>
    /// 系统信息帮助类
    /// </summary>
    public class SysHelper
    {
        /// <summary>
        /// 本机MAC地址:第一个已启用且非回环的网卡
        /// </summary>
        public string GetMacByIpConfig()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .First(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .GetPhysicalAddress().ToString();
        }
    }
}

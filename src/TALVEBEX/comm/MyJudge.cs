/*
 * Tells an IPv4 address from a domain name, and holds a global flag.
 */
using System.Net;

namespace TALVEBEX
{
    public static class MyJudge
    {
        /// <summary>不是点分 IPv4 地址即视为域名</summary>
        public static bool IsDomainName(string text)
        {
            IPAddress address;
            // A four-part check is needed because TryParse also accepts short forms such as "1.2".
            return !(text.Split('.').Length == 4 && IPAddress.TryParse(text, out address));
        }
    }

    public static class MyConfig
    {
        /// <summary>中性（无品牌）版本：隐藏店铺与 FAE 联系方式</summary>
        public static bool UnMarkProduct = false;
    }
}

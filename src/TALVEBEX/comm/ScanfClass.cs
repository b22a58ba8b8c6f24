/*
 * Reads the rest of the line after a marker as comma-separated fields, where one chosen field may
 * be quoted and contain commas. The caller owns fields, and it must hold count entries.
 */
namespace SScanfSpace
{
    public static class ScanfClass
    {
        /// <summary>
        /// 在 text 中找 head 所在行，取其后逗号分隔的字段，最多 count 个，存入 fields；
        /// NumMac[0] 为带引号字段的序号（去掉引号，可含逗号），10 表示没有。返回取到的字段数。
        /// </summary>
        public static int sscanf(string text, string head, int count, ref string[] fields, int[] NumMac)
        {
            int start = text.IndexOf(head);
            if (start < 0)
            {
                // If head is missing, fields is left unchanged.
                return 0;
            }
            start += head.Length;
            // The field line ends at the first CR or LF after head, or at the end of text.
            int end = text.IndexOfAny(new[] { '\r', '\n' }, start);
            string line = (end < 0 ? text.Substring(start) : text.Substring(start, end - start)).Trim();
            int n = 0;
            int pos = 0;
            // Using <= keeps a trailing empty field, so "a," gives "a" and "".
            while (n < count && pos <= line.Length)
            {
                int next;
                if (n == NumMac[0] && pos < line.Length && line[pos] == '"')
                {
                    // Taking the line's last quote keeps inner commas; for `1,"a,b",2` with
                    // NumMac[0]=1, the fields are "1", "a,b" and "2".
                    int close = line.LastIndexOf('"');
                    fields[n] = line.Substring(pos + 1, close - pos - 1);
                    next = line.IndexOf(',', close);
                }
                else
                {
                    next = line.IndexOf(',', pos);
                    fields[n] = next < 0 ? line.Substring(pos) : line.Substring(pos, next - pos);
                }
                n++;
                if (next < 0)
                {
                    break;
                }
                pos = next + 1;
            }
            return n;
        }
    }
}

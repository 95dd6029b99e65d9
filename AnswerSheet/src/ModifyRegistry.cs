using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AnswerSheet
{
    /// <summary>
    /// 读写本软件在注册表中的值：HKEY_LOCAL_MACHINE\SOFTWARE\产品名，值名一律大写。
    /// （Mono 在 Linux 上把注册表存在自己的目录中，HKLM 对应 /etc/mono/registry，需要 root 权限才能写。）
    /// </summary>
    public class ModifyRegistry
    {
        private RegistryKey rgkBaseKey = Registry.LocalMachine;                   //根键
        /// <summary>
        /// The product name is upper-cased, so every casing of it maps to one subkey. Writing under
        /// Registry.LocalMachine normally needs administrator rights.
        /// </summary>
        private string strSubKey = "SOFTWARE\\" + Application.ProductName.ToUpper(); //本软件的子键

        /// <summary>
        /// 读取一个值
        /// </summary>
        /// <param name="p_KeyName">值名（不区分大小写）</param>
        /// <returns>值的字符串形式；子键或值不存在时返回 null</returns>
        public string Read(string p_KeyName)
        {
            using (RegistryKey rgkKey = rgkBaseKey.OpenSubKey(strSubKey))
            {
                if (rgkKey == null)
                {
                    return null;
                }

                // Value names are upper-cased on both read and write, so callers may pass any
                // casing and still reach the same value.
                object objValue = rgkKey.GetValue(p_KeyName.ToUpper());
                return objValue == null ? null : objValue.ToString();
            }
        }

        /// <summary>
        /// 写入一个值，子键不存在时自动创建；写入失败时抛出异常，不会静默失败
        /// </summary>
        /// <param name="p_KeyName">值名（不区分大小写）</param>
        /// <param name="p_Value">要写入的值，null 按空字符串写入</param>
        /// <returns>写入成功返回 true</returns>
        public bool Write(string p_KeyName, object p_Value)
        {
            // CreateSubKey opens the key for writing and creates it if absent. It throws rather
            // than returning null when access is denied.
            using (RegistryKey rgkKey = rgkBaseKey.CreateSubKey(strSubKey))
            {
                rgkKey.SetValue(p_KeyName.ToUpper(), p_Value == null ? "" : p_Value);
            }
            return true;
        }
    }
}

/*
 * Reads and writes INI-style settings. Each call loads the whole file as UTF-8 lines, finds the
 * section header, then the key line inside that section. A section runs from its header to the
 * next bracketed line. Writes change the line list in memory and write the whole file back.
 * Nothing is cached, so every call sees the file as it is on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace AnswerSheet
{
    /// <summary>
    /// 读写 INI 配置文件（[节] 与 键=值），全部用托管代码实现，文件以 UTF-8 保存，
    /// 所以含中文的节名（如“Standard:扫描仪”）也能原样读回。节名、键名不区分大小写。
    /// </summary>
    public class IniFile
    {
        private string strPath; //配置文件的完整路径

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="p_Path">配置文件的完整路径</param>
        public IniFile(string p_Path)
        {
            strPath = p_Path;
        }

        /// <summary>
        /// 读取一个键的值
        /// </summary>
        /// <param name="p_Section">节名</param>
        /// <param name="p_Key">键名</param>
        /// <returns>键的值；文件、节或键不存在时返回空字符串（不返回 null）</returns>
        public string ReadValue(string p_Section, string p_Key)
        {
            if (!File.Exists(strPath))
            {
                return "";
            }

            // The whole file is read on every call.
            List<string> lstLines = new List<string>(File.ReadAllLines(strPath, Encoding.UTF8));
            // FindKey returns -1 for a missing section, so this one check covers a missing section
            // and a missing key.
            int intIndex = FindKey(lstLines, FindSection(lstLines, p_Section), p_Key);
            if (intIndex < 0)
            {
                return "";
            }

            string strLine = lstLines[intIndex];
            // Everything after the first '=' is the value, trimmed. For example, "Key = a=b "
            // gives "a=b".
            return strLine.Substring(strLine.IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// 写入一个键的值，文件、节或键不存在时自动创建
        /// </summary>
        /// <param name="p_Section">节名</param>
        /// <param name="p_Key">键名</param>
        /// <param name="p_Value">键的值，null 按空字符串写入</param>
        public void WriteValue(string p_Section, string p_Key, string p_Value)
        {
            List<string> lstLines = new List<string>();
            if (File.Exists(strPath))
            {
                lstLines.AddRange(File.ReadAllLines(strPath, Encoding.UTF8));
            }

            // Key and value are written exactly as passed, without trimming.
            string strNewLine = p_Key + "=" + (p_Value == null ? "" : p_Value);
            int intSection = FindSection(lstLines, p_Section);
            int intIndex = FindKey(lstLines, intSection, p_Key);

            if (intIndex >= 0)
            {
                // The whole line is replaced, so any spacing on the old line is lost.
                lstLines[intIndex] = strNewLine;
            }
            else if (intSection < 0)
            {
                // A missing section is appended at the end of the file.
                lstLines.Add("[" + p_Section + "]");
                lstLines.Add(strNewLine);
            }
            else
            {
                // 插在本节最后一个非空行之后
                int intInsert = intSection + 1;
                for (int i = intSection + 1; i < lstLines.Count && !IsSectionLine(lstLines[i]); i++)
                {
                    if (lstLines[i].Trim().Length > 0)
                    {
                        intInsert = i + 1;
                    }
                }
                lstLines.Insert(intInsert, strNewLine);
            }

            // UTF8Encoding(false) writes no byte-order mark, and Encoding.UTF8 on read accepts
            // files with or without one.
            File.WriteAllLines(strPath, lstLines.ToArray(), new UTF8Encoding(false));
        }

        /// <summary>
        /// 查找节所在的行号，找不到返回 -1
        /// </summary>
        private static int FindSection(List<string> p_Lines, string p_Section)
        {
            string strHeader = "[" + p_Section + "]";
            for (int i = 0; i < p_Lines.Count; i++)
            {
                // Lines are trimmed and compared case-insensitively; if a section appears twice,
                // the first one wins.
                if (string.Equals(p_Lines[i].Trim(), strHeader, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 在从 p_Section 行开始的节中查找键所在的行号，找不到返回 -1
        /// </summary>
        private static int FindKey(List<string> p_Lines, int p_Section, string p_Key)
        {
            if (p_Section < 0)
            {
                return -1;
            }
            for (int i = p_Section + 1; i < p_Lines.Count && !IsSectionLine(p_Lines[i]); i++)
            {
                string strLine = p_Lines[i].TrimStart();
                int intEqual = strLine.IndexOf('=');
                // Lines starting with ';' are skipped, and intEqual > 0 rejects a line that begins
                // with '='. The first matching key in the section wins.
                if (!strLine.StartsWith(";") && intEqual > 0
                    && string.Equals(strLine.Substring(0, intEqual).Trim(), p_Key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 判断一行是否是节头“[...]”
        /// </summary>
        private static bool IsSectionLine(string p_Line)
        {
            string strLine = p_Line.Trim();
            return strLine.StartsWith("[") && strLine.EndsWith("]");
        }
    }
}

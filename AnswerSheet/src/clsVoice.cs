/*
 * Reads a number aloud by turning it into a string of digit and unit characters and playing one
 * wave file per character. ConvertSum checks the value and splits off the decimals. ConvertData
 * cuts the integer part into groups of four digits, spells each group through ConvertDigit and its
 * two-, three- and four-digit helpers, and joins the groups with the ten-thousand and
 * hundred-million characters. Each sound blocks until it ends.
 */
using System;
using System.Media;
using System.Windows.Forms;
namespace AnswerSheet
{
    /// <summary>
    /// Summary description for clsVoice.
    /// </summary>
    class clsVoice
    {
        private SoundPlayer sp; //声音类
        /// <summary>
        /// 构造函数
        /// </summary>
        public clsVoice()
        {
            sp = new SoundPlayer();
            // Man until Sex is set; the voice picks the M or W prefix of the file names.
            _sex = EnumSex.Man;
        }

        private EnumSex _sex;
        /// <summary>
        /// 要播放的音色
        /// </summary>
        public EnumSex Sex
        {
            get{ return _sex;}
            set{ _sex = value;}
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="number"></param>
        public void Speak(float number)
        {
            // A negative or too large value gives an empty string and plays nothing. For 305 the
            // string is 3百05, so the files for 3, 百, 0 and 5 play in turn.
            string str_temp = ConvertSum(number);
            int i_len = str_temp.Length ;
            if(i_len > 0)
            {
                for(int i = 0; i < i_len; i ++)
                {
                    Speak(str_temp.Substring(i, 1));
                }
            }
        }
        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="str"></param>
        public void Speak(string str)
        {
            string file_name = Application.StartupPath + "/wav/" ;	//文件名

            if(_sex == EnumSex.Woman)
            {
                file_name += "W";
            }
            else
            {
                file_name += "M";
            }
            
            // For example, the man's voice for 5 is wav/M5.wav under the program folder. A missing
            // file is skipped without an error.
            file_name += str + ".wav" ;					

            if(System.IO.File.Exists(file_name))
            {
                sp.SoundLocation = file_name;
                sp.PlaySync();
            }
        }
        /// <summary>
        /// 将数字转换成汉字
        /// </summary>
        /// <param name="digit">要转换的数值</param>
        /// <returns>转换后的汉字</returns>
        private string ConvertSum(float digit)
        {
            // Written without exponent, so ten million reads as 10000000, not 1E+07.
            string strDigit = digit.ToString("0.#######");

            // Negative values, text decimal cannot parse, and values above the limit give an empty
            // string; zero passes.
            if( ! this.IsPositveDecimal(strDigit) || float.Parse(strDigit) > 999999999999.9999)
                return "";

            char[] sep = new char[]{'.'};
            string[] digits = null;
            // The decimals are appended after the point character as raw digits, so 12.5 becomes
            // 1十2点5.
            digits = strDigit.Split(sep);
            if(digits.Length == 1)
                return ConvertData(strDigit);
            
            string temp = ConvertData(digits[0]);//整数部分
            temp += "点";
            temp += digits[1];//小数部分

            return temp;
        }

        /// <summary>
        /// Accepts zero as well as positive numbers; any parse failure counts as false.
        /// </summary>
        private bool IsPositveDecimal(string str)
        {
            decimal num;
            
            try
            {
                num = decimal.Parse(str);
            }
            catch(Exception)
            {
                return false;
            }
			
            if(num >= 0)
                return true;
			
            return false;
        }
        /// <summary>
        /// 数据转换
        /// </summary>
        /// <param name="str">要转换的数据</param>
        /// <returns>转换后的汉字</returns>
        private string ConvertData(string str)
        {
            string s4 = "";
            string result = "";
            int len = str.Length;
            if(len <= 4)
            {
                result = ConvertDigit(str);
            }
            else if(len <= 8)
            {
                // With five to eight digits, the last four form the low group and the rest the
                // high group. For 100000, 0000 spells 0 and 10 spells 1十, which gives 1十万0; the
                // suffix check below cuts this to 1十万.
                s4 = str.Substring(len - 4, 4);	//取得万以下的数字
                result = this.ConvertDigit(s4);
			
                s4 = str.Substring(0, len - 4);
                result = this.ConvertDigit(s4) + "万" + result;

                result  = result.Replace("00", "0");
            }
            else if(len <= 12)
            {
                // With nine to twelve digits there are three groups. The replacements below remove
                // a 0 before the hundred-million character, turn a 0 and the ten-thousand
                // character into a single 0, and shorten doubled zeros.
                s4 = str.Substring(len - 4, 4);	//取得万以下的数字
                result = this.ConvertDigit(s4);

                s4 = str.Substring(len - 8, 4);	//取得万至亿之间的数字
                result = this.ConvertDigit(s4) + "万" + result;
			
                s4 = str.Substring(0, len - 8);	//取得亿以上的数字
                result = this.ConvertDigit(s4) + "亿" + result;

                result = result.Replace("0亿", "亿");
                result = result.Replace("0万", "0");
                result = result.Replace("00", "0");
                result = result.Replace("00", "0");
				
            }

            len = result.Length;

            if(len >= 2)
            {
                // A trailing 0 after a unit character is dropped, so 300 is read as 3百 rather than
                // 3百0.
                switch(result.Substring(len - 2, 2))
                {
                    case "百0":
                        result = result.Substring(0, len - 2) + "百";
                        break;
					
                    case "千0":
                        result = result.Substring(0, len - 2) + "千";
                        break;
					
                    case "万0":
                        result = result.Substring(0, len - 2) + "万";
                        break;

                    case "亿0":
                        result = result.Substring(0, len - 2) + "亿";
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// 根据一个数字的长度转换数字
        /// </summary>
        /// <param name="str">要转换的数字</param>
        /// <returns></returns>
        private string ConvertDigit(string str)
        {
            // Lengths outside one to four give an empty result. Replacing 十0 with 十 drops the zero
            // of a round ten, so 20 is read as 2十.
            int len = str.Length;
            string result = "";
            switch(len)
            {
                case 1:
                    result = str;
                    break;
                case 2:
                    result = this.Convert2Digit(str);
                    break;
                case 3:
                    result = this.Convert3Digit(str);
                    break;
                case 4:
                    result = this.Convert4Digit(str);
                    break;
            }
            result = result.Replace("十0", "十");
            len = result.Length;
            
            return result;
        }

        /// <summary>
        /// 转换4位的数字
        /// </summary>
        /// <param name="str">要转换的数字</param>
        /// <returns></returns>
        private string Convert4Digit(string str)
        {
            // Each digit is followed by its unit; a zero loses its unit and runs of zeros
            // collapse. So 1005 goes from 1千0百0十5 to 1千005 and then to 1千05.
            string s1 = str.Substring(0, 1);
            string s2 = str.Substring(1, 1);
            string s3 = str.Substring(2, 1);
            string s4 = str.Substring(3, 1);
            
            string result = "";
            result += s1 + "千";
            result += s2 + "百";
            result += s3 + "十";
            result += s4;
			
            result = result.Replace("0千", "0");
            result = result.Replace("0百", "0");
            result = result.Replace("0十", "0");
            result = result.Replace("00", "0");
            result = result.Replace("00", "0");
            result = result.Replace("00", "0");

            return result;
        }

        /// <summary>
        /// 转换3位数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string Convert3Digit(string str)
        {
            // Same scheme for three digits: 105 goes from 1百0十5 to 1百05.
            string s1 = str.Substring(0, 1);
            string s2 = str.Substring(1, 1);
            string s3 = str.Substring(2, 1);
            
            string result = "";
            result += s1 + "百";
            result += s2 + "十";
            result += s3;
			
            result = result.Replace("0百", "0");
            result = result.Replace("0十", "0");
            result = result.Replace("00", "0");		
            result = result.Replace("00", "0");

            return result;
        }

        /// <summary>
        /// 转换2位的数字
        /// </summary>
        /// <param name="str">要转换的数字</param>
        /// <returns></returns>
        private string Convert2Digit(string str)
        {
            // 35 becomes 3十5, while a leading zero drops its unit, so 07 gives 07.
            string s1 = str.Substring(0, 1);
            string s2 = str.Substring(1, 1);

            string result = "";
            result += s1 + "十";
            result += s2;
			
            result = result.Replace("0十", "0");
            result = result.Replace("00", "0");

            return result;
        }
    }
}

namespace AnswerSheet
{
    /// <summary>
    /// 摄像头连续阅卷（无学生名册）时的结果比较器：只有连续两次识别出相同的结果，
    /// 才认为答题卡已放稳、读数可靠。
    /// </summary>
    public static class ResultComparator
    {
        private static string strLastResultID = null; //上一次的识别结果

        /// <summary>
        /// 比较本次与上一次的识别结果，并记住本次的结果
        /// </summary>
        /// <param name="p_ResultID">本次的识别结果（clsAnswerCardAnalyzer.GetResultID）</param>
        /// <returns>与上一次的结果相同时返回 true，否则返回 false</returns>
        public static bool CompareResult(string p_ResultID)
        {
            // The first call never matches because nothing is stored yet. Since every result is
            // stored, a changed reading restarts the two-in-a-row count.
            bool bleSame = (strLastResultID != null) && (strLastResultID == p_ResultID);

            strLastResultID = p_ResultID;

            return bleSame;
        }
    }
}

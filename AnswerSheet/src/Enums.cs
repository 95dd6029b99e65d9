namespace AnswerSheet
{
    /// <summary>
    /// 图像输入方式（阅卷方式）
    /// </summary>
    public enum OperateMode
    {
        /// <summary>摄像头</summary>
        WebCamera,
        /// <summary>数码相机</summary>
        DigitalCamera,
        /// <summary>扫描仪</summary>
        Scanner,
        /// <summary>手工录入</summary>
        ManualInput,
        /// <summary>摄像头的另一个名字，与 WebCamera 是同一个值</summary>
        Camera = WebCamera
    }

    /// <summary>
    /// 播报成绩时的音色
    /// </summary>
    public enum EnumSex
    {
        /// <summary>男声（M*.wav）</summary>
        Man,
        /// <summary>女声（W*.wav）</summary>
        Woman,
        /// <summary>女声的另一个名字，与 Woman 是同一个值</summary>
        Women = Woman
    }

    /// <summary>
    /// 鼠标在裁剪窗口（frmBecloud）上的位置，决定拖动时改变哪条边
    /// </summary>
    public enum enumMousePostion
    {
        /// <summary>不在边框上（默认值）</summary>
        Other = 0,
        /// <summary>左上角</summary>
        LeftTop,
        /// <summary>左下角</summary>
        LeftBottom,
        /// <summary>左边</summary>
        Left,
        /// <summary>右上角</summary>
        RightTop,
        /// <summary>右下角</summary>
        RightBottom,
        /// <summary>右边</summary>
        Right,
        /// <summary>上边</summary>
        Top,
        /// <summary>下边</summary>
        Bottom
    }
}

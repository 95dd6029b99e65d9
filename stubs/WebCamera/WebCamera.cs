// Stand-in for the webcam (a camera device, driven on Windows through avicap32): only the
// members frmMain calls. The camera's picture is the image file named by the environment
// variable ANSWERSHEET_CAMERA_IMAGE, read again at each capture; with the variable unset or the
// file missing there is no camera. The driver's format and display dialogs do nothing.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace AnswerSheet
{
    /// <summary>
    /// A webcam whose picture is an image file (ANSWERSHEET_CAMERA_IMAGE).
    /// </summary>
    public class WebCamera
    {
        /// <summary>
        /// The environment variable that names the camera's picture.
        /// </summary>
        public const string ImageVariable = "ANSWERSHEET_CAMERA_IMAGE";

        private const int intFrameWidth = 640;   //捕获图像的宽度
        private const int intFrameHeight = 480;  //捕获图像的高度

        private PictureBox picPreview;  //显示预览的窗口
        private int intPreviewWidth;
        private int intPreviewHeight;
        private Image imgPreview;       //预览窗口中由本类放入的图像

        /// <summary>
        /// 构造函数
        /// </summary>
        public WebCamera()
        {
        }

        /// <summary>
        /// Connects to the camera and shows its picture in the window, scaled to the given size.
        /// </summary>
        /// <param name="picWindow">the window for the preview</param>
        /// <param name="width">preview width</param>
        /// <param name="height">preview height</param>
        /// <returns>true when the camera works; false when there is no camera (the variable is
        /// unset, or its file is missing or not an image)</returns>
        public bool Initialize(PictureBox picWindow, int width, int height)
        {
            Bitmap bmpFrame;
            try
            {
                bmpFrame = GrabFrame();
            }
            catch (Exception)
            {
                return false;
            }

            picPreview = picWindow;
            intPreviewWidth = width;
            intPreviewHeight = height;
            ShowPreview(bmpFrame);
            bmpFrame.Dispose();
            return true;
        }

        /// <summary>
        /// Sets the capture format to 640×480 RGB24. The frames are always that, so nothing to do.
        /// </summary>
        public void Set640x480RGB()
        {
        }

        /// <summary>
        /// The driver's display dialog: there is none, nothing is shown.
        /// </summary>
        public void ShowDisplayDialog()
        {
        }

        /// <summary>
        /// The driver's format dialog: there is none, nothing is shown.
        /// </summary>
        public void ShowQualityDialog()
        {
        }

        /// <summary>
        /// Captures a frame and puts it on the clipboard as an image.
        /// </summary>
        /// <exception cref="InvalidOperationException">the camera gives no picture</exception>
        public void CopyToClipBorad()
        {
            // The clipboard keeps the bitmap itself and reads it whenever the clipboard is asked
            // for it, so this frame is not disposed here.
            Clipboard.SetImage(GrabFrame());
        }

        /// <summary>
        /// Captures a frame.
        /// </summary>
        /// <returns>the frame, a 640×480 Bitmap in Format24bppRgb</returns>
        /// <exception cref="InvalidOperationException">the camera gives no picture</exception>
        public Image getCaptureImage()
        {
            return GrabFrame();
        }

        /// <summary>
        /// Captures a frame and writes it as an uncompressed 24-bit BMP (bottom-up rows,
        /// BI_RGB, 40-byte information header).
        /// </summary>
        /// <param name="path">the file to write (replaced if it exists)</param>
        /// <exception cref="InvalidOperationException">the camera gives no picture</exception>
        public void SaveToDIB(string path)
        {
            using (Bitmap bmpFrame = GrabFrame())
            {
                bmpFrame.Save(path, ImageFormat.Bmp);
            }
        }

        /// <summary>
        /// Reads the camera's picture as a 640×480 24-bit frame, and shows it in the preview.
        /// </summary>
        private Bitmap GrabFrame()
        {
            string strFileName = Environment.GetEnvironmentVariable(ImageVariable);
            if (string.IsNullOrEmpty(strFileName))
            {
                throw new InvalidOperationException("No camera: " + ImageVariable + " is not set.");
            }
            if (!File.Exists(strFileName))
            {
                throw new InvalidOperationException("No camera: " + strFileName + " is missing.");
            }

            Bitmap bmpFrame = new Bitmap(intFrameWidth, intFrameHeight, PixelFormat.Format24bppRgb);
            try
            {
                // The file is read whole first, so it is not held open or locked.
                using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(strFileName)))
                using (Image imgSource = Image.FromStream(ms))
                using (Graphics g = Graphics.FromImage(bmpFrame))
                {
                    g.Clear(Color.Black);
                    if (imgSource.Width == intFrameWidth && imgSource.Height == intFrameHeight)
                    {
                        // Same size: copy the pixels unchanged.
                        g.InterpolationMode = InterpolationMode.NearestNeighbor;
                        g.PixelOffsetMode = PixelOffsetMode.Half;
                    }
                    else
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    }
                    g.DrawImage(imgSource, new Rectangle(0, 0, intFrameWidth, intFrameHeight));
                }
            }
            catch (Exception ex)
            {
                bmpFrame.Dispose();
                throw new InvalidOperationException("No camera: " + strFileName + " is not a readable image.", ex);
            }

            ShowPreview(bmpFrame);
            return bmpFrame;
        }

        /// <summary>
        /// Shows a frame in the preview window, scaled to the preview size.
        /// </summary>
        private void ShowPreview(Bitmap bmpFrame)
        {
            if (picPreview == null || picPreview.IsDisposed || picPreview.InvokeRequired)
            {
                return;
            }

            Bitmap bmpPreview = new Bitmap(Math.Max(1, intPreviewWidth), Math.Max(1, intPreviewHeight), PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(bmpPreview))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(bmpFrame, new Rectangle(0, 0, bmpPreview.Width, bmpPreview.Height));
            }

            Image imgOld = imgPreview;
            picPreview.Image = bmpPreview;
            imgPreview = bmpPreview;
            // Only the picture this class put there is released; the program's own is left alone.
            if (imgOld != null)
            {
                imgOld.Dispose();
            }
        }
    }
}

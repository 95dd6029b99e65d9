/*
 * Turns a scanned answer-card image into a grid of marked and unmarked cells. The constructor
 * opens the image, AnalyseBmpStream reads its header, ColorToGray fills byMap with gray levels,
 * and a GrayToBlackWhite method rewrites byMap as 0 for black and 1 for white, with byShowMap as a
 * display copy. FindMaxRegion traces the frame into aryPathPoints, GetFourVertexes finds its
 * corners and tilt, Rotation and AdjustDirection straighten it, GetOutskirt builds per-row and
 * per-column frame edges, and GetResult or Calibration fills byResult. Steps share state through
 * fields, so each needs the fields of earlier steps set, and each appends to a timestamped log.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Drawing.Imaging;

namespace ImageRecognition
{
	/// <summary>
	/// ImageCard 的摘要说明。
	/// </summary>
	public class ImageCard
	{
		/// <summary>
		/// Integer luminance weights for red, green and blue. They sum to 256, so
		/// (R*77+G*151+B*28+128)/256 always stays within 0..255, and the +128 rounds to the nearest
		/// value. White gives (255*256+128)/256 = 255.
		/// </summary>
		private const int SCALERED=77;//系数
		private const int SCALEGREEN=151;//系数
		private const int SCALEBLUE=28;//系数
		/// <summary>
		/// Cap on the shared counter p_Deep in the recursive FillRegion overload. Once the counter
		/// passes 5000 the fill stops spreading.
		/// </summary>
		private const int DEEPMAX=5000;//填充时最大的递归深度
		/// <summary>
		/// Gray levels written only into byShowMap, for display. FRAMECOLOR marks the extended
		/// frame edges in GetFourVertexes, CELLCOLOR marks cell outlines and unmarked corner
		/// pixels, and FILLCOLOR marks black pixels in the corner squares of AdjustDirection.
		/// </summary>
		private const byte FRAMECOLOR=220;//框线颜色
		private const byte CELLCOLOR=128;//选项框颜色
		private const byte FILLCOLOR=180;//标记填充颜色
		/// <summary>
		/// White pixels inside a cell judged marked are painted OKCOLOR. ReGetResult looks for
		/// exactly this value when it turns a rejected option back to 255.
		/// </summary>
		private const byte OKCOLOR=220;//无缺陷填充颜色
		private const byte UNOKCOLOR=255;//有缺陷填充颜色

		#region 属性
		/// <summary>
		/// 图像文件名
		/// </summary>
		private String strFileName;
		/// <summary>
		/// 本图像的行数
		/// </summary>
		private Int32 intRowCount;
		/// <summary>
		/// 本图像的列数
		/// </summary>
		private Int32 intColCount;
		/// <summary>
		/// 变形的最大上偏移量
		/// </summary>
		private Int32 intMaxOffsetTop;
		/// <summary>
		/// 变形的最大下偏移量
		/// </summary>
		private Int32 intMaxOffsetBottom;
		/// <summary>
		/// 变形的最大左偏移量
		/// </summary>
		private Int32 intMaxOffsetLeft;
		/// <summary>
		/// 变形的最大右偏移量
		/// </summary>
		private Int32 intMaxOffsetRight;
		/// <summary>
		/// 存放行偏移量
		/// </summary>
		private Int32[] intRowOffset;
		/// <summary>
		/// 存放列偏移量
		/// </summary>
		private Int32[] intColOffset;
		/// <summary>
		/// 读取图像内容的文件流
		/// </summary>
		private Stream fsMain;
		/// <summary>
		/// 文件流的BinaryReader
		/// </summary>
		private BinaryReader brMain;
		/// <summary>
		/// 文件流的大小
		/// </summary>
		int intFileSize;
		/// <summary>
		/// 图像的宽度
		/// </summary>
		public int intWidth;
		/// <summary>
		/// 图像的高度
		/// </summary>
		public int intHeight;
		/// <summary>
		/// 颜色深度
		/// </summary>
		private int intBitCount;
		/// <summary>
		/// 压缩类型
		/// </summary>
		private int intCompression;
		/// <summary>
		/// 调色板的开始地址
		/// </summary>
		private int intPaletteStartAddrees;
		/// <summary>
		/// 调色板中索引的个数
		/// </summary>
		private int intColorIndexCount;
		/// <summary>
		/// 调色板的大小
		/// </summary>
		int intPaletteSize;
		/// <summary>
		/// 数据的开始地址
		/// </summary>
		private int intBmpDataStartAdrees;
		/// <summary>
		/// 数据的大小
		/// </summary>
		private int intBmpDataSize;
		/// <summary>
		/// 存放二进制图像
		/// </summary>
		public byte[,] byMap;
		/// <summary>
		/// 存放二进制图像转换后的灰度图像
		/// </summary>
		public byte[,] byShowMap;
		/// <summary>
		/// 存放本图像的阅卷结果
		/// </summary>
		public byte[,] byResult;
		/// <summary>
		/// 某一行的总和
		/// </summary>
		public int[] intSumRow;
		/// <summary>
		/// 某一列的总和
		/// </summary>
		public int[] intSumCol;
		/// <summary>
		/// 灰度图像的中心点
		/// </summary>
		private Point pointCenter;
		/// <summary>
		/// 灰度图像的灰度分布
		/// </summary>
		public Int32[] intGrayDistribution;
		/// <summary>
		/// 灰度图像的灰度平均值
		/// </summary>
		private byte _GrayAverage;
		/// <summary>
		/// 灰度图像的灰度平均值
		/// </summary>
		public byte GrayAverage
		{
			// Set by every color converter and by Downsizing to the mean of the per-row mean gray
			// values. GetIterativeThreshold returns it when its iteration does not settle.
			get	{ return _GrayAverage; }
			set { _GrayAverage = value; }
		}

		/// <summary>
		/// 找到边框后，算得的图像的外缘点的个数
		/// </summary>
		private int intGirth;
		/// <summary>
		/// 本图像的外缘点
		/// </summary>
		private Point[] aryPathPoints;
		/// <summary>
		/// 是否已找到边框起点
		/// </summary>
		private bool IsFindEnd;
		/// <summary>
		/// 本图像的顶部横坐标
		/// </summary>
		private int intTop;
		/// <summary>
		/// 本图像的底部横坐标
		/// </summary>
		private int intBottom;
		/// <summary>
		/// 本图像的左侧纵坐标
		/// </summary>
		private int intLeft;
		/// <summary>
		/// 本图像的右侧纵坐标
		/// </summary>
		private int intRight;
		/// <summary>
		/// 本图像的左侧中点坐标索引
		/// </summary>
		private int intLeftMidpointIndex;
		/// <summary>
		/// 本图像的顶部中点坐标索引
		/// </summary>
		private int intTopMidpointIndex;
		/// <summary>
		/// 本图像的右侧中点坐标索引
		/// </summary>
		private int intRightMidpointIndex;
		/// <summary>
		/// 本图像的底部中点坐标索引
		/// </summary>
		private int intBottomMidpointIndex;
		/// <summary>
		/// 本图像的外缘左上顶点
		/// </summary>
		private Point pntLeftTop;
		/// <summary>
		/// 本图像的外缘右上顶点
		/// </summary>
		private Point pntRightTop;
		/// <summary>
		/// 本图像的外缘左下顶点
		/// </summary>
		private Point pntLeftBottom;
		/// <summary>
		/// 本图像的外缘右下顶点
		/// </summary>
		private Point pntRightBottom;
		/// <summary>
		/// 本图像的外缘的倾斜度
		/// </summary>
		private double _Inclination;
		/// <summary>
		/// 本图像的外缘的倾斜度
		/// </summary>
		public double Inclination
		{
			// Frame tilt in radians, written by GetFourVertexes. GetOutskirt rotates the traced
			// points by this angle with the same formula Rotation uses for the corner points.
			get { return _Inclination; }
			set { _Inclination = value; }
		}
		/// <summary>
		/// 本图像的如左右两侧外缘点坐标数组
		/// </summary>
		private int[,] aryLeftRight;
		/// <summary>
		/// 本图像的如上下两侧外缘点坐标数组
		/// </summary>
		private int[,] aryTopBottom;
		/// <summary>
		/// 本次阅卷的所有步骤的详细信息
		/// </summary>
		private StringBuilder strLog;
		/// <summary>
		/// 开始时间信息
		/// </summary>
		private DateTime dtBeginTime;
		/// <summary>
		/// 结束时间信息
		/// </summary>
		private DateTime dtEndTime;

		/// <summary>
		/// 左侧黑边的宽度
		/// </summary>
		private int intBlackMarginWidth;
		/// <summary>
		/// 识别选项框内是否填涂了选项的百分比参数
		/// </summary>
		private int intBeplasterPercent;
		/// <summary>
		/// 空白选项框点的列表
		/// </summary>
		private int[,] aryBlankPoint;
		/// <summary>
		/// 大于90度旋转的度数
		/// </summary>
		private int intBigDegree90;
		/// <summary>
		/// 单选题 结构对象集
		/// </summary>
		private ArrayList alRadionAnserCardItems;
		/// <summary>
		/// 答题卡识别结果详细集
		/// </summary>
		private SortedList slResultDetail;

		/// <summary>
		/// 本次阅卷的所有步骤的详细信息
		/// </summary>
		public string Log
		{
			// Returns all text logged so far. Each step and ThrowImageCardException append to it,
			// and nothing clears it.
			get { return strLog.ToString(); }
		}

		#endregion

		#region 构造函数及析构函数
		/// <summary>
		/// Base constructor, reached by both longer ones. It marks every cell as readable
		/// (aryBlankPoint all 1), starts the log with the time, file name and grid size, and opens
		/// fsMain for reading. intRowOffset, intColOffset, the four maximum offsets, the margin
		/// width and the fill percent stay null or 0 here. GetResult and Calibration index the
		/// offset arrays, so they need the longer constructors or ResetOffsetValue first.
		/// </summary>
		public ImageCard(string p_FileName,Int32 p_RowCount,Int32 p_ColCount)
		{
			strFileName=p_FileName;
			intRowCount=p_RowCount;
			intColCount=p_ColCount;

			//重新定义题卡结果数组
			aryBlankPoint = new Int32[intRowCount,intColCount];
			// An empty list makes ReGetResult apply no one-answer rule.
			alRadionAnserCardItems = new ArrayList();
			for(int i=0; i<intRowCount; i++)
			{
				for (int j=0; j < intColCount; j++)
				{
					aryBlankPoint[i,j]=1;
				}
			}

			//记录阅卷日志信息
			strLog=new StringBuilder(DateTime.Now.ToString("HH:mm:ss.fff")+":"+p_FileName+"    "+p_RowCount+"行    "+p_ColCount+"列\r\n");
			// A missing file, or any extension other than .BMP, .JPG or .TIF (case ignored, so
			// .JPEG is refused), makes the constructor throw, so no instance exists without an
			// open stream.
			if (File.Exists(p_FileName))
			{
				FileInfo fiFile=new FileInfo(p_FileName);
				switch (fiFile.Extension.ToUpper())
				{
					case ".BMP":
						fsMain=new FileStream(p_FileName,FileMode.Open,FileAccess.Read);
						break;
					case ".JPG":
					case ".TIF":
						// JPG and TIF are first re-saved as Temp.BMP beside the source image,
						// so only one BMP parser is needed.
						Image image=Image.FromFile(p_FileName,true);
						// FileMode.OpenOrCreate reuses a Temp.BMP already in that directory. The
						// write stream is closed and the file reopened read-only, so
						// AnalyseBmpStream reads the finished file from position 0.
						fsMain=new FileStream(fiFile.DirectoryName+"/Temp.BMP",FileMode.OpenOrCreate,FileAccess.Write);
						image.Save(fsMain,ImageFormat.Bmp);
						image.Dispose();
						fsMain.Close();
						fsMain=new FileStream(fiFile.DirectoryName+"/Temp.BMP",FileMode.Open,FileAccess.Read);
						break;
					default:
						ThrowImageCardException("不能识别除BMP、JPG、TIF之外的图像文件！");
						break;
				}
			}
			else
			{
				ThrowImageCardException(p_FileName+"未找到!");
			}
		}

		/// <summary>
		/// 图像信息类的构造函数
		/// </summary>
		/// <param name="p_FileName">图像文件名</param>
		/// <param name="p_RowCount">行数</param>
		/// <param name="p_ColCount">列数</param>
		/// <param name="p_MaxOffsetTop">变形或变形的最大上偏移量</param>
		/// <param name="p_MaxOffsetBottom">变形或变形的最大下偏移量</param>
		/// <param name="p_MaxOffsetLeft">变形或变形的最大左偏移量</param>
		/// <param name="p_MaxOffsetRight">变形或变形的最大右偏移量</param>
		/// <param name="p_RowOffset">存放行偏移量</param>
		/// <param name="p_ColOffset">存放列偏移量</param>
		/// <param name="p_BlackMarginWidth">左边黑边的宽度</param>
		/// <param name="p_BeplasterPercent">识别选项框内是否填涂了选项的百分比参数</param>
		public ImageCard(string p_FileName,int p_RowCount,int p_ColCount,
			int p_MaxOffsetTop,int p_MaxOffsetBottom,int p_MaxOffsetLeft,int p_MaxOffsetRight,
			int[] p_RowOffset,Int32[] p_ColOffset,int p_BlackMarginWidth,int p_BeplasterPercent):this(p_FileName,p_RowCount,p_ColCount)
		{
			// The four maximum offsets are used by Transmute. The row and column offset arrays
			// shift each cell's position in GetResult and Calibration, so they need at least
			// intRowCount and intColCount entries. The margin width sets how many left columns
			// ClearBlackMargin checks, and the percent sets the black area a marked cell needs.
			intMaxOffsetTop=p_MaxOffsetTop;
			intMaxOffsetBottom=p_MaxOffsetBottom;
			intMaxOffsetLeft=p_MaxOffsetLeft;
			intMaxOffsetRight=p_MaxOffsetRight;
			intRowOffset=p_RowOffset;
			intColOffset=p_ColOffset;
			intBlackMarginWidth=p_BlackMarginWidth;
			intBeplasterPercent=p_BeplasterPercent;
		}
		
		/// <summary>
		/// 图像信息类的构造函数
		/// </summary>
		/// <param name="p_FileName">图像文件名</param>
		/// <param name="p_RowCount">行数</param>
		/// <param name="p_ColCount">列数</param>
		/// <param name="p_MaxOffsetTop">变形或变形的最大上偏移量</param>
		/// <param name="p_MaxOffsetBottom">变形或变形的最大下偏移量</param>
		/// <param name="p_MaxOffsetLeft">变形或变形的最大左偏移量</param>
		/// <param name="p_MaxOffsetRight">变形或变形的最大右偏移量</param>
		/// <param name="p_RowOffset">存放行偏移量</param>
		/// <param name="p_ColOffset">存放列偏移量</param>
		/// <param name="p_BlackMarginWidth">左边黑边的宽度</param>
		/// <param name="p_BeplasterPercent">识别选项框内是否填涂了选项的百分比参数</param>
		/// <param name="p_BlankPoint">空白的题目</param>
		/// <param name="p_RadioAswerCardItems">单选题信息对象集</param>
		public ImageCard(string p_FileName, int p_RowCount, int p_ColCount, 
			int p_MaxOffsetTop, int p_MaxOffsetBottom, int p_MaxOffsetLeft, int p_MaxOffsetRight, 
			int[] p_RowOffset, int[] p_ColOffset, int p_BlackMarginWidth, int p_BeplasterPercent, 
			int[,] p_BlankPoint,ArrayList p_RadioAswerCardItems):this(p_FileName, p_RowCount, p_ColCount, 
			p_MaxOffsetTop, p_MaxOffsetBottom, p_MaxOffsetLeft, p_MaxOffsetRight, 
			p_RowOffset, p_ColOffset, p_BlackMarginWidth, p_BeplasterPercent)
		{
			// Replaces the all-1 map and the empty list built by the base constructor. Cells whose
			// entry is not 1 are skipped by GetResult and read as 0. Each list item is an int[]
			// that ReGetResult reads as start row, start column, option count and direction flag.
			aryBlankPoint = p_BlankPoint;
			alRadionAnserCardItems = p_RadioAswerCardItems;
		}

		#endregion

		#region 读取图像的详细信息
		/// <summary>
		/// 读取图像的详细信息
		/// </summary>
		public void AnalyseBmpStream()
		{
			// Parses the 14-byte file header and the info header after it. It stores the size, bit
			// depth, compression, palette address and data address in fields that the converters
			// use. It reads from the stream's current position, which is 0 right after
			// construction. Every check below throws before any pixel data is read.
			brMain=new BinaryReader(fsMain);
			//读取文件属性
			byte[] bFileHeader=new byte[14];
			// The first two bytes must equal the bitmap signature; any other stream goes to the
			// else branch at the end.
			brMain.Read(bFileHeader,0,14);
			//检查文件头
			if (BitConverter.ToInt16(bFileHeader,0)==19778)
			{
				//文件大小
				intFileSize=BitConverter.ToInt32(bFileHeader,2);
				//位图数据的开始地址
				intBmpDataStartAdrees=BitConverter.ToInt32(bFileHeader,10);
				//读取DIB属性中的信息标题的大小
				byte[] bDibHeaderSize=brMain.ReadBytes(4);
				//位图信息标题的大小
				int intHeaderSize=BitConverter.ToInt32(bDibHeaderSize,0);
				// An info header shorter than 40 bytes lacks the fields read below, which reach
				// offset 35. A size running past the end of the file cannot be read.
				if (intHeaderSize<40 || intHeaderSize>fsMain.Length-14)
				{
					ThrowImageCardException(strFileName+"的位图信息标题无效!");
				}
				//读取位图信息标题
				byte[] bBmpInformationHeader=new byte[intHeaderSize];
				// The four size bytes were already consumed, so they are copied to the start of
				// the buffer. This keeps every field offset below relative to the start of the
				// info header.
				bBmpInformationHeader[0]=bDibHeaderSize[0];
				bBmpInformationHeader[1]=bDibHeaderSize[1];
				bBmpInformationHeader[2]=bDibHeaderSize[2];
				bBmpInformationHeader[3]=bDibHeaderSize[3];
				brMain.Read(bBmpInformationHeader,4,intHeaderSize-4);
				//图像的宽度
				intWidth=BitConverter.ToInt32(bBmpInformationHeader,4);
				//图像的高度
				intHeight=BitConverter.ToInt32(bBmpInformationHeader,8);
				//取得灰度图像的中心点
				pointCenter=new Point(intWidth/2,intHeight/2);
				//颜色深度
				intBitCount=Convert.ToInt32(BitConverter.ToInt16(bBmpInformationHeader,14));
				//压缩类型
				intCompression=BitConverter.ToInt32(bBmpInformationHeader,16);
				//数据的大小
				intBmpDataSize=BitConverter.ToInt32(bBmpInformationHeader,20);
				//如果数据的大小为0则计算数据的大小
				if (intBmpDataSize==0)
				{
					// Uncompressed bitmaps may store 0 here. The size is then taken as everything
					// from the pixel-data start to the file size given in the file header.
					intBmpDataSize=intFileSize-intBmpDataStartAdrees;
				}
				//调色板的开始地址
				intPaletteStartAddrees=intHeaderSize+14;
				//调色板中索引的个数
				intColorIndexCount=BitConverter.ToInt32(bBmpInformationHeader,32);
				//如果没有保存在图像中则计算：根据颜色深度
				if (intColorIndexCount==0)
				{
					// A stored count of 0 means the default of 2^bits entries of 4 bytes for 1, 4
					// and 8 bits; 8 bits gives 256 entries and 1024 bytes. For 16 and 32 bits with
					// compression 3, 12 bytes after the header are counted as the palette. Other
					// depths get no palette.
					switch (intBitCount)
					{
						case 1:
							intColorIndexCount=2;
							intPaletteSize=8;
							break;
						case 4:
							intColorIndexCount=16;
							intPaletteSize=64;
							break;
						case 8:
							intColorIndexCount=256;
							intPaletteSize=1024;
							break;
						case 16:
							if (intCompression==3)
							{
								intColorIndexCount=3;
								intPaletteSize=12;
							}
							else
							{
								intPaletteSize=0;
							}
							break;
						case 24:
							intPaletteSize=0;
							break;
						case 32:
							if (intCompression==3)
							{
								intColorIndexCount=3;
								intPaletteSize=12;
							}
							else
							{
								intPaletteSize=0;
							}
							break;
						default:
							intPaletteSize=0;
							break;
					}
				}
				else
				{
					//保存在图像中则计算
					intPaletteSize=4*intColorIndexCount;
				}

				//检查调色板及位图数据是否在文件范围之内
				long lngStreamLength=fsMain.Length;
				// The entry count and palette size must fit between the palette start and the end
				// of the stream. Example: a 1000-byte file with the palette at byte 54 allows at
				// most (1000-54)/4 = 236 entries.
				if (intColorIndexCount<0 || intColorIndexCount>(lngStreamLength-intPaletteStartAddrees)/4
					|| intPaletteSize<0 || intPaletteStartAddrees+(long)intPaletteSize>lngStreamLength)
				{
					ThrowImageCardException(strFileName+"的调色板信息无效!");
				}
				// A zero height or a non-positive width is refused. A negative height (rows stored
				// top-down) passes this check, but every converter later throws for it.
				if (intWidth<=0 || intHeight==0 || intBmpDataStartAdrees<0 || intBmpDataStartAdrees>lngStreamLength)
				{
					ThrowImageCardException(strFileName+"的图像尺寸或数据地址无效!");
				}
				if (intHeight>0)
				{
					// The stored row size includes each row's padding. Example: 101 pixels at 24
					// bits need (101*24+7)/8 = 303 bytes and are stored as 304, so dataSize/height
					// = 304 passes. Rows shorter than needed, or data running past the end of the
					// stream, throw.
					long lngRowSize=intBmpDataSize/intHeight;
					long lngMinRowSize=((long)intWidth*intBitCount+7)/8;
					if (intBmpDataSize<0 || lngRowSize<lngMinRowSize
						|| lngRowSize*intHeight>lngStreamLength-intBmpDataStartAdrees)
					{
						ThrowImageCardException(strFileName+"的位图数据与图像尺寸不符!");
					}
				}
			}
			else
			{
				// This throw is made directly rather than through ThrowImageCardException, so
				// unlike the other failures it is not written to the log.
				throw new ImageCardException(strFileName+"不是Windows Bitmap文件，或者未能转换成Windows Bitmap文件!");
			}
		}
		#endregion

		#region 彩色转换为灰度
		/// <summary>
		/// 彩色转换为灰度
		/// </summary>
		public void ColorToGray()
		{
			// Dispatches on the bit depth read by AnalyseBmpStream. Each converter reads every
			// pixel row into byMap, fills the 256-entry histogram, sets GrayAverage, and then
			// closes the reader and stream, so a second call has nothing to read. Downsizing then
			// shrinks the result to 640×480 if needed.
			dtBeginTime=DateTime.Now;
			strLog.Append(dtBeginTime.ToString("HH:mm:ss.fff")+":彩色转换为灰度开始\r\n");
			switch (intBitCount)
            {
				case 1:
					Color1ToGray();
					break;
				case 4:
					Color4ToGray();
					break;
				case 8:
					Color8ToGray();
					break;
				case 16:
					Color16ToGray();
					break;
				case 24:
					Color24ToGray();
					break;
				case 32:
					Color32ToGray();
					break;
				default:
					// Depths other than 1, 4, 8, 16, 24 and 32 throw here, before Downsizing runs.
					ThrowImageCardException("暂不支持此种彩色进行灰度转换");
                    break;
			}
			Downsizing();
			dtEndTime=DateTime.Now;
			TimeSpan ts=dtEndTime-dtBeginTime;
			strLog.Append(dtEndTime.ToString("HH:mm:ss.fff")+":彩色转换为灰度结束,耗时"+ts.TotalMilliseconds.ToString("0")+"毫秒\r\n\r\n");
		}

		/// <summary>
		/// 1位彩色图像转换为灰度（1位单色Bitmap图像：此种位图包含两种颜色，就单压缩来说应该有三种压缩方式，但Windows压缩只有两种颜色）
		/// </summary>
		private void Color1ToGray()
		{
			//读取调色板信息
			byte[] paletteGrayValue=GetPaletteGrayArray();

			// Each stored byte holds eight pixels, most significant bit first, and each bit
			// indexes the two-entry gray table. GetPaletteGrayArray moves the stream to the
			// palette itself, so it must run before fsMain.Position is set to the pixel data.
			int intTemp,intValue;
			byte bytGrayValue=0;
			
			//统计灰度平均值
			int intRowGryaSum=0,intTotalGrySum = 0;
			this.intGrayDistribution=new Int32[256];
			
			//计算倒序后的每行字节
			int intRowSize=intBmpDataSize/intHeight;
			//读取位图数据，从后向前读取行，因为bmp图像是上下倒置的（原点在左下角）
			fsMain.Position=intBmpDataStartAdrees;
			if (intHeight>0)
			{
				byMap=new byte[intHeight,intWidth];
				byte[] byTemp=new byte[intRowSize];
				switch (this.intCompression)
				{
						//未压缩
					case 0:
						// Masks for bit 7 down to bit 0. Example: byte 0xA0 with pxl = 2 masks 32
						// and shifts right by 5, giving index 1.
						int[] sumMath=new int[]{128,64,32,16,8,4,2,1};
						// Stored rows run bottom-up, so the first row read becomes byMap row
						// intHeight-1 and the last becomes row 0.
						for(int row=intHeight-1;row>=0;row--)
						{
							byTemp=brMain.ReadBytes(intRowSize);
							intRowGryaSum=0;	//灰度平均值的初始化
							int curCol=0;
							//一行中的所有像素值，每个字节为八个像素的：从高位到低位依次为八个像素
							for(int col=0;col<intRowSize;col++)
							{
								intTemp=byTemp[col];
								for(int pxl=0;pxl<8;pxl++)
								{
									intValue=intTemp&sumMath[pxl];
									intValue=intValue>>(7-pxl);
									// Bits past the image width are row padding. Once curCol
									// reaches intWidth, every remaining bit of the row is skipped,
									// and the next row is still read in full from the stream.
									// Example: a width of 10 uses all of byte 0 and two bits of
									// byte 1.
									if (curCol>=intWidth)
									{
										break;
									}
									bytGrayValue=paletteGrayValue[intValue];
									byMap[row,curCol]=bytGrayValue;
									this.intGrayDistribution[bytGrayValue]+=1;
									intRowGryaSum+=bytGrayValue;
									curCol++;
								}
							}
							// Each row mean is truncated before it is summed, so GrayAverage is a
							// mean of truncated row means rather than of all pixels.
							intRowGryaSum/=this.intWidth;//计算平均灰度值
							intTotalGrySum+=intRowGryaSum;//将灰度平均值累加
						}
						GrayAverage=Convert.ToByte(intTotalGrySum/this.intHeight);//求取图像平均灰度
						break;
					// Compression codes 1 to 3 close the reader and stream before throwing,
					// because the throw skips the closing calls after the switch.
					case 1:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持RLE8压缩方式的单色位图进行灰度转换。");
						break;
					case 2:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持RLE4压缩方式的单色位图进行灰度转换。");
						break;
					case 3:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持BITFIELDS压缩方式的单色位图进行灰度转换。");
						break;
				}
				brMain.Close();
				fsMain.Close();
			}
			else
			{
				brMain.Close();
				fsMain.Close();
				// A top-down image, with a negative height, is refused after the stream is closed.
				ThrowImageCardException("暂不支持正向的单色位图进行灰度转换。");
			}
		}

		/// <summary>
		/// 4位彩色图像转换为灰度（4位彩色Bitmap图像：此种位图包含16种颜色，就单压缩来说应该有三种压缩方式，但Windows压缩没有第三种）
		/// </summary>
		private void Color4ToGray()
		{
			//读取调色板信息
			byte[] paletteGrayValue=GetPaletteGrayArray();

			// Same row loop as Color1ToGray, with two 4-bit indexes per byte, high nibble first.
			// Example: byte 0x3C gives indexes 3 and then 12. For an odd width, the width check
			// skips the low nibble of the last byte used.
			int pxlAll,pxl1,pxl2;
			byte bytGrayValue=0;
			
			//统计灰度平均值
			int intRowGrySum=0,intTotalGrySum = 0;
			this.intGrayDistribution=new Int32[256];
			
			//计算倒序后的每行字节
			int intRowSize=intBmpDataSize/intHeight;
			//读取位图数据，从后向前读取行，因为bmp图像是上下倒置的（原点在左下角）
			fsMain.Position=intBmpDataStartAdrees;
			if (intHeight>0)
			{
				byMap=new byte[intHeight,intWidth];
				byte[] byTemp=new byte[intRowSize];
				switch (this.intCompression)
				{
					//未压缩
					case 0:
						for(int row=intHeight-1;row>=0;row--)
						{
							byTemp=brMain.ReadBytes(intRowSize);
							intRowGrySum=0;	//灰度平均值的初始化
							int curCol=0;
							//一行中的所有像素值，每个字节为两个像素的：从高位到低位依次为两个像素，都是4位像素
							for(int col=0;col<intRowSize;col++)
							{
								pxlAll=byTemp[col];
								
								pxl1=pxlAll&240;
								pxl1=pxl1>>4;
								if(curCol>=intWidth)
								{
									break;
								}
								bytGrayValue=paletteGrayValue[pxl1];
								byMap[row,curCol]=bytGrayValue;
								this.intGrayDistribution[bytGrayValue]+=1;
								intRowGrySum+=bytGrayValue;
								curCol++;

								pxl2=pxlAll&15;
								if(curCol>=intWidth)
								{
									break;
								}
								bytGrayValue=paletteGrayValue[pxl2];
								byMap[row,curCol]=bytGrayValue;
								this.intGrayDistribution[bytGrayValue]+=1;
								intRowGrySum+=bytGrayValue;
								curCol++;
							}
							intRowGrySum/=this.intWidth;//计算平均灰度值
							intTotalGrySum+=intRowGrySum;//将灰度平均值累加
						}
						GrayAverage=Convert.ToByte(intTotalGrySum/this.intHeight);//求取图像平均灰度
						break;
					case 1:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持RLE8压缩方式的4位彩色位图进行灰度转换。");
						break;
					case 2:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持RLE4压缩方式的4位彩色位图进行灰度转换。");
						break;
					case 3:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持BITFIELDS压缩方式的4位彩色位图进行灰度转换。");
						break;
				}
				brMain.Close();
				fsMain.Close();
			}
			else
			{
				brMain.Close();
				fsMain.Close();
				ThrowImageCardException("暂不支持正向的4位彩色位图进行灰度转换。");
			}
		}

		/// <summary>
		/// 8位彩色图像转换为灰度
		/// </summary>
		private void Color8ToGray()
		{
			//读取调色板信息
			byte[] paletteGrayValue=GetPaletteGrayArray();

			// One palette index per byte. Only the first intWidth bytes of each row are used; the
			// rest is padding.
			byte bytGrayValue=0;
			
			//统计灰度平均值
			int intRowGryaSum=0,intTotalGrySum = 0;
			this.intGrayDistribution=new Int32[256];
			
			//计算倒序后的每行字节
			int intRowSize=intBmpDataSize/intHeight;
			//读取位图数据，从后向前读取行，因为bmp图像是上下倒置的（原点在左下角）
			fsMain.Position=intBmpDataStartAdrees;
			if (intHeight>0)
			{
				byMap=new byte[intHeight,intWidth];
				byte[] byTemp=new byte[intRowSize];
				switch (this.intCompression)
				{
					//未压缩
					case 0:
						for(int row=intHeight-1;row>=0;row--)
						{
							byTemp=brMain.ReadBytes(intRowSize);
							intRowGryaSum=0;	//灰度平均值的初始化
							//一行中的所有像素值，每个字节为一个像素
							for(int col=0;col<intWidth;col++)
							{
								bytGrayValue=paletteGrayValue[byTemp[col]];
								byMap[row,col]=bytGrayValue;
								this.intGrayDistribution[bytGrayValue]+=1;
								intRowGryaSum+=bytGrayValue;
							}
							intRowGryaSum/=this.intWidth;//计算平均灰度值
							intTotalGrySum+=intRowGryaSum;//将灰度平均值累加
						}
						GrayAverage=Convert.ToByte(intTotalGrySum/this.intHeight);//求取图像平均灰度
						break;
					case 1:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持RLE8压缩方式的8位彩色位图进行灰度转换。");
						break;
					case 2:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持RLE4压缩方式的8位彩色位图进行灰度转换。");
						break;
					case 3:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持BITFIELDS压缩方式的8位彩色位图进行灰度转换。");
						break;
				}
				brMain.Close();
				fsMain.Close();
			}
			else
			{
				brMain.Close();
				fsMain.Close();
				ThrowImageCardException("暂不支持正向的8位彩色位图进行灰度转换。");
			}
		}

		/// <summary>
		/// 16位彩色图像转换为灰度
		/// </summary>
		private void Color16ToGray()
		{
			// Reads 16-bit pixels with fixed 5-5-5 masks and needs no palette. BITFIELDS images
			// (compression 3) are refused in the switch below.
			this.intGrayDistribution=new Int32[256];

			byte byGray;
			int intValue,intRed,intGreen,intBlue;
			
			//计算倒序后的每行字节
			int intRowSize=intBmpDataSize/intHeight;
			fsMain.Position=intBmpDataStartAdrees;
			int intRowGrySum=0,intTotalGrySum = 0;	//临时变量：灰度值

			if (intHeight>0)
			{
				byMap=new byte[intHeight,intWidth];
				byte[] byTemp=new byte[intRowSize];
				switch (this.intCompression)
				{
					//未压缩
					case 0:
						int valueBlue=31;//代表'00000000 00011111 - BLUE-SCALE'系数28
						int valueGreen=992;//代表'00000011 11100000 – GREEN-SCALE'系数151
						int valueRed=31744;//代表'01111100 00000000 – RED-SCALE'系数77

						for(int row=intHeight-1;row>=0;row--)
						{
							byTemp=brMain.ReadBytes(intRowSize);
							intRowGrySum=0;	//灰度平均值的初始化
							//一行中的所有像素值，每两个字节为一个像素
							for(int col=0;col<intWidth;col++)
							{
								// Pixels are little-endian 16-bit values at byte offset col*2, and
								// the top bit is masked off. Example: 0x7FFF gives 31 in every
								// channel, each scaled to 255, and gray 255. 0x001F gives blue 255
								// only, and gray (255*28+128)/256 = 28.
								intValue=BitConverter.ToInt16(byTemp,col*2);//转换成int

								// After masking and shifting, each 5-bit channel falls in the
								// range 0..31 and is scaled to 0..255 like the other depths.
								intRed=(intValue & valueRed);//取出红色的5位
								intRed=(intRed>>10)*255/31;
								intGreen=(intValue & valueGreen);//取出绿色的5位
								intGreen=(intGreen >> 5)*255/31;
								intBlue=(intValue & valueBlue)*255/31;//取出蓝色的低5位
								
								byGray=Convert.ToByte((intRed*SCALERED+intGreen*SCALEGREEN+intBlue*SCALEBLUE+128)/256);
								byMap[row,col]=byGray;
								this.intGrayDistribution[byGray]+=1;//统计各灰度值的个数
								intRowGrySum+=byGray;
							}
							intRowGrySum/=this.intWidth;//计算平均灰度值
							intTotalGrySum+=intRowGrySum;//将灰度平均值累加
						}//for(int row=intHeight-1;row>=0;row--)
						GrayAverage=Convert.ToByte(intTotalGrySum/this.intHeight);//求取图像平均灰度
						break;
					case 1:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持RLE8压缩方式的16位彩色位图进行灰度转换。");
						break;
					case 2:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持RLE4压缩方式的16位彩色位图进行灰度转换。");
						break;
					case 3:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持BITFIELDS压缩方式的16位彩色位图进行灰度转换。");
						break;
				}
				brMain.Close();
				fsMain.Close();
			}	//if (intHeight>0)
			else
			{
				brMain.Close();
				fsMain.Close();
				ThrowImageCardException("暂不支持正向的16位彩色位图进行灰度转换。");
			}
		}//Color16ToGray()

		/// <summary>
		/// 24位彩色图像转换为灰度
		/// </summary>
		private void Color24ToGray()
		{
			// Reads three bytes per pixel in blue, green, red order and weights them with the same
			// 77/151/28 coefficients as the palette path.
			this.intGrayDistribution=new Int32[256];

			byte byGray;
			int intCurPos;
			
			//计算倒序后的每行字节
			int intRowSize=intBmpDataSize/intHeight;
			fsMain.Position=intBmpDataStartAdrees;
			int intRowGrySum=0,intTotalGrySum = 0;	//灰度

			if (intHeight>0)
			{
				byMap=new byte[intHeight,intWidth];
				byte[] byTemp=new byte[intRowSize];
				switch (this.intCompression)
				{
						//未压缩
					case 0:
						for(int row=intHeight-1;row>=0;row--)
						{
							byTemp=brMain.ReadBytes(intRowSize);
							intRowGrySum=0;	//灰度平均值的初始化
							//一行中的所有像素值，每三个字节为一个像素
							for(int col=0;col<intWidth;col++)
							{
								intCurPos=col*3;
								//第一个字节代表蓝色，第三个字节代表红色
								byGray=Convert.ToByte((byTemp[intCurPos]*SCALEBLUE+byTemp[intCurPos+1]*SCALEGREEN+byTemp[intCurPos+2]*SCALERED+128)/256);
								byMap[row,col]=byGray;
								this.intGrayDistribution[byGray]+=1;
								intRowGrySum+=byGray;
							}
							intRowGrySum/=this.intWidth;//计算平均灰度值
							intTotalGrySum+=intRowGrySum;//将灰度平均值累加
						}
						GrayAverage=Convert.ToByte(intTotalGrySum/this.intHeight);//求取图像平均灰度
						break;
					case 1:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持RLE8压缩方式的24位彩色位图进行灰度转换。");
						break;
					case 2:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持RLE4压缩方式的24位彩色位图进行灰度转换。");
						break;
					case 3:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持BITFIELDS压缩方式的24位彩色位图进行灰度转换。");
						break;
				}
				brMain.Close();
				fsMain.Close();
			}	//if (intHeight>0)
			else
			{
				brMain.Close();
				fsMain.Close();
				ThrowImageCardException("暂不支持正向的24位彩色位图进行灰度转换。");
			}
		}//Color24ToGray()

		/// <summary>
		/// 32位彩色图像转换为灰度
		/// </summary>
		private void Color32ToGray()
		{
			// Same as the 24-bit path with a 4-byte stride; the fourth byte of each pixel is never
			// read.
			this.intGrayDistribution=new Int32[256];

			byte byGray;
			int intCurPos;
			
			//计算倒序后的每行字节
			int intRowSize=intBmpDataSize/intHeight;
			fsMain.Position=intBmpDataStartAdrees;
			int intRowGrySum=0,intTotalGrySum = 0;	//灰度

			if (intHeight>0)
			{
				byMap=new byte[intHeight,intWidth];
				byte[] byTemp=new byte[intRowSize];
				switch (this.intCompression)
				{
						//未压缩
					case 0:
						for(int row=intHeight-1;row>=0;row--)
						{
							byTemp=brMain.ReadBytes(intRowSize);
							intRowGrySum=0;	//灰度平均值的初始化
							//一行中的所有像素值，每四个字节为一个像素
							for(int col=0;col<intWidth;col++)
							{
								intCurPos=col*4;
								//第一个字节代表蓝色，第三个字节代表红色，第四个字节不用
								byGray=Convert.ToByte((byTemp[intCurPos]*SCALEBLUE+byTemp[intCurPos+1]*SCALEGREEN+byTemp[intCurPos+2]*SCALERED+128)/256);
								byMap[row,col]=byGray;
								this.intGrayDistribution[byGray]+=1;
								intRowGrySum+=byGray;
							}
							intRowGrySum/=this.intWidth;//计算平均灰度值
							intTotalGrySum+=intRowGrySum;//将灰度平均值累加
						}
						GrayAverage=Convert.ToByte(intTotalGrySum/this.intHeight);//求取图像平均灰度
						break;
					case 1:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持RLE8压缩方式的32位彩色位图进行灰度转换。");
						break;
					case 2:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持RLE4压缩方式的32位彩色位图进行灰度转换。");
						break;
					case 3:
						brMain.Close();
						fsMain.Close();
						ThrowImageCardException("暂不支持BITFIELDS压缩方式的32位彩色位图进行灰度转换。");
						break;
				}
				brMain.Close();
				fsMain.Close();
			}	//if (intHeight>0)
			else
			{
				brMain.Close();
				fsMain.Close();
				ThrowImageCardException("暂不支持正向的32位彩色位图进行灰度转换。");
			}
		}//Color32ToGray()

		/// <summary>
		/// 得到调色板中的灰度数组
		/// </summary>
		/// <returns></returns>
		private byte[] GetPaletteGrayArray()
		{
			//读取调色板信息，保存再字节数组里
			fsMain.Position=intPaletteStartAddrees;
			// Reads intPaletteSize bytes from the palette start and leaves the stream just past
			// the palette, so callers set the pixel-data position afterwards. Each entry is 4
			// bytes: blue, green, red and one unused byte.
			byte[] paletteValue=brMain.ReadBytes(intPaletteSize);
			//对调色板中的颜色值进行灰度转换
			int curpos=0;
			//灰度数组至少容纳该颜色深度下所有可能的索引值
			int intGrayCount=intColorIndexCount;
			// For depths up to 8, the table is enlarged to 2^bits entries so that any index found
			// in the pixel data is in range. Example: an 8-bit image listing 16 colors gets a
			// 256-entry table, with entries 16..255 left at 0 (black).
			if (intBitCount>0 && intBitCount<=8 && intGrayCount<(1<<intBitCount))
			{
				intGrayCount=1<<intBitCount;
			}
			byte[] paletteGrayValue=(byte[])Array.CreateInstance(typeof(byte),intGrayCount);
			for(int i=0;i<intColorIndexCount;i++)
			{
				curpos=i*4;
				paletteGrayValue[i]=Convert.ToByte((paletteValue[curpos]*SCALEBLUE+paletteValue[curpos+1]*SCALEGREEN+paletteValue[curpos+2]*SCALERED+128)/256);
			}
			return paletteGrayValue;
		}//GetPaletteGrayArray()
		
		/// <summary>
		/// 如果图像较大，进行压缩
		/// </summary>
		private void Downsizing()
		{
			// Images wider than 640 or taller than 480 are resampled to exactly 480×640 by
			// nearest-pixel lookup, without keeping the aspect ratio. For a 1280×960 source,
			// output (479,639) reads source (958,1278). If only one side is too large, the other
			// is stretched; a height of 400 has some rows repeated. The histogram, GrayAverage,
			// the size fields and pointCenter are all recomputed.
			if (intWidth>640 || intHeight>480)
			{
				byte[,] byNew=new byte[480,640];
				byte byGray;

				//统计灰度平均值
				int intRowGrySum=0,intTotalGrySum = 0;

				// The histogram is rebuilt from the 307200 output pixels only, so the source
				// pixels dropped by sampling no longer count.
				Array.Clear(this.intGrayDistribution,0,this.intGrayDistribution.Length);

				for(int row=0;row<480;row++)
				{
					intRowGrySum=0;	//灰度平均值的初始化
					for(int col=0;col<640;col++)
					{
						byGray=byMap[intHeight*row/480,intWidth*col/640];
						byNew[row,col]=byGray;
						intGrayDistribution[byGray]+=1;

						intRowGrySum+=byGray;
					}
					intRowGrySum/=640;//计算平均灰度值
					intTotalGrySum+=intRowGrySum;//将灰度平均值累加
				}
				GrayAverage=Convert.ToByte(intTotalGrySum/480);//求取图像平均灰度

				intWidth=640;
				intHeight=480;
				pointCenter=new Point(320,240);
				byMap=byNew;
			}			
		}//Downsizing()
		#endregion

		#region 获取应设定的阀值
		/// <summary>
		/// 迭代法求出阀值
		/// </summary>
		/// <param name="p_GrayDistribution">灰度分布统计值</param>
		/// <param name="p_InitialThreshod">初始化的阀值</param>
		/// <returns>所得的阀值</returns>
		public byte GetIterativeThreshold(ref int[] p_GrayDistribution,byte p_InitialThreshod)
		{
			// Splits the histogram at the current value, averages the mean gray of the two sides,
			// and repeats until two successive values differ by 3 or less. The first comparison is
			// against byRlNew = 0, so a start value of 3 or less is returned with no pass. After
			// 21 passes without settling, GrayAverage is returned instead. The histogram is only
			// read.
			int[] intA=p_GrayDistribution;
			byte byRlNew=0;
			byte byR0=p_InitialThreshod;
			byte byR1=3;
			long SumG1,SumGN1,SumG2,SumGN2;
			int intCount=0;
			bool blnIsError=false;
			while(Math.Abs(byR0-byRlNew)>byR1)
			{
				if (intCount>20)
				{
					blnIsError=true;
					break;
				}
				byRlNew=byR0;
				SumG1=0;
				SumGN1=0;
				SumG2=0;
				SumGN2=0;
				
				for(int k=0;k<=byRlNew;k++)
				{
					SumG1+=k*intA[k];
					SumGN1+=intA[k];
				}
				for(int k=byRlNew+1;k<=255;k++)
				{
					SumG2+=k*intA[k];
					SumGN2+=intA[k];
				}
				// Example: 100 pixels at 40 and 100 at 200, starting at 128. The means 40 and 200
				// give 120. The next pass splits the same way and gives 120 again, |120-120| ≤ 3,
				// so 120 is returned.
				byR0=Convert.ToByte((SumG1/SumGN1+SumG2/SumGN2)/2);
				intCount++;
			}

			if (blnIsError)
			{
				byR0=GrayAverage;
			}
			return byR0;
		}//

		/// <summary>
		/// 求大津算法【Otsu算法】一种自适应阈值二值化算法
		/// </summary>
		/// <returns></returns>
		public byte GetThresholdByOTSU()
		{
			//获得二值化阈值
			//求灰度平均值
			int intTotal=0;		//灰度总数
			// Otsu's method on intGrayDistribution. For each candidate k, pixels below k form one
			// class and the rest the other, and the k with the largest n0*n1*(m0-m1)^2 is
			// returned. Weighting gray values as k+1 raises both means by exactly one, so the
			// difference is unchanged. For an image with a single gray level every score is 0, so
			// 0 is returned.
			int intTotalSum=0;	//灰度值总和
			for(int k=0;k<256;k++)
			{
				intTotal+=intGrayDistribution[k];
				intTotalSum+=(k+1)*intGrayDistribution[k];
			}
			float fAverage;//背景像素均值
			float fAverageTarget;//前景像素均值
			double digmamax=0;
			int intThreshold=0;
			double digma;//系数，最优阀值比较时用
			for(int k=0;k<256;k++)
			{
				int intConvertTotal=0;//转换的灰度总数
				int intConvertTotalSum=0;//转换的灰度值总和
				// The lower-class totals are recounted from scratch for each k, about 32,600
				// histogram reads in all.
				for(int m=0;m<k;m++)
				{
					intConvertTotal+=intGrayDistribution[m];
					intConvertTotalSum+=intGrayDistribution[m]*(m+1);
				}
				if(intConvertTotal>0)
				{//前景像素均值
					fAverage=(intConvertTotalSum/intConvertTotal);
				}
				else
				{
					fAverage=0;
				}
				if((intTotal-intConvertTotal)>0)
				{//背景像素均值
					fAverageTarget=(intTotalSum-intConvertTotalSum)/(intTotal-intConvertTotal);
				}
				else
				{
					fAverageTarget=0;
				}
				//最优阀值比较时的系数
				digma=intConvertTotal*(double)(intTotal-intConvertTotal)*(fAverage-fAverageTarget)*(fAverage-fAverageTarget);
				//求最大值时的阀值
				if(digma>digmamax)
				{
					digmamax=digma;
					intThreshold=k;
				}
			}//for(int k=0;k<256;k++)
			return (byte)intThreshold;
		}//GetThresholdByOTSU()
		#endregion

		#region 将灰度转换为黑白色

		/// <summary>
		/// 将灰度转换为黑白色
		/// </summary>
		/// <param name="p_Threshold">阀值，此数字以下的变为黑色，以上的变为白色</param>
		public bool GrayToBlackWhite(byte p_Threshold)
		{
			//将灰度转换为黑白色
			dtBeginTime=DateTime.Now;
			// Binarizes byMap in place. Values above p_Threshold become 1 (white); the rest,
			// including values equal to it, become 0. byShowMap is reallocated and set to 255 and
			// 0 for display. byMap holds no gray values afterwards; ResetByMap can install a saved
			// gray copy again.
			strLog.Append(dtBeginTime.ToString("HH:mm:ss.fff")+":将灰度二值化(0为黑,1为白)开始\r\n");
			strLog.Append("阀值："+p_Threshold.ToString()+"\r\n");

			byShowMap=new byte[intHeight,intWidth];

			for(int row=intHeight-1;row>=0;row--)
			{
				for(int col=0;col<intWidth;col++)
				{
					if (byMap[row,col]>p_Threshold)
					{//白色
						byMap[row,col]=1;
						byShowMap[row,col]=255;
					}
					else
					{//黑色
						byMap[row,col]=0;
						byShowMap[row,col]=0;
					}
				}
			}
			dtEndTime=DateTime.Now;
			TimeSpan ts=dtEndTime-dtBeginTime;
			strLog.Append(dtEndTime.ToString("HH:mm:ss.fff")+":将灰度二值化(0为黑,1为白)结束,耗时"+ts.TotalMilliseconds.ToString("0")+"毫秒\r\n\r\n");
			return true;
		}//GrayToBlackWhite(byte p_Threshold)

		
		/// <summary>
		/// 将灰度转换为黑白色，3值化处理
		/// </summary>
		/// <param name="p_Threshold">阀值，此数字以下的变为黑色，以上的变为白色</param>
		/// <param name="p_SecondThreshold">二值化处理的上限值</param>
		public bool GrayToBlackWhite_ThreeValue(byte p_Threshold,byte p_SecondThreshold)
		{
			//将灰度转换为黑白色
			dtBeginTime=DateTime.Now;
			// Values above p_SecondThreshold become 1, values above p_Threshold up to
			// p_SecondThreshold become 80 (undecided), and the rest become 0, in both maps.
			// Example: with 100 and 150, gray 120 becomes 80. If p_SecondThreshold is not above
			// p_Threshold, no pixel gets 80. ProcessByClustering later settles the 80s inside the
			// frame.
			strLog.Append(dtBeginTime.ToString("HH:mm:ss.fff")+":将灰度三值化(0为黑,1为白,80为待定)开始\r\n");
			strLog.Append("阀值："+p_Threshold.ToString()+"\r\n");

			byShowMap=new byte[intHeight,intWidth];

			for(int row=intHeight-1;row>=0;row--)
			{
				for(int col=0;col<intWidth;col++)
				{
					if (byMap[row,col]>p_SecondThreshold)
					{//白色
						byMap[row,col]=1;
						byShowMap[row,col]=255;
					}
					else if(byMap[row,col]>p_Threshold)
					{//待定的，需要进一步判定
						byMap[row,col]=80;
						byShowMap[row,col]=80;
					}
					else
					{//黑色
						byMap[row,col]=0;
						byShowMap[row,col]=0;
					}
				}
			}
			dtEndTime=DateTime.Now;
			TimeSpan ts=dtEndTime-dtBeginTime;
			strLog.Append(dtEndTime.ToString("HH:mm:ss.fff")+":将灰度三值化(0为黑,1为白,80为待定)结束,耗时"+ts.TotalMilliseconds.ToString("0")+"毫秒\r\n\r\n");
			return true;
		}//GrayToBlackWhite_ThreeValue(byte p_Threshold)

		/// <summary>
		/// 将灰度转换为黑白色
		/// </summary>
		/// <param name="p_Threshold">0阀值，此数字以下的变为黑色，以上的变为白色</param>
		/// <param name="p_SecondThreshold">1阀值，此数字以下的变为黑色，以上的变为白色</param>
		public bool GrayToBlackWhite(byte p_Threshold,byte p_SecondThreshold)
		{
			// Calls the array overload with p_SecondThreshold as its average limit and installs
			// the returned array as byMap.
			this.byMap=GrayToBlackWhite(ref this.byMap,p_Threshold,p_SecondThreshold);
			return true;
		}//GrayToBlackWhite(byte p_Threshold)

		/// <summary>
		/// 将灰度转换为黑白色
		/// </summary>
		/// <param name="byGray"></param>
		/// <param name="p_Threshold">阀值，此数字以下的变为黑色，以上的变为白色</param>
		public byte[,] GrayToBlackWhite(ref byte[,] byGray,byte p_Threshold)
		{
			//将灰度转换为黑白色
			dtBeginTime=DateTime.Now;
			// Writes the black and white result to a new array and leaves byGray untouched.
			// byShowMap is still reallocated at this instance's size, so byGray must be at least
			// intHeight×intWidth.
			strLog.Append(dtBeginTime.ToString("HH:mm:ss.fff")+":将灰度二值化(0为黑,1为白)开始\r\n");

			byShowMap=new byte[intHeight,intWidth];
			byte[,] byResult=new byte[intHeight,intWidth];
			for(int row=intHeight-1;row>=0;row--)
			{
				for(int col=0;col<intWidth;col++)
				{
					if (byGray[row,col]>p_Threshold)
					{//白色
						byResult[row,col]=1;
						byShowMap[row,col]=255;
					}
					else
					{//黑色
						byResult[row,col]=0;
						byShowMap[row,col]=0;
					}
				}
			}
			dtEndTime=DateTime.Now;
			TimeSpan ts=dtEndTime-dtBeginTime;
			strLog.Append(dtEndTime.ToString("HH:mm:ss.fff")+":将灰度二值化(0为黑,1为白)结束,耗时"+ts.TotalMilliseconds.ToString("0")+"毫秒\r\n\r\n");
			return byResult;
		}//GrayToBlackWhite(byte p_Threshold)

		/// <summary>
		/// 将灰度转换为黑白色
		/// </summary>
		/// <param name="byGray"></param>
		/// <param name="p_Threshold">0阀值，此数字以下的变为黑色，以上的变为白色</param>
		/// <param name="p_GrayAvge">1阀值，此数字以下的变为黑色，以上的变为白色</param>
		public byte[,] GrayToBlackWhite(ref byte[,] byGray,byte p_Threshold,byte p_GrayAvge)
		{
			//将灰度转换为黑白色
			dtBeginTime=DateTime.Now;
			strLog.Append(dtBeginTime.ToString("HH:mm:ss.fff")+":将灰度二值化(0为黑,1为白)开始\r\n");

			byShowMap=new byte[intHeight,intWidth];
			byte[,] byResult=new byte[intHeight,intWidth];

			// Border pixels use only the plain threshold test, because the neighbour test below
			// needs a pixel on all four sides.
			int iMaxHorizontal=intWidth-1;
			int iMaxVertical=intHeight-1;
			//对图像的边沿进行处理
			for(int i=0; i<intWidth; i++)
			{//顶部和底部
				if (byGray[0,i]>p_Threshold)
				{//为白色
					byResult[0,i]=1;
					byShowMap[0,i]=255;
				}
				else
				{//为黑色
					byResult[0,i]=0;
					byShowMap[0,i]=0;
				}
				if (byGray[iMaxVertical,i]>p_Threshold)
				{//为白色
					byResult[iMaxVertical,i]=1;
					byShowMap[iMaxVertical,i]=255;
				}
				else
				{//为黑色
					byResult[iMaxVertical,i]=0;
					byShowMap[iMaxVertical,i]=0;
				}
			}
			for(int j=1; j<iMaxVertical; j++)
			{//左侧和右侧
				if (byGray[j,0]>p_Threshold)
				{//为白色
					byResult[j,0]=1;
					byShowMap[j,0]=255;
				}
				else
				{//为黑色
					byResult[j,0]=0;
					byShowMap[j,0]=0;
				}
				if (byGray[j,iMaxHorizontal]>p_Threshold)
				{//为白色
					byResult[j,iMaxHorizontal]=1;
					byShowMap[j,iMaxHorizontal]=255;
				}
				else
				{//为黑色
					byResult[j,iMaxHorizontal]=0;
					byShowMap[j,iMaxHorizontal]=0;
				}
			}

			//将图像的内部修正
			for(int row=intHeight-2;row>=1;row--)
			{//a-1
				for(int col=1;col<intWidth-1;col++)
				{//b-1
					// Interior rule: below p_Threshold is black. A pixel below p_GrayAvge whose
					// four direct neighbours are also below it is black in the result but shown as
					// 80. Anything else is white. This uses < while the border uses >, so an
					// interior pixel exactly at p_Threshold goes on to the neighbour test. Example
					// with 100 and 140: a 120 inside a patch of 130s is black and shown as 80.
					if (byGray[row,col]<p_Threshold)
					{//小于阀值：为黑色
						byResult[row,col]=0;
						byShowMap[row,col]=0;
					}
					else if(byGray[row,col]<p_GrayAvge && byGray[row-1,col]<p_GrayAvge 
						&& byGray[row+1,col]<p_GrayAvge && byGray[row,col-1]<p_GrayAvge
						&& byGray[row,col+1]<p_GrayAvge)
					{//小于平均值且其周围的像素点也小于平均值，则是待防御的
						byResult[row,col]=0;
						byShowMap[row,col]=80;
					}
					else
					{//白色
						byResult[row,col]=1;
						byShowMap[row,col]=255;
					}
				}
			}

			dtEndTime=DateTime.Now;
			TimeSpan ts=dtEndTime-dtBeginTime;
			strLog.Append(dtEndTime.ToString("HH:mm:ss.fff")+":将灰度二值化(0为黑,1为白)结束,耗时"+ts.TotalMilliseconds.ToString("0")+"毫秒\r\n\r\n");
			return byResult;
		}//GrayToBlackWhite(byte p_Threshold)

		#endregion

		#region 清除答题卡左方的黑边	
		/// <summary>
		/// 清除答题卡左方的黑边
		/// </summary>
		public bool ClearBlackMargin()
		{
			// Walks the first intBlackMarginWidth columns of the middle row and flood-fills every
			// black pixel found there with white. This removes each black area touching those
			// pixels together with everything 8-connected to it. It needs the binary byMap and the
			// byShowMap made by a GrayToBlackWhite call. Any exception inside, such as an index
			// past the image when intBlackMarginWidth exceeds intWidth, becomes the
			// wide-black-margin error.
			bool blnResult=false;
			dtBeginTime=DateTime.Now;
			strLog.Append(dtBeginTime.ToString("HH:mm:ss.fff")+":清除左边的黑边开始\r\n");
			try
			{
				//从中间逐一列破坏，直到填充到r/2的位置
				int intRowCur=intHeight/2;
				for(int i=0;i<intBlackMarginWidth;i++)
				{
					if (byMap[intRowCur,i]==0)
					{//黑色
						//填充
						FillRegion(new Point(i,intRowCur),1);
					}
				}
				//将背景为黑色的点改为白色点
				blnResult=true;
				// byShowMap is rebuilt from byMap; every nonzero value, including the 1s written
				// by the fill, shows as 255.
				for(int row=0;row<intHeight;row++)
				{
					for(int col=0;col<intWidth;col++)
					{
						if (byMap[row,col]!=0)
						{
							byShowMap[row,col]=255;
						}
						else
						{
							byShowMap[row,col]=0;
						}
					}
				}

				dtEndTime=DateTime.Now;
				TimeSpan ts=dtEndTime-dtBeginTime;
				strLog.Append(dtEndTime.ToString("HH:mm:ss.fff")+":清除左边的黑边结束,耗时"+ts.TotalMilliseconds.ToString("0")+"毫秒\r\n\r\n");
				return blnResult;
			}
			catch(Exception)
			{
				ThrowImageCardException("图像左侧有过宽的黑边！\r\n请编辑该图像文件，清除黑边后，再重新阅卷。");
				return blnResult;
			}
		}
		#endregion

		#region 填充

		/// <summary>
		/// 递归调用填充画图算法，主要用于填充二值化图像中最大的黑色色块
		/// </summary>
		/// <param name="p_Current">当前的像素点</param>
		/// <param name="p_Next">下一个填充点</param>
		/// <param name="p_FillGray">填充的颜色</param>
		/// <param name="p_Deep">填充是迭代的深度，用于防止填充时内存不足的发生</param>
		private void FillRegion(Point p_Current,int p_Next, byte p_FillGray,ref int p_Deep)
		{
			//检查是否已达到了最大递归深度，以防止内存不足
			if (p_Deep>DEEPMAX)
			{
				return;
			}
			// p_Deep is shared by reference across the whole recursion and only increases. It
			// therefore limits the total number of pixels this fill visits to a little over
			// DEEPMAX, not just the nesting depth.
			p_Deep++;

			byMap[p_Current.Y,p_Current.X]=p_FillGray;
			//找出当前点的周边8点
			Point[] points=this.GetAroundPoint(p_Current);
			//取得原图颜色像素值
			for(int i=0;i<7;i++)
			{
				// Checks 7 neighbours clockwise from p_Next and fills those still 0 or 128, so it
				// also covers pixels marked by FindRegion. Each recursive call starts at
				// (direction+5)%8, one step clockwise past the pixel it came from, so its seven
				// checks skip only that pixel. Example: a step right (3) makes the next call start
				// at 0, the upper-left neighbour.
				if( (points[p_Next].X>=0) && (points[p_Next].X<intWidth) 
					&& 
					(points[p_Next].Y>=0) && (points[p_Next].Y<intHeight) )
				{
					//查看是否需要填充
					if ( (byMap[points[p_Next].Y,points[p_Next].X]==0)
						||( byMap[points[p_Next].Y,points[p_Next].X]==128))
					{
						//递归调用 设置此值可以选择填充方向，从那里开始进行填充
						//填充后下一个填充点的方向
						FillRegion(points[p_Next],(p_Next+5)%8,p_FillGray, ref p_Deep);
					}//if ( (byMap[points[p_Next].Y,points[p_Next].X]==0)
				}
				p_Next=(p_Next+1)%8;
			}//for(int i=0;i<7;i++)
		}//FillRegion()
		

		/// <summary>
		/// 非递归调用填充画图算法，主要用于填充二值化图像中最大的黑色色块
		/// </summary>
		/// <param name="p_Current">当前的像素点</param>
		/// <param name="p_FillGray">填充的颜色</param>
		private void FillRegion(Point p_Current,byte p_FillGray)
		{
			//用于存储未填充的队列
			Queue PendingFillPoints=new Queue(100,1.2f);
			// Breadth-first 8-connected fill that uses a queue instead of recursion. byFilledTag
			// marks a pixel when it is queued, so each pixel enters the queue at most once. Only
			// neighbours equal to 0 spread the fill. The start pixel is painted whatever its
			// value, which lets FindMaxRegion start it on a pixel the trace marked 128.
			PendingFillPoints.Enqueue(p_Current);	//初始化队列
			byte[,] byFilledTag=new byte[intHeight,intWidth];
			byFilledTag[p_Current.Y,p_Current.X]=1;

			while(PendingFillPoints.Count>0)
			{
				Point point=(Point)PendingFillPoints.Dequeue();	//出队列
				byMap[point.Y,point.X]=p_FillGray;
				//找出当前点的周边8点
				Point[] points=this.GetAroundPoint(point);
				//取得原图颜色像素值
				for(int i=0;i<8;i++)
				{
					int x=points[i].X;
					int y=points[i].Y;
					if( x>=0 && x<intWidth && y>=0 && y<intHeight
						&& byMap[y,x]==0 && byFilledTag[y,x]==0)
					{//满足填充条件的
						PendingFillPoints.Enqueue(new Point(x,y));
						byFilledTag[y,x]=1;	//干上已填充的标记
					}
				}//for(int i=0;i<8;i++)
			}//while

		}//FillRegion()

		/// <summary>
		/// 得到指定点周边8个像素的坐标数组
		/// </summary>
		/// <param name="p_Center">中心点的坐标</param>
		/// <returns>返回的中心点周边的像素点数组</returns>
		private Point[] GetAroundPoint(Point p_Center)
		{
			// Neighbours run clockwise on screen (y grows downward) from the upper left: 0
			// up-left, 1 up, 2 up-right, 3 right, 4 down-right, 5 down, 6 down-left, 7 left. Index
			// d+4 mod 8 is always the opposite direction, which the +5 turns in FillRegion and
			// FindRegion rely on. Points may lie outside the image, and callers check bounds.
			Point[] points=new Point[8];
			points[0]=new Point(p_Center.X-1,p_Center.Y-1);
			points[1]=new Point(p_Center.X,p_Center.Y-1);
			points[2]=new Point(p_Center.X+1,p_Center.Y-1);
			points[3]=new Point(p_Center.X+1,p_Center.Y);
			points[4]=new Point(p_Center.X+1,p_Center.Y+1);
			points[5]=new Point(p_Center.X,p_Center.Y+1);
			points[6]=new Point(p_Center.X-1,p_Center.Y+1);
			points[7]=new Point(p_Center.X-1,p_Center.Y);
			return points;
		}//GetAroundPoint()
		#endregion

		#region 变形
		/// <summary>
		/// 变形,将黑色部分向中间移进，而且，越靠近中间移得越多，显然，中心点不动，但实际实现时是从中心点出发，计算其向周边个点变形的量
		/// </summary>
		/// <param name="byOld">待变形的数组，返回变形后的数组</param>
		/// <returns>是否变形成功</returns>
		public bool Transmute(ref byte[,] byOld)
		{
			// Moves pixels toward the centre by an amount that is largest on the centre lines and
			// falls to zero at the borders. Rows above the middle use intMaxOffsetTop and rows
			// below use intMaxOffsetBottom; columns use the left and right offsets the same way.
			// The output starts all 255 and is filled by forward mapping. Targets that nothing
			// maps to stay 255, and when several pixels map to one target the last one written
			// wins.
			bool blnResult=false;
			dtBeginTime=DateTime.Now;
			strLog.Append(dtBeginTime.ToString("HH:mm:ss.fff")+":变形开始\r\n");

			int h=byOld.GetLength(0);
			int w=byOld.GetLength(1);
			int hw=w/2;
			int hh=h/2;
			int newrow,newcol,maxoffset,maxoffsetleft,offset,offsetleft,offset2,s;
			int i1=hw*hw;
			int i2=hh*hh;
			byte[,] Newmap=new byte[h,w];
			for(int i=0;i<h;i++)
			{
				for(int j=0;j<w;j++)
				{
					Newmap[i,j]=255;
				}
			}
			for(int i=0;i<h;i++)
			{				
				if (i<=h/2)
				{
					maxoffset=this.intMaxOffsetTop;
				}	
				else
				{
					maxoffset=this.intMaxOffsetBottom;
				}
				// The vertical shift is maxoffset at the top row, 0 at the middle and about
				// -maxoffset at the bottom, scaled by 1-(j-hw)²/hw² along the row. Example: h=480,
				// w=640, top offset 10. Row 0 at column 320 moves to row 10, and at column 0 it
				// stays at row 0.
				offset=maxoffset*(hh-i)/hh;
				s=(i-hh)*(i-hh);
				
				for(int j=0;j<w;j++)
				{
					if (offset==0)
					{
						newrow=i;
					}
					else
					{
						offset2=-offset*(j-hw)*(j-hw)/i1+offset;
						newrow=i+offset2;
					}
					if (j<=w/2)
					{
						maxoffsetleft=this.intMaxOffsetLeft;
					}
					else 
					{
						maxoffsetleft=this.intMaxOffsetRight;
					}//新加：左右不同偏移量
					// The horizontal shift works the same way. offsetleft is largest at column 0
					// and zero at the middle column, and it is scaled by 1-(i-hh)²/hh², so it is
					// strongest on the middle row.
					offsetleft=maxoffsetleft*(hw-j)/hw;
					if (offsetleft==0)
					{
						newcol=j;
					}
					else
					{
						offset2=-offsetleft*s/i2+offsetleft;
						newcol=j+offset2;
					}
									
					Newmap[newrow,newcol]=byOld[i,j];
				}
			}
			byOld=Newmap;
			blnResult=true;

			//生成变形之后的图像数组的灰度吐图表达矩阵
			for(int row=0;row<intHeight;row++)
			{
				// byShowMap is rebuilt from the new map using the instance size, so byOld should
				// have the instance's dimensions. Nonzero values show as 255.
				for(int col=0;col<intWidth;col++)
				{
					if (byOld[row,col]!=0)
					{
						byShowMap[row,col]=255;
					}
					else
					{
						byShowMap[row,col]=0;
					}
				}
			}


			dtEndTime=DateTime.Now;
			TimeSpan ts=dtEndTime-dtBeginTime;
			strLog.Append(dtEndTime.ToString("HH:mm:ss.fff")+":变形结束,耗时"+ts.TotalMilliseconds.ToString("0")+"毫秒\r\n\r\n");
			return blnResult;
		}//Transmute()
		#endregion

		#region 查找最大的黑色色块
	
		/// <summary>
		/// 查找最大的黑色色块
		/// </summary>
		/// <returns>是否找到最大黑色色块，即框是否存在</returns>
		public bool FindMaxRegion()
		{
			// Scans the middle row from the left for a black pixel and walks its region with
			// FindRegion. A region yielding at least 1.2×(width+height) path points is taken as
			// the frame; for 640×480 that is 1344 points. A smaller region is erased with
			// FillRegion so the scan moves past it. Returns false if the scan reaches the right
			// edge without such a region.
			bool blnResult=false;
			dtBeginTime=DateTime.Now;
			strLog.Append(dtBeginTime.ToString("HH:mm:ss.fff")+":查找最大的区域开始\r\n");

			Point point=new Point(0,0);
			// The depth-first trace visits each pixel at most once, so the array holds one point
			// per pixel. FindRegion writes into it without checking its length.
			this.aryPathPoints=(Point[])Array.CreateInstance(point.GetType(),intWidth*intHeight);
			int row=intHeight/2;
			int col=0;

			while(col<intWidth)
			{
				if (byMap[row,col]==0)
				{
					// intGirth and IsFindEnd are reset for each attempt, because FindRegion only
					// appends points and only ever sets the end flag.
					intGirth=0;
					IsFindEnd=false;
					point=new Point(col,row);
					FindRegion(point,point,0);
					if (intGirth>=(intWidth+intHeight)*1.2)
					{//外缘的点不小于变形后的矩形的边缘点，说明是外边缘
						break;
					}
					else
					{//不是外边缘，抹掉已填充好的区域，以防止附属成为目标
						// The erase starts on the first pixel, which the walk set to 128. Only
						// pixels still 0 spread the fill, but traced pixels are no longer 0
						// either, so the scan steps over both.
						FillRegion(new Point(col,row),1);
					}
				}
				else
				{
					col++;
				}
			}
			// col stays below intWidth only when the loop left through the break, that is when the
			// frame was found.
			if (col>=intWidth)
			{
				blnResult=false;
			}
			else
			{
				blnResult=true;
			}
			dtEndTime=DateTime.Now;
			TimeSpan ts=dtEndTime-dtBeginTime;
			strLog.Append(dtEndTime.ToString("HH:mm:ss.fff")+":查找最大的区域结束,耗时"+ts.TotalMilliseconds.ToString("0")+"毫秒\r\n\r\n");
			return blnResult;
		}//FindMaxRegion()

		/// <summary>
		/// 此函数会递归调用，查找mapArray的最大区域的边界，得到所有的边界点
		/// </summary>
		/// <param name="p_Start">开始点的坐标</param>
		/// <param name="p_Current">当前点的坐标</param>
		/// <param name="p_Next">下一个待查找边界的方向，之后得到的边界点都保存在b中，边界点数保存在边界点计数器Gerth中</param>
		private void FindRegion(Point p_Start,Point p_Current,int p_Next)
		{
			// Depth-first walk over black pixels. Each visited pixel is marked 128, so it is never
			// entered again, and appended to aryPathPoints in visiting order. Once a checked
			// neighbour is the start point, IsFindEnd unwinds every level. Otherwise all branches
			// end on their own, and intGirth counts every pixel reached. The recursion nests one
			// call per point reached, up to intGirth deep.
			byMap[p_Current.Y,p_Current.X]=128;
			aryPathPoints[intGirth]=p_Current;	//找到黑色点，保存它的坐标
			intGirth++;
			//找出当前点的周边8点
			Point[] points=this.GetAroundPoint(p_Current);
			//查找下一点，在8个方向上查找，满足边框的条件
			for(int i=0;i<7;i++)
			{
				if( (points[p_Next].X>=0) && (points[p_Next].X<intWidth) 
					&& 
					(points[p_Next].Y>=0) && (points[p_Next].Y<intHeight) )
				{
					// The start pixel is already 128, so it is recognised by position rather than
					// by value. Because checks start at (d+5)%8 and skip the opposite direction,
					// the second pixel never sees the start behind it. Example: after a step
					// right, the order is 0 to 6, and 7, where the start lies, is not checked.
					if (points[p_Next]!=p_Start)
					{
						if (byMap[points[p_Next].Y,points[p_Next].X]==0)
						{
							FindRegion(p_Start,points[p_Next],(p_Next+5)%8 );
							if (IsFindEnd)
							{
								return;
							}
						}//if (byMap[points[p_Next].Y,points[p_Next].X]==0)
					}//if (points[p_Next]!=p_Start)
					else
					{//寻找结束
						IsFindEnd=true;
						return;
					}
				}
				//方向+1,查找下一个方向的边界点
				p_Next=(p_Next+1)%8;
			}//for
		}//FindRegion()

		#endregion

		#region  得到框的顶点、边界点，据此得到倾斜度
		/// <summary>
		/// 得到框的顶点、边界点，据此得到倾斜度
		/// </summary>
		public bool GetFourVertexes()
		{
			bool blnResult=false;
			dtBeginTime=DateTime.Now;
			strLog.Append(dtBeginTime.ToString("HH:mm:ss.fff")+":查找四个顶点开始\r\n");

			// Takes the points at 0, 1/4, 1/2 and 3/4 of intGirth as the middles of the left, top,
			// right and bottom sides, in the order the walk went round. Each corner is searched
			// between two neighbouring middles. Example: intGirth 2000 gives 0, 500, 1000 and
			// 1500, and the left-bottom corner is searched between 1500 and 1999.
			intLeftMidpointIndex=0;//左侧中点索引
			intTopMidpointIndex=intGirth/4;//顶部中点索引
			intRightMidpointIndex=intGirth/2;//右侧中点索引
			intBottomMidpointIndex=intGirth-intGirth/4;//底部中点索引

			pntLeftTop=FindVertex(intLeftMidpointIndex,intTopMidpointIndex);
			pntRightTop=FindVertex(intTopMidpointIndex,intRightMidpointIndex);
			pntRightBottom=FindVertex(intRightMidpointIndex,intBottomMidpointIndex);
			pntLeftBottom=FindVertex(intBottomMidpointIndex,intGirth-1);

			//1、判断 设定允许的倾斜度最大为5度，角度不大的话，无需旋转
			//得到四个顶点，共获得四个倾斜度
			double value1=Math.Atan((double)(this.pntLeftTop.Y-this.pntRightTop.Y)/(double)(this.pntRightTop.X-this.pntLeftTop.X));
			double value2=Math.Atan((double)(this.pntRightBottom.X-this.pntRightTop.X)/(double)(this.pntRightBottom.Y-this.pntRightTop.Y));
			double value3=Math.Atan((double)(this.pntLeftBottom.Y-this.pntRightBottom.Y)/(double)(this.pntRightBottom.X-this.pntLeftBottom.X));
			double value4=Math.Atan((double)(this.pntLeftBottom.X-this.pntLeftTop.X)/(double)(this.pntLeftBottom.Y-this.pntLeftTop.Y));

			// The 5-degree tolerance becomes the whole number 5 after GetInclinationAverage
			// converts it to degrees.
			this.Inclination=GetInclinationAverage(value1,value2,value3,value4,0.08726646259971647);//5度


			//绘出四条边框线
			for(int col=this.pntLeftTop.X;col<intWidth;col++)
			{
				// The edge is drawn with the angle used as the slope. This is close to the tangent
				// only for small angles. Points where the extended line leaves the image are not
				// drawn.
				int row=this.pntLeftTop.Y-Convert.ToInt32((col-this.pntLeftTop.X)*value1);
				if (row>=0 && row<intHeight)
				{
					byShowMap[row,col]=FRAMECOLOR;
				}
			}
			// The top line is also drawn leftward from the left-top corner, so it crosses the
			// whole width; the other three edges are drawn both ways in the same manner.
			for(int col=this.pntLeftTop.X;col>=0;col--)
			{
				int row=this.pntLeftTop.Y-Convert.ToInt32((col-this.pntLeftTop.X)*value1);
				if (row>=0 && row<intHeight)
				{
					byShowMap[row,col]=FRAMECOLOR;
				}
			}

			for(int col=this.pntLeftBottom.X;col<intWidth;col++)
			{
				int row=this.pntLeftBottom.Y-Convert.ToInt32((col-this.pntLeftBottom.X)*value3);
				if (row>=0 && row<intHeight)
				{
					byShowMap[row,col]=FRAMECOLOR;
				}
			}
			for(int col=this.pntLeftBottom.X;col>=0;col--)
			{
				int row=this.pntLeftBottom.Y-Convert.ToInt32((col-this.pntLeftBottom.X)*value3);
				if (row>=0 && row<intHeight)
				{
					byShowMap[row,col]=FRAMECOLOR;
				}
			}

			// Near-vertical edges step by row and take the column from value4 or value2, giving
			// one mark per row.
			for(int row=this.pntLeftTop.Y;row<intHeight;row++)
			{
				int col=this.pntLeftTop.X+Convert.ToInt32((row-this.pntLeftTop.Y)*value4);
				if (col>=0 && col<intWidth)
				{
					byShowMap[row,col]=FRAMECOLOR;
				}
			}
			for(int row=this.pntLeftTop.Y;row>=0;row--)
			{
				int col=this.pntLeftTop.X+Convert.ToInt32((row-this.pntLeftTop.Y)*value4);
				if (col>=0 && col<intWidth)
				{
					byShowMap[row,col]=FRAMECOLOR;
				}
			}

			for(int row=this.pntRightTop.Y;row<intHeight;row++)
			{
				int col=this.pntRightTop.X+Convert.ToInt32((row-this.pntRightTop.Y)*value2);
				if (col>=0 && col<intWidth)
				{
					byShowMap[row,col]=FRAMECOLOR;
				}
			}
			for(int row=this.pntRightTop.Y;row>=0;row--)
			{
				int col=this.pntRightTop.X+Convert.ToInt32((row-this.pntRightTop.Y)*value2);
				if (col>=0 && col<intWidth)
				{
					byShowMap[row,col]=FRAMECOLOR;
				}
			}

			blnResult=true;
			dtEndTime=DateTime.Now;
			TimeSpan ts=dtEndTime-dtBeginTime;
			strLog.Append(dtEndTime.ToString("HH:mm:ss.fff")+":查找四个顶点结束,耗时"+ts.TotalMilliseconds.ToString("0")+"毫秒\r\n\r\n");
			
			return blnResult;
		}//GetFourVertexes()


		/// <summary>
		/// 校正求取计算选项框大小的倾斜度平均值
		/// </summary>
		/// <param name="p_a">上边框的倾斜度</param>
		/// <param name="p_b">右边框的倾斜度</param>
		/// <param name="p_c">下边框的倾斜度</param>
		/// <param name="p_d">左边框的倾斜度</param>
		/// <param name="p_MaxError">满足要求的最大误差值</param>
		/// <returns>倾斜度的平均值</returns>
		private double GetInclinationAverage(double p_a,double p_b,double p_c,double p_d,double p_MaxError)
		{
			// Rounds each angle to whole degrees and compares every pair. A pair more than
			// MaxError apart gives both angles one disagreement. An angle with two or more
			// disagreements is dropped, and the rest, still in radians, are averaged. Example in
			// degrees: 2, 2, 3, 15. 15 disagrees with all three and is dropped, the others have
			// one each, and the result is about 2.3°. With 1, 1, 10, 10 every angle has two, none
			// remain, and it throws.
			int a=Convert.ToInt32(p_a*180/Math.PI);
			int b=Convert.ToInt32(p_b*180/Math.PI);
			int c=Convert.ToInt32(p_c*180/Math.PI);
			int d=Convert.ToInt32(p_d*180/Math.PI);
			int MaxError=Convert.ToInt32(p_MaxError*180/Math.PI);
			
			int blnIsErrorA=0,blnIsErrorB=0,blnIsErrorC=0,blnIsErrorD=0;//异常角度标记数
			int matching=4;	//总共四个角

			if (Math.Abs(a-b)>MaxError)
			{
				blnIsErrorA+=1;
				blnIsErrorB+=1;
			}
			if (Math.Abs(a-c)>MaxError)
			{
				blnIsErrorA+=1;
				blnIsErrorC+=1;
			}
			if (Math.Abs(a-d)>MaxError)
			{
				blnIsErrorA+=1;
				blnIsErrorD+=1;
			}
			if (Math.Abs(b-c)>MaxError)
			{
				blnIsErrorB+=1;
				blnIsErrorC+=1;
			}
			if (Math.Abs(b-d)>MaxError)
			{
				blnIsErrorB+=1;
				blnIsErrorD+=1;
			}
			if (Math.Abs(c-d)>MaxError)
			{
				blnIsErrorC+=1;
				blnIsErrorD+=1;
			}
			
			if (blnIsErrorA>1)
			{//A角度异常
				p_a=0;
				matching-=1;//有效角度个数
			}
			if (blnIsErrorB>1)
			{//B角度异常
				p_b=0;
				matching-=1;//有效角度个数
			}
			if (blnIsErrorC>1)
			{//C角度异常
				p_c=0;
				matching-=1;//有效角度个数
			}
			if (blnIsErrorD>1)
			{//D角度异常
				p_d=0;
				matching-=1;//有效角度个数
			}
			if (matching==0)
			{
				ThrowImageCardException("答题卡图像的边框不清晰，或不是连续的，未找到合适的四个顶点!\r\n请重新设置合适的阀值，能够看到清晰的边框后，再重新阅卷。");
				return 0;
			}

			return ((p_a+p_b+p_c+p_d)/matching);
		}//GetInclinationAverage()

		/// <summary>
		/// 根据框的轮廓的边界点，按一定策略查找到顶点的坐标，该顶点应该在边界点与边界点的中间
		/// </summary>
		/// <param name="p_StartIndex">边界点开始索引</param>
		/// <param name="p_EndIndex">边界点结束索引</param>
		/// <returns>顶点的坐标</returns>
		private Point FindVertex(int p_StartIndex,int p_EndIndex)
		{
			// Looks for the sharpest turn between two outline points. For sampled points P it
			// takes the angle start–P–end by the law of cosines, and the smallest angle wins,
			// since points on a straight side give about 180°. Sampling skips the first and last
			// sixth of the range and steps by 3. It stops after three samples in a row worse than
			// the best. Example: range 0..500 samples 83, 86, … up to 416.
			int intAngle,intMin=180;
			int j1=0;

			Point pntStart,pntEnd,pntTemp;
			pntEnd=aryPathPoints[p_EndIndex];
			pntStart=aryPathPoints[p_StartIndex];
			double intAC=Math.Sqrt((pntEnd.X-pntStart.X)*(pntEnd.X-pntStart.X)+(pntEnd.Y-pntStart.Y)*(pntEnd.Y-pntStart.Y));
			Point[] Arysharp = new Point [p_EndIndex-p_StartIndex+1];

			int intArysize=0;
			int intScan=(p_EndIndex-p_StartIndex)/6;
			
			//查找角度最小的点
			for ( int curpos= p_StartIndex+intScan ;curpos< p_EndIndex-intScan ;curpos+=3)
			{
				pntTemp=aryPathPoints[curpos];
				intAngle = GetAngleFromThreePoint(pntEnd,pntTemp,pntStart,intAC);
				if (intMin > intAngle)
				{
					intMin = intAngle;
					Arysharp[0] = pntTemp;
					intArysize = 1;
					j1 = 0;
				}
				else if(intMin == intAngle)
				{
					// Samples that equal the best angle are collected; when the best improves, the
					// collection restarts with that point.
					Arysharp[intArysize]=pntTemp;
					intArysize+=1;
					j1 = 0;
				}
				else
				{
					j1+=1;
				}
				if(j1==3)
				{
					break;
				}
			}	//for

			/////////////////////////////////
			//假定该点是离中点最远的点
			int maxdistancex=0,maxdistancey=0;
			int max,maxx=0,maxy=0;
			
			int centerx=intWidth/2;
			int centery=intHeight/2;

			// Among the collected points, the X farthest from the image centre and the Y farthest
			// from it are taken separately, so a corner may combine coordinates of two points. A
			// coordinate stays 0 if no collected point lies off that centre line.
			for (int k=0;k<intArysize;k++) 
			{
				max=Math.Abs(Arysharp[k].X-centerx);
				if (maxdistancex<max)
				{
					maxdistancex=max;
					maxx=Arysharp[k].X;
				}
				max=Math.Abs(Arysharp[k].Y-centery);
				if (maxdistancey<max)
				{
					maxdistancey=max;
					maxy=Arysharp[k].Y;
				}
			}
			Point p = new Point (maxx,maxy);
			return p;
		}//FindVertex()


		/// <summary>
		/// 根据框的轮廓的边界点，按一定策略查找到顶点的坐标，该顶点应该在边界点与边界点的中间
		/// </summary>
		/// <param name="p_StartIndex">边界点开始索引</param>
		/// <param name="p_EndIndex">边界点结束索引</param>
		/// <param name="p_Datum">基准坐标</param>
		/// <returns>顶点的坐标</returns>
		private Point FindVertex(int p_StartIndex,int p_EndIndex,Point p_Datum)
		{
			// The corner here is the outline point nearest p_Datum by squared distance. A coarse
			// pass steps by √(range), from 50 points after the start to 50 before the end. Every
			// point within one step of the best is then rechecked. Ties are gathered in a
			// GraphicsPath, and the X and Y farthest from the image centre are chosen as in the
			// other overload. Example: a range of 400 gives a step of 20.
			Point pntStart,pntEnd,pntTemp;
			pntEnd=aryPathPoints[p_EndIndex];
			pntStart=aryPathPoints[p_StartIndex];


			int intDistance=GetDistance(pntEnd,p_Datum);
			int intMin=intDistance;

			System.Drawing.Drawing2D.GraphicsPath pathSharp=new System.Drawing.Drawing2D.GraphicsPath();

			int intCurPos=p_StartIndex+1;
			int intScan=Convert.ToInt32(Math.Sqrt(p_EndIndex-p_StartIndex));
			int intTemp=p_StartIndex+50;//去掉边框位置直角点的影响
			while(intTemp<p_EndIndex-50)
			{
				pntTemp=aryPathPoints[intTemp];
				int i=GetDistance(pntTemp,p_Datum);
				if (intMin>i)
				{
					intMin=i;
					intCurPos=intTemp;
				}
				else if(intMin==i)
				{
					intCurPos=intTemp;
				}
				intTemp+=intScan;

			}	//while

			/////////////////////////////////
			//假定该点是离中点最远的点
			intTemp=intCurPos-intScan+1;
			int intEnd=intCurPos+intScan-1;
			
			for (;intTemp<=intEnd;intTemp+=1) 
			{
				pntTemp=aryPathPoints[intTemp];
				int i=GetDistance(pntTemp,p_Datum);
				if (intMin>i)
				{
					intMin=i;
					intCurPos=intTemp;
					pathSharp.Reset();
					pathSharp.AddLine(aryPathPoints[intTemp],aryPathPoints[intTemp]);
				}
				else if(intMin==i)
				{
					
					pathSharp.AddLines(new System.Drawing.Point[]{aryPathPoints[intTemp]});
				}
			}

			int maxdistancex=0,maxdistancey=0;
			int max,maxx=0,maxy=0;
			
			int centerx=intWidth/2;
			int centery=intHeight/2;

			for (intTemp=0;intTemp<pathSharp.PointCount;intTemp++) 
			{
				max=Math.Abs(Convert.ToInt32(pathSharp.PathPoints[intTemp].X)-centerx);
				if (maxdistancex<max)
				{
					maxdistancex=max;
					maxx=Convert.ToInt32(pathSharp.PathPoints[intTemp].X);
				}
				max=Math.Abs(Convert.ToInt32(pathSharp.PathPoints[intTemp].Y)-centery);
				if (maxdistancey<max)
				{
					maxdistancey=max;
					maxy=Convert.ToInt32(pathSharp.PathPoints[intTemp].Y);
				}
			}
			Point p = new Point (maxx,maxy);
			return p;
		}//FindVertex()

		/// <summary>
		/// 求取两个坐标点之间的距离
		/// </summary>
		/// <param name="p_A">A点</param>
		/// <param name="p_B">B点</param>
		/// <returns>两点之间的距离</returns>
		private static int GetDistance(Point p_A,Point p_B)
		{
			// Returns the squared distance, without a square root; it is only compared, where
			// squared values keep the same order. Example: (0,0) and (3,4) give 25.
			return (p_A.X-p_B.X)*(p_A.X-p_B.X)+(p_A.Y-p_B.Y)*(p_A.Y-p_B.Y);
		}//GetDistance()


		/// <summary>
		/// 求取三个坐标点所构成的角度
		/// </summary>
		/// <param name="p_A">A点</param>
		/// <param name="p_B">B点</param>
		/// <param name="p_C">C点</param>
		/// <returns>返回的为角度数</returns>
		private static int GetAngleFromThreePoint(Point p_A,Point p_B,Point p_C)
		{
			// Angle at B between BA and BC in whole degrees, by the law of cosines: cos B =
			// (BC²+BA²-AC²)/(2·BC·BA). Example: A(0,1), B(0,0), C(1,0) give (1+1-2)/2 = 0, which
			// is 90°. Collinear points with B between them give 180.
			double intPC=Math.Sqrt(((p_B.X-p_C.X)*(p_B.X-p_C.X)+(p_B.Y-p_C.Y)*(p_B.Y-p_C.Y)));
			double intAC=Math.Sqrt(((p_A.X-p_C.X)*(p_A.X-p_C.X)+(p_A.Y-p_C.Y)*(p_A.Y-p_C.Y)));
			double intAP=Math.Sqrt((p_A.X-p_B.X)*(p_A.X-p_B.X)+(p_A.Y-p_B.Y)*(p_A.Y-p_B.Y));
			
			int alpha=Convert.ToInt32(Math.Acos((intPC*intPC+intAP*intAP-intAC*intAC)/(2*intPC*intAP))*180/Math.PI);

			return alpha;
		}//GetAngleFromThreePoint()

		/// <summary>
		/// 求取三个坐标点所构成的角度【两点之间的距离,没有计算AC之间的距离】
		/// </summary>
		/// <param name="p_A">A点</param>
		/// <param name="p_B">B点</param>
		/// <param name="p_C">C点</param>
		/// <param name="p_DistanceAC">A点到C点之间的距离</param>
		/// <returns>返回的为角度数</returns>
		private static int GetAngleFromThreePoint(Point p_A,Point p_B,Point p_C,double p_DistanceAC)
		{
			// Same formula, with AC supplied by the caller. FindVertex computes AC once per
			// corner, because A and C are fixed there.
			double intPC=Math.Sqrt(((p_B.X-p_C.X)*(p_B.X-p_C.X)+(p_B.Y-p_C.Y)*(p_B.Y-p_C.Y)));
			double intAC=p_DistanceAC;
			double intAP=Math.Sqrt((p_A.X-p_B.X)*(p_A.X-p_B.X)+(p_A.Y-p_B.Y)*(p_A.Y-p_B.Y));
			
			int alpha=Convert.ToInt32(Math.Acos((intPC*intPC+intAP*intAP-intAC*intAC)/(2*intPC*intAP))*180/Math.PI);

			return alpha;
		}//GetAngleFromThreePoint()
		
		#endregion

		#region 旋转
		/// <summary>
		/// 旋转
		/// </summary>
		public bool Rotation(ref byte[,] byArray,double p_RotationDegree,bool p_RotationVertex)
		{
			// Rotates the array by p_RotationDegree radians about its centre by inverse mapping:
			// each output pixel takes the nearest source pixel. Outputs whose source lies outside
			// the image become 255. In a 0/1 map, 255 is nonzero, so later tests looking for 0
			// treat those corners as not black.
			bool blnResult=false;
			dtBeginTime=DateTime.Now;
			strLog.Append(dtBeginTime.ToString("HH:mm:ss.fff")+":旋转开始\r\n");
			//1、算出旋转度数的正弦值和余弦值，据此求出新的坐标、
			double sinAlpha=Math.Sin(-p_RotationDegree);
			double cosAlpha=Math.Cos(-p_RotationDegree);
			
			int intHeight=byArray.GetLength(0);
			int intWidth=byArray.GetLength(1);
			
			int intHalfWidth=intWidth/2; //图像的宽度的一半
			int intHalfHeight=intHeight/2;
			
			int intNewX,intNewY;
			byte[,] byNew=new byte[intHeight,intWidth];
			for(int y=0;y<intHeight;y++)
			{
				for(int x=0;x<intWidth;x++)
				{
					//逆着旋转，以求得原图像的颜色
					intNewX=Convert.ToInt32(intHalfWidth+(x-intHalfWidth)*cosAlpha+(intHalfHeight-y)*sinAlpha);
					intNewY=Convert.ToInt32(intHalfHeight+(x-intHalfWidth)*sinAlpha-(intHalfHeight-y)*cosAlpha);
					if(intNewY>=0 && intNewY<intHeight && intNewX>=0 && intNewX<intWidth)
					{
						byNew[y,x]=byArray[intNewY,intNewX];
					}
					else
					{//直接置为白色
						byNew[y,x]=255;
					}
				
				}
			}
			byArray=byNew;

			// With p_RotationVertex set, the four corners move by the inverse of the per-pixel
			// sampling formula, so each lands where its pixel went. intTop, intBottom, intLeft and
			// intRight are then set from corner averages. AdjustDirection and GetResult read these
			// four fields, so a rotation with this flag set has to come first.
			if (p_RotationVertex)
			{
				intNewX=Convert.ToInt32(intHalfWidth+(this.pntLeftTop.X-intHalfWidth)*cosAlpha-(intHalfHeight-this.pntLeftTop.Y)*sinAlpha);
				intNewY=Convert.ToInt32(intHalfHeight-(this.pntLeftTop.X-intHalfWidth)*sinAlpha-(intHalfHeight-this.pntLeftTop.Y)*cosAlpha);
				this.pntLeftTop=new Point(intNewX,intNewY);

				intNewX=Convert.ToInt32(intHalfWidth+(this.pntRightTop.X-intHalfWidth)*cosAlpha-(intHalfHeight-this.pntRightTop.Y)*sinAlpha);
				intNewY=Convert.ToInt32(intHalfHeight-(this.pntRightTop.X-intHalfWidth)*sinAlpha-(intHalfHeight-this.pntRightTop.Y)*cosAlpha);
				this.pntRightTop=new Point(intNewX,intNewY);

				intNewX=Convert.ToInt32(intHalfWidth+(this.pntLeftBottom.X-intHalfWidth)*cosAlpha-(intHalfHeight-this.pntLeftBottom.Y)*sinAlpha);
				intNewY=Convert.ToInt32(intHalfHeight-(this.pntLeftBottom.X-intHalfWidth)*sinAlpha-(intHalfHeight-this.pntLeftBottom.Y)*cosAlpha);
				this.pntLeftBottom=new Point(intNewX,intNewY);

				intNewX=Convert.ToInt32(intHalfWidth+(this.pntRightBottom.X-intHalfWidth)*cosAlpha-(intHalfHeight-this.pntRightBottom.Y)*sinAlpha);
				intNewY=Convert.ToInt32(intHalfHeight-(this.pntRightBottom.X-intHalfWidth)*sinAlpha-(intHalfHeight-this.pntRightBottom.Y)*cosAlpha);
				this.pntRightBottom=new Point(intNewX,intNewY);

				// Example: top corners at y = 50 and 54 give intTop = 52.
				this.intTop=(this.pntLeftTop.Y+this.pntRightTop.Y)/2;
				this.intBottom=(this.pntLeftBottom.Y+this.pntRightBottom.Y)/2;
				this.intLeft=(this.pntLeftTop.X+this.pntLeftBottom.X)/2;
				this.intRight=(this.pntRightTop.X+this.pntRightBottom.X)/2;
			}

			blnResult=true;
			dtEndTime=DateTime.Now;
			TimeSpan ts=dtEndTime-dtBeginTime;
			strLog.Append(dtEndTime.ToString("HH:mm:ss.fff")+":旋转结束,耗时"+ts.TotalMilliseconds.ToString("0")+"毫秒\r\n\r\n");
			return blnResult;
		}//Rotation()

		#region 处理大于90度的旋转
		
		/// <summary>
		/// 判断此答题卡是否为大角度(大于90度)旋转的答题卡
		/// </summary>
		/// <returns>是否成功判断答题卡的旋转角度</returns>
		public bool AdjustDirection()
		{
			// Decides from which corner is solidly black whether the card is turned by a multiple
			// of a quarter turn. The square size is the smaller of the row and column cell sizes
			// minus 2; cells of 24×30 give a 22×22 square. A square of that size is sampled 2
			// pixels in from each corner point. Its black pixels are counted and painted
			// FILLCOLOR, and the others CELLCOLOR, in byShowMap.
			bool blnResult=false;

			int intStepRow=(intBottom-intTop)/(intRowCount+2);
			int intStepCol=(intRight-intLeft)/(intColCount+2);
			
			//每步避免黑边 moving towards the center
			int intMaxStep=intStepCol;
			if (intMaxStep>intStepRow)
			{
				intMaxStep=intStepRow;
			}
			intMaxStep-=2;		
			//统计左上、右上、左下、右下四个角的内部小方块中黑色点的个数
			int intLeftTop=0;
			int intRightTop=0;
			int intLeftBottom=0;
			int intRightBottom=0;
			int intRow=this.pntLeftTop.Y+2;
			int intRow2=this.pntRightTop.Y+2;
			int intRow4=this.pntLeftBottom.Y-2;
			int intRow3=this.pntRightBottom.Y-2;
			int intCol,intCol2,intCol3,intCol4;//选项方框
					
			for (int m=0; m <intMaxStep ; m++)
			{
				intCol= this.pntLeftTop.X+2;
				intCol2=this.pntRightTop.X-2;
				intCol4=this.pntLeftBottom.X+2;
				intCol3=this.pntRightBottom.X-2;

				for (int n=0 ;n <intMaxStep ; n++)
				{
					if (byMap[intRow,intCol]==0)
					{
						intLeftTop++;
						byShowMap[intRow,intCol]=FILLCOLOR;
					}
					else
					{
						byShowMap[intRow,intCol]=CELLCOLOR;
					}
					intCol++;
					if (byMap[intRow2,intCol2]==0)
					{
						intRightTop++;
						byShowMap[intRow2,intCol2]=FILLCOLOR;
					}
					else
					{
						byShowMap[intRow2,intCol2]=CELLCOLOR;
					}
					intCol2--;
					if (byMap[intRow4,intCol4]==0)
					{
						intLeftBottom++;
						byShowMap[intRow4,intCol4]=FILLCOLOR;
					}
					else
					{
						byShowMap[intRow4,intCol4]=CELLCOLOR;
					}
					intCol4++;
					if (byMap[intRow3,intCol3]==0)
					{
						intRightBottom++;
						byShowMap[intRow3,intCol3]=FILLCOLOR;
					}
					else
					{
						byShowMap[intRow3,intCol3]=CELLCOLOR;
					}
					intCol3--;
				}
				intRow++;
				intRow2++;
				intRow4--;
				intRow3--;
			}
			
			//2.如果有3个以上没有黑色，说明该卷子方向不对 intMaxStep*intMaxStep*0.8
			int intMatching=0;			
			// A corner counts as marked when more than 80% of its square is black; for a 22-pixel
			// square that is more than 387 pixels. Each marked corner adds a bit: 1 left-top, 2
			// right-top, 4 right-bottom, 8 left-bottom. intBigDegree90 keeps the quarter-turn
			// count of the last marked corner.
			int intStep=Convert.ToInt32(intMaxStep*intMaxStep*0.8);

			this.intBigDegree90=0;

			if (intLeftTop>intStep)	//标准右旋转，0=>(90或-90)=>180=>(-90或90) 
			{//方向正确
				intMatching=1;
				this.intBigDegree90=0;
			}
			if (intRightTop>intStep)
			{//旋转90度
				intMatching+=2;
				intBigDegree90=1;
			}
			if (intRightBottom>intStep)
			{//旋转180度
				intMatching+=4;
				intBigDegree90=2;
			}
			if (intLeftBottom>intStep)
			{//旋转270度
				intMatching+=8;
				intBigDegree90=3;
			}
			// With exactly one marked corner, left-top means no turn, and any other corner turns
			// byMap, the corners and byShowMap by its count. With no marked corner the card is
			// accepted as it is. Two or more marked corners give false, with intBigDegree90 reset
			// to 0.
			switch(intMatching)
			{
				case 1:
					blnResult=true;
					break;
				case 2:
				case 4:
				case 8:
					if(RotationBigDegree(ref byMap,intBigDegree90)
						&& RotationBigDegreeVertex()
						&& RotationBigDegree(ref byShowMap,intBigDegree90))
					{
						blnResult=true;
					}
					break;
				default:
					if (intMatching==0)
					{
						intBigDegree90=0;
						blnResult=true;
					}
					else
					{
						intBigDegree90=0;
						blnResult=false;
					}
					break;
			}
			return blnResult;
		}//AdjustDirection()

		/// <summary>
		/// 角度变形到相应的正确位置
		/// </summary>
		/// <param name="byArray">原矩阵</param>
		/// <param name="p_BigDegree90">旋转90度的次数</param>
		/// <returns>是否旋转成功</returns>
		public bool RotationBigDegree(ref byte[,] byArray,int p_BigDegree90)
		{
			// Applies the quarter-turn mapping to every pixel of an array the same size as byMap.
			// The output keeps the same height and width, so for one or three quarter turns the
			// image is squeezed into a centred band and the rest stays 255. Where several sources
			// land on one target, the last one written wins.
			int intHeight=byArray.GetLength(0);
			int intWidth=byArray.GetLength(1);

			byte[,] byNew=new byte[intHeight,intWidth];
			for(int i=0;i<intHeight;i++)
			{
				for(int j=0;j<intWidth;j++)
				{
					byNew[i,j]=255;
				}
			}
			for(int i=0;i<intHeight;i++)
			{
				for(int j=0;j<intWidth;j++)
				{
					Point p=RotationBigDegree(new Point(i, j),p_BigDegree90);
					byNew[p.X,p.Y]=byArray[i,j];
				}
			}
			byArray=byNew;
			return true;
		}//RotationBigDegree()

		/// <summary>
		/// 向大角度变形到相应的正确位置
		/// </summary>
		/// <returns>是否成功变形</returns>
		private bool RotationBigDegreeVertex()
		{
			// Moves the four corners through the same mapping as the pixels. Points are stored as
			// (X = column, Y = row) but the mapping takes (row, column), hence the swaps before
			// and after. The corners are then renamed; after one left quarter turn the old
			// right-top point becomes the new left-top. intTop to intRight are recomputed last.
			bool blnResult=false;
			if (this.intBigDegree90==0)
			{
				blnResult=true;
			}
			else
			{
				Point pnt=new Point(this.pntLeftTop.Y,this.pntLeftTop.X);
				pnt=RotationBigDegree(pnt,this.intBigDegree90);
				Point pntOldLeftTop=new Point(pnt.Y,pnt.X);//LeftTop Old

				pnt=new Point(this.pntRightTop.Y,this.pntRightTop.X);
				pnt=RotationBigDegree(pnt,this.intBigDegree90);
				Point pntOldRightTop=new Point(pnt.Y,pnt.X);//RightTop Old

				pnt=new Point(this.pntLeftBottom.Y,this.pntLeftBottom.X);
				pnt=RotationBigDegree(pnt,this.intBigDegree90);
				Point pntOldLeftBottom=new Point(pnt.Y,pnt.X);//LeftBottom Old

				pnt=new Point(this.pntRightBottom.Y,this.pntRightBottom.X);
				pnt=RotationBigDegree(pnt,this.intBigDegree90);
				Point pntOldRightBottom=new Point(pnt.Y,pnt.X);//RightBottom Old

				switch (this.intBigDegree90)
				{
					case 1://左旋90度
						this.pntLeftTop=pntOldRightTop;
						this.pntRightTop=pntOldRightBottom;
						this.pntRightBottom=pntOldLeftBottom;
						this.pntLeftBottom=pntOldLeftTop;
						break;
					case 2://左旋180度
						this.pntLeftTop=pntOldRightBottom;
						this.pntRightTop=pntOldLeftBottom;
						this.pntRightBottom=pntOldLeftTop;
						this.pntLeftBottom=pntOldRightTop;
						break;
					case 3://左旋270度
						this.pntLeftTop=pntOldLeftBottom;
						this.pntRightTop=pntOldLeftTop;
						this.pntRightBottom=pntOldRightTop;
						this.pntLeftBottom=pntOldRightBottom;
						break;
				}
				this.intTop=(this.pntLeftTop.Y+this.pntRightTop.Y)/2;
				this.intBottom=(this.pntLeftBottom.Y+this.pntRightBottom.Y)/2;
				this.intLeft=(this.pntLeftTop.X+this.pntLeftBottom.X)/2;
				this.intRight=(this.pntRightTop.X+this.pntRightBottom.X)/2;
			
				blnResult=true;
			}
			return blnResult;
		}

		/// <summary>
		/// 将一个坐标按大角度(90度的倍数)旋转到相应的正确位置
		/// </summary>
		/// <param name="p_old">原始坐标(X为行，Y为列)</param>
		/// <param name="p_BigDegree90">旋转90度的次数</param>
		/// <returns>旋转后的坐标(X为行，Y为列)</returns>
		private Point RotationBigDegree(Point p_old,int p_BigDegree90)
		{
			// Maps (row, column) through 1, 2 or 3 quarter turns inside an array of byMap's size,
			// scaling the turned axis to fit. Example for 480×640 (offset 80) with one turn: (0,0)
			// goes to (479,80), and (0,639) goes to (0,80) after -1 is clamped to 0, so the
			// right-top corner becomes the left-top one. Any other count returns the point
			// unchanged.
			int row=p_old.X;
			int col=p_old.Y;
			int newRow,newCol;
			int height=byMap.GetLength(0);
			int width=byMap.GetLength(1);
			int offset=Math.Abs(height-width)/2;
			if (p_BigDegree90==1)
			{
				if (height<width)
				{
					newRow=(width-col)*height/width-1;
					newCol=offset+row;
				}
				else
				{
					newRow=offset+width-col-1;
					newCol=(row+1)*width/height-1;
				}
			}
			else if (p_BigDegree90==2)
			{
				newRow=height-1-row;
				newCol=width-1-col;
			}
			else if (p_BigDegree90==3)
			{
				if (height<width)
				{
					newRow=(col+1)*height/width-1;
					newCol=offset+height-row-1;
				}
				else
				{
					newRow=offset+col;
					newCol=(height-row)*width/height-1;
				}
			}
			else
			{
				return p_old;
			}
			// Integer scaling can give -1 at an edge, as in the example above, so negative results
			// are clamped to 0.
			if (newRow<0)
			{
				newRow=0;
			}
			if (newCol<0)
			{
				newCol=0;
			}
			return new Point(newRow,newCol);
		}//RotationBigDegree()
		#endregion

		/// <summary>
		/// 求外缘点，为剪贴图像作准备
		/// </summary>
		/// <returns>是否求得外缘点</returns>
		public bool GetOutskirt()
		{
			// Builds the frame edge for every row and column of the corrected image. The traced
			// points are rotated by Inclination and then by the quarter-turn count, the same
			// corrections made to the pixels. For each row, aryLeftRight keeps the leftmost point
			// left of the centre column and the rightmost point right of it. aryTopBottom does the
			// same per column, above and below the centre row.
			bool blnResult=false;
			dtBeginTime=DateTime.Now;
			strLog.Append(dtBeginTime.ToString("HH:mm:ss.fff")+":得到边框外缘上的点开始\r\n");
			Point[] rotationPoint=Rotation(aryPathPoints,this.Inclination);

			//对大角度(大于90度)旋转的答题卡坐标进行调整
			rotationPoint=this.RotationBigDegree(rotationPoint,this.intBigDegree90);

			int row=this.pointCenter.X;
			int col=this.pointCenter.Y;
			// Every entry starts at the centre: the centre column for aryLeftRight and the centre
			// row for aryTopBottom. Left and top searches take smaller values and right and bottom
			// searches take larger ones, so an entry still at the centre means no point fell
			// there.
			aryLeftRight=new Int32[intHeight,2];
			aryTopBottom=new Int32[intWidth,2];
			for (int i = 0; i < intHeight; i++) 
			{	//左侧最左端，右侧最右端
				aryLeftRight[i,0]=row;
				aryLeftRight[i,1]=row;
			}
			for (int i = 0; i < intWidth; i++) 
			{//顶部最顶端，底部最底端
				aryTopBottom[i,0] = col;
				aryTopBottom[i,1] = col;
			}
			
			//求得外缘点，并排除本来就比解相似点算出的数值还大的
			int count=intGirth;
			// Only the first intGirth rotated points come from the walk; the rest of the array is
			// not read. A point outside the image raises IndexOutOfRangeException, which is
			// reported below as an unsuitable threshold.
			try
			{
				for (int k = 0;k < count; k++) 
				{
					col=rotationPoint[k].X;
					row=rotationPoint[k].Y;
					if (col < pointCenter.X) 
					{	//左侧【小于中线】
						if (col < aryLeftRight[row,0] ) 
						{
							aryLeftRight[row,0] = col;	//aryLeftRight为一个数组，其值为一个数：左侧顶端的x值
						}
					}
					else 
					{	//右侧【大于中线】
						if (col > aryLeftRight[row,1] ) 
						{
							aryLeftRight[row,1] = col;//aryLeftRight为一个数组，其值为一个数：右侧顶端的x值
						}
					}
					if (row < pointCenter.Y) 
					{	//顶部【小于中线】
						if (row < aryTopBottom[col,0]) 
						{
							aryTopBottom[col,0] = row;	//aryTopBottom为一个数组，其值为一个数：顶部点的左端的最小值
						}
					}
							
					else 
					{	//底部【大于中线】
						if (row > aryTopBottom[col,1])
						{
							aryTopBottom[col,1] = row;//aryTopBottom为一个数组，其值为一个数：底部点的右端的最大值
						}
					}
				}//for (int k = 0;k < count; k++)

				//对顶部底部两侧底层的锯齿边进行处理【但如果不是规范的，那么就不正确】
				for (int i = this.pntLeftTop.Y+1; i < this.pntLeftBottom.Y; i++) 
				{ 
					// Rows between the two left corners that no point reached copy the entry of
					// the row above, filling gaps in a jagged side; the other three sides are
					// filled the same way. Example: rows 100 and 101 hold 40 and row 102 still
					// holds the centre, so row 102 gets 40.
					if (aryLeftRight[i,0]==pointCenter.X) 
					{
						aryLeftRight[i,0] = aryLeftRight[i-1,0];
					}
				}
				for (int i = this.pntRightTop.Y+1; i < this.pntRightBottom.Y; i++) 
				{
					if (aryLeftRight[i,1] == pointCenter.X) 
					{
						aryLeftRight[i,1] = aryLeftRight[i-1,1];
					}
				}
				for (int i = this.pntLeftTop.X+1; i < this.pntRightTop.X; i++) 
				{
					if (aryTopBottom[i,0] == pointCenter.Y) 
					{
						aryTopBottom[i,0] = aryTopBottom[i-1,0];
					}
				}
				for (int i = this.pntLeftBottom.X+1; i < this.pntRightBottom.X; i++) 
				{
					if (aryTopBottom[i,1] == pointCenter.Y) 
					{
						aryTopBottom[i,1] = aryTopBottom[i-1,1];
					}
				}

				dtEndTime=DateTime.Now;
				TimeSpan ts=dtEndTime-dtBeginTime;
				strLog.Append(dtEndTime.ToString("HH:mm:ss.fff")+":得到边框外缘上的点结束,耗时"+ts.TotalMilliseconds.ToString("0")+"毫秒\r\n\r\n");
				return blnResult=true;
			}
			catch (IndexOutOfRangeException)
			{
				ThrowImageCardException("阀值不合适，不能区分边框与背景！\r\n请重新设置合适的阀值，能够看到清晰的边框后，再重新阅卷。");
				return blnResult;
			}
		}//GetOutskirt()

		/// <summary>
		/// 本函数根据答题卡的固有属性将轮廓的某一个顶点作中心点，旋转到水平或者垂直状态
		/// </summary>
		/// <param name="p_Pointes">原答题卡边角坐标</param>
		/// <param name="p_RotationDegree">旋转度数，请同过getinclination()函数来得到</param>
		/// <returns>旋转的结果点</returns>
		private Point[] Rotation(Point[] p_Pointes,double p_RotationDegree)
		{
			//1、算出旋转度数的正弦值和余弦值，据此求出新的坐标、
			double sinAlpha=Math.Sin(-p_RotationDegree);
			// Rotates points about pointCenter with the same formula as the corner update in
			// Rotation, so the outline follows the rotated image. Returns a new array of the same
			// length.
			double cosAlpha=Math.Cos(-p_RotationDegree);
			
			int intHalfWidth=this.pointCenter.X;//画卡区域的宽度的一半
			int intHalfHeight=this.pointCenter.Y;
			int intLength=p_Pointes.Length;
			Point[] pnts=new Point[intLength];
			for(int i=0;i<intLength;i++)
			{
				int intNewX=Convert.ToInt32(intHalfWidth+(p_Pointes[i].X-intHalfWidth)*cosAlpha-(intHalfHeight-p_Pointes[i].Y)*sinAlpha);
				int intNewY=Convert.ToInt32(intHalfHeight-(p_Pointes[i].X-intHalfWidth)*sinAlpha-(intHalfHeight-p_Pointes[i].Y)*cosAlpha);
				pnts[i]=new Point(intNewX,intNewY);
			}
			return pnts;
		}//Rotation()

		/// <summary>
		/// 向大角度变形到相应的正确位置
		/// </summary>
		/// <param name="p_Pointes">原始坐标</param>
		/// <param name="p_BigDegree90">大角度的右旋度数</param>
		/// <returns>变形后的新的坐标</returns>
		private Point[] RotationBigDegree(Point[] p_Pointes,int p_BigDegree90)
		{
			// Swaps each point into (row, column), applies the quarter-turn mapping and swaps
			// back. With a count of 0 the points are copied unchanged.
			int Length=p_Pointes.Length;
			Point[] pnts=new Point[Length];
			for(int i=0;i<Length;i++)
			{
				Point p=new Point(p_Pointes[i].Y,p_Pointes[i].X);
				p=RotationBigDegree(p,p_BigDegree90);
				pnts[i]=new Point(p.Y,p.X);
			}
			return pnts;
		}//RotationBigDegree()

		#endregion

		#region 识别出结果

		/// <summary>
		/// 识别出结果
		/// </summary>
		/// <returns>是否识别成功</returns>
		public bool GetResult()
		{
			// Reads every active cell. It places the cell from the per-row and per-column frame
			// edges made by GetOutskirt, outlines it in byShowMap, cleans the pixels inside and
			// counts the black ones. A cell with at least intArea black pixels gets 1 in byResult
			// and an entry in slResultDetail. ReGetResult then keeps one answer per single-choice
			// group. Every cleaning step changes byMap in place.
			bool blnResult=false;
			dtBeginTime=DateTime.Now;
			strLog.Append(dtBeginTime.ToString("HH:mm:ss.fff")+":识别出结果开始\r\n");
			
			//动态步长【尽量避开黑边】
			int intStepRow=(intBottom-intTop)/(intRowCount+2);
			// The frame is divided into rowCount+2 row bands and colCount+2 column bands, with
			// cells in bands 1 to count and one band of margin on each side. Example: top 40,
			// bottom 520 and 10 rows give 480/12 = 40 pixels per band. The inner rectangle lies
			// half a band inside the frame.
			int intStepCol=(intRight-intLeft)/(intColCount+2);

			//取各方框内部的操作框
			int intInnerTop=intTop+intStepRow/2;//内框顶部点
			int intInnerBottom=intBottom-intStepRow/2;//内框底部点
			int intInnerLeft=intLeft+intStepCol/2;//内框左侧点
			int intInnerRight=intRight-intStepCol/2;//内框右侧点

			//第一步的处理，去除长直线，以解决类似田字格的影响
			EraseLongLine(intInnerTop,intInnerBottom,intInnerLeft,intInnerRight,intStepRow,intStepCol);

			//ProcessByClustering 只用于处理三值化后的图像
			ProcessByClustering(intInnerTop,intInnerBottom,intInnerLeft,intInnerRight);

			//答题卡框内的面积标识位 内部可阅面积的50%就为有效面积
			int intArea= intStepRow*intStepCol * intBeplasterPercent / 100;

			// intArea and intMaxBlackPoint use the frame-wide band sizes computed above; the
			// per-cell sizes computed later do not change them. Example: bands of 40×46 at 50%
			// give an area of 920.
			byResult=new byte[intRowCount,intColCount];//保存最终结果
			//对结果集对象初始化
			slResultDetail = new SortedList();
			
			//线是4个像素，最大选项涂满了黑色也不会超过5个像素
			int intMaxBlackPoint=intStepCol/5;

			//显示各方框
			int intRowYID,intColYID,intR,intC;

			//3、得到中间小方块，扣出内部的方框
			for (int i = 0; i < intRowCount ; i++) 
			{
				// Cells whose aryBlankPoint entry is not 1 get 0 at once, with no outline and no
				// detail entry.
				for (int j = 0; j < intColCount ; j++) 
				{
					//如果是单选题的或者是填空的有效选项，不是空白
					if (aryBlankPoint[i,j] == 1) 
					{
						// Finds a column from the overall frame edges, then the row from that
						// column's top and bottom edges, then the column again from that row's
						// left and right edges, so each cell follows local bending of the frame.
						// Example: left 40, right 600, 10 columns, j = 0 gives 40+560*1/12 = 86
						// before refinement.
						intColYID=intLeft+ (intRight - intLeft)*(j+1)/(intColCount+2);
						intRowYID=intTop+(intBottom -intTop)*(i+1)/(intRowCount+2);
						//变形后的图像按行的局部不规整
						intRowYID=aryTopBottom[intColYID,0]+(aryTopBottom[intColYID,1]-aryTopBottom[intColYID,0])*(i+1)/(intRowCount+2);
						intColYID=aryLeftRight[intRowYID,0]+(aryLeftRight[intRowYID,1]-aryLeftRight[intRowYID,0])*(j+1)/(intColCount+2);
				
						//向下微调整，为了去掉上边界线（上下左右各四个象素点,偏移为4，画选项框的时候为4)
						intRowYID=intRowYID+intRowOffset[i];
						intColYID=intColYID+intColOffset[j];
						//查找所在的选项框中是否有填涂的点
						intR=intRowYID;
						intC=intColYID;
						//计算当前的步长
						intStepRow=(aryTopBottom[intColYID,1]-aryTopBottom[intColYID,0])/(intRowCount+2);
						// The cell size is recomputed from the local edges, so each cell gets its
						// own size; these local values are stored in slResultDetail.
						intStepCol=(aryLeftRight[intRowYID,1]-aryLeftRight[intRowYID,0])/(intColCount+2);
						//显示选项框
						for(int k=0;k<intStepRow;k++)
						{
							// Only byShowMap gets the outline, which spans stepRow+1 rows and
							// stepCol+1 columns; byMap keeps the pixels that are counted.
							byShowMap[intRowYID+k,intColYID]=CELLCOLOR;
							byShowMap[intRowYID+k,intColYID+intStepCol]=CELLCOLOR;
						}
						for(int k=0;k<intStepCol;k++)
						{
							byShowMap[intRowYID,intColYID+k]=CELLCOLOR;
							byShowMap[intRowYID+intStepRow,intColYID+k]=CELLCOLOR;
						}

						//第二步的处理，去除方框与笔画的联结
						int intTemp=0;
						int x1=intColYID  ;
						int y1=intRowYID;
						// One pass, since the a loop runs once, turns a white pixel black when
						// both neighbours on any line through it are black: left and right, either
						// diagonal, or above and below. It works in place in scan order, so a
						// pixel blackened here counts for the pixels checked after it. It reads
						// one pixel beyond the cell on each side.
						for(int a=0;a<1;a++)
						{
							for(int p=0;p<intStepRow;p++)
							{
								for(int k=0;k<intStepCol;k++)
								{
									if(byMap[intRowYID,intColYID]!=0)
									{
										if ( byMap[intRowYID,intColYID-1]==0 //最左侧的点
											&& byMap[intRowYID,intColYID+1]==0 //最右侧的点
											|| ((byMap[intRowYID-1,intColYID-1]==0 //左上方
											&& byMap[intRowYID+1,intColYID+1]==0 )//右下方
											||( byMap[intRowYID-1,intColYID]==0 //正上方
											&& byMap[intRowYID+1,intColYID]==0)
											||( byMap[intRowYID-1,intColYID+1]==0 //右上方
											&& byMap[intRowYID+1,intColYID-1]==0) ))
										{
											byMap[intRowYID,intColYID]=0;
											byShowMap[intRowYID,intColYID]=0;//黑色
										}
									}//if(map[row,col]!=0)
									intColYID++;
								}//for(int k=0;k<intStepCol;k++)
								intColYID=x1;
								intRowYID+=1;
							}//for(int p=0;p<intStepRow;p++)
							intRowYID=y1;
							intColYID=x1;
						}//for(int a=0;a<1;a++)
				
						//第三步的处理，去除最上方和最下方的笔画
						intTemp=0;
						// Row by row, whitens horizontal black runs no longer than
						// intMaxBlackPoint, one fifth of the frame-wide band width; longer runs,
						// as in a filled mark, remain. Example: a width of 46 gives 9, so a run of
						// 9 is whitened and a run of 20 is kept. A run ending at the cell's right
						// side is handled after the inner loop.
						for(int p=0;p<intStepRow;p++)
						{
							intTemp=0;
							for(int k=0;k<intStepCol;k++)
							{
								if(byMap[intRowYID,intColYID]==0)
								{
									intTemp+=1;
								}
								else
								{
									if(intTemp>0)
									{
										if(intTemp<=intMaxBlackPoint)
										{
											for(int m=1;m<=intTemp;m++)
											{
												byMap[intRowYID,intColYID-m]=1;
												byShowMap[intRowYID,intColYID-m]=255;
											}
										}
									}
									intTemp=0;
								}
								intColYID+=1;
							}//for(int k=0;k<intStepCol;k++)
							if(intTemp>0)
							{
								if(intTemp<=intMaxBlackPoint)
								{
									for(int m=1;m<=intTemp;m++)
									{
										byMap[intRowYID,intColYID-m]=1;
										byShowMap[intRowYID,intColYID-m]=255;
									}
								}
							}
							intColYID=x1;
							intRowYID+=1;
						}//for(int p=0;p<intStepRow;p++)
				
						intRowYID=y1;
						intColYID=x1;
						//第四步的处理，统计黑色点的个数，判断是否是有效的选项(没有框的，只框出了边框)
						intTemp=0;
						// Counts the black pixels left in the stepRow×stepCol area after both
						// clean-ups.
						for (int p=0; p<intStepRow ;p++)
						{
							for (int k=0;k<intStepCol ; k++)
							{
								if (byMap[intRowYID,intColYID]==0)
								{//遇到黑色点
									intTemp+=1;
								}
								intColYID++;
							}//for (int k=0;k<intStepCol ; k++)
							intRowYID++;
							intColYID=x1;
						}//for (int p=0; p < intStepRow ;p++)
				
						// The detail value holds the count, row+1, column+1, height and width, for
						// example "700,121,87,40,46", under the key "i,j". ReGetResult parses it
						// back.
						if(intTemp>=intArea)
						{//有效的区域
							byResult[i,j]=1;
							int curRow=intR+1;
							int curCol=intC+1;
							String strResultKey=i.ToString()+","+j.ToString();
							String strResultValue=intTemp.ToString()+","+curRow.ToString()+","+curCol.ToString()+
								","+intStepRow.ToString()+","+intStepCol.ToString();
							this.slResultDetail.Add(strResultKey,strResultValue);
							// Filled cells have their white pixels tinted OKCOLOR. ReGetResult
							// checks for OKCOLOR to undo the tint on rejected
							// options.
							for(int m=1;m<intStepRow;m++)
							{
								for(int k = 1; k < intStepCol; k++) 
								{
									//改变填充后颜色
									if(byShowMap[curRow,curCol]==255)
									{
										byShowMap[curRow,curCol]=OKCOLOR;
									}
									curCol+=1;
								}
								curRow+=1;
								curCol=intC+1;
							}
						}//	if(intTemp>=intArea)
						else
						{
							byResult[i,j]=0;
						}
					}//if (aryBlankPoint[i,j] == 1)
					else
					{//填空的空白点
						// Inactive cells always read 0.
						byResult[i,j]=0;
					}
				}//for (int j = 0; j < intColCount ; j++)
			}//for (int i = 0; i < intRowCount ; i++)

			//处理单选题和是否题
			this.ReGetResult();
			blnResult=true;

			dtEndTime=DateTime.Now;
			TimeSpan ts=dtEndTime-dtBeginTime;
			strLog.Append(dtEndTime.ToString("HH:mm:ss.fff")+":识别出结果结束,耗时"+ts.TotalMilliseconds.ToString("0")+"毫秒\r\n\r\n");
			return blnResult;
		}//GetResult()

		/// <summary>
		/// 用聚类的方法处理灰度为80的待定点。如果周围的8个点都不是白色，则置为黑色，否则置为白色。
		/// 该方法由于准确性不高，不提倡使用。
		/// </summary>
		/// <param name="intInnerTop"></param>
		/// <param name="intInnerBottom"></param>
		/// <param name="intInnerLeft"></param>
		/// <param name="intInnerRight"></param>
		private void ProcessByClustering(int intInnerTop,int intInnerBottom,int intInnerLeft,int intInnerRight)
		{
			// Works from a copy of byMap, so each decision uses values from before this pass
			// rather than neighbours already changed. Only pixels equal to 80, strictly inside the
			// rectangle, are settled: black when none of the eight neighbours is exactly 1, white
			// otherwise. In this class byMap holds 80 only after GrayToBlackWhite_ThreeValue, so
			// after a two-level threshold nothing changes.
			byte[,] byTemp=new byte[intHeight,intWidth];
			for(int row=0;row<intHeight;row++)
			{
				for(int col=0;col<intWidth;col++)
				{
					byTemp[row,col]=this.byMap[row,col];
				}
			}
			
			for(int row=intInnerTop+1;row<intInnerBottom-1;row++)
			{
				for(int col=intInnerLeft+1;col<intInnerRight-1;col++)
				{
					if (byTemp[row,col]==80)
					{//类似灰色的点(非黑也非白)
						//检查周围的8个点，如果都不是白色，则置为黑色，否则置为白色
						if(byTemp[row-1,col]!=1 && byTemp[row+1,col]!=1 && byTemp[row,col-1]!=1 && byTemp[row,col+1]!=1
							//斜方向的4个点
							&& byTemp[row-1,col-1]!=1 && byTemp[row-1,col+1]!=1 && byTemp[row+1,col-1]!=1 && byTemp[row+1,col+1]!=1)
						{
							byMap[row,col]=0;
							byShowMap[row,col]=0;//黑色
						}
						else
						{
							byMap[row,col]=1;
							byShowMap[row,col]=255;//白色
						}
					}	//if (byTemp[row,col]==80)
				}	//for(int col=intInnerLeft+1;col<intInnerRight-1;col++)
			}	//for(int row=intInnerTop+1;row<intInnerBottom-1;row++)
			byTemp=null;
		}//ProcessByClustering()

		/// <summary>
		/// 去除长直线，以解决类似田字格的影响
		/// </summary>
		/// <param name="intInnerTop">有效框的顶部</param>
		/// <param name="intInnerBottom">有效框的底部</param>
		/// <param name="intInnerLeft">有效框的左侧</param>
		/// <param name="intInnerRight">有效框的右侧</param>
		/// <param name="intRowHeight">每个小选项框的高</param>
		/// <param name="intColWidth">每个小选项框的宽</param>
		private void EraseLongLine(int intInnerTop,int intInnerBottom,int intInnerLeft,int intInnerRight,int intRowHeight,int intColWidth)
		{
			//去除横线
			int intLongLineW = Convert.ToInt32(intColWidth * 1.1);
			// In both maps, whitens horizontal black runs longer than 1.1 cell widths inside the
			// rectangle, then vertical runs longer than 1.1 cell heights, so runs spanning more
			// than one cell are removed. Example: a width of 40 gives a limit of 44, so a 60-pixel
			// run is erased and a 30-pixel run kept. The vertical pass sees the result of the
			// horizontal one.
			int intRow=intInnerTop;
			int intTemp = 0;
			for(int i = intInnerTop; i<intInnerBottom; i++)
			{					
				intTemp = 0;
				for(int j = intInnerLeft; j < intInnerRight; j++)
				{

					if (byMap[intRow,j]==0)
					{//黑色
						intTemp+=1;
					}
					else
					{
						if(intTemp>intLongLineW)
						{
							for(int k=1;k<=intTemp;k++)
							{
								byMap[intRow,j-k]=1;
								byShowMap[intRow,j-k]=255;
							}
						}
						intTemp=0;
					}
				}	//for(int j = intInnerLeft; j < intInnerRight; j++)
				// A run that reaches the right edge is handled here, counting back from
				// intInnerRight.
				if(intTemp>intLongLineW)
				{
					for(int k=1;k<=intTemp;k++)
					{
						byMap[intRow,intInnerRight-k]=1;
						byShowMap[intRow,intInnerRight-k]=255;
					}
				}
				intRow+=1;
			}//for(int i = intInnerTop; i<intInnerBottom; i++){	

			//去除竖线
			int intCol=intInnerLeft;
			intLongLineW = Convert.ToInt32(intRowHeight * 1.1);
			for(int i = intInnerLeft; i<intInnerRight; i++)
			{					
				intTemp = 0;
				for(int j = intInnerTop; j < intInnerBottom; j++)
				{
					if (byMap[j,intCol]==0)
					{//黑色
						intTemp+=1;
					}
					else
					{
						if(intTemp>intLongLineW)
						{
							for(int k=1;k<=intTemp;k++)
							{
								byMap[j-k,intCol]=1;
								byShowMap[j-k,intCol]=255;
							}
						}
						intTemp=0;
					}
				}	//for(int j = intInnerTop; j < intInnerBottom; j++)
				if(intTemp>intLongLineW)
				{
					for(int k=1;k<=intTemp;k++)
					{
						byMap[intInnerBottom-k,intCol]=1;
						byShowMap[intInnerBottom-k,intCol]=255;
					}
				}
				intCol+=1;
			}	//for(int i = intInnerLeft;i <intInnerRight; i++){	
		}//EraseLongLine()

		#region 根据结果集对象得到识别的答题卡结果
		/// <summary>
		/// 根据结果集对象得到识别的答题卡结果，这样就能够处理在一个单选题中只能选择一个选项
		/// </summary>
		private void ReGetResult()
		{
			// Keeps one answer per single-choice group. Each item is an int[] of start row, start
			// column, option count and a direction flag. The first marked option becomes the
			// leader. A later one with strictly more black pixels replaces it and the old leader
			// is cleared; an equal or smaller one is cleared itself. Example: counts 500, 700 and
			// 650 leave only the second option.
			if (this.alRadionAnserCardItems.Count > 0)
			{
				//对每一个单选题的所有选项进行有效性的检查
				for(int i=0; i<alRadionAnserCardItems.Count; i++)
				{
					int[] tag = (int[])this.alRadionAnserCardItems[i];
					//本题目的起始行号
					int intRow=tag[0];
					//本题目的起始列号
					int intCol=tag[1];
					//本题目的选项个数
					int intOptionCount = tag[2];
					//用于记最契合条件的选项框有填涂的黑色点个数的标志
					int intMaxBlackPoint=0;
					//用于记最契合条件的选项框行标志
					int  intMatchingRow=0;
					//用于记最契合条件的选项框列标志
					int  intMatchingCol=0;

					int x1,y1,intStepRow,intStepCol;

					// Placeholder for the leader's detail. It is read only when intMaxBlackPoint
					// is above 0, which means a leader exists.
					string[] detailPostion = new string[]{"0","0","0","0","0"};
					
					for(int j=0; j<intOptionCount; j++)
					{
						if (this.byResult[intRow,intCol]==1)
						{//该处值得查询
							// GetResult adds a detail entry for every cell it marks and is the
							// only caller here, so the key is present.
							string resultValue = this.slResultDetail[intRow.ToString()+","+intCol.ToString()].ToString();
							string[] arrResultValue = resultValue.Split(new Char[]{','},5);
							if(Convert.ToInt32(arrResultValue[0]) > intMaxBlackPoint)
							{//当前点是否比保存的点更满足要求
								if (intMaxBlackPoint>0)
								{
									this.byResult[intMatchingRow,intMatchingCol]=0;//将不符合的结果值清零

									x1=Convert.ToInt32(detailPostion[1]);	//返回该点的X位置，并转换类型为int
									y1=Convert.ToInt32(detailPostion[2]);	//返回该点的Y位置，并转换类型为int
									intStepRow=Convert.ToInt32(detailPostion[3]);	//返回该点的Height值，并转换类型为int
									intStepCol=Convert.ToInt32(detailPostion[4]);	//返回该点的Width值，并转换类型为int
					
									//显示每个选项方框
									for(int y=0;y<intStepRow; y++)
									{
										for(int x=0; x<intStepCol; x++)
										{
											// Clearing a rejected option also turns its OKCOLOR
											// tint back to 255 over its stored area. x1 holds the
											// stored row+1 and y1 the column+1, so the first index
											// is the row.
											if(this.byShowMap[x1,y1]==OKCOLOR)
											{
												this.byShowMap[x1,y1]=255;
											}
											y1+=1;
										}
										x1+=1;
										y1=Convert.ToInt32(detailPostion[2]);	//返回该点的Y位置，并转换类型为int
									}
								}

								intMatchingRow = intRow;	//记录下标志
								intMatchingCol = intCol;	//记录下标志
								intMaxBlackPoint=Convert.ToInt32(arrResultValue[0]);		//转换类型
								detailPostion = arrResultValue;//返回该点的X位置，转换类型
							}//if(Convert.ToInt32(arrResultValue[0]) > maxResultValue)
							else
							{
								this.byResult[intRow,intCol]=0;//将不符合的结果值清零

								x1=Convert.ToInt32(arrResultValue[1]);	//返回该点的X位置，并转换类型为int
								y1=Convert.ToInt32(arrResultValue[2]);	//返回该点的Y位置，并转换类型为int
								intStepRow=Convert.ToInt32(arrResultValue[3]);	//返回该点的Height值，并转换类型为int
								intStepCol=Convert.ToInt32(arrResultValue[4]);	//返回该点的Width值，并转换类型为int

								//显示每个选项方框
								for(int y=0;y<intStepRow; y++)
								{
									for(int x=0; x<intStepCol; x++)
									{
										if(byShowMap[x1,y1]==OKCOLOR)
										{
											byShowMap[x1,y1]=255;
										}

										y1+=1;
									}
									x1+=1;
									y1=Convert.ToInt32(arrResultValue[2]);	//返回该点的Y位置，并转换类型为int
								}
							}  
						}
						// The next option is one column to the right when the flag is 0, otherwise
						// one row down.
						if (tag[3] == 0)
						{
							intCol+=1;
						}
						else
						{
							intRow+=1;
						}
					}//for(int j=0; j<intOptionCount; j++)
				}//for(int i=0; i<alRadionAnserCardItems.Count; i++)
			}//if (this.alRadionAnserCardItems.Count > 0)
		}//ReGetResult()
		
		#endregion

		#region 校正(校正镜头的位置)
		/// <summary>
		/// 校正(校正镜头的位置)
		/// </summary>
		/// <param name="p_IsShowAllRowAndCol">是否处理所有行或列，无论调整镜头时会令整行令整列，但考虑到图像之变形对识别结果的影响，在扫描的时候不宜计算所有行或列</param>
		/// <param name="p_CalibrationRow">需要校准的行号</param>
		/// <param name="p_CalibrationCol">需要校准的列号</param>
		public void Calibration(bool p_IsShowAllRowAndCol,int p_CalibrationRow,int p_CalibrationCol)
		{
			// Same cell reading as GetResult, limited to row p_CalibrationRow and column
			// p_CalibrationCol unless p_IsShowAllRowAndCol is set. It ignores aryBlankPoint,
			// records no detail and does not call ReGetResult, so several options of one group can
			// stay marked. byResult is recreated, so cells not processed read 0.
			dtBeginTime=DateTime.Now;
			strLog.Append(dtBeginTime.ToString("HH:mm:ss.fff")+":校正镜头开始\r\n");
			bool isShowAllRowAndCol=p_IsShowAllRowAndCol;
			int intRowNumber=p_CalibrationRow;
			int intColNumber=p_CalibrationCol;

			//1、框内清黑边
			//动态步长【尽量避开黑色边框】
			int intStepRow=(intBottom-intTop)/(intRowCount+2);
			int intStepCol=(intRight-intLeft)/(intColCount+2);

			//取各方框内部的操作框
			int intInnerTop=intTop+intStepRow/2;//内框顶部点
			int intInnerBottom=intBottom-intStepRow/2;//内框底部点
			int intInnerLeft=intLeft+intStepCol/2;//内框左侧点
			int intInnerRight=intRight-intStepCol/2;//内框右侧点

			//第一步的处理，去除长直线，以解决类似田字格的影响
			EraseLongLine(intInnerTop,intInnerBottom,intInnerLeft,intInnerRight,intStepRow,intStepCol);

			//遍历各选项框的灰色点
			//ProcessByClustering 只用于处理三值化后的图像
			ProcessByClustering(intInnerTop,intInnerBottom,intInnerLeft,intInnerRight);
			//答题卡框内的面积标识位 内部可阅面积的50%就为有效面积
			int intArea= intStepRow*intStepCol * intBeplasterPercent / 100;

			byResult=new byte[intRowCount,intColCount];

			//线是4个像素，最大选项涂满了黑色也不会超过5个像素
			int intMaxBlackPoint=intStepCol/5;

			//显示各方框
			int intRowYID,intColYID,intR,intC;

			//3、得到中间小方块，扣出内部的方框，
			for (int i = 0; i < intRowCount ; i++) 
			{
				for (int j = 0; j < intColCount ; j++) 
				{
					// Example: with row 3, column 5 and the flag false, every cell in row 3 and
					// every cell in column 5 is read, and all others are skipped.
					if (isShowAllRowAndCol || i == intRowNumber || j == intColNumber) 
					{//需要处理的行和列或者所有行和列
						intColYID=intLeft+ (intRight - intLeft)*(j+1)/(intColCount+2);
						intRowYID=intTop +(intBottom -intTop)*(i+1)/(intRowCount+2);
						//变形后的图像按行的局部不规整
						intRowYID=aryTopBottom[intColYID,0]+(aryTopBottom[intColYID,1]-aryTopBottom[intColYID,0])*(i+1)/(intRowCount+2);
						intColYID=aryLeftRight[intRowYID,0]+(aryLeftRight[intRowYID,1]-aryLeftRight[intRowYID,0])*(j+1)/(intColCount+2);
				
						//向下微调整，为了去掉上边界线（上下左右各四个象素点,偏移为4，画选项框的时候为4)
						intRowYID=intRowYID+intRowOffset[i];
						intColYID=intColYID+intColOffset[j];

						//查找所在的选项框中是否有填涂的点
						intR=intRowYID;
						intC=intColYID;

						//计算当前的步长
						intStepRow=(aryTopBottom[intColYID,1]-aryTopBottom[intColYID,0])/(intRowCount+2);
						intStepCol=(aryLeftRight[intRowYID,1]-aryLeftRight[intRowYID,0])/(intColCount+2);

						//显示选项框
						for(int k=0;k<intStepRow;k++)
						{
							byShowMap[intRowYID+k,intColYID]=CELLCOLOR;
							byShowMap[intRowYID+k,intColYID+intStepCol]=CELLCOLOR;
						}
						for(int k=0;k<intStepCol;k++)
						{
							byShowMap[intRowYID,intColYID+k]=CELLCOLOR;
							byShowMap[intRowYID+intStepRow,intColYID+k]=CELLCOLOR;
						}

						////第二步的处理，去除方框与笔画的联结
						int intTemp=0;
						int x1=intColYID;
						int y1=intRowYID;
						for(int a=0;a<1;a++)
						{
							for(int p=0;p<intStepRow;p++)
							{
								for(int k=0;k<intStepCol;k++)
								{
									if(byMap[intRowYID,intColYID]!=0)
									{
										if ( byMap[intRowYID,intColYID-1]==0 //最左侧的点
											&& byMap[intRowYID,intColYID+1]==0 //最右侧的点
											|| ((byMap[intRowYID-1,intColYID-1]==0 //左上方
											&& byMap[intRowYID+1,intColYID+1]==0 )//右下方
											||( byMap[intRowYID-1,intColYID]==0 //正上方
											&& byMap[intRowYID+1,intColYID]==0)
											||( byMap[intRowYID-1,intColYID+1]==0 //右上方
											&& byMap[intRowYID+1,intColYID-1]==0)))
										{
											byMap[intRowYID,intColYID]=0;
											byShowMap[intRowYID,intColYID]=0;//黑色
										}
									}//if(map[row,col]!=0)
									intColYID++;
								}//for(int k=0;k<intStepCol;k++)
								intColYID=x1;
								intRowYID+=1;
							}//for(int p=0;p<intStepRow;p++)
							intRowYID=y1;
							intColYID=x1;
						}//for(int a=0;a<1;a++)
				
						//第三步的处理，去除最上方和最下方的笔画
						intTemp=0;
						for(int p=0;p<intStepRow;p++)
						{
							intTemp=0;
							for(int k=0;k<intStepCol;k++)
							{
								if(byMap[intRowYID,intColYID]==0)
								{
									intTemp+=1;
								}
								else
								{
									if(intTemp>0)
									{
										if(intTemp<=intMaxBlackPoint)
										{
											for(int m=1;m<=intTemp;m++)
											{
												byMap[intRowYID,intColYID-m]=1;
												byShowMap[intRowYID,intColYID-m]=255;
											}
										}
									}
									intTemp=0;
								}
								intColYID+=1;
							}//for(int k=0;k<intStepCol;k++)
							if(intTemp>0)
							{
								if(intTemp<=intMaxBlackPoint)
								{
									for(int m=1;m<=intTemp;m++)
									{
										byMap[intRowYID,intColYID-m]=1;
										byShowMap[intRowYID,intColYID-m]=255;
									}
								}
							}
							intColYID=x1;
							intRowYID+=1;
						}//for(int p=0;p<intStepRow;p++)
				
						intRowYID=y1;
						intColYID=x1;
						//第四步的处理，统计黑色点的个数，判断是否是有效的选项(没有框的，只框出了边框)
						intTemp=0;
						for (int p=0; p<intStepRow ;p++)
						{
							for (int k=0;k<intStepCol ; k++)
							{
								if (byMap[intRowYID,intColYID]==0)
								{//遇到黑色点
									intTemp+=1;
								}
								intColYID++;
							}//for (int k=0;k<intStepCol ; k++)
							intRowYID++;
							intColYID=x1;
						}//for (int p=0; p < intStepRow ;p++)
				
						if(intTemp>=intArea)
						{//有效的区域
							byResult[i,j]=1;
							int curRow=intR+1;
							int curCol=intC+1;
							for(int m=1;m<intStepRow;m++)
							{
								for(int k = 1; k < intStepCol; k++) 
								{
									//改变填充后颜色
									if(byShowMap[curRow,curCol]==255)
									{
										byShowMap[curRow,curCol]=OKCOLOR;
									}//if(byShowMap[curRow,curCol]==255)
									curCol+=1;
								}//for(int k = 1; k < intStepCol; k++) 
								curRow+=1;
								curCol=intC+1;
							}
						}//	if(intTemp>=intArea)
						else
						{
							byResult[i,j]=0;
						}
					}
				}//for (int j = 0; j < intColCount ; j++)
			}//for (int i = 0; i < intRowCount ; i++)
			dtEndTime=DateTime.Now;
			TimeSpan ts=dtEndTime-dtBeginTime;
			strLog.Append(dtEndTime.ToString("HH:mm:ss.fff")+":校正镜头结束,耗时"+ts.TotalMilliseconds.ToString("0")+"毫秒\r\n\r\n");
		}//Calibration()
		#endregion



		#region 转换颜色
		/// <summary>
		/// 将二进制转换为Bitmap图像[256色]，可以表现更多的颜色，看起来灰色图像更好
		/// </summary>
		/// <param name="byArray">二进制数组</param>
		/// <returns></returns>
		public static Bitmap ArrayTo256ColorBitmap(ref byte[,] byArray)
		{
			// Builds an 8-bit indexed Bitmap by letting GDI+ write an empty BMP into memory and
			// then overwriting its pixel bytes. Each array value becomes a palette index into the
			// palette GDI+ wrote. Rows are written bottom-up, as BMP stores them, and each is
			// padded to a multiple of 4 bytes. Example: a width of 637 gives 3 padding bytes per
			// row.
			int height=byArray.GetLength(0);
			int width=byArray.GetLength(1);
			int intPadding=(4-width%4)%4;

			//生成新的Bitmap实例
			Bitmap bmpResult=new Bitmap(width,height,System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
			//创建内存流读写图像内容
			//四个字节代表一个信息：FileHeader14+DIB40+palette1024+[height*(width+intPadding)]
			MemoryStream memoryStream=new MemoryStream();
			bmpResult.Save(memoryStream,ImageFormat.Bmp);
			memoryStream.Flush();
			//读取数据流开始地址为10位置的信息
			byte[] byTemp=new byte[4];
			memoryStream.Position=10L;
			memoryStream.Read(byTemp,0,4);
			// Bytes 10 to 13 of a BMP file header hold the offset of the pixel data.
			int intStartAddress=BitConverter.ToInt32(byTemp,0);
			
			//检索文件的开始地址
			memoryStream.Position=intStartAddress;
			//每行的数据前加相应的真正高度，因为bmp图像是上下倒置的（原点在左下角）
			for(int j=height-1;j>=0;j--)
			{
				for(int i=0;i<width;i++)
				{	//转换为灰度图像
					memoryStream.WriteByte(byArray[j,i]);
				}
				//跳过对齐要求的字符
				memoryStream.Position+=intPadding;
			}

			//将内存流更新，当前的位置等于Length的长度
			memoryStream.Flush();
			//创建新的图像
			bmpResult.Dispose();
			// The template bitmap is disposed, and a new one is decoded from the edited stream.
			bmpResult=new Bitmap(memoryStream);
			
			return bmpResult;
		}//ArrayTo256ColorBitmap()

		/// <summary>
		///将二进制转换为Bitmap图像[256色]，可以表现更多的颜色，看起来灰色图像更好
		/// </summary>
		/// <param name="byArray">二进制数组</param>
		/// <returns></returns>
		public static Bitmap ArrayTo256GrayBitmap(ref byte[,] byArray)
		{
			// Same as ArrayTo256ColorBitmap, except that the 256-entry palette is first
			// overwritten with a gray ramp, so value v shows as gray v.
			int height=byArray.GetLength(0);
			int width=byArray.GetLength(1);
			int intPadding=(4-width%4)%4;

			//生成新的Bitmap实例，
			Bitmap bmpResult=new Bitmap(width,height,System.Drawing.Imaging.PixelFormat.Format8bppIndexed);

			//创建内存流读写图像内容
			MemoryStream memoryStream=new MemoryStream();
			bmpResult.Save(memoryStream,ImageFormat.Bmp);
			memoryStream.Flush();

			//读取数据开始地址
			byte[] byTemp=new byte[4];
			memoryStream.Position=10L;
			memoryStream.Read(byTemp,0,4);
			int intStartPos=BitConverter.ToInt32(byTemp,0);

			//读取调色板的开始地址
			memoryStream.Read(byTemp,0,4);
			// The next four bytes, at offset 14, are the info header size; the palette starts
			// right after it, for example at 40+14 = 54.
			int intColorStartPos=BitConverter.ToInt32(byTemp,0)+14;

			//修改调色板，设置灰度值为黑白灰度
			memoryStream.Position=intColorStartPos;
			// The loop stops at 254 because a byte counter tested with <= 255 would wrap from 255
			// to 0 and never end; entry 255 is written separately after it. Each entry is blue,
			// green, red and a fourth byte, set here to 255.
			for(byte coler=0;coler<=254;coler++)
			{
				memoryStream.WriteByte(coler);
				memoryStream.WriteByte(coler);
				memoryStream.WriteByte(coler);
				memoryStream.WriteByte(255);
			}
			memoryStream.WriteByte(255);
			memoryStream.WriteByte(255);
			memoryStream.WriteByte(255);
			memoryStream.WriteByte(255);

			memoryStream.Flush();

			//回到真正的文件开始地址
			memoryStream.Position=intStartPos;
			//每行的数据前加相应的真正高度，因为bmp图像是上下倒置的（原点在左下角）
			for(int j=height-1;j>=0;j--)
			{
				for(int i=0;i<width;i++)
				{
					memoryStream.WriteByte(byArray[j,i]);
				}
				//跳过对齐要求的字符
				memoryStream.Position+=intPadding;
			}

			//将内存流更新，当前的位置等于Length的长度
			memoryStream.Flush();
			//创建新的图像
			bmpResult.Dispose();
			bmpResult=new Bitmap(memoryStream);
			
			return bmpResult;
		}//ArrayTo256GrayBitmap()

		/// <summary>
		/// 将二阶制数组转换为位图数据流
		/// </summary>
		/// <param name="byArray"></param>
		/// <returns></returns>
		public static Bitmap ArrayToBlackWhiteBitmap(ref byte[,] byArray)
		{
			// Packs the array into a 1-bit BMP. Bits fill each byte most significant first, a bit
			// is 1 only where the array value is exactly 1, and each row is padded to a multiple
			// of 32 bits. Values 0, 80 and 255 all give 0 bits. Example: a width of 100 gives 28
			// padding bits, that is 128 bits or 16 bytes per row.
			int height=byArray.GetLength(0);
			int width=byArray.GetLength(1);
			//向byte对齐
			int intPadding=(32-width%32)%32;
			int intPaddedWidth=width+intPadding;
			//生成新的Bitmap实例，
			//注意：PixelFormat必须设定为Format1bppIndexed，否则转换图像时调色板就会有问题
			Bitmap bmpResult=new Bitmap(width,height,System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
			//创建内存流读写图像内容
			MemoryStream memoryStream=new MemoryStream();
			bmpResult.Save(memoryStream,ImageFormat.Bmp);
			memoryStream.Flush();
			byte[] byTemp=new byte[4];
			memoryStream.Position=10L;
			//读取10位置处开始地址
			memoryStream.Read(byTemp,0,4);
			int intStartAdress=BitConverter.ToInt32(byTemp,0);

			//写数据
			//检索文件的开始地址
			memoryStream.Position=intStartAdress;
			//写数据
			byte value=0;

			//每行的数据前加相应的真正高度，因为bmp图像是上下倒置的（原点在左下角）
			for(int j=height-1;j>=0;j--)
			{
				int MSB_Order=-1;
				for(int i=0;i<intPaddedWidth;i++)
				{
					// MSB_Order counts 0 to 7 within the current byte. At 0 the byte restarts;
					// otherwise the bits so far shift left; at 7 the finished byte is written.
					// Example: values 1,0,1,1,0,0,0,0 give 10110000, which is 176.
					MSB_Order=(MSB_Order+1) % 8;
					//从第0位开始取值，8位为一个字节
					if(MSB_Order==0)
					{	//该字节的初始位置，从头取值
						value=0;
					}
					else
					{//每取一位值，当前值左移一位，做放大处理
						value=Convert.ToByte(value<<1);
					}
					if (i<width)
					{
						//得到本点的true or false，if 1，then该字节的最低位加1，true
						//可以用“1&&1=1”来说明此位运算
						if (byArray[j,i]==1)
						{
							value=Convert.ToByte(value | 1);
						}
					}
					if (MSB_Order==7)
					{//每取满8位写入一个字节
						memoryStream.WriteByte(value);
					}
				}//for(int i=0;i<intPaddedWidth;i++)
			}//for(int j=height-1;j>=0;j--)

			//将内存流更新，当前的位置等于Length的长度
			memoryStream.Flush();
			//创建新的图像
			bmpResult.Dispose();
			bmpResult=new Bitmap(memoryStream);
			
			return bmpResult;
		}//ArrayToBlackWhiteBitmap()

		/// <summary>
		/// 重置显示图像
		/// </summary>
		/// <param name="p_byMap"></param>
		public void ResetByMap(byte[,] p_byMap)
		{
			// Installs the given array itself as byMap and redraws byShowMap. 1 shows as 255 and
			// other values are copied, so 0, 80 and 128 keep their levels. Both arrays must be at
			// least intHeight×intWidth, and byShowMap must already exist.
			byMap=p_byMap;
			for(int i=0;i<intHeight;i++)
			{
				for(int j=0;j<intWidth;j++)
				{
					if (byMap[i,j]==1)
					{
						this.byShowMap[i,j]=255;
					}
					else
					{
						this.byShowMap[i,j]=byMap[i,j];
					}
				}
			}
		}//ResetByMap()
		#endregion

		#region 重置属性内容
		/// <summary>
		/// 重置属性内容
		/// </summary>
		/// <param name="p_MaxOffsetTop">变形或变形的最大上偏移量</param>
		/// <param name="p_MaxOffsetBottom">变形或变形的最大下偏移量</param>
		/// <param name="p_MaxOffsetLeft">变形或变形的最大左偏移量</param>
		/// <param name="p_MaxOffsetRight">变形或变形的最大右偏移量</param>
		/// <param name="p_RowOffset">存放行偏移量</param>
		/// <param name="p_ColOffset">存放列偏移量</param>
		/// <param name="p_BeplasterPercent">识别选项框内是否填涂了选项的百分比参数</param>
		public void ResetOffsetValue(int p_MaxOffsetTop,int p_MaxOffsetBottom,int p_MaxOffsetLeft,
			int p_MaxOffsetRight,int[] p_RowOffset,int[] p_ColOffset,int p_BeplasterPercent)
		{
			// Changes the same settings as the longer constructor except intBlackMarginWidth; it
			// affects only later calls to Transmute, GetResult and Calibration.
			intMaxOffsetTop=p_MaxOffsetTop;
			intMaxOffsetBottom=p_MaxOffsetBottom;
			intMaxOffsetLeft=p_MaxOffsetLeft;
			intMaxOffsetRight=p_MaxOffsetRight;
			intRowOffset=p_RowOffset;
			intColOffset=p_ColOffset;
			intBeplasterPercent=p_BeplasterPercent;
		}
		#endregion

		#region 膨胀与腐蚀
		/// <summary>
		/// 膨胀黑色区域：只有自身及相邻的点都为白色时，该点才为白色
		/// </summary>
		/// <param name="byArray">二值化数组，返回处理后的数组</param>
		public void Dilation(ref byte[,] byArray)
		{
			// Grows black regions. An interior pixel becomes white (1) only if it and four sampled
			// neighbours are all nonzero: above, below, up-left and down-right. Otherwise it stays
			// 0. Example: a white pixel directly below a black one turns black.
			int height=byArray.GetLength(0);
			int width=byArray.GetLength(1);
			byte[,] byNew=new byte[height,width];
			int intMaxCol=width-1;
			int intMaxRow=height-1;
			//边沿取内侧相邻点的值
			for(int i=1;i<intMaxRow;i++)
			{
				// Edge pixels copy the pixel one step inward.
				byNew[i,0]=byArray[i,1];
				byNew[i,intMaxCol]=byArray[i,intMaxCol-1];
			}
			for(int j=1;j<intMaxCol;j++)
			{
				byNew[0,j]=byArray[1,j];
				byNew[intMaxRow,j]=byArray[intMaxRow-1,j];
			}
			//四个角
			if (byArray[0,1]!=0 && byArray[1,0]!=0)
			{
				// A corner becomes white only when both of its edge neighbours are nonzero;
				// otherwise it stays 0.
				byNew[0,0]=1;
			}
			if (byArray[0,intMaxCol-1]!=0 && byArray[1,intMaxCol]!=0)
			{
				byNew[0,intMaxCol]=1;
			}
			if (byArray[intMaxRow,1]!=0 && byArray[intMaxRow-1,0]!=0)
			{
				byNew[intMaxRow,0]=1;
			}
			if (byArray[intMaxRow,intMaxCol-1]!=0 && byArray[intMaxRow-1,intMaxCol]!=0)
			{
				byNew[intMaxRow,intMaxCol]=1;
			}
			//图像的内部
			for(int row=1;row<height-1;row++)
			{
				for(int col=1;col<width-1;col++)
				{
					if (byArray[row,col]!=0 && byArray[row-1,col]!=0 && byArray[row+1,col]!=0
						&& byArray[row-1,col-1]!=0 && byArray[row+1,col+1]!=0)
					{
						byNew[row,col]=1;
					}
				}
			}
			byArray=byNew;
		}//Dilation()

		/// <summary>
		/// 腐蚀黑色区域：自身及相邻的点中只要有白色，该点就为白色
		/// </summary>
		/// <param name="byArray">二值化数组，返回处理后的数组</param>
		public void Erosion(ref byte[,] byArray)
		{
			// Shrinks black regions. The border is forced white, and an interior pixel is white if
			// any of itself, the pixel above, the pixel below, the up-left pixel or the down-right
			// pixel is nonzero. Only a pixel whose five sampled points are all 0 stays black. The
			// output holds only 0 and 1.
			int height=byArray.GetLength(0);
			int width=byArray.GetLength(1);
			byte[,] byNew=new byte[height,width];
			int intMaxCol=width-1;
			//边沿置为白色
			for(int i=0;i<height;i++)
			{
				byNew[i,0]=1;
				byNew[i,intMaxCol]=1;
			}
			int intMaxRow=height-1;
			for(int j=0;j<width;j++)
			{
				byNew[0,j]=1;
				byNew[intMaxRow,j]=1;
			}
			//图像的内部
			for(int row=1;row<height-1;row++)
			{
				for(int col=1;col<width-1;col++)
				{
					if (byArray[row,col]!=0 || byArray[row-1,col]!=0 || byArray[row+1,col]!=0
						|| byArray[row-1,col-1]!=0 || byArray[row+1,col+1]!=0)
					{
						byNew[row,col]=1;
					}
				}
			}
			byArray=byNew;
		}//Erosion()
		#endregion

		/// <summary>
		/// 抛出ImageCardException，并写入日志
		/// </summary>
		/// <param name="p_ExceptionMessage">在结果中顯示的异常信息</param>
		private void ThrowImageCardException(string p_ExceptionMessage)
		{
			// Logs the message with a time stamp and then throws, so any statement after a call to
			// this method in its callers is never reached, such as the return in
			// ClearBlackMargin's catch block.
			strLog.Append(System.DateTime.Now.ToString("HH:mm:ss.fff")+":发生异常，详细信息如下:\r\n"+p_ExceptionMessage+"\r\n\r\n");
			throw new ImageCardException(p_ExceptionMessage);
		}//ThrowImageCardException()
		#endregion
	}//ImageCard
}

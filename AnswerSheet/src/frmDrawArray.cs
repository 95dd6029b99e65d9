/*
 * Displays a two-dimensional byte array as a scrollable grid of 5 by 5 pixel cells, each coloured
 * by its value. Silver lines surround every cell and blue lines mark every 25 cells. The
 * constructor sizes the scroll area from the array's row and column counts, and OnPaint draws the
 * cells and lines shifted by the scroll offset. Moving the mouse shows the cell under the pointer
 * in the title bar. The array is held by reference, so a later repaint shows whatever the caller's
 * array holds then.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AnswerSheet
{
	/// <summary>
	/// frmDrawArray 的摘要说明。
	/// </summary>
	public class frmDrawArray : System.Windows.Forms.Form
	{
		//对y轴默认high
		private int intRowHeight=5;
		//对X轴默认weight
		private int intColWidth=5;
		//存储数据的Array
		private byte[,] byArray;
		//画ARRAY时的cooordinate used for for scrollbar
		private int intRow,intCol;
		//行数及列数
		private int intRowCount,intColCount;
		//D出arry的%恚用於O定滚
		private int intWidth,intHeight;
		//Init pen and brush
		private System.Drawing.Pen penGride=new System.Drawing.Pen(Color.Silver);
		private System.Drawing.Pen penBigGride=new System.Drawing.Pen(Color.Blue);
		private System.Drawing.Brush brushBlackPoint=new SolidBrush(Color.Black);
		private System.Drawing.Brush brushWhitePoint=new SolidBrush(Color.White);

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components;

		public frmDrawArray(ref byte[,] p_Array)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			//
			byArray=p_Array;
			// Dimension 0 gives the rows, drawn downward, and dimension 1 the columns, drawn
			// across. A 60 by 80 array needs 400 by 300 pixels, which becomes AutoScrollMinSize,
			// so scrollbars appear once the client area is smaller.
			intRowCount=byArray.GetLength(0);
			intColCount=byArray.GetLength(1);
			intWidth=intColCount*intColWidth;
			intHeight=intRowCount*intRowHeight;
			//
			this.AutoScrollMinSize=new System.Drawing.Size(intWidth,intHeight);
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// The pens and brushes are fields created with the form, so they are released here
				// with it.
				penGride.Dispose();
				penBigGride.Dispose();
				brushBlackPoint.Dispose();
				brushWhitePoint.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Silver;
			this.ClientSize = new System.Drawing.Size(536, 398);
			this.Name = "frmDrawArray";
			this.Text = "frmDrawArray";
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmDrawArray_MouseMove);

		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			// 调用此窗体的基类 OnPaint 方法
			base.OnPaint (e);

			//
			Graphics g = e.Graphics;
			// This brush is recoloured for each nonzero cell and released at the end of the paint.
			SolidBrush myBrush = new SolidBrush(Color.Black);


			int i,j,m,n,o,p;
			Rectangle r=e.ClipRectangle;
			if(e.ClipRectangle.Left+this.AutoScrollPosition.X<intWidth || e.ClipRectangle.Height + this.AutoScrollPosition.Y < intHeight)
			{
				// Every cell and every line is drawn on each paint, not just the clip area.
				// Coordinates are offset by AutoScrollPosition, which is negative once scrolled.
				for(i=0;i<intRowCount;i++)
				{
					for(j=0;j<intColCount;j++)
					{
						// Zero uses the fixed black brush. Other values pick a colour: 1 white, 80
						// yellow, 100 dark orange, 128 blue, 150 deep pink, 180 green, 220 red,
						// and anything else white. Example: value 128 at row 2, column 3 fills a
						// blue square at (15, 10) before scrolling.
						if(byArray[i,j]==0)
						{
							g.FillRectangle(brushBlackPoint,j*intColWidth+this.AutoScrollPosition.X,i*intRowHeight+this.AutoScrollPosition.Y
								,intColWidth,intRowHeight);
						}
						else
						{
							switch(byArray[i,j])
							{
								case 0:
									myBrush.Color=Color.Black;
									break;
								case 1:
									myBrush.Color=Color.White;
									break;
								case 80:
									myBrush.Color=Color.Yellow;
									break;
								case 100:
									myBrush.Color=Color.DarkOrange;
									break;
								case 128:
									myBrush.Color=Color.Blue;
									break;
								case 150:
									myBrush.Color=Color.DeepPink;
									break;
								case 180:
									myBrush.Color=Color.Green;
									break;
								case 220:
									myBrush.Color=Color.Red;
									break;
								default:
									myBrush.Color=Color.White;
									break;
							}
							g.FillRectangle(myBrush,j*intColWidth+this.AutoScrollPosition.X,i*intRowHeight+this.AutoScrollPosition.Y
								,intColWidth,intRowHeight);
						}
					}
				}
				//画水平线
				for(m=0;m<=intRowCount;m++)
				{
					g.DrawLine(penGride,this.AutoScrollPosition.X,m*intRowHeight+this.AutoScrollPosition.Y,intColCount*intColWidth+this.AutoScrollPosition.X,m*intRowHeight+this.AutoScrollPosition.Y);
				}
				// Blue lines at every 25th row boundary are drawn after the silver ones so they
				// stay on top. With 60 rows they fall at y 0, 125 and 250.
				for(n=0;n<=intRowCount;n+=25)
				{
					g.DrawLine(penBigGride,this.AutoScrollPosition.X,n*intRowHeight+this.AutoScrollPosition.Y,intColCount*intColWidth+this.AutoScrollPosition.X,n*intRowHeight+this.AutoScrollPosition.Y);
				}

				//画垂直线
				for(o=0;o<=intColCount;o++)
				{
					g.DrawLine(penGride,o*intColWidth+this.AutoScrollPosition.X,this.AutoScrollPosition.Y,o*intColWidth+this.AutoScrollPosition.X,intRowCount*intRowHeight+this.AutoScrollPosition.Y);
				}
				for(p=0;p<=intColCount;p+=25)
				{
					g.DrawLine(penBigGride,p*intColWidth+this.AutoScrollPosition.X,this.AutoScrollPosition.Y,p*intColWidth+this.AutoScrollPosition.X,intRowCount*intRowHeight+this.AutoScrollPosition.Y);
				}

			}
			myBrush.Dispose();
		}

		private void frmDrawArray_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The title's "X=" shows the column index and "Y=" the row index. With no scroll,
			// X 37 gives 7.
			intCol=(e.X-this.AutoScrollPosition.X)/intColWidth;
			// AutoScrollPosition is negative when scrolled, so subtracting it adds the scrolled
			// distance. Scrolled down 50 px, Y 12 gives (12 + 50) / 5 = 12.
			intRow=(e.Y-this.AutoScrollPosition.Y)/intRowHeight;
			this.Text="X="+intCol.ToString()+"    Y="+intRow.ToString();
		}


		/// <summary>
		/// Returns a new brush, which the caller must dispose. Its table lacks 80 and 100, so those
		/// values come out white here, unlike in OnPaint.
		/// </summary>
		private SolidBrush GetBrushFromColor(byte color)
		{
			Color c;
			c=new Color();
			switch(color)
			{
				case 0:
					c=Color.Black;
					break;
				case 1:
					c=Color.White;
					break;
				case 128:
					c=Color.Blue;
					break;
				case 150:
					c=Color.DeepPink;
					break;
				case 180:
					c=Color.Green;
					break;
				case 220:
					c=Color.Red;
					break;
				default:
					c=Color.White;
					break;
			}
			return new SolidBrush(c);
		}

	}
}

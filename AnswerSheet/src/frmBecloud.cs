/*
 * Shows a borderless, topmost, half-opaque black overlay whose white picture box matches the
 * transparency key, so that rectangle becomes a see-through window the user can resize by dragging
 * its edges and corners. While no button is held, mouse moves classify the pointer against the
 * rectangle's edges, store the result in currentPostion and set the cursor. A press on an edge
 * turns on isResizing. Later moves then resize the picture box from the stored position, within
 * limits around the form's centre, and release turns resizing off. GetBecloud hands out one shared
 * instance, and TransparentRectangle reports the see-through area.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AnswerSheet
{
	/// <summary>
	/// frmBecloud 的摘要说明。
	/// </summary>
	public class frmBecloud : System.Windows.Forms.Form
	{
		//记录当前鼠标是否为按下窗体
		private bool isResizing = false;
		/// <summary>
		/// Its white fill matches TransparencyKey, so its area is see-through. Its bounds are what
		/// the drag handlers change and what TransparentRectangle returns.
		/// </summary>
		public System.Windows.Forms.PictureBox picTransparentWindow;
		/// <summary>
		/// Set only by CheckCursorType, which runs only while isResizing is false, so the edge or
		/// corner picked before the button went down stays fixed for the whole drag.
		/// </summary>
		private enumMousePostion currentPostion;
		private static frmBecloud self;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components;

		public frmBecloud()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
		/// <summary>
		/// Creates the form on the first call and returns that same instance on every later call.
		/// </summary>
		public static frmBecloud GetBecloud()
		{
			if (self == null)
			{
				self = new frmBecloud();
			}
			return self;
		}

		#region 属性
		/// <summary>
		/// Bounds are in the form's client coordinates, the same ones the mouse handlers compare
		/// against.
		/// </summary>
		public System.Drawing.Rectangle TransparentRectangle
		{
			get { return picTransparentWindow.Bounds; }
		}
		#endregion
		/// <summary>
		/// 检查当前鼠标点是否在透明区域的边界点,并设置相应的游标,返回游标类型
		/// </summary>
		/// <param name="X"></param>
		/// <param name="Y"></param>
		/// <returns>游标类型</returns>
		private Cursor CheckCursorType(int X, int Y)
		{
			//阅读界面 左半部分
			if (Math.Abs(X - picTransparentWindow.Left) < 5)
			{
				// A point counts as on an edge when it is less than 5 px from it, on either side.
				// Example with Left 8, Top 8 and Bottom 258: (10, 12) is 2 and 4 px away, giving
				// LeftTop, while (10, 100) is near only the left edge and lies between top and
				// bottom, giving Left.
				if (Math.Abs(Y - picTransparentWindow.Top) < 5)
				{
					currentPostion = enumMousePostion.LeftTop;
					return Cursors.SizeNWSE;
				}
				else if (Math.Abs(Y - picTransparentWindow.Bottom) < 5)
				{
					currentPostion = enumMousePostion.LeftBottom;
					return Cursors.SizeNESW;
				}
				else if (Y > picTransparentWindow.Top && Y < picTransparentWindow.Bottom)
				{
					currentPostion = enumMousePostion.Left;
					return Cursors.SizeWE;
				}
				else
				{
					// The pointer is on the left edge's line but above or below the rectangle,
					// beyond the corner zones, so no resize is offered.
					currentPostion = enumMousePostion.Other;
					return Cursors.Arrow;
				}
			}
			//阅读界面右半部分
			else if (Math.Abs(X - picTransparentWindow.Right) < 5)
			{
				// The right side mirrors the left, but the corner cursors swap diagonals:
				// top-right gets SizeNESW and bottom-right gets SizeNWSE.
				if (Math.Abs(Y - picTransparentWindow.Top) < 5)
				{
					currentPostion = enumMousePostion.RightTop;
					return Cursors.SizeNESW;
				}
				else if (Math.Abs(Y - picTransparentWindow.Bottom) < 5)
				{
					currentPostion = enumMousePostion.RightBottom;
					return Cursors.SizeNWSE;
				}
				else if (Y > picTransparentWindow.Top && Y < picTransparentWindow.Bottom)
				{
					currentPostion = enumMousePostion.Right;
					return Cursors.SizeWE;
				}
				else
				{
					currentPostion = enumMousePostion.Other;
					return Cursors.Arrow;
				}
			}
			//阅读界面中间
			else if (X > picTransparentWindow.Left && X < picTransparentWindow.Right)
			{
				// Between the side edges only the top and bottom edges remain to test, since the
				// branches above already took the corners.
				if (Math.Abs(Y - picTransparentWindow.Top) < 5)
				{
					currentPostion = enumMousePostion.Top;
					return Cursors.SizeNS;
				}
				else if (Math.Abs(Y - picTransparentWindow.Bottom) < 5)
				{
					currentPostion = enumMousePostion.Bottom;
					return Cursors.SizeNS;
				}
				else
				{
					currentPostion = enumMousePostion.Other;
					return Cursors.Arrow;
				}
			}
			else
			{
				// Everything outside the edge bands, the interior included, is Other, which keeps
				// MouseDown from starting a resize.
				currentPostion = enumMousePostion.Other;
				return Cursors.Arrow;
			}
		}
		/// <summary>
		/// 当鼠标移动时,改变窗口状态
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void frmBecloud_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// While resizing, the stored position picks which edges follow the pointer; otherwise
			// the pointer is only classified and the cursor updated.
			if (isResizing)
			{
				int mouseX = e.X;
				int mouseY = e.Y;
				switch (currentPostion)
				{
					case enumMousePostion.Left:
						// The left edge may follow only while the pointer is right of 0 and at
						// most 50 px left of the form's horizontal centre, so X 1 to 96 for a form
						// 292 wide. Outside that band the cursor turns to Arrow and nothing moves,
						// but isResizing stays on, so moving back inside resumes the drag.
						if (mouseX > 0 && mouseX <= (this.Width / 2 - 50))
						{
							// Width shrinks by the distance the pointer moved right, using the old
							// Left, so this must come before Left is reassigned. With Left 8 and
							// Width 276, X 20 gives Width 264 and Left 20, and the right edge
							// stays at 284.
							picTransparentWindow.Width = picTransparentWindow.Width - (mouseX - picTransparentWindow.Left);
							picTransparentWindow.Left = e.X;
							break;
						}
						else
						{
							this.Cursor = Cursors.Arrow;
							return;
						}
					case enumMousePostion.Right:
						// The right edge follows from 50 px right of centre up to the form's
						// width, so X 196 to 291 for a form 292 wide. Only Width changes and Left
						// stays put: with Right 284, X 250 cuts Width by 34.
						if (mouseX < this.Width && mouseX >= (this.Width / 2 + 50))
						{
							picTransparentWindow.Width = picTransparentWindow.Width + (mouseX - picTransparentWindow.Right);
							break;
						}
						else
						{
							this.Cursor = Cursors.Arrow;
							return;
						}
					case enumMousePostion.Top:
						// Vertical limits use 35 px around the vertical centre instead of 50. With
						// a form 266 high, the top edge may sit at Y 1 to 98 and the bottom edge
						// at 168 to 265.
						if (mouseY > 0 && mouseY <= (this.Height / 2 - 35))
						{
							// As on the left side, height is adjusted from the old Top before Top
							// moves, so the bottom edge stays fixed.
							picTransparentWindow.Height = picTransparentWindow.Height - (mouseY - picTransparentWindow.Top);
							picTransparentWindow.Top = e.Y;
							break;
						}
						else
						{
							this.Cursor = Cursors.Arrow;
							return;
						}
					case enumMousePostion.Bottom:
						if (mouseY < this.Height && mouseY >= (this.Height / 2 + 35))
						{
							picTransparentWindow.Height = picTransparentWindow.Height + (mouseY - picTransparentWindow.Bottom);
							break;
						}
						else
						{
							this.Cursor = Cursors.Arrow;
							return;
						}
					// Corners apply the horizontal and vertical rules separately. An axis whose
					// pointer value is out of its band is left alone, and the cursor falls back to
					// the one-axis cursor for the axis still moving, or to Arrow with no change
					// when both are out.
					case enumMousePostion.LeftTop:
						if (mouseX > 0 && mouseX <= (this.Width / 2 - 50))
						{
							picTransparentWindow.Width = picTransparentWindow.Width - (mouseX - picTransparentWindow.Left);
							picTransparentWindow.Left = e.X;
							if (mouseY > 0 && mouseY <= (this.Height / 2 - 35))
							{
								picTransparentWindow.Height = picTransparentWindow.Height - (mouseY - picTransparentWindow.Top);
								picTransparentWindow.Top = e.Y;
								this.Cursor = Cursors.SizeNWSE;
								break;
							}
							else
							{
								this.Cursor = Cursors.SizeWE;
								break;
							}
						}
						else
						{
							if (mouseY > 0 && mouseY <= (this.Height / 2 - 35))
							{
								picTransparentWindow.Height = picTransparentWindow.Height - (mouseY - picTransparentWindow.Top);
								picTransparentWindow.Top = e.Y;
								this.Cursor = Cursors.SizeNS;
								break;
							}
							else
							{
								this.Cursor = Cursors.Arrow;
								return;
							}
						}
					case enumMousePostion.RightTop:
						if (mouseX < this.Width && mouseX >= (this.Width / 2 + 50))
						{
							picTransparentWindow.Width = picTransparentWindow.Width + (mouseX - picTransparentWindow.Right);
							if (mouseY > 0 && mouseY <= (this.Height / 2 - 35))
							{
								picTransparentWindow.Height = picTransparentWindow.Height - (mouseY - picTransparentWindow.Top);
								picTransparentWindow.Top = e.Y;
								this.Cursor = Cursors.SizeNESW;
								break;
							}
							else
							{
								this.Cursor = Cursors.SizeWE;
								break;
							}
						}
						else
						{
							if (mouseY > 0 && mouseY <= (this.Height / 2 - 35))
							{
								picTransparentWindow.Height = picTransparentWindow.Height - (mouseY - picTransparentWindow.Top);
								picTransparentWindow.Top = e.Y;
								this.Cursor = Cursors.SizeNS;
								break;
							}
							else
							{
								this.Cursor = Cursors.Arrow;
								return;
							}
						}
					case enumMousePostion.LeftBottom:
						if (mouseX > 0 && mouseX <= (this.Width / 2 - 50))
						{
							picTransparentWindow.Width = picTransparentWindow.Width - (mouseX - picTransparentWindow.Left);
							picTransparentWindow.Left = e.X;
							if (mouseY < this.Height && mouseY >= (this.Height / 2 + 35))
							{
								picTransparentWindow.Height = picTransparentWindow.Height + (mouseY - picTransparentWindow.Bottom);
								this.Cursor = Cursors.SizeNESW;
								break;
							}
							else
							{
								this.Cursor = Cursors.SizeWE;
								break;
							}
						}
						else
						{
							if (mouseY < this.Height && mouseY >= (this.Height / 2 + 35))
							{
								picTransparentWindow.Height = picTransparentWindow.Height + (mouseY - picTransparentWindow.Bottom);
								this.Cursor = Cursors.SizeNS;
								break;
							}
							else
							{
								this.Cursor = Cursors.Arrow;
								return;
							}
						}
					case enumMousePostion.RightBottom:
						if (mouseX < this.Width && mouseX >= (this.Width / 2 + 50))
						{
							picTransparentWindow.Width = picTransparentWindow.Width + (mouseX - picTransparentWindow.Right);
							if (mouseY < this.Height && mouseY >= (this.Height / 2 + 35))
							{
								picTransparentWindow.Height = picTransparentWindow.Height + (mouseY - picTransparentWindow.Bottom);
								this.Cursor = Cursors.SizeNWSE;
								break;
							}
							else
							{
								this.Cursor = Cursors.SizeWE;
								break;
							}
						}
						else
						{
							if (mouseY < this.Height && mouseY >= (this.Height / 2 + 35))
							{
								picTransparentWindow.Height = picTransparentWindow.Height + (mouseY - picTransparentWindow.Bottom);
								this.Cursor = Cursors.SizeNS;
								break;
							}
							else
							{
								this.Cursor = Cursors.Arrow;
								return;
							}
						}
					// With Other, MouseDown never sets isResizing, so a drag does not reach this
					// branch, and it changes nothing.
					case enumMousePostion.Other:
						break;
					default:
						break;
				}

			}
			else
			{
				// Stores the classification in currentPostion as a side effect, which the next
				// MouseDown reads.
				this.Cursor = CheckCursorType(e.X, e.Y);
			}
		}

		/// <summary>
		/// 鼠标按下时,修改状态
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void frmBecloud_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A press away from every edge leaves isResizing false, so the drag is ignored.
			if(currentPostion!=enumMousePostion.Other)
			{
				this.isResizing=true;
			}
		}

		/// <summary>
		/// 鼠标抬起时,修改状态
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void frmBecloud_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.isResizing=false;//停止缩放
		}

		private void frmBecloud_Load(object sender, System.EventArgs e)
		{
			// Insets the see-through rectangle 8 px from each side, replacing the designer's
			// position and size. A 292 by 266 form gives a 276 by 250 rectangle at (8, 8).
			picTransparentWindow.Location=new Point(8,8);
			picTransparentWindow.Width=this.Width-16;
			picTransparentWindow.Height=this.Height-16;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.picTransparentWindow = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picTransparentWindow)).BeginInit();
			this.SuspendLayout();
			// 
			// picTransparentWindow
			// 
			this.picTransparentWindow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.picTransparentWindow.BackColor = System.Drawing.Color.White;
			this.picTransparentWindow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.picTransparentWindow.Location = new System.Drawing.Point(43, 62);
			this.picTransparentWindow.MinimumSize = new System.Drawing.Size(100, 75);
			this.picTransparentWindow.Name = "picTransparentWindow";
			this.picTransparentWindow.Size = new System.Drawing.Size(200, 136);
			this.picTransparentWindow.TabIndex = 0;
			this.picTransparentWindow.TabStop = false;
			// 
			// frmBecloud
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.picTransparentWindow);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmBecloud";
			this.Opacity = 0.5;
			this.ShowInTaskbar = false;
			this.Text = "Form2";
			this.TopMost = true;
			this.TransparencyKey = System.Drawing.Color.White;
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frmBecloud_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmBecloud_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmBecloud_MouseDown);
			this.Load += new System.EventHandler(this.frmBecloud_Load);
			((System.ComponentModel.ISupportInitialize)(this.picTransparentWindow)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}

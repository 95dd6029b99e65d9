/*
 * Shows a borderless, topmost splash image centred on the screen that hides itself when clicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AnswerSheet
{
	/// <summary>
	/// frmSplash 的摘要说明。
	/// </summary>
	public class frmSplash : System.Windows.Forms.Form
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components;

		public frmSplash()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
				
		/// <summary>
		/// FREE picks splash_free.bmp from the application folder, and any other name picks
		/// splash_professional.bmp. If loading fails, the exception is dropped and the image from
		/// the form's resources stays.
		/// </summary>
		public frmSplash(string strVerName): this()
		{
			try
			{
				if (strVerName == "FREE")
				{
					this.BackgroundImage=Image.FromFile(Application.StartupPath+"/splash_free.bmp");
				}
				else
				{
					this.BackgroundImage=Image.FromFile(Application.StartupPath+"/splash_professional.bmp");
				}
			}
			catch(Exception)
			{
			}
		}
		
		
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
			{
				if(disposing)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSplash));
			this.SuspendLayout();
			// 
			// frmSplash
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(480, 260);
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmSplash";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.Click += new System.EventHandler(this.frmSplash_Click);
			this.ResumeLayout(false);
		}
		#endregion

		private void frmSplash_Click(object sender, System.EventArgs e)
		{
			// Only hides the form; it is not closed or disposed here.
			this.Visible=false;
		}
	}
}

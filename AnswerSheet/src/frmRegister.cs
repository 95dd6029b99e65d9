/*
 * Registration dialog: it shows this machine's code and the remaining trial days, both read from
 * the frmMain passed to the constructor. It checks a typed code against frmMain.GetCode for that
 * machine code, and on a match stores it through frmMain's registry and ini helpers and unlocks
 * the main window. Success closes the form with DialogResult.OK, while the trial/close button
 * returns Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AnswerSheet
{
	/// <summary>
	/// frmRegister 的摘要说明。
	/// 注册窗口：显示机器码和剩余试用天数，输入注册码进行注册，或关闭窗口继续试用。
	/// </summary>
	public class frmRegister : System.Windows.Forms.Form
	{
		//主窗体，注册信息的读写都通过它完成
		private frmMain myFrmMain;
		//本机的机器码
		private string strSN;

		private System.Windows.Forms.Label lblSN;
		private System.Windows.Forms.TextBox txtSN;
		private System.Windows.Forms.Label lblLastDays;
		private System.Windows.Forms.Label lblRegisterCode;
		private System.Windows.Forms.TextBox txtRegisterCode;
		private System.Windows.Forms.Label lblHint;
		private System.Windows.Forms.Button cmdRegister;
		private System.Windows.Forms.Button cmdTrial;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// myFrmMain stays null here, and cmdRegister_Click dereferences it, so a working dialog
		/// must come from the frmMain overload.
		/// </summary>
		public frmRegister()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// The machine code is rebuilt with frmMain.GetSN, as Check compares it. The trial line
		/// comes from frmMain.intLastDays, which Check sets: 0 means the trial is over and only
		/// manual input is left.
		/// </summary>
		public frmRegister(frmMain p_frmMain): this()
		{
			myFrmMain = p_frmMain;

			this.Text = myFrmMain.strAppName;

			// Kept in a field so the click handler checks against exactly the code the user sees.
			strSN = myFrmMain.GetSN();
			txtSN.Text = strSN;

			int intLastDays = myFrmMain.intLastDays;
			// Zero and any negative count both take the expired branch.
			if (intLastDays > 0)
			{
				lblLastDays.ForeColor = SystemColors.ControlText;
				lblLastDays.Text = "您正在使用试用版，试用期还剩 " + intLastDays.ToString() + " 天。试用期内可以使用全部功能。";
				cmdTrial.Text = "试用(&T)";
			}
			else
			{
				lblLastDays.ForeColor = Color.Red;
				lblLastDays.Text = "试用期已过，只能使用手工录入。请您注册后，再使用其它功能。";
				// Only the caption changes: the button keeps DialogResult.Cancel, so the caller
				// gets Cancel either way.
				cmdTrial.Text = "关闭(&C)";
			}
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.lblSN = new System.Windows.Forms.Label();
			this.txtSN = new System.Windows.Forms.TextBox();
			this.lblLastDays = new System.Windows.Forms.Label();
			this.lblRegisterCode = new System.Windows.Forms.Label();
			this.txtRegisterCode = new System.Windows.Forms.TextBox();
			this.lblHint = new System.Windows.Forms.Label();
			this.cmdRegister = new System.Windows.Forms.Button();
			this.cmdTrial = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblSN
			// 
			this.lblSN.Location = new System.Drawing.Point(16, 20);
			this.lblSN.Name = "lblSN";
			this.lblSN.Size = new System.Drawing.Size(72, 21);
			this.lblSN.TabIndex = 0;
			this.lblSN.Text = "机器码";
			this.lblSN.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtSN
			// 
			this.txtSN.Location = new System.Drawing.Point(92, 20);
			this.txtSN.Name = "txtSN";
			this.txtSN.ReadOnly = true;
			this.txtSN.BackColor = System.Drawing.SystemColors.Window;
			this.txtSN.Size = new System.Drawing.Size(280, 21);
			this.txtSN.TabIndex = 1;
			this.txtSN.TabStop = false;
			// 
			// lblLastDays
			// 
			this.lblLastDays.Location = new System.Drawing.Point(16, 52);
			this.lblLastDays.Name = "lblLastDays";
			this.lblLastDays.Size = new System.Drawing.Size(356, 36);
			this.lblLastDays.TabIndex = 2;
			// 
			// lblRegisterCode
			// 
			this.lblRegisterCode.Location = new System.Drawing.Point(16, 96);
			this.lblRegisterCode.Name = "lblRegisterCode";
			this.lblRegisterCode.Size = new System.Drawing.Size(72, 21);
			this.lblRegisterCode.TabIndex = 3;
			this.lblRegisterCode.Text = "注册码";
			this.lblRegisterCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtRegisterCode
			// 
			this.txtRegisterCode.Location = new System.Drawing.Point(92, 96);
			this.txtRegisterCode.Name = "txtRegisterCode";
			this.txtRegisterCode.Size = new System.Drawing.Size(280, 21);
			this.txtRegisterCode.TabIndex = 4;
			// 
			// lblHint
			// 
			this.lblHint.Location = new System.Drawing.Point(16, 126);
			this.lblHint.Name = "lblHint";
			this.lblHint.Size = new System.Drawing.Size(356, 36);
			this.lblHint.TabIndex = 5;
			this.lblHint.Text = "请将上面的机器码发送给软件供应商，以获得本机的注册码。";
			// 
			// cmdRegister
			// 
			this.cmdRegister.Location = new System.Drawing.Point(172, 172);
			this.cmdRegister.Name = "cmdRegister";
			this.cmdRegister.Size = new System.Drawing.Size(96, 28);
			this.cmdRegister.TabIndex = 6;
			this.cmdRegister.Text = "注册(&R)";
			this.cmdRegister.Click += new System.EventHandler(this.cmdRegister_Click);
			// 
			// cmdTrial
			// 
			this.cmdTrial.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdTrial.Location = new System.Drawing.Point(276, 172);
			this.cmdTrial.Name = "cmdTrial";
			this.cmdTrial.Size = new System.Drawing.Size(96, 28);
			this.cmdTrial.TabIndex = 7;
			this.cmdTrial.Text = "试用(&T)";
			// 
			// frmRegister
			// 
			this.AcceptButton = this.cmdRegister;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.cmdTrial;
			this.ClientSize = new System.Drawing.Size(388, 214);
			this.Controls.Add(this.lblSN);
			this.Controls.Add(this.txtSN);
			this.Controls.Add(this.lblLastDays);
			this.Controls.Add(this.lblRegisterCode);
			this.Controls.Add(this.txtRegisterCode);
			this.Controls.Add(this.lblHint);
			this.Controls.Add(this.cmdRegister);
			this.Controls.Add(this.cmdTrial);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmRegister";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "注册";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// The code is only compared with GetCode(GetSN()), the test Check makes; it is never shown.
		/// On a match it is written to the registry and to AnswerSheet.ini alike, because Check
		/// treats a difference between the two as tampering. A wrong code changes nothing.
		/// </summary>
		private void cmdRegister_Click(object sender, System.EventArgs e)
		{
			// Trimming lets stray pasted spaces pass the exact, case-sensitive comparison below.
			string strCode = txtRegisterCode.Text.Trim();

			if (strCode.Length == 0)
			{
				MessageBox.Show("请输入注册码。", myFrmMain.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtRegisterCode.Focus();
				return;
			}

			if (strCode != myFrmMain.GetCode(strSN))
			{
				MessageBox.Show("注册码不正确，请检查后重新输入。", myFrmMain.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				txtRegisterCode.SelectAll();
				txtRegisterCode.Focus();
				return;
			}

			try
			{
				// Registry first: if the ini write then throws, the registry keeps the code, but
				// the handler returns before unlocking anything.
				myFrmMain.myRegistry.Write("code", strCode);
				myFrmMain.myIniFile.WriteValue("Register", "RegisterCode", strCode);
			}
			catch (Exception ex)
			{
				MessageBox.Show("不能保存注册信息，注册没有完成。\r\n详细信息：" + ex.Message, myFrmMain.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Reached only after both writes succeeded.
			myFrmMain.EnableAllFunction();

			MessageBox.Show("注册成功！感谢您使用本软件，现在可以使用全部功能。", myFrmMain.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);

			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}

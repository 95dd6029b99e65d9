/*
 * Edits the answer-key table and the student list of an answer-sheet form: it imports keys from
 * text files or the clipboard, exports keys and students as tab-separated text, batch-edits ranges
 * of questions and deletes selected grid rows. Each key row carries a key string such as "AB" and
 * one boolean column per option, and OnKeyColumnChanging keeps the two in step through
 * FromKeyToOption and FromOptionToKey. Whenever it writes option or key columns in bulk, the code
 * detaches that handler so the writes don't re-enter it. After an import or paste, AutoCreateKeies
 * reconciles the table with the questions the analyzer expects, deleting surplus rows and adding
 * missing ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace AnswerSheet
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		private bool ExportStudentToFile(string p_File)
		{
			bool bleReturnValue=false;
			try
			{
				// Opening with append set to false overwrites the file, and Encoding.Default
				// writes in the system ANSI code page.
				using(StreamWriter sw=new StreamWriter(p_File,false,System.Text.Encoding.Default))
				{
					int intStudentColNo=ds.Student.Columns.Count;	
					int i,j;
					StringBuilder sbdRows=new StringBuilder();
					DataView dv=ds.Student.DefaultView;
					// Sorting the shared default view also reorders the view that other code in
					// this class reads by index.
					dv.Sort="student_no";
					for(i=0;i<dv.Count;i++)
					{
						DataRowView dr=dv[i];
				
						// Each row is written as one line with every column in table order,
						// separated by tabs.
						sbdRows=new StringBuilder();
						sbdRows.Append(dr[0].ToString());
						for(j=1;j<intStudentColNo;j++)
						{
							sbdRows.Append("\t");
							sbdRows.Append(dr[j].ToString());
						}
						sw.WriteLine(sbdRows.ToString());
					}
					sw.Close();
				}
			    bleReturnValue=true;
			}
			catch
			{
				MessageBox.Show ("导出考生名册到" + p_File + "时出错！","警告：",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			return bleReturnValue;
		}

		private void cmdSaveStudent_Click(object sender, System.EventArgs e)
		{
			if(FirstStepEnd())
			{
				MessageBox.Show("存盘成功！","",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}
			MessageBox.Show("保存失败！","",MessageBoxButtons.OK,MessageBoxIcon.Error);
			return;
		}


		private void AutoCreateKeies()
		{
			// When auto-creation is off, the table is left as it is and only the total score is
			// refreshed.
			if(bleEnableAutoCreateKeies)
			{
				ArrayList alUnwantedKeyRowIndex=new ArrayList();
				ArrayList alWantingKeyRows=new ArrayList();
				CheckKeies(ref alUnwantedKeyRowIndex,ref alWantingKeyRows);
				if(alUnwantedKeyRowIndex.Count >0)
				{
					// The indices from CheckKeies are positions in the sorted default view, which
					// is the view the grid shows and the one cmdDeleteKey_Click deletes from, so
					// selecting them and running the delete handler removes exactly the surplus
					// rows.
					for(int i=0;i<alUnwantedKeyRowIndex.Count;i++)
					 this.dgdKey.Select((int)alUnwantedKeyRowIndex[i]);
				    this.cmdDeleteKey_Click(this,new System.EventArgs());
				}
				// The handler is detached so that FromKeyToOption's writes to the option columns
				// of each new row don't run the option-to-key logic.
				ds.Key.ColumnChanging-=new System.Data.DataColumnChangeEventHandler(OnKeyColumnChanging);
				// Mono's DataGrid breaks when a row is added to its empty view, so the grid is
				// unbound while rows are added.
				this.dgdKey.DataSource=null;
				for(int i=0;i<alWantingKeyRows.Count;i++)
				{
					ds.Key.NewKeyRow();
					String strType=((string[])alWantingKeyRows[i])[0];
					int intNo=Convert.ToInt32(((string[])alWantingKeyRows[i])[1]);
					float fltScore=0;
					// Each missing question gets an empty key and a score of 0, and
					// FromKeyToOption with "" then sets all its option flags to false.
					ds.Key.Rows.Add(new object[] {this.intCurrentExamID,strType,intNo,0,"",fltScore});
					FromKeyToOption(ds.Key[ds.Key.Count-1],"");
				}
				this.dgdKey.DataSource=ds.Key.DefaultView;
				ds.Key.ColumnChanging+=new System.Data.DataColumnChangeEventHandler(OnKeyColumnChanging);
			}
			DisplayTotalScore();
		}


		private void dgdKey_CurrentCellChanged(object sender, System.EventArgs e)
	{
		// Keeps the currency manager's position on the row the grid's current cell is in.
		this.BindingContext[ds.Key].Position=dgdKey.CurrentCell.RowNumber;
	}

		private void cmdBatchModifyKey_Click(object sender, System.EventArgs e)
		{
			String strType="A";
			// Type "B" is chosen only when the A/B combo is enabled and its second item is
			// selected; otherwise rows of type A are changed.
			if(this.cboAnswerSheetType.Enabled && this.cboAnswerSheetType.SelectedIndex==1)
				strType="B";
			int intStart=int.Parse(this.cboStartNo.Text);
			int intEnd=int.Parse(this.cboEndNo.Text);
			if(intStart<=intEnd)
			{
				int intAmount=0;
				foreach(DataRow dr in ds.Key.Rows)
				{
					int intNo=Convert.ToInt32(dr["question_no"]);
					if(dr["answersheet_type"].ToString()==strType && intNo>=intStart && intNo<=intEnd )
					{
						// Item 0 in the question-type and score combos leaves that field
						// unchanged, item 1 of the type combo sets type 0, and any other item sets
						// type 1.
						if(this.cboQuestionType.SelectedIndex!=0)
						{
							if(this.cboQuestionType.SelectedIndex==1)
							    dr["question_type"]=0;
							else
							    dr["question_type"]=1;
						}
						if(this.cboScore.SelectedIndex!=0)
						{
							dr["question_score"]=this.cboScore.Text;
						}
						// The count covers every row in range, including rows where both combos
						// are at item 0 and nothing was written.
						intAmount++;
					}
				}
				MessageBox.Show(intAmount.ToString()+"道题被修改！","注意：",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			else
				MessageBox.Show("起始题目号超过了结束题号，请重新设置批量修改的范围！","注意：",MessageBoxButtons.OK,MessageBoxIcon.Information);
		}

		private void cmdDeleteKey_Click(object sender, System.EventArgs e)
		{
			ArrayList deletedIndex=new ArrayList();
			int intCount = this.BindingContext[ds.Key].Count;
			// Indices are collected from the highest down, so deleting a row never shifts the view
			// position of a row still waiting to be deleted.
			for(int intItem=intCount-1;intItem>=0;intItem--)
			{
				if(dgdKey.IsSelected(intItem))
					deletedIndex.Add(intItem);
			}
			if (deletedIndex.Count==0)
			{
				MessageBox.Show("请先选定需要删除的行。","注意：",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}
			
			IEnumerator myEnumerator = deletedIndex.GetEnumerator();
			while ( myEnumerator.MoveNext() )
			{
				// Deleted rows drop out of the default view, which is why the descending order
				// matters here.
				ds.Key.DefaultView[(int) myEnumerator.Current].Row.Delete();
			}
		}

		private void DeleteAllKeies()
		{
			int count=this.BindingContext[ds.Key].Count;
//清空标准答案
			if(count>0)
			{
				// Every row is selected so that the shared delete handler removes them all; the
				// result of FirstStepEnd is ignored.
				for(int intItem=0;intItem<count;intItem++)
				{
					dgdKey.Select(intItem);
				}
				cmdDeleteKey_Click(this,new System.EventArgs());
				FirstStepEnd();
			}
		}

		private void FromKeyToOptionBatch()
		{
			if(ds.Key.Rows.Count>0)
			{
				ds.Key.ColumnChanging-=new System.Data.DataColumnChangeEventHandler(OnKeyColumnChanging);
				string strKey;
				int intNo;
				int intOptionCount;
				foreach (DataRow drKey in ds.Key.Rows)
				{
					if(drKey.RowState!=DataRowState.Deleted)
					{
						strKey=drKey["question_key"].ToString();
						intNo=Convert.ToInt32(drKey["question_no"]);
						// The static table maps a question number to its option count, and the
						// cast needs a boxed int stored under that number.
						intOptionCount=(int)frmMain.htQuestionOptionCount[intNo];
						for(int intOptionIndex=1;intOptionIndex<=intOptionCount;intOptionIndex++)
						{
							string strOption=GetOptionName(intOptionIndex);
							// Option index i is stored in column i+5, so option A is in column 6;
							// with 4 options, key "AC" sets columns 6 and 8 true and columns 7 and
							// 9 false.
							if(strKey.Contains(strOption))
								drKey[intOptionIndex+5]=true;
							else
								drKey[intOptionIndex+5]=false;
						}
						// Columns for options beyond this question's count, up to the fifteenth,
						// are set to DBNull so that no stale flags remain.
						for(int i=intOptionCount+1;i<=15 ;i++) //清除剩余多选框中状态。
							drKey[i+5]=DBNull.Value;
					}
				}
				ds.Key.ColumnChanging+=new System.Data.DataColumnChangeEventHandler(OnKeyColumnChanging);
			}
		}

		/// <summary>
		/// Runs before the option column's new value is stored, so the changed option's state comes
		/// from selected while the other options are read from the row.
		/// </summary>
		private static void FromOptionToKey(DataRow row,string option, bool selected)
		{
			int intNo=Convert.ToInt32(row["question_no"]);
			int intOptionCount=Convert.ToInt32(frmMain.htQuestionOptionCount[intNo]);
			int intOptionIndex=GetOptionIndex(option);
			// For single choice (type 0), the key becomes just this option or empty, and every
			// other option flag is cleared.
			if(row["question_type"].Equals(0))
			{
				if(selected)
					row["question_key"]=option;
				else
					row["question_key"]="";
				for(int i=1; i<=intOptionCount;i++)
					if(i!=intOptionIndex)
						row[i+5]=false;
			}
			else
			{
				// For multiple choice, the key is rebuilt in option order: with 4 options, B
				// already set and D being checked, the loops give "B" and then "D", making the key
				// "BD".
				System.Text.StringBuilder strKey=new StringBuilder("");
				for(int i=1; i<intOptionIndex;i++)
					if((bool)row[i+5]) strKey.Append(GetOptionName(i));
				if(selected) strKey.Append(option);
				for(int i=intOptionIndex+1;i<=intOptionCount;i++)
					if((bool)row[i+5]) strKey.Append(GetOptionName(i));
				row["question_key"]=strKey.ToString();
			}
		}

		private static void FromKeyToOption(DataRow row,string key)
		{
			int intNo=Convert.ToInt32(row["question_no"]);
			int intOptionCount=(int)frmMain.htQuestionOptionCount[intNo];
			for(int intOptionIndex=1;intOptionIndex<=intOptionCount;intOptionIndex++)
			{
				string strOption=GetOptionName(intOptionIndex);
				if(key.Contains(strOption))
					row[intOptionIndex+5]=true;
				else
					row[intOptionIndex+5]=false;
			}
			for(int i=intOptionCount+1;i<=15 ;i++) //清除剩余多选框中状态。
				row[i+5]=DBNull.Value;
		}

		private static string GetOptionName(int optionIndex)
		{
			// Index 1 becomes character code 65, 'A', so indices 1 to 15 map to 'A' to 'O';
			// GetOptionIndex is the reverse mapping.
			optionIndex=optionIndex+64;
			return Convert.ToChar(optionIndex).ToString();
		}

		private static int GetOptionIndex(string optionName)
		{
			char ch=Convert.ToChar(optionName);
			int intAcsii=Convert.ToInt32(ch);
			intAcsii=intAcsii-64;
			return intAcsii;
		}

		private void cmdImportKey_Click(object sender, System.EventArgs e)
		{
			ofdImportFile.Title="导入标准答案文件";
			ofdImportFile.Multiselect=false;
			ofdImportFile.DefaultExt="txt";
			ofdImportFile.Filter="文本文件|*.txt|所有文件|*.*";
			ofdImportFile.InitialDirectory=txtSavePath.Text;
			DialogResult drResult=ofdImportFile.ShowDialog();
			if(drResult==DialogResult.OK)
			{
				// All existing keys are deleted before the import, so an import that fails halfway
				// leaves only the rows read before the error.
				this.DeleteAllKeies();
				ImportKeyFromFile(ofdImportFile.FileName);
			}
		}

		private bool ImportKeyFromFile(string p_File)
		{
			bool bleReturnValue=false;
			int intAreaNo;
			// Lines hold 5 fields when A/B sheets are used (with the sheet type) and 4 fields
			// otherwise.
			if(this.rdbIsAB.Checked)
				intAreaNo=5;
			else
				intAreaNo=4;
				
			string strKeyData;

			Regex KeyTab=new Regex(@"\s");
			string[] areas=new string[intAreaNo];
			string[] newAreas=new string[6];
			// The grid stays unbound while rows are added and is rebound after the try block,
			// whether or not the import succeeds.
			this.dgdKey.DataSource=null;
			try
			{
				using(StreamReader sr=new StreamReader(p_File,System.Text.Encoding.Default,true))
				{
					while ((strKeyData=sr.ReadLine())!=null)
					{
						strKeyData=strKeyData.Trim();
						// The split is limited to intAreaNo pieces, so any extra
						// whitespace-separated text ends up in the last field.
						areas=KeyTab.Split(strKeyData,intAreaNo);
						newAreas[0]=this.intCurrentExamID.ToString();
						if(this.rdbIsAB.Checked==false)
							newAreas[1]="A";
						// Fields are placed from the end: with 4 fields, "1 0 AB 2" gives column 2
						// "1", column 3 "0", column 4 "AB" and column 5 "2", after the exam id in
						// column 0 and "A" in column 1.
						for(int i=0;i<intAreaNo;i++)
							newAreas[5-i]=areas[intAreaNo-1-i].Trim();
						
						// Rows.Add copies the array's values into a new row, so reusing newAreas
						// for the next line doesn't change rows already added.
						ds.Key.Rows.Add(newAreas);
					}
				}
				// The key strings were stored without setting option flags, so the flags are
				// derived for all rows in one pass.
				FromKeyToOptionBatch();
				bleReturnValue=true;
			}
			catch
			{
				MessageBox.Show ("从" + p_File + "导入标准答案时出错！\r\n\r\n请检查题号是否重复?格式是否正确?是否分AB卷?","警告：",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			this.dgdKey.DataSource=ds.Key.DefaultView;
			// Reconciles the imported rows with the expected question list and refreshes the total
			// score.
			AutoCreateKeies();
			return bleReturnValue;
		
		}

		private void cmdPlasterKey_Click(object sender, System.EventArgs e)
		{
			string strKeyData;
			this.DeleteAllKeies();
			this.dgdKey.DataSource=null;
			try 
			{
				IDataObject d=Clipboard.GetDataObject();
				if (d.GetDataPresent (DataFormats.Text))
				{
					// The clipboard text uses the same line format as ImportKeyFromFile, and any
					// failure is reported by the catch below.
					strKeyData = (string)d.GetData(DataFormats.Text); 
					StringReader sr=new StringReader(strKeyData);
					int intAreaNo;
					if(this.rdbIsAB.Checked)
						intAreaNo=5;
					else
						intAreaNo=4;
				

					Regex KeyTab=new Regex(@"\s");
					string[] newAreas=new string[6];
					
					while((strKeyData=sr.ReadLine())!=null)
					{
						strKeyData=strKeyData.Trim();
						string[] areas=KeyTab.Split(strKeyData,intAreaNo);
						newAreas[0]=this.intCurrentExamID.ToString();
						if(this.rdbIsAB.Checked==false)
							newAreas[1]="A";
						for(int i=0;i<intAreaNo;i++)
							newAreas[5-i]=areas[intAreaNo-1-i].Trim();
						
						ds.Key.Rows.Add(newAreas);
					}
					FromKeyToOptionBatch();
				}
				
			} 
			catch(Exception) 
			{
				MessageBox.Show ("粘贴时出现错误！\r\n请检查复制的标准答案格式是否正确？题号是否重复？","警告：",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			this.dgdKey.DataSource=ds.Key.DefaultView;
			AutoCreateKeies();
		}

		private void cmdExportKey_Click(object sender, System.EventArgs e)
		{
			ofdImportFile.Title="导出标准答案到文本文件";
			ofdImportFile.Multiselect=false;
			ofdImportFile.DefaultExt="txt";
			ofdImportFile.Filter="文本文件|*.txt|所有文件|*.*";
			ofdImportFile.InitialDirectory=txtSavePath.Text;
			ofdImportFile.CheckFileExists=false;
			DialogResult drResult=ofdImportFile.ShowDialog();
			if(drResult==DialogResult.OK)
			{
				ExportKeyToFile(ofdImportFile.FileName);
			}	
		}

		private bool  ExportKeyToFile(string p_File)
		{
			bool bleReturnValue=false;
			try
			{
				using (StreamWriter sw=new StreamWriter(p_File,false,System.Text.Encoding.Default))
				{
					int intTotalColNo=6;
					StringBuilder sbdAreas=new StringBuilder();
			
					int i,j;
					int intStart=1;
					// Column 1, the sheet type, is written only for A/B sheets, so the output has
					// the same 4 or 5 fields that the import reads back.
					if(!this.bleIsAB)
						intStart=2;
					
					DataView dv=ds.Key.DefaultView;
					// Rows are written by sheet type and then by question number.
					dv.Sort="answersheet_type, question_no";
					for(i=0;i<dv.Count;i++)
					{
						DataRowView dr=dv[i];
				
						sbdAreas=new StringBuilder(dr[intStart].ToString());
						for(j=intStart+1;j<intTotalColNo;j++)
						{
							sbdAreas.Append("\t");
							sbdAreas.Append(dr[j].ToString());
						}
						sw.WriteLine(sbdAreas.ToString());
					}
					
					sw.Close();
					bleReturnValue=true;
				}
			}
			catch
			{
				MessageBox.Show ("导出标准答案到" + p_File + "时出错！","警告：",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			return bleReturnValue;
		}

		private void cmdSaveKey_Click(object sender, System.EventArgs e)
		{
			if(FirstStepEnd())
			{
				MessageBox.Show("存盘成功！","",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}
			MessageBox.Show("保存失败！","",MessageBoxButtons.OK,MessageBoxIcon.Error);
			return;
		}

		


		protected static void OnStudentColumnChanging(Object sender, DataColumnChangeEventArgs args)
		{
			if (args.Column.ColumnName.Equals("student_no"))
			{
				// An empty student number is rejected by putting the current value back as the
				// proposed value, which cancels the edit.
				if (args.ProposedValue.Equals(""))
				{
					MessageBox.Show("准考证号不能为空!\r\n\r\n对原准考证号“" + (string)args.Row[args.Column] + "”的修改被取消。","注意",MessageBoxButtons.OK,MessageBoxIcon.Information);
					args.ProposedValue=(string)args.Row[args.Column];
					return;
				}
				else
				{
					string oldValue=(string)args.Row[args.Column];
					string newValue=args.ProposedValue.ToString();
					string strTmpValue="";
					// The proposed number is compared with every row, excluding rows that hold the
					// row's current number; a match puts the old value back.
					foreach(DataRow dr in args.Row.Table.Rows)
					{
						strTmpValue=dr["student_no"].ToString();
						if (strTmpValue!=oldValue && strTmpValue==newValue)
						{
							MessageBox.Show("准考证号不能重复!\r\n\r\n对原准考证号“" + (string)args.Row[args.Column] + "”的修改被取消。","注意",MessageBoxButtons.OK,MessageBoxIcon.Information);
					    	args.ProposedValue=(string)args.Row[args.Column];
						}
					}
					return;
				}
			}
		}

		private void txtFirstStudentNO_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if( !IsPositveDecimal(this.txtFirstStudentNO.Text) )
			{
				e.Cancel=true;
				this.txtFirstStudentNO.Select(0,this.txtFirstStudentNO.Text.Length);
				errProvider.SetError(this.txtFirstStudentNO,"不是一个数字编号！");
			}
			else if(this.txtFirstStudentNO.Text.Length >0 && myAnalyzer.Student_NoLength>0 && this.txtFirstStudentNO.Text.Length !=myAnalyzer.Student_NoLength)
			{
				e.Cancel=true;
				this.txtFirstStudentNO.Select(0,this.txtFirstStudentNO.Text.Length);
				errProvider.SetError(this.txtFirstStudentNO,"准考证号应为"+ myAnalyzer.Student_NoLength.ToString() +"位！");
			}
		}
		private bool IsPositveDecimal(string str)
		{
			// Empty text counts as valid, and decimal.Parse uses the current culture's number
			// format.
			if(str.Length==0)
				return true;
			decimal decNumber;
			try
			{
				decNumber=decimal.Parse(str);
			}
			catch(System.Exception)
			{
				return false;
			}
			if(decNumber >= 0)
				return true;
			else
				return false;
		}

		private void txtFirstStudentNO_Validated(object sender, System.EventArgs e)
		{
			this.errProvider.SetError(this.txtFirstStudentNO,"");

		}

		protected static void OnKeyColumnChanging(Object sender, DataColumnChangeEventArgs args)
		{
			if (args.Column.ColumnName.Equals("answersheet_type"))
			{
				// The sheet type may only be "A" or "B"; any other value is reverted to the
				// current one.
				if ((!args.ProposedValue.Equals("A")) && (!args.ProposedValue.Equals("B")))
				{
					MessageBox.Show("答卷类型只能是“A”或“B”！\r\n\r\n对原答卷类型“" + (string)args.Row[args.Column] + "”的修改被取消。","注意",MessageBoxButtons.OK,MessageBoxIcon.Information);
					args.ProposedValue=(string)args.Row[args.Column];
				}
				else
				{
					//检查题号是否发生重复，如果重复则报错，且不需修改
					string strOrigValue=args.Row["answersheet_type"].ToString() + args.Row["question_no"].ToString();
					string strNewValue=args.ProposedValue.ToString() + args.Row["question_no"].ToString();
					string strTmpValue="";
					foreach(DataRow dr in args.Row.Table.Rows)
					{
						strTmpValue=dr["answersheet_type"].ToString()+ dr["question_no"].ToString();
						if (strTmpValue!=strOrigValue && strTmpValue==strNewValue)
						{
							MessageBox.Show("修改答卷类型后，题号重复!\r\n\r\n对原答卷类型“" + (string)args.Row[args.Column] + "”的修改被取消。","注意",MessageBoxButtons.OK,MessageBoxIcon.Information);
							args.ProposedValue=(string)args.Row[args.Column];
						}
					}
				}
			}
            
			if (args.Column.ColumnName.Equals("question_no"))
			{
				if(args.ProposedValue.Equals(""))
				{
					string strOrigNo=args.Row["question_no"].ToString();
					MessageBox.Show("题号不能为空！\r\n\r\n对原题号“" + strOrigNo + "”的修改被取消。","注意",MessageBoxButtons.OK,MessageBoxIcon.Information);
					args.ProposedValue=(string)args.Row[args.Column];
				}
				else
				{
				//检查题号是否发生重复，如果重复则报错，且不需修改
					string strOrigNo=args.Row["question_no"].ToString();
					string strOrigValue=args.Row["answersheet_type"].ToString() + strOrigNo;
					string strNewValue=args.Row["answersheet_type"].ToString() +args.ProposedValue.ToString();
					string strTmpValue="";
					foreach(DataRow dr in args.Row.Table.Rows)
					{
						strTmpValue=dr["answersheet_type"].ToString()+ dr["question_no"].ToString();
						if (strTmpValue!=strOrigValue && strTmpValue==strNewValue)
						{
							string strMessage="题号不能重复！\r\n\r\n对原题号“" + strOrigNo + "”的修改被取消。";
							MessageBox.Show(strMessage,"注意",MessageBoxButtons.OK,MessageBoxIcon.Information);
							args.ProposedValue=(string)args.Row[args.Column];
						}
					}
				}
			}
			if (args.Column.ColumnName.Equals("question_type"))
			{
				if(args.ProposedValue.Equals(""))
				{
					MessageBox.Show("题型不能为空！\r\n\r\n对原题型为“" + (string)args.Row[args.Column] + "”的修改被取消。","注意",MessageBoxButtons.OK,MessageBoxIcon.Information);
					args.ProposedValue=(string)args.Row[args.Column];
					return;
				}
			}
			if (args.Column.ColumnName.Equals("question_key"))
			{
				// The key is upper-cased before it is checked against the pattern built by
				// GetKeyRegexString.
				args.ProposedValue=args.ProposedValue.ToString().ToUpper();
				string strRegex=GetKeyRegexString(args.Row);
				if (Regex.IsMatch(args.ProposedValue.ToString(), strRegex))
				{
				    // The handler is detached while the option flags are set from the key, so
				    // those writes don't rebuild the key again.
				    args.Row.Table.ColumnChanging-=new System.Data.DataColumnChangeEventHandler(OnKeyColumnChanging);
					FromKeyToOption(args.Row,args.ProposedValue.ToString());
					args.Row.Table.ColumnChanging+=new System.Data.DataColumnChangeEventHandler(OnKeyColumnChanging);
				}
				else
				{
					MessageBox.Show("标准答案只能是“A、B、C、D......”；\r\n单项选择只能选一个；\r\n多项选择的答案必须按“ABCD......”的顺序录入，次序不能颠倒！\r\n\r\n对原标准答案“" + (string)args.Row[args.Column] + "”的修改被取消。","注意",MessageBoxButtons.OK,MessageBoxIcon.Information);
					args.ProposedValue=(string)args.Row[args.Column];
				}
			}
			// Option columns are named with single letters A to O; when the flag actually changes,
			// the key string is rebuilt from the flags.
			if (Regex.IsMatch(args.Column.ColumnName,@"^[ABCDEFGHIJKLMNO]?$"))
			{
					args.Row.Table.ColumnChanging-=new System.Data.DataColumnChangeEventHandler(OnKeyColumnChanging);
					if(!args.ProposedValue.Equals(args.Row[args.Column]))
					{
						FromOptionToKey(args.Row,args.Column.ColumnName,(bool)args.ProposedValue );	
					}
					args.Row.Table.ColumnChanging+=new System.Data.DataColumnChangeEventHandler(OnKeyColumnChanging);
			}
		}
		private static string GetKeyRegexString(DataRow row)
		{
			System.Text.StringBuilder sbdArea=new StringBuilder();
			int intNo=Convert.ToInt32(row["question_no"]);
			int intOptionCount=Convert.ToInt32(frmMain.htQuestionOptionCount[intNo]);
			// Single choice allows one option or none: with 4 options the pattern is "^[ABCD]?$".
			if(row["question_type"].Equals(0))
			{
				sbdArea.Append("^[");
				
				for(int i=1;i<=intOptionCount;i++)
					sbdArea.Append(GetOptionName(i));
				sbdArea.Append("]?$");
			}
			else
			{
				// Multiple choice allows each option at most once and in order: with 4 options the
				// pattern is "^A?B?C?D?$", which accepts "ACD" and refuses "CA".
				sbdArea.Append("^");
				
				for(int i=1;i<=intOptionCount;i++)
				{
					sbdArea.Append(GetOptionName(i));
					sbdArea.Append("?");
				}
				sbdArea.Append("$");
			}
			return sbdArea.ToString();
		}

		private void cboAnswerSheetType_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.cboAnswerSheetType.SelectedIndex==-1)
			{
				errProvider.SetError(this.cboAnswerSheetType,"只能选“A卷”或“B卷”！");
				this.cboAnswerSheetType.SelectAll();
				e.Cancel=true;
			}
		}

		private void cboAnswerSheetType_Validated(object sender, System.EventArgs e)
		{
			this.errProvider.SetError(this.cboAnswerSheetType,"");
		}

		private void cboStartNo_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only text typed into the combo is checked; a chosen list item is accepted as it is,
			// and typed numbers must be between 1 and the question count.
			if(this.cboStartNo.SelectedIndex==-1)
			{
				int intTmpNo;
				if(this.IsPositveDecimal(this.cboStartNo.Text) && int.TryParse(this.cboStartNo.Text, out intTmpNo))
				{
					if(intTmpNo<=0 ||intTmpNo>myAnalyzer.QuestionCount)
					{
						errProvider.SetError(this.cboStartNo,"题号超出了范围！");
						this.cboStartNo.SelectAll();
						e.Cancel=true;
						return;
					}
				}
				else
				{
					errProvider.SetError(this.cboStartNo,"题号不是一个数字！");
					this.cboStartNo.SelectAll();
					e.Cancel=true;
					return;
				}
			}
		}

		private void cboStartNo_Validated(object sender, System.EventArgs e)
		{
			this.errProvider.SetError(this.cboStartNo,"");
		}

		private void cboEndNo_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.cboEndNo.SelectedIndex==-1)
			{
				int intTmpNo;
				if(this.IsPositveDecimal(this.cboEndNo.Text) && int.TryParse(this.cboEndNo.Text, out intTmpNo))
				{
					if(intTmpNo<=0 ||intTmpNo>myAnalyzer.QuestionCount)
					{
						errProvider.SetError(this.cboEndNo,"题号超出了范围！");
						this.cboEndNo.SelectAll();
						e.Cancel=true;
						return;
					}
				}
				else
				{
					errProvider.SetError(this.cboEndNo,"题号不是一个数字！");
					this.cboEndNo.SelectAll();
					e.Cancel=true;
					return;
				}
			}
		}

		private void cboEndNo_Validated(object sender, System.EventArgs e)
		{
			this.errProvider.SetError(this.cboEndNo,"");
		}

		private void cboScore_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A negative index means text was typed in, and it must then parse as a float; item 0
			// is the "leave unchanged" choice that the batch edit skips.
			if(this.cboScore.SelectedIndex<0)
			{
				if(this.cboScore.Text.Length==0)
				{
					e.Cancel=true;
					this.errProvider.SetError(this.cboScore,"不能为空！如不修改此项，可以选择“不变”。");
					return;
				}
				try
				{
					float.Parse(this.cboScore.Text);
				}
				catch(System.Exception)
				{
					e.Cancel=true;
					this.errProvider.SetError(this.cboScore,"不是一个数字！如不修改此项，可以选择“不变”。");
				}
			}
		}

		private void cboScore_Validated(object sender, System.EventArgs e)
		{
			this.errProvider.SetError(this.cboScore,"");
		}

		/// <summary>
		/// Fills alUnwantedKeyRowIndex with view positions of rows that don't belong and
		/// alWantingKeyRows with (type, number) pairs that are missing.
		/// </summary>
		private void CheckKeies(ref ArrayList alUnwantedKeyRowIndex, ref ArrayList alWantingKeyRows)
		{
			DataView dv=ds.Key.DefaultView;
			dv.Sort="answersheet_type, question_no";
			int intQuestionCount=0;
			// With no answer card selected, the expected question count is zero, so every existing
			// row counts as unwanted.
			if(this.cboAnswerCard.SelectedIndex<0)
				intQuestionCount=0;
			else
				intQuestionCount=myAnalyzer.QuestionCount;
			int intWantingRowsCount=intQuestionCount;
			if(this.bleIsAB)
				intWantingRowsCount=intWantingRowsCount *2;
			// The expected list is A1 to An, followed by B1 to Bn for A/B sheets, in the same
			// order as the sorted view.
			string[,] aryRightKeyIndex=new string[intWantingRowsCount,2];
			int intQuestionNo=1;
			int i;
			for(i=0;i<intQuestionCount;i++)
			{
				aryRightKeyIndex[i,0]="A";
				aryRightKeyIndex[i,1]=intQuestionNo.ToString();
				intQuestionNo++;
			}
			if(this.bleIsAB)
			{
				intQuestionNo=1;
				for(i=intQuestionCount;i<intWantingRowsCount;i++)
				{
					aryRightKeyIndex[i,0]="B";
					aryRightKeyIndex[i,1]=intQuestionNo.ToString();
					intQuestionNo++;
				}
			}
			int intIndexCountForWantingKeyRows=0;
			for(i=0;i<dv.Count;i++)
			{
				// A row is unwanted when it is type B while A/B sheets are off, or its number is
				// outside 1 to the question count.
				if((dv[i]["answersheet_type"].ToString()=="B" && !this.bleIsAB) || Convert.ToInt32(dv[i]["question_no"].ToString()) > intQuestionCount || Convert.ToInt32(dv[i]["question_no"].ToString()) < 1)
					alUnwantedKeyRowIndex.Add(i);
				else
				{
					// Walks the expected list alongside the sorted rows: with 3 questions and rows
					// A1, A3, B2 without A/B, B2 is unwanted, A1 matches, and A2 is recorded as
					// missing before A3 matches.
					while (intIndexCountForWantingKeyRows < intWantingRowsCount)
					{
						if ((aryRightKeyIndex[intIndexCountForWantingKeyRows,0]==dv[i]["answersheet_type"].ToString()) &&  (aryRightKeyIndex[intIndexCountForWantingKeyRows,1]==dv[i]["question_no"].ToString()) )
						{
							intIndexCountForWantingKeyRows++;
							break;
						}
						alWantingKeyRows.Add(new string[] {aryRightKeyIndex[intIndexCountForWantingKeyRows,0],aryRightKeyIndex[intIndexCountForWantingKeyRows,1]});
						intIndexCountForWantingKeyRows++;
					}
				}
			}
			// Expected entries left after the last row, for example A2 and A3 when only A1 exists,
			// are all missing.
			if(intIndexCountForWantingKeyRows < intWantingRowsCount)
			{
				for(;intIndexCountForWantingKeyRows<intWantingRowsCount;intIndexCountForWantingKeyRows++)
					alWantingKeyRows.Add(new string[] {aryRightKeyIndex[intIndexCountForWantingKeyRows,0],aryRightKeyIndex[intIndexCountForWantingKeyRows,1]});
			}
		}

		private void GetRadioAnswerCardItems()
		{
			alRadioAnswerCardItems=new ArrayList();
			foreach(CombinationAnserCardItem item in myAnalyzer.CombinationItems)
			{
				if(item.Name=="Student_No")
					foreach (SingleAnserCardItem item1 in item.Items)
					{
						AddToRadioAnswerCardItems(item1);
					}
			}
			foreach(SingleAnserCardItem item in myAnalyzer.SingleItems)
			{
				if(item.Name.StartsWith("Question"))
				{
					// The first 8 characters, "Question", are removed, so "Question12" gives
					// question number 12.
					short intQuestionNO=Convert.ToInt16(item.Name.Remove(0,8));
					DataRow[] aryDrs=ds.Key.Select("question_no ="+intQuestionNO.ToString());
					// With A/B sheets, both key rows for the number must be single choice (type 0)
					// before the item is added.
					if(this.bleIsAB)
					{
						if((int)aryDrs[0]["question_type"]==0 &&(int)aryDrs[1]["question_type"]==0)
						{
							AddToRadioAnswerCardItems(item);
						}
					}
					else
					{
						if((int)aryDrs[0]["question_type"]==0)
						{
							AddToRadioAnswerCardItems(item);
						}
					}
				}
				else if(item.Name=="IsAB")
				{
					AddToRadioAnswerCardItems(item);
				}
			}
		}

		private void AddToRadioAnswerCardItems(SingleAnserCardItem item)
		{
			if(!item.Is8421)
			{
				// Each entry is stored as start row, start column, value count and 0 when Rank is
				// "row" or 1 otherwise; items with Is8421 set are not added.
				int[] info={item.StartRowIndex,item.StartColIndex,item.ValueCount,item.Rank=="row"?0:1};
				alRadioAnswerCardItems.Add(info);
			}
		}
	}
}

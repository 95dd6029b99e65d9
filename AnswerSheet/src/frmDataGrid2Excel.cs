/*
 * Exports a set of DataGrid controls into one Excel workbook through Office interop, one worksheet
 * per grid, and saves it under the given file name. The constructor only stores the grids and the
 * path; Convert does all the work, and the form itself has no controls. Each sheet gets its name
 * as a merged title in row 1, bold headers in row 2 and the view's rows from row 3 on. Only
 * columns whose style width is above zero are exported. The fields hold the current grid, sheet,
 * range and styles and are overwritten on every pass of the loop.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Excel=Microsoft.Office.Interop.Excel;

namespace AnswerSheet
{
	/// <summary>
	/// frmDataGrid2Excel 的摘要说明。
	/// </summary>
	public class frmDataGrid2Excel : System.Windows.Forms.Form
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components;
		private string strExcelFileName;
		private System.Windows.Forms.DataGrid[] aryDataGrid;
		private System.Windows.Forms.DataGrid dg;

		private Excel.Application myExcel;
		private Excel.Workbook myBook;
		private Excel.Worksheet mySheet;
		private Excel.Range myRange;

		private System.Windows.Forms.DataGridTableStyle dts;
		private System.Windows.Forms.DataGridColumnStyle dcs;

		private System.Data.DataTable dt;
		private System.Data.DataView dv;

		public frmDataGrid2Excel(System.Windows.Forms.DataGrid[] p_aryDataGrid,string p_ExcelFileName)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			//
			aryDataGrid=p_aryDataGrid;
			strExcelFileName=p_ExcelFileName;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
			{
				if(disposing)
				{
					if (components != null) 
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
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(640, 446);
			this.Name = "frmDataGrid2Excel";
			this.Text = "frmDataGrid2Excel";
		}
		#endregion

		/// <summary>
		/// Writes one worksheet per grid, in array order, then saves. An exception in the loop
		/// stops the remaining grids and reaches the caller, and the workbook is not saved.
		/// </summary>
		public void Convert()
		{
			object MissingValue = System.Type.Missing;
			myExcel = new Excel.Application ();
			//*******************************
			myExcel.SheetsInNewWorkbook=aryDataGrid.Length;  //新建工作簿自动包括的工作表数量
			// Setting SheetsInNewWorkbook before Workbooks.Add makes the new workbook start with
			// one sheet per grid. The loop reaches grid i's sheet as Sheets[i+1] because Excel
			// counts sheets from 1.
			myBook = myExcel.Workbooks.Add(MissingValue); 
			//*******************************
			myExcel.Visible = true;
			//允许Excel2000保存包含数值的文本。转换时用到。
			myExcel.ErrorCheckingOptions.NumberAsText=false;
			try
			{
				// User input to Excel is switched off for the export. The finally block turns it
				// back on and resets the cursor even when a grid fails.
				myExcel.Cursor=Excel.XlMousePointer.xlWait;

				//不需要用户交互
				myExcel.Interactive=false;

				//检查各标签
				for (int i=0;i<aryDataGrid.Length;i++)
				{
					dg=aryDataGrid[i];

					//新建工作表
					mySheet = (Excel.Worksheet)myBook.Sheets[i+1];
					mySheet.Activate();

					//DataView
					dv=(DataView)dg.DataSource;
					// Each grid's DataSource must be a DataView, and its TableStyles must hold a
					// style named after the view's table. Rows come from the view, so its filter
					// and sort decide which rows are written and in what order.
					int iRowCount=dv.Count;
					dt=dv.Table;
					dts=dg.TableStyles[dt.TableName];

					// An unset or empty Tag falls back to the grid's name for the sheet name.
					if (dg.Tag==null || dg.Tag.ToString().Length==0)
					{
						mySheet.Name=dg.Name;
					}
					else
					{
						mySheet.Name=dg.Tag.ToString();
					}

					//写入栏名
					ArrayList aryFiedlsName=new ArrayList();
					int iIndex;
					for(iIndex=0;iIndex<dts.GridColumnStyles.Count;iIndex++)
					{
						dcs=dts.GridColumnStyles[iIndex];
						//隐藏的列不参与导出
						if (dcs.Width>0)
						{
							// Hidden columns are skipped without leaving gaps. With style widths
							// 80, 0 and 100, the first and third columns land in Excel columns 1
							// and 2, with widths 80/5 = 16 and 100/5 = 20 under integer division.
							aryFiedlsName.Add(dcs.MappingName);
							int iExcelCol=aryFiedlsName.Count;
							// The header goes into row 2 of the next free Excel column. The range
							// formatted below runs from that row down to row iRowCount+2 and is
							// set to text before any data is written, so the string values stay
							// text; NumberAsText=false above stops Excel flagging them.
							myExcel.Cells[2,iExcelCol]=dcs.HeaderText;
							myRange=(Excel.Range)myExcel.Cells[2,iExcelCol];
							myRange.Font.Bold=true;
							myRange.Font.Size=14;
							myRange.Font.Color=System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Blue);

							//设置格式
							myRange=mySheet.get_Range(mySheet.Cells[2,iExcelCol],mySheet.Cells[iRowCount+2,iExcelCol]);
							//设为文本型
							myRange.NumberFormat="@";
							//设置对齐
							if (dcs.Alignment==HorizontalAlignment.Center)
							{
								myRange.HorizontalAlignment=Excel.XlHAlign.xlHAlignCenter;
							}
							else if (dcs.Alignment==HorizontalAlignment.Left)
							{
								myRange.HorizontalAlignment=Excel.XlHAlign.xlHAlignLeft;
							}
							else
							{
								// Right and any other value that is neither Center nor Left map to
								// right alignment.
								myRange.HorizontalAlignment=Excel.XlHAlign.xlHAlignRight;
							}
							//设置相同列宽
							myRange.ColumnWidth=dcs.Width/5;
						}
					}
					int iColCount=aryFiedlsName.Count;

					//写入数据
					for(int q=0;q<iRowCount;q++)
					{
						//写入一行
						for(int p=0;p<iColCount;p++)
						{
							// Data row q goes to Excel row q+3, below the title and the header,
							// and every value is written as its ToString text.
							myExcel.Cells[q+3,p+1]=dv[q][aryFiedlsName[p].ToString()].ToString();
						}
						((Excel.Range)myExcel.Cells[q+3,1]).Activate();
					}

					//合并表名所在的行的单元格
					myRange=mySheet.get_Range(mySheet.Cells[1,1],mySheet.Cells[1,iColCount]);
					// Merges row 1 across the exported columns and puts the sheet name there as a
					// bold, centred title.
					myRange.Merge(MissingValue);
					myRange.FormulaR1C1=mySheet.Name;
					myRange.Font.Bold=true;
					myRange.Font.Size=18;
					myRange.HorizontalAlignment=Excel.XlHAlign.xlHAlignCenter;
					//画边框
					myRange=mySheet.get_Range(mySheet.Cells[2,1],mySheet.Cells[iRowCount+2,iColCount]);
					// Borders cover the header and the data rows together: with 10 data rows, that
					// is rows 2 to 12.
					myRange.Borders.LineStyle=Excel.XlLineStyle.xlContinuous;
				}

			}
			catch(Exception)
			{
				throw;
			}
			finally
			{
				//恢复交互
				myExcel.Cursor=Excel.XlMousePointer.xlDefault;
				myExcel.Interactive=true;
			}

			//返回到第一个工作表
			mySheet = (Excel.Worksheet)myBook.Sheets[1];
			// After the loop, the first sheet and cell A1 are made active before saving. The
			// workbook and the Excel window stay open after SaveAs.
			mySheet.Activate();
			((Excel.Range)myExcel.Cells[1,1]).Activate();
			//****************************************************
			myBook.SaveAs(strExcelFileName,MissingValue,MissingValue,MissingValue,MissingValue,MissingValue,Excel.XlSaveAsAccessMode.xlNoChange,MissingValue,MissingValue,MissingValue,MissingValue,MissingValue);

		}

	}
}

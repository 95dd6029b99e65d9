/*
 * Reads an answer-card layout from an XML file and turns a grid of detected marks into a text
 * value for each item. The constructor loads the root attributes, builds item descriptions from
 * the elements listed in Subitems and from Question1 to QuestionN, and records each item's cells
 * in BlankPointMap. Analyze then reads a mark grid and sets each item's Value, and GetResultID
 * joins those values, so it should be called after Analyze. SingleItems is the shared list every
 * step walks, and it includes sub-items of combinations and all questions.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;

namespace AnswerSheet
{
	/// <summary>
	/// clsAnswerCardAnalyzer 的摘要说明。
	/// </summary>
	public class clsAnswerCardAnalyzer
	{
		/// <summary>
		/// Combination items are groups whose parts are also stored, one by one, in SingleItems, in
		/// the order they were loaded.
		/// </summary>
		public ArrayList CombinationItems = new ArrayList();
		public ArrayList SingleItems = new ArrayList();
		string strFileName; 
		string _Type;
		public string Type
		{
			get {return _Type;}
		}
	
		string _Version;
		public string Version
		{
			get {return _Version;}
		}

		bool _HasMarginStrip;
		public bool HasMarginStrip 
		{	
			get {return _HasMarginStrip;}
		}

		int _RowCount;
		public int RowCount
		{	
			get {return _RowCount;}
		}
		int _ColCount;
		public int ColCount
		{	
			get {return _ColCount;}
		}
		int _QuestionCount;
		public int QuestionCount
		{	
			get {return _QuestionCount;}
		}

		int _Student_NoLength;
		public int Student_NoLength
		{
			get 
			{
				// Recomputed on every read: the Count of the first combination named Student_No,
				// or 0 if there is none.
				_Student_NoLength = 0;
				foreach(CombinationAnserCardItem item in this.CombinationItems)
				{
					if(item.Name == "Student_No") {_Student_NoLength = item.Count; break;}
				}
				return _Student_NoLength;
			}	
		}
		bool _HasAB;
		public bool HasAB
		{	
			get 
			{
				_HasAB = false;
				foreach(SingleAnserCardItem item in this.SingleItems)
				{
					if(item.Name == "IsAB") {_HasAB = true; break;}
				}
				return _HasAB;
			}
		}

		/// <summary>
		/// Holds 1 at every cell used by any item and 0 elsewhere; GetSingleAnserCardItem fills it
		/// in.
		/// </summary>
		int[,] _BlankPointMap;
		public int[,] BlankPointMap 
		{	
			get {return _BlankPointMap;}
		}

		/// <summary>
		/// 100 works as a starting minimum and is set again in the constructor.
		/// </summary>
		int _QuestionValueCountMin = 100;
		public int QuestionValueCountMin
		{	
			get {return _QuestionValueCountMin;}
		}

		int _QuestionValueCountMax;
		public int QuestionValueCountMax
		{	
			get {return _QuestionValueCountMax;}
		}

		public clsAnswerCardAnalyzer(string p_FileName)
		{
			strFileName = p_FileName;

			XmlDocument doc = new XmlDocument();
			doc.Load(strFileName);
			XmlElement root = doc.DocumentElement;
			_Type = root.Attributes["Type"].Value;
			_Version = root.Attributes["Version"].Value;
			_HasMarginStrip = Convert.ToBoolean(root.Attributes["HasMarginStrip"].Value);
			_RowCount = Convert.ToInt32(root.Attributes["RowCount"].Value);
			_ColCount = Convert.ToInt32(root.Attributes["ColCount"].Value);
			// Must exist before any item is parsed, because parsing an item writes its cells into
			// this map.
			_BlankPointMap = new int[_RowCount, _ColCount];
			_QuestionCount = Convert.ToInt32(root.Attributes["QuestionCount"].Value);


			// Only the first element with each listed name is used, and types other than
			// combination or single are skipped.
			string[] items = root.Attributes["Subitems"].Value.Split(',');
			for(int i = 0; i < items.Length; i++)
			{
				XmlElement item = (XmlElement)doc.GetElementsByTagName(items[i])[0];
				if(item.Attributes["Type"].Value.ToLower() == "combination")
				{
					CombinationAnserCardItem citem = GetCombinationAnserCardItem(item);
					this.CombinationItems.Add(citem);
				}
				else if (item.Attributes["Type"].Value.ToLower() == "single")
				{
					SingleAnserCardItem sitem = GetSingleAnserCardItem(item);
					this.SingleItems.Add(sitem);
				}
			}

			// Questions are added after the Subitems entries, so Analyze and GetResultID handle
			// them last.
			Questions = new SingleAnserCardItem[this.QuestionCount];
			_QuestionValueCountMax = 0;
			_QuestionValueCountMin = 100;
			
			for(int i=1; i<=this.QuestionCount; i++)
			{
				XmlElement item = (XmlElement)doc.GetElementsByTagName("Question" + i.ToString())[0];
				SingleAnserCardItem sitem = GetSingleAnserCardItem(item);
				this.SingleItems.Add(sitem);
				Questions[i-1] = sitem;

				// Question ValueCounts of 4, 4 and 5 give a minimum of 4 and a maximum of 5; with
				// no questions they stay 100 and 0.
				if(sitem.ValueCount < _QuestionValueCountMin) _QuestionValueCountMin = sitem.ValueCount;
				if(sitem.ValueCount > _QuestionValueCountMax) _QuestionValueCountMax = sitem.ValueCount;
			}
		}

		public SingleAnserCardItem[] Questions;

		private SingleAnserCardItem GetSingleAnserCardItem(XmlElement p_node)
		{
			SingleAnserCardItem sitem = new SingleAnserCardItem();
			XmlElement item = p_node;
			sitem.Name = item.LocalName;
			sitem.Type = "single";
			sitem.ValueType = item.Attributes["ValueType"].Value.ToLower();
			sitem.ValueCount = Convert.ToInt32(item.Attributes["ValueCount"].Value);
			sitem.DefaultValue = item.Attributes["DefaultValue"].Value;
			if(sitem.ValueType == "number")
			{
				sitem.Is8421 = Convert.ToBoolean(item.Attributes["Is8421"].Value);
			}
			else
			{
				sitem.Is8421 = false;
			}
			sitem.StartRowIndex = Convert.ToInt32(item.Attributes["StartRowIndex"].Value);
			sitem.StartColIndex = Convert.ToInt32(item.Attributes["StartColIndex"].Value);
			sitem.Rank = item.Attributes["Rank"].Value.ToLower();

			// Starting at (2,3), a row item with ValueCount 4 covers (2,3) to (2,6); any other
			// Rank moves down the column instead.
			int iRow = sitem.StartRowIndex;
			int iCol = sitem.StartColIndex;
			for(int v=1; v<=sitem.ValueCount; v++)
			{
				_BlankPointMap[iRow, iCol] = 1;
				if(sitem.Rank == "row")
				{
					iCol ++;
				}
				else
				{
					iRow ++;
				}
			}
			return sitem;
		}

		private CombinationAnserCardItem GetCombinationAnserCardItem(XmlElement p_node)
		{
			CombinationAnserCardItem citem = new CombinationAnserCardItem();
			XmlElement item = p_node;
			citem.Name = item.LocalName;
			citem.Type = "combination";
			citem.Count = Convert.ToInt32(item.Attributes["Count"].Value);

			for(int j=1; j<=citem.Count; j++)
			{
				// Sub-items are Item1 to ItemCount inside this element; each also goes into
				// SingleItems so Analyze reads it directly.
				XmlElement subitem = (XmlElement)item.GetElementsByTagName("Item"+j.ToString())[0];
				SingleAnserCardItem sitem = GetSingleAnserCardItem(subitem);
				sitem.Parent = citem;
				this.SingleItems.Add(sitem);
				citem.Add(sitem);
			}
			return citem;
		}


		public void Analyze(byte[,] p_Result)
		{
			// Indices must follow the same row and column layout as the XML, since item start
			// positions index straight into this grid.
			byte[,] Result = p_Result;
			foreach(SingleAnserCardItem item in this.SingleItems)
			{
				int iASC;
				if(item.ValueType == "number")
				{
					if(item.Is8421)
					{
						//二进制数字：各格的权依次为1、2、4、8
						iASC = 1;
					}
					else
					{
						// These are character codes for '0' and 'A', so cells read as 0, 1, 2 and
						// so on or as A, B, C and so on.
						iASC = 48;
					}
				}
				else
				{
					iASC = 65;
				}

				int ikey = iASC;
				int iWeight = 0;
				string value = "";
				int iRow = item.StartRowIndex;
				int iCol = item.StartColIndex;
				for(int v=1; v<=item.ValueCount; v++)
				{
					// Only a cell whose value is exactly 1 counts as marked. Several marks are
					// joined in order, so A and C filled gives "AC"; an Is8421 item sums the
					// weights of its marks, so 2 and 8 filled gives "10".
					if(Result[iRow, iCol] == 1)
					{
						if(item.Is8421)
							iWeight += ikey;
						else
							value += System.Convert.ToChar(ikey).ToString();
					}
					if(item.Rank == "row")
					{
						iCol ++;
					}
					else
					{
						iRow ++;
					}
					
					if(item.Is8421)
					{
						// Doubling gives the weights 1, 2, 4, 8 for successive cells.
						ikey = ikey + ikey;
					}
					else
					{
						ikey += 1;
					}
				}
				// An Is8421 item with no marks keeps an empty value, so it falls through to the
				// default below.
				if(iWeight > 0)
				{
					value = iWeight.ToString();
				}
				// An item with no marks takes its DefaultValue from the XML.
				if(value != null && value.Length == 0)
				{
					value = item.DefaultValue;
				}
				item.Value = value;
			}
		}

		public string GetResultID()
		{
			// Values are joined with no separator in SingleItems order, so values "1" and "AC"
			// give "1AC".
			StringBuilder sb = new StringBuilder();
			foreach(SingleAnserCardItem item in this.SingleItems)
			{
				sb.Append(item.Value);
			}
			return sb.ToString();
		}
	}
}

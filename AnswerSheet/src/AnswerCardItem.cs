using System;
using System.Collections;

namespace AnswerSheet
{
	/// <summary>
	/// AnswerCardItem ,is the answer card Item base class
	/// </summary>
	public abstract class AnswerCardItem
	{
		private string _Name;
		/// <summary>
		/// Get or set answercard item name
		/// </summary>
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		private string _Type;
		/// <summary>
		/// Get or set answercard item type
		/// </summary>
		public string Type
		{
			get { return _Type; }
			set{ _Type = value;}
		}

		/// <summary>
		/// Get the value of answer card item;
		/// </summary>
		/// <returns></returns>
		public abstract string GetValue();

		/// <summary>
		/// A single item uses this field as its stored value, while a combination item overwrites
		/// it on every GetValue call.
		/// </summary>
		protected string _Value;
	}

	/// <summary>
	/// CombinationAnserCardItem :is the Combination answer card Item; 
	/// </summary>
	public class CombinationAnserCardItem : AnswerCardItem
	{
		/// <summary>
		/// Get the count of the items
		/// </summary>
		private int _Count;
		/// <summary>
		/// Get or set the count
		/// </summary>
		public int Count
		{
			get { return _Count; }
			set { _Count = value; }
		}

		/// <summary>
		/// items of the combination answer card item
		/// </summary>
		public ArrayList Items;

		public CombinationAnserCardItem()
		{
			Items = new ArrayList();
		}

		/// <summary>
		/// Get the value of the combination answer card item
		/// </summary>
		/// <returns></returns>
		public override string GetValue()
		{
			// Reset first, because the result is built in the shared _Value field; otherwise each
			// call would append to the previous result. An empty list gives "".
			_Value = "";
			IEnumerator iter = Items.GetEnumerator();
			while(iter.MoveNext())
			{
				// Each item's value is appended in list order, so items with values "A", "B" and
				// "C" give "ABC". A null item value adds nothing. Items is a public ArrayList, so
				// anything not of type SingleAnserCardItem that is added to it directly makes this
				// cast throw.
				_Value += ((SingleAnserCardItem)(iter.Current)).GetValue();
			}
			return _Value;
		}

		/// <summary>
		/// add answer card item
		/// </summary>
		/// <param name="p_Item"></param>
		public void Add(SingleAnserCardItem p_Item)
		{
			// This does not set the item's Parent and does not change Count, which is stored apart
			// from Items.Count.
			this.Items.Add(p_Item);
		}

		/// <summary>
		/// clear all items
		/// </summary>
		public void Clear()
		{
			Items.Clear();
		}
	}

	/// <summary>
	/// SingleAnserCardItem :is the Single answer card Item;
	/// </summary>
	public class SingleAnserCardItem : AnswerCardItem
	{
		/// <summary>
		/// Get or set the value of the SingleAnserCardItem
		/// </summary>
		public string Value
		{
			get { return _Value; }
			set { _Value = value; }
		}

		private string _ValueType;
		/// <summary>
		/// Get or set the value type of the SingleAnserCardItem;
		/// </summary>
		public string ValueType
		{
			get { return _ValueType; }
			set { _ValueType = value; }
		}

		private int _ValueCount;
		/// <summary>
		/// Get or set the value count of the SingleAnserCardItem;
		/// </summary>
		public int ValueCount
		{
			get { return _ValueCount; }
			set { _ValueCount = value; }
		}

		private string _DefaultValue;
		/// <summary>
		/// Get or set the default value of the SingleAnserCardItem
		/// </summary>
		public string DefaultValue
		{
			get { return _DefaultValue; }
			set { _DefaultValue = value; }
		}

		private bool _Is8421;
		/// <summary>
		/// Get or set is8421 of the SingleAnserCardItem
		/// </summary>
		public bool Is8421
		{
			get { return _Is8421; }
			set { _Is8421 = value;	}
		}

		private int _StartRowIndex;
		/// <summary>
		/// Get or set the start row id of the SingleAnserCardItem
		/// </summary>
		public int StartRowIndex
		{
			get { return _StartRowIndex; }
			set { _StartRowIndex = value;	}
		}

		private int _StartColIndex;
		/// <summary>
		/// Get or set the start col id of the SingleAnserCardItem
		/// </summary>
		public int StartColIndex
		{
			get { return _StartColIndex; }
			set { _StartColIndex = value; }
		}

		private string _Rank;
		/// <summary>
		/// Get or set the Rank of the SingleAnserCardItem
		/// </summary>
		public string Rank
		{
			get { return _Rank; }
			set { _Rank = value; }
		}

		public SingleAnserCardItem() 
		{
			// Parent stays null until it is assigned; adding to a combination does not assign it.
			this._Parent = null;
		}

		/// <summary>
		/// Get the string value of the SingleAnserCardItem
		/// </summary>
		/// <returns></returns>
		public override string GetValue()
		{
			return this.Value;
		}

		private CombinationAnserCardItem _Parent;
		/// <summary>
		/// Get or set the parent of the SingleAnserCardItem
		/// </summary>
		public CombinationAnserCardItem Parent
		{
			get { return _Parent; }
			set { _Parent = value; }
		}
	}
}

using System;

namespace Dravidor.Business
{
	///<summary>
	///Contains information about a value that can be multiply selectable.
	///</summary>
	///<typeparam name="T">The type of the encapsulated value.</typeparam>
	public class SelectableValue<T> : SelectableBase, ISelectableValue
	{
		///<summary>
		///Gets or sets actually value being encapsulated.
		///</summary>
		public T Value { get; set; }
		object ISelectableValue.Value { get { return Value; } }

		public string FormatString { get; set; }

		private string m_display = null;
		public string Display
		{
			get
			{
				// An explicit Display overrides any format; setting it back to null returns to the
				// computed text.
				if (m_display != null) return m_display;
				
				if (Value != null)
				{
					if (!string.IsNullOrEmpty(FormatString))
					{
						IFormattable formattable = Value as IFormattable;
						// The format string is used only when Value implements IFormattable;
						// otherwise plain ToString is used.
						if (formattable != null) return formattable.ToString(FormatString, null);
					}
					return Value.ToString();
				}
				return string.Empty;
			}
			set { m_display = value; }
		}

		public int Count { get; set; }

		private object m_tag = null;
		public object Tag
		{
			get { return m_tag; }
			set { m_tag = value; OnPropertyChanged("Tag"); }
		}

		public override string ToString()
		{
			return Display;
		}

	}
}

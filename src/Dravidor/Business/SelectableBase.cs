using System;

using Dravidor.Common;

namespace Dravidor.Business
{
	///<summary>
	///A base class for all Selectable classes.
	///</summary>
	[Serializable]
	public abstract class SelectableBase : NotifyPropertyChangedBase, ISelectable
	{
		public const string SELECTED = "Selected";

		private bool m_selected = false;
		///<summary>
		///Whether or not the item is selected.
		///</summary>
		public bool Selected
		{
			get { return m_selected; }
			set
			{
				// The event fires only on a real change, so setting the same value again does
				// nothing.
				if (m_selected != value)
				{
					m_selected = value;
					OnPropertyChanged(SELECTED);
				}
			}
		}

		protected SelectableBase()
		{
		}
	}
}

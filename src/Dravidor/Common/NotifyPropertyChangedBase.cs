using System;
using System.ComponentModel;

namespace Dravidor.Common
{
	///<summary>
	///A base class that raises PropertyChanged for its subclasses.
	///</summary>
	[Serializable]
	public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
	{
		// Listeners are not serialized along with the object.
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}

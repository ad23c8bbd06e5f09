using System;
using System.Data;
using System.IO;
using System.Linq;

namespace Dravidor.Business
{
	///<summary>
	///Represents settings in the form of a data set while loading/save from an xml data file in the 
	///app data path.
	///</summary>
	public abstract class SettingsBase<T> where T : DataSet, new()
	{
		protected T m_dataSet = default(T);

		protected string m_folder = null;
		protected string m_fileName = null;
		protected string m_filePath = null;

		public string Folder { get { return m_folder; } }
		public string FileName { get { return m_fileName; } }

		public string FilePath
		{
			get
			{
				// The path is computed on first use and then kept, so later changes to m_folder or
				// m_fileName do not affect it.
				if (m_filePath == null) m_filePath = Path.Combine(m_folder, m_fileName);
				return m_filePath;
			}
		}
		
		protected void TrySave()
		{
			try { Save(); }
			catch (Exception ex) { ex.Dump(); }
		}

		///<summary>
		///Saves the settings to the file path, creating the folder if needed.
		///</summary>
		public virtual void Save()
		{
			// CreateDirectory does nothing if the folder already exists.
			Directory.CreateDirectory(Folder);
			m_dataSet.WriteXml(FilePath);
		}

		public void ResetDataSet()
		{
			m_dataSet = new T();
		}
		
		///<summary>
		///Creates a new instance of the settings class loaded in.
		///</summary>
		/// <param name="companyName"></param>
		/// <param name="productName"></param>
		public SettingsBase(string companyName, string productName, string name, string extension)
		{
			m_folder = PathHelper.ToAppDataFolder(companyName, productName);
			m_fileName = PathHelper.ToFileName(companyName, productName, name, extension);

			Initialise();
		}

		///<summary>
		///Creates a new instance of the settings class loaded in.
		///</summary>
		public SettingsBase(string companyName, string productName, string fileName)
		{
			m_folder = PathHelper.ToAppDataFolder(companyName, productName);
			m_fileName = fileName;

			Initialise();
		}

		///<summary>
		///Creates a new instance of the settings class loaded in.
		///</summary>
		public SettingsBase(string folder, string fileName)
		{
			m_folder = folder;
			m_fileName = fileName;

			Initialise();
		}

		private void Initialise()
		{
			m_dataSet = new T();

			bool loaded = false;

			try
			{
				// A missing file counts as loaded, which leaves an empty data set.
				if (File.Exists(FilePath)) m_dataSet.ReadXml(FilePath, XmlReadMode.InferSchema);
				loaded = true;
			}
			catch (Exception ex)
			{
				// Errors are only logged, so a constructor never fails on a bad file.
				ex.Dump();
			}

			// If we tried to import and didn't succeed...
			if (!loaded)
			{
				// Delete corrupted file.
				try { File.Delete(FilePath); }
				catch (Exception ex) { ex.Dump(); }
			}
		}
	}
}

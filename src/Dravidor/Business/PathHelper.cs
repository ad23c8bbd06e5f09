using System;
using System.IO;

namespace Dravidor.Business
{
	///<summary>
	///Builds the folder and file names where a product keeps its files.
	///</summary>
	public static class PathHelper
	{
		///<summary>
		///The product's folder inside the company's, under the user's application data folder.
		///</summary>
		public static string ToAppDataFolder(string companyName, string productName)
		{
			string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			return Path.Combine(appData, companyName, productName);
		}

		///<summary>
		///The four parts joined with dots, e.g. "Dravidor.Proofs.Settings.xml".
		///</summary>
		/// <param name="extension">The extension without its dot.</param>
		public static string ToFileName(string companyName, string productName, string name, string extension)
		{
			return string.Join(".", companyName, productName, name, extension);
		}
	}
}

using System;
using System.IO;
using System.Reflection;

namespace System.Reflection
{
	/// <summary>
	/// Extension methods for Assembly.
	/// </summary>
	public static class AssemblyExtensions
	{
		/// <summary>
		/// Returns the version of the Assembly.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <returns></returns>
		public static Version GetVersion(this Assembly assembly)
		{
			return assembly.GetName().Version;
		}

		/// <summary>
		/// Returns the company name.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <returns></returns>
		public static string GetCompany(this Assembly assembly)
		{
			object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);

			// An assembly without the attribute gives an empty string rather than null, which
			// GetCompanyDotProduct relies on.
			if (attributes.Length == 0)
				return string.Empty;
			return ((AssemblyCompanyAttribute)attributes[0]).Company;
		}

		/// <summary>
		/// Returns the product name.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <returns></returns>
		public static string GetProduct(this Assembly assembly)
		{
			object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);

			if (attributes.Length == 0)
				return string.Empty;
			return ((AssemblyProductAttribute)attributes[0]).Product;
		}

		/// <summary>
		/// Returns the company dot product name, e.g. "Microsoft.Office" or just "Microsoft" or "Office".
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <returns></returns>
		public static string GetCompanyDotProduct(this Assembly assembly)
		{
			string company = assembly.GetCompany();
			string product = assembly.GetProduct();

			// The dot is added only when both parts are present; if both are missing the result is
			// empty.
			if (company != string.Empty)
			{
				if (product != string.Empty)
					return company + "." + product;
				return company;
			}
			return product;
		}

		/// <summary>
		/// Returns the copyright string from the AssemblyCopyrightAttribute.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <returns></returns>
		public static string GetCopyright(this Assembly assembly)
		{
			object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);

			if (attributes.Length == 0)
				return string.Empty;
			return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
		}

		/// <summary>
		/// Returns the date the current assembly was compiled (more acurrately, the date the assembly on disk was last written to).
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <returns></returns>
		public static DateTime GetDateModified(this Assembly assembly)
		{
			// Location is empty for assemblies loaded from bytes, so this only works for
			// assemblies loaded from a file on disk.
			var file = new FileInfo(assembly.Location);
			return file.LastWriteTime;
		}

		/// <summary>
		/// Returns true if an application is running in a 64-bit process, false if in a 32-bit process.
		/// </summary>
		public static bool IsX64
		{
			// A pointer is 8 bytes in a 64-bit process; this reflects the process, not the
			// operating system.
			get { return IntPtr.Size == 8; }
		}

		/// <summary>
		/// Gets the 32 or 64 bit value of this application.
		/// </summary>
		/// <returns></returns>
		public static string Get32bitOr64bit()
		{
			if (IsX64)
				return "64-bit";
			return "32-bit";
		}

		/// <summary>
		/// Returns true if the operating system is Microsoft Windows XP.
		/// </summary>
		public static bool IsWinXP
		{
			get
			{
				OperatingSystem osInfo = Environment.OSVersion;

				// Version 5.1 is XP and 5.2 is the 64-bit XP and Server 2003 line, so both count
				// as XP here.
				return osInfo.Platform == PlatformID.Win32NT &&
							osInfo.Version.Major == 5 &&
							osInfo.Version.Minor >= 1;
			}
		}
	}
}

using System.Diagnostics;

namespace System
{
	/// <summary>
	/// A convenient Dump method.
	/// </summary>
	public static class DumpExtensions
	{
		/// <summary>
		/// A convenient debugging extension method for writing to Debug (e.g. the Output window).
		/// </summary>
		/// <typeparam name="T">The type.</typeparam>
		/// <param name="instance">The object.</param>
		/// <returns></returns>
		public static T Dump<T>(this T instance)
		{
			// Returning the instance unchanged lets Dump sit in the middle of a call chain without
			// altering the result.
			Debug.WriteLine(instance);
			return instance;
		}

		/// <summary>
		/// A convenient debugging extension method for writing to Debug (e.g. the Output window).
		/// </summary>
		/// <typeparam name="T">The type.</typeparam>
		/// <param name="instance">The object.</param>
		/// <param name="labelWithoutColonSpace">The label without colon space ": " because it's added automaticaly.</param>
		/// <returns></returns>
		public static T Dump<T>(this T instance, string labelWithoutColonSpace)
		{
			// The ": " separator is always added here, so callers pass the bare label; a null
			// instance prints as just the label and the separator.
			Debug.WriteLine(labelWithoutColonSpace + ": " + instance);
			return instance;
		}
	}
}

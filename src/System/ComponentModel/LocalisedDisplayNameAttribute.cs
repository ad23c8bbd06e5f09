using System.Resources;

namespace System.ComponentModel
{
	/// <summary>
	/// Provides a localized version of the DisplayNameAttribute to be 
	/// used for property grid's display names (the text shown at the left of a property grid)
	/// or for displaying the names of classes.
	/// Note: Cannot be used for validation errors within properties because ASP.NET ScriptManager/ScriptResourceHandler doesn't like these attributes.
	/// </summary>
	public class LocalisedDisplayNameAttribute : DisplayNameAttribute
	{
		/// <summary>
		/// The resource manager is stored here and the string is looked up on each read, so the
		/// current UI culture at the time of reading is used.
		/// </summary>
		private readonly ResourceManager m_resourceManager;
		private readonly string m_resourceName;

		/// <summary>
		/// Initializes a new instance of the <see cref="LocalisedDisplayNameAttribute"/> class.
		/// </summary>
		/// <param name="resourceManager">The resource manager.</param>
		/// <param name="resourceName">Name of the resource.</param>
		public LocalisedDisplayNameAttribute(ResourceManager resourceManager, string resourceName)
		{
			m_resourceManager = resourceManager;		// The resource file
			m_resourceName = resourceName;					// The resource with the string in it
		}

		/// <summary>
		/// Gets the display name for a property, event, or public void method that takes no arguments stored in this attribute.
		/// </summary>
		/// <value></value>
		/// <returns>The display name.</returns>
		public override string DisplayName
		{
			get
			{
				// GetString returns null when the resource name is missing, and the display name
				// is then null rather than the resource name.
				return m_resourceManager.GetString(m_resourceName);
			}
		}
	}
}

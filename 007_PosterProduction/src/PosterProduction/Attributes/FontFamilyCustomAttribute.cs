/*
 * Binds a resource key to a WPF FontFamily on a field. The family comes either from a font name
 * alone or from a font name resolved against a base URI. Each attribute instance also gets its own
 * random FamilyId.
 */
using System;
using System.Windows.Media;

namespace PosterProduction.Attributes
{
	[AttributeUsage(AttributeTargets.Field)]
	public class FontFamilyCustomAttribute : Attribute
	{
		private string _resourceKey;
		public string ResourceKey
		{
			get { return _resourceKey; }
			private set { _resourceKey = value; }
		}
		private FontFamily _fontFamily;
		public FontFamily FontFamily
		{
			get { return _fontFamily; }
			private set { _fontFamily = value; }
		}
		public Guid FamilyId { get; } = Guid.NewGuid();
		public FontFamilyCustomAttribute(string resourceKey, string fontFamilyName)
		{
			ResourceKey = resourceKey;
			FontFamily = new FontFamily(fontFamilyName);
		}
		public FontFamilyCustomAttribute(string resourceKey, string fontFamilyName, string sourceUri)
		{
			ResourceKey = resourceKey;
			// new Uri throws if sourceUri is null or not a valid absolute or relative URI string.
			FontFamily = new FontFamily(new Uri(sourceUri),fontFamilyName);
		}
	}
}

/*
 * Describes one downloadable resource by a version string and a URL, exposes both at indexes 0 and
 * 1 to the record reflection and serialization layer, and derives a content type from the URL's
 * file extension.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.CommonTypes.Resources
{
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial class ResourceLink : IResourceInfo, global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		/// <summary>
		/// The match is case-sensitive, so ".PNG" gives null; a query string after the extension
		/// also gives null, e.g. "a.png?v=1" yields ".png?v=1", and a null Url yields a null
		/// extension, which falls to the last case.
		/// </summary>
		public string ContentType => System.IO.Path.GetExtension(Url) switch
		{
			".unity3d" => "application/vnd.unity",
			".png" => "image/png",
			".jpeg" => "image/jpeg",
			".gif" => "image/gif",
			".usm" or ".acb" or ".mp4" => "application/octet-stream",
			_ => null
		};

		public string Version
		{
			get;
			set;
		}

		public string Url
		{
			get;
			set;
		}

		public ResourceLink(string version = default, string url = default)
		{
			Version = version;
			Url = url;
		}

		static ResourceLink()
		{
			// Both fields are strings, so their flags are false and the numeric accessors have no
			// cases.
			global::GeneratedCommon.Reflection.TypeRepository.Register(typeof(global::GeneratedCommon.CommonTypes.Resources.ResourceLink), new global::GeneratedCommon.Reflection.ComplexTypeInfo(typeof(global::GeneratedCommon.CommonTypes.Resources.ResourceLink), new global::GeneratedCommon.Reflection.RecordFieldInfo[] { new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "version", 0, false), new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "url", 1, false) }, -914259105, () => new global::GeneratedCommon.CommonTypes.Resources.ResourceLink(), null));
		}

		object global::GeneratedCommon.Reflection.IRecordAccessor.Get(int index) => index switch
		{
			0 => Version,
			1 => Url,
			_ => null
		};

		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) => index switch
		{
			_ => default
		};

		void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0:
					Version = (string) value;
					break;
				case 1:
					Url = (string) value;
					break;
			}
		}

		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
		}
	}
}

/*
 * Carries an update time, a root URL and an array of resource links as a record, exposed to the
 * record reflection and serialization layer at indexes 0 to 2. No field has a numeric form, so
 * every registration flag is false and GetNumber and SetNumber have no cases. The field table and
 * the Get and Set switches must stay in step, so a new field needs an entry in each.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.CommonTypes;
using GeneratedCommon.CommonTypes.Resources;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.CommonTypes.Resources
{
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial class ResourceContainer : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		public global::System.DateTimeOffset UpdateTime
		{
			get;
			set;
		}

		public string RootUrl
		{
			get;
			set;
		}

		public global::GeneratedCommon.CommonTypes.Resources.ResourceLink[] ResourceLinks
		{
			get;
			set;
		}

		public ResourceContainer(global::System.DateTimeOffset updateTime = default, string rootUrl = default, global::GeneratedCommon.CommonTypes.Resources.ResourceLink[] resourceLinks = default)
		{
			UpdateTime = updateTime;
			RootUrl = rootUrl;
			ResourceLinks = resourceLinks;
		}

		static ResourceContainer()
		{
			// Each field's flag is false here, matching the empty numeric accessors; the lambda
			// lets the registry make an empty container to fill.
			global::GeneratedCommon.Reflection.TypeRepository.Register(typeof(global::GeneratedCommon.CommonTypes.Resources.ResourceContainer), new global::GeneratedCommon.Reflection.ComplexTypeInfo(typeof(global::GeneratedCommon.CommonTypes.Resources.ResourceContainer), new global::GeneratedCommon.Reflection.RecordFieldInfo[] { new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.DateTimeOffset), "update_time", 0, false), new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "root_url", 1, false), new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::GeneratedCommon.CommonTypes.Resources.ResourceLink[]), "resource_links", 2, false) }, 1019284264, () => new global::GeneratedCommon.CommonTypes.Resources.ResourceContainer(), null));
		}

		object global::GeneratedCommon.Reflection.IRecordAccessor.Get(int index) => index switch
		{
			0 => UpdateTime,
			1 => RootUrl,
			2 => ResourceLinks,
			_ => null
		};

		/// <summary>
		/// Returns the default Number for every index, because no field has a numeric form.
		/// </summary>
		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) => index switch
		{
			_ => default
		};

		/// <summary>
		/// Index 0 needs a boxed DateTimeOffset, and null there throws NullReferenceException; the
		/// string and array fields accept null.
		/// </summary>
		void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0:
					UpdateTime = (global::System.DateTimeOffset) value;
					break;
				case 1:
					RootUrl = (string) value;
					break;
				case 2:
					ResourceLinks = (global::GeneratedCommon.CommonTypes.Resources.ResourceLink[]) value;
					break;
			}
		}

		/// <summary>
		/// Does nothing for any index, matching GetNumber.
		/// </summary>
		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
		}
	}
}

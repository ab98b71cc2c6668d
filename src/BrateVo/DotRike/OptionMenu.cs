/*
 * Defines a polymorphic family of option-menu records that a record serializer reads and writes by
 * field index. The abstract base holds the shared Title, and each subclass fixes its Discriminator
 * to one OptionMenuType value. New turns such a value back into an empty instance, which a caller
 * then fills through IRecordAccessor.Set. Each type's static constructor registers its field
 * layout with TypeRepository: the base lists its subclasses, and each subclass supplies a factory
 * lambda and its discriminator as an int. Field index 0 is Title everywhere, and
 * OptionMenuHowToPlay adds Items at index 1.
 */
using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike {
	/// <summary>
	/// The PolymorphicBaseType attributes name the same thirteen subclasses as the derivedTypes
	/// array in the static constructor. They also match the cases in New, so a subclass added to
	/// one list needs the same entry in the others.
	/// </summary>
	[DataContract]
	[PolymorphicBaseType(typeof(OptionMenuHideAdBanner))]
	[PolymorphicBaseType(typeof(OptionMenuSoundSetting))]
	[PolymorphicBaseType(typeof(OptionMenuSocialSignin))]
	[PolymorphicBaseType(typeof(OptionMenuPushNotification))]
	[PolymorphicBaseType(typeof(OptionMenuSupport))]
	[PolymorphicBaseType(typeof(OptionMenuCredit))]
	[PolymorphicBaseType(typeof(OptionMenuOpening))]
	[PolymorphicBaseType(typeof(OptionMenuEnding))]
	[PolymorphicBaseType(typeof(OptionMenuSelectLanguage))]
	[PolymorphicBaseType(typeof(OptionMenuRestore))]
	[PolymorphicBaseType(typeof(OptionMenuEveryplay))]
	[PolymorphicBaseType(typeof(OptionMenuOpenUrl))]
	[PolymorphicBaseType(typeof(OptionMenuHowToPlay))]
	public abstract class OptionMenu : IRecordAccessor, IRecordNumberAccessor {
		/// <summary>
		/// The base returns default(OptionMenuType). Each subclass shown overrides it with its own
		/// member, which is the value New switches on to rebuild that subclass.
		/// </summary>
		public virtual OptionMenuType Discriminator { get { return default(OptionMenuType); } }
		/// <summary>
		/// Order 0 matches the index 0 used for Title in the registered field list and in Get and
		/// Set.
		/// </summary>
		[DataMember(Order = 0)]
		public string Title { get; set; }

		public OptionMenu(
			string title = null) {
			this.Title = title;
		}
		/// <summary>
		/// Maps a discriminator to a fresh instance with every field null; for example,
		/// OptionMenuType.Credit gives an OptionMenuCredit. A value with no case, such as an
		/// out-of-range int cast to the enum, falls to default and yields an OptionMenuHideAdBanner
		/// rather than throwing.
		/// </summary>
		public static OptionMenu New(OptionMenuType disc) {
			switch(disc) {
				case OptionMenuType.HideAdBanner:
					return new OptionMenuHideAdBanner();
				case OptionMenuType.SoundSetting:
					return new OptionMenuSoundSetting();
				case OptionMenuType.SocialSignin:
					return new OptionMenuSocialSignin();
				case OptionMenuType.PushNotification:
					return new OptionMenuPushNotification();
				case OptionMenuType.Support:
					return new OptionMenuSupport();
				case OptionMenuType.Credit:
					return new OptionMenuCredit();
				case OptionMenuType.Opening:
					return new OptionMenuOpening();
				case OptionMenuType.Ending:
					return new OptionMenuEnding();
				case OptionMenuType.SelectLanguage:
					return new OptionMenuSelectLanguage();
				case OptionMenuType.Restore:
					return new OptionMenuRestore();
				case OptionMenuType.Everyplay:
					return new OptionMenuEveryplay();
				case OptionMenuType.OpenUrl:
					return new OptionMenuOpenUrl();
				case OptionMenuType.HowToPlay:
					return new OptionMenuHowToPlay();
				default:
					return new OptionMenuHideAdBanner();
			}
		}

		/// <summary>
		/// Runs once before OptionMenu is first used. The typeof entries in the array do not run
		/// the subclasses' static constructors, so each subclass registers its own child info only
		/// when that subclass is first touched.
		/// </summary>
		static OptionMenu() {
			var type = typeof(OptionMenu);
			var derivedTypes = new[]{
				typeof(OptionMenuHideAdBanner),
				typeof(OptionMenuSoundSetting),
				typeof(OptionMenuSocialSignin),
				typeof(OptionMenuPushNotification),
				typeof(OptionMenuSupport),
				typeof(OptionMenuCredit),
				typeof(OptionMenuOpening),
				typeof(OptionMenuEnding),
				typeof(OptionMenuSelectLanguage),
				typeof(OptionMenuRestore),
				typeof(OptionMenuEveryplay),
				typeof(OptionMenuOpenUrl),
				typeof(OptionMenuHowToPlay)
			};
			// The field list holds only Title, the one field shared by every subclass.
			TypeRepository.Register(type, new MergedBaseTypeInfo(typeof(OptionMenu), new [] {
				new RecordFieldInfo(typeof(string), "title", 0, false)
			}, 397944041, derivedTypes, null));
		}
		/// <summary>
		/// Returns the field for a registered index; any index other than 0 returns null instead of
		/// throwing.
		/// </summary>
		object IRecordAccessor.Get(int index) {
			switch(index) {
				case 0:
					return Title;
			}
			return null;
		}
		/// <summary>
		/// The switch has no cases because no field is numeric, so every index yields
		/// default(Number).
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index) {
			switch(index) {
			}
			return default(Number);
		}
		/// <summary>
		/// Index 0 casts the value to string, so null is stored as is while a non-string object
		/// throws InvalidCastException. Any other index is ignored.
		/// </summary>
		void IRecordAccessor.Set(int index, object value) {
			switch(index) {
				case 0:
					Title = (string)value;
					break;
			}
		}
		/// <summary>
		/// Does nothing for any index, since there are no numeric fields to write.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(int index, Number value) {
			switch(index) {
			}
		}
	}
	/// <summary>
	/// New also returns this type as the fallback for a discriminator it does not recognize.
	/// </summary>
	[DataContract]
	public class OptionMenuHideAdBanner : OptionMenu, IRecordAccessor, IRecordNumberAccessor {
		public override OptionMenuType Discriminator { get { return OptionMenuType.HideAdBanner; } }

		/// <summary>
		/// Calls base() with no title and then assigns Title itself. This ends in the same state as
		/// passing the title to the base constructor.
		/// </summary>
		public OptionMenuHideAdBanner(
			string title = null) : base() {
			this.Title = title;
		}
		/// <summary>
		/// Registers this subclass with its own copy of the Title field entry, a parameterless
		/// factory lambda and its discriminator cast to int. That pairing lets a reader create the
		/// right subclass from a stored discriminator.
		/// </summary>
		static OptionMenuHideAdBanner() {
			var type = typeof(OptionMenuHideAdBanner);
			TypeRepository.Register(type, new MergedChildTypeInfo(typeof(OptionMenuHideAdBanner), new [] {
				new RecordFieldInfo(typeof(string), "title", 0, false)
			}, -1257226844, ()=>new OptionMenuHideAdBanner(), (int)OptionMenuType.HideAdBanner, null));
		}
		/// <summary>
		/// The subclass re-lists IRecordAccessor and IRecordNumberAccessor, so calls through those
		/// interfaces on this type reach these methods rather than the base class's. For Title they
		/// behave exactly as the base versions do.
		/// </summary>
		object IRecordAccessor.Get(int index) {
			switch(index) {
				case 0:
					return Title;
			}
			return null;
		}
		Number IRecordNumberAccessor.GetNumber(int index) {
			switch(index) {
			}
			return default(Number);
		}
		void IRecordAccessor.Set(int index, object value) {
			switch(index) {
				case 0:
					Title = (string)value;
					break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value) {
			switch(index) {
			}
		}
	}
	[DataContract]
	public class OptionMenuCredit : OptionMenu, IRecordAccessor, IRecordNumberAccessor {
		public override OptionMenuType Discriminator { get { return OptionMenuType.Credit; } }

		public OptionMenuCredit(
			string title = null) : base() {
			this.Title = title;
		}
		static OptionMenuCredit() {
			var type = typeof(OptionMenuCredit);
			TypeRepository.Register(type, new MergedChildTypeInfo(typeof(OptionMenuCredit), new [] {
				new RecordFieldInfo(typeof(string), "title", 0, false)
			}, 1587341682, ()=>new OptionMenuCredit(), (int)OptionMenuType.Credit, null));
		}
		object IRecordAccessor.Get(int index) {
			switch(index) {
				case 0:
					return Title;
			}
			return null;
		}
		Number IRecordNumberAccessor.GetNumber(int index) {
			switch(index) {
			}
			return default(Number);
		}
		void IRecordAccessor.Set(int index, object value) {
			switch(index) {
				case 0:
					Title = (string)value;
					break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value) {
			switch(index) {
			}
		}
	}
	[DataContract]
	public class OptionMenuEnding : OptionMenu, IRecordAccessor, IRecordNumberAccessor {
		public override OptionMenuType Discriminator { get { return OptionMenuType.Ending; } }

		public OptionMenuEnding(
			string title = null) : base() {
			this.Title = title;
		}
		static OptionMenuEnding() {
			var type = typeof(OptionMenuEnding);
			TypeRepository.Register(type, new MergedChildTypeInfo(typeof(OptionMenuEnding), new [] {
				new RecordFieldInfo(typeof(string), "title", 0, false)
			}, -589203864, ()=>new OptionMenuEnding(), (int)OptionMenuType.Ending, null));
		}
		object IRecordAccessor.Get(int index) {
			switch(index) {
				case 0:
					return Title;
			}
			return null;
		}
		Number IRecordNumberAccessor.GetNumber(int index) {
			switch(index) {
			}
			return default(Number);
		}
		void IRecordAccessor.Set(int index, object value) {
			switch(index) {
				case 0:
					Title = (string)value;
					break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value) {
			switch(index) {
			}
		}
	}
	[DataContract]
	public class OptionMenuEveryplay : OptionMenu, IRecordAccessor, IRecordNumberAccessor {
		public override OptionMenuType Discriminator { get { return OptionMenuType.Everyplay; } }

		public OptionMenuEveryplay(
			string title = null) : base() {
			this.Title = title;
		}
		static OptionMenuEveryplay() {
			var type = typeof(OptionMenuEveryplay);
			TypeRepository.Register(type, new MergedChildTypeInfo(typeof(OptionMenuEveryplay), new [] {
				new RecordFieldInfo(typeof(string), "title", 0, false)
			}, -1913996110, ()=>new OptionMenuEveryplay(), (int)OptionMenuType.Everyplay, null));
		}
		object IRecordAccessor.Get(int index) {
			switch(index) {
				case 0:
					return Title;
			}
			return null;
		}
		Number IRecordNumberAccessor.GetNumber(int index) {
			switch(index) {
			}
			return default(Number);
		}
		void IRecordAccessor.Set(int index, object value) {
			switch(index) {
				case 0:
					Title = (string)value;
					break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value) {
			switch(index) {
			}
		}
	}
	/// <summary>
	/// The only subclass here with a second field: its layout is Title at index 0 and Items at
	/// index 1.
	/// </summary>
	[DataContract]
	public class OptionMenuHowToPlay : OptionMenu, IRecordAccessor, IRecordNumberAccessor {
		public override OptionMenuType Discriminator { get { return OptionMenuType.HowToPlay; } }
		[DataMember(Order = 1)]
		public DocumentItem[] Items { get; set; }

		public OptionMenuHowToPlay(
			string title = null,
			DocumentItem[] items = null) : base() {
			this.Title = title;
			this.Items = items;
		}
		static OptionMenuHowToPlay() {
			var type = typeof(OptionMenuHowToPlay);
			// Both entries keep their indexes in step with the DataMember orders and with the Get
			// and Set cases below.
			TypeRepository.Register(type, new MergedChildTypeInfo(typeof(OptionMenuHowToPlay), new [] {
				new RecordFieldInfo(typeof(string), "title", 0, false),
				new RecordFieldInfo(typeof(DocumentItem[]), "items", 1, false)
			}, 1051880296, ()=>new OptionMenuHowToPlay(), (int)OptionMenuType.HowToPlay, null));
		}
		object IRecordAccessor.Get(int index) {
			switch(index) {
				case 0:
					return Title;
				case 1:
					return Items;
			}
			return null;
		}
		Number IRecordNumberAccessor.GetNumber(int index) {
			switch(index) {
			}
			return default(Number);
		}
		/// <summary>
		/// Index 1 casts to DocumentItem[], so null clears Items and any other type throws
		/// InvalidCastException; indexes other than 0 and 1 are ignored.
		/// </summary>
		void IRecordAccessor.Set(int index, object value) {
			switch(index) {
				case 0:
					Title = (string)value;
					break;
				case 1:
					Items = (DocumentItem[])value;
					break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value) {
			switch(index) {
			}
		}
	}
	[DataContract]
	public class OptionMenuOpening : OptionMenu, IRecordAccessor, IRecordNumberAccessor {
		public override OptionMenuType Discriminator { get { return OptionMenuType.Opening; } }

		public OptionMenuOpening(
			string title = null) : base() {
			this.Title = title;
		}
		static OptionMenuOpening() {
			var type = typeof(OptionMenuOpening);
			TypeRepository.Register(type, new MergedChildTypeInfo(typeof(OptionMenuOpening), new [] {
				new RecordFieldInfo(typeof(string), "title", 0, false)
			}, 657110817, ()=>new OptionMenuOpening(), (int)OptionMenuType.Opening, null));
		}
		object IRecordAccessor.Get(int index) {
			switch(index) {
				case 0:
					return Title;
			}
			return null;
		}
		Number IRecordNumberAccessor.GetNumber(int index) {
			switch(index) {
			}
			return default(Number);
		}
		void IRecordAccessor.Set(int index, object value) {
			switch(index) {
				case 0:
					Title = (string)value;
					break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value) {
			switch(index) {
			}
		}
	}
}

/*
 * Holds a single message line in a drama as an indexed record: a voice name, an optional font
 * size, wait time and anchor, and the message text. The field indexes 0 to 4 in the registration
 * match the Get and Set switches. The Number accessors cover only indexes 1 to 3, because the two
 * strings have no numeric form. The enums FontSize and DramaMessageAnchor travel as nullable ints,
 * and WaitDuration travels as a nullable double. This type has no repository dependency.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Drama;

namespace BrateVo.DotRike
{
    public partial class DramaMessage : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// VoiceName
        /// </summary>
		public string VoiceName { get; set; }
        /// <summary>
        /// FontSize
        /// </summary>
		public FontSizeType? FontSize { get; set; }
        /// <summary>
        /// WaitDuration
        /// </summary>
		public double? WaitDuration { get; set; }
        /// <summary>
        /// Anchor
        /// </summary>
		public DramaMessageAnchor? DramaMessageAnchor { get; set; }
        /// <summary>
        /// Message
        /// </summary>
		public string Message { get; set; }
		
        /// <summary>
        /// Every argument defaults to null, so the registered factory yields an instance with all
        /// five values null.
        /// </summary>
        public DramaMessage(string voiceName = default, FontSizeType? fontSize = default, double? waitDuration = default, DramaMessageAnchor? dramaMessageAnchor = default, string message = default)
        {
			VoiceName = voiceName;
			FontSize = fontSize;
			WaitDuration = waitDuration;
			DramaMessageAnchor = dramaMessageAnchor;
			Message = message;
        }

		#region Reflectional Behavior
        static DramaMessage()
		{
			// The registered name is drama_message_anchor, which matches the property rather than
			// the Anchor label in its summary.
			TypeRepository.Register(typeof(DramaMessage),
				new ComplexTypeInfo(typeof(DramaMessage),
										  new[] {
										  new RecordFieldInfo(typeof(string), "voice_name", 0, false),
										  new RecordFieldInfo(typeof(FontSizeType?), "font_size", 1, true),
										  new RecordFieldInfo(typeof(double?), "wait_duration", 2, true),
										  new RecordFieldInfo(typeof(DramaMessageAnchor?), "drama_message_anchor", 3, true),
										  new RecordFieldInfo(typeof(string), "message", 4, false)
										  },
										  -1153871010, () => new DramaMessage(), null
							));

		}
		
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return VoiceName;
				case 1: return FontSize;
				case 2: return WaitDuration;
				case 3: return DramaMessageAnchor;
				case 4: return Message;
				default: return null;
			}
		}
		/// <summary>
		/// Indexes 0 and 4 are strings, so they fall to default along with any unknown index.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				// The enum is converted to int? first, so a null FontSize stays null and a set
				// value becomes its integer code.
				case 1: return (int?)FontSize;
				case 2: return WaitDuration;
				case 3: return (int?)DramaMessageAnchor;
				default: return default;
			}
		}
		
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: VoiceName = (string)value; break;
				case 1: FontSize = (FontSizeType?)value; break;
				case 2: WaitDuration = (double?)value; break;
				case 3: DramaMessageAnchor = (DramaMessageAnchor?)value; break;
				case 4: Message = (string)value; break;
			}
		}
		/// <summary>
		/// Writes to indexes 0 and 4 are ignored here; the strings can only be set through
		/// IRecordAccessor.Set.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				// Mirrors GetNumber: the Number becomes int? and then the enum, so an integer with
				// no matching enum member is still stored as that value.
				case 1: FontSize = (FontSizeType?)(int?)value; break;
				case 2: WaitDuration = (double?)value; break;
				case 3: DramaMessageAnchor = (DramaMessageAnchor?)(int?)value; break;
			}
		}
		#endregion

		#region ManyToOneRelation
		#endregion
		
    }
}

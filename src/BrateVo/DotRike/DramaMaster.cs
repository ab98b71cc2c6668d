/*
 * Holds a drama master record, made of an integer Id, a Title and an array of Drama, and exposes
 * it by field index to generic readers and writers. Only Id has a numeric form, so the Number
 * accessors act on index 0 alone. The explicit IIdentifiable.Id turns the int Id into an Identity
 * with ToIdentity for callers that use that interface. SetRepository stores the repository and
 * passes it on to Dramas when that array is present.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public partial class DramaMaster : IRecordAccessor, IRecordNumberAccessor, WelneLio.Inventories.IIdentifiable, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;
        
        /// <summary>
        /// Id
        /// </summary>
		public int Id { get; set; }
        /// <summary>
        /// Title
        /// </summary>
		public string Title { get; set; }
        /// <summary>
        /// Dramas
        /// </summary>
		public Drama[] Dramas { get; set; }
		
        /// <summary>
        /// With no arguments, as the registered factory calls it, Id is 0 and Title and Dramas are
        /// null.
        /// </summary>
        public DramaMaster(int id = default, string title = default, Drama[] dramas = default)
        {
			Id = id;
			Title = title;
			Dramas = dramas;
        }

		#region Reflectional Behavior
        static DramaMaster()
		{
			TypeRepository.Register(typeof(DramaMaster),
				new ComplexTypeInfo(typeof(DramaMaster),
										  new[] {
										  new RecordFieldInfo(typeof(int), "id", 0, true),
										  new RecordFieldInfo(typeof(string), "title", 1, false),
										  new RecordFieldInfo(typeof(Drama[]), "dramas", 2, false)
										  },
										  1056304248, () => new DramaMaster(), null
							));

		}
		
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				// Index 0 reads and writes the int Id, not the interface's Identity.
				case 0: return this.Id;
				case 1: return Title;
				case 2: return Dramas;
				default: return null;
			}
		}
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return this.Id;
				default: return default;
			}
		}
		
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				// Unboxing null into Id throws, while Title and Dramas accept null; a value of the
				// wrong type throws InvalidCastException.
				case 0: this.Id = (int)value; break;
				case 1: Title = (string)value; break;
				case 2: Dramas = (Drama[])value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: this.Id = (int)value; break;
			}
		}
		#endregion

		#region WelneLio.Inventories.IIdentifiable
        /// <summary>
        /// Computed on each access, so it follows any later change to Id.
        /// </summary>
        WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id => this.Id.ToIdentity();
        #endregion
        #region ManyToOneRelation
        MasterRepository MasterRepository => _masters;
        
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			// A null Dramas is skipped, so a master without dramas still keeps the repository in
			// _masters.
			Dramas?.SetRepository(repository);
		}
		#endregion
    }
}

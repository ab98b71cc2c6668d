/*
 * Holds one row of a level table: an id, a level, an attack base value, an exp amount and a memo,
 * each readable and writable by index. The static constructor registers the five fields in that
 * order, flagging the four ints true and memo false. GetNumber and SetNumber cover exactly the
 * true-flagged indices 0 to 3. The explicit IIdentifiable.Id turns the int Id into an Identity.
 */
using System;

using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

using WelneLio.Inventories;


namespace BrateVo.DotRike
{
	/// <summary>
	/// BrateVo.DotRike.PlayerExpMaster
	/// </summary>
	public class PlayerExpMaster
		: IRecordAccessor
		, IRecordNumberAccessor
		, IIdentifiable
	{
		/// <summary>
		/// id
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// level
		/// </summary>
		public int Level { get; set; }

		/// <summary>
		/// attack_base_value
		/// </summary>
		public int AttackBaseValue { get; set; }

		/// <summary>
		/// exp
		/// </summary>
		public int Exp { get; set; }

		/// <summary>
		/// memo
		/// </summary>
		public string Memo { get; set; }



		#region constructors

		/// <summary>
		/// BrateVo.DotRike.PlayerExpMaster constructor
		///	Playerの経験値テーブルリスト
		/// </summary>
		/// <param name="id">id</param>
		/// <param name="level">level</param>
		/// <param name="attackBaseValue">attack_base_value</param>
		/// <param name="exp">exp</param>
		/// <param name="memo">memo</param>
		public PlayerExpMaster(
		    int id = default(int),
		    int level = default(int),
		    int attackBaseValue = default(int),
		    int exp = default(int),
		    string memo = default(string) )
		{
			// Arguments left out default to 0 and null, which is also what the registered factory
			// produces.
			this.Id = id;
			this.Level = level;
			this.AttackBaseValue = attackBaseValue;
			this.Exp = exp;
			this.Memo = memo;
		}
		#endregion

		#region type registration

		/// <summary>
		/// static constructor
		/// </summary>
		static PlayerExpMaster()
		{
			var type = typeof( PlayerExpMaster);

			
			// These indices must stay in step with the four switches below; index 4 is only
			// reachable through Get and Set.
			var rec = new ComplexTypeInfo( typeof( PlayerExpMaster),
				new RecordFieldInfo[]
				{
					new RecordFieldInfo( typeof( int),"id", 0, true),
					new RecordFieldInfo( typeof( int),"level", 1, true),
					new RecordFieldInfo( typeof( int),"attack_base_value", 2, true),
					new RecordFieldInfo( typeof( int),"exp", 3, true),
					new RecordFieldInfo( typeof( string),"memo", 4, false)
				},
				1803125805,
				() => new PlayerExpMaster()
			);
			TypeRepository.Register( type, rec);
		}
		#endregion

		#region accessors

		object IRecordAccessor.Get( int index)
		{
			switch( index)
			{
				case 0: return this.Id;
				case 1: return this.Level;
				case 2: return this.AttackBaseValue;
				case 3: return this.Exp;
				case 4: return this.Memo;
			}
			// Indices outside 0 to 4 yield null.
			return null;
		}


		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch( index)
			{
				case 0: return Id;
				case 1: return Level;
				case 2: return AttackBaseValue;
				case 3: return Exp;
			}
			// Index 4 and any unknown index fall through to here.
			return default(Number);
		}


		void IRecordAccessor.Set( int index, object value)
		{
			switch( index)
			{
				// Unboxing requires a boxed int: a boxed long or short throws
				// InvalidCastException, and null throws NullReferenceException.
				case 0: this.Id = (int)value; break;
				case 1: this.Level = (int)value; break;
				case 2: this.AttackBaseValue = (int)value; break;
				case 3: this.Exp = (int)value; break;
				case 4: this.Memo = (string)value; break;
			}
		}


		void IRecordNumberAccessor.SetNumber( int index, Number value)
		{
			switch( index)
			{
				// Uses the explicit Number-to-int conversion; memo at index 4 cannot be set this
				// way.
				case 0: this.Id = (int)value; break;
				case 1: this.Level = (int)value; break;
				case 2: this.AttackBaseValue = (int)value; break;
				case 3: this.Exp = (int)value; break;
			}
		}
		#endregion

		/// <summary>
		/// Kept explicit so the public Id stays an int, while IIdentifiable callers see an
		/// Identity.
		/// </summary>
		Identity IIdentifiable.Id { get { return this.Id.ToIdentity(); } }
	}

}

/*
 * Turns values of four game enums into an Identity by widening the enum's numeric value to long.
 * Each enum also has a nullable overload that falls back to a parameterless Identity when it holds
 * no value.
 */
using WelneLio.Inventories;
using BrateVo.DotRike;

namespace WelneLio.Inventories
{
	public static class ToIdentityExtensions
	{
		public static Identity ToIdentity (this AbilityType id)
		{
			return new Identity ((long) id);
		}


        public static Identity ToIdentity(this AbilityType? id)
        {
            // GetValueOrDefault is only reached once HasValue is true, so it yields the held
            // value. A null input never reaches the cast and gets new Identity() instead.
            return (id.HasValue) ? ToIdentity(id.GetValueOrDefault()) : new Identity();
        }





        public static Identity ToIdentity (this ItemCategoryType id)
		{
			return new Identity ((long) id);
		}


        public static Identity ToIdentity(this ItemCategoryType? id)
        {
            return (id.HasValue) ? ToIdentity(id.GetValueOrDefault()) : new Identity();
        }





        public static Identity ToIdentity (this LanguageCode id)
		{
			return new Identity ((long) id);
		}


        public static Identity ToIdentity(this LanguageCode? id)
        {
            return (id.HasValue) ? ToIdentity(id.GetValueOrDefault()) : new Identity();
        }





        public static Identity ToIdentity (this SkillType id)
		{
			return new Identity ((long) id);
		}


        public static Identity ToIdentity(this SkillType? id)
        {
            return (id.HasValue) ? ToIdentity(id.GetValueOrDefault()) : new Identity();
        }


    }
}

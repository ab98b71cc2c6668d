using WelneLio.Inventories;

namespace GeneratedCommon.CommonTypes {
	/// <summary>オブジェクトを一意に識別するID生成器を表します。</summary>
	public interface IIdentityGenerator {
		/// <summary>一意の識別子を生成します。</summary>
		/// <returns>一意の識別子。</returns>
		Identity Generate();
	}
	
	/// <summary>オブジェクトを一意に識別するID生成器を表します。</summary>
	public interface IIdentityGenerator<T> {
		/// <summary>値を生成します。</summary>
		/// <returns>一意になるように生成された値。</returns>
		T Generate();
	}
}

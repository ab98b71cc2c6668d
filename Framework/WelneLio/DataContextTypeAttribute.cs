/*
 * Declares which view-model type a view shows, either by the attribute or through
 * IDataContextType. It also gives drama-playing views access to their data bag.
 */
using System;

namespace WelneLio
{
	/// <summary>ビュー (MonoBehaviour) が表示するビューモデルの型。DialogGroup や ListView はこれでモデルからビューを選びます。</summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class DataContextTypeAttribute : Attribute
	{
		public DataContextTypeAttribute(Type dataContextType) => DataContextType = dataContextType;

		public Type DataContextType { get; }
	}

	/// <summary>ビューが表示するビューモデルの型 (DataContextTypeAttribute と同じ型を返します)。</summary>
	public interface IDataContextType
	{
		Type DataContextType { get; }
	}

	/// <summary>ドラマを再生するビュー。データバッグから DramaManager を取り出して再生します (DramaConsumerExtensions.PlayDrama)。</summary>
	public interface IDramaConsumer
	{
		T GetDataBagValue<T>();
	}
}

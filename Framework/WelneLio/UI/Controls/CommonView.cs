/*
 * Declares base types and marker interfaces for clickable and composed views. CommonView exposes
 * its click subject only as an observable, so subclasses raise Click while outside code just
 * subscribes; IViewResult lets list code read a result from a clicked item view.
 */
using System;
using System.Reactive.Subjects;

namespace WelneLio.UI.Controls
{
	/// <summary>押せるビューの基底。押されたら _Click に自分を流します (Click で購読できます)。</summary>
	public abstract class CommonView : FrameworkElement
	{
		protected readonly ISubject<CommonView> _Click = new Subject<CommonView>();

		public IObservable<CommonView> Click => _Click;
	}

	/// <summary>触れる (トグルなどの) ビューの基底。</summary>
	public abstract class CommonTangibleView : CommonView
	{
	}

	/// <summary>非同期に作られる部品の基底。</summary>
	public abstract class AsyncFrameworkElement : FrameworkElement
	{
	}

	/// <summary>子のビューで組み立てたビューの印。</summary>
	public interface IComposite
	{
	}

	/// <summary>リストの項目ビューが押されたときに返す値 (ListView.SubscribeResult)。</summary>
	public interface IViewResult<out T>
	{
		T Result { get; }
	}

	/// <summary>トグルの中身の印。</summary>
	public interface IToggleContent
	{
	}
}

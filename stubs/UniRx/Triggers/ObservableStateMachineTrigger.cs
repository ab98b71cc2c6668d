// Stand-in for UniRx (namespace UniRx.Triggers): ObservableStateMachineTrigger, the Animator's state enter and exit
// events as observables, over System.Reactive. Not UniRx's code; only what the project calls.
using System;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx.Triggers
{
	public class ObservableStateMachineTrigger : StateMachineBehaviour
	{
		public class OnStateInfo
		{
			public OnStateInfo(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
			{
				Animator = animator;
				StateInfo = stateInfo;
				LayerIndex = layerIndex;
			}

			public Animator Animator { get; }
			public AnimatorStateInfo StateInfo { get; }
			public int LayerIndex { get; }
		}

		readonly Subject<OnStateInfo> _onStateEnter = new Subject<OnStateInfo>();
		readonly Subject<OnStateInfo> _onStateExit = new Subject<OnStateInfo>();

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) =>
			_onStateEnter.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) =>
			_onStateExit.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));

		public IObservable<OnStateInfo> OnStateEnterAsObservable() => _onStateEnter;

		public IObservable<OnStateInfo> OnStateExitAsObservable() => _onStateExit;
	}
}

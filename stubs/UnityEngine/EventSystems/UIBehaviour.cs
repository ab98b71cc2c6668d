// Stand-in for Unity UI (UnityEngine.EventSystems): UIBehaviour, the base of every UI component. Not Unity's code.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// A MonoBehaviour whose lifecycle messages are virtual, so that UI components can override them. The player loop
	/// finds these methods by name, as it does on any MonoBehaviour.
	/// </summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		protected virtual void OnTransformParentChanged()
		{
		}

		public virtual bool IsActive() => isActiveAndEnabled;
	}
}

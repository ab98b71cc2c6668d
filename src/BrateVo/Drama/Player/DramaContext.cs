/*
 * Holds the running state of one drama in one scene: a name-indexed registry of elements under a
 * root panel sized to the scene, and a cursor over the drama's procedures. NextProcedure advances
 * the cursor. PushProcedure and PopProcedure jump to a named procedure and later resume where the
 * cursor was, like a call stack.
 */
using System.Collections.Generic;
using System.Linq;
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
	internal partial class DramaContext
	{
		public Drama Drama { get; }
		public Scene Scene { get; }
		public Panel Root { get; }
		public bool IsExitRequested { get; set; }
		public string SelectedProcedureName { get; set; }

		private Dictionary<string, Element> _elements = new Dictionary<string, Element>();
		private Procedure[] _procedures;
		private int _nextProceduresIndex;
		private Stack<int> _procedureStark = new Stack<int>();

		public DramaContext(Drama drama, Scene scene)
		{
			Drama = drama;
			Scene = scene;
			Root = new Panel() { Size = Scene.Size };
			Scene.Element = Root;
			_procedures = Drama.Procedures.ToArray();
			_nextProceduresIndex = 0;
		}

		public T AddElement<T>(string name) where T : Element, new()
		{
			return AddElement<T>(Root, name);
		}

		public T AddElement<T>(Panel parent, string name) where T : Element, new()
		{
			var e = new T();
			// Dictionary.Add throws on a name that is already registered, before the element is
			// added to the parent.
			_elements.Add(name, e);
			parent.Children.Add(e);
			return e;
		}

		public bool RemoveElement(string name)
		{
			var e = GetElement<Element>(name);
			// The parent is the registered panel that holds the element, falling back to Root.
			return RemoveElement(_elements.Values.OfType<Panel>().FirstOrDefault(x => x.Children.Contains(e)) ?? Root, name);
		}

		public bool RemoveElement(Panel parent, string name)
		{
			var e = GetElement<Element>(name);
			if (e is null || !parent.Children.Contains(e)) {
				return false;
			}

			parent.Children.Remove(e);
			_elements.Remove(name);

			// Removing a panel also unregisters its registered children, recursively.
			if (e is Panel panel) {
				var childNames = _elements
					.Where(x => panel.Children.Contains(x.Value))
					.Select(x => x.Key)
					.ToArray();
				foreach (var childName in childNames) {
					RemoveElement(panel, childName);
				}
			}
			return true;
		}

		public void ClearElements()
		{
			Root.Children.Clear();
			_elements.Clear();
		}

		public Procedure NextProcedure()
		{
			if (IsExitRequested || _nextProceduresIndex >= _procedures.Length) {
				return null;
			}
			else {
				return _procedures[_nextProceduresIndex++];
			}
		}

		public void PushProcedure(string name)
		{
			var res = Drama.Procedures.Select((x, i) => new { Procedure = x, Index = i }).FirstOrDefault(x => x.Procedure.Name == name);
			if (res == null) {
				throw new System.ArgumentException($"Drama Procedure \"{name}\" is not found.", nameof(name));
			}
			// With procedures A, B, C and A already returned, the cursor is 1; pushing "C" saves 1
			// and sets 2, so C runs next and a later pop makes B next.
			_procedureStark.Push(_nextProceduresIndex);
			_nextProceduresIndex = res.Index;
		}

		public void PopProcedure()
		{
			_nextProceduresIndex = _procedureStark.Pop();
		}
	}
}

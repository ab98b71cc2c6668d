// Stand-in for Unity UI (UnityEngine.UI): mesh effects and the vertex lists they work on. Nothing is drawn, so no
// mesh is ever rebuilt by the engine, but a VertexHelper keeps a real vertex list and a Mesh keeps what is filled
// into it, so that the effects' arithmetic runs. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public interface IMeshModifier
	{
		void ModifyMesh(Mesh mesh);
		void ModifyMesh(VertexHelper verts);
	}

	/// <summary>A component that changes the mesh of the <see cref="Graphic"/> on its object.</summary>
	public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
	{
		Graphic _graphic;

		protected Graphic graphic
		{
			get
			{
				if (_graphic == null)
					_graphic = GetComponent<Graphic>();
				return _graphic;
			}
		}

		public virtual void ModifyMesh(Mesh mesh)
		{
			using (var vh = new VertexHelper(mesh))
			{
				ModifyMesh(vh);
				vh.FillMesh(mesh);
			}
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}

	/// <summary>A UI mesh being built: vertices and the triangle indices into them.</summary>
	public class VertexHelper : IDisposable
	{
		/// <summary>What each Mesh holds (the stand-in's Mesh has no storage of its own).</summary>
		static readonly ConditionalWeakTable<Mesh, VertexHelper> Meshes = new ConditionalWeakTable<Mesh, VertexHelper>();

		readonly List<UIVertex> _vertices = new List<UIVertex>();
		readonly List<int> _indices = new List<int>();

		public VertexHelper()
		{
		}

		public VertexHelper(Mesh m)
		{
			if (m != null && Meshes.TryGetValue(m, out var stored))
			{
				_vertices.AddRange(stored._vertices);
				_indices.AddRange(stored._indices);
			}
		}

		public int currentVertCount => _vertices.Count;

		public void Clear()
		{
			_vertices.Clear();
			_indices.Clear();
		}

		/// <summary>The triangles as a list of three vertices each.</summary>
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (var index in _indices)
				stream.Add(_vertices[index]);
		}

		/// <summary>Adds triangles given as a list of three vertices each.</summary>
		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			if (verts == null)
				return;
			var start = _vertices.Count;
			_vertices.AddRange(verts);
			for (var i = 0; i < verts.Count; i++)
				_indices.Add(start + i);
		}

		public void FillMesh(Mesh mesh)
		{
			var stored = new VertexHelper();
			stored._vertices.AddRange(_vertices);
			stored._indices.AddRange(_indices);
			Meshes.Remove(mesh);
			Meshes.Add(mesh, stored);
		}

		public void Dispose() => Clear();
	}
}

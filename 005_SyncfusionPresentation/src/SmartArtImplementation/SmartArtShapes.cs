/*
 * Ordered collection of the shapes belonging to one SmartArt node, read through `ISmartArtShapes`.
 * `Add` accepts only concrete `SmartArtShape` objects, while enumeration and `Contains` work on
 * the interface.
 */
using System;
using System.Collections.Generic;

namespace Syncfusion.Presentation.SmartArtImplementation
{
	internal class SmartArtShapes : ISmartArtShapes, IEnumerable<ISmartArtShape>, System.Collections.IEnumerable
	{
		private List<ISmartArtShape> _list;

		private ISmartArtNode _parent;

		/// <summary>
		/// Returns null for an index at or past `Count`, so an empty collection yields null for
		/// every non-negative index.
		/// </summary>
		public ISmartArtShape this[int index]
		{
			get
			{
				return (_list.Count == 0 || index >= _list.Count) ? null : _list[index];
			}
		}

		internal bool Contains(ISmartArtShape smartArtShape)
		{
			return _list.Contains(smartArtShape);
		}

		internal void Add(SmartArtShape smartArtShape)
		{
			_list.Add(smartArtShape);
		}

		public IEnumerator<ISmartArtShape> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		internal SmartArtShapes(ISmartArtNode parent)
		{
			_parent = parent;
			_list = new List<ISmartArtShape>();
		}
	}
}

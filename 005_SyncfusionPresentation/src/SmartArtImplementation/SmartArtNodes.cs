/*
 * Ordered collection of SmartArt nodes with an owner object, exposed read-only through
 * `ISmartArtNodes`. Nodes are added internally and enumerate in insertion order.
 */
using System;
using System.Collections.Generic;

namespace Syncfusion.Presentation.SmartArtImplementation
{
	internal class SmartArtNodes : ISmartArtNodes, IEnumerable<ISmartArtNode>, System.Collections.IEnumerable
	{
		private List<ISmartArtNode> _list;

		private object _parent;

		internal object Parent => _parent;

		internal SmartArtNodes(object parent)
		{
			_parent = parent;
			_list = new List<ISmartArtNode>();
		}

		public int IndexOf(ISmartArtNode node)
		{
			return _list.IndexOf(node);
		}

		/// <summary>
		/// Returns null for an index at or past `Count`, including every index on an empty list,
		/// instead of throwing.
		/// </summary>
		public ISmartArtNode this[int index] => (_list.Count == 0 || index >= _list.Count) ? null : _list[index];

		public IEnumerator<ISmartArtNode> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		internal void Add(SmartArtNode smartArtNode)
		{
			_list.Add(smartArtNode);
		}

		/// <summary>
		/// The cast to `SmartArtNode` holds because `Add` only accepts that type.
		/// </summary>
		internal void Close()
		{
			_parent = null;
			foreach (SmartArtNode item in _list)
			{
				item.Close();
			}
		}
	}
}

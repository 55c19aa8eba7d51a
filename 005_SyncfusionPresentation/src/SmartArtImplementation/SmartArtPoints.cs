/*
 * Stores a `DataModel`'s SmartArt points keyed by `Guid`. Lookup works by id, by position in
 * enumeration order, or by the id of the element a node-type point refers to. `Close` closes each
 * point and empties the store.
 */
using System;
using System.Collections.Generic;

namespace Syncfusion.Presentation.SmartArtImplementation
{
	internal class SmartArtPoints
	{
		private DataModel _dataModel;
		private Dictionary<Guid, SmartArtPoint> _list;

		/// <summary>
		/// A position index copies every key into a new array on each call, so it costs O(n).
		/// Out-of-range indexes return null.
		/// </summary>
		internal SmartArtPoint this[int index]
		{
			get
			{
				if (index < 0 || index >= _list.Count)
				{
					return null;
				}
				var SmartArtPointKeys = new Guid[_list.Count];
				_list.Keys.CopyTo(SmartArtPointKeys, 0);
				return _list[SmartArtPointKeys[index]];
			}
		}

		/// <summary>
		/// Unlike the position indexer, an unknown id throws `KeyNotFoundException` instead of
		/// returning null.
		/// </summary>
		internal SmartArtPoint this[Guid id]
		{
			get
			{
				return _list[id];
			}
		}

		internal void Add(Guid id, SmartArtPoint smartArtPoint)
		{
			_list.Add(id, smartArtPoint);
		}

		/// <summary>
		/// Linear scan that matches only node-type points whose `ModelId` equals `elementId`. It
		/// returns the first match, or null when none matches or the store is empty.
		/// </summary>
		internal SmartArtPoint GetPointByElementId(Guid elementId)
		{
			foreach (KeyValuePair<Guid, SmartArtPoint> pair in _list)
			{
				SmartArtPoint pPoint = pair.Value;

				if ((int)pPoint.Type == (int)DataModelType.Node)
				{
					if (pPoint.ModelId == elementId)
						return pPoint;
				}
			}
			return null;
		}

		/// <summary>
		/// Snapshot copy, so changes to the returned list leave the store untouched.
		/// </summary>
		internal List<SmartArtPoint> GetPointList()
		{
			var SmartArtPointValues = new SmartArtPoint[_list.Count];
			_list.Values.CopyTo(SmartArtPointValues, 0);
			List<SmartArtPoint> list = new List<SmartArtPoint>(SmartArtPointValues);
			return list;
		}

		internal void Close()
		{
			_dataModel = null;
			foreach (var item in _list)
			{
				item.Value.Close();
			}
			_list.Clear();
		}

		internal SmartArtPoints(DataModel dataModel)
		{
			_dataModel = dataModel;
			_list = new Dictionary<Guid, SmartArtPoint>();
		}
	}
}

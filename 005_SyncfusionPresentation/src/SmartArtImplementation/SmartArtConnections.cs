/*
 * Holds a `DataModel`'s SmartArt connections keyed by `Guid`. `Add` throws `ArgumentException` on
 * a duplicate id, because it uses `Dictionary.Add`.
 */
using System;
using System.Collections.Generic;

namespace Syncfusion.Presentation.SmartArtImplementation
{
	[System.Reflection.DefaultMember("Item")]
	internal class SmartArtConnections
	{
		private DataModel _dataModel;
		private Dictionary<Guid, SmartArtConnection> _list;

		internal SmartArtConnections(DataModel dataModel)
		{
			_dataModel = dataModel;
			_list = new Dictionary<Guid, SmartArtConnection>();
		}

		internal Dictionary<Guid, SmartArtConnection> Dictionary
		{
			get
			{
				return _list;
			}
		}

		internal void Add(Guid id, SmartArtConnection connection)
		{
			_list.Add(id, connection);
		}

		/// <summary>
		/// Returns a new list, so callers can change it without touching the stored dictionary.
		/// </summary>
		internal List<SmartArtConnection> GetConnectionList()
		{
			var SmartArtConnectionList = new SmartArtConnection[_list.Count];
			_list.Values.CopyTo(SmartArtConnectionList, 0);
			List<SmartArtConnection> list = new List<SmartArtConnection>(SmartArtConnectionList);
			return list;
		}

		/// <summary>
		/// Closes every connection before clearing, so none stays reachable after the collection is
		/// closed.
		/// </summary>
		internal void Close()
		{
			_dataModel = null;
			foreach (var item in _list)
			{
				item.Value.Close();
			}
			_list.Clear();
		}
	}
}

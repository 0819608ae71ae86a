// Stand-in for the Google2u runtime (Google2u): the base classes of the generated tables. Where Unity
// would deserialize a table component's rows, the stand-in reads them when the component wakes, from
// Resources/Google2u/<TableClass>.tsv: the first line names the columns, then one line a row, cells split
// by tabs, the first cell the row id. Each row's cells go to the table's own AddRowGeneric, after Clear.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Google2u
{
	public interface IGoogle2uRow { }
	public interface IGoogle2uDB { }

	public abstract class Google2uComponentBase : MonoBehaviour
	{
		static readonly HashSet<string> missing = new HashSet<string>();

		public abstract void AddRowGeneric(List<string> input);
		public abstract void Clear();

		void Awake()
		{
			Clear();
			string table = GetType().Name;
			var file = (TextAsset)Resources.Load("Google2u/" + table, typeof(TextAsset));
			if (file == null)
			{
				if (missing.Add(table)) Debug.LogWarning("Google2u: no Resources/Google2u/" + table + ".tsv; the table stays empty");
				return;
			}
			foreach (string line in file.text.Split('\n').Skip(1).Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0))
				AddRowGeneric(line.Split('\t').ToList());
		}
	}
}

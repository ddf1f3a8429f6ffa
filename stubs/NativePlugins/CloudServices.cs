// Stand-in for the Voxel Busters CloudServices: a key-value store kept in a file of "key=value" lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace VoxelBusters.NativePlugins
{
	public class CloudServices
	{
		/// <summary>Raised once, on the first use of the store, right after the file has been read.</summary>
		public static event Action<bool> KeyValueStoreDidInitialiseEvent;

		/// <summary>Host: the store's file (null keeps it in memory only).</summary>
		public static string StorePath { get; set; }

		Dictionary<string, double> values;

		Dictionary<string, double> Store()
		{
			if (values != null) return values;
			values = new Dictionary<string, double>();
			if (StorePath != null && File.Exists(StorePath))
				foreach (string line in File.ReadAllLines(StorePath))
				{
					int i = line.LastIndexOf('=');
					if (i > 0 && double.TryParse(line.Substring(i + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out double v))
						values[line.Substring(0, i)] = v;
				}
			KeyValueStoreDidInitialiseEvent?.Invoke(true);
			return values;
		}

		void Save()
		{
			if (StorePath != null)
				File.WriteAllLines(StorePath, values.Select(kv => kv.Key + "=" + kv.Value.ToString("R", CultureInfo.InvariantCulture)));
		}

		/// <summary>The value of the key, 0 when missing.</summary>
		public double GetDouble(string key) => Store().TryGetValue(key, out double v) ? v : 0;

		public void SetDouble(string key, double value)
		{
			Store()[key] = value;
			Save();
		}

		public void RemoveKey(string key)
		{
			if (Store().Remove(key)) Save();
		}
	}
}

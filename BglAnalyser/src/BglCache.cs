using System;
using System.Collections.Generic;
using System.IO;

namespace BglAnalyser
{
    /// <summary>
    /// Maps each scenery folder to its own cache file in the cache folder; the mapping is kept in
    /// a text file there, one "folder|cache file" line each.
    /// </summary>
    internal class BglCache
    {
        const string MapFile = "BglCache.map";
        string _workdir;
        Dictionary<string, string> _map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public BglCache(string workdir)
        {
            _workdir = workdir;
            string mapFile = Path.Combine(_workdir, MapFile);
            if (!File.Exists(mapFile))
                return;
            foreach (string line in File.ReadAllLines(mapFile))
            {
                int sep = line.LastIndexOf('|');
                if (sep > 0)
                    _map[line.Substring(0, sep)] = line.Substring(sep + 1);
            }
        }

        /// <summary>
        /// Returns the full path of the folder's cache file, giving an unmapped folder a new name.
        /// </summary>
        public string mapSceneryDir(string dir)
        {
            string cacheName;
            if (!_map.TryGetValue(dir, out cacheName))
            {
                int nr = _map.Count;
                do
                {
                    nr++;
                    cacheName = "scenery" + nr.ToString("D4") + ".bin";
                } while (_map.ContainsValue(cacheName) || File.Exists(Path.Combine(_workdir, cacheName)));
                _map.Add(dir, cacheName);
            }
            return Path.Combine(_workdir, cacheName);
        }

        public void save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> entry in _map)
                lines.Add(entry.Key + "|" + entry.Value);
            File.WriteAllLines(Path.Combine(_workdir, MapFile), lines.ToArray());
        }
    }
}

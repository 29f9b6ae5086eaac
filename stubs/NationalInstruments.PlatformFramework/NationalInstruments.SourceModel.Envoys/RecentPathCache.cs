// Stand-in for NationalInstruments.SourceModel.Envoys.RecentPathCache of the maker's source model assembly: the host's per-project recent paths, kept in memory.
using System.Collections.Generic;
using System.IO;

namespace NationalInstruments.SourceModel.Envoys
{
    /// <summary>
    /// Remembers recently used paths per project and key.
    /// </summary>
    public static class RecentPathCache
    {
        private static readonly Dictionary<(Project, string), string> _paths = new Dictionary<(Project, string), string>();

        /// <summary>Remembers the path for the project and key.</summary>
        public static void CacheRecentPath(Project project, string key, string path)
        {
            lock (_paths)
            {
                _paths[(project, key)] = path;
            }
        }

        /// <summary>Gets the path remembered for the project and key.</summary>
        public static bool TryGetRecentPath(Project project, string key, out string path)
        {
            lock (_paths)
            {
                return _paths.TryGetValue((project, key), out path);
            }
        }

        /// <summary>Forgets the path remembered for the project and key when it no longer exists.</summary>
        public static void TryRemoveNonExistentPath(Project project, string key)
        {
            lock (_paths)
            {
                if (_paths.TryGetValue((project, key), out var path) && !Directory.Exists(project.StorageManager.GetAbsolutePath(path)))
                {
                    _paths.Remove((project, key));
                }
            }
        }
    }
}

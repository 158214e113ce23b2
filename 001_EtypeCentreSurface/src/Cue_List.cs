using System;
using System.Collections.Generic;
using System.IO;

namespace Etype_CentreSurface
{
    /// <summary>
    /// The cue list of one show folder. GetCue_List hands out one instance per folder, so the
    /// list the show model has loaded (ShowViewModel.LoadedCueList) is the same object as the
    /// one a remote cue command finds for that folder (CentreSurfaceDm.ProjectAndShowCommands).
    /// </summary>
    public class Cue_List
    {
        private static readonly Dictionary<string, Cue_List> lists = new Dictionary<string, Cue_List>(StringComparer.OrdinalIgnoreCase);

        public string Directory { get; private set; }
        public string ShowName { get; private set; }

        public static Cue_List GetCue_List(string directory, string showName)
        {
            string key = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            lock (lists)
            {
                Cue_List list;
                if (!lists.TryGetValue(key, out list))
                {
                    list = new Cue_List { Directory = key, ShowName = showName };
                    lists.Add(key, list);
                }
                return list;
            }
        }
    }
}

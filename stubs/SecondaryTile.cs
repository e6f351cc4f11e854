// Stand-in for the Windows Runtime's secondary tiles: the package's pinned tiles are the files in
// Tiles/ under the current folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Windows.UI.StartScreen
{
    public sealed class SecondaryTile
    {
        private readonly string _path;

        private SecondaryTile(string path)
        {
            _path = path;
        }

        public static Task<IReadOnlyList<SecondaryTile>> FindAllForPackageAsync()
        {
            string[] paths = Directory.Exists("Tiles") ? Directory.GetFiles("Tiles") : new string[0];
            return Task.FromResult<IReadOnlyList<SecondaryTile>>(paths.Select(path => new SecondaryTile(Path.GetFullPath(path))).ToList());
        }

        public Task<bool> RequestDeleteAsync()
        {
            File.Delete(_path);
            return Task.FromResult(true);
        }
    }
}

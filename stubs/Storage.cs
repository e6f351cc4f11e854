// Stand-in for the Windows Runtime's Windows.Storage: the app's LocalFolder is the folder
// LocalState/ under the current folder, and its items are the files and folders on disk there.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Windows.Storage
{
    public enum CreationCollisionOption
    {
        GenerateUniqueName
    }

    public enum StorageDeleteOption
    {
        PermanentDelete
    }

    public interface IStorageItem
    {
        string Name { get; }

        Task DeleteAsync(StorageDeleteOption option);
    }

    public sealed class ApplicationData
    {
        public static ApplicationData Current => new ApplicationData();

        public StorageFolder LocalFolder => new StorageFolder(Directory.CreateDirectory("LocalState").FullName);
    }

    public sealed class StorageFolder : IStorageItem
    {
        private readonly string _path;

        internal StorageFolder(string path)
        {
            _path = path;
        }

        public string Name => Path.GetFileName(_path);

        public Task<IReadOnlyList<IStorageItem>> GetItemsAsync()
        {
            IEnumerable<IStorageItem> folders = Directory.GetDirectories(_path).Select(path => new StorageFolder(path));
            IEnumerable<IStorageItem> files = Directory.GetFiles(_path).Select(path => new StorageFile(path));
            return Task.FromResult<IReadOnlyList<IStorageItem>>(folders.Concat(files).ToList());
        }

        public Task<StorageFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            string path = Path.Combine(_path, desiredName);
            // The collision option is ignored and every call takes the unique-name path, numbering
            // names as Windows does: if notes.txt is taken this tries notes (2).txt, then notes
            // (3).txt.
            for (int number = 2; File.Exists(path) || Directory.Exists(path); number++)
            {
                path = Path.Combine(_path, $"{Path.GetFileNameWithoutExtension(desiredName)} ({number}){Path.GetExtension(desiredName)}");
            }
            File.Create(path).Dispose();
            return Task.FromResult(new StorageFile(path));
        }

        /// <summary>
        /// The option is ignored, and the folder and its contents are removed at once, as
        /// PermanentDelete does.
        /// </summary>
        public Task DeleteAsync(StorageDeleteOption option)
        {
            Directory.Delete(_path, true);
            return Task.CompletedTask;
        }
    }

    public sealed class StorageFile : IStorageItem
    {
        internal StorageFile(string path)
        {
            FullPath = path;
        }

        internal string FullPath { get; }

        public string Name => Path.GetFileName(FullPath);

        public Task DeleteAsync(StorageDeleteOption option)
        {
            // As on Windows, a file that is open elsewhere is in use and can't be deleted.
            new FileStream(FullPath, FileMode.Open, FileAccess.Read, FileShare.None, 1, FileOptions.DeleteOnClose).Dispose();
            return Task.CompletedTask;
        }
    }

    public static class FileIO
    {
        public static Task WriteTextAsync(StorageFile file, string contents)
        {
            return File.WriteAllTextAsync(file.FullPath, contents);
        }
    }
}

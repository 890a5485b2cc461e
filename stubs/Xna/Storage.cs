// Stand-in for XNA Framework 3.1 (not the real XNA): storage in folders. A container is the folder
// SavedGamesRoot/<container>, made when opened; SavedGamesRoot is SavedGames/<program> under the
// user's home, and tests point it at a folder of their own.
using System;
using System.IO;
using System.Reflection;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        internal StorageDevice() { }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(System.IO.Path.Combine(StorageContainer.SavedGamesRoot, titleName));
        }
    }

    public class StorageContainer : IDisposable
    {
        public static string SavedGamesRoot = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SavedGames",
            (Assembly.GetEntryAssembly() ?? typeof(StorageContainer).Assembly).GetName().Name);

        internal StorageContainer(string path)
        {
            Directory.CreateDirectory(path);
            Path = path;
        }

        public static string TitleLocation { get { return AppDomain.CurrentDomain.BaseDirectory; } }

        public string Path { get; private set; }

        public void Dispose() { }
    }
}

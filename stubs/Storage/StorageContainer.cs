// Replacement for XNA's StorageContainer (Microsoft.Xna.Framework.Storage): a folder of the
// storage device, whose files are files on disk.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageContainer : IDisposable
    {
        private readonly string path;

        internal StorageContainer(string path)
        {
            this.path = path;
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(path, file));
        }

        public Stream OpenFile(string file, FileMode fileMode, FileAccess fileAccess)
        {
            return File.Open(Path.Combine(path, file), fileMode, fileAccess);
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(path, file));
        }

        public void Dispose()
        {
        }
    }
}

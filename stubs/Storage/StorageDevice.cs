// Replacement for XNA's StorageDevice (Microsoft.Xna.Framework.Storage): the one storage device
// is a folder on disk, by default one for this game under the user's local application data;
// the environment variable XNA_STORAGE_DIR points it at another folder.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        private readonly string path;

        private StorageDevice(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// When true the selector closes with no device chosen, as when a player cancels it.
        /// Set by tests.
        /// </summary>
        public static bool SimulateNoSelection { get; set; }

        /// <summary>The device folder can be used.</summary>
        public bool IsConnected
        {
            get
            {
                try
                {
                    Directory.CreateDirectory(path);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>The free bytes of the device folder's drive.</summary>
        public long FreeSpace
        {
            get { return new DriveInfo(Path.GetFullPath(path)).AvailableFreeSpace; }
        }

        /// <summary>
        /// Chooses the one device at once and calls the callback.
        /// </summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            string path = Environment.GetEnvironmentVariable("XNA_STORAGE_DIR");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "XNA_framework");
            }
            StorageDevice device = SimulateNoSelection ? null : new StorageDevice(path);
            return CompletedAsyncResult.Complete(device, callback, state);
        }

        /// <summary>
        /// The chosen device, or null when none was chosen.
        /// </summary>
        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedAsyncResult)result).Value;
        }

        /// <summary>
        /// Opens the container folder of that name, made when missing.
        /// </summary>
        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string containerPath = Path.Combine(path, displayName);
            Directory.CreateDirectory(containerPath);
            return CompletedAsyncResult.Complete(new StorageContainer(containerPath), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedAsyncResult)result).Value;
        }
    }
}

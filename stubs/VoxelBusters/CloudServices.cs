// Stand-in for Voxel Busters Native Plugins (VoxelBusters.NativePlugins.CloudServices): a key-value store kept in memory.
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    public enum eCloudDataStoreValueChangeReason
    {
        SERVER
    }

    public class CloudServices
    {
        public delegate void KeyValueStoreValueChange(eCloudDataStoreValueChangeReason reason, string[] changedKeys);
        public delegate void KeyValueStoreSynchronise(bool success);

        public static event KeyValueStoreValueChange KeyValueStoreDidChangeExternallyEvent;
        public static event KeyValueStoreSynchronise KeyValueStoreDidSynchroniseEvent;

        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        /// <summary>The in-memory store needs no setting up.</summary>
        public void Initialise()
        {
        }

        /// <summary>The store is always reachable, so a sync succeeds at once.</summary>
        public void Synchronise()
        {
            if (KeyValueStoreDidSynchroniseEvent != null)
                KeyValueStoreDidSynchroniseEvent(true);
        }

        /// <summary>A key never set gives null.</summary>
        public string GetString(string key)
        {
            string value;
            return _values.TryGetValue(key, out value) ? value : null;
        }

        public void SetString(string key, string value)
        {
            _values[key] = value;
        }

        /// <summary>Stand-in only: another device changes a value, and the change is reported.</summary>
        public void SimulateExternalChange(string key, string value)
        {
            _values[key] = value;
            if (KeyValueStoreDidChangeExternallyEvent != null)
                KeyValueStoreDidChangeExternallyEvent(eCloudDataStoreValueChangeReason.SERVER, new[] { key });
        }
    }
}

// Stand-in for UnityEngine.SceneManagement: scenes are named builders (SceneManager.Register) that create their objects in code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneManager.SceneData _data;
        internal Scene(SceneManager.SceneData data) { _data = data; }

        public string name => _data?.name;
        public int buildIndex => _data?.buildIndex ?? -1;
        public bool isLoaded => _data != null && _data.isLoaded;
        public bool IsValid() => _data != null && SceneManager._loaded.Contains(_data);
        public GameObject[] GetRootGameObjects()
        {
            var d = _data;
            // Returns the matching roots even for a scene that is not loaded; Unity throws
            // ArgumentException when the scene is not loaded.
            return Engine.LiveObjects().Where(g => g._transform._parent == null && g._scene._data == d && !g._dontDestroy).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a._data == b._data;
        public static bool operator !=(Scene a, Scene b) => a._data != b._data;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => _data?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        internal sealed class SceneData { public string name; public int buildIndex; public bool isLoaded; }
        sealed class Pending { public SceneData scene; public LoadSceneMode mode; public AsyncOperation op; }

        static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        static readonly List<string> _order = new List<string>();
        internal static readonly List<SceneData> _loaded = new List<SceneData>();
        static readonly List<Pending> _pending = new List<Pending>();
        static SceneData _active, _building;

        static SceneManager() => ResetAll();

        /// <summary>Stand-in only: makes a scene loadable by name; loading it runs build, and the GameObjects created
        /// meanwhile belong to it. As in Unity, Awake/OnEnable of its objects run once build has returned (so build can set
        /// fields first), then Start before their first Update. Build indices follow the order of registration.</summary>
        public static void Register(string name, Action build)
        {
            if (!_builders.ContainsKey(name)) _order.Add(name);
            _builders[name] = build;
        }

        // the scene new GameObjects go to: the one being built, else the active one
        internal static Scene CreationScene => new Scene(_building ?? _active);

        public static int sceneCount => _loaded.Count;
        public static Scene GetActiveScene() => new Scene(_active);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            _active = scene._data;
            return true;
        }
        public static Scene GetSceneByName(string name) => new Scene(_loaded.FirstOrDefault(s => s.name == name));

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            var data = NewScene(sceneName);
            // The scene is built within this call, whereas Unity's LoadScene finishes loading in
            // the next frame.
            if (data != null) Load(data, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var data = NewScene(sceneName);
            if (data == null) return null;
            var op = new AsyncOperation();
            _pending.Add(new Pending { scene = data, mode = mode, op = op });
            return op;
        }

        public static bool UnloadScene(string sceneName)
        {
            var data = _loaded.FirstOrDefault(s => s.name == sceneName);
            if (data == null) return false;
            foreach (var go in new Scene(data).GetRootGameObjects()) Object.DestroyImmediate(go);
            data.isLoaded = false;
            _loaded.Remove(data);
            // Unloading the only loaded scene is allowed here and leaves no active scene; Unity
            // refuses to unload the last loaded scene.
            if (_active == data) _active = _loaded.FirstOrDefault();
            return true;
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            if (!UnloadScene(sceneName)) return null;
            var op = new AsyncOperation();
            // The returned operation is already complete, while Unity's unload runs over later
            // frames.
            op.Complete();
            return op;
        }

        static SceneData NewScene(string name)
        {
            if (_builders.ContainsKey(name)) return new SceneData { name = name, buildIndex = _order.IndexOf(name) };
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered (SceneManager.Register)");
            return null;
        }

        static void Load(SceneData data, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Engine.LiveObjects().Where(g => g._transform._parent == null && !g._dontDestroy))
                    Object.DestroyImmediate(go);
                foreach (var s in _loaded) s.isLoaded = false;
                _loaded.Clear();
            }
            _loaded.Add(data);
            if (mode == LoadSceneMode.Single || _active == null) _active = data;
            var outer = _building;
            _building = data;
            try { Engine.Build(_builders[data.name], () => Engine.LiveObjects().Where(g => g._transform._parent == null)); }
            finally { _building = outer; }
            data.isLoaded = true;
            // As Unity, once the scene's objects are awake: OnLevelWasLoaded(level) to the scripts of every loaded scene.
            foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>()) Engine.CallMessage(mb, "OnLevelWasLoaded", data.buildIndex);
        }

        // each frame: asynchronous loads progress 0.3 a frame up to 0.9, then load in request order once activation is allowed
        internal static void Tick()
        {
            foreach (var p in _pending) p.op._progress = Math.Min(0.9f, p.op._progress + 0.3f);
            while (_pending.Count > 0 && _pending[0].op._progress >= 0.9f && _pending[0].op.allowSceneActivation)
            {
                var p = _pending[0];
                _pending.RemoveAt(0);
                Load(p.scene, p.mode);
                p.op.Complete();
            }
        }

        internal static void ResetAll()
        {
            _builders.Clear(); _order.Clear(); _loaded.Clear(); _pending.Clear();
            _building = null;
            _active = new SceneData { name = "Untitled", buildIndex = -1, isLoaded = true };
            _loaded.Add(_active);
        }
    }
}

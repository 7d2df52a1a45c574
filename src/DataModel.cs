/*
 * Owns every savable data model in its hierarchy and moves their serialized strings between those
 * models and storage. Awake collects the models and hooks each one's OnUpdate to SaveModel, so any
 * change is written at once; Start then loads everything. Saves always go to PlayerPrefs, and also
 * to cloud key-value storage when UseCloudServices is set. Cloud sync and external-change events
 * reload models from the cloud copy.
 */
using System.Collections.Generic;
using System.Linq;
using thelab.mvc;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class DataModel : Model<App> {

    /// <summary>
    /// These are the storage keys. Each savable model returns one of them as its Key, and the same
    /// string names both its PlayerPrefs entry and its cloud entry.
    /// </summary>
    public const string CURRENCY = "CURRENCY_DATA";
    public const string GAME_PROGRESS = "PROGRESS_DATA";
    public const string GALLERY = "GALLERY_DATA";
    public const string SETTINGS = "SETTINGS_DATA";
    public const string DRAGONS = "DRAGONS_DATA";
    public const string BUFFS = "BUFFS_DATA";
    public const string COVERS = "COVERS_DATA";
    public const string TREASURES = "TREASURES_DATA";
    public const string CAVE = "CAVE_DATA";
    public const string TUTORIAL = "TUTORIAL";
    public const string EASTER_EGGS = "EASTER_EGGS";

    public bool UseCloudServices;

    [Header("Savable")]
    public GameProgressDataModel GameProgress;
    public CurrencyDataModel Currency;
    public GalleryDataModel Gallery;
    public SettingsDataModel Settings;
    public DragonsDataModel Dragons;
    public PowerUpsDataModel Buffs;
    public ItemsCoversDataModel Covers;
    public TreasuresDataModel  Treasures;
    public CaveDataModel      Cave;
    public TutorialDataModel Tutorial;
    public EasterEggsDataModel EasterEggs;

    [Space(10)] public ConfigModel Configuration;

    public SmtpMailModel Mail;

    private List<ISavableModel> _savableModels = new List<ISavableModel>();
    public override void Awake() {
        base.Awake();

        // The list is built once here, so models added to the hierarchy later are neither saved
        // nor loaded.
        _savableModels = gameObject.GetInterfacesInChildren<ISavableModel>();
        foreach (var savableModel in GetSavableModels()) {
            // Copied to a local so that each handler saves its own model, whatever the foreach
            // capture rules are.
            ISavableModel model = savableModel;
            savableModel.OnUpdate += () => SaveModel(model);
        }

        if (UseCloudServices) {
            CloudServices.KeyValueStoreDidChangeExternallyEvent += OnCloudChangeExternally;
            CloudServices.KeyValueStoreDidSynchroniseEvent += OnCloudSynchronized;
        }

    }

    /// <summary>
    /// A successful cloud sync reloads every model, overwriting in-memory values with the stored
    /// ones.
    /// </summary>
    private void OnCloudSynchronized(bool _success) {
        if (_success)
            LoadAll();
        else
            Debug.LogError("Cannot syncronize with cloud services");
    }

    /// <summary>
    /// Only changed keys that match a model and have non-empty cloud text are reloaded; all other
    /// keys are ignored.
    /// </summary>
    private void OnCloudChangeExternally(eCloudDataStoreValueChangeReason reason, string[] changedKeys) {
        foreach (var key in changedKeys) {
            var model = GetModelByKey(key);
            if(model == null)
                continue;

            var value = NPBinding.CloudServices.GetString(model.Key);
            if(!string.IsNullOrEmpty(value))
                model.Initialize(value);
        }

    }

    /// <summary>
    /// LoadAll runs right after Synchronise is requested, and the sync callback loads again if it
    /// succeeds.
    /// </summary>
    private void Start() {
        if (UseCloudServices) {
            NPBinding.CloudServices.Initialise();
            NPBinding.CloudServices.Synchronise();
        }
        LoadAll();
    }

    public IEnumerable<ISavableModel> GetSavableModels() {
        // Null entries are filtered out on every enumeration.
        return _savableModels.Where(m=> m != null);
    }

    public ISavableModel GetModelByKey(string key) {
        return GetSavableModels().FirstOrDefault(m => m.Key == key);
    }

    public void SaveAll() {
        foreach (ISavableModel model in GetSavableModels()) {
            SaveModel(model);
        }
    }

    public void SaveModel(ISavableModel model) {
        // The cloud write happens first, but PlayerPrefs is written in every case, so a local copy
        // always exists.
        if (UseCloudServices)
            NPBinding.CloudServices.SetString(model.Key, model.GetValue());
        PlayerPrefs.SetString(model.Key, model.GetValue());
    }

    public void LoadAll() {
        foreach (ISavableModel model in GetSavableModels()) {
            // Sources are tried in order: the cloud when enabled, then PlayerPrefs, then the
            // model's defaults when both are empty.
            string value = UseCloudServices ? NPBinding.CloudServices.GetString(model.Key) : PlayerPrefs.GetString(model.Key);
            if(string.IsNullOrEmpty(value))
                value = PlayerPrefs.GetString(model.Key);

            if (string.IsNullOrEmpty(value)) {
                model.InitializeDefault();
            }
            else {
                model.Initialize(value);
            }
        }
    }

    /// <summary>
    /// Each model is saved straight after its reset, replacing its stored copies.
    /// </summary>
    public void Reset() {
        foreach (ISavableModel savableModel in GetSavableModels()) {
            savableModel.Reset();
            SaveModel(savableModel);
        }
    }
}

/*
 * Keeps the derived ResultTime fields of a sibling ConfigModel's NewConfig in step with their
 * inputs while the scene is edited outside Play mode. Update hands off to two methods, one for the
 * twenty arcade time difficulties and one for the twenty quest ones. Each sets ResultTime to the
 * shared Objects.SearchTime times that difficulty's TimeFactor times a fixed multiplier: 16 for
 * arcade, 14 for quest. The ConfigModel is looked up lazily and cached in a field. Its NewConfig
 * is changed in place, so anything reading it sees the new values at once.
 */
using UnityEngine;

/// <summary>
/// RequireComponent makes Unity add a ConfigModel to the GameObject along with this component and
/// stops it from being removed while this one is attached, so the GetComponent lookup below can
/// find it. ExecuteInEditMode lets Update run in the editor and not only in Play mode.
/// </summary>
[RequireComponent(typeof(ConfigModel))]
[ExecuteInEditMode]
public class ConfigEditorUpdater : MonoBehaviour
{
    /// <summary>
    /// Cached ConfigModel reference. It starts as null and is filled on first access through
    /// ConfigModelCashed. Being private and not serialized, it is cleared again when the script
    /// domain reloads, and the next access looks it up again.
    /// </summary>
    private ConfigModel _configModel;

    /// <summary>
    /// Every read in this class goes through this getter, so the component lookup happens only when
    /// the cache is empty. Later reads reuse the stored reference and skip GetComponent on each of
    /// the many accesses per Update.
    /// </summary>
    public ConfigModel ConfigModelCashed
    {
        get
        {
            // Unity overloads == for its objects, so this is also true when the cached ConfigModel
            // has been destroyed. The lookup then runs again and picks up any replacement on the
            // same GameObject.
            if (_configModel == null)
            {
                _configModel = GetComponent<ConfigModel>();
            }
            return _configModel;
        }
    }

    /// <summary>
    /// In edit mode Unity calls this from the editor, so a change to SearchTime or any TimeFactor
    /// shows up in the ResultTime values without entering Play mode.
    /// </summary>
    private void Update()
    {
        // In Play mode this returns at once, so values set or changed at runtime are not
        // overwritten. The config keeps whatever results were last computed in the editor.
        if (Application.isPlaying)
        {
            return;
        }

        // The two calls write separate fields and only read SearchTime and their own TimeFactor,
        // so their order does not change the outcome.
        UpdateArcadeResultTime();
        UpdateQuestResultTime();
    }

    /// <summary>
    /// Arcade results use a multiplier of 16. For example, SearchTime 2.5 and TimeFactor 1.2 give
    /// 2.5 × 1.2 × 16 = 48. A SearchTime of 0 sets all twenty arcade results to 0, and a negative
    /// factor gives a negative result, since nothing clamps the inputs.
    /// </summary>
    private void UpdateArcadeResultTime()
    {
        // Each line reads the shared SearchTime and only its own TimeFactor, so one difficulty's
        // result never depends on another. A change to the multiplier has to be made on all twenty
        // lines to stay consistent.
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty1.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty1.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty2.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty2.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty3.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty3.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty4.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty4.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty5.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty5.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty6.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty6.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty7.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty7.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty8.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty8.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty9.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty9.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty10.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty10.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty11.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty11.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty12.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty12.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty13.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty13.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty14.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty14.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty15.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty15.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty16.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty16.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty17.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty17.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty18.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty18.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty19.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty19.TimeFactor * 16.0f;
        ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty20.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Arcade.Difficulties.Time.Difficulty20.TimeFactor * 16.0f;
    }

    /// <summary>
    /// Quest results use a multiplier of 14. With the same example inputs, SearchTime 2.5 and
    /// TimeFactor 1.2 give 2.5 × 1.2 × 14 = 42. With equal TimeFactors, a quest result is always
    /// 14/16 of the arcade result.
    /// </summary>
    private void UpdateQuestResultTime()
    {
        // SearchTime is the same field read by the arcade method, so editing it changes all forty
        // results on the next editor Update.
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty1.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty1.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty2.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty2.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty3.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty3.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty4.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty4.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty5.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty5.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty6.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty6.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty7.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty7.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty8.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty8.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty9.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty9.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty10.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty10.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty11.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty11.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty12.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty12.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty13.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty13.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty14.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty14.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty15.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty15.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty16.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty16.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty17.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty17.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty18.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty18.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty19.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty19.TimeFactor * 14.0f;
        ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty20.ResultTime = ConfigModelCashed.NewConfig.Objects.SearchTime * ConfigModelCashed.NewConfig.Quest.Difficulties.Time.Difficulty20.TimeFactor * 14.0f;
    }
}

/*
 * Defines the event and parameter names for analytics as two enums and writes each event to the
 * Unity log. One LogEvent overload logs the name alone. The other logs the name and then the
 * parameters as comma-separated key=value pairs. Neither overload stores anything, so calls can
 * come in any order.
 */
using System.Collections.Generic;
using System.Linq;
using thelab.mvc;
using UnityEngine;

/// <summary>
/// Analytics events and parameter names; events are written to the log, as no analytics service
/// is attached.
/// </summary>
public class AnalyticsModel : Model<App>
{
    public enum Events
    {
        buff_activated,
        cave_element_bought,
        cave_exit,
        cave_exit_control,
        cave_zone_clicked,
        coins_earned,
        coins_spent,
        crystals_spent,
        difficulty_unlock,
        dragon_upgrade,
        end_game_control,
        last_object_device_info,
        level_end,
        level_start,
        level_start_loading,
        location_bought,
        objects_bought,
        quest_complete,
        roulete_reward,
        roulete_start,
        shell_bought,
        shop_crystals_exchange,
        shop_enter,
        start_game_control,
        tutorial_section_complete,
        tutorial_task_complete,
        victory_device_info
    }

    public enum Parameters
    {
        buff_name,
        buff_upgrade,
        completeness,
        control_mode,
        count,
        device_model,
        difficulty,
        dragon_type,
        dragon_upgrade,
        first_buff_upgrade,
        first_buff_usage,
        game_mode,
        location_name,
        name,
        objects_type,
        operating_system,
        second_buff_upgrade,
        second_buff_usage,
        shell_name,
        signs_checks,
        supports_gyro,
        type
    }

    public void LogEvent(string eventName)
    {
        // With no parameters the name is logged alone, with no parentheses after it.
        Debug.Log("Analytics event: " + eventName);
    }

    /// <summary>
    /// Parameters are written as name=value pairs, e.g. "level_start (game_mode=Arcade, difficulty=1)".
    /// </summary>
    public void LogEvent(string eventName, IDictionary<string, object> parameters)
    {
        // Pairs come in the dictionary's enumeration order. A null value becomes empty text after
        // '=' through string concatenation. A null dictionary throws from Select.
        Debug.Log(string.Format("Analytics event: {0} ({1})", eventName,
            string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value).ToArray())));
    }
}

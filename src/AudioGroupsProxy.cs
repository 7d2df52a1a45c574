/*
 * Forwards mute requests for the serialized list of group names to the sound controller. Each
 * method either acts on just those groups or on everything except them.
 */
using System.Collections.Generic;

public class AudioGroupsProxy : thelab.mvc.View<App>
{
    [UnityEngine.SerializeField]
    private List<string> _groups = new List<string>();

    public void Mute()
    {
        foreach (string group in _groups)
        {
            app.controller.Sounds.MuteGroup(group);
        }
    }

    public void Unmute()
    {
        foreach (string group in _groups)
        {
            app.controller.Sounds.UnmuteGroup(group);
        }
    }

    public void MuteEverythingExceptThis()
    {
        // Order matters: everything is muted first and the listed groups are then unmuted, which
        // leaves only these groups audible. Reversing the two steps would silence them too.
        app.controller.Sounds.MuteEverything();
        foreach (string group in _groups)
        {
            app.controller.Sounds.UnmuteGroup(group);
        }
    }

    public void UnmuteEverythingExceptThis()
    {
        app.controller.Sounds.UnmuteEverything();
        foreach (string group in _groups)
        {
            app.controller.Sounds.MuteGroup(group);
        }
    }
}

// Stand-in for TurnTheGameOn NPC Chat (TurnTheGameOn.NPCChat.SmoothFollow): a camera-follow component; src only holds a reference to it.
using UnityEngine;

namespace TurnTheGameOn.NPCChat
{
    public class SmoothFollow : MonoBehaviour
    {
    }
}

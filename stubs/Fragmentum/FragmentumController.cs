// Stand-in for VacuumShaders Fragmentum (VacuumShaders.Fragmentum.FragmentumController): the effect's component; src only declares a field of it.
using UnityEngine;

namespace VacuumShaders.Fragmentum
{
    public class FragmentumController : MonoBehaviour
    {
    }
}

// Stand-in for the cakeslice outline effect package: the outline as a plain component that is
// enabled or disabled; nothing is drawn.
using UnityEngine;

namespace cakeslice
{
    public class Outline : MonoBehaviour
    {
    }
}

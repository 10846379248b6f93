// Stand-in for the namespace UnityStandardAssets.CinematicEffects (Unity's Cinematic Image Effects),
// which can't be had here. TutorialCoverSystem imports the namespace and names nothing from it, so
// the namespace holds one of its camera effects as a plain component that draws nothing.
using UnityEngine;

namespace UnityStandardAssets.CinematicEffects
{
    public class DepthOfField : MonoBehaviour
    {
    }
}

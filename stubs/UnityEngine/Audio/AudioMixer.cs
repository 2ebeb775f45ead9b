// Stand-in for the Unity engine's UnityEngine.Audio: the namespace the game names (its AudioMixer
// is not used by any call).
namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

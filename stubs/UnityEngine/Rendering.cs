// Stand-in for the Unity engine's renderers and animation players: MeshRenderer keeps its sorting
// order and Animator is a Behaviour that can be enabled (nothing is drawn or animated).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour { }
}

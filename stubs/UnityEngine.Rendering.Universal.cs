// Stand-in for the Universal Render Pipeline's decal projector (UnityEngine.Rendering.Universal).
namespace UnityEngine.Rendering.Universal
{
    public class DecalProjector : Behaviour
    {
        public Material material { get; set; }
    }
}

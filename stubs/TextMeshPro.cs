// Stand-in for TextMesh Pro (namespace TMPro), the text component GameManager writes the level title to.
namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text;
    }
}

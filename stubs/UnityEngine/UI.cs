// Stand-in for the Unity engine's UI module (not Unity itself): texts, images, buttons, sliders,
// input fields and mesh effects keep their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        Color colorField = Color.white;
        [System.NonSerialized] internal bool dirty = true;

        public Color color { get => colorField; set { colorField = value; SetVerticesDirty(); } }
        public Material material { get; set; }
        public RectTransform rectTransform => (RectTransform)transform;

        /// <summary>The quad last built for the graphic after its mesh effects: bottom-left, top-left, top-right, bottom-right.</summary>
        public List<UIVertex> mesh { get; } = new List<UIVertex>();

        public void SetVerticesDirty() => dirty = true;

        /// <summary>Builds the graphic's quad in its colour and lets each mesh effect on the object modify it.</summary>
        internal void Rebuild()
        {
            dirty = false;
            var helper = new VertexHelper();
            Vector2 size = rectTransform.sizeDelta;
            // Every graphic, a Text included, gets one quad spanning its sizeDelta, unlike Unity,
            // where a Text builds a quad for each character.
            foreach (Vector2 corner in new[] { new Vector2(0, 0), new Vector2(0, size.y), new Vector2(size.x, size.y), new Vector2(size.x, 0) })
                helper.AddVert(new UIVertex { position = corner, color = color });
            foreach (BaseMeshEffect effect in gameObject.GetComponents<BaseMeshEffect>())
                if (effect.isActiveAndEnabled) effect.ModifyMesh(helper);
            helper.GetUIVertexStream(mesh);
        }
    }

    public class Text : Graphic
    {
        string textField = "";
        public string text { get => textField; set { textField = value; SetVerticesDirty(); } }
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }

        float fillField = 1;
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get => fillField; set => fillField = Mathf.Clamp01(value); }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        float valueField;
        public float value { get => valueField; set => valueField = Mathf.Clamp01(value); }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        public int currentVertCount => vertices.Count;
        public void AddVert(UIVertex vertex) => vertices.Add(vertex);
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = vertices[i];
        public void SetUIVertex(UIVertex vertex, int i) => vertices[i] = vertex;

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            // The vertices are copied in the order they were added, unlike Unity, which lists them
            // by the triangles added, and none are added here.
            stream.Clear();
            stream.AddRange(vertices);
        }
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
        public bool IsActive() => isActiveAndEnabled;
    }
}

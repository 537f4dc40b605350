// Stand-in for UnityEngine.UI's Graphic, MaskableGraphic, Image and RawImage: components that
// hold what they would draw (color, material, sprite, fill amount, texture). Nothing is drawn;
// enabled Graphics are what EventSystem.RaycastAll can hit.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        // Enabled Graphics, in the order they were enabled.
        private static readonly List<Graphic> enabledGraphics = new List<Graphic>();

        static Graphic()
        {
            Engine.Resetting += () => enabledGraphics.Clear();
        }

        internal static Graphic[] Enabled()
        {
            return enabledGraphics.ToArray();
        }

        private Color colorValue = Color.white;

        public virtual Color color
        {
            get { return colorValue; }
            set { colorValue = value; }
        }

        // Null means the default UI material.
        public virtual Material material { get; set; }

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform
        {
            get
            {
                return EnsureRectTransform(gameObject);
            }
        }

        // What [RequireComponent(typeof(RectTransform))] guarantees, also for loaded objects.
        internal static RectTransform EnsureRectTransform(GameObject go)
        {
            RectTransform rect = go.transform as RectTransform;
            return rect != null ? rect : go.AddComponent<RectTransform>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            EnsureRectTransform(gameObject);
            enabledGraphics.Add(this);
        }

        protected override void OnDisable()
        {
            enabledGraphics.Remove(this);
            base.OnDisable();
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        private float fillAmountValue = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return fillAmountValue; }
            set { fillAmountValue = Mathf.Clamp01(value); }
        }

        // Sizes the rectangle to the sprite's pixel size (at the reference 100 pixels per unit).
        public void SetNativeSize()
        {
            if (sprite == null)
            {
                return;
            }
            float scale = sprite.pixelsPerUnit > 0f ? 100f / sprite.pixelsPerUnit : 1f;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width * scale, sprite.rect.height * scale);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}

// Unity stand-in: Unity is the host engine and is not rebuilt here. These are plain versions of
// the built-in components that src/ calls, with TextMesh Pro's text and URP's Light2D. There is no
// renderer: sprites, images, texts and lights only hold their values. The camera is orthographic,
// colliders are boxes, and a raycast is a point test.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1600, pixelHeight = 1000;
        public float aspect => (float)pixelWidth / pixelHeight;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var v = ScreenToViewportPoint(p);
            return transform.position + new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, p.z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset, size = new Vector2(1, 1);
        internal Vector2 Center => (Vector2)transform.position + offset;

        /// <summary>Whether a box of the given size around point overlaps this one.</summary>
        internal bool Touches(Vector2 point, Vector2 otherSize) =>
            Math.Abs(point.x - Center.x) * 2 <= size.x + otherSize.x && Math.Abs(point.y - Center.y) * 2 <= size.y + otherSize.y;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>Only a zero direction is supported: the point under origin is tested.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => new RaycastHit2D
        {
            collider = PlayerLoop.objects.Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0)
                .SelectMany(o => o.components.OfType<Collider2D>()).FirstOrDefault(c => c.Touches(origin, Vector2.zero))
        };
    }

    public class Animator : Component
    {
        private Dictionary<string, object> _parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var v) && (bool)v;
        public float GetFloat(string name) => _parameters.TryGetValue(name, out var v) ? (float)v : 0;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds { size = size };
    }

    public class Canvas : Component
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        /// <summary>A screen-space canvas: the local point is the offset from the rect's position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Component
    {
        public float intensity = 1;
    }
}

namespace TMPro
{
    public enum FontStyles { Normal, Italic }

    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
        public FontStyles fontStyle;
    }
}

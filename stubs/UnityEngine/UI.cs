// Stand-in for the Unity engine, not Unity itself: the UI, event-system, scene-management and
// scripting types that the game's scripts name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// Maps a screen point through the camera (the screen is 2 x orthographicSize world units
        /// high, centred on it; with no camera screen = world) into the rect's local space.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = screenPoint;
            if (cam != null)
                world = cam.transform.position + new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f) * (2 * cam.orthographicSize / Screen.height);
            world.z = rect.position.z;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            Action calls;
            public void AddListener(Action call) => calls += call;
            public void Invoke() => calls?.Invoke();
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>As an EventSystem click: only while the button is enabled and its object active.</summary>
        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            if (enabled && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Builders by scene name: the host registers one for each scene the game loads.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>Loads at the end of the frame, through the builder the host registered.</summary>
        public static void LoadScene(string sceneName) => Player.pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Player.active };
    }
}

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All)]
    public class RequiredByNativeCodeAttribute : Attribute { }
}

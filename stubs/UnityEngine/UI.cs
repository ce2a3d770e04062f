// Stand-in for Unity's UI, event and scene modules: UnityEngine.UI (Text, Image, Button, Slider),
// UnityEngine.EventSystems (the pointer and drag handlers), UnityEngine.Events (UnityEvent) and
// UnityEngine.SceneManagement (SceneManager).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        float sliderValue;
        public SliderEvent onValueChanged = new SliderEvent();

        // Clamped to the slider's range of 0 to 1; listeners hear only a real change.
        public float value
        {
            get { return sliderValue; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == sliderValue) return;
                sliderValue = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    // The scene is switched at the end of the frame, by the builder that the host registered.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.RequestScene(Host.SceneIndex(sceneName)); }
        public static void LoadScene(int sceneBuildIndex) { Host.RequestScene(sceneBuildIndex); }
        public static Scene GetActiveScene() { return Host.activeScene; }
    }
}

namespace UnityEngine.Advertisements
{
    // Unity Ads is imported by the menu but none of its members is called.
    public static class Advertisement
    {
    }
}

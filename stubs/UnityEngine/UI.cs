// A stand-in for Unity's UI and event system: images and texts only keep their values, and
// nothing here raycasts UI, so no pointer is ever over a UI object.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        private void OnEnable()
        {
            current = this;
        }

        public bool IsPointerOverGameObject(int _pointerId)
        {
            return false;
        }
    }
}

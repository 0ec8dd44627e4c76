// Stand-in for Unity: Animator, CanvasGroup, uGUI (Selectable, Button, Navigation), EventSystem,
// UnityEvent and Cinemachine's virtual camera. Not Unity itself: they keep what they are told.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Keeps what it is told; there are no clips, so a trigger stays set until it is reset.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly HashSet<string> _triggers = new HashSet<string>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<int, float> _layerWeights = new Dictionary<int, float>();

        /// <summary>
        /// Stand-in only: the triggers set and not yet reset, for the host to show.
        /// </summary>
        public IReadOnlyCollection<string> Triggers => _triggers;

        public void SetTrigger(string name) => _triggers.Add(name);

        public void ResetTrigger(string name) => _triggers.Remove(name);

        public void SetFloat(string name, float value) => _floats[name] = value;

        public float GetFloat(string name) => _floats.GetValueOrDefault(name);

        public void SetLayerWeight(int layerIndex, float weight) => _layerWeights[layerIndex] = weight;

        public float GetLayerWeight(int layerIndex) => _layerWeights.GetValueOrDefault(layerIndex);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Explicit navigation only.
    /// </summary>
    public struct Navigation
    {
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        public Navigation navigation { get; set; }

        public Selectable FindSelectableOnUp() => navigation.selectOnUp;

        public Selectable FindSelectableOnDown() => navigation.selectOnDown;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        /// <summary>
        /// Stand-in only: the host's click. Runs onClick only while the button is interactable
        /// and no CanvasGroup above it has interactable false; says whether it ran.
        /// </summary>
        public bool Click()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.gameObject.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable)
                    return false;
            }
            if (interactable)
                onClick.Invoke();
            return interactable;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction _listeners;

        public void AddListener(UnityAction call) => _listeners += call;

        public void Invoke() => _listeners?.Invoke();
    }
}

namespace Cinemachine
{
    /// <summary>
    /// The live camera is the enabled one with the highest priority.
    /// </summary>
    public class CinemachineVirtualCamera : UnityEngine.MonoBehaviour
    {
        public int m_Priority = 10;
    }
}

/*
 * Fires the save icon's animator trigger whenever SerializationManager raises its save event,
 * listening only while enabled.
 */
using UnityEngine;

public class SaveIconController : MonoBehaviour
{
    private Animator animator;
    private void OnEnable()
    {
        SerializationManager.triggerSaveIconAnimation += PlayAnimation;
    }
    private void OnDisable()
    {
        SerializationManager.triggerSaveIconAnimation -= PlayAnimation;
    }
    private void Awake()
    {
        // Awake runs before OnEnable, so the animator is cached before any event can arrive.
        animator = GetComponent<Animator>();
    }
    public void PlayAnimation()
    {
        animator.SetTrigger("PlaySaveAnimation");
    }
}

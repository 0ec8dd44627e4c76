using UnityEngine;

/// <summary>
/// The host's part of the aim clip: while the model's Animator has aim layer 1 above 0, calls the
/// clip's events FirePistol and TriggerPistolEffects every 0.5 s, as the clip's event keys would.
/// </summary>
public class AimClipEvents : MonoBehaviour
{
    private const int AIM_LAYER = 1;
    private const float EVENT_INTERVAL = 0.5f;

    private Animator _animator;
    private PlayerAnimationActionForwarder _forwarder;
    private float _clipTime;

    private void Start()
    {
        _animator = GetComponent<Animator>();
        _forwarder = GetComponent<PlayerAnimationActionForwarder>();
    }

    private void Update()
    {
        if (_animator.GetLayerWeight(AIM_LAYER) <= 0f)
        {
            _clipTime = 0f;
            return;
        }

        _clipTime += Time.deltaTime;
        if (_clipTime >= EVENT_INTERVAL - 0.001f)
        {
            _clipTime -= EVENT_INTERVAL;
            _forwarder.FirePistol();
            _forwarder.TriggerPistolEffects();
        }
    }
}

/*
 * Shootable pillar that saves its raised or lowered state under its SerializeID and restores it on
 * Start. A bullet hit asks the ColorPillarController whether this pillar's color is next in the
 * sequence. Only a correct hit drops the pillar, and a short cooldown ignores further hits in the
 * meantime. The controller reference comes from SetColorPillarController, which
 * ColorPillarController's Awake calls for its child pillars.
 */
using UnityEngine;

[RequireComponent(typeof(SerializeID))]
public class ColorPillar : MonoBehaviour
{
    [SerializeField]
    private float _hitCooldownTime = 0.1f;

    public ColorOption color;
    private bool _isTakingHit = false;

    private Animator _animator;

    private SerializeID _pillarID;
    private GenericData _pillarData;

    private ColorPillarController _colorPillarControllerRef;

    private void Awake()
    {
        // The Animator is searched from this object upward through its parents.
        _animator = GetComponentInParent<Animator>();
    }

    // Start is called before the first frame update
    private void Start()
    {
        _pillarID = GetComponent<SerializeID>();
        _pillarData = SerializationManager.Instance.GetGenericData(_pillarID.id);


        // Saved state is applied with the immediate GoTo triggers, not the Drop and Raise
        // triggers.
        if (_pillarData != null)
        {
            // Data found

            if (_pillarData.isOperational)
            {
                ResetAllAnimatorTriggers();
                _animator.SetTrigger("GoToUp"); // immidiate raise
            }
            else
            {
                ResetAllAnimatorTriggers();
                _animator.SetTrigger("GoToDown"); // immidiate drop
            }
        }
        else
        {
            // Data not found

            _pillarData = new GenericData();
            SerializationManager.Instance.UpdateGenericData(_pillarID.id, _pillarData);
        }
    }

    public void TriggerBulletHit()
    {
        if (_isTakingHit == false)
        {
            // A wrong color makes the controller reset every pillar, which raises any lowered
            // pillar, this one included.
            if (_colorPillarControllerRef.EvaluateColor(this.color))
            {
                _isTakingHit = true;

                DropPillar();

                // The cooldown is reset through Invoke by method name, so renaming ResetTakingHit
                // breaks the reset without a compile error.
                Invoke("ResetTakingHit", _hitCooldownTime);
            }
        }
    }

    public void DropPillar()
    {
        // Each of the four state methods writes isOperational back through UpdateGenericData right
        // after setting its trigger.
        ResetAllAnimatorTriggers();
        _animator.SetTrigger("Drop");

        _pillarData.isOperational = false;
        SerializationManager.Instance.UpdateGenericData(_pillarID.id, _pillarData);
    }
    public void RaisePillar()
    {
        ResetAllAnimatorTriggers();
        _animator.SetTrigger("Raise");

        _pillarData.isOperational = true;
        SerializationManager.Instance.UpdateGenericData(_pillarID.id, _pillarData);
    }

    public void GoToDownPillar()
    {
        ResetAllAnimatorTriggers();
        _animator.SetTrigger("GoToDown");

        _pillarData.isOperational = false;
        SerializationManager.Instance.UpdateGenericData(_pillarID.id, _pillarData);
    }
    public void GoToUpPillar()
    {
        ResetAllAnimatorTriggers();
        _animator.SetTrigger("GoToUp");

        _pillarData.isOperational = true;
        SerializationManager.Instance.UpdateGenericData(_pillarID.id, _pillarData);
    }

    // it is cleaner to reset all the triggers before using them (in case they are spammed)
    public void ResetAllAnimatorTriggers()
    {
        _animator.ResetTrigger("Drop");
        _animator.ResetTrigger("Raise");
        _animator.ResetTrigger("GoToUp");
        _animator.ResetTrigger("GoToDown");
    }

    public void SetColorPillarController(ColorPillarController colorPillarController)
    {
        _colorPillarControllerRef = colorPillarController;
    }

    public void ResetColorPillar()
    {
        // Only lowered pillars are raised, so standing pillars do not replay the Raise animation.
        if (_pillarData.isOperational == false)
            RaisePillar();
    }

    private void ResetTakingHit()
    {
        _isTakingHit = false;
    }
}

/*
 * Holds the required color order for its child pillars and tracks which color is expected next.
 * Awake hands itself to each child pillar. Each bullet hit calls EvaluateColor, which advances on
 * a match. On a miss it rewinds to the first color and raises every lowered pillar.
 */
using UnityEngine;

[RequireComponent(typeof(SerializeID))]
public class ColorPillarController : MonoBehaviour
{
    ColorPillar[] _colorPillars;

    [SerializeField]
    private ColorOption[] _colorOrder;
    private int _nextColorIndex;

    private SerializeID _controllerID;
    private GenericData _controllerData;


    private void Awake()
    {
        _colorPillars = GetComponentsInChildren<ColorPillar>();

        foreach (ColorPillar pillar in _colorPillars)
            pillar.SetColorPillarController(this);
    }

    // Start is called before the first frame update
    private void Start()
    {
        _controllerID = GetComponent<SerializeID>();
        _controllerData = SerializationManager.Instance.GetGenericData(_controllerID.id);


        if (_controllerData != null)
        {
            // A saved operational flag resumes at the last color; otherwise the sequence starts
            // over.
            if (_controllerData.isOperational)
            {
                _nextColorIndex = _colorOrder.Length - 1;
            }
            else
            {
                _nextColorIndex = 0;
            }
        }
        else
        {
            _controllerData = new GenericData();
            _nextColorIndex = 0;

            SerializationManager.Instance.UpdateGenericData(_controllerID.id, _controllerData);
        }
    }

    public bool EvaluateColor(ColorOption color)
    {
        if (color == _colorOrder[_nextColorIndex])
        {
            // The index stops at the last slot, so repeated hits of the final color keep matching.
            // For example, with three colors the index goes 0, 1, 2, 2.
            if (_nextColorIndex < _colorOrder.Length - 1)
                _nextColorIndex++;

            return true;
        }
        else
        {
            _nextColorIndex = 0;
            ResetAllPillars();

            return false;
        }
    }

    public void ResetAllPillars()
    {
        foreach (ColorPillar pillar in _colorPillars)
        {
            pillar.ResetColorPillar();
        }
    }
}

/*
 * Gate whose status is kept in save data under its SerializeID. On Start it removes itself if
 * already marked non-operational, otherwise it registers a record. DestroyGate marks it
 * non-operational, saves that, and removes the gate after half a second.
 */
using UnityEngine;

[RequireComponent(typeof(SerializeID))]
public class Gate : MonoBehaviour
{
    private SerializeID gateID;
    private GenericData gateData;
    private void Start()
    {
        gateID = GetComponent<SerializeID>();
        gateData = SerializationManager.Instance.GetGenericData(gateID.id);

        if (gateData != null)
        {
            // found generic data

            if (gateData.isOperational == false)
                Destroy(this.gameObject);
        }
        else
        {
            // did not find generic data

            gateData = new GenericData();
            SerializationManager.Instance.UpdateGenericData(gateID.id, gateData);
        }
    }

    public void DestroyGate()
    {
        gateData.isOperational = false;
        SerializationManager.Instance.UpdateGenericData(gateID.id, gateData);

        Destroy(this.gameObject, 0.5f);
    }
}

/*
 * Pushes the projectile forward with a one-time velocity change on Start and schedules its own
 * removal after the despawn time. On trigger contact it is destroyed by a blocking layer, damages
 * an Enemy, or reports a hit to a ColorPillar, destroying itself in each of those cases.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    #region Config
    [Header("Config")]
    [SerializeField]
    private float _speed = 10f;
    [SerializeField]
    private float _damage = 10f;
    [SerializeField]
    [Min(0.05f)]
    private float _despawnTimer = 7.5f;
    [Tooltip("What layers will collide with the bullet?")]
    [SerializeField]
    private LayerMask _collisionLayers;
    #endregion

    #region Monobehaviour Callbacks
    private Rigidbody _rb;

    private void Start()
    {
        _rb = GetComponent<Rigidbody>();

        _rb.AddForce(transform.forward * _speed, ForceMode.VelocityChange); // ForceMode.VelocityChange ignores mass

        // This is the fallback for bullets that hit nothing. The Min attribute keeps it at 0.05
        // seconds or more in the Inspector.
        Destroy(gameObject, _despawnTimer);
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer.IsInLayerMask(_collisionLayers))
        {
            Destroy(this.gameObject);
            return;
        }

        if (col.gameObject.TryGetComponent(out Enemy enemy))
        {
            enemy.TriggerTakeDamage(_damage);

            Destroy(this.gameObject);
            return;
        }

        if (col.gameObject.TryGetComponent(out ColorPillar colorPillar))
        {
            colorPillar.TriggerBulletHit();

            Destroy(this.gameObject);
            return;
        }
    }
    #endregion
}

/*
 * Saved enemy that chases the player on a NavMesh and takes damage from bullets. Start loads saved
 * health or destroyed status by SerializeID, or registers a fresh record. On each physics step,
 * FixedUpdate picks Idle, Chase or Attack from the distance to the player and scales agent speed
 * by a curve over that distance relative to aggro range. Damage goes through TriggerTakeDamage,
 * which throttles hits with a cooldown and raises gotHit; TakeDamage is subscribed to gotHit while
 * the component is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(SerializeID))]
public class Enemy : MonoBehaviour
{
    #region Config
    public static int DEFAULT_HEALTH = 6;
    [Header("Config")]
    [SerializeField]
    private int _health = DEFAULT_HEALTH;
    [SerializeField]
    private float _hitCooldownTime = 0.1f;
    [SerializeField]
    private float _movementTopSpeed = 20f;
    [SerializeField]
    private float _aggroDistance = 10f;
    [SerializeField]
    private float _attackDistance = 1f;
    #endregion

    private Animator _enemyAnimator;
    [SerializeField]
    private AnimationCurve _enemyMovementSpeedCurve;
    [SerializeField]
    private AnimationCurve _enemyMovementTransitionCurve;

    private bool _isTakingDamage = false;

    private SerializeID _enemyID;
    private EnemyData _enemyData;

    private GameObject _player;
    private NavMeshAgent _agent;

    private EnemyState _currentState;

    public System.Action<float> gotHit;
    public int Health => _health;

    #region Monobehaviour Callbacks

    private void OnEnable()
    {
        // Subscribing actions/event handlers
        gotHit += TakeDamage;
    }

    private void OnDisable()
    {
        // Unsubscribing actions/event handlers
        gotHit -= TakeDamage;
    }

    // Start is called before the first frame update
    private void Start()
    {
        _enemyID = GetComponent<SerializeID>();
        _enemyData = SerializationManager.Instance.GetEnemyData(_enemyID.id);

        // Saved health overrides the Inspector value. A destroyed enemy returns before any of the
        // references below are fetched, so it is disabled to keep FixedUpdate from running on it
        // before the deferred destroy.
        if (_enemyData != null)
        {
            // enemyData found in SaveFile

            if (_enemyData.isDestroyed)
            {
                enabled = false;
                Destroy(this.gameObject);
                return;
            }
            else
                _health = _enemyData.health;
        }
        else
        {
            _enemyData = new EnemyData(false, _health);
            SerializationManager.Instance.UpdateEnemyData(_enemyID.id, _enemyData);
        }



        _enemyAnimator = GetComponentInChildren<Animator>();
        _player = GameManager.Instance.GetPlayer;
        _agent = GetComponent<NavMeshAgent>();
        _currentState = EnemyState.Idle;
    }

    private void FixedUpdate()
    {
        if (_currentState != EnemyState.Dead)
        {
            float distanceToPlayer = Vector3.Distance(transform.position, _player.transform.position);

            // The curve is sampled at distance over aggro range. With aggro 10 and the player 5
            // away it reads at 0.5, and a top speed of 20 times a sample of 0.6 gives 12. Inputs
            // above 1 occur when the player is beyond aggro range.
            _agent.speed = _movementTopSpeed * _enemyMovementSpeedCurve.Evaluate(distanceToPlayer / _aggroDistance);

            if (distanceToPlayer > _aggroDistance)
            {
                _currentState = EnemyState.Idle;
                _agent.isStopped = true;
                _enemyAnimator.SetFloat("MovementMagnitude", 0);
                _enemyAnimator.SetLayerWeight(1, 0f);
            }
            else if (distanceToPlayer > _attackDistance && distanceToPlayer < _aggroDistance)
            {
                _currentState = EnemyState.Chase;
                _agent.isStopped = false;
                _agent.SetDestination(_player.transform.position);
                _enemyAnimator.SetFloat("MovementMagnitude", _enemyMovementTransitionCurve.Evaluate(_agent.speed / _movementTopSpeed));
                _enemyAnimator.SetLayerWeight(1, 0f);
            }
            else
            {
                _currentState = EnemyState.Attack;
                _agent.isStopped = false;
                _agent.SetDestination(_player.transform.position);
                _enemyAnimator.SetFloat("MovementMagnitude", _enemyMovementTransitionCurve.Evaluate(_agent.speed / _movementTopSpeed));
                // Weight 1 on layer 1 blends in the attack layer; the other states set it to 0.
                _enemyAnimator.SetLayerWeight(1, 1f);
            }
        }
        else
        {
            // Dead enemies are halted on every step until the delayed destroy in Die runs.
            _agent.speed = 0;
            _agent.isStopped = true;
        }
    }
    #endregion

    public void TriggerTakeDamage(float damage)
    {
        if (_isTakingDamage == false)
        {
            _isTakingDamage = true;

            // Invoking gotHit also runs any other subscribers. TakeDamage removes one health per
            // accepted hit, whatever the damage value.
            gotHit?.Invoke(damage);

            Invoke("ResetTakingDamage", _hitCooldownTime);
        }
    }

    private void TakeDamage(float damage)
    {
        _health--;

        // The record is rebuilt from this component after every hit, so saved health follows the
        // current value.
        _enemyData = new EnemyData(this);
        SerializationManager.Instance.UpdateEnemyData(_enemyID.id, _enemyData);

        // The Dead check stops further hits during the death animation from calling Die again.
        if (_health <= 0 && _currentState != EnemyState.Dead)
            Die();
    }

    private void Die()
    {
        _currentState = EnemyState.Dead;
        _enemyAnimator.SetLayerWeight(1, 0);
        _enemyAnimator.SetTrigger("DeathZombie");

        Destroy(this.gameObject, 5f);
    }

    private void ResetTakingDamage()
    {
        _isTakingDamage = false;
    }
}

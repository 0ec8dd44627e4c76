/// <summary>
/// Four enemy states; Idle is zero, so default values read Idle.
/// </summary>
public enum EnemyState
{
    Idle,
    Chase,
    Attack,
    Dead
}

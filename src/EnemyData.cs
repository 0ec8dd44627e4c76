/*
 * Serializable record of one enemy's health and destroyed flag, as kept in save data.
 */
using UnityEngine;

[System.Serializable]
public class EnemyData 
{
    public bool isDestroyed;
    public int health;

    public EnemyData()
    {
        this.isDestroyed = false;
        this.health = Enemy.DEFAULT_HEALTH;
    }

    public EnemyData(bool isDestroyedData, int healthData)
    {
        this.isDestroyed = isDestroyedData;
        this.health = healthData;
    }

    public EnemyData(Enemy enemy)
    {
        // Zero or negative health counts as destroyed, so health 0 gives true.
        this.isDestroyed = enemy.Health <= 0;
        this.health = enemy.Health;
    }
}

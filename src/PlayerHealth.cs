/*
 * Holds integer health points and a death flag. reduceHealth derives the flag from the points,
 * while setDeathStatus lets a caller overwrite it directly.
 */
using UnityEngine;

public class PlayerHealth 
{

    private int currentHealth;
    private int totalhealth;
    private bool isDead;
    protected EventHandler eventHandler;

	


    public PlayerHealth(int totalhealth)
    {
        this.totalhealth = totalhealth;
        currentHealth = totalhealth;
        isDead = false;
    }
    public int getTotalHealth()
    {
        return totalhealth;
    }

    public int getCurrentHealth()
    {
        return currentHealth;
    }

    /// <summary>
    /// The value is stored without clamping, so it may exceed the total or be negative.
    /// </summary>
    public void setCurrentHealth(int health)
    {
        currentHealth = health; 
    }

    /// <summary>
    /// Subtraction happens only while health is above zero, so the result can overshoot below zero.
    /// For example, 3 minus 5 gives -2 and marks death, and later calls change nothing.
    /// </summary>
    public void reduceHealth(int healthDecrement)
    {
        if (currentHealth > 0)
        {
            currentHealth -= healthDecrement;
			isDead = checkDeathStatus();
            
        }
    }
    public void regenerateHealth()
    {

        // Regains one point per call and stops at the total.
        if (currentHealth < totalhealth)
        {
            currentHealth += 1;
        }
    }

    public bool getDeathStatus()
    {
        return isDead;
    }

    public void setDeathStatus(bool deathStatus)
    {
        isDead = deathStatus; 
    }

    /// <summary>
    /// Zero counts as dead, as does any negative value.
    /// </summary>
    private bool checkDeathStatus()
    {
        if (currentHealth <= 0)
            return true;

        return false;
    }

}

/*
 * Switches for a snake head's bite hitbox. Enabling the bite makes the head immune by clearing its
 * four hellbreak and rolling-claw flags, and EnableHellbreak sets them again.
 */
using UnityEngine;

public class SnakeBody : MonoBehaviour
{
    public Snake snakeHead;
    public GameObject bite;


    // Start is called before the first frame update
    void Start()
    {
    }

    

    public void DisableBiteCollision()
    {
        bite.SetActive(false);
    }

    public void EnableBiteCollision()
    {
        bite.SetActive(true);
        snakeHead.myEnemy.canHellbreak = false;
        snakeHead.myEnemy.canRollingClaw = false;

        snakeHead.myEnemy.hellbreakable = false;
        snakeHead.myEnemy.rollingClawable = false;
    }


    public void EnableHellbreak()
    {
        snakeHead.myEnemy.canHellbreak = true;
        snakeHead.myEnemy.canRollingClaw = true;

        snakeHead.myEnemy.hellbreakable = true;
        snakeHead.myEnemy.rollingClawable = true;
    }
}

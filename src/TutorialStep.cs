/*
 * Moves a tutorial arrow back and forth along one axis. It travels from its start position out by
 * distanace in the chosen direction and back, at speed units per second, and holds still while
 * Global.pause is set.
 */
using UnityEngine;

public class TutorialStep : MonoBehaviour
{

    public ArrowDirection direction;
    public enum ArrowDirection
    {
        left,
        right,
        down,
        up
    }

    public float distanace;
    public float speed;

    /// <summary>
    /// Captured once in Start, so the arrow swings about where it stood at that moment.
    /// </summary>
    float startPos;
    float currentDistanace;
    bool forwardDirection = true;

    void Start()
    {
        if (direction == ArrowDirection.left || direction == ArrowDirection.right)
        {
            startPos = gameObject.transform.position.x;
        }
        else if (direction == ArrowDirection.up || direction == ArrowDirection.down)
        {
            startPos = gameObject.transform.position.y;
        }
        currentDistanace = 0;
    }

    void Update()
    {
        if (Global.pause)
        {
            return;
        }

        if (forwardDirection)
        {
            currentDistanace += speed * Time.deltaTime;
            // Clamping at each end and flipping direction gives a ping-pong motion. For example,
            // distanace 1 and speed 2 take 0.5 s out and 0.5 s back.
            if (currentDistanace > distanace)
            {
                currentDistanace = distanace;
                forwardDirection = false;
            }
        }
        else
        {
            currentDistanace -= speed * Time.deltaTime;
            if (currentDistanace < 0)
            {
                currentDistanace = 0;
                forwardDirection = true;
            }
        }

        // Only the moving axis is written; the other coordinates keep their current values.
        Vector3 position = gameObject.transform.position;
        if (direction == ArrowDirection.left || direction == ArrowDirection.right)
        {
            position.x = startPos + (direction == ArrowDirection.left ? -currentDistanace : currentDistanace);
        }
        else if (direction == ArrowDirection.up || direction == ArrowDirection.down)
        {
            position.y = startPos + (direction == ArrowDirection.down ? -currentDistanace : currentDistanace);
        }
        gameObject.transform.position = position;
    }
}

/*
 * Chases goal one grid unit at a time while moveAble holds and scene and part match the
 * controller's current scene and part. Each Update picks a primary direction along the longer axis
 * and a perpendicular alternative toward goal. When no step is in progress, Check raycasts the
 * primary, then the alternative, and the first clear one becomes the target. The object then
 * glides there at speed, and arrival allows the next choice.
 */
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;

public class 追逐器 : MonoBehaviour
{
    public int part, scene;     // Make sure the character is in the scene.
    public bool moveAble;  // Make sure the image is in the scene and the character ain't in a dialogue.
    public float speed;
    public Transform goal;
    public float flame;
    public Sprite[] a, b, c, d;
    bool move = true;
    Vector2 direction = new Vector2(0, 0);
    Vector2 alternativeDirection = new Vector2(0, 0);
    Vector2 target;
    bool chase;
    AudioSource audio;
    总控器 master;
    SpriteRenderer renderer;
    RaycastHit2D ray;
    LayerMask layerMask;
    int picture;

    private void Start()
    {
        audio = GetComponent<AudioSource>();
        target = transform.position;
        master = GameObject.Find("场景控制器").GetComponent<总控器>();
        layerMask = master.layerMask;
        renderer = GetComponent<SpriteRenderer>();
    }


    void Update()
    {
        if (moveAble && scene == master.场景数 && part == master.场景部分)
        {
            var distanceX = goal.position.x - transform.position.x;
            var distanceY = goal.position.y - transform.position.y;

            if (distanceX == 0 && distanceY == 0)
            {
                direction = Vector2.zero;
                alternativeDirection = Vector2.zero;
            }
            else if (Mathf.Abs(distanceY) >= Mathf.Abs(distanceX))
            {
                // Up is chosen exactly when distanceY is positive: a negative distanceY above
                // distanceX would need |distanceX| > |distanceY|.
                if (distanceY > distanceX || distanceY > 0) direction = Vector2.up;
                else direction = Vector2.down;
            }
            else
            {
                // Ties in magnitude went vertical above, so this branch only sees a strictly
                // longer x axis.
                if (distanceX < 0) direction = Vector2.left;
                else direction = Vector2.right;
            }

            // Example: distanceX 3 and distanceY -2 give right as primary and down as alternative;
            // with zero on either axis there is no alternative.
            if (distanceY > 0)
            {
                if (distanceX > 0) alternativeDirection = direction != Vector2.up ? Vector2.up : Vector2.right;
                else if (distanceX < 0) alternativeDirection = direction != Vector2.up ? Vector2.up : Vector2.left;
                else alternativeDirection = Vector2.zero;
            }
            else if (distanceY < 0)
            {
                if (distanceX < 0) alternativeDirection = direction != Vector2.down ? Vector2.down : Vector2.left;
                else if (distanceX > 0) alternativeDirection = direction != Vector2.down ? Vector2.down : Vector2.right;
                else alternativeDirection = Vector2.zero;
            }
            else alternativeDirection = Vector2.zero;
        }
        else
        {
            direction = Vector2.zero;
            alternativeDirection = Vector2.zero;
        }

        if (move)
        {
            // Time.time 1.5, speed 2 and flame 4 give 12, which is frame 0 for four pictures; b, c
            // and d need at least a.Length sprites.
            picture = (int)(Time.time * speed * flame) % a.Length;

            // When both are blocked, the sprite shows the first frame facing the primary
            // direction.
            if (!Check(direction) && !Check(alternativeDirection))
            {
                picture = 0;
                LoadSprite(direction);
            }
            // With no direction, target is pinned here and the first c sprite shows.
            if (direction == Vector2.zero)
            {
                target = transform.position;
                renderer.sprite = c[0];
            }
        }

        if (chase)
        {
            transform.position = Vector2.MoveTowards(transform.position, target, Time.deltaTime * speed);
        }

        // Also reached when idle at the target, so move is set true again each frame.
        if ((Vector2)transform.position != target)
        {
            return;
        }
        renderer.sortingOrder = -(int)transform.position.y;
        chase = false;
        move = true;
    }

    void LoadSprite(Vector2 targetDirection)
    {
        if (targetDirection == Vector2.up)
        {
            renderer.sprite = a[picture];
        }
        else if (targetDirection == Vector2.left)
        {
            renderer.sprite = b[picture];
        }
        else if (targetDirection == Vector2.down)
        {
            renderer.sprite = c[picture];
        }
        else if (targetDirection == Vector2.right)
        {
            renderer.sprite = d[picture];
        }
    }

    bool Check(Vector2 directionValue)
    {
        ray = Physics2D.Raycast(transform.position, directionValue, 1, layerMask);
        if (!ray.collider.IsUnityNull())
        {
            return false;
        }
        target = directionValue + (Vector2)transform.position;
        LoadSprite(directionValue);
        // move stays false until arrival, so the direction is not re-chosen mid-step.
        move = false;
        chase = true;
        return true;
    }
}

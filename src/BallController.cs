/*
 * Lets the player drag and throw a "Player"-tagged ball with one finger and slide this object with
 * two. A single touch that begins raycasts from the main camera, and a hit records that body, the
 * hit distance and the grab offset in three dictionaries keyed by finger id. Later moved and ended
 * phases for the same finger read those entries. Trigger contacts report baskets to GameManager
 * and put the ball back on a restart zone.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallController : MonoBehaviour
{
    public float perspectiveZoomSpeed = 0.5f;
    public float orthoZoomSpeed = 0.5f;
    public float moveSpeed = 1f;
    public float maxSpeedChange = 10.0f;


    /// <summary>
    /// Keyed by fingerId; TouchEnded sets the value to null but keeps the key, so a later
    /// TouchBegan for that finger overwrites it.
    /// </summary>
    private Dictionary<int, Rigidbody> touchedBodies = new Dictionary<int, Rigidbody> ();
    private Dictionary<int, float> bodyDistances = new Dictionary<int, float>();
    private Dictionary<int, Vector3> touchOffsets = new Dictionary<int, Vector3>();

    void Update()
    {
        if (Input.touchCount == 0) {
            return;
        }

        Touch touch1 = Input.GetTouch (0);

        if (Input.touchCount == 1) {
            switch (touch1.phase) {
            case TouchPhase.Began:
                TouchBegan (touch1);
                break;
            case TouchPhase.Stationary:
                break;
            case TouchPhase.Moved:
                TouchMoved (touch1);
                break;
            case TouchPhase.Ended:
                TouchEnded (touch1);
                break;
            case TouchPhase.Canceled:
                break;
            }
        } else if (Input.touchCount == 2) {

            Touch touch2 = Input.GetTouch (1);

            // If any touch is moved dynamically
            if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved) {
                MoveCharacter (touch1, touch2);
            }

        }
    }

    void TouchBegan (Touch t)
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay (t.position);
        if (Physics.Raycast (ray, out hit)) {
            if (hit.collider.gameObject.CompareTag ("Player")) {
                // Gravity stays off after a restart until the ball is grabbed.
                hit.rigidbody.useGravity = true;
                touchedBodies [t.fingerId] = hit.rigidbody;
                bodyDistances [t.fingerId] = hit.distance;
                touchOffsets [t.fingerId] = hit.point - hit.rigidbody.position;
            }
        }
    }

    void TouchMoved (Touch t)
    {
        if (!touchedBodies.ContainsKey (t.fingerId)) {
            return;
        }
        Rigidbody body = touchedBodies [t.fingerId];
        if (body == null || t.deltaTime == 0) {
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay (t.position);
        // Keeps the grab depth by placing the target at the original hit distance along the
        // current ray.
        Vector3 destination = ray.origin + ray.direction * bodyDistances [t.fingerId];
        Vector3 destinationOffset = destination - touchOffsets[t.fingerId];

        // This is the speed needed to close the gap in one touch frame: a 0.5 unit gap over 0.02 s
        // gives 25 units/s, which the check below caps at 10 by default.
        Vector3 newVelocity = (destinationOffset - body.position) / t.deltaTime;

        if (newVelocity.magnitude > maxSpeedChange) {
            newVelocity = newVelocity.normalized * maxSpeedChange;
        }

        // Adds the difference, so the velocity becomes newVelocity whatever the mass is.
        body.AddForce (newVelocity - body.velocity, ForceMode.VelocityChange);
    }

    void TouchEnded (Touch t)
    {
        if (!touchedBodies.ContainsKey (t.fingerId)) {
            return;
        }
        Rigidbody body = touchedBodies [t.fingerId];
        if (body == null) {
            return;
        }

        // Tilts the release velocity 45 degrees about the world x axis.
        body.velocity = Quaternion.AngleAxis (45, Vector3.right) * body.velocity;

        touchedBodies [t.fingerId] = null;
    }

    void MoveCharacter (Touch t1, Touch t2)
    {
        // The two finger deltas are summed, not averaged; screen y maps to world -z.
        Vector2 touchCenterDelta = (t1.deltaPosition + t2.deltaPosition) * 0.1f * moveSpeed * Time.deltaTime;
        transform.position += new Vector3 (touchCenterDelta.x, 0, -touchCenterDelta.y);
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Basket"))
        {
            GameManager.instance.MadeBasket();
        }

        if (c.CompareTag("RestartPlacement"))
        {
            gameObject.transform.position = new Vector3(0.049f, 9.57f, 31.35f);
            Rigidbody ball = gameObject.GetComponent<Rigidbody>();
            ball.velocity = Vector3.zero;
            ball.useGravity = false;
            // This resets the trigger object's rotation, not the ball's.
            c.gameObject.transform.eulerAngles = Vector3.zero;
            ball.angularVelocity = Vector3.zero;
        }
    }
}

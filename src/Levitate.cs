/*
 * Bobs this object around its start position on a sine wave scaled per axis, unless a one-unit ray
 * along rayDir, starting one rayDir step away, hits the Block layer.
 */
using UnityEngine;

public class Levitate : MonoBehaviour
{
    public float speed = 1.0f; //how fast it shakes
    public UnityEngine.Events.UnityEvent onOneCycle;
    public float XOffset;
    public float YOffset;
    public float ZOffset;

    private Vector3 originalPosition;
    private float originalPositionX;
    private float originalPositionY;
    private float originalPositionZ;
    private Transform cachedTransform;

    private float previousValue;

    public Vector2 rayDir = Vector2.down;

    private int blockLayerMask;

    void Start()
    {
        blockLayerMask = LayerMask.GetMask("Block");

        cachedTransform = transform;
        originalPosition = cachedTransform.position;

        RaycastHit2D hit = Physics2D.Raycast(new Vector2(cachedTransform.position.x, cachedTransform.position.y) + rayDir, rayDir, 1, LayerMask.GetMask("Block"));

        // A block found at start disables the component, so Update never runs and the object stays
        // put.
        if (hit.collider != null)
        {
            this.enabled = false;
        }
    }

    void Update()
    {
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(cachedTransform.position.x, cachedTransform.position.y) + rayDir, rayDir, 1, blockLayerMask);

        if (hit.collider != null)
        {
            // A block appearing later snaps the object back to its start position for that frame.
            cachedTransform.position = originalPosition;
            return;
        }

        float delta = Mathf.Sin(Time.time * speed);

        // Fires once per sine period, on the crossing from negative to positive; with speed 1 that
        // is about every 6.28 seconds, and never on the first frame since previousValue starts at
        // 0.
        if (previousValue < 0 && delta > 0)
        {
            onOneCycle.Invoke();
        }

        previousValue = delta;

        var xPos = originalPosition.x + (delta * XOffset);
        var yPos = originalPosition.y + (delta * YOffset);
        var zPos = originalPosition.z + (delta * ZOffset);

        cachedTransform.position = new Vector3(xPos, yPos, zPos);
    }
}

/*
 * Breaks a glass pane into a grid of smaller pieces when its speed changes sharply between physics
 * steps or Crush is called, then destroys the pane. Pieces come from prefabGlass, which must carry
 * a BreakerWindows component, and can break again when cascading is on.
 */
using UnityEngine;

public class BreakerWindows : MonoBehaviour
{
    public static int HASH_CODE_TAG_GLASS = "Glass".GetHashCode();

    public int countPartX = 2, countPartZ = 2;
    public float timeLive = 8.0f;

    public GameObject prefabGlass;

    private Rigidbody rigidbody;

    private float prevSpeed;
    private float speed;
    private Vector3 prevPosition;
    public bool isCrushCascade;

    bool isTrigger;

    public void Init(int countPartX, int countPartZ, GameObject prefabGlass)
    {
        this.countPartX = countPartX;
        this.countPartZ = countPartZ;
        this.prefabGlass = prefabGlass;
    }

    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        speed = rigidbody.velocity.magnitude;

        // A speed jump of more than 2.5 between two physics steps, such as an impact, counts as a
        // break.
        if (Mathf.Abs(speed - prevSpeed) > 2.5f)
        {
            Crush();
        }

        prevSpeed = speed;
    }

    public void Crush()
    {
        if (GameSound.Instance != null)
        {
            GameSound.Instance.PlayBreakableWindow();
        }

        // Splits the pane into a countPartX by countPartZ grid; with 2 by 2, each piece is half
        // size, and the centred pieces start at -0.25.
        Vector3 scale = new Vector3(1.0f / countPartX, 1.0f, 1.0f / countPartZ);
        Vector3 tmpSc = Vector3.zero;

        // Centres the grid on the pane: with 3 parts, width is 1/3 and x runs -1/3, 0, 1/3.
        float x = (-scale.x * countPartX + scale.x) / 2;

        for (int i = 0; i < countPartX; i++)
        {
            float z = (-scale.z * countPartZ + scale.z) / 2;
            for (int j = 0; j < countPartZ; j++)
            {
                GameObject part = Instantiate(prefabGlass, transform);

                part.transform.localScale = scale;
                part.transform.localPosition = new Vector3(x, 0, z);
                // Pieces are placed in the pane's local space, then detached so they keep their
                // world position after the pane is destroyed.
                part.transform.parent = null;

                if (tmpSc.Equals(Vector3.zero))
                {
                    // The first detached piece's scale, with y taken from the pane, is reused for
                    // every piece.
                    tmpSc = part.transform.localScale;
                    tmpSc.y = transform.localScale.y;
                }

                part.transform.localScale = tmpSc;

                // Only pieces wider than 0.5 keep breaking, which ends the cascade once pieces get
                // small.
                part.GetComponent<BreakerWindows>().enabled = (isCrushCascade && part.transform.localScale.x > 0.5f);
                Destroy(part, timeLive);

                z += scale.z;
            }
            x += scale.x;
        }

        Destroy(gameObject);
    }
}

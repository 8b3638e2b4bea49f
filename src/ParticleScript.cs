using UnityEngine;

/// <summary>
/// Destroys its own object once the particle system has no live particles left.
/// </summary>
public class ParticleScript : MonoBehaviour
{
    private ParticleSystem ps;
    // Start is called before the first frame update
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // IsAlive includes child systems, so the object waits for all of them to finish.
        if (!ps.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}

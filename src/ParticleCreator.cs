using UnityEngine;

/// <summary>
/// Crash effects: particles from the prefab that fly out of a point and fall, each removed after a
/// short time.
/// </summary>
public class ParticleCreator : MonoBehaviour
{
    public GameObject prefabParticle;

    const float particleLifeTime = 1.0f;

    public void CreateExplodeAndFallDownEffect(int count, Vector2 position)
    {
        CreateParticles(count, position, 2.0f, 5.0f);
    }

    public void CreateExplodeAndFallDownEffectExtendedSpeedY(int count, Vector2 position)
    {
        CreateParticles(count, position, 5.0f, 10.0f);
    }

    void CreateParticles(int count, Vector2 position, float minSpeedY, float maxSpeedY)
    {
        for(int i = 0; i < count; i++)
        {
            GameObject particle = Instantiate(prefabParticle);
            particle.transform.position = position;
            particle.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-3.0f, 3.0f), Random.Range(minSpeedY, maxSpeedY));

            Destroy(particle, particleLifeTime);
        }
    }
}

/*
 * Spawns flockSize boids at random points in the object's box collider and adds each one to a
 * Cinemachine target group with weight 1. Every frame FlockingBehavior takes each boid's offset
 * from all the boids and sums three terms: repulsion from boids, players, walls and lamp posts;
 * velocity matching, scaled by closeness to the nearest player; and a pull toward the flock
 * centre. The sum is added to the boid's Rigidbody velocity, which is then clamped. Each term
 * weights by GaussianFalloffFunction.
 */
using Cinemachine;
using UnityEngine;

public class Flock : MonoBehaviour
{

    public CinemachineTargetGroup targetGroup;
    int flockSize = 10; // Il numero di Boids 

    Collider spawnArea;
    // Prefab of the Boid
    public GameObject boidPrefab;
    /// <summary>
    /// Filled in Start; distanceVectors uses the same indexing, which VelocityMatching relies on.
    /// </summary>
    GameObject[] boids;

    // Object that is attracting the Boids
    public GameObject[] playerTransform;

    //Array of all the walls, will be used to make the boids not fly into the walls
    public GameObject[] walls;

    public GameObject[] lampPosts;

    // le costanti
    float wallRepulsion = 7f;
    /// <summary>
    /// Each constant is a width for GaussianFalloffFunction, so a larger value reaches farther.
    /// </summary>
    float lampPostRepulsion = 1;
    /*
     * Queste costanti dicono quale forza ha il giocatore quando ci avviciniamo verso di lui
     */
    float playerRepulsion = 6f;
    float repulsionConstant = 2f;
    float velocityMatchingConstant = 15f;
    float centeringConstant = 0.001f;

    // Maximum magnitude that the movement of the boids can have
    float maxVelocity = 6.0f;

    public GameObject[] Boids { get { return boids;}}


    // Use this for initialization
    void Start()
    {
        spawnArea = GetComponent<BoxCollider>();
        boids = new GameObject[flockSize];
        CinemachineTargetGroup.Target[] targets = new  CinemachineTargetGroup.Target[flockSize];
        for (int i = 0; i < flockSize; i++)
        {

            // Size is twice extents, so each coordinate lands in [-extents, +extents]; the point
            // is used as a local offset at local height 0.
            Vector3 point = new Vector3(Random.value * spawnArea.bounds.size.x - spawnArea.bounds.extents.x, 0, Random.value * spawnArea.bounds.size.z - spawnArea.bounds.extents.z);
            // Instantiate the Boids as gameobjects
            GameObject boidObject = Instantiate(boidPrefab, transform.position, transform.rotation);
            // Descedents of the flock game object
            boidObject.transform.parent = transform;
            // Set spawnpoint of the boid
            boidObject.transform.localPosition = point;

            boids[i] = boidObject;

             targets[i].target = boids[i].transform;
             targets[i].weight = 1f;


        }

        targetGroup.m_Targets = targets;

    }



    /// <summary>
    /// Returns exp(-d²/c²): 1 at distance 0, about 0.37 when d equals c (d = 2, c = 2 gives e^-1),
    /// and near 0 past a few widths.
    /// </summary>
    float GaussianFalloffFunction(Vector3 distanceVector, float constant)
    {
        return Mathf.Exp(-Mathf.Pow(distanceVector.magnitude, 2) / Mathf.Pow(constant, 2));
    }

    public Vector3 Repulsion(GameObject currentBoid, Vector3[] distanceVectors)
    {
        Vector3 repulsionVariable = Vector3.zero;
        // Repulsion force
        for (int i = 0; i < distanceVectors.Length; i++)
        {
            // The boid's own zero vector adds nothing, and nearer boids push harder.
            repulsionVariable += distanceVectors[i] * GaussianFalloffFunction(distanceVectors[i], repulsionConstant);

        }

        //  Steering from the player
        for (int j = 0; j < playerTransform.Length; j++)
        {
            Vector3 distanceToPlayer = currentBoid.transform.position - playerTransform[j].transform.position;
            repulsionVariable += distanceToPlayer * GaussianFalloffFunction(distanceToPlayer, playerRepulsion);

        }
        // Steering from walls

        for (int k = 0; k < walls.Length; k++)
        {
            Collider wallPointCollider = walls[k].GetComponent<Collider>();
            // Nearest point on the collider's bounding box; a boid inside the box gets its own
            // position back, so that obstacle adds no push.
            Vector3 wallPoint = wallPointCollider.ClosestPointOnBounds(currentBoid.transform.position);
            Vector3 distanceToWall = currentBoid.transform.position - wallPoint;
            repulsionVariable += distanceToWall * GaussianFalloffFunction(distanceToWall, wallRepulsion);

        }
        for (int k = 0; k < lampPosts.Length; k++)
        {
            Collider lampPostCollider = lampPosts[k].GetComponent<Collider>();
            Vector3 lampPostPoint = lampPostCollider.ClosestPointOnBounds(currentBoid.transform.position);
            Vector3 distanceToLampPost = currentBoid.transform.position - lampPostPoint;
            repulsionVariable += distanceToLampPost * GaussianFalloffFunction(distanceToLampPost, lampPostRepulsion);

        }
        return repulsionVariable;
    }

    Vector3 VelocityMatching(GameObject currentBoid, Vector3[] distanceVectors)
    {
        Vector3 velocityVariable = Vector3.zero;
        for (int i = 0; i < boids.Length; i++)
        {
            // Sums every boid's velocity, its own included, weighted by how close each one is.
            Rigidbody r = boids[i].GetComponent<Rigidbody>();
            velocityVariable += r.velocity * GaussianFalloffFunction(distanceVectors[i], repulsionConstant);
        }

        return velocityVariable;
    }


    Vector3 Centering(GameObject currentBoid, Vector3[] distanceVectors)
    {
        Vector3 centeringVariable = Vector3.zero;
        for (int i = 0; i < distanceVectors.Length; i++)
        {
            // Summing -(self - other) over n boids gives n times (centroid - self); with ten boids
            // and 0.001, that is 0.01 of the offset to the centre per frame.
            centeringVariable += -distanceVectors[i] * centeringConstant;
        }

        return centeringVariable;
    }


    void FlockingBehavior()
    {
        for (int i = 0; i < flockSize; i++)
        {
            // get the current boid
            GameObject currentBoid = boids[i];

            Vector3 velocityChange = Vector3.zero;
            Vector3[] distanceVectors = new Vector3[flockSize];
            for (int j = 0; j < flockSize; j++)
            {
                distanceVectors[j] = currentBoid.transform.position - boids[j].transform.position;
            }

            // Get our player.

            Vector3 distanceToNearestPlayer = Vector3.positiveInfinity;
            // With no players the distance stays infinite, its falloff is 0, and velocity matching
            // is switched off.
            for (int j = 0; j < playerTransform.Length; j++)
            {
                var distanceToPlayer = currentBoid.transform.position - playerTransform[j].transform.position;
                if (distanceToPlayer.magnitude < distanceToNearestPlayer.magnitude)
                {
                    distanceToNearestPlayer = distanceToPlayer;
                }
            }

            // Add the functions together
            velocityChange += Repulsion(currentBoid, distanceVectors);
            // With width 15, alignment is full near a player and fades far away.
            velocityChange += VelocityMatching(currentBoid, distanceVectors) * GaussianFalloffFunction(distanceToNearestPlayer, velocityMatchingConstant);
            velocityChange += Centering(currentBoid, distanceVectors);

            Rigidbody boidRigidbody = currentBoid.GetComponent<Rigidbody>();
            // Change the boid velocity
            boidRigidbody.velocity += velocityChange;
            // Velocity builds up across frames and its length is capped at maxVelocity.
            boidRigidbody.velocity = Vector3.ClampMagnitude(boidRigidbody.velocity, maxVelocity);
        }

    }


    // Update is called once per frame
    void Update()
    {
        FlockingBehavior();


    }
}

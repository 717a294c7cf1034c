/*
 * Flies a rocket from the object tagged Launcher toward the nearest enemy. Start caches objects
 * tagged Enemy. iTween then moves the rocket for 0.5 s near the launcher and, on completion,
 * toward the target's position over 1 s. LateUpdate re-picks the nearest enemy each frame and
 * shows only its child 0 as a marker; with no enemies, the player's child 3 is the target. A hit
 * on an Enemy deals 300 damage, then two effects spawn and the rocket is removed.
 */
using UnityEngine;

public class HomingMissile_Launcher : MonoBehaviour
{


    public GameObject closestTarget;
    public GameObject rocketLauncher;
    public GameObject explosiveDamage;
    public GameObject explosion;
    public GameObject noTarget;
    public GameObject[] enemiesInScene;
    GameObject closestEnemy;
    public float velocity;



    public bool enemyFound;

    // Use this for initialization
    void Start()
    {
        enemiesInScene = GameObject.FindGameObjectsWithTag("Enemy");
        rocketLauncher = GameObject.FindWithTag("Launcher");
        noTarget = GameObject.FindGameObjectWithTag("Player").transform.GetChild(3).gameObject;
        fireRocket();
     // Integer Random.Range excludes its maximum, so the x offset is always 10 and z is 10 or 11.
     // The x and y offsets are scaled by deltaTime; for example, 10 × 0.016 = 0.16.
     iTween.MoveTo(gameObject, iTween.Hash("x", rocketLauncher.transform.position.x + Random.Range(10, 11) * Time.deltaTime, "y", rocketLauncher.transform.position.y + Random.Range(10, 13) * Time.deltaTime, "z", rocketLauncher.transform.position.z + Random.Range(10, 12), "time", 0.5f, "oncomplete", "onCompletePart1"));
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
        fireRocket();
    }

    void onCompletePart1()
    {
        fireRocket();
        transform.LookAt(closestTarget.transform);
        // The target's position is read once here, so later retargeting changes the marker but not
        // this move.
        iTween.MoveTo(gameObject, iTween.Hash("x", closestTarget.transform.position.x, "y", closestTarget.transform.position.y, "z", closestTarget.transform.position.z, "time", 1));
    }

    void fireRocket()
    {
        // Enemies destroyed since Start drop out of the cached list.
        enemiesInScene = System.Array.FindAll(enemiesInScene, enemy => enemy != null);
        if (enemiesInScene.Length > 0 && enemiesInScene[0] != null)
        {
            closestTarget = findClosestTarget();
            enemyFound = true;
            closestTarget.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            closestTarget = noTarget;
        }
    }

    GameObject findClosestTarget()
    {
        // Squared distances keep the same order as real ones without a square root.
        float distance = Mathf.Infinity;
        for (int i = 0; i < enemiesInScene.Length; i++)
        {
            Vector3 diff = enemiesInScene[i].transform.position - rocketLauncher.transform.position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closestEnemy = enemiesInScene[i];
                distance = curDistance;
            }
        }
        // Every marker is cleared before the nearest one is turned on.
        for (int i = 0; i < enemiesInScene.Length; i++)
        {
            enemiesInScene[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        closestEnemy.transform.GetChild(0).gameObject.SetActive(true);
        return closestEnemy;
    }

    void OnCollisionEnter(Collision col)
    {
        if ((col.transform.tag) == "Enemy")
        {
            col.transform.GetComponent<HealthManager>().applyDamage(300);
        }
        // Turns off the marker on the last chosen target, if it still stands, whatever the rocket
        // actually hit.
        if (enemyFound && closestEnemy != null)
        {
            closestEnemy.transform.GetChild(0).gameObject.SetActive(false);
        }
        
        Instantiate(explosiveDamage, transform.position, transform.rotation);
        Instantiate(explosion, transform.position, transform.rotation);
        Destroy(this.gameObject);

      
        
    }
}

/*
 * Spawns a trail effect in front of the player's bike that knocks traffic cars and obstacles aside
 * when its trigger touches them. Enabling it shows the flame wave, and 2.1 seconds later the clear
 * indicator replaces it. m_isShowingClearEffect records which of the two is showing, and each hit
 * branches on it. Before the switch, a hit gives the car or obstacle a shove and a spin, then
 * hides it one second later. After the switch, the first hit launches the target, turns on
 * m_clearObject and deactivates this object.
 */
using UnityEngine;
using System.Collections;

public class Sonic : MonoBehaviour
{
    public Transform m_bikeTransform;
    public Transform m_flameWave;
    public Transform m_clearEffectIndicator;
    bool m_isShowingClearEffect = false;
    public GameObject m_clearObject;
    // Use this for initialization.
    void Start()
    {   
        m_bikeTransform = GameObject.FindGameObjectWithTag("Player").transform;
        // The effect is placed 4 units ahead of the bike and 0.15 up, facing the same way. Start
        // runs once per component lifetime, so re-enabling the object later does not move it back
        // here.
        transform.position = m_bikeTransform.position + (m_bikeTransform.forward * 4f) + (m_bikeTransform.up * 0.15f);
        transform.rotation = m_bikeTransform.rotation;
    }
    void OnEnable()
    {
        PlayFlameEffect();
        m_isShowingClearEffect = false;
        // The method is called by its string name, so renaming PlayClearEffectIndicator would
        // break this call without a compile error.
        Invoke("PlayClearEffectIndicator", 2.1f);
    }
    public void PlayFlameEffect()
    {
        m_flameWave.gameObject.SetActive(true);
        m_clearEffectIndicator.gameObject.SetActive(false);
        m_isShowingClearEffect = false;
    }
    public void PlayClearEffectIndicator()
    {

        m_clearEffectIndicator.gameObject.SetActive(true);
        m_flameWave.gameObject.SetActive(false);
        m_isShowingClearEffect = true;
    }
    public void StartSonicClear()
    {

        m_clearObject.SetActive(true);
        // Deactivating this object also stops any DestroyAICar or DestroyObstacles coroutines
        // still waiting on this component.
        gameObject.SetActive(false);
    }
    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "AICar" || collision.gameObject.tag == "PoliceCar")
        {
            // The vehicle root sits two levels above the collider that was hit, so the physics
            // body and CVehicle are looked up there.
            GameObject collidedVehicle = collision.gameObject.transform.parent.parent.gameObject;
            if (collidedVehicle.rigidbody == null)
            {
                collidedVehicle.AddComponent<Rigidbody>();
            }
            Rigidbody vehicleRigidBody = collidedVehicle.rigidbody;
            // ForceMode.VelocityChange below ignores mass, so these values only shape how the car
            // moves and collides afterwards.
            vehicleRigidBody.mass = 100;
            vehicleRigidBody.drag = 0.5f;
            CVehicle aiscript = null;
            if (collidedVehicle.GetComponent<CVehicle>() != null)
            {
                aiscript = collidedVehicle.GetComponent<CVehicle>();
                aiscript.m_isUnderSonicEffect = true;
            }
            // All constraints are cleared so the car can tumble.
            vehicleRigidBody.constraints = RigidbodyConstraints.None;

            RaycastHit leftplayerNearestPoint, rightplayerNearestPoint;
            // Rays start 3 units above the bike, so low geometry does not block them.
            Vector3 sourcePoint = new Vector3(m_bikeTransform.position.x, m_bikeTransform.position.y + 3, m_bikeTransform.position.z);
            // A ray that hits nothing leaves its distance at the full 36, so an open side counts
            // as the most room.
            float leftDistance = 36f;
            if (Physics.Raycast(sourcePoint, -m_bikeTransform.right, out leftplayerNearestPoint, 36f))
            {
                leftDistance = Vector3.Distance(sourcePoint, leftplayerNearestPoint.point);
            }
            float rightDistance = 36f;
            if (Physics.Raycast(sourcePoint, m_bikeTransform.right, out rightplayerNearestPoint, 36f))
            {
                rightDistance = Vector3.Distance(sourcePoint, rightplayerNearestPoint.point);
            }
            // Example: the left ray hits at 10 and the right ray hits nothing, so rightDistance
            // stays 36. Since 36 > 10, the car gets a positive local x push, and the else branch
            // mirrors that with a negative x.
            if (rightDistance > leftDistance)
            {
                if (!m_isShowingClearEffect)
                {
                    // The forward (z) component is negated for cars flagged m_isInOppDirection.
                    if (aiscript.m_isInOppDirection)
                    {
                        vehicleRigidBody.AddRelativeForce(Random.Range(4f, 10f), 10, -60f, ForceMode.VelocityChange);
                    }
                    else
                    {
                        vehicleRigidBody.AddRelativeForce(Random.Range(4f, 10f), 10, 60f, ForceMode.VelocityChange);
                    }
                    // The spin is a velocity change about the car's own x axis.
                    vehicleRigidBody.AddRelativeTorque(-Vector3.right * 80f, ForceMode.VelocityChange);
                    StartCoroutine(DestroyAICar(collidedVehicle));
                }
                else
                {
                    // Once the clear indicator is showing, the hit hands off to the clear object
                    // instead of queuing a delayed hide.
                    StartSonicClear();
                    m_clearEffectIndicator.gameObject.SetActive(false);
                    vehicleRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
                    if (!aiscript.m_isInOppDirection)
                    {
                        vehicleRigidBody.AddRelativeForce(2, 20, 100f, ForceMode.VelocityChange);
                    }
                    else
                    {
                        vehicleRigidBody.AddRelativeForce(2, 20, -100f, ForceMode.VelocityChange);
                    }

                }
            }
            else
            {
                if (!m_isShowingClearEffect)
                {
                    if (aiscript.m_isInOppDirection)
                    {
                        vehicleRigidBody.AddRelativeForce(-Random.Range(4f, 10f), 10, -60f, ForceMode.VelocityChange);
                    }
                    else
                    {
                        vehicleRigidBody.AddRelativeForce(-Random.Range(4f, 10f), 10, 60f, ForceMode.VelocityChange);
                    }

                    vehicleRigidBody.AddRelativeTorque(-Vector3.right * 80f, ForceMode.VelocityChange);
                    StartCoroutine(DestroyAICar(collidedVehicle));
                }
                else
                {
                    StartSonicClear();
                    m_clearEffectIndicator.gameObject.SetActive(false);
                    if (!aiscript.m_isInOppDirection)
                    {
                        vehicleRigidBody.AddRelativeForce(-2, 20, 100f, ForceMode.VelocityChange);
                    }
                    else
                    {
                        vehicleRigidBody.AddRelativeForce(-2, 20, -100f, ForceMode.VelocityChange);
                    }

                }
            }
        }
        else if (collision.gameObject.tag == "Stumble" || collision.gameObject.tag == "Finish")
        {
            Rigidbody obsRigidBody = null;
            GameObject obsObject = collision.gameObject;

            // obsRigidBody is set only when the Rigidbody is added here, so an obstacle that
            // already had one gets no force below.
            if (obsObject.rigidbody == null)
            {
                obsObject.AddComponent<Rigidbody>();
                obsRigidBody = obsObject.GetComponent<Rigidbody>();
            }
            if (!m_isShowingClearEffect)
            {
                if (obsRigidBody != null)
                {
                    obsRigidBody.AddRelativeForce(50f, 10, 2, ForceMode.VelocityChange);
                    obsRigidBody.AddRelativeTorque(new Vector3(Random.Range(-10f, 10f),
                        Random.Range(-10f, 10f), Random.Range(-10f, 10f)), ForceMode.VelocityChange);
                }
                StartCoroutine(DestroyObstacles(obsObject));
            }
            else
            {
                StartSonicClear();
                m_clearEffectIndicator.gameObject.SetActive(false);
                if (obsRigidBody != null)
                {
                    obsRigidBody.AddRelativeForce(80f, 10, 0, ForceMode.VelocityChange);
                }
            }
        }
    }

    /// <summary>
    /// Waits one second so the knocked car stays visible. It then removes the Rigidbody, re-enables
    /// CVehicle and hides the car. The Unity null check skips cars destroyed in the meantime.
    /// </summary>
    IEnumerator DestroyAICar(GameObject collidedVehicle)
    {
        yield return new WaitForSeconds(1.0f);
        if (collidedVehicle)
        {
            CVehicle aiscript = collidedVehicle.GetComponent<CVehicle>();
            Rigidbody vehicleRigidBody = collidedVehicle.GetComponent<Rigidbody>();
            Destroy(vehicleRigidBody);
            aiscript.enabled = true;
            collidedVehicle.SetActive(false);
        }
        yield return null;
    }
    /// <summary>
    /// Uses the same one-second delay as DestroyAICar. It removes any Rigidbody still on the
    /// obstacle before hiding it.
    /// </summary>
    IEnumerator DestroyObstacles(GameObject obstacleObject)
    {
        yield return new WaitForSeconds(1.0f);
        if (obstacleObject)
        {
            Rigidbody obstacleRigidBody = obstacleObject.GetComponent<Rigidbody>();
            if (obstacleRigidBody != null)
                Destroy(obstacleRigidBody);
            obstacleObject.SetActive(false);
        }
        yield return null;
    }
}

/*
 * Keeps the camera at a fixed x offset from the player while the player is alive and the camera is
 * left of SpawnTrap's destination. It also plays a short shake requested through ActiveShake. The
 * next Update consumes that request and records the current pose as the shake origin. Each later
 * frame jitters position and rotation around that origin until the intensity decays to zero.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    float m_shakeIntensity;
    float m_shakeDecay;
    Vector3 m_originPosition;
    Quaternion m_originRotation;
    bool shaked;

    void Start() {
        shaked = false;
    }
    
    public void ActiveShake()
    {
        shaked = true;
    }

    void Update() {
        if (PlayerController.instance != null && PlayerController.instance.isAlive == true)
        {
            //follow player when auto-running
            if (transform.position.x < SpawnTrap.instance.destinationX)
            {
                MoveTheCamera();
            }

        }

        //When camera is shook, call ActiveShake()
        if (shaked == true)
        {
            // Captured after following, so the shake jitters around this frame's followed
            // position.
            m_originPosition = transform.position;
            m_originRotation = transform.rotation;
            Shake();
            shaked = false;
        }


        if (m_shakeIntensity > 0)
        {
            //Shake the position and rotation
            transform.position = m_originPosition + Random.insideUnitSphere * m_shakeIntensity;
            // Each quaternion component is offset directly, and the result is not normalized.
            transform.rotation = new Quaternion(
                m_originRotation.x + Random.Range(-m_shakeIntensity, m_shakeIntensity) * .1f,
                m_originRotation.y + Random.Range(-m_shakeIntensity, m_shakeIntensity) * .1f,
                m_originRotation.z + Random.Range(-m_shakeIntensity, m_shakeIntensity) * .1f,
                m_originRotation.w + Random.Range(-m_shakeIntensity, m_shakeIntensity) * .1f);
            // With the defaults of 0.1 intensity and 0.01 decay, the shake lasts about ten frames.
            m_shakeIntensity -= m_shakeDecay;
        }
    }

    private void MoveTheCamera()
    {
        Vector3 tempPos = transform.position;

        tempPos.x = PlayerController.instance.GetPositionX() + Configuration.instance.cameraLeft;

        transform.position = tempPos;
    }
    
    //Logic to set default values for shaking intensity and decay
    public void Shake()
    {
        // A shake that is already running is neither restarted nor made stronger.
        if (m_shakeIntensity <= 0)
        {
            m_shakeIntensity = 0.1f;
            m_shakeDecay = 0.01f;

        }
    }
}

/*
 * Drives water effects: WaterTimer feeds a scaled, accumulating time to all shaders, and
 * WaterSplash spawns splash prefabs at a water surface above the object. WaterSplash classifies
 * the object each frame as moving or stopped, and two repeating timers each spawn a splash only in
 * their own state while OnWater is true. Each splash is placed where an upward raycast hits and
 * gets a random yaw. Its WaterSplash_Particle then destroys it after LifeTime seconds.
 */
using System;
using UnityEngine;

    [Serializable]
    public class WaterTimer : MonoBehaviour
    {
        public float Timer;
         public float WaterSpeed = 0.001f;

        public virtual void Start()
        {
        }

        public virtual void FixedUpdate()
        {
            Timer = Timer + Time.deltaTime;
            // Scaled so the shader value grows slowly; for example, after 100 seconds at the
            // default 0.001 it reaches 0.1.
            Shader.SetGlobalFloat("_GlobalTimer", Timer * WaterSpeed);
        }
    }

    [Serializable]
    public class WaterSplash : MonoBehaviour
    {
         public GameObject SplashParticle;
        public LayerMask mask = -1;
        public bool OnWater;
        public float RateStop,LifeTime,RateWalking;
        /// <summary>
        /// Starts at 0, so neither spawner fires until Update has set it to 1 (moving) or 2
        /// (stopped).
        /// </summary>
        int Mode;

        private Vector3 LastPosition;
        private float offSet = 0.02f;

    public virtual void Start()
    {
        //Spawn particle on stop position
        InvokeRepeating("SpawnSplashStop", 0, RateStop);
        InvokeRepeating("SpawnSplashWalking", 0, RateWalking);
    }


    public virtual void Update()
    {
        // LastPosition moves only when the gap exceeds 0.02 units, so slow drift accumulates until
        // it counts as moving.
        if (Vector3.Magnitude(transform.position - this.LastPosition) > offSet)
        {
            this.LastPosition = this.transform.position;
            Mode = 1;
        }
        else
        //Object Stop
        {
            Mode = 2;

        }
    }


    public virtual void SpawnSplashStop()
    {
        if (OnWater && Mode == 2)
        {
            RaycastHit hit = new RaycastHit();
            // The ray goes straight up, 1 unit long.
            if (Physics.Raycast(transform.position, Vector3.up, out hit,1, mask.value))
            {
                GameObject retorno;
                retorno = Instantiate(SplashParticle, new Vector3(hit.point[0], hit.point[1] + 0.1f, hit.point[2]), Quaternion.Euler(hit.normal));
                ((WaterSplash_Particle)retorno.GetComponent(typeof(WaterSplash_Particle))).LifeTime = (int)LifeTime;
                var rotation = retorno.transform.localRotation;
                retorno.transform.localRotation = Quaternion.Euler(rotation.eulerAngles.x+90, UnityEngine.Random.Range(-180, 180), rotation.eulerAngles.z);

            }
        }
    }

    public virtual void SpawnSplashWalking()
    {
        if (OnWater && Mode == 1)
        {


            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(transform.position, Vector3.up, out hit,1, mask.value))
            {

                GameObject retorno;
                retorno = Instantiate(SplashParticle, new Vector3(hit.point[0], hit.point[1] + 0.1f, hit.point[2]), Quaternion.Euler(hit.normal));
                ((WaterSplash_Particle)retorno.GetComponent(typeof(WaterSplash_Particle))).LifeTime = (int)LifeTime;

                  var rotation = retorno.transform.localRotation;
                retorno.transform.localRotation = Quaternion.Euler(rotation.eulerAngles.x+90, UnityEngine.Random.Range(-180, 180), rotation.eulerAngles.z);


            }
        }
    }

}

[Serializable]
public class WaterSplash_Particle : MonoBehaviour
{
    public int LifeTime;

    /// <summary>
    /// Defaults to 20 seconds unless the spawner overrides it.
    /// </summary>
    public  WaterSplash_Particle() => LifeTime = 20;

    public  virtual void Start() => Invoke("DeleteParticle", LifeTime);


    public virtual void DeleteParticle() => Destroy(this.transform.gameObject);

	}

/*
 * Runs in edit mode too. It sets the global NightmareShow value to 10000 when ShowAll is on, and
 * otherwise to 0 while also publishing this object's local position as _KuroPos.
 */
using System;
using UnityEngine;

    [Serializable]
    [ExecuteInEditMode]
    public class NightmareMaterialFX : MonoBehaviour
    {
    public bool ShowAll;
        public virtual void Update()
        {
        if (ShowAll == true)
            Shader.SetGlobalFloat("NightmareShow", 10000);
            else
            {
                Shader.SetGlobalFloat("NightmareShow", 0);
                Shader.SetGlobalVector("_KuroPos", new Vector4(transform.localPosition[0], transform.localPosition[1], transform.localPosition[2], 0));
            }


         }
    }

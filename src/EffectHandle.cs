/*
 * Defines a MonoBehaviour with a coroutine that turns off emission on each particle system in its
 * array. It switches each renderer's material shader, waits 0.5 s, turns emission back on and
 * deactivates its own GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 手动解决一个熟悉冲突的问题
/// </summary>
public class EffectHandle :MonoBehaviour
{

    ParticleSystem[] particleSystem;
    void Start()
    {
    }

    IEnumerator DelayChangeShader()
    {
        for (int i = 0; i < particleSystem.Length; i++)
        {
            particleSystem[i].enableEmission = false;

            // Reading Renderer.material gives each renderer its own material instance, so the
            // shared material is left unchanged. Shader.Find returns null if the shader is not
            // included in the build.
            particleSystem[i].GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < particleSystem.Length; i++)
        {
            particleSystem[i].enableEmission = true;
        }
        this.gameObject.SetActive(false);
    }
}

/*
 * Fades the renderer's material by raising _Amount from 0 until it passes 1, at
 * m_fDestruktionSpeed per second, then resets it to 0 and calls Die on the linked damage handler;
 * e.g. a speed of 0.1 takes about ten seconds.
 */
using UnityEngine;
using System.Collections;

public class EnemyDissolve : MonoBehaviour 
{
    public Material m_Mat;
    public float m_fTime = 0;
    public vp_DamageHandler damageHander;

    public float m_fDestruktionSpeed = 0.1f;

    void Start () 
    {
		m_Mat = renderer.material;
	}
	
	public void startDissove()
    {
        m_fTime = 0;
        StartCoroutine(Dissove());
    }

    IEnumerator Dissove()
    {
        while(m_fTime <= 1.0f)
        {
            m_fTime += Time.deltaTime * m_fDestruktionSpeed;
            m_Mat.SetFloat("_Amount", m_fTime);;
            yield return null;
        }
        m_Mat.SetFloat("_Amount",0f);
        damageHander.Die();
        
    }
}

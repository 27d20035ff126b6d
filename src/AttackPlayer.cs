/*
 * When a trigger collider tagged Hostage enters, sends this component's damage value up that
 * object's hierarchy as a Damage message and asks the object to play HitAnimation.
 */
using UnityEngine;

public class AttackPlayer : MonoBehaviour 
{
    private string playerDamageMethodName = "Damage";
    //π÷ŒÔ◊¿…  ‚À∫÷µ
    private float zomieAttackDamageValue = 0.1f;
    public void SetDamageValue(float damage)
    {
        zomieAttackDamageValue = damage;
    }

    void OnTriggerEnter(Collider other)
    {       
        if (other.gameObject.tag == "Hostage")
        {
            other.SendMessageUpwards(playerDamageMethodName, zomieAttackDamageValue, SendMessageOptions.DontRequireReceiver);
            other.SendMessage("HitAnimation");
        }
    }
}

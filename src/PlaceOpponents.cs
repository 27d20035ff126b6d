/*
 * Places opponent models in the 3D world so that they appear under UI anchor points. Each anchor
 * is projected to the screen through the GUI camera, then back into the world in front of
 * WeaponCamera. Every RoleInfo slot keeps its model and the opponent's name, rank and fire value.
 * Slots beyond the number of opponents are disabled, and the models start hidden unless the PVP
 * page is current.
 */
using UnityEngine;
using System.Collections.Generic;
public class PlaceOpponents : MonoBehaviour
{
    public Transform[] allPositions;
    public Camera guiCamera;
    Camera worldCamera;
    public GameObject[] role;

    public RoleInfo[] roles;

    public static PlaceOpponents instance;
    void Awake()
    {
        instance = this;
        worldCamera = GameObject.Find("WeaponCamera").GetComponent<Camera>();
    }



    public void HideRoles()
    {
        foreach (RoleInfo t in roles)
        {
            t.HideRole();
        }
    }
    public void ShowRoles()
    {
        foreach(RoleInfo t in roles)
        {
            t.ShowRole();
        }
    }

    public List<GameObject> GetAllRole()
    {
        List<GameObject> res = new List<GameObject>();
        foreach (RoleInfo t in roles) {
            if (t.Role != null)
                res.Add(t.Role);
        }
        return res;
    }

    public void AddOpponents(Opponent[] oppos)
    {
        // Only slots with a matching opponent read allPositions[i] and role[i], so those arrays
        // need entries for at least that many slots.
        for (int i = 0; i < roles.Length; i++)
        {
            if (i >= oppos.Length)
            {
                roles[i].Enable = false;
                continue;
            }
            // A depth of 5 puts the model 5 units in front of the world camera. Depth 0 gives a
            // point at the camera itself; with its height set to the model's, the model turns only
            // horizontally to face the camera.
            Vector3 worldPos = guiCamera.WorldToScreenPoint(allPositions[i].position);
            worldPos.z = 5f;
            Vector3 targetPos = worldCamera.ScreenToWorldPoint(worldPos);
            worldPos.z = 0f;
            Vector3 looktar = worldCamera.ScreenToWorldPoint(worldPos);
            GameObject target = Instantiate(role[i], targetPos, Quaternion.identity) as GameObject;
            looktar.y = target.transform.position.y;
            target.transform.LookAt(looktar);
            roles[i].Role = target;
            roles[i].Name = oppos[i].name;
            roles[i].Rank = oppos[i].rank;
            roles[i].Fire = oppos[i].power;
        }
		if (PageController.Cpage != PageController.PVP)
			HideRoles();
    }
}

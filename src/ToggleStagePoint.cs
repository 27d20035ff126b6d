/*
 * Inspector-filled data for one stage point: index, status, two state sprites and a rotation
 * target.
 */
using UnityEngine;

public class ToggleStagePoint : MonoBehaviour {

    public int index;

    public int status;

    public UISprite initStateSprite;
    public UISprite toggleStateSprite;

    public GameObject tweenRotateGameObject;
}

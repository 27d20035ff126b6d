/*
 * Holds the label and icon of one reward cell, which the task list fills.
 */
using UnityEngine;

public class SingleReward : MonoBehaviour
{
    public UILabel label;
    public UISprite icon;
}

/*
 * At Start, logs the object name and sprite name of every UISprite under this object, inactive
 * ones included, whose atlas is listed in atlasNames.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 查找图集引用
/// </summary>
public class FindAtlas : MonoBehaviour {

    //要查找的图集名字
    public List<string> atlasNames;

    void Start() {
        UISprite[] sprites = GetComponentsInChildren<UISprite>(true);

        foreach(UISprite sprite in sprites) {
            if(sprite.atlas !=null && atlasNames.Contains(sprite.atlas.name)) {
                Debug.Log(sprite.gameObject.name + "==" + sprite.spriteName);
            }
        }

        Debug.Log("查找完毕");
    }
}

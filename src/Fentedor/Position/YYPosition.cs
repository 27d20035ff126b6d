/*
 * Converts screen-pixel points to world positions through NGUI's current UI camera, in order to
 * place UI objects.
 */
using UnityEngine;

namespace Fentedor.Position
{
    public class YYPosition: MonoBehaviour 
    {
        // 设置位置
        public static void setUIPosition(GameObject obj, Vector2 pos) { 
            Camera cam = UICamera.currentCamera;
            // Without a current UI camera, the object is left where it is.
            if (cam == null)
            {
                return;
            }
            Vector3 uiPos = cam.ScreenToWorldPoint(pos);
            obj.transform.position = uiPos;
        }
        // 获取位置
        public static Vector2 getUIPosition(Vector2 pos) {
            Camera cam = UICamera.currentCamera;
            if (cam == null)
            {
                // Returns zero when no UI camera is current.
                return Vector2.zero;
            }
            return cam.ScreenToWorldPoint(pos);
        }
    }

    public class YYPanelPosition {
        /// <summary>
        /// Read from Screen once, when the class is first used, so later resolution changes do not
        /// update these positions.
        /// </summary>
        public static Vector2 UI_CHARACTER_PANEL_POS = new Vector2(Screen.width / 2, Screen.height / 2);
        // 角色装备框 X = Screen.width / 2 + 315

        public static Vector2 UI_EQUIPMENT_PANEL_POS = new Vector2(Screen.width / 2 + 315, Screen.height / 2);
    }

}

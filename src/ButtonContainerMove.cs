/*
 * Runs a horizontal strip of weapon-name labels that the player can drag or tap, keeping the
 * selected label lined up with an indicator. InitCategory rebuilds the labels and places the strip
 * from the static showPosition. While the strip is pressed, Update drags it within limits; on
 * release it snaps to whole labels, updates index and tells category through ShowWeaponNum.
 * OnPress opens a 0.15-second window in which executeClick is true: a release inside it counts as
 * a tap handled by OnClick, and a longer press becomes a drag.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonContainerMove : MonoBehaviour {

    bool isPressed = false;
    public GameObject singleButton;
    float sonWidth;
    float mWidth;
    public GameObject indicator;
    int index = 0;
    bool startMoving = false;
    float startX;
    public WeaponCategory category;
    float TotalOffset;
    float leftMoveLimit;
    float rightMoveLimit;
    int len = 0;
    float originx;
    private Vector3 offset = Vector3.zero;
    /// <summary>
    /// -1 means not yet measured; it then holds local units per world unit for turning click
    /// distances into label widths.
    /// </summary>
    private float rate = -1f;
    /// <summary>
    /// Shared by every instance and set through SetPosition before InitCategory reads it as the
    /// starting index.
    /// </summary>
    private static int showPosition;
    /// <summary>
    /// True for 0.15 s after a press; during that time Update does not drag, and OnClick acts only
    /// while it is true.
    /// </summary>
    private bool executeClick = false;

    void Awake()
    {
        
    }

    // Use this for initialization
	void Start () 
    {
        
        
	}
	
	// Update is called once per frame
	void Update () 
    {


        // Dragging and snapping are off entirely while the weapon tutorial runs.
        if (WeaponCategory.isNewUser)
        {
            return;
        }
        float nowx = 0;
        if (isPressed && !executeClick)
        {
            
            // The first drag frame records the strip's start x and the touch x, and later frames
            // measure from them.
            if (!startMoving)
            {
                originx = gameObject.transform.localPosition.x;
                startX = UICamera.lastTouchPosition.x;
                startMoving = true;
            }
            else
            {
                nowx = UICamera.lastTouchPosition.x;
                offset.x = nowx - startX;
                Vector3 lcalpos = this.gameObject.transform.localPosition;
                // The limits stop the strip at the first and last labels; the left limit is
                // negative, -(len-1-index)*sonWidth.
                if (offset.x <= rightMoveLimit && offset.x >= leftMoveLimit)
                {
                    lcalpos.x = originx + offset.x;
                }else if(offset.x < leftMoveLimit){
                    lcalpos.x = originx + leftMoveLimit;
                }else{
                    lcalpos.x = originx + rightMoveLimit;
                }
                this.gameObject.transform.localPosition = lcalpos;

                
            }
            
        }
        else 
        {          
            if(startMoving){
                nowx = UICamera.lastTouchPosition.x;
                float movex = (nowx - startX);
                float rate = movex / sonWidth;
                // Adding or subtracting 0.5 before truncating toward zero rounds to the nearest
                // label. Example: with sonWidth 100, a drag of -230 gives -2.3, then -2.8, so step
                // is -2; index 1 becomes 3 and the strip sits at originx-200.
                rate = rate > 0 ? rate + 0.5f : rate - 0.5f;
                int step = (int)rate;     
                if(index - step < len && index - step >= 0){

                }else if(index - step < 0){
                    step = index;
                }else{
                    step = index + 1 - len;
                }  
                index -= step;
                Vector3 lcalpos = this.gameObject.transform.localPosition;
                lcalpos.x = originx + step * sonWidth;
                this.gameObject.transform.localPosition = lcalpos;
                if(step != 0)
                {
                    category.ShowWeaponNum(index % len);
                }
                
            }
            // Limits are recomputed every idle frame from the current index.
            leftMoveLimit = -(len - 1 - index) * sonWidth;
            rightMoveLimit = index * sonWidth;
            startMoving = false;
        }
	}

    public void OnPress(bool isPress)
    {         
        isPressed = isPress;
        if (isPress)
        {
            executeClick = true;
            // DisableClick ends the tap window after 0.15 s.
            Invoke("DisableClick", 0.15f);
        }
    }

    void DisableClick() {
        if (executeClick)
        {
            executeClick = false;
        }
    }

    public void InitCategory(List<Shop.ItemInfo> weapons)
    {

        #region 初始化 获取偏移数据

        if (rate == -1f)
        {
            float bottomWidgetX = gameObject.transform.localPosition.x;
            float bottomTransformX = gameObject.transform.position.x;

            float indicatorWidgetX = indicator.GetComponent<Transform>().localPosition.x;
            float indicatorTransformX = indicator.GetComponent<Transform>().position.x;

            // Measured once from the container and indicator x in both local and world space.
            rate = (bottomWidgetX - indicatorWidgetX) / (bottomTransformX - indicatorTransformX);
        }

        #endregion



        int childCount = gameObject.transform.childCount;

        for (int i = 0; i < childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount and GetChild stay valid
            // during this loop.
            Destroy(gameObject.transform.GetChild(i).gameObject);
        }
        len = weapons.Count;        

        // Every label takes the template label's width, so positions are multiples of sonWidth.
        sonWidth = singleButton.GetComponent<UILabel>().localSize.x;
     
        mWidth = len * sonWidth;
        gameObject.GetComponent<UIWidget>().width = (int)mWidth;

        float movex = 0;
        for (int i = 0; i < len; i++)
        {
            
            GameObject tmpSon = NGUITools.AddChild(gameObject, singleButton);
            tmpSon.GetComponent<UILabel>().text = weapons[i].name;

            
            // Label i is centred at sonWidth/2 - mWidth/2 + i*sonWidth; with 3 labels 100 wide
            // that gives -100, 0 and 100.
            this.offset.x = sonWidth / 2 - mWidth / 2 + movex;
            tmpSon.transform.localPosition += offset;

            movex += sonWidth;
        }
        int tmp = ButtonContainerMove.showPosition;
        index = tmp;
        this.offset.x = tmp * sonWidth;

        Vector3 lcalpos = gameObject.transform.localPosition;

        float indicatorX = indicator.transform.localPosition.x;
        float indicatorW = indicator.GetComponent<UISprite>().localSize.x;

        // This puts label index's left edge on the indicator's left edge: its centre ends up at
        // indicatorX - indicatorW/2 + sonWidth/2.
        lcalpos.x = indicatorX - indicatorW / 2 + mWidth / 2 - offset.x;

        gameObject.transform.localPosition = lcalpos;

        leftMoveLimit = -(len - 1 - tmp) * sonWidth;
        rightMoveLimit = tmp * sonWidth;
    }
    public static void SetPosition(int pos)
    {
        showPosition = pos;
    }

    void OnClick()
    {

        if (!executeClick)
            return;

        // The click's world x minus the strip centre, scaled by rate, is the distance in local
        // units; dividing by sonWidth gives label widths.
        float clickPos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition).x;
       
        float buttonPos = gameObject.transform.position.x;
        float tmp = (clickPos - buttonPos) * rate;
        float offsetTemp = tmp / sonWidth;

        int remainder = len % 2;

        int movedIndex = 0;

        // With an even count the centre lies between two labels. Example with 4 labels: 0.4 gives
        // 1 and item 2, -0.4 gives 0 and item 1, and -1.5 gives -1 and item 0.
        if (remainder == 0)
        {
            movedIndex = offsetTemp < -1f ? (int) offsetTemp : (int) (offsetTemp + 1);
        }
        else
        {
            // With an odd count the centre label is item (len-1)/2, so 1.3 with 5 labels rounds to
            // 1 and gives item 3.
            movedIndex = (int) (offsetTemp > 0 ? offsetTemp + 0.5f : offsetTemp - 0.5f);
        }

        int itemIndex = (len - 1) / 2 + movedIndex;

        if (index != itemIndex)
        {
            // Shifts the strip by the index difference so the chosen label takes the place of the
            // current one.
            offset.x = -(itemIndex - index) * sonWidth;
            gameObject.transform.localPosition += offset;
            index = itemIndex;
            category.ShowWeaponNum(index % len);
        }

    }
}

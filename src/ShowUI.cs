/*
 * On enable, instantiates a copy of enterUI and stores it back in enterUI, has its TestClick go
 * straight to the game, then deactivates this object.
 */
using UnityEngine;


public class ShowUI : MonoBehaviour
{
    public const int SPLASH = 0;
    public const int GAME = 1;
    
    public GameObject enterUI;
    
    // Use this for initialization
    void Start()
    {
        
    }

    void OnEnable()
    {
        EnableGame();
        gameObject.SetActive(false);
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void ChangeToPanel(int index)
    {

		
		enterUI.GetComponent<TestClick>().GoToGameDirectly();
    }

    public void EnableGame()
    {
        enterUI = Instantiate(enterUI) as GameObject;
        ChangeToPanel(GAME);
    }
    
}

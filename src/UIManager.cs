/*
 * Manages UI panels as a stack. Prefab paths per panel type are read from a JSON list at
 * construction. Panels are instantiated under a root transform on first request and cached by
 * type. Pushing and popping drive the panels' enter, pause, resume and exit hooks.
 */
using UnityEngine;
using System.Collections.Generic;
using Fentedor.LotteryMoudle;

public class UIManager
{
	private static UIManager _instance;
	private Transform rootTransform ;
	private Dictionary<UIPanelType , BasePanel > panelDict ;
	private Stack <BasePanel > panelOnViewStack ;
	private Dictionary<UIPanelType , string > panelPathDict ;

	public string parentName = "LotteryPanel";
    public UIManager(Transform rootTransform){
        this.rootTransform = rootTransform;
		ParseUIPanelTypeJson ();
    }
	private UIManager()
	{
		ParseUIPanelTypeJson ();
	}

	/// <summary>
	/// Instance uses the private constructor, so rootTransform starts null and is found lazily.
	/// </summary>
	public static UIManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new UIManager ();
			}
			return _instance; 
		}
	}

	private Transform RootTransform
	{
		get
		{
            // The scene must contain a GameObject named parentName by the time the first panel is
            // created.
            if (this.rootTransform == null)
            {
                rootTransform = GameObject.Find(parentName).transform;  
            }
			return rootTransform;  
		}
	}

	/// <summary>
	/// 解析UIPanelType.json键值对    
	/// </summary>
	private void ParseUIPanelTypeJson()
	{
		panelPathDict = new Dictionary<UIPanelType, string > () ;  

		string ss = "UIPanelTypePrefabPath";
		ss = ss + "NGUI";
		
		UIPanelTypeList typeList = JsonReadUtils.getObjectByJson<UIPanelTypeList> ( ss );
		typeList.panelTypeStringToEnum();
		foreach( UIPanelPath panel in typeList.infoList )
		{
			// Dictionary.Add throws if the JSON lists the same panel type twice.
			panelPathDict.Add(panel.panelType , panel.path );
		}
	}
	/// <summary>
	/// 获取  UI 界面
	/// </summary>
	/// <param name="uiPanelType">Ui panel type.</param>
	public BasePanel GetPanel(UIPanelType uiPanelType)
	{
		if(panelDict == null)
		{
			panelDict = new Dictionary<UIPanelType, global::BasePanel>() ;
		}
		
		BasePanel basePanel = panelDict.TryGet (uiPanelType);
		if(null == basePanel )
		{
			string panelpath = panelPathDict.TryGet(uiPanelType) ;
			GameObject panelPrefab = GameObject.Instantiate( Resources.Load(panelpath)) as GameObject;
			panelPrefab.transform.SetParent(RootTransform,false) ;
            BasePanel panelComponent = panelPrefab.GetComponent<BasePanel>();
            if (panelComponent == null)
            {
                // A prefab without a BasePanel component gets the script type mapped to this panel
                // type.
                System.Type type = UIScriptTypeDefines.getUIScriptByType( uiPanelType );
                panelComponent = panelPrefab.AddComponent(type) as BasePanel;
            }
			// A new panel starts in its exited state; PushPanel then calls OnEnter on it.
			panelComponent.OnExit();
			panelDict.Add (uiPanelType ,panelComponent );
			return panelComponent;
		}
		else
		{
			return basePanel ;
		}
	}
	/// <summary>
	/// 压入界面
	/// </summary>
	/// <param name="uiPanelType">Ui panel type.</param>
	public void PushPanel(UIPanelType uiPanelType)
	{
		if(panelOnViewStack == null )
		{
			panelOnViewStack = new Stack<BasePanel>();
		}
		//判断一下栈是否为空 则 暂停当前界面
		
		if( panelOnViewStack.Count  > 0)
		{
			// The current top panel is paused before the new one goes on top; pushing a type
			// already on the stack pushes the same cached instance again.
			BasePanel topPanel = panelOnViewStack.Peek() ;
			topPanel.OnPause() ;
		}
		
		//获取界面 进栈 ， 根据名字压入panel , (先找缓存池，缓存池找不到 ， 找Resources) 
		BasePanel panel = GetPanel (uiPanelType);
		panel.OnEnter();
		panelOnViewStack.Push( panel ) ;    
	}
	/// <summary>
	/// 弹出页面
	/// </summary>
	public void PopPanel()
	{
		if(panelOnViewStack == null )
		{
			return ;
		}
		if(panelOnViewStack.Count <=0 )
		{
			return ;
		}
		
		//关闭栈顶界面的显示( 出栈 ， 关闭条件 ) ，对现实界面出栈
		BasePanel topPanel = panelOnViewStack.Pop();
		topPanel.OnExit();
		
		if(panelOnViewStack.Count <= 0 )
		{
			return ;
		}
		//栈顶界面下一个界面 ， 现实出来 ，
		BasePanel lastPanel =  panelOnViewStack.Peek ();
		// The panel revealed underneath is resumed rather than re-entered.
		lastPanel.OnResume () ;
	}
	/// <summary>
	/// 直接清空页面
	/// </summary>
	public void ClearStack()
	{
		//清除栈中的内容
		if(panelOnViewStack != null )
		{
			// Only the stack and cache are emptied: no OnExit is called and the GameObjects stay,
			// so later GetPanel calls instantiate new copies.
			panelOnViewStack.Clear();
		}
		if(panelDict != null )
		{
			panelDict.Clear();
		}
	}

}

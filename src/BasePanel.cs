/*
 * Base for UI panels: Unity's Awake and Start forward to overridable awake and start hooks, and
 * four empty lifecycle callbacks are left for subclasses.
 */
using UnityEngine;
using Fentedor.LotteryMoudle;

/// <summary>
/// 每个界面都应该继承此类
/// </summary>
public class BasePanel : MonoBehaviour
{
    //因为打开时Start函数不一定执行，所以打开时调用的是虚函数，相应美术资源的初始化尽量别放Start中
    private void Start()
    {
         start();
    }

    private void Awake()
    {
        awake();
    }

    protected virtual void start()
    {
    }

    protected virtual void awake()
    {
    }

    //相应的三个回调生命周期函数， 同理适应功能模块注册命令监听和移除注册监听的回调函数
    public virtual void OnEnter()
    { }

    public virtual void OnPause()
    { }

    public virtual void OnResume()
    { }

    public virtual void OnExit()
    { }

    public virtual void OnDestroy()
    {
        // Any subclass that does not override OnDestroy runs this, so destroying that panel clears
        // the UIManager stack and the lottery facade.
        UIManager.Instance.ClearStack();
        LotteryFacade facade = LotteryFacade.Instance as LotteryFacade;
        facade.Clear();
    }
}

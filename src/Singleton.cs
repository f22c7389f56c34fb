using System;
using UnityEngine;

//单例对象   如果采用单例的形式，则不能继承 mono（因为会有问题），但可以继承普通的类
//普通类实例越多，内存占用越多   单例模式只会占用一块内存
//只要T 为 class  and T 必须为 无参数的构造方法

/// <summary>
/// 类似 单例.cs
/// </summary>
public class Singleton<T> where T : class, new()
{
    protected static T instance;

    public Singleton()
    {
        //如果说 instance 不等于 空 说明 单例类被 BaseManager<H> 继承多次
        if (instance != null)
        {
            throw new Exception("This" + typeof(T) + "Singleton Instance is not null !!!");
        }

        // Init runs inside the base constructor, before the derived constructor body and before
        // instance is assigned; reading Instance from Init would construct again.
        Init(); //调用初始化方法
    }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
              instance = new T();
            }

            return instance;
        }
    }

    public virtual void Init()
    {
        Debug.Log("初始化");
    }
}

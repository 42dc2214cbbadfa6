/*
 * Loads assets from Unity Resources by category and name, or by an id looked up in
 * CoreStaticDataManager's resource table. The id overload resolves the id to a name and passes it
 * to the name overload. That overload builds the path from GetResourePath and logs warnings when
 * nothing is found.
 */
using UnityEngine;
using System;

public class ResourcesManager
{
    public static readonly string MainGameResourePath = "MainGame/";

    public static T GetResoure<T>(ResourcesType _type, int _id)
    {
        System.Object result = null;

        // An unknown id returns before any load is tried.
        if (CoreStaticDataManager.instance.GetResourceById(_id) == null) 
        {
            return (T)result;
        }

        result = GetResoure<T>(_type, CoreStaticDataManager.instance.GetResourceById(_id).str_ResourceName);

        return (T)result;
    }

    public static T GetResoure<T>(ResourcesType _type, string _name)
    {
        UnityEngine.Object result = null;

        try
        {
            // The path is the category folder, a slash, then the name; for example, Monster with
            // the name Boss loads MainGame/Monster/Boss.
            result = Resources.Load(GetResourePath(_type) + "/" + _name, typeof(T));

            if (result == null)
            {
                Debug.LogWarning("Con't find resoure...! : " + _name + "_____" + _type.ToString());
                Debug.LogWarning("要么赵一鸣命名错误，要么孙二牛的小弟表填错了~~~反正老子找不到楼上的资源！！！关我吊事");
            }
        }
        catch
        {
            Debug.LogWarning("Con't find resoure..." + _name);
            return default(T);
        }

        // A load that finds nothing still reaches this line and returns null after the warnings,
        // since only exceptions go to the catch.
        return (T)(System.Object)result;
    }

    static string GetResourePath(ResourcesType _type)
    {

        switch (_type)
        { 
            case ResourcesType.Role:
                return _type.ToString();


            case ResourcesType.Effect:
                return "New" + _type.ToString();


            case ResourcesType.Skill:
                return _type.ToString();

            case ResourcesType.UI:
                return _type.ToString();

            case ResourcesType.Monster:
                return MainGameResourePath + _type.ToString();

            case ResourcesType.Map:
                return MainGameResourePath + _type.ToString();
            
            case ResourcesType.Sound:
                return _type.ToString();

            case ResourcesType.Item:
                return MainGameResourePath + _type.ToString(); 
                

            // Any unlisted category maps to an empty folder, so the load path starts with a slash.
            default:  //请小心使用default，例如一开始没确定的！！！！

                return string.Empty;
        }
    }
}

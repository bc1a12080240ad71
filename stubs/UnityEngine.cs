// Stand-in for the Unity engine: the members CallAndroid calls. No player loop or scenes, draws
// nothing: the host sends Start and Update. The Android activity shows no ad, it records each call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine;

public class Object
{
    public bool keptOnLoad, destroyed;

    public static void DontDestroyOnLoad(Object target)
    {
        target.keptOnLoad = true;
    }

    public static void Destroy(Object obj)
    {
        obj.destroyed = true;
    }
}

public class GameObject : Object
{
    List<MonoBehaviour> components = new List<MonoBehaviour>();

    public T AddComponent<T>() where T : MonoBehaviour, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        Send(component, "Awake", null);
        return component;
    }

    // How Unity, and the Android side's UnitySendMessage, deliver a message.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (MonoBehaviour component in components)
            Send(component, methodName, value);
    }

    static void Send(MonoBehaviour component, string methodName, object value)
    {
        MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method != null)
            method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
    }
}

public class MonoBehaviour : Object
{
    public GameObject gameObject;

    public void StartCoroutine(IEnumerator routine)
    {
        while (routine.MoveNext())
        {
        }
    }
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}

public enum KeyCode
{
    None,
    Escape
}

public static class Input
{
    // The key that the host presses in this frame.
    public static KeyCode keyDown;

    public static bool GetKeyDown(KeyCode key)
    {
        return key == keyDown;
    }
}

public static class Application
{
    public static event Action quitting;

    public static void Quit()
    {
        quitting?.Invoke();
    }
}

// Fetches the address at once; text keeps a leading byte order mark.
public class WWW
{
    public string text, error;

    public WWW(string url)
    {
        try
        {
            text = Encoding.UTF8.GetString(new HttpClient().GetByteArrayAsync(url).GetAwaiter().GetResult());
        }
        catch (Exception e)
        {
            error = e.Message;
        }
    }
}

public class AndroidJavaObject
{
    public static List<string> calls = new List<string>();

    public T GetStatic<T>(string fieldName)
    {
        return (T)(object)new AndroidJavaObject();
    }

    public void Call(string methodName, params object[] args)
    {
        calls.Add(methodName + "(" + string.Join(", ", args) + ")");
        Console.WriteLine("Android: " + calls[^1]);
    }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className)
    {
    }
}

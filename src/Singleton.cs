/*
 * Provides one shared instance of T, created by the nested class's static field the first time
 * Instance is read.
 */
using System;
public class Singleton<T> where T:new()
{
    protected Singleton()
    {
        if (Singleton<T>.Instance != null)
        {
            throw new System.Exception("You have tried to create a new singleton class where you should have instanced it. Replace your \"new class()\" with \"class.Instance\"");
        }
    }
    public static T Instance
    {
        get
        {
            return SingletonCreator.instance;
        }
    }
    class SingletonCreator
    {
        /// <summary>
        /// The empty static constructor keeps the instance from being created before Instance is
        /// first used.
        /// </summary>
        static SingletonCreator()
        {
        }
        internal static readonly T instance = new T();
    }
}

/*
 * Keeps a static registry that maps a requested type to the concrete type to build, and lazily
 * creates one shared instance per requested type. Registration only fills the maps, while resolve
 * builds and caches the object, so types must be registered before they are resolved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocatorKit
{
    static Dictionary<Type, Type> _singletons = new Dictionary<Type, Type>();
    static Dictionary<Type, object> _singletonInstances = new Dictionary<Type, object>();

    public static void reset()
    {
        _singletons.Clear();
        _singletonInstances.Clear();
    }

    public static void registerSingleton<TConcrete>()
    {
        _singletons[typeof(TConcrete)] = typeof(TConcrete);
    }


    public static void registerSingleton<TInterface, TConcrete>()
    {
        _singletons[typeof(TInterface)] = typeof(TConcrete);
    }


    /// <summary>
    /// Registers a singleton type and its instance
    /// </summary>
    /// <typeparam name="TConcrete">Type T concrete.</typeparam>
    /// <param name="instance">Instance.</param>
    public static void registerSingleton<TConcrete>(TConcrete instance)
    {
        _singletons[typeof(TConcrete)] = typeof(TConcrete);
        _singletonInstances[typeof(TConcrete)] = instance;
    }

    /// <summary>
    /// Returns null for unregistered types. Instances are cached under the requested type, so two
    /// interfaces mapped to one concrete type each get their own object. Re-registering a type does
    /// not replace an instance that is already cached.
    /// </summary>
    public static T resolve<T>() where T : class
    {
        Type resolvedType = null;
        Type type = typeof(T);
        if (_singletons.TryGetValue(type, out resolvedType))
        {
            object inst = null;
            if (!_singletonInstances.TryGetValue(type, out inst))
            {
                // MonoBehaviour types get a new GameObject named after the requested type. Any
                // other type needs a public parameterless constructor.
                if (resolvedType.IsSubclassOf(typeof(MonoBehaviour)))
                {
                    inst = new GameObject(type.ToString()).AddComponent(resolvedType);
                }
                else
                {
                    inst = resolvedType.GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
                }

                _singletonInstances[type] = inst;
            }

            return (T)inst;
        }

        return null;
    }
}

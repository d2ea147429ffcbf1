// Stand-in for the uFrame MVVM framework: the dependency container (instances by type and name) and [Inject].
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>Marks a property or field that the container fills by resolving its type.</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class InjectAttribute : Attribute
{
}

public class GameContainer
{
    private readonly Dictionary<(Type, string), object> _instances = new Dictionary<(Type, string), object>();

    public void RegisterInstance<T>(T instance, bool injectNow = true)
    {
        RegisterInstance(typeof(T), instance, null, injectNow);
    }

    public void RegisterInstance(Type type, object instance, string name = null, bool injectNow = true)
    {
        _instances[(type, name ?? "")] = instance;
        if (injectNow) Inject(instance);
    }

    /// <summary>The instance registered for the type under the name, or null.</summary>
    public T Resolve<T>(string name = null, bool requireInstance = false)
    {
        return (T)Resolve(typeof(T), name, requireInstance);
    }

    public object Resolve(Type type, string name = null, bool requireInstance = false)
    {
        object instance;
        return _instances.TryGetValue((type, name ?? ""), out instance) ? instance : null;
    }

    /// <summary>Sets every [Inject] property and field of the object, inherited ones included.</summary>
    public void Inject(object obj)
    {
        if (obj == null) return;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (var type = obj.GetType(); type != null; type = type.BaseType)
        {
            foreach (var property in type.GetProperties(flags))
                if (property.IsDefined(typeof(InjectAttribute), true) && property.CanWrite)
                    property.SetValue(obj, Resolve(property.PropertyType));
            foreach (var field in type.GetFields(flags))
                if (field.IsDefined(typeof(InjectAttribute), true))
                    field.SetValue(obj, Resolve(field.FieldType));
        }
    }

    public void InjectAll()
    {
        foreach (var instance in new List<object>(_instances.Values)) Inject(instance);
    }
}

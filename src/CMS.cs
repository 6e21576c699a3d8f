using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The game's small entity system: every non-abstract CMSEntity subclass is one entity, its id the
/// type's full name, made anew by Init.
/// </summary>
public static class CMS
{
    static Dictionary<string, CMSEntity> _entities;

    public static void Init()
    {
        // Prefab templates first, as the entity constructors refer to them.
        Content.Init();
        _entities = new Dictionary<string, CMSEntity>();
        foreach (var type in typeof(CMSEntity).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(CMSEntity)) && !t.IsAbstract))
        {
            var entity = (CMSEntity)Activator.CreateInstance(type);
            entity.id = type.FullName;
            _entities[entity.id] = entity;
        }
    }

    public static T Get<T>(string id) where T : CMSEntity
    {
        return (T)_entities[id];
    }

    public static T GetConfig<T>() where T : EntityComponentDefinition
    {
        return _entities.Values.Select(e => e.Get<T>()).First(c => c != null);
    }
}

[Serializable]
public class EntityComponentDefinition
{
}

public class CMSEntity
{
    public string id;
    public List<EntityComponentDefinition> components = new List<EntityComponentDefinition>();

    public T Get<T>() where T : EntityComponentDefinition
    {
        return components.OfType<T>().FirstOrDefault();
    }

    protected void Define(params EntityComponentDefinition[] list)
    {
        components.AddRange(list);
    }
}

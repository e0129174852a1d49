// Stands in for the outside TorneTec.Hbc.Data store: a small in-memory store of objects, their
// attributes and the relations between them, one relation for each entity type.
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.EIF.Container;

namespace TorneTec.Hbc.Data
{
  public interface IObjectBase
  {
  }

  /// <summary>
  /// An object in the store, keeping its attribute values by attribute name.
  /// </summary>
  public class ObjectBase : IObjectBase
  {
    public Dictionary<string, object> Attributes = new Dictionary<string, object>();
  }

  public interface IDataAccessor<T>
  {
    T GetValue(IObjectBase obj);
  }

  public class Result
  {
    public bool Succeeded;
  }

  public interface IRelationAccessor
  {
    IEnumerable<IObjectBase> Children(IObjectBase parent);

    IEnumerable<IObjectBase> TopNodes { get; }

    Result Add(IObjectBase child, IObjectBase parent);
  }

  public class Access
  {
    public DataAspect DataAspect { get; } = new DataAspect();
  }

  public class DataAspect
  {
    private Dictionary<string, IRelationAccessor> relations = new Dictionary<string, IRelationAccessor>();

    public IDataAccessor<T> GetDataAccessor<T>(string attributeName)
    {
      return new DataAccessor<T>(attributeName);
    }

    public IRelationAccessor GetRelationAccessor(string entityTypeName, Container handle)
    {
      if (!relations.TryGetValue(entityTypeName, out IRelationAccessor relation))
      {
        relation = relations[entityTypeName] = new RelationAccessor();
      }
      return relation;
    }

    public IGenerator<T> GetGenerator<T>(string entityTypeName)
    {
      return new Generator<T>(entityTypeName);
    }
  }

  class DataAccessor<T> : IDataAccessor<T>
  {
    private string attributeName;

    public DataAccessor(string attributeName)
    {
      this.attributeName = attributeName;
    }

    public T GetValue(IObjectBase obj)
    {
      return ((ObjectBase)obj).Attributes.TryGetValue(attributeName, out object value) ? (T)value : default(T);
    }
  }

  class RelationAccessor : IRelationAccessor
  {
    // Each linked object with its parent; a top node's parent is null.
    private Dictionary<IObjectBase, IObjectBase> parents = new Dictionary<IObjectBase, IObjectBase>();

    public IEnumerable<IObjectBase> Children(IObjectBase parent)
    {
      return parents.Where(link => link.Value == parent).Select(link => link.Key).ToList();
    }

    public IEnumerable<IObjectBase> TopNodes
    {
      get { return Children(null); }
    }

    public Result Add(IObjectBase child, IObjectBase parent)
    {
      bool succeeded = child != null && parents.TryAdd(child, parent);
      return new Result { Succeeded = succeeded };
    }
  }

  class Generator<T> : IGenerator<T>
  {
    private string entityTypeName;

    public Generator(string entityTypeName)
    {
      this.entityTypeName = entityTypeName;
    }

    public T Generate()
    {
      ObjectBase obj = new ObjectBase();
      obj.Attributes["EntityTypeName"] = entityTypeName;
      return (T)(object)obj;
    }
  }
}

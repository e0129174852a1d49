// Stands in for the outside torneTec.EIF.Container package: a bag of values, each in a slot named
// by a Type and an optional name.
using System;
using System.Collections.Generic;

namespace torneTec.EIF.Container
{
  public class Container
  {
    private Dictionary<(Type, string), object> slots = new Dictionary<(Type, string), object>();

    public Container Add(Type type, object value)
    {
      return Add(null, type, value);
    }

    public Container Add(string name, Type type, object value)
    {
      slots[(type, name)] = value;
      return this;
    }

    public T Get<T>()
    {
      return Get<T>(null);
    }

    public T Get<T>(string name)
    {
      return slots.TryGetValue((typeof(T), name), out object value) ? (T)value : default(T);
    }

    public Container Clone()
    {
      Container clone = new Container();
      clone.slots = new Dictionary<(Type, string), object>(slots);
      return clone;
    }
  }
}

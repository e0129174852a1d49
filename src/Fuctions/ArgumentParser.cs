using System;
using System.Collections;
using System.Collections.Generic;

namespace torneTec.EIF.Datahandler.Fuctions
{
  class ArgumentParser
  {
    /// <summary>
    /// Returns the index of the first schema matching args, or -1; earlier schemata take priority
    /// when several match.
    /// </summary>
    public static int CheckArgumentSchema(IList args, Type[][] schemata)
    {
      int num = 0;
      foreach (IList<Type> schema in schemata)
      {
        if (CheckArgumentSchema(args, schema))
        {
          return num;
        }
        ++num;
      }
      return (int)-1;
    }

    private static bool CheckArgumentSchema(IList args, IList<Type> schema)
    {
      int num = 0;
      if (args.Count != schema.Count)
      {
        return false;
      }
      foreach (object obj in (IEnumerable)args)
      {
        if (obj == null)
        {
          return false;
        }
        Type type1 = obj.GetType();
        Type type2 = schema[num];
        // Exact type match only: a subclass or interface implementation does not fit, and a null
        // argument never matches.
        if (type1 != type2)
        {
          return false;
        }
        ++num;
      }
      return true;
    }

    public static T GetObjectOfType<T>(IList args)
    {
      foreach (object obj in (IEnumerable)args)
      {
        // Same exact-type rule; default(T) is returned both when none is found and when T is a
        // value type absent from args.
        if (obj != null && obj.GetType() == typeof(T))
        {
          return (T)obj;
        }
      }
      return default(T);
    }

    public static IList<T> GetObjectsOfType<T>(IList args)
    {
      List<T> list = new List<T>();
      foreach (object obj in (IEnumerable)args)
      {
        if (obj != null && obj.GetType() == typeof(T))
        {
          list.Add((T)obj);
        }
      }
      return (IList<T>)list;
    }
  }
}

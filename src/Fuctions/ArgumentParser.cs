/*
 * Checks an argument list against candidate type lists and pulls arguments out by type, always
 * comparing exact runtime types. A subclass or a different numeric type never matches, and a null
 * argument fails any schema check.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace torneTec.EIF.Datahandler.Fuctions
{
  class ArgumentParser
  {
    /// <summary>
    /// Tries each schema in order and returns the position of the first one that matches, or -1 if
    /// none does. For example, args ("a", 5) with schemata [[int], [string, int]] gives 1.
    /// </summary>
    public static int CheckArgumentSchema(IList args, Type[][] schemata)
    {
      int index = 0;
      foreach (IList<Type> schema in schemata)
      {
        if (CheckArgumentSchema(args, schema))
        {
          return index;
        }
        ++index;
      }
      return -1;
    }

    private static bool CheckArgumentSchema(IList args, IList<Type> schema)
    {
      int index = 0;
      // A count mismatch fails before any element is inspected, so an empty args list matches only
      // an empty schema.
      if (args.Count != schema.Count)
      {
        return false;
      }
      foreach (object obj in args)
      {
        if (obj == null)
        {
          return false;
        }
        if (obj.GetType() != schema[index])
        {
          return false;
        }
        ++index;
      }
      return true;
    }

    public static T GetObjectOfType<T>(IList args)
    {
      foreach (object obj in args)
      {
        if (obj != null && obj.GetType() == typeof(T))
        {
          return (T)obj;
        }
      }
      // If nothing matches, this returns default(T): null for reference types, but 0 for int,
      // which cannot be told apart from a real zero argument.
      return default(T);
    }

    public static IList<T> GetObjectsOfType<T>(IList args)
    {
      List<T> list = new List<T>();
      foreach (object obj in args)
      {
        if (obj != null && obj.GetType() == typeof(T))
        {
          list.Add((T)obj);
        }
      }
      return list;
    }
  }
}

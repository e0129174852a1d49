/*
 * Looks up the child objects held in a handle by comparing each child's "Name" value, read through
 * the handle's named string accessor, with a given name. The single-object lookup builds on the
 * list lookup.
 */
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.EIF.Container;

namespace torneTec.EIF.Datahandler.Function
{
  using Container = torneTec.EIF.Container.Container;
  public class Nameable
  {
    #region Constructors
    public Nameable()
    {
    }

    #endregion Constructors

    public static IEnumerable<IObjectBase> GetObjectsOfName(Container handle, string name, Container flags)
    {
      IEnumerable<IObjectBase> children = handle.Get<IEnumerable<IObjectBase>>();
      IDataAccessor<string> dataAccessor = handle.Get<IDataAccessor<string>>( "Name" );

      List<IObjectBase> matches = new List<IObjectBase>();

      foreach ( IObjectBase obj in children ) {
        // String == compares by value and is case-sensitive, so "Box" and "box" are different
        // names.
        if ( dataAccessor.GetValue( obj ) == name ) {
          matches.Add( obj );
        }
      }

      return matches;
    }

    public static IObjectBase GetObjectOfName( Container handle, string name, Container flags )
    {
      List<IObjectBase> matches = GetObjectsOfName( handle, name, flags ).ToList();
      // Both zero matches and duplicate names give null, so an ambiguous name is treated the same
      // as a missing one.
      if ( matches.Count != 1 )
      {
        return null;
      }
      return matches[ 0 ];
    }
  }
}
